/*
 * Pooled stone projectile that flies along its local up axis while spawned and unpaused. On
 * hitting anything with an IGetHitHandler, it spawns StoneFx, deals Earth damage, plays a hit
 * sound and despawns. A BulletBox-tagged collider despawns it with no damage. Hide and Show switch
 * sprites, collider, updates and rigidbody collisions together so a pooled instance stays inert.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Companien_Stone_Bullet : PoolObject 
{
	public int attackPower;
	
	float speed;
	
	public PoolObject StoneFx;
	
	Collider _Collider;
	
	public SpriteRenderer _baseSkin;
	public SpriteRenderer _baseSkin2;
	
	public override void Init ()
	{
		base.Init();
		
		_Collider = GetComponent<Collider>();
		
		// Speed is set on each Init, so a changed boost multiplier applies to newly spawned
		// bullets.
		speed = 10 * GlobalData.BOOST_BULLETS_SPEED_MULTIPLER;
		
	}
	
	void Update () {
		
		if(!IsSpawned) return;
		
		if(!GamePlayMapManager.GAME_PAUSED)
		{
			CachedTransform.Translate(Vector3.up * speed * Time.deltaTime);
		}
		
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Hidden pooled instances can still get trigger calls, and this guard ignores them.
		if(!IsSpawned) return;
		
		IGetHitHandler _getHitHandler =  other.GetComponent(typeof(IGetHitHandler)) as IGetHitHandler;
		if (_getHitHandler != null) 
		{
			Vector3 pos = transform.position;
			PoolManager.SpawnObject(StoneFx, pos , transform.rotation);
			
			_getHitHandler.GetHit(attackPower,Element.Earth);
			MasterAudio.PlaySound("NormalBulletHit"); 
			
			
			PoolManager.DespawnObject(this);
		}
		
		if (other.tag.Equals("BulletBox"))
		{
			PoolManager.DespawnObject(this);
		}
	}

	public override void Hide()
	{
		_baseSkin.enabled = false;
		// The second sprite is optional; the first must be assigned.
		if (_baseSkin2)
		{
			_baseSkin2.enabled = false;
		}

		// Hide can come before Init, so the collider is fetched here if it is not cached.
		if(_Collider != null) 
		{
			_Collider.enabled = false;
		}
		else
		{
			_Collider = GetComponent<Collider>();
			_Collider.enabled = false;
		}
		
		enabled = false;
		CacheRigidbody.detectCollisions = false;
	}

	public override void Show()
	{
		_baseSkin.enabled = true;
		if (_baseSkin2)
		{
			_baseSkin2.enabled = true;
		}
		
		if(_Collider != null)
		{
			_Collider.enabled = true;
		}
		else
		{
			_Collider = GetComponent<Collider>();
			_Collider.enabled = true;
		}
		
		enabled = true;
		CacheRigidbody.detectCollisions = true;
	}
}
