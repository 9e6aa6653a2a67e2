/*
 * Standalone stone shooter that does not derive from Companion. Init picks a bullet prefab by
 * arrow count, caches the shaman aura and the pool manager, and schedules Shoot with
 * InvokeRepeating after a random 0.1 to 1 s delay and then every attackSpeed seconds. Each shot
 * spawns a Companien_Stone_Bullet at _slot, parents it under the bullet pool and writes its
 * rounded aura-scaled damage.
 */
using UnityEngine;

public class Companien_Stone : MonoBehaviour 
{
	public int attackPower;
	public float attackSpeed;
	
	public Companien_Stone_Bullet[] _prefab;
	public Companien_Stone_Bullet bullet;
	
	public Transform _slot;

	Transform bulletpool;
	private CompanienShamanAura _shamanAura;
	private PoolManager _poolManager;

	public int arrowsAmount = 1;
	
	public void Init(int _attackPower, float _attackSpeed, int arrowsAmount) 
	{
		// Exactly 1 arrow selects _prefab[0]; any other count, including 0, selects _prefab[1], so
		// the array needs two entries.
		if (arrowsAmount == 1) 
		{
			bullet = _prefab[0];
		} 
		else 
		{
			bullet = _prefab[1];
		}
		this.arrowsAmount = arrowsAmount;

		attackPower = _attackPower;
		attackSpeed = _attackSpeed;

		_shamanAura = BonMonoSinglaton<CompanienShamanAura>.instance;

		_poolManager = PoolManager.GetInstance();

		InvokeRepeating("Shoot",Random.Range(0.1f, 1f), attackSpeed);
		
		// Assigned after scheduling, which is safe because the first Shoot comes at least 0.1 s
		// later.
		bulletpool = GamePlayMapManager.instance.bulletPool;
	}
	
	/// <summary>
	/// Reuses the attackSpeed and arrowsAmount stored by an earlier Init.
	/// </summary>
	public void StartInvoke()
	{
		if (arrowsAmount == 1) 
		{
			bullet = _prefab[0];
		} 
		else 
		{
			bullet = _prefab[1];
		}
		
		InvokeRepeating("Shoot",Random.Range(0.1f, 1f), attackSpeed);	
	}
	
	public void Shoot() 
	{
		if(!GamePlayMapManager.GAME_PAUSED && !GamePlayMapManager.lvl_isGameEnd)
		{
			if(_poolManager == null) {
				_poolManager = PoolManager.GetInstance();
			}
			GameObject BulletIns = _poolManager.SpawnObject(bullet , _slot.position , _slot.rotation);
			BulletIns.transform.parent = bulletpool;
			
			Companien_Stone_Bullet BulletController = BulletIns.GetComponent<Companien_Stone_Bullet>();
			// Example: 25 * 1.3 = 32.5, and Mathf.RoundToInt rounds halves to even, so the result
			// is 32.
			BulletController.attackPower = (!_shamanAura) ?  attackPower : Mathf.RoundToInt(attackPower * _shamanAura.GetSumAttackAmplifier());
		}
	}
}
