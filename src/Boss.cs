/*
 * Holds a boss's HP and spawns its effect prefabs. Subclasses call InitSoulInstance and
 * InitDeathParticle to load the destroy and death effects before calling the spawn methods. Each
 * spawn method catches exceptions, reports them to the crash logger, and logs them instead of
 * throwing.
 */
using UnityEngine;

public class Boss : GarnoviaMonoBehaviour {
	protected const string MINI_BOSS_FX_LOCATION = "_Prefabs/Base/Destroy_Mini_Boss_fx";
	
	protected const string MEGA_BOSS_FX_LOCATION = "_Prefabs/Base/Destroy_Mega_Boss_fx";
	
	protected const string DEATH_PHOPET_BOSS_FX_PARTICLE = "_Prefabs/Base/Death_Mega_Boss_fx";
	
	protected const string DEATH_REDNINJA_BOSS_FX_PARTICLE = "_Prefabs/Base/Death_Mega_Boss_fx";
	
	protected const string DEATH_BUFFALO_BOSS_FX_PARTICLE = "_Prefabs/Base/Death_Mega_Boss_fx";
	
	protected const string DEATH_BOAR_BOSS_FX_PARTICLE = "_Prefabs/Base/Death_Mega_Boss_fx";
	
	protected const string DEATH_CRYSTAL_BOSS_FX_PARTICLE = "_Prefabs/Base/Death_Mega_Boss_fx";
	
	protected const string DEATH_MEGA_BOSS_FX_PARTICLE = "_Prefabs/Base/Death_Mega_Boss_fx";
	
	protected const string DEATH_TEMPLE_BOSS_FX_PARTICLE = "_Prefabs/Base/Death_Mega_Boss_fx";
	
	protected const string DEATH_SNOW_BOSS_FX_PARTICLE = "_Prefabs/Base/Death_Mega_Boss_fx";
	
	protected const string DEATH_CAVE_BOSS_FX_PARTICLE = "_Prefabs/Base/Death_Mega_Boss_fx";
	
	protected const string DEATH_LAVA_BOSS_FX_PARTICLE = "_Prefabs/Base/Death_Mega_Boss_fx";
	
	protected const string DEATH_BIG_BOSS_FX_PARTICLE = "_Prefabs/Base/Death_Mega_Boss_fx";
	
	public bool IsBlockingBoss = false;
	
	public ProgressBar _hpBar;
	
	protected Boss.SoulType soulType;
	
	/// <summary>
	/// Set by InitDeathParticle and read by SpawnEndParticleBossDie to choose the effect offset.
	/// </summary>
	private int bossId = 0;
	
	private GameObject DESTROY_FX;
	
	private GameObject DEATH_FX;
	
	public Bosses testBossID = Bosses.Buffalo;
	
	public int _totalHP = 200;
	
	public float CurrentHP = 200;
	
	public GameObject shootingSetup_Front = null;
	
	public GameObject shootingSetup_Left = null;
	
	public GameObject shootingSetup_Right = null;

	/// <summary>
	/// Static, so a change affects every boss at once.
	/// </summary>
	public static float superFabulousRefillRate = 0.2f;
	
	/// <summary>
	/// Takes the remaining HP as a fraction of _totalHP and adds the refill rate before clamping to
	/// 0–1. For example, 0.5 becomes 0.7, which sets CurrentHP to 140 out of 200; 0.95 clamps to 1,
	/// giving a full 200.
	/// </summary>
	public void DealDirectDamageWithFabulousRefill(float _hpValueLeft)
	{
		

		_hpValueLeft = Mathf.Clamp(_hpValueLeft += superFabulousRefillRate, 0, 1f);



		
		CurrentHP = Mathf.RoundToInt((float)this._totalHP * _hpValueLeft);
		
		_hpBar.UpdateBar(_hpValueLeft);
	}
	
	protected void InitSoulInstance(Boss.SoulType _soulType)
	{
		// Every soul type other than MiniBoss loads the mega-boss destroy effect.
		this.DESTROY_FX = (Resources.Load((_soulType != Boss.SoulType.MiniBoss) ? "_Prefabs/Base/Destroy_Mega_Boss_fx" : "_Prefabs/Base/Destroy_Mini_Boss_fx", typeof(GameObject)) as GameObject);
	}
	
