/*
 * Pooled companion projectile. Init shows only the sprite at bulletIndex and sets speed. While
 * spawned, moving and unpaused, it flies along local up. On a trigger with an IGetHitHandler, it
 * spawns hitFX, applies any subclass effect to an IGetCustomHitHandler, deals damage through
 * HitObject and despawns. Enemy-named colliders are skipped unless the bullet element matches the
 * barrier element. Subclasses such as CBPoison override ApplyBulletEffect and BulletType.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class CompanionBullet : PoolObject 
{
	[HideInInspector]
	public float attackPower;
	[HideInInspector]
	public float speed;
	[HideInInspector]
	public Element bulletElement;
	
	[HideInInspector]
	public bool isMove = true;
	
	public PoolObject hitFX;

	public SpriteRenderer[] bulletsRenderer;

	protected int bulletIndex;
	protected Collider cacheCollider;

	private float rotationValue;

	public WarriorType bulletType;
	
	public override void Init() 
	{
		base.Init();
		
		cacheCollider = GetComponent<Collider>();
		
		// An index outside the array leaves every renderer disabled.
		for (int i = 0; i < bulletsRenderer.Length; i++) 
		{
			SpriteRenderer _baseRenderer = bulletsRenderer[i];
			
			if (i == bulletIndex) 
			{
				_baseRenderer.enabled = true;
			} 
			else 
			{
				_baseRenderer.enabled = false;
			}
		}

		SetBulletSpeed();
	}

	protected virtual void SetBulletSpeed()
	{
		speed = 10 * GlobalData.BOOST_BULLETS_SPEED_MULTIPLER;
	}
	
	/// <summary>
	/// Fields are assigned before the base Init, so renderer selection uses the new bulletIndex.
	/// </summary>
	public void Init(float attackPower, int bulletIndex, Element bulletElement) 
	{
		this.attackPower = attackPower;
		this.bulletIndex = bulletIndex;
		this.bulletElement = bulletElement;

		Init();
	}
	
	void Update() 
	{
		if(!IsSpawned) return;
		
		if(!isMove) return;
		
		if(!GamePlayMapManager.GAME_PAUSED) 
		{
			CachedTransform.Translate(Vector3.up * speed * Time.deltaTime);
		}
	}

	public virtual WarriorType BulletType
	{
		get
		{
			return bulletType;
		}
	}

	public virtual void ApplyBulletEffect(IGetCustomHitHandler getHitHandler)
	{
	}

	protected virtual void OnTriggerEnter(Collider other) 
	{
		if (!IsSpawned) return;
		
		// A mismatched element makes the bullet ignore this collider entirely and keep flying.
		if(other.name.Equals("enemy") && !bulletElement.Equals( BarrierController._instance.element))
		{
			return;
		}
		
		IGetHitHandler _getHitHandler = other.GetComponent(typeof(IGetHitHandler)) as IGetHitHandler;
		if (_getHitHandler != null) 
		{
			SpawnFX(CachedTransform.position, CachedTransform.rotation, false);
			
			// The custom effect is applied before the damage in HitObject.
			IGetCustomHitHandler _getCustomHitHandler = other.GetComponent(typeof(IGetCustomHitHandler)) as IGetCustomHitHandler;
			if (_getCustomHitHandler != null) 
			{
				ApplyBulletEffect(_getCustomHitHandler);
			}
			
			HitObject(_getHitHandler);
			
			PoolManager.DespawnObject(this);
		}
		
		// BulletBox-tagged colliders despawn the bullet without damage.
		if(other.tag.Equals("BulletBox"))
		{
			PoolManager.DespawnObject(this);
		}
	}

	protected virtual void SpawnFX(Vector3 position, Quaternion rotation, bool isNoParent) 
	{
		GameObject _fx = PoolManager.SpawnObject(hitFX, position, rotation);
		// With isNoParent the effect is detached from whatever parent the pool gave it.
		if (isNoParent) 
		{
			_fx.transform.parent = null;
		}
	}

	protected virtual void HitObject(IGetHitHandler getHitHandler)
	{
		// BulletType is virtual, so subclasses change the attacker type reported with the hit.
		getHitHandler.GetHit(attackPower, bulletElement, Debuff.None, (AttackerType)BulletType);
		
		if(!GamePlayMapManager.IS_IN_BOOST_MODE)
			MasterAudio.PlaySound("NormalBulletHit"); 
	}


	public override void Hide() 
	{
		foreach (SpriteRenderer _item in bulletsRenderer) 
		{
			_item.enabled = false;
		}

		// Hide can precede Init, so the collider is fetched if not cached; Show mirrors this.
		if(cacheCollider != null) 
		{
			cacheCollider.enabled = false;
		}
		else
		{
			cacheCollider = GetComponent<Collider>();
			cacheCollider.enabled = false;
		}
		
		enabled = false;
		CacheRigidbody.detectCollisions = false;
	}

	public override void Show() 
	{
		foreach (SpriteRenderer _item in bulletsRenderer) 
		{
			_item.enabled = true;
		}

		if(cacheCollider != null) 
		{
			cacheCollider.enabled = true;
		}
		else
		{
			cacheCollider = GetComponent<Collider>();
			cacheCollider.enabled = true;
		}
		
		enabled = true;
		CacheRigidbody.detectCollisions = true;
	}
}
