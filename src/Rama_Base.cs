/*
 * Shoots pooled bullets on a repeating timer while shooting is allowed globally and boost is off.
 * Init must be called to start it; the bullet pool is chosen by the current hero's level.
 */
using UnityEngine;

public class Rama_Base : MonoBehaviour
{
	public Transform poolBullet;
	private PoolObject poolCurrentBullet;

    public PoolObject poolBullet_Evol_01;
    public PoolObject poolBullet_Evol_02;
    public PoolObject poolBullet_Evol_03;
    public PoolObject poolBullet_Evol_04;
    public PoolObject poolBullet_Evol_05;

	private PoolManager poolManager;

	public int damage;

	public static bool isShooting = false;

    const string PARAM_SHOOTING_FX = "SFX-Hero Shooting Sound FX";

	public void Init()
	{
		damage = GlobalData.RAMA_DEFAULT_BULLET_ATTACK_POWER;
		// The random first delay of 0.1 to 1 s staggers shooters, and the pool is assigned before
		// the first Shoot can run.
		InvokeRepeating("Shoot", Random.Range(0.1f, 1), GlobalData.RAMA_DEFAULT_BULET_SHOOTING_SPEED);

		poolManager = PoolManager.GetInstance();

		GetRamaBullet();
	}

	public void StopInvoke()
	{
		CancelInvoke("Shoot");
	}

	public void Shoot()
	{
		// isShooting is static, so it switches shooting for every Rama at once.
		if (isShooting && (!GamePlayMapManager.IS_IN_BOOST_MODE))
		{
			GameObject cachedBullet =  poolManager.SpawnObject(poolCurrentBullet,
														  transform.position + new Vector3(0, 0.6f, 0.1f),
														  transform.rotation);
            cachedBullet.GetComponent<RamaBullet>().attackPower = damage;
		}
	}

    /// <summary>
    /// Level bands of ten pick the pool: 1–10 gives Evol_01, 11–20 Evol_02, and 41 or higher
    /// Evol_05; level 25 gives Evol_03.
    /// </summary>
    private void GetRamaBullet()
	{
		int level = HeroData.instance.CurrentHero.level;
        if (level < 11)
        {
            poolCurrentBullet = poolBullet_Evol_01;
        }
        else if (level < 21)
        {
            poolCurrentBullet = poolBullet_Evol_02;
        }
        else if (level < 31)
        {
            poolCurrentBullet = poolBullet_Evol_03;
        }
        else if (level < 41)
        {
            poolCurrentBullet = poolBullet_Evol_04;
        }
        else
        {
            poolCurrentBullet = poolBullet_Evol_05;
        }      
	}
}
