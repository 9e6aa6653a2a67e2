/*
 * Pooled projectile that moves upward each frame while spawned, outside cutscenes and unpaused.
 * When it touches anything carrying an IGetHitHandler, it deals its attackPower as Rama damage,
 * spawns a pooled hit effect and despawns itself. Hide and Show switch the collider, the
 * component, rigidbody collision detection and the sprite together as the pool parks or reuses the
 * object. Both fetch the collider on demand when Start has not yet cached it.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
public class RamaBullet : PoolObject
{
	public int attackPower;
	float speed;
	public PoolObject hitFX;
	public SpriteRenderer BulletSpriteRenderer;
	
	protected Collider _Collider;
	private IGetHitHandler _getHitHandler;
	
	// Use this for initialization
	public void Start ()
	{
		_Collider = GetComponent<Collider>();
		// Speed is read only here, so a later change to the boost multiplier does not affect an
		// instance the pool reuses.
		speed = 10f * GlobalData.BOOST_BULLETS_SPEED_MULTIPLER;
	}

	public override void Hide()
	{	
		if(_Collider != null)	
			_Collider.enabled = false;
		else
		{
			_Collider = GetComponent<Collider>();
			_Collider.enabled = false;
		}

		enabled = false;
		CacheRigidbody.detectCollisions = false;
		BulletSpriteRenderer.enabled = false;
	}

	public override void Show()
	{	
		if(_Collider != null)	
			_Collider.enabled = true;
		else
		{
			_Collider = GetComponent<Collider>();
			_Collider.enabled = true;
		}
		
		enabled = true;
		CacheRigidbody.detectCollisions = true;
		BulletSpriteRenderer.enabled = true;
	}

	// Update is called once per frame
	private void Update () {
		if(!this.IsSpawned || GamePlayMapManager._isCutScene) return;
		if (!GamePlayMapManager.GAME_PAUSED)
			CachedTransform.MoveToward(CachedTransform.position + Vector3.up, speed);
	}
	
	protected virtual void SpawnFX(Vector3 position, Quaternion rotation, bool isNoParent)
	{
		GameObject _hitFX = PoolManager.SpawnObject(hitFX, position, rotation);
		if(isNoParent) _hitFX.transform.parent = null;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(IsSpawned)
		{
			// An object named exactly enemy is ignored while the player can shoot through the boss
			// shield, so the bullet keeps flying.
			if(other.name == "enemy" && PlayerController.instance.canRamaShootThroughBossShield)
				return;
			
			_getHitHandler = other.GetComponent(typeof(IGetHitHandler)) as IGetHitHandler;
			if (_getHitHandler != null)
			{
				SpawnFX(CachedTransform.position, CachedTransform.rotation, false);
				_getHitHandler.GetHit((float)this.attackPower, Element.None, Debuff.None, AttackerType.Rama);
				if(!GamePlayMapManager.IS_IN_BOOST_MODE)
					MasterAudio.PlaySound("NormalBulletHit");
				PoolManager.DespawnObject(this);
			}
			
			// A collider tagged BulletBox despawns the bullet even when it has no hit handler.
			if(other.tag.Equals("BulletBox"))
				PoolManager.DespawnObject(this);
		}
	}
}
