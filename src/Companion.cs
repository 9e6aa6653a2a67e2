/*
 * Base companion. Init copies stats, calls the InitCustomization hook for subclass fields, and
 * starts the Shoot coroutine only when arrowCount is above 0. The default Shoot waits
 * PARAM_DELAY_BEFORE_SHOOT seconds, then each attackSpeed seconds spawns a bullet while the game
 * is unpaused, not ended, not boosting and Rama_Base.isShooting is true. Each bullet is
 * initialised, given aura-scaled damage, and passed to SetBulletProperties through
 * cacheBulletInstance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Companion : GarnoviaMonoBehaviour 
{
	[HideInInspector]
	public float attackPower;
	
	[HideInInspector]
	public float attackSpeed;
	
	[HideInInspector]
	public Element element;

	public WarriorType warriorType = WarriorType.None;
	
	public CompanionBullet bullet;
	public Transform slot;
	
	public enum AttackTarget
	{
		Ground = 0,
		Air,
	}
	protected AttackTarget[] targets;
	
	protected CompanienShamanAura _shamanAura;
	
	private bool _isShoot;
	private int _bulletIndex;
	private Transform _bulletpool;

	protected GameObject cacheBulletInstance;
	protected PoolManager poolManager;

	private float rand;
	protected int PARAM_DELAY_BEFORE_SHOOT = 1;
	
	public void Init(GameStats.WarriorStatus warriorStatus)
	{
		_isShoot = warriorStatus.arrowCount > 0;
		poolManager = PoolManager.GetInstance();
		_bulletpool = GamePlayMapManager.instance.bulletPool;
		
		// arrowCount 3 gives index 2, which selects bullet renderer 2; GetAmountOfArrow turns it
		// back into 3.
		_bulletIndex = warriorStatus.arrowCount - 1;
		
		attackPower = warriorStatus.attackPower;
		attackSpeed = warriorStatus.attackSpeed;
		element = warriorStatus.element;
		warriorType = warriorStatus.warriorType;
		_shamanAura = BonMonoSinglaton<CompanienShamanAura>.instance;

		// Runs after the base fields are set, so subclasses such as COBomb can read attackPower.
		InitCustomization(warriorStatus);

		// Started by name so StopShoot's StopCoroutine("Shoot") can end it; a subclass override
		// such as COLightning's runs in its place.
		if(_isShoot) StartCoroutine("Shoot");
	}
	
	protected virtual void InitCustomization(GameStats.WarriorStatus warriorStatus) {}
	
	public int GetAmountOfArrow()
	{
		return _bulletIndex + 1;
	}
	
	public void StopShoot()
	{
		StopCoroutine("Shoot");
	}
	
	public virtual void SetBulletProperties()
	{
	}
	
	public virtual IEnumerator Shoot() 
	{
			yield return new WaitForSeconds(PARAM_DELAY_BEFORE_SHOOT);
		while(true) 
		{
			if(!GamePlayMapManager.GAME_PAUSED && !GamePlayMapManager.lvl_isGameEnd && !GamePlayMapManager.IS_IN_BOOST_MODE && Rama_Base.isShooting) 
			{
				if(poolManager == null) {
					poolManager = PoolManager.GetInstance();
				}

				cacheBulletInstance = poolManager.SpawnObject(bullet, slot.position, slot.rotation);
				
				cacheBulletInstance.transform.parent = _bulletpool;
				
				cacheBulletInstance.GetComponent<CompanionBullet>().Init(attackPower, _bulletIndex, element);
				// Overwrites the unscaled value passed to Init just above; the bullet's Init has
				// already used the unscaled one.
				cacheBulletInstance.GetComponent<CompanionBullet>().attackPower = (!_shamanAura) ?  attackPower : attackPower * _shamanAura.GetSumAttackAmplifier();
				
				// Subclasses read cacheBulletInstance, so it must be assigned before this call.
				SetBulletProperties();
				
			}
		
			// Ticks skipped by the conditions still wait the full attackSpeed.
			yield return new WaitForSeconds(attackSpeed);
		}
	}
}