	protected void InitDeathParticle(int _id)
	{
		var str = string.Empty;
		this.bossId = 0;
		// Ids 0 to 10 each set the path; any other id leaves str empty.
		if (_id == 0)
		{
			str = "_Prefabs/Base/Death_Mega_Boss_fx";
		}
		else if (_id == 1)
		{
			str = "_Prefabs/Base/Death_Mega_Boss_fx";
		}
		else if (_id == 2)
		{
			str = "_Prefabs/Base/Death_Mega_Boss_fx";
		}
		else if (_id == 3)
		{
			str = "_Prefabs/Base/Death_Mega_Boss_fx";
		}
		else if (_id == 4)
		{
			str = "_Prefabs/Base/Death_Mega_Boss_fx";
		}
		else if (_id == 5)
		{
			str = "_Prefabs/Base/Death_Mega_Boss_fx";
		}
		else if (_id == 6)
		{
			str = "_Prefabs/Base/Death_Mega_Boss_fx";
		}
		else if (_id == 7)
		{
			str = "_Prefabs/Base/Death_Mega_Boss_fx";
		}
		else if (_id == 8)
		{
			str = "_Prefabs/Base/Death_Mega_Boss_fx";
		}
		else if (_id == 9)
		{
			str = "_Prefabs/Base/Death_Mega_Boss_fx";
		}
		else if (_id == 10)
		{
			str = "_Prefabs/Base/Death_Mega_Boss_fx";
		}
		// The id is stored whatever its value, so SpawnEndParticleBossDie later uses it.
		this.bossId = _id;
		this.DEATH_FX = (Resources.Load(str, typeof(GameObject)) as GameObject);
	}
	
	protected void InitBossId(int _id)
	{
	}
	
	protected void SpawnDestroyParticle()
	{		
		try {
			var gameObject = Instantiate(this.DESTROY_FX, this.transform.position, this.transform.rotation) as GameObject;
			if (gameObject != null)
			{
				// Parented to the boss's parent rather than the boss itself, so the effect does
				// not move with the boss.
				gameObject.transform.parent = this.transform.parent;
			}												
		}
		catch(System.Exception e) {
			CrittercismAndroid.LogHandledException(e);
			LogError("SpawnDestroyParticle(): " + e);
		}
		
	}
	
	public void SpawnDeathFx()
	{					
		try {
			var gameObject = Instantiate(this.DEATH_FX, this.transform.position, this.transform.rotation) as GameObject;
			if (gameObject != null)
			{
				// Parented to the boss, so the death effect follows it.
				gameObject.transform.parent = this.transform;
			}										
		}
		catch(System.Exception e) {
			CrittercismAndroid.LogHandledException(e);
			LogError("SpawnDeathFx(): " + e);
		}
		
	}
	
	public void SpawnEndParticleBossDie()
	{						
		try {
			float num = 0f;
			float num2 = 0f;
			// Each id sets an upward offset, and id 5 also shifts 0.5 left. For example, id 1
			// spawns 1.5 above the boss; unlisted ids get no offset.
			if (bossId == 0)
			{
				num = 0.9f;
			}
			if (bossId == 1)
			{
				num = 1.5f;
			}
			if (bossId == 2)
			{
				num = 1.2f;
			}
			if (bossId == 3)
			{
				num = 1.5f;
			}
			if (bossId == 4)
			{
				num = 1.3f;
			}
			if (bossId == 5)
			{
				num2 = -0.5f;
				num = 2.5f;
			}
			if (bossId == 6)
			{
				num = 0.5f;
			}
			if (bossId == 7)
			{
				num = 0.8f;
			}
			if (bossId == 8)
			{
				num = 0.5f;
			}
			if (bossId == 9)
			{
				num = 1f;
			}
			if (bossId == 10)
			{
				num = 0.5f;
			}
			// The z offset of -1 places the effect one unit nearer the camera along negative z.
			var position = this.transform.position + new Vector3(num2, num, -1);
			var gameObject = Instantiate(BossController.GetInstance().DEATH_END_PARTICLE, position, this.transform.rotation) as GameObject;
			if (gameObject != null)
			{
				gameObject.transform.parent = this.transform;
				gameObject.transform.parent = null;
			}						
		}
		catch(System.Exception e) {
			CrittercismAndroid.LogHandledException(e);
			LogError("SpawnEndParticleBossDie(): " + e);
		}
		
	}
	
	/// <summary>
	/// The values are explicit and not contiguous: Tossakan, Temple and Monkey cast to 5, 6 and 10,
	/// and 3, 4 and 7–9 have no name.
	/// </summary>
	public enum Bosses
	{
		Phopet,
		RedNinja,
		Buffalo,
		Tossakan = 5,
		Temple = 6,
		Monkey = 10
	}
	
	public enum SoulType
	{
		MiniBoss,
		MegaBoss
	}
}
