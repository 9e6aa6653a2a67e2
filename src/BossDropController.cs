/*
 * Spawns the rewards shown when a boss is beaten: a pooled coin bag, one random pooled item per
 * drop slot, and soulforce loot prefabs. It then picks a drop animation from where the boss stands
 * relative to the player. Awake publishes the single instance, and Start must cache the
 * transforms, animator and pool before its closing Hide call parks the object under the boss. Show
 * moves the drop to the boss, calls RandomCoinPattern and, when the player level is above zero,
 * SpawnLoot. Coins and loot are credited to GamePlayPlayerData at spawn time, while the spawned
 * objects only fly to the player afterwards.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Flurry;

using Random = UnityEngine.Random;

public class BossDropController : GarnoviaMonoBehaviour, IHideAbleContent
{
	#region public attribute
	/// <summary>
	/// Pool prefab for the central coin bag that RandomCoinPattern spawns.
	/// </summary>
	public Coin coinPivotBag;
	/// <summary>
	/// Drop slots; RandomCoinPattern spawns exactly one random item under each, so this length sets
	/// how many items drop.
	/// </summary>
	public Transform[] transformDrop;
	/// <summary>
	/// Holds soulforce instances by loot index, so it needs at least as many entries as the loot
	/// list.
	/// </summary>
	public GameObject[] soulForceDrop;
	public Transform transformBigbag;

	/// <summary>
	/// Candidates for each drop slot, picked with equal chance across the whole array.
	/// </summary>
	public PoolObject[] listItemDrop;
	#endregion
	#region private attribute
	private Vector3 _defaultLocalPosition;
	private Transform _cacheTransform;
	private Transform _cacheBossTransform;
	private Animator _animator;
	private PoolManager _poolManager;
	private static BossDropController _instance;
	private string soulForceID = string.Empty;
	private string Path_Resource_SoulForce = "_Prefabs/Soulforce/InGame/";
	#endregion
	/// <summary>
	/// World-space offset that places the drop two units above the boss in Show.
	/// </summary>
	private readonly Vector3 _spawnOffsetVector3 = new Vector3(0,2f,0);
	/// <summary>
	/// Local position used instead in boost mode, 3.5 units below the parent.
	/// </summary>
	private readonly Vector3 _spawnCoinInBoostMode = new Vector3(0,-3.5f,0);
	#region constant value
	private const float PARAM_DELAY_BEFORE_RUN = 0.08f;
	private const int PARAM_DELAY_BEFORE_RESET = 5;
	private const int PARAM_PATTERN_LENGTH = 5;
	private const string PARAM_ANIMATION_STATE = "AnimationState";
	private const string PATH_RESOURCE_SOULFORCE_PATH = "_Prefabs/Soulforce/InGame/";
	#endregion
	#region Unity callback
	void Awake()
	{
		_instance = this;
	}
	// Use this for initialization
	void Start ()
	{
		_cacheTransform = transform;
		_cacheBossTransform = BossController.GetInstance().transform;

		_defaultLocalPosition = _cacheTransform.localPosition;

		_animator = GetComponent<Animator>();
		_poolManager = PoolManager.GetInstance();

		// Must stay after the caching above, since Hide uses the cached transforms and animator.
		Hide();
	}
	#endregion
	#region public function
	/// <summary>
	/// Get the instance.
	/// </summary>
	/// <returns>The instance</returns>
	public static BossDropController GetInstance()
	{
		return _instance;
	}	

	#region IHideAbleContent implementation
	public void Hide()
	{
		// Returning to the stored local position with the boss as parent keeps the drop following
		// the boss until the next Show; state 0 is DropAnimationState.None.
		_cacheTransform.localPosition = _defaultLocalPosition;
		_cacheTransform.parent = _cacheBossTransform;
		_animator.SetInteger(PARAM_ANIMATION_STATE,0);
	}
	public void Show ()
	{
		// Position is set in world space before reparenting, so detaching keeps the drop where the
		// boss was.
		_cacheTransform.position = _cacheBossTransform.position + _spawnOffsetVector3;

		if (!GamePlayMapManager.IS_IN_BOOST_MODE)
		{
			_cacheTransform.parent = null;
		}
		else
		{
			_cacheTransform.parent = transform;
			_cacheTransform.localPosition = _spawnCoinInBoostMode;
		}

		RandomCoinPattern();
		// Loot only drops once the player's XP level is above zero; coins drop on every Show.
		if (BonSinglatonTemplate<PlayerData>.instance.playerXpData.GetLevel() > 0) {
			SpawnLoot();
		}
	}
	#endregion
	#endregion
	public void SpawnLoot() {
		int level = GamePlayMapManager.instance.CurrentZone;
		int world = (int)PlayerData.GetCurrentWorld();

		LootDataLoader lootDataLoader = LootDataLoader.Instance ();
		// Zones are passed one-based, so zone 0 asks the loader for level 1.
		List<Entity> loots = lootDataLoader.GetLoots((WorldData)world,level+1);

		// add loots to current run
		GamePlayPlayerData.instance.AddLoot(loots);

		// show the soulforce item.
		for(int i =0; i < loots.Count;i++){
			// Only soulforce loot gets a prefab, a companion unit and an analytics event; other
			// loot is only added to the run.
			if (loots [i].type.Equals (EntityType.Soulforce)) {
				Soulforce soulforce = loots [i] as Soulforce;
				// Random point in a sphere of radius 2.5; its z part is dropped below, so the item
				// lies flat in the parent's plane.
				Vector3 offset = Random.insideUnitSphere * 2.5f;
				soulForceDrop[i] = Instantiate(Resources.Load<GameObject>(Path_Resource_SoulForce + soulforce.itemId)) as GameObject;
						if(soulForceDrop[i] == null){
							continue;
						}
						soulForceDrop[i].transform.parent = transform;
						soulForceDrop[i].transform.localScale = Vector3.one;
						soulForceDrop[i].transform.localPosition = new Vector3(offset.x,offset.y,0);
					soulForceDrop [i].GetComponent<SoulForceItems> ().AutoCollectSoulForce ();

						// Element is shifted by 10 to select a WarriorType, e.g. element 2 gives
						// type 12, and value 3.6 rounds to level 4; the list is saved after each
						// unit.
						CombatDataCenter.CompanionUnit unit = new CombatDataCenter.CompanionUnit () {
							type = (WarriorType)((int)soulforce.element + 10),
							level = Mathf.RoundToInt (soulforce.value)
						};
						CombatDataCenter.instance.storedCompanionList.Add (unit);				
						CombatDataCenter.instance.SaveDataToGarnoviaPrefs ();

				#region flurry log event
				FlurryController.instance.LogEvent("GAMEPLAY_DROP_LOOT",new Dictionary<string, string>(){
					{
						"item_id",loots[i].itemId
					},
					{
						"entity_type",loots[i].type.ToString()
					},
					{
						"value",loots[i].value.ToString()
					}
				});
				#endregion
			}
			}

	}
	public void RandomCoinPattern()
	{
		// The bag starts at this object's origin and is scheduled to fly to the player after 1.5
		// seconds, like each coin item below.
		var coin = (_poolManager.SpawnObject(coinPivotBag,transform.position,transform.rotation)).GetComponent<Coin>();
		coin.transform.parent = transform;
		coin.transform.localPosition = Vector3.zero;

		const float time = 1.5f;
		
		TimerAlarm.LazyTimer(time,coin.AutoCollectCoins);
		for(int i=0; i<transformDrop.Length;i++)
		{
			int rand = Random.Range(0, listItemDrop.Length);
			PoolObject obj = listItemDrop[rand];
			var item = _poolManager.SpawnObject(obj, transform.position, transform.rotation);
			Coin _c = item.GetComponent<Coin>();
			// Items without a Coin component get no auto-collect timer.
			if(_c)
				TimerAlarm.LazyTimer(time,_c.AutoCollectCoins);
			item.transform.parent = transformDrop[i];
			item.transform.localPosition = Vector3.zero;
		}
		
		// A vertical gap of 1.3 or less selects the Lower states and moves the bag under
		// transformBigbag; larger gaps select the swayed and skewed states.
		var yDistanceBetweenBossAndPlayer = Mathf.Abs(_cacheBossTransform.localPosition.y - GamePlayMapManager.instance._playerObjectTransform.localPosition.y);
		var index = (int)DropAnimationState.Mid_0;
		
		// + Spawn Big coin bag
		if (_cacheBossTransform.localPosition.x > -0.1f && _cacheBossTransform.localPosition.x < 0.1f && yDistanceBetweenBossAndPlayer <= 1.3f) {
			// Branches are checked in order, so at x = 1.5 with a gap of 1.0 the LeftLower test
			// wins before RightLower is reached.
			index = (int)DropAnimationState.MidLower;
			coin.transform.parent = transformBigbag;
		} 
		else if (_cacheBossTransform.localPosition.x <= 1.5f && yDistanceBetweenBossAndPlayer <= 1.3f)
		{
			index = (int)DropAnimationState.LeftLower;
			coin.transform.parent = transformBigbag;
		}
		else if (_cacheBossTransform.localPosition.x >= 1.5f && yDistanceBetweenBossAndPlayer <= 1.3f) // boss ben phai
		{
			index = (int)DropAnimationState.RightLower;
			coin.transform.parent = transformBigbag;
		}
		else if (_cacheBossTransform.localPosition.x > -0.1f && _cacheBossTransform.localPosition.x < 0.1f && yDistanceBetweenBossAndPlayer > 1.3f) {
			// Random.Range(0, 2) returns 0 or 1, giving Mid_0 or Mid_1 with equal chance.
			index = Random.Range(0, 2) > 0 ? (int)DropAnimationState.Mid_0 : (int)DropAnimationState.Mid_1;
		}
		else if (_cacheBossTransform.localPosition.x >= -0.9f && _cacheBossTransform.localPosition.x < -0.3f && yDistanceBetweenBossAndPlayer > 1.3f) {
			index = (int)DropAnimationState.LeftSkew;
		}
		else if (_cacheBossTransform.localPosition.x >= 0.3f && _cacheBossTransform.localPosition.x < 1.5f && yDistanceBetweenBossAndPlayer > 1.3f) {
			index = (int)DropAnimationState.RightSkew;
		}
		else if (_cacheBossTransform.localPosition.x <= 1.5f && yDistanceBetweenBossAndPlayer > 1.3f)
		{
			// Catches any x at or below 1.5 not taken above, e.g. x = 0.2 with a gap of 2 falls
			// between the middle and RightSkew bands and lands here as Left.
			index = (int)DropAnimationState.Left;
		}
		else if (_cacheBossTransform.localPosition.x >= 1.5f && yDistanceBetweenBossAndPlayer > 1.3f) // boss ben phai
		{
			index = (int)DropAnimationState.Right;
		}
		// The boss reward is indexed by the zero-based zone and credited at once, whether or not
		// the bag is collected.
		int coinWin = GamePlayMapManager.instance.CurrentWorld.bossReward [GamePlayMapManager.instance.CurrentZone];
		GamePlayPlayerData.instance.AddCoins (coinWin);
		
		_animator.SetInteger(PARAM_ANIMATION_STATE, index);
	}

    /// <summary>
    /// Member values are written to the AnimationState parameter, so reordering members changes
    /// which animation plays.
    /// </summary>
    private enum DropAnimationState
    {
        None,	// 0: Default

        Mid_0,	// 1: All coins is in the middle
        Mid_1,	// 2: Coins were swayed in middle
        
        Left,	// 3: Coins were swayed to left
        Right,	// 4: Coins were swayed to right
        
        LeftSkew,// 5: Skew left
        RightSkew,// 6: Skew right
        
        MidLower, // 7: Middle coins lower
        LeftLower, // 8: Coins swayed left lower
        RightLower // 9: Coins swayed right lower
    }
}
