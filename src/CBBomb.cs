/*
 * Fire bomb companion bullet that explodes on touching a target, deals damage in two rings, spawns
 * effects and returns itself to the pool.
 */
using UnityEngine;
using System.Linq;

public class CBBomb : CompanionBullet {

	public override WarriorType BulletType { get { return bulletType; } }

	protected override void SetBulletSpeed() {
		speed = 8 * GlobalData.BOOST_BULLETS_SPEED_MULTIPLER;
	}

	[HideInInspector]
	public float innerDamage;
	[HideInInspector]
	public float outerDamage;

	public PoolObject groundHitEffect;

	public void Explode()
	{
		TriggerTest();
		DestroyObject();
	}

	private void DestroyObject()
	{
		Vector3 position = CachedTransform.position;
		SpawnFX(CachedTransform.position, CachedTransform.rotation, true);

		// The ground effect is placed at z = 6 with the bomb's x and y, and is detached from any
		// parent before the bomb is despawned.
		position = new Vector3(position.x, position.y, 6f);
		GameObject effect = PoolManager.SpawnObject(groundHitEffect, position, transform.rotation) as GameObject;
		effect.transform.parent = null;

		if(!GamePlayMapManager.IS_IN_BOOST_MODE)
			MasterAudio.PlaySound("Bomb");

		PoolManager.DespawnObject(this);
	}

	void TriggerTest()
	{
		Collider[] outerColliders = Physics.OverlapSphere(transform.position, 1.5f);
		Collider[] innerColliders = Physics.OverlapSphere(transform.position, 0.5f);
		
		// Colliders that also overlap the 0.5 sphere are skipped here, so each one takes only the
		// inner damage, never both.
		foreach(var col in outerColliders)
		{
			if(innerColliders.Contains(col))
				continue;

			IGetHitHandler getHitScript = col.GetComponent(typeof(IGetHitHandler)) as IGetHitHandler;

			if(getHitScript != null)
			{
				// The float damage is truncated by the int cast, so 12.9 deals 12.
				getHitScript.GetHit((int) outerDamage, Element.Fire, Debuff.None, (AttackerType)bulletType);
			}
		}
		
		foreach(var col in innerColliders)
		{
			IGetHitHandler getHitScript = col.GetComponent(typeof(IGetHitHandler)) as IGetHitHandler;
			
			if(getHitScript != null)
			{
				getHitScript.GetHit((int) innerDamage, Element.Fire, Debuff.None, (AttackerType)bulletType);
			}
		}
	}
	
	protected override void OnTriggerEnter( Collider other)
	{
		IGetHitHandler getHit = other.GetComponent(typeof(IGetHitHandler)) as IGetHitHandler;

		// An object named enemy or DeadLineBulletBomb detonates the bomb even without a hit
		// handler.
		if(other.name == "enemy" || getHit != null || other.name == "DeadLineBulletBomb")
		{
			if(!GamePlayMapManager.IS_IN_BOOST_MODE)
				MasterAudio.PlaySound("Bomb");
			
			Explode();
		}
	}
}
