/*
 * Runs a vertical endless-runner level: the player's world y is the distance axis, and ground
 * tiles, obstacle patterns, pickups and meteors are placed ahead of it as it rises. Startup is a
 * chain: Start calls InitGame, the pool's finish callback initialises patterns, PreloadAssets runs
 * once the scene has loaded, and StartGame then unpauses play. Each frame Update spawns first and
 * then measures distance in the zone; when that distance passes the zone's length a boss round
 * starts. Finishing the boss either plays a cloud transition with a star popup and moves to the
 * next zone, or ends the run on the world's last zone. Static flags shared with other components
 * (GAME_PAUSED, _isCutScene, _ReadyToPlay, _ReadyToSpawn, lvl_isGameEnd) decide whether spawning
 * and distance counting run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public sealed class GamePlayMapManager : GarnoviaMonoBehaviour
{
    /// <summary>
    /// Length of the two guarantee arrays, and the companion count below which the pattern manager
    /// is told pickups may still spawn.
    /// </summary>
    private const int PARAM_NUMBER_OF_GUARANTEE = 5;
    private const int PARAM_PATTERN_SPAWN_OFFSET = 5;
    /// <summary>
    /// This value of 10 serves several unrelated roles: the ground tile offset, the gap to the next
    /// pattern after a zone switch, the companion level divisor, and the stride between worlds in
    /// star and stage indices.
    /// </summary>
    private const int PARAM_OBJECT_SPAWN_OBJECT_OFFSET = 10;
    /// <summary>
    /// Spacing between meteor rolls, and also the index passed to DespawnAllIndex when the run
    /// ends.
    /// </summary>
    private const int PARAM_OBJECT_SPAWN_PICKUP_OFFSET = 15;
    private const int PARAM_REQUIRED_STAR_REWARD = 3;
    private const float PARAM_BULLET_SFX_FADE_TIME = 1f;
    private const string PARAM_CLOUD_FADEIN_SFX = "SFX-Cloud Fade in FX";
    private const string PARAM_CLOUD_FADEOUT_SFX = "SFX-Cloud Fade Out FX";
    /// <summary>
    /// These three are compared against the player's unlocked worlds in GetLevelData, with Tundra
    /// checked first, then Desert, and Forest as the fallback.
    /// </summary>
    private const int FOREST_WORLD_STAGE_INDEX = 9;
    private const int DESERT_WORLD_STAGE_INDEX = 19;
    private const int TUNDRA_WORLD_STAGE_INDEX = 29;
    /// <summary>
    /// FinishBossRoundDelay waits this long first. On the final boss it then waits victoryDelayTime
    /// minus this value (0.7 - 0.3 = 0.4), so the end animation starts 0.7 s in.
    /// </summary>
    private const float RUNNING_DELAY = 0.3f;

    /// <summary>
    /// Only the first Awake sets this. A later instance leaves it pointing at the first one.
    /// </summary>
    public static GamePlayMapManager instance;

    public enum STATE_FADE_INT { NONE, FADEIN, FADEOUT }

    /// <summary>
    /// Awake sets this to true and StartGame clears it. Update and the shake coroutine both do
    /// nothing while it is set.
    /// </summary>
    public static bool GAME_PAUSED;
    public static bool _isCutScene = true;
    /// <summary>
    /// While false, Spawner places only ground, and CheckDistance books the distance run as
    /// boss-round distance instead of zone distance. ResumeSpawn sets it back to true.
    /// </summary>
    public static bool _ReadyToSpawn = true;
    public static bool _ReadyToPlay;

    /// <summary>
    /// While set, meteors are not spawned, and OnSwitchZone waits 2 s before clearing isBossRound.
    /// </summary>
    public static bool IS_IN_BOOST_MODE;
    public static bool lvl_isGameEnd;
    /// <summary>
    /// Set when the boss is created in Delay and cleared when the next zone begins.
    /// </summary>
    public static bool isBossRound;
    public static bool ALLOW_TO_SIDE_MOVE;

	/// <summary>
	/// Seconds from the final boss's defeat until the charms are turned off and the end animation
	/// plays.
	/// </summary>
	public static float victoryDelayTime = 0.7f;

	public Animation PlayerTeanFx_Animation;

    public int level_Total_distance = 500;

    /// <summary>
    /// World y at which currentPatternID takes the last queued pattern's ID. It then moves up by
    /// that pattern's length.
    /// </summary>
    public int _nextObstacleSpawnBorder = 20;
    /// <summary>
    /// World y where the next pattern begins. A pattern is queued once the player's y plus 5
    /// reaches this value.
    /// </summary>
    public int _nextObstacleSpawnPoint = 20;
    /// <summary>
    /// World y of the next meteor roll. It advances by 15 on each roll and is reset 15 above the
    /// player on each new zone.
    /// </summary>
    public int _nextFireballSpawnPoint= 32;

    /// <summary>
    /// Gap in y between ground tile moves. Each of the two tiles therefore covers every other step.
    /// </summary>
    int _baseGroundDistance = 10;
    const int _baseObstacleDistance = 12;
    
    private WarriorPickupPossibility _currentWarriorPickupPossibility;
    public WarriorPickupPossibility CurrentWarriorPickupPossibility { get { return _currentWarriorPickupPossibility; } set { _currentWarriorPickupPossibility = value; } }


    /// <summary>
    /// type and levelup, spriteID
    /// </summary>
    public string currentPatternID { get; set; }
    /// <summary>
    /// Passed into QueuePattern and overwritten through its out parameter, so each new pattern is
    /// chosen knowing the previous one.
    /// </summary>
    BitmapPatternLoader.Pattern _lastPattern;
    private string _lastPatternID = string.Empty;
    

    //coin
    int _baseCoinDistance = 12;
    /// <summary>
    /// Set by ResumeSpawn and used as the y of coin patterns in CreateCoinElement.
    /// </summary>
    int _nextCoinSpawnPoint = 15;

    //pickup companion
    int collectStars = 2;

    //game Loop managing
    private WorldLevelData _CurrentWorld;
    /// <summary>
    /// Holds per-zone arrays (length, speed, theme, bosstype, bosshp, fireball and others), all
    /// indexed by CurrentZone.
    /// </summary>
    public WorldLevelData CurrentWorld { get { return _CurrentWorld; } set { _CurrentWorld = value; } }
    
    private int _ZonesCompleted;
    /// <summary>
    /// Incremented once per OnSwitchZone and reported as the zone in quest progress.
    /// </summary>
    public int ZonesCompleted { get { return _ZonesCompleted; } set { _ZonesCompleted = value; } }

    private int _CurrentZone;
    /// <summary>
    /// Zero-based zone index into CurrentWorld's arrays. GoToNextLevel advances it only after the
    /// finished zone's stars are saved.
    /// </summary>
    public int CurrentZone { get { return _CurrentZone; } set { _CurrentZone = value; } }
    /// <summary>
    /// Set once the zone distance passes the zone's length and cleared in OnSwitchZone. While set,
    /// no new patterns are queued and zone distance stops growing.
    /// </summary>
    public bool lvl_isInBossRound;
    public bool isLevelBegining;
    /// <summary>
    /// Parent of the player controller. Its y is the distance every spawn and distance calculation
    /// reads.
    /// </summary>
    public Transform _playerTransform;
    public Transform _playerObjectTransform;
    /// <summary>
    /// Distance run in the current zone, not counting boss rounds or earlier zones. The boss round
    /// starts when it passes CurrentWorld.length[CurrentZone].
    /// </summary>
    public int currentDistance;
    /// <summary>
    /// Distance run minus the part covered while the cloud transition was closed.
    /// </summary>
    public int totalDistance;


    /// <summary>
    /// Exactly two tiles, created in PreloadAssets, which CreateGroundElement moves ahead of the
    /// player in turn.
    /// </summary>
    public GameObject[] GroundObjects;
    public Animator _fade;
    public BossController bossController;

    public GameObject[] PreInstantiate;

    public CombatDataCenter.CompanionUnit[] mocupUnits;

    /// <summary>
    /// PreloadAssets sets every entry to true and gives each slot a random point within the length
    /// of the zone with the same index.
    /// </summary>
    [HideInInspector]
    public bool[] isGuaranteeCompanion = new bool[PARAM_NUMBER_OF_GUARANTEE];
    [HideInInspector]
    public float[] lengthGenCompanion = new float[PARAM_NUMBER_OF_GUARANTEE];

    public Transform bulletPool;

     bool isConnected;

     int lvl_zones_count;
     int _lengthSinceRelief;
     int countBossExist;
     /// <summary>
     /// Sum of currentDistance over finished zones. CheckDistance subtracts it so each zone starts
     /// counting again from about 0.
     /// </summary>
     int lvl_totoalStageRoundDistance;
     /// <summary>
     /// Distance run outside zone counting, that is during boss rounds or while spawning is held.
     /// CheckDistance recomputes it each such frame so currentDistance stays fixed.
     /// </summary>
     int lvl_totalBossRoundDistance;
     /// <summary>
     /// Offset recomputed each frame while the cloud is in, which keeps totalDistance fixed during
     /// the transition.
     /// </summary>
     int lvl_distanceWhenCloudIsClosed;
     int lvl_startBossRoundDistance;
     /// <summary>
     /// Player y at the moment the boss round was triggered.
     /// </summary>
     int lvl_bossRoundPoint;

     int stageLengthPerWorld = 9;

    public bool isCloudIn;

    bool showingDistance = true;

    int _nextGroundSpawnnPoint;
    int _currentGroundObject;
    int _lastObstacleID;
    int _lastCoinID;

    Bon_LevelDataCenter _levelDataCenter;
    PowerUpManager _powerUpManager;
    PoolManager poolManager;
    PatternManager patternManager;
    EnemyData _enemyData;

    /// <summary>
    /// localpos of platform etc.
    /// </summary>
    Vector3 _spawnLocation;

    Vector3 scaleAdjust = new Vector3();
    Vector3 localPositionBeforeShake = new Vector3();

    /// <summary>
    /// Off-screen spot where new ground tiles wait until CreateGroundElement first places them.
    /// </summary>
    Vector3 basePosition = new Vector3(-100, -100, -100);
    /// <summary>
    /// The transform moved by the screen shake and restored when it ends.
    /// </summary>
    Transform cacheTransform;

    Vector3 spawnPoint;

    float showStarDelay = .5f;


    public GameObject tmpGround;
    public Transform groundParent;

	private GamePlayEnviromentMenager enviro;

    int currentWorld;

    bool isDebug = false;

    /// <summary>
    /// Pauses the game-wide flag before any Start runs, so Update stays idle until StartGame.
    /// </summary>
    void Awake()
    {
        GAME_PAUSED = true;
        if (instance == null)
        {
            instance = this;
        }

    }

    /// <summary>
    /// Caches the singletons that GetLevelData and CheckingCharm later use, then begins the load
    /// chain through InitGame.
    /// </summary>
    void Start()
    {
        if (!Flurry.TimerEvent.IsAlreadyReportTime(Flurry.TimerEvent.LoadingPhase.Run))
        {
            Flurry.FlurryController.instance.LogEvent("RUN_LOADING", Flurry.TimerEvent.GetParameterDictionary());
        }

		Flurry.FlurryController.instance.LogEvent ("CONVERSION_RUN_FIRSTDISPLAY");

        GroundObjects = new GameObject[2];
        isBossRound = false;

        _levelDataCenter = Bon_LevelDataCenter.instance;
        // GameObject.Find returns null when the path is missing, so GetComponent would then throw
        // here.
        _fade = GameObject.Find("PlayerPivot/Fx/fx_fade").GetComponent<Animator>();

        cacheTransform = transform;

        _enemyData = new EnemyData();

        _powerUpManager = PowerUpManager.instance;

        patternManager = PatternManager.GetInstance();

        HeartController.instance.StartCoroutine("UpdateHearts");
        InitGame();
    }

    /// <summary>
    /// Spawner runs before CheckDistance. A boss round flagged in one frame therefore stops pattern
    /// queuing only from the next frame on.
    /// </summary>
    void Update()
    {
        if (_ReadyToPlay && !GAME_PAUSED && !_isCutScene)
        {
            Spawner();
            CheckDistance();
        }
    }

    /// <summary>
    /// Pool set-up finishes through the OnFinishInitialize callback, so the rest of loading
    /// continues in OnPoolInitialized.
    /// </summary>
    void InitGame()
    {
		enviro = GamePlayEnviromentMenager.GetInstance ();

        poolManager = PoolManager.GetInstance();
        poolManager.OnFinishInitialize = OnPoolInitialized;
        poolManager.Init();
    }

    /// <summary>
    /// Patterns need the pool, so they are initialised only here. Asset preloading is deferred
    /// until the scene-loaded event fires.
    /// </summary>
    void OnPoolInitialized()
    {
        patternManager.Init();
        SceneLoader.AsyncSceneLoader.instance.AddSceneLoadedEvent(() => { StartCoroutine(PreloadAssets()); });
    }

    /// <summary>
    /// this is a temperary function to debug
    /// </summary>
    /// <returns></returns>
    public EnemyData GetEnemyData()
    {
        return _enemyData;
    }
    /// <summary>
    /// Spreads loading over several frames with end-of-frame yields and reports progress from 0.75
    /// up to 1. It ends by calling OnGameLoaded after a further 1.5 s.
    /// </summary>
    IEnumerator PreloadAssets()
    {
        IS_IN_BOOST_MODE = false;
        lvl_isGameEnd = false;


        // Must come first, because CurrentWorld and CurrentZone are read by the boss sprite,
        // theme, enemy data and companion steps below.
        GetLevelData();
        
        SceneLoader.AsyncSceneLoader.instance.SetLoadingProgress(0.75f);
        yield return new WaitForEndOfFrame();


        _playerTransform = PlayerController.instance.transform.parent.transform;
        
        yield return new WaitForEndOfFrame();


        AssetGPULoader loader = AssetGPULoader.GetInstance();
        // Creates the two leapfrogging ground tiles. Each tile's four sprite renderers are
        // registered with the environment manager so later theme changes reach them.
        for (int i = 0; i < 2; i++)
        {
            GroundObjects[i] = Instantiate(tmpGround, basePosition, tmpGround.transform.rotation) as GameObject;

            GroundObjects[i].transform.parent = groundParent.transform;

            loader.PreLoadObject(GroundObjects[i]);
            // On 3:4 screens only the x scale of each tile is widened to 7.3; y and z are kept.
            if (ScreenRatioUpdateforNexus.instance != null && ScreenRatioUpdateforNexus.instance.isScreenRatio3x4)
            {
                scaleAdjust.Set(7.3f, GroundObjects[i].transform.localScale.y , GroundObjects[i].transform.localScale.z );
                GroundObjects[i].transform.localScale = scaleAdjust;
            }

            enviro.grounds.Add(GroundObjects[i].GetComponent<FloorBase>().s1w0.gameObject.GetComponent<SpriteRenderer>());
			enviro.grounds.Add (GroundObjects [i].GetComponent<FloorBase> ().s1w1.gameObject.GetComponent<SpriteRenderer> ());
			enviro.grounds.Add (GroundObjects [i].GetComponent<FloorBase> ().s2w0.gameObject.GetComponent<SpriteRenderer> ());
			enviro.grounds.Add (GroundObjects [i].GetComponent<FloorBase> ().s2w1.gameObject.GetComponent<SpriteRenderer> ());


        }

        SceneLoader.AsyncSceneLoader.instance.SetLoadingProgress(0.85f);
        yield return new WaitForEndOfFrame();

        InitBaseCompanion();
        bossController.spriteHolder.Init(CurrentWorld.bosstype[CurrentZone]);

        SceneLoader.AsyncSceneLoader.instance.SetLoadingProgress(0.9f);
        yield return new WaitForEndOfFrame();

        SetLevelTheme();

        if (isDebug) PrintStats();

        yield return new WaitForEndOfFrame();

        TimerAlarm.LazyTimer(.5f, RestartEnemyData,false);
        PlayerController.isPlayerAlive = true;

        yield return new WaitForEndOfFrame();

        // Reads CurrentWorld.length[0..4], so the world data needs at least five zone lengths or
        // this loop throws.
        for (int i = 0; i < isGuaranteeCompanion.Length; i++)
        {
            isGuaranteeCompanion[i] = true;

            lengthGenCompanion[i] = UnityEngine.Random.Range(0, CurrentWorld.length[i]);
        }

        yield return new WaitForEndOfFrame();
        RamaSelector.instance.InitRama(HeroData.instance.CurrentHero.type, HeroData.instance.CurrentHero.level);

        SceneLoader.AsyncSceneLoader.instance.SetLoadingProgress(0.95f);
        yield return new WaitForEndOfFrame();
        // Keeps yielding until the pool reports it has finished, even though the finish callback
        // has already started this coroutine.
        while(!poolManager.isFinishInit)
        {
            yield return new WaitForEndOfFrame();
        }
       
        yield return new WaitForEndOfFrame();
        CompanionManager.instance.PreloadingAssets();
        
        SceneLoader.AsyncSceneLoader.instance.SetLoadingProgress(1f);
        yield return new WaitForSeconds(1.5f);

        GetComponent<BaseGameplayEvents>().OnGameLoaded();
    }

    void PrintWorldStats()
    {
    }

    /// <summary>
    /// Sets the global boost and swipe speed multipliers, selects the world data for the player's
    /// current world, and copies its minion HP list into GlobalData.
    /// </summary>
    void GetLevelData()
    {

        GlobalData.BOOST_BULLETS_SPEED_MULTIPLER = 1.28f;       //set bullets speed while use earth charm     
        GlobalData.PLAYER_CONTROLLS_FORWARD_SPEED_MULTIPLER = 4.5f; //set player controller speed while swipe up/down

        currentWorld = PlayerData.GetCurrentWorld();
        

        CurrentWorld = _levelDataCenter.WorldLevelDatas[currentWorld];

        int worldLength = (BonSinglatonTemplate<PlayerData>.instance.GetWorldUnlock(UnlockAbleWorld.Tundra)) ? TUNDRA_WORLD_STAGE_INDEX :((BonSinglatonTemplate<PlayerData>.instance.GetWorldUnlock(UnlockAbleWorld.Desert))? DESERT_WORLD_STAGE_INDEX : FOREST_WORLD_STAGE_INDEX);
       
        GlobalData.METEOR_PROBABILITY = GlobalData.METEOR_PROBABILITY;
        GlobalData.ENEMY_BASE_HP_LIST = CurrentWorld.minionhp;

        CheckingCharm();
    }

    /// <summary>
    /// Checking charm in player's inventory
    /// </summary>
    void CheckingCharm()
    {
        Nut_CharmSlotSimulated charmScript = Nut_CharmSlotSimulated.instance;
        if (_powerUpManager == null)
        {
            _powerUpManager = PowerUpManager.instance;
        }

        if (charmScript.CheckCharmActivate(CharmType.Earth) && InventoryData.GetCharmAmount(InventoryData.CharmType.Earth) > 0)
        {
            _powerUpManager.has_earth = true;
        }

        if (charmScript.CheckCharmActivate(CharmType.Fire) && InventoryData.GetCharmAmount(InventoryData.CharmType.Fire) > 0)
        {
            _powerUpManager.has_fire = true;
        }

        if (charmScript.CheckCharmActivate(CharmType.Wind) && InventoryData.GetCharmAmount(InventoryData.CharmType.Air) > 0)
        {
            _powerUpManager.has_wind = true;
        }

        _powerUpManager.has_water = true;

        _powerUpManager.ShowButtons();
    }

    List<CombatDataCenter.CompanionUnit> GetCompanionTeamList()
    {
        return CombatDataCenter.instance.backTeamCompanion;
    }

    /// <summary>
    /// Adds each non-empty back-team slot at its own index, so empty slots leave gaps. The fourth
    /// argument is level / 10 rounded down plus 1, so level 9 gives 1 and level 15 gives 2. Pickup
    /// percentages are computed once, after all slots are added.
    /// </summary>
    void InitBaseCompanion()
    {
        if (GetCompanionTeamList().Count > 0)
        {
            for (int i = 0; i < GetCompanionTeamList().Count; i++)
            {
                if (GetCompanionTeamList()[i].type.Equals(WarriorType.None))
                {
                    continue;
                }

                CompanionManager.instance.AddBackCompanion(i, GetCompanionTeamList()[i].type, GetCompanionTeamList()[i].level, (int)Mathf.Floor(GetCompanionTeamList()[i].level / PARAM_OBJECT_SPAWN_OBJECT_OFFSET) + 1, true);
            }
        }
        CompanionManager.instance.CalculatePercentagePickupWarrior();
    }

    /// <summary>
    /// Instantiates each prefab far off-screen at (100, 100, 100) and destroys it after one second.
    /// </summary>
    void PreInstantiateAssets()
    {
        for (int i = 0; i < PreInstantiate.Length; i++)
        {
            Destroy(Instantiate(PreInstantiate[i], new Vector3(100, 100, 100), Quaternion.identity), 1f);
        }
    }
    /// <summary>
    /// Applies the current zone's theme. GoToNextLevel calls it again after advancing CurrentZone.
    /// </summary>
    void SetLevelTheme()
    {

        GamePlayEnviromentMenager.GetInstance().SetEnviroment(CurrentWorld.theme[CurrentZone]);
    }

    /// <summary>
    /// Wait until all object clear up, start spawning
    /// </summary>
    public void ResumeSpawn()
    {

        _nextObstacleSpawnPoint = Mathf.RoundToInt((_playerTransform.position.y + 12) + _baseCoinDistance / 2f);
        _nextCoinSpawnPoint = Mathf.RoundToInt((_playerTransform.position.y + _baseCoinDistance));

        _ReadyToSpawn = true;
    }

    /// <summary>
    /// Called every playing frame. It moves ground tiles, rolls meteors, queues at most one
    /// pattern, releases queued spawns that are close to the player, and updates the current
    /// pattern ID, in that order.
    /// </summary>
    public void Spawner()
    {
        //Distance Based Spawning
        if (_playerTransform.position.y >= _nextGroundSpawnnPoint)
        {
            CreateGroundElement();
            _nextGroundSpawnnPoint += _baseGroundDistance;
        }

        // With the boss round on, items already queued still come out, but no meteor or new
        // pattern is started.
        if (lvl_isInBossRound || lvl_isGameEnd || !_ReadyToSpawn)
        {
            if (lvl_isInBossRound)
            {
                
                patternManager.CheckPickupSpawnQueue(_playerTransform.position.y + 15f, GamePlayPlayerData.instance.companiensCollected < PARAM_NUMBER_OF_GUARANTEE);
                patternManager.CheckSpawnQueue(_playerTransform.position.y + 10f);
            }
            return;
        }

        //FireBall Spawning
        if (_playerTransform.position.y >= this._nextFireballSpawnPoint)
        {
                // The roll point advances before the check, so a failed or skipped roll still
                // waits another 15 units.
                _nextFireballSpawnPoint += PARAM_OBJECT_SPAWN_PICKUP_OFFSET;

               FireballDataLoader.Instance.fireball[CurrentZone].id = CurrentWorld.fireball[CurrentZone];

                // The meteor roll happens only when the zone's fireball id is non-zero and lies
                // inside the loader's array.
                if (FireballDataLoader.Instance.fireball[CurrentZone].id != 0 && CurrentWorld.fireball[CurrentZone] < FireballDataLoader.Instance.fireball.Length)
                {
                    CheckInitFireball();
                }
            
        }

        //Spawning Pattern
        if (_playerTransform.position.y + 5 >= _nextObstacleSpawnPoint)
        {
            // z = 5 is the depth used for pattern placement.
            _spawnLocation.Set(0, _nextObstacleSpawnPoint, 5f);

            BitmapPatternLoader.PatternDificulity _patternType = GetPatternDificulity();
            isConnected = CurrentWorld.IsConnectedPattern(CurrentZone, Mathf.RoundToInt((_playerTransform.position.y + 5f)));

            //_lastPattern is return as an output parameter

            int patternLength = patternManager.QueuePattern(_patternType, _spawnLocation, CurrentWorld.length[CurrentZone] - currentDistance, isConnected, _lastPattern, out _lastPattern);

            

            _nextObstacleSpawnPoint += patternLength; //pattern length
            // Relief patterns add nothing, so the counter counts only non-relief length toward the
            // 80-unit threshold in GetPatternDificulity.
            _lengthSinceRelief += (_patternType == BitmapPatternLoader.PatternDificulity.R) ? 0 : patternLength;
        }
        // Pickups are released 15 units ahead of the player and other spawns 10 units ahead.
        // Companion pickups stay allowed while fewer than five have been collected.
        patternManager.CheckPickupSpawnQueue(_playerTransform.position.y + 15f, GamePlayPlayerData.instance.companiensCollected < PARAM_NUMBER_OF_GUARANTEE);
        patternManager.CheckSpawnQueue(_playerTransform.position.y + 10f);

        // Uses _lastPattern.length, which is only meaningful after at least one pattern has been
        // queued.
        if (_playerTransform.position.y >= _nextObstacleSpawnBorder)
        {
            _nextObstacleSpawnBorder += (_lastPattern.length);
            currentPatternID = _lastPattern.ID;
        }

    }
    void SpawnPattern()
    {
        
    }


    public int GetZoneDistance()
    {
        return currentDistance;
    }

    /// <summary>
    /// Computes totalDistance and currentDistance from the player's y minus the starting 10 and
    /// minus the stored offsets. When currentDistance first passes the zone's length it starts the
    /// boss round and clears the spawn queue.
    /// </summary>
    void CheckDistance()
    {

        // Trace: if totalDistance was 300, the offset becomes y - 10 - 300, so the line below
        // gives 300 again for as long as the cloud is in.
        if (isCloudIn)
        {
            lvl_distanceWhenCloudIsClosed = (int)_playerTransform.position.y - PARAM_OBJECT_SPAWN_OBJECT_OFFSET - totalDistance;
        }
       

        totalDistance = (int)(_playerTransform.position.y - 10 - lvl_distanceWhenCloudIsClosed);


        // Example: at y 700 with currentDistance 600 and 80 from earlier zones, the boss offset
        // becomes 10. When play resumes, currentDistance continues from 600 instead of jumping.
        if (lvl_isGameEnd || lvl_isInBossRound || !_ReadyToSpawn)
        {
            lvl_totalBossRoundDistance = (int)_playerTransform.position.y - 10 - currentDistance - lvl_totoalStageRoundDistance;
            return;
        }
        else
        {
            currentDistance = (int)(_playerTransform.position.y - 10 - lvl_totalBossRoundDistance - lvl_totoalStageRoundDistance);
        }

        // This runs only once per zone, because setting lvl_isInBossRound makes later frames take
        // the early return above.
        if (currentDistance > CurrentWorld.length[CurrentZone])
        {

            InitBoosRound();
            lvl_isInBossRound = true;
            patternManager.ClearSpawningQueue();
        }
    }

    /// <summary>
    /// Notes where the boss round began, turns off fever mode, and creates the boss after the 5 s
    /// wait in Delay.
    /// </summary>
    void InitBoosRound()
    {
        lvl_bossRoundPoint = (int)_playerTransform.position.y;

       StartCoroutine(Delay());

       PowerUpManager.instance.DisableFeverModeInit();
    }



    /// <summary>
    /// Reads the current zone's boss id, HP, behaviour and blocking flag. Boss id 5 gets the
    /// big-boss music and is passed on as the mega boss. The behaviour index also picks the
    /// sequence controller whose boss name is shown.
    /// </summary>
    IEnumerator Delay()
    {
        yield return new WaitForSeconds(5f);
        int _Bossid = CurrentWorld.bosstype[CurrentZone];
        int _Bosshp = CurrentWorld.bosshp[CurrentZone];
        int _Bossbehav = CurrentWorld.bossbehaviour[CurrentZone];
        bool _isBlocking = CurrentWorld.bossblocking[CurrentZone];

		bool isMegaBoss = _Bossid == 5;
        
		string bossName = SequenceManager.GetInstance().SequenceControllers[_Bossbehav].bossName;
		BossNameManager.Instance.SetBossName (bossName);

		if(isMegaBoss)
		{	
			GameplaySoundController.instance.PlayBigBossBGM();
		}
		else
		{	
			GameplaySoundController.instance.PlayBossBGM();
		}
        isBossRound = true;
		bossController.InitBoss (_Bossid, _Bosshp, _Bossbehav, _isBlocking, isMegaBoss);
    }



    /// <summary>
    /// Puts the next pattern 10 units above the player, so a new zone starts with a short gap.
    /// </summary>
    void SetSpawnPoint()
    {
        _nextObstacleSpawnPoint = (int)(_playerTransform.position.y + (PARAM_OBJECT_SPAWN_OBJECT_OFFSET));
    }

    public float GetExpectSpawningPoint()
    {
        return _playerTransform.position.y + 10;
    }

    /// <summary>
    /// Applies the current zone's speed to the player and mirrors it as text for the FPS display.
    /// </summary>
    void SetZoneSpeed()
    {
        float _target = CurrentWorld.speed[CurrentZone];

        PlayerController.instance.SetSpeed(_target);
        Bon_FPS.currentZoneSpeed = _target.ToString();
    }


    IEnumerator SwitchZoneDelay()
    {
        yield return new WaitForSeconds(1.0f);
        FinishBossRound();
    }

    /// <summary>
    /// Example: with a world length of 10, zones 0 to 8 continue to the next zone, while zone 9
    /// ends the run through EndingGameplay.
    /// </summary>
    public void FinishBossRound()
    {

        if (GlobalData.WORLD_LENGTH[(int)SwitchWorld.instance.worldStage] > CurrentZone + 1)
        {
            StartCoroutine(FinishBossRoundDelay(false));

            GameplaySoundController.instance.PlayGameplayBGM();
        }
        else
        {
            EndingGameplay();
        }
    }

    /// <summary>
    /// Marks the game as ended and stops shooting. The charms are switched off after
    /// victoryDelayTime, and the final delay coroutine then runs with isLastBoss true.
    /// </summary>
    void EndingGameplay()
    {

        lvl_isGameEnd = true;
        Rama_Base.isShooting = false;
        poolManager.DespawnAllIndex(PARAM_OBJECT_SPAWN_PICKUP_OFFSET);


        TimerAlarm.LazyTimer(victoryDelayTime, (() => {
            _powerUpManager.TurnOffEarth();
            _powerUpManager.TurnOffFireCharm();
        }), true);


        StartCoroutine(FinishBossRoundDelay(true));
    }

    /// <summary>
    /// On the last boss the sequence is: wait 0.3 s, wait 0.4 s, play the end animation, wait 1.0
    /// s, fade bullet SFX, then OnSwitchZone. Otherwise it waits 0.3 s, then 1.0 s, then closes the
    /// cloud, with the star popup leading into OnSwitchZone.
    /// </summary>
    IEnumerator FinishBossRoundDelay(bool isLastBoss)
    {
        yield return new WaitForSeconds(RUNNING_DELAY);

        PlayerController.instance.noSwipable = isLastBoss;
        if (lvl_isGameEnd)
        {
            yield return new WaitForSeconds(victoryDelayTime - RUNNING_DELAY);

            PlayerTeanFx_Animation.enabled = true;
            PlayerController.instance.collider.enabled = false;
            PlayerTeanFx_Animation.Play("EndAnimation");
        }

        yield return new WaitForSeconds(victoryDelayTime + RUNNING_DELAY);
        MasterAudio.FadeBusToVolume("BulletSFX", 0f, 1.0f, null);

        if (isLastBoss)
        {
            OnSwitchZone();
        }
        else
        {
            // The handler sets onEndCloudIn to null after it runs, which removes every subscriber.
            // That way the popup does not run again on later cloud closings.
            CloudController.instance.onEndCloudIn += () =>
            {
                MasterAudio.PlaySound("SFX-Star on the map FX");
                ShowLevelCompleteStar(OnSwitchZone);
                CloudController.instance.onEndCloudIn = null;
            };
            // Freezes totalDistance in CheckDistance until OnSwitchZone clears the flag.
            isCloudIn = true;
            CloudController.instance.PlayAnimationCloudIn();
            MasterAudio.PlaySound(PARAM_CLOUD_FADEIN_SFX);

        }
        GameplayHUDController.instance.HideHUD();
    }

    /// <summary>
    /// Show gameplay StarsResultPopup before go to the next level
    /// </summary>
    /// <param name="afterStarComplete"></param>
    public void ShowLevelCompleteStar(Action afterStarComplete)
	{
        if (CheckingShowStarOnLevelChange())
        {
            PlayerData _instance = BonSinglatonTemplate<PlayerData>.instance;

            int currentZone = _CurrentZone + 1;

            int pastStarAmount = _instance.GetStarAmount(currentZone - 1);
            int currentStar = GetStarResult();

            StarsResultPopup.ShowStarsResult(currentZone, currentStar, 1, currentStar,
                () =>
                {
                    // Star data for world stage n starts at index 10 × n, so Desert (stage 1) uses
                    // indices 10 and up.
                    int worldIndexvVal = PARAM_OBJECT_SPAWN_OBJECT_OFFSET * (int)SwitchWorld.instance.worldStage;
                    List<StarsResultPopup.ZoneStarData> zoneStarDatas = new List<StarsResultPopup.ZoneStarData>();
                    int worldLength = GlobalData.WORLD_LENGTH[(int)SwitchWorld.instance.worldStage];

                    for (int i = 0; i < worldLength; i++)
                    {
                        int childIndex = i;

                        int storedStar = _instance.GetStarAmount(childIndex + worldIndexvVal);

                        // The list stops at the first locked stage, or at the first stage other
                        // than the current one that has no stars. Zones after a gap are not shown.
                        if (_instance.GetStageStatus(i + worldIndexvVal).Equals(Stage.EntityStatus.Locked) || (!_CurrentZone.Equals(i) && storedStar.Equals(0)))
                        {
                            break;
                        }

                        zoneStarDatas.Add(new StarsResultPopup.ZoneStarData()
                        {
                            zoneIndex = childIndex,
                            pastStarAmount = storedStar,
                            currentStarAmount = i.Equals(_CurrentZone) ? currentStar : storedStar,
                        });
                    }

                    StarsResultPopup.instance.ShowWorldStarResult(zoneStarDatas, afterStarComplete);
                }
            );

        }
        else if (afterStarComplete != null)
        {
            afterStarComplete();
        }
    }

    /// <summary>
    /// True while CurrentZone is below the world's zoneAmount.
    /// </summary>
    bool CheckingShowStarOnLevelChange()
    {

        if (CurrentWorld.zoneAmount > CurrentZone)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Runs once a zone is done. It restores the HUD and spawn state, counts the zone, reports
    /// quest data, and then either ends the world or moves to the next zone. Afterwards it sums the
    /// world's stars for a reach quest and applies the new zone's speed.
    /// </summary>
    public void OnSwitchZone()
    {

        if (BaseGameplayEvents.instance.isTutorialMode)
        {
            // The first zone finished in tutorial mode switches the tutorial off and sets the
            // revive count to 10.
            BaseGameplayEvents.instance.reviveTimes = 10;
            BaseGameplayEvents.instance.isTutorialMode = false;
        }
        if (StarsResultPopup.instance)
            StarsResultPopup.Hide();
        
        GameplayHUDController.instance.ShowHUD();
        lvl_isInBossRound = false;
        isLevelBegining = true;
        SetSpawnPoint();
        isCloudIn = false;


        ZonesCompleted++;

        QuestManager.QuestDataAttribute questDataAttribute = new QuestManager.QuestDataAttribute();
        QuestManager.QuestDataAttribute.WarriorAttribute[] frontTeams = CompanionManager.instance.GetFrontCompanions();
        QuestManager.QuestDataAttribute.WarriorAttribute[] backTeams = CompanionManager.instance.GetBackCompanions();

        questDataAttribute.zone = ZonesCompleted;
        questDataAttribute.world = (WorldData)((int)SwitchWorld.instance.worldStage);
        questDataAttribute.heroType = HeroData.instance.CurrentHero.type;
        questDataAttribute.currentFrontWarriorAmount = frontTeams.Count((companion) => !companion.type.Equals(WarriorType.None));
        questDataAttribute.currentBackWarriorAmount = backTeams.Count((companion) => !companion.type.Equals(WarriorType.None));
        questDataAttribute.frontWarriors = frontTeams;
        questDataAttribute.backWarriors = backTeams;
        questDataAttribute.teamAttackPower = CompanionManager.GetTeamAttackPower();

        QuestManager.instance.UpdatingProgress(EntityType.Player, Quest.QAction.Complete, EntityType.Zone, new ReachingMultipleValue.ReachingMultipleAttribute(questDataAttribute));

        // On the last zone, stars are saved without clearing the boss and enemy flags, and the
        // game-over and world-complete events follow.
        if (GlobalData.WORLD_LENGTH[(int)SwitchWorld.instance.worldStage] <= CurrentZone + 1)
        {
            //current world has no next zone --> end this world
            StarsResultPopup.Hide();
            UpdateStarProgess(isResetProgress:false);
            BaseGameplayEvents.instance.OnGameOver(true);
            QuestManager.instance.UpdatingProgress(EntityType.Player, Quest.QAction.Complete, EntityType.World, new ReachingMultipleValue.ReachingMultipleAttribute(questDataAttribute));
        }
        else
        {
            MasterAudio.FadeBusToVolume("BulletSFX", 1.0f, 1.0f, null);

            CloudController.instance.PlayAnimationCloudOut();
            MasterAudio.PlaySound(PARAM_CLOUD_FADEOUT_SFX);
            GoToNextLevel();
        }

        //See if Current Star Just Reach Targeted Star?
        int totalStar = 0;
        // Star indices are 0, 10 or 20 plus the zone for Forest, Desert and any other stage. They
        // already include the zone just saved, because the save happened above.
        int worldGlobalIndex = SwitchWorld.instance.worldStage.Equals(SwitchWorld.WorldStage.Forest) ? 0 : SwitchWorld.instance.worldStage.Equals(SwitchWorld.WorldStage.Desert) ? PARAM_OBJECT_SPAWN_OBJECT_OFFSET : 20;
        int worldLength = GlobalData.WORLD_LENGTH[(int)SwitchWorld.instance.worldStage];

        for (int i = 0; i < worldLength; i++) 
        {
            totalStar += PlayerData.instance.GetStarAmount(worldGlobalIndex + i);
        }

        EntityType entityType = (EntityType)(SwitchWorld.instance.worldStage.Equals(SwitchWorld.WorldStage.Forest) ? 21 : SwitchWorld.instance.worldStage.Equals(SwitchWorld.WorldStage.Desert) ? 22 : 23);

        QuestManager.instance.UpdatingProgress(EntityType.Player, Quest.QAction.Reach, entityType,new ReachingValueQuest.ReachingValueAttribute(totalStar));

		SetZoneSpeed();

		// In boost mode isBossRound stays set for 2 more seconds, through DelayCheckWindCharm.
		if(IS_IN_BOOST_MODE)
		{
			Invoke("DelayCheckWindCharm", 2f);
		}else{
			isBossRound = false;
		}
    }

	void DelayCheckWindCharm()
	{
		
			isBossRound = false;
	}

    /// <summary>
    /// Saves stars for the finished zone before CurrentZone is advanced. It then loads the next
    /// zone's theme, boss sprite and enemy mix, and re-arms both star flags.
    /// </summary>
    void GoToNextLevel()
    {
        UpdateStarProgess();
        
        PowerUpManager.instance.CalculateFeverLength();
        CurrentZone++;

        PlayerData.SetCurrentLevel(CurrentZone);
        // The finished stage's distance is added to the offset that CheckDistance subtracts. The next
        // zone's currentDistance then starts again from about 0.
        lvl_totoalStageRoundDistance += currentDistance;
        SetLevelTheme();
        
        bossController.spriteHolder.Init(CurrentWorld.bosstype[CurrentZone]);

        GamePlayPlayerData gamePlayPlayerData = GamePlayPlayerData.instance;
        gamePlayPlayerData.addStarForBoss = true;
        gamePlayPlayerData.addStarForEnemies = true;
        _nextFireballSpawnPoint = Mathf.RoundToInt(_playerTransform.position.y) + PARAM_OBJECT_SPAWN_PICKUP_OFFSET;
        RestartEnemyData();
    }

	/// <summary>
	/// Stars are 1 plus 1 for each of the boss and enemy flags, so 1 to 3. Example: world 1, zone
	/// 3, both flags set gives 3 stars at index 13 and unlocks index 14 if it is locked. Any
	/// exception from the stage lookups is logged and the method returns normally.
	/// </summary>
	void UpdateStarProgess(bool isResetProgress = true)
	{
		int starAmountEarned = 1;

        GamePlayPlayerData gamePlayPlayerData = GamePlayPlayerData.instance;

        if (gamePlayPlayerData.addStarForBoss)
		{
			starAmountEarned += 1;
            if (isResetProgress)
            {
                gamePlayPlayerData.addStarForBoss = false;
            }
        }

        if (gamePlayPlayerData.addStarForEnemies)
		{
			starAmountEarned += 1;
            if (isResetProgress)
            {
                gamePlayPlayerData.addStarForEnemies = false;
            }
        }
		PlayerData playerData = BonSinglatonTemplate<PlayerData>.instance;
		
		int zone = (int)CurrentZone;

		zone = PlayerData.GetCurrentWorld() == 1 ? zone + PARAM_OBJECT_SPAWN_OBJECT_OFFSET : zone; 
		zone = PlayerData.GetCurrentWorld() == 2 ? zone + 20 : zone;

		playerData.SetStarAmount(zone, starAmountEarned);
		playerData.SetStageStatus(zone, Stage.EntityStatus.Complete);
		try
		{
			// No unlock happens when the next zone number would exceed zoneAmount.
			if (CurrentZone + 1 > CurrentWorld.zoneAmount) return;

			if (playerData.GetStageStatus(zone + 1).Equals(Stage.EntityStatus.Locked))
				playerData.SetStageStatus(zone + 1, Stage.EntityStatus.Unlock);
		}
		catch(Exception error)
		{
			CrittercismAndroid.LogHandledException(error);
			Debug.Log("Unable to unloack node: " + (CurrentZone + 1) + "\n" + error);
		}
	}

    /// <summary>
    /// Same count as UpdateStarProgess, but leaves the flags alone. Example: only the boss flag set
    /// gives 2.
    /// </summary>
    int GetStarResult()
    {
        int starAmountEarned = 1;
        GamePlayPlayerData gamePlayPlayerData = GamePlayPlayerData.instance;

        if (gamePlayPlayerData.addStarForBoss)
        {
            starAmountEarned += 1;
        }

        if (gamePlayPlayerData.addStarForEnemies)
        {
            starAmountEarned += 1;
        }
        return starAmountEarned;
    }

    /// <summary>
    /// Fills the five mock-up slots with a fixed team. Each slot is created empty first, because
    /// AddMockupCompanion only changes existing entries.
    /// </summary>
    void Alnevan_SetupTeam()
    {
        mocupUnits = new CombatDataCenter.CompanionUnit[5];
        for (int i = 0; i < 5; i++)
        {
            mocupUnits[i] = new CombatDataCenter.CompanionUnit(0, WarriorType.None);
        }

        AddMockupCompanion(0, WarriorType.Stone, 9);
        AddMockupCompanion(1, WarriorType.Ice, 8);
        AddMockupCompanion(2, WarriorType.Bomb, 10);
        AddMockupCompanion(3, WarriorType.Lightning, 15);
        AddMockupCompanion(4, WarriorType.None, 39);
    }

    /// <summary>
    /// Returns Vector3.zero until the player transform is assigned.
    /// </summary>
    public Vector3 GetPlayerPosition()
    {
        if (_playerTransform)
        {
            return _playerTransform.position;
        }
        return Vector3.zero;
    }


    /// <summary>
    /// Maps 0 to 3, 1 to 4 and 3 to 1; every other index gives 2.
    /// </summary>
    int ObstacleLevelUp(int diffIndex)
    {

        int dif = 2;

        if (diffIndex == 0)
        {
            dif = 3;
        }
        else if (diffIndex == 1)
        {
            dif = 4;
        }
        else if (diffIndex == 3)
        {
            dif = 1;
        }

        return dif;
    }

#region DEBUG
    void AddMockupCompanion(int slot, WarriorType type, int lvl)
    {
        mocupUnits[slot].type = type;
        mocupUnits[slot].level = lvl;
    }

    void AddMockupRama(MainCharacterType type, int lvl)
    {
        CombatDataCenter.instance.playerUnitInplay.type = type;
        CombatDataCenter.instance.playerUnitInplay.level = lvl;
    }


    /// <summary>
    /// Orders two objects by name, for use as a sort comparison.
    /// </summary>
    static int GameObjectByName(GameObject p1, GameObject p2)
    {
        return p1.name.CompareTo(p2.name);
    }

    void PrintStats()
    {

    }

#endregion

    /// <summary>
    /// Starts the level music and begins play. If the tutorial-ended flag is set, the cut-scene
    /// flag stays true and shooting stays off, so Update keeps idling.
    /// </summary>
    public void StartGame()
    {
        GameplaySoundController.instance.PlayGameplayBGM();

		ObstacleRestarter.COMPANIEN_SPAWNED = false;
        
		SendMessage("OnGameStarted", SendMessageOptions.DontRequireReceiver);

		Tutorial.TutorialModuleManager.instance.CheckTutorialTrigger(Tutorial.TutorialModuleManager.TutorialTrigger.CloudOpenedInGameplayScene);

		if(!Tutorial.TutorialModuleManager.isEndTutorial)
		{
			_isCutScene = false;
			IntroCutSceneManager.instance.DisableObjects();

			PlayerTeanFx_Animation.enabled = true;
			PlayerTeanFx_Animation.Play("StartAnimation");

			Rama_Base.isShooting = true;
		}else{
			Rama_Base.isShooting = false;
			_isCutScene = true; 
		}

		_ReadyToPlay = true;

        // One spawn pass runs before unpausing, so ground and the first pattern are placed on this
        // frame.
        Spawner();
        GAME_PAUSED = false;
        PlayerController.instance.deathCause = Flurry.DieEvent.DeathReason.Obstacle;        
        PlayerController.instance.SetSpeed(CurrentWorld.speed[CurrentZone]);

        Bon_FPS.currentZoneSpeed = CurrentWorld.speed[CurrentZone].ToString();
    }

	/// <summary>
	/// Plays the team start animation and turns on boost when the wind charm is enabled.
	/// </summary>
	public void EnableTeamIntroAnimation()
	{
		PlayerTeanFx_Animation.enabled = true;
		PlayerTeanFx_Animation.Play("StartAnimation");

		if(_powerUpManager.has_wind)
		{
			_powerUpManager.TurnOnBoost();
		}
	}

    /// <summary>
    /// Alternates the two tiles. Example: calls at points 0, 10 and 20 put tile 0 at y 10, tile 1
    /// at y 20 and tile 0 at y 30. The index wraps from 2 back to 0 before use.
    /// </summary>
    void CreateGroundElement()
    {

        if (_currentGroundObject == 2)
            _currentGroundObject = 0;
        
        spawnPoint.Set(0,_nextGroundSpawnnPoint + PARAM_OBJECT_SPAWN_OBJECT_OFFSET,10);
        GroundObjects[_currentGroundObject].transform.localPosition = spawnPoint;
        _currentGroundObject++;
    }

    /// <summary>
    /// Try to activate fire
    /// </summary>
    void CheckInitFireball()
    {
        if (UnityEngine.Random.Range(0, 100) < GlobalData.METEOR_PROBABILITY)
        {
            if (GlobalData.IS_FIREBALL_ACTIVATED && !IS_IN_BOOST_MODE)
            {
                FireballManager.instance.SpawnMeteor();
            }
        }
    }

    /// <summary>
    /// Once 80 units of non-relief patterns have been queued, the counter resets and a relief
    /// pattern is forced. Otherwise the world picks a random difficulty for the zone.
    /// </summary>
    BitmapPatternLoader.PatternDificulity GetPatternDificulity()
    {
        BitmapPatternLoader.PatternDificulity dificulty;
        if(_lengthSinceRelief >= 80)
        {
            _lengthSinceRelief = 0;
            dificulty = BitmapPatternLoader.PatternDificulity.R;
        }
        else
        {
            dificulty = CurrentWorld.GetRandomDificulity(CurrentZone);
        }

        return dificulty;
    }

    /// <summary>
    /// Counts calls to InitElementToObstacle. Every sixth call is forced to a relief pattern.
    /// </summary>
    int obstacleIterator = 1;

    /// <summary>
    /// Maps difficulty 1 to Easy or Medium and 3 to Medium or Hard, each with even odds, since
    /// Random.Range(0, 2) gives 0 or 1. Difficulty 2 gives Medium, 4 Hard and 5 Relief; any other
    /// value stays Easy.
    /// </summary>
    void InitElementToObstacle(int _obstalceDiffType)
    {
        RamaRun.Pattern.PatternCollector.PatternType patternType = RamaRun.Pattern.PatternCollector.PatternType.Easy;

        if (obstacleIterator % 6 == 0)
        {
            _obstalceDiffType = 5; //spawn relief pattern every 6 iteration
        }

        _spawnLocation.Set(0, _nextObstacleSpawnPoint, 5);

        if (_obstalceDiffType == 1)
        {
            //spawn E-M
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                patternType = RamaRun.Pattern.PatternCollector.PatternType.Medium;
            }
            else
            {
                patternType = RamaRun.Pattern.PatternCollector.PatternType.Easy;
            }

        }
        else if (_obstalceDiffType == 2)
        {
            //spawn M
            patternType = RamaRun.Pattern.PatternCollector.PatternType.Medium;
        }
        else if (_obstalceDiffType == 3)
        {
            //spawn M-H
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                patternType = RamaRun.Pattern.PatternCollector.PatternType.Medium;
            }
            else
            {
                patternType = RamaRun.Pattern.PatternCollector.PatternType.Hard;
            }
        }
        else if (_obstalceDiffType == 4)
        {
            //spawn H
            patternType = RamaRun.Pattern.PatternCollector.PatternType.Hard;
        }
        else if (_obstalceDiffType == 5)
        {
            //spawn R
            patternType = RamaRun.Pattern.PatternCollector.PatternType.Relief;
        }

        // Companion pickups may spawn with the pattern only while fewer than five companions have
        // been collected.
        bool canSpawn = GamePlayPlayerData.instance.companiensCollected < PARAM_NUMBER_OF_GUARANTEE;
        _lastObstacleID = patternManager.SpawnPattern(patternType, canSpawn, _lastObstacleID, _spawnLocation);

        obstacleIterator++;
    }

    /// <summary>
    /// Resets the enemy mix to the current zone's theme and its normal, strong, bomb and elemental
    /// percentages.
    /// </summary>
    void RestartEnemyData()
    {
        _enemyData.ResetData(CurrentWorld.theme[CurrentZone], CurrentWorld.normalpercentage[CurrentZone], CurrentWorld.strongpercentage[CurrentZone], CurrentWorld.bombpercentage[CurrentZone], CurrentWorld.elementalpercentage[CurrentZone], true);
    }

    void CreateObstacleElement(WorldLevelData _levelData, int _zoneIndex)
    {

        int _obstacleDifficulty = CurrentWorld.obstacledifficulty[CurrentZone];

        FireballDataLoader.Instance.fireball[CurrentZone].id = CurrentWorld.fireball[CurrentZone];

        if (FireballDataLoader.Instance.fireball[CurrentZone].id != 0 && CurrentWorld.fireball[CurrentZone] < FireballDataLoader.Instance.fireball.Length)
        {
            CheckInitFireball();
        }

        InitElementToObstacle(_obstacleDifficulty);
        
    }

    void CreateCoinElement(WorldLevelData _levelData, int _zoneIndex)
    {

        _lastCoinID = patternManager.SpawnPattern(RamaRun.Pattern.PatternCollector.PatternType.Coins, false, _lastObstacleID, new Vector3(0,_nextCoinSpawnPoint,5));
    }

    void Fx_FadeOut()
    {
        
    }

    void Fx_FadeIn()
    {
        
    }

    /// <summary>
    /// Saves the resting position and starts the shake by name, so StopShakeScreen can stop it by
    /// name and restore that position.
    /// </summary>
    public void StartShakeScreen(ShakeData shakeData)
    {
        localPositionBeforeShake = cacheTransform.localPosition;
        StartCoroutine("ShakeCoroutine",shakeData);
    }

    void StopShakeScreen()
    {
        StopCoroutine("ShakeCoroutine");
        cacheTransform.localPosition = localPositionBeforeShake;
    }

    /// <summary>
    /// Vibrates if enabled, then on each unpaused frame lowers the duration and sets a y-only
    /// offset of a random value in [-1, 1] times the intensity. Intensity falls by the decay amount
    /// per second. Example: intensity 0.5 with decay 1 reaches 0 after 0.5 s. Paused frames do not
    /// count toward the duration.
    /// </summary>
    IEnumerator ShakeCoroutine(ShakeData shakeData)
    {
        if (SettingPopup.isVibrationEnable)
            Handheld.Vibrate();
        while (shakeData.shakeDuration > 0f)
        {
            if(!GAME_PAUSED)
            {
                float deltaTime = Time.deltaTime;

                shakeData.shakeDuration -= deltaTime;

                if (shakeData.shakeIntensityAmount < 0f) shakeData.shakeIntensityAmount = 0f;

                if (shakeData.shakeIntensityAmount > 0f)
                {
                    cacheTransform.localPosition = new Vector2(0, UnityEngine.Random.insideUnitCircle.y) * shakeData.shakeIntensityAmount;
                    shakeData.shakeIntensityAmount -= deltaTime * shakeData.shakeDecayAmount;
                }
                else
                {
                    shakeData.shakeIntensityAmount = 0f;
                }
            }
            yield return new WaitForEndOfFrame();
        }
        cacheTransform.localPosition = localPositionBeforeShake;
    }
    /// <summary>
    /// A struct, so the coroutine changes its own copy and the caller's value is left as it was.
    /// The constructor takes duration, then decay, then intensity.
    /// </summary>
    public struct ShakeData
    {
        public float shakeIntensityAmount;
        public float shakeDecayAmount;
        public float shakeDuration;
        public ShakeData(float _shakeDuration, float _shakeDecay, float _shakeIntensity)
        {
            shakeDuration = _shakeDuration;
            shakeDecayAmount = _shakeDecay;
            shakeIntensityAmount = _shakeIntensity;
        }
    }
}
