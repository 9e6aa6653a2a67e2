/*
 * Drives the runner's avatar: on each frame that is playable, unpaused and not a cutscene, it
 * reads the first touch to slide the character sideways inside a fixed band, and it pushes the
 * parent pivot forward. Trigger contacts are routed by the other object's name. Pickups add coins,
 * quest progress, fever charge, companions, clones or star-line bonuses. Hazards can spend a
 * shield, are shrugged off in boost or fever mode, or end the run through PlaySoundAndDie, which
 * records a cause, locks input and the collider, and raises game over after a short timer. Start
 * caches the other managers' singletons, so they must already exist by then.
 */
using UnityEngine;
using System.Collections;
using Flurry;

public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Damage large enough to kill outright; used on any enemy or bullet the player touches.
	/// </summary>
	public const int INSTANTKILL_DAMAGE = 99999998;
	/// <summary>
	/// Halved when a coin flagged as big is picked up through the coinPivot case, so such a coin
	/// adds 10 coins.
	/// </summary>
	private const int BIG_COIN_FX_AMOUNT = 20; // 1 big coin needs 20 coins.
	public const string PARAM_SHADOWCLONE_PICKUP_SFX = "SFX-Shadow Clone FX";
	/// <summary>
	/// Pool slot whose spawned object must carry a ParticleSystem, since DisableMasterTeam reads
	/// one from it.
	/// </summary>
	private const int PICKUP_FX_POOL_INDEX = 14;
	private PoolManager poolManager;
	public AttackerType attackerType = AttackerType.Bomb;
	
	public enum AnimationState{
		None = -1,
		Run = 1,
		Died = 2
	}
	
	//Private
	private GamePlayFxManager _fxManager;
	private PowerUpManager _powerUpManager;
	private GamePlayPlayerData _gamePlayPlayerData;
	private Transform _mainPivot;
	private Transform _cacheTransform;
	
	//Public
	public PoolObject destroyObstacleFx;
	/// <summary>
	/// Set by the first Awake; any later copy removes its own component.
	/// </summary>
	public static PlayerController instance;
	public Camera _camera;
	/// <summary>
	/// Static, so it outlives this instance; this class only ever sets it to false, when the player
	/// dies.
	/// </summary>
	public static bool isPlayerAlive;
	public Flurry.DieEvent.DeathReason deathCause;
	public GameObject shieldBreakFx;
	
	public CompanionManager _companionManager;
	public CompanionIconDetail companionIconDetail;
	
	/// <summary>
	/// Gap between the finger's mapped position and the character at touch start, so the character
	/// keeps its distance from the finger instead of jumping under it.
	/// </summary>
	private Vector3 offsetTouchPosition;
	/// <summary>
	/// Scales mapped touch positions; Awake seeds it from GlobalData and Start replaces it with the
	/// saved sensitivity.
	/// </summary>
	private float globalSpeedMultipler; 
	
	private float lastCamPos;
	private float lastframetime;
	
	//AUTOMATION
	private bool isToggleSpeedCheating;
	private bool isToggleSpeedOnlyCheating;
	private bool doubleTap;
	/// <summary>
	/// Multiplies forward speed only while isOverrideSpeed is true; both are static and shared by
	/// every instance.
	/// </summary>
	public static float overrideSpeed = 1;
	
	public static bool isOverrideSpeed = true;
	
	[HideInInspector]
	public bool noSwipable = false;

	/// <summary>
	/// True for 1.5 seconds after a boss ground hit used up a shield, so a second boss ground
	/// contact in that window does not kill.
	/// </summary>
	private bool hasJustDeactivatedShield = false;
	
	[HideInInspector]
	public bool canRamaShootThroughBossShield = true;
	
	private Coin coin;
	private AutoColectableCoin collectCoin;
	
	void Awake(){
		if(instance == null){
			instance = this;
		}
		else{
			Destroy(this);
		}
		
		// The parent is the pivot that moves forward and must hold the Camera used to map touches.
		_mainPivot = transform.parent;
		_camera = _mainPivot.gameObject.camera;
		globalSpeedMultipler = GlobalData.SENSITIVITY_MULTIPLIER;
		_cacheTransform = transform;
	}
	
	void Start ()
	{
		poolManager = PoolManager.GetInstance();
		
		_companionManager = CompanionManager.instance;
		companionIconDetail = CompanionIconDetail.Instance;
		
		_fxManager = GamePlayFxManager.instance;
        
        noSwipable = false;
			
		_powerUpManager = PowerUpManager.instance;
        _gamePlayPlayerData = GamePlayPlayerData.instance;
        
        CombatDataCenter.instance.InitializeTeam(true);
        
        // The saved index picks matching entries from the player and companion sensitivity arrays,
        // so both arrays need at least that many entries.
        int sensitivityIndex = GarnoviaPrefs.GetInt("sensitivityIndex", 0);
        
		SetSentivity(SettingPopup.PLAYER_CONTROLLS_SIDE_SPEED_MULTIPLER_array[sensitivityIndex]);
		CompanienController.SPEED_MULTIPLER = SettingPopup.COMPANION_CONTROLLS_SIDE_SPEED_MULTIPLER_array[sensitivityIndex];
	}
	
	void Update ()
	{
		if(GamePlayMapManager._ReadyToPlay && !GamePlayMapManager.GAME_PAUSED && !GamePlayMapManager._isCutScene)
		{
			GetControlls();
			MoveCharacter();
		}
    }
    
    private void MoveCharacter ()
	{			
		// Drops the master team once the run passes 20 percent of the current zone, from zone 2
		// on; e.g. distance 250 in a zone of length 1000 gives 25 > 20. Clearing the flag first
		// makes this happen once.
		if(CombatDataCenter.instance.isUsingMasterTeam && GamePlayMapManager.instance.CurrentZone >= 2 && (GamePlayMapManager.instance.currentDistance * 100)/GamePlayMapManager.instance.CurrentWorld.length[GamePlayMapManager.instance.CurrentZone] > 20 )
		{
			CombatDataCenter.instance.isUsingMasterTeam = false;
			DisableMasterTeam();
			CompanionManager.instance.ReviveTeam();
		}
		
		// Clones are sent toward the centre: left of x = 0 gives direction 1, right gives -1,
		// exactly 0 keeps the previous value.
		if(transform.position.x < -0){
			GlobalData.CLONE_DIRECTION = 1;
		}
		else if(transform.position.x > 0){
			GlobalData.CLONE_DIRECTION = -1;
		}
        // Aiming one unit up caps each step at one unit; the step is forward multiplier × override
        // (or 1) × smoothDeltaTime.
        _mainPivot.position = Vector3.MoveTowards(_mainPivot.transform.position, _mainPivot.transform.position + Vector3.up, (GlobalData.PLAYER_CONTROLLS_FORWARD_SPEED_MULTIPLER * (isOverrideSpeed ? overrideSpeed : 1)) * Time.smoothDeltaTime);    
    }
    
    /// <summary>
    /// Coroutine that jumps the pivot forward, then after 0.25 s sends a huge hit to every Enemy,
    /// then after 1 s more hits the object named BossController; both hits are skipped in
    /// speed-only mode.
    /// </summary>
    IEnumerator ToggleSpeedCheating ()
    {
    	// Always forward
        _mainPivot.position = Vector3.Lerp(_mainPivot.transform.position, _mainPivot.transform.position + Vector3.up, 150 * Time.deltaTime);

    	yield return new WaitForSeconds(0.25f);
    	
    	if(!isToggleSpeedOnlyCheating){
			Enemy[] childrenEnemy = FindObjectsOfType<Enemy>();
			for(int i = 0; i < childrenEnemy.Length; i++){
				childrenEnemy[i].transform.SendMessage("GetHit", new DamageData(9999999, Element.None, Debuff.None) , SendMessageOptions.DontRequireReceiver);
			}
		}
		
		yield return new WaitForSeconds(1f);
	    BossController _boss = (GameObject.Find("BossController").GetComponent<BossController>());

	    if(!isToggleSpeedOnlyCheating){
	        _boss.GetHit(9999999);
	    }
	    
    }
    
    /// <summary>
    /// Only the first touch moves the character; nothing happens while swiping is locked or with no
    /// touches.
    /// </summary>
    private void GetControlls(){
		
		if(noSwipable) return;
		Touch[] touches = Input.touches;
		
		
		if(touches.Length < 1) return;
			
		if (touches[0].phase == TouchPhase.Began) {
			offsetTouchPosition =  GetMovementPosition(touches[0].position) -  _cacheTransform.localPosition;
		}
		else if (touches[0].phase == TouchPhase.Moved) {								
			// Only local x changes, clamped to ±2.2; e.g. mapped x 3.0 minus offset 0.5 gives 2.5,
			// clamped to 2.2.
			_cacheTransform.localPosition = new Vector3(
				Mathf.Clamp((GetMovementPosition(touches[0].position) -  offsetTouchPosition).x, -2.2f, 2.2f) ,
				_cacheTransform.localPosition.y, 
				_cacheTransform.localPosition.z); 
		} 
		else if (touches[0].phase == TouchPhase.Ended ) {
			// If the first finger lifts while another is still down, the offset is rebuilt from
			// the second touch, which becomes the first touch next frame without a jump.
			if(touches.Length > 1)
				offsetTouchPosition =  GetMovementPosition(touches[1].position) -  _cacheTransform.localPosition;							
		}
	}
        
    private const float TOUCH_ADJUST_MULTIPLIER = 5.8f;
	private Vector3 GetMovementPosition(Vector3 touchPosition){
		// Viewport coordinates (0..1) are scaled by 5.8 and sensitivity; e.g. viewport x 0.5 at
		// sensitivity 1 maps to 2.9.
		return (Vector3)this._camera.ScreenToViewportPoint(touchPosition) * TOUCH_ADJUST_MULTIPLIER * globalSpeedMultipler;
	}
	
	/// <summary>
	/// Rescales a touch's movement from the touch's own time step to this frame's; a zero touch
	/// delta time makes the ratio NaN or infinite, so it falls back to 1.
	/// </summary>
	public static Vector2 FixTouchDelta (Touch aT)
	{
		float fix = Time.deltaTime / aT.deltaTime;
		if(float.IsNaN(fix) || float.IsInfinity(fix)) fix = 1f;
		return aT.deltaPosition * fix;
	}
	
	//settings
	public void SetSentivity(float sensitvity)
	{
		globalSpeedMultipler = sensitvity;
	}
	
	/// <summary>
	/// For each active back companion slot, spawns the pickup particle at that companion, tinted
	/// with its spawn colour; the system is stopped before the colour change and then replayed.
	/// </summary>
	private void DisableMasterTeam(){
		for(int i = 0; i < CompanionManager.instance.baseCompanions.Length; i++){
			if(CompanionManager.instance.BackCompanionActive[i]){
				Transform _fxSpawn = PoolManager.GetInstance().SpawnByIndex(PICKUP_FX_POOL_INDEX, CompanionManager.instance.baseCompanions[i].transform.position, CompanionManager.instance.baseCompanions[i].transform.rotation).transform;
				_fxSpawn.GetComponent<ParticleSystem>().Stop();
				_fxSpawn.GetComponent<ParticleSystem>().startColor = CompanionManager.instance.baseCompanions[i].GetComponent<CompanienController>().spawnParticleColor;
				_fxSpawn.GetComponent<ParticleSystem>().Play();	
			}
		}
	}
    
    /// <summary>
    /// Returns without dying in boost mode, or when the collider is off and swiping is locked,
    /// which is the state a previous death leaves.
    /// </summary>
    private void PlaySoundAndDie(string _type, string checkingObjName = ""){
    	if (!gameObject.collider.enabled && noSwipable|| GamePlayMapManager.IS_IN_BOOST_MODE)
    		return;
		
		BossController _boss = BossController.GetInstance();
		// During a boss round nothing kills the player until the boss has appeared.
		if(GamePlayMapManager.isBossRound && !BossController.isAppeared){
			return;
		}
		
		// The cause is picked from the object name; e.g. "enemy(Clone)" contains "enemy". A name
		// that matches no branch leaves the previous deathCause.
		if (_type.Equals("BossController")){
			if(_boss.isRushing){
				deathCause = Flurry.DieEvent.DeathReason.BossRushing;
			}
			else{
				deathCause = Flurry.DieEvent.DeathReason.BossJump;
			}
		}
		else if (_type.Contains("obstacle")){
			deathCause = Flurry.DieEvent.DeathReason.Obstacle;
		}
		else if (_type.Contains("enemy")){
			if(BossController.isAppeared) {
				deathCause = Flurry.DieEvent.DeathReason.SummonedEnemy;
			}
			else{
				deathCause = Flurry.DieEvent.DeathReason.Enemy;
			}
		}
		else if (_type.Contains("Fireball")){
			if(BossController.isAppeared) {
				deathCause = Flurry.DieEvent.DeathReason.SummonedFireball;
			}
			else{
				deathCause = Flurry.DieEvent.DeathReason.Fireball;
			}
		}
		else if (_type.Contains("bossBuletSpread") || _type.Contains("bossBulet") ){
			deathCause = Flurry.DieEvent.DeathReason.Bullet;
		}

		// These flags and the disabled collider are set at once, so further contacts during the
		// 0.1 s delay return at the first guard.
		noSwipable = true;
        isPlayerAlive = false;
        SequenceManager.GetInstance().PauseSequence();        
        FireballManager.instance.DisableFireball();
		
		gameObject.collider.enabled = false;
		
		BaseGameplayEvents.playerDefeatedBy = _type;
		
		// After 0.1 s: optional vibration, gameplay music paused, shooting stopped, and game over
		// raised with false.
		TimerAlarm.LazyTimer(0.1f, delegate()
			{
				if(SettingPopup.isVibrationEnable){
					Handheld.Vibrate();
				}	
				GameplaySoundController.instance.SetPauseGameplayBGM(true);
				Rama_Base.isShooting = false;
				BaseGameplayEvents.instance.OnGameOver(false); 
			}
		);
				
	}
	
	/// <summary>
	/// Returns the obstacle to its pool and plays the destroy effect where it stood.
	/// </summary>
	private void DestroyObstacle(Collider _object){
		PoolManager.GetInstance().DespawnObject(_object.GetComponent<PoolObject>());
		PoolManager.GetInstance().SpawnObject(destroyObstacleFx,new Vector3(_object.transform.position.x,_object.transform.position.y,_object.transform.position.z), Quaternion.identity);
	}
	
	void OnTriggerEnter(Collider _object)
    {	
		if(GamePlayMapManager.GAME_PAUSED)
			return;

		// Routing uses the object's name, not its tag; pooled copies end in "(Clone)", so both
		// spellings are listed.
		string _objectTag = _object.name;	
		switch (_objectTag)
        {
			case "obstacle":
			case "obstacle(Clone)":
				// The obstacle is removed before the shield check, so it vanishes in every branch.
				DestroyObstacle(_object);
				//if the player have Shield
				if(_powerUpManager.haveShield){
					_powerUpManager.GetShieldHit();
					poolManager.DespawnObject(_object.GetComponent<PoolObject>());
					GameObject _shieldBreakFx = Instantiate(shieldBreakFx, transform.position, transform.rotation) as GameObject;
					_shieldBreakFx.transform.parent = gameObject.transform;
				}
				else if(!GamePlayMapManager.IS_IN_BOOST_MODE && !PowerUpManager.instance.isFeverMode){
					string checkingObjName = string.Empty;
					Transform _parent = _object.transform.parent;
					if(_parent != null){
						checkingObjName = _parent.name;
					}
					
					if(SettingPopup.isVibrationEnable){
						Handheld.Vibrate();
					}
					
					PlaySoundAndDie(_objectTag, checkingObjName);
				}
				else{
					poolManager.DespawnObject(_object.GetComponent<PoolObject>());
				}
				break;
			case "BossGroundCollider":
			
				// A shield absorbs the boss landing and starts the 1.5 s grace window, shown by
				// the dying particle.
				if(_powerUpManager.haveShield){
					hasJustDeactivatedShield = true;
					
					RamaDyingParticle.instance.SetParticleActive(true);
					
					print("aftershield protection");
					TimerAlarm.LazyTimer(1.5f, delegate {
						print("aftershield protection off");
						RamaDyingParticle.instance.DeActivateAfterFinish();
						hasJustDeactivatedShield = false;
					});
					
					_powerUpManager.GetShieldHit();
					tmpDestroyFx = Instantiate(shieldBreakFx, transform.position, transform.rotation) as GameObject;
					tmpDestroyFx.transform.parent = gameObject.transform;
				}
				else if(!GamePlayMapManager.IS_IN_BOOST_MODE && !hasJustDeactivatedShield && !PowerUpManager.instance.isFeverMode){
					string checkingObjName = string.Empty;
					Transform _parent = _object.transform.parent;
					if(_parent != null){
						checkingObjName = _parent.name;
					}
					
					if(SettingPopup.isVibrationEnable){
						Handheld.Vibrate();
					}
					
					// A boss ground death also pauses the boss.
					PlaySoundAndDie(_objectTag, checkingObjName);
					
					BossController _boss = BossController.GetInstance();
					_boss.Pause(true);
				}
				break;
			case "bossBulet":
			case "bossBulet(Clone)":
			case "bossBuletSpread":
			case "bossBuletSpread(Clone)":
			case "enemy":
			case "enemy(Clone)":
				// Boss bullets may have no Enemy component, so this can be null.
				Enemy _enemy = _object.GetComponent<Enemy>();
				if(_enemy != null){
					if(_enemy.isActive){
						// An active enemy dies on contact whether or not the player is shielded.
						_enemy.GetHit(new DamageData(INSTANTKILL_DAMAGE, Element.None, Debuff.None));
					}
				}
				
				//if the player have Shield
				if(_powerUpManager.haveShield){
					_powerUpManager.GetShieldHit();
					if(_enemy){
						_enemy.AddExtraScore();
					}
					GameObject _shieldBreakFx = Instantiate(shieldBreakFx, transform.position, transform.rotation) as GameObject;
					_shieldBreakFx.transform.parent = gameObject.transform;
					
					// A boss bullet has no Enemy to kill.
					if(_enemy){
						_enemy.GetHit(new DamageData(INSTANTKILL_DAMAGE, Element.None, Debuff.None));
					}
					
					// Leaves the method, so the shielded hit never reaches the death branch.
					return;
				}else if(!GamePlayMapManager.IS_IN_BOOST_MODE && !PowerUpManager.instance.isFeverMode){
					
					string checkingObjName = string.Empty;
					Transform _parent = _object.transform.parent;
					if(_parent != null){
						checkingObjName = _parent.name;
					}
					
					if(SettingPopup.isVibrationEnable){
						Handheld.Vibrate();
					}
					
					// Objects tagged Meteror are reported as "Fireball", so the cause becomes
					// Fireball or SummonedFireball.
					if(_object.CompareTag("Meteror")){
						_objectTag = "Fireball";
					}
					
					PlaySoundAndDie(_objectTag, checkingObjName);						
				} else {
					if(_enemy){
						_enemy.AddExtraScore();
					}
				}
				break;
			case "coinPivot":
			case "coinPivot(Clone)":
				MasterAudio.PlaySound("Coin");
				_fxManager.SpawnCoinFx();
				coin = _object.GetComponent<Coin>();
				// In boss rounds a coin still plays its sound and effect and is despawned, but
				// adds no coins or quest progress.
				if(!GamePlayMapManager.isBossRound){
					
					if(coin.isBigCoins) {
						// Quest progress is sent twice per pickup: once as an increment, then as
						// the new running total.
						QuestManager.instance.UpdatingProgress( EntityType.Player, Quest.QAction.Collect, EntityType.Coin, new StackUpValueQuest.StackUpAttribute(10));
						_gamePlayPlayerData.AddCoins(BIG_COIN_FX_AMOUNT/2);
					} else {
						QuestManager.instance.UpdatingProgress( EntityType.Player, Quest.QAction.Collect, EntityType.Coin, new StackUpValueQuest.StackUpAttribute(1));
						_gamePlayPlayerData.AddCoins(1);
					}
					
					QuestManager.instance.UpdatingProgress(EntityType.Player, Quest.QAction.Collect, EntityType.Coin, new ReachingValueQuest.ReachingValueAttribute(_gamePlayPlayerData.playerCoins));
				}
				
				poolManager.DespawnObject(coin);
				break;
			case "FeverMode_pickUP":
			case "FeverMode_pickUP(Clone)":
				// Fever charge is added only outside boss and fever mode; quest progress and
				// despawn always happen.
				if(!GamePlayMapManager.IS_IN_BOOST_MODE && !PowerUpManager.instance.isFeverMode){
					PowerUpManager.instance.IncreaseFeverCounter();
					MasterAudio.PlaySound("SFX-Marble");
					_fxManager.SpawnFeverItemFx();
                }
				
				QuestManager.instance.UpdatingProgress(EntityType.Player, Quest.QAction.Collect, EntityType.DashMarble, new StackUpValueQuest.StackUpAttribute(1));
				// Pre-increment, so the reported total includes this marble.
				QuestManager.instance.UpdatingProgress(EntityType.Player, Quest.QAction.Collect, EntityType.DashMarble, new ReachingValueQuest.ReachingValueAttribute(++GamePlayPlayerData.instance.dashMarbleCollected));
				poolManager.DespawnObject(_object.GetComponent<FeverModePickUpItem>());
				break;
			case "coinBag":
			case "coinBag(Clone)":
				MasterAudio.PlaySound("Coin");
				_fxManager.SpawnPickupTextFx("5",_object.transform.position);
				_fxManager.SpawnCoinFx();
				if(!GamePlayMapManager.isBossRound){
					QuestManager.instance.UpdatingProgress(EntityType.Player, Quest.QAction.Collect, EntityType.Coin, new StackUpValueQuest.StackUpAttribute(10));
					_gamePlayPlayerData.AddCoins(5);
					QuestManager.instance.UpdatingProgress(EntityType.Player, Quest.QAction.Collect, EntityType.Coin, new ReachingValueQuest.ReachingValueAttribute(_gamePlayPlayerData.playerCoins));
				}
				
				coin = _object.GetComponent<Coin>();
				poolManager.DespawnObject(coin);
				break;

			case "coinPivotBig":
			case "coinPivotBig(Clone)":
				MasterAudio.PlaySound("Coin");
				_fxManager.SpawnCoinFx();
				if(!GamePlayMapManager.isBossRound){
					QuestManager.instance.UpdatingProgress(EntityType.Player, Quest.QAction.Collect, EntityType.Coin, new StackUpValueQuest.StackUpAttribute(50));
					_gamePlayPlayerData.AddCoins(50);
					QuestManager.instance.UpdatingProgress(EntityType.Player, Quest.QAction.Collect, EntityType.Coin, new ReachingValueQuest.ReachingValueAttribute(_gamePlayPlayerData.playerCoins));
				}
				
				coin = _object.GetComponent<Coin>();
				poolManager.DespawnObject(coin);
				break;
			
			case "companion":
			case "companion(Clone)":
				MasterAudio.PlaySound("PickingUp");
				
				PickupCompanion _pickedCompanion = _object.GetComponent<PickupCompanion>();
				// Guards against a second trigger on the same companion before it is despawned.
				if(_pickedCompanion.hasBeenPickedUp){	
					break;
				}
				_pickedCompanion.hasBeenPickedUp = true;
				// An inactive companion adds no team member but is still counted, despawned and
				// reported.
				if(_pickedCompanion.isActive){
					_companionManager.AddFrontCompanion(_pickedCompanion.type, _pickedCompanion.lvl, _pickedCompanion.evo);
				}
				

				QuestManager.instance.UpdatingProgress(EntityType.Player, Quest.QAction.Collect, EntityType.WarriorMarble, new StackUpValueQuest.StackUpAttribute(1));
				poolManager.DespawnObject(_object.GetComponent<PoolObject>());
				
				++GamePlayPlayerData.instance.companiensCollected;
				
				// Update quest
				++GamePlayPlayerData.instance.totalCompaniensCollected;
                QuestManager.instance.UpdatingProgress(EntityType.Player, Quest.QAction.Collect, EntityType.CompanionMarble, new ReachingValueQuest.ReachingValueAttribute(GamePlayPlayerData.instance.totalCompaniensCollected));
				
				GamePlayEventsUI.instance.HideWarriorIcon();
				break;
			case "pickup_clone":
			case "pickup_clone(Clone)":
				MasterAudio.PlaySound(PARAM_SHADOWCLONE_PICKUP_SFX);
				_powerUpManager.CloneTeam();						
				poolManager.DespawnObject(_object.GetComponent<PoolObject>());
				
				++GamePlayPlayerData.instance.collectedSpiritOrb;
				QuestManager.instance.UpdatingProgress(EntityType.Player, Quest.QAction.Collect, EntityType.SpiritOrb, new StackUpValueQuest.StackUpAttribute(1));
				QuestManager.instance.UpdatingProgress(EntityType.Player, Quest.QAction.Collect, EntityType.SpiritOrb, new ReachingValueQuest.ReachingValueAttribute(GamePlayPlayerData.instance.collectedSpiritOrb));
				
				break;
			// The excellent bonus also shuts the star line's colliders, so the lower bonuses on
			// that line cannot trigger afterwards.
			case "StarLinePickupExcellent":
				_fxManager.SpawnStarLineItemFx(_object.gameObject.transform);
				StarLineManager.instance.EnableColliders(false);
				StarLineManager.instance.DisableLineAndAddBonus(StarLineBonusTyoe.excellent);
				break;
			case "StarLinePickupNormal":
				StarLineManager.instance.DisableLineAndAddBonus(StarLineBonusTyoe.normal);
				break;
			case "StarLinePickupGood":
				StarLineManager.instance.DisableLineAndAddBonus(StarLineBonusTyoe.good);
				break;
				
        }
	}
	
	/// <summary>
	/// Makes the player untouchable by disabling the collider; the coroutine turns it back on after
	/// the given seconds. Overlapping calls each re-enable at the end of their own delay.
	/// </summary>
	public void InvicibleDelay(float _invisibleTime){
		
		gameObject.collider.enabled = false;
		StartCoroutine("InvicibleDelayThread",_invisibleTime);
	}
	
	IEnumerator InvicibleDelayThread(float _invisibleTime){
		yield return new WaitForSeconds(_invisibleTime);
		gameObject.collider.enabled = true;
	}

	/// <summary>
	/// Writes the static override, so the speed change applies to every instance and persists until
	/// set again.
	/// </summary>
	public void SetSpeed(float _overrideSpeed = 1){
		overrideSpeed = _overrideSpeed;
	}
	
	/// <summary>
	/// Holds the latest shield-break effect spawned by a boss ground hit.
	/// </summary>
	private GameObject tmpDestroyFx;
}
