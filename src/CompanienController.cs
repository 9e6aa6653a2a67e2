/*
 * Drives one follower unit in a team: it trails a target each frame and reacts to trigger contacts
 * with hazards, enemies, coins and pickups. Start runs a coroutine that spreads setup over several
 * end-of-frame waits, turning on the animator and sprite renderer, caching the pool, companion,
 * effect and revive-aura singletons, and enabling the collider last. OnTriggerEnter switches on
 * the other object's name; the hazard cases share one outcome order: an active shield absorbs the
 * hit, boost or fever mode ignores it, and otherwise a revive roll decides between ResurrectFX and
 * OnDie. The pickup cases add coins or counters, report quest progress and despawn the pickup
 * through the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CompanienController : MonoBehaviour
{
    /// <summary>
    /// The largest int value, passed as the damage of the hit this unit deals to an enemy it
    /// touches.
    /// </summary>
    private const int INSTANTKILL_DAMAGE = int.MaxValue;

    /// <summary>
    /// Sound played when a clone pickup is collected.
    /// </summary>
    private const string PARAM_SHADOWCLONE_PICKUP_SFX = "SFX-Shadow Clone FX";

    /// <summary>
    /// Pooled effects spawned on death, on a successful revive and when an obstacle is destroyed;
    /// shieldBreakFx is instantiated directly instead of being pooled.
    /// </summary>
    public PoolObject _monkeyDestroyFx;
    public PoolObject _monkeyResurrectFx;
    public PoolObject _destroyObstacleFx;
    public GameObject shieldBreakFx;

    public SpriteRenderer spriteRenderer;
    public Animator animator;
    public Color spawnParticleColor;

    /// <summary>
    /// Slot index used by OnDie, either in the back-row active flags or in the front-team unit
    /// array, depending on the parent's name.
    /// </summary>
    [HideInInspector]
    public int teamIndexPosition;
    [HideInInspector]
    public int level = 1;
    [HideInInspector]
    public bool isCanRevive = true;
    [HideInInspector]
    public Transform followingTarget;

    /// <summary>
    /// Set in Initialize from whether a COHealer component is present, then passed to the revive
    /// roll.
    /// </summary>
    private bool _isHealer;

    private CompanionManager _companionManager;
    private GamePlayFxManager _fxManager;
    private CompanionReviveAura _healerWard;
    private PoolManager _poolManager;

    /// <summary>
    /// Static, so every instance shares it; scales the per-frame lerp factor in Update.
    /// </summary>
    public static float SPEED_MULTIPLER = 7;

    void Start()
    {
        StartCoroutine(Initialize());
    }

    private IEnumerator Initialize()
    {
        // Each wait defers the next step to the end of a frame, so setup takes several frames; the
        // cached references are used by the trigger and death code and must be set before those
        // run.
        yield return new WaitForEndOfFrame();
        if (animator != null)
        {
            animator.enabled = true;
        }
        else
        {
            Debug.LogError("Cannot found animator in 'CompanienController' of " + name);
        }
        yield return new WaitForEndOfFrame();
        if (spriteRenderer != null)
        {
            spriteRenderer.enabled = true;
        }
        else
        {
            Debug.LogError("Cannot found sprite renderer in 'CompanienController' of " + name);
        }
        yield return new WaitForEndOfFrame();
        _poolManager = PoolManager.GetInstance();
        yield return new WaitForEndOfFrame();
        _companionManager = CompanionManager.instance;
        yield return new WaitForEndOfFrame();
        _fxManager = GamePlayFxManager.instance;
        yield return new WaitForEndOfFrame();
        _healerWard = CompanionReviveAura.instance;
        yield return new WaitForEndOfFrame();
        _isHealer = GetComponent<COHealer>() != null;
        yield return new WaitForEndOfFrame();
        // Enabling the collider last means trigger callbacks, which rely on the cached managers,
        // can start only after setup, provided the collider begins disabled.
        if (collider != null)
        {
            collider.enabled = true;
        }
    }

    /// <summary>
    /// Turns off collisions for the given number of seconds. The coroutine is started by name, and
    /// a second call starts a second coroutine, so the first timer to finish re-enables the
    /// collider.
    /// </summary>
    public void InvicibleDelay(float _invisibleTime)
    {
        collider.enabled = false;
        StartCoroutine("InvicibleDelayThread", _invisibleTime);
    }

    private IEnumerator InvicibleDelayThread(float _invisibleTime)
    {
        yield return new WaitForSeconds(_invisibleTime);
        collider.enabled = true;
    }

    void Update()
    {
        if (followingTarget)
        {
            // The lerp factor is SENSITIVITY_MULTIPLIER * 7 * smoothDeltaTime; with a multiplier
            // of 1 at 60 fps that is about 0.117, closing roughly 12% of the gap each frame. Lerp
            // clamps the factor at 1, so very large values snap to the target.
            transform.position = Vector3.Lerp(transform.position, followingTarget.position, GlobalData.SENSITIVITY_MULTIPLIER * SPEED_MULTIPLER * Time.smoothDeltaTime);
            // Keeps x within [-2.4, 2.4]; a target at x = 3 leaves the unit at 2.4 while y and z
            // follow freely.
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, -2.4f, 2.4f), transform.position.y, transform.position.z);
        }
    }

    /// <summary>
    /// Plays the revive effect only; the unit is not removed, so surviving a hit means staying in
    /// the team. The effect is parented to this unit's parent and despawns itself after 1 second.
    /// </summary>
    private void ResurrectFX()
    {
        GameObject _spawnResurrectFX = _poolManager.SpawnObject(_monkeyResurrectFx, transform.position, transform.rotation);
        _spawnResurrectFX.transform.parent = this.gameObject.transform.parent;
        DespawnAfterTime _despawner = _spawnResurrectFX.GetComponent<DespawnAfterTime>();
        _despawner.despawnTime = 1f;
        _despawner.StartCountdown();
    }

    /// <summary>
    /// Removes this unit: vibrates if enabled, leaves a death effect attached to the followed
    /// target, frees the team slot and destroys the GameObject.
    /// </summary>
    public void OnDie()
    {
        if (SettingPopup.isVibrationEnable)
        {
            Handheld.Vibrate();
        }
        GameObject _spawnDeadFX = _poolManager.SpawnObject(_monkeyDestroyFx, transform.position, transform.rotation);
        _spawnDeadFX.transform.parent = followingTarget;
        // A parent named "back" marks a back-row unit, which only clears its active flag; any
        // other parent is treated as front team, whose slot is reset to an empty unit and whose
        // collected count drops by one.
        if (transform.parent.name == "back")
        {
            CompanionManager.instance.BackCompanionActive[teamIndexPosition] = false;
        }
        else
        {
            CombatDataCenter.instance.fronTeamCompanion[teamIndexPosition] = new CombatDataCenter.CompanionUnit(0, WarriorType.None);
            GamePlayPlayerData.instance.companiensCollected--;
        }
        // Destroy takes effect at the end of the frame, so the recalculation below still runs with
        // this object present.
        Destroy(this.gameObject);
        _companionManager.CalculatePercentagePickupWarrior();
    }

    /// <summary>
    /// Reports the absorbed hit to the power-up manager and spawns the shield-break effect as a
    /// child so it moves with this unit.
    /// </summary>
    public void OnShield()
    {
        PowerUpManager.instance.GetShieldHit();
        GameObject s = Instantiate(shieldBreakFx, transform.position, transform.rotation) as GameObject;
        if (s != null)
        {
            s.transform.parent = this.gameObject.transform;
        }
    }

    /// <summary>
    /// Returns the obstacle to the pool and spawns the destruction effect at the position read from
    /// the obstacle's transform.
    /// </summary>
    private void DestroyObstacle(Collider _object)
    {
        PoolManager.GetInstance().DespawnObject(_object.GetComponent<PoolObject>());
        PoolManager.GetInstance().SpawnObject(_destroyObstacleFx, new Vector3(_object.transform.position.x, _object.transform.position.y, _object.transform.position.z), Quaternion.identity);

    }

    void OnTriggerEnter(Collider _object)
    {
        // Contacts are ignored entirely while the game is paused or in any scene whose name
        // contains "Workshop".
        if (GamePlayMapManager.GAME_PAUSED || Application.loadedLevelName.Contains("Workshop"))
        {
            return;
        }

        Coin _coin;
        // Each case lists both the plain name and the "(Clone)" name Unity gives instantiated
        // copies; names not listed fall through to default and do nothing.
        switch (_object.name)
        {
            case "obstacle":
            case "obstacle(Clone)":
                {
                    // The obstacle is destroyed before the outcome is chosen, so it disappears
                    // whether the unit is shielded, revived or killed.
                    DestroyObstacle(_object);
                    if (PowerUpManager.instance.haveShield)
                    {
                        OnShield();
                    }
                    else if (!GamePlayMapManager.IS_IN_BOOST_MODE && !PowerUpManager.instance.isFeverMode)
                    {
                        MasterAudio.PlaySound("MonkeyGetHit");
                        // Unlike the enemy and boss cases, the revive here also requires the
                        // player to be alive.
                        if (_healerWard.GetReviveChanceSuccess(_isHealer) && isCanRevive && PlayerController.isPlayerAlive)
                        {
                            ResurrectFX();
                        }
                        else
                        {
                            OnDie();
                        }
                    }
                    else
                    {
                        _poolManager.DespawnObject(_object.GetComponent<PoolObject>());
                    }
                }
                break;
            case "bossBulet":
            case "bossBulet(Clone)":
            case "bossBuletSpread":
            case "bossBuletSpread(Clone)":
            case "enemy":
            case "enemy(Clone)":
                // Bullets normally have no Enemy component, so _enemy can be null; the checks
                // below use Unity's object-to-bool test.
                Enemy _enemy = _object.GetComponent<Enemy>();
                if (_enemy != null) {
                    // An active enemy is hit with maximum damage before the outcome is decided, so
                    // contact damages it even when this unit then dies.
                    if (_enemy.isActive)
                    {
                        _enemy.GetHit(new DamageData(INSTANTKILL_DAMAGE, Element.None, Debuff.None));
                    }
                }
                // Extra score is awarded on shielded or boost/fever contact, but not on an
                // unshielded hit.
                if (PowerUpManager.instance.haveShield)
                {
                    if (_enemy)
                    {
                        _enemy.AddExtraScore();
                    }
                    Debug.Log("companion hit enemy with shield");
                    OnShield();
                }
                else if (!GamePlayMapManager.IS_IN_BOOST_MODE && !PowerUpManager.instance.isFeverMode)
                {
                    MasterAudio.PlaySound("MonkeyGetHit");
                    if (_healerWard.GetReviveChanceSuccess(_isHealer) && isCanRevive)
                    {
                        Debug.Log("Revive");
                        ResurrectFX();
                    }
                    else
                    {
                        OnDie();
                    }
                }
                else
                {
                    if (_enemy)
                    {
                        _enemy.AddExtraScore();
                    }
                }
                break;
            // The boss takes no damage from contact; only this unit's outcome is resolved, and
            // boost or fever mode does nothing here.
            case "BossGroundCollider":
                if (PowerUpManager.instance.haveShield)
                {
                    Debug.Log("companion hit boss with shield");
                    OnShield();
                }
                else if (!GamePlayMapManager.IS_IN_BOOST_MODE && !PowerUpManager.instance.isFeverMode)
                {
                    MasterAudio.PlaySound("MonkeyGetHit");
                    if (_healerWard.GetReviveChanceSuccess(_isHealer) && isCanRevive)
                    {
                        Debug.Log("Revive");
                        ResurrectFX();
                    }
                    else
                    {
                        OnDie();
                    }
                }
                break;
            case "coinPivot":
            case "coinPivot(Clone)":
                MasterAudio.PlaySound("Coin");
                _fxManager.SpawnCoinFx();
                _coin = _object.GetComponent<Coin>();
                // A big coin reports 5 to the stack-up quest but adds 10 coins; a normal coin
                // reports 1 and adds 1.
                if (_coin.isBigCoins)
                {
                    QuestManager.instance.UpdatingProgress(EntityType.Player,
                        Quest.QAction.Collect,
                        EntityType.Coin,
                        new StackUpValueQuest.StackUpAttribute(5));
                    GamePlayPlayerData.instance.AddCoins(10);
                }
                else
                {
                    QuestManager.instance.UpdatingProgress(EntityType.Player,
                        Quest.QAction.Collect,
                        EntityType.Coin,
                        new StackUpValueQuest.StackUpAttribute(1));
                    GamePlayPlayerData.instance.AddCoins(1);
                }
                // The reaching-value quest gets the running coin total, read after AddCoins so it
                // includes this pickup.
                QuestManager.instance.UpdatingProgress(EntityType.Player,
                    Quest.QAction.Collect,
                    EntityType.Coin,
                    new ReachingValueQuest.ReachingValueAttribute(GamePlayPlayerData.instance.playerCoins));
                _poolManager.DespawnObject(_coin);
                break;
            case "coinBag":
            case "coinBag(Clone)":
                MasterAudio.PlaySound("Coin");
                // A coin bag adds 5 coins and shows a "5" text effect at the bag's position.
                _fxManager.SpawnPickupTextFx("5", _object.transform.position);
                _fxManager.SpawnCoinFx();
                GamePlayPlayerData.instance.AddCoins(5);
                QuestManager.instance.UpdatingProgress(EntityType.Player,
                    Quest.QAction.Collect,
                    EntityType.Coin,
                    new StackUpValueQuest.StackUpAttribute(5));
                QuestManager.instance.UpdatingProgress(EntityType.Player,
                        Quest.QAction.Collect,
                        EntityType.Coin,
                        new ReachingValueQuest.ReachingValueAttribute(GamePlayPlayerData.instance.playerCoins));
                _coin = _object.GetComponent<Coin>();
                _poolManager.DespawnObject(_coin);
                break;
            case "coinPivotBig":
            case "coinPivotBig(Clone)":
                MasterAudio.PlaySound("Coin");
                // A big coin pivot adds 50 coins with no coin or text effect.
                GamePlayPlayerData.instance.AddCoins(50);
                QuestManager.instance.UpdatingProgress(EntityType.Player,
                    Quest.QAction.Collect,
                    EntityType.Coin,
                    new StackUpValueQuest.StackUpAttribute(50));
                QuestManager.instance.UpdatingProgress(EntityType.Player,
                    Quest.QAction.Collect,
                    EntityType.Coin,
                    new ReachingValueQuest.ReachingValueAttribute(GamePlayPlayerData.instance.playerCoins));
                _coin = _object.GetComponent<Coin>();
                _poolManager.DespawnObject(_coin);
                break;
            case "FeverMode_pickUP":
            case "FeverMode_pickUP(Clone)":
                // The fever counter grows only outside boost and fever mode, but the quest
                // progress below is reported in every case.
                if (!GamePlayMapManager.IS_IN_BOOST_MODE && !PowerUpManager.instance.isFeverMode)
                {
                    PowerUpManager.instance.IncreaseFeverCounter();
                    MasterAudio.PlaySound("SFX-Marble");
                    _fxManager.SpawnFeverItemFx();
                }
                QuestManager.instance.UpdatingProgress(EntityType.Player,
                    Quest.QAction.Collect,
                    EntityType.DashMarble,
                    new StackUpValueQuest.StackUpAttribute(1));
                QuestManager.instance.UpdatingProgress(EntityType.Player,
                    Quest.QAction.Collect,
                    EntityType.DashMarble,
                    new ReachingValueQuest.ReachingValueAttribute(++GamePlayPlayerData.instance.dashMarbleCollected));
                _poolManager.DespawnObject(_object.GetComponent<FeverModePickUpItem>());
                break;
            case "companion":
            case "companion(Clone)":
                {
                    MasterAudio.PlaySound("PickingUp");
                    PickupCompanion pickupCompanion = _object.GetComponent<PickupCompanion>();
                    // The flag stops a second unit touching the same pickup in the same moment
                    // from collecting it twice.
                    if (!pickupCompanion.hasBeenPickedUp)
                    {
                        pickupCompanion.hasBeenPickedUp = true;
                        // An inactive pickup adds no companion, yet it is still counted, reported
                        // to quests and despawned.
                        if (pickupCompanion.isActive)
                        {
                            _companionManager.AddFrontCompanion(pickupCompanion.type, pickupCompanion.lvl, pickupCompanion.evo);
                        }
                        QuestManager.instance.UpdatingProgress(EntityType.Player,
                            Quest.QAction.Collect,
                            EntityType.WarriorMarble,
                            new StackUpValueQuest.StackUpAttribute(1));
                        _poolManager.DespawnObject(_object.GetComponent<PoolObject>());
                        GamePlayPlayerData.instance.companiensCollected++;
                        GamePlayPlayerData.instance.totalCompaniensCollected++;
                        QuestManager.instance.UpdatingProgress(EntityType.Player,
                            Quest.QAction.Collect,
                            EntityType.WarriorMarble,
                            new ReachingValueQuest.ReachingValueAttribute(GamePlayPlayerData.instance.totalCompaniensCollected));
                        GamePlayEventsUI.instance.HideWarriorIcon();
                    }
                }
                break;
            // Only the instantiated name is matched, so a scene-placed object named "pickup_clone"
            // is ignored.
            case "pickup_clone(Clone)":
                MasterAudio.PlaySound(PARAM_SHADOWCLONE_PICKUP_SFX);
                // Clones the team, despawns the orb, then reports the collected spirit-orb count
                // to both quest types.
                PowerUpManager.instance.CloneTeam();
                _poolManager.DespawnObject(_object.GetComponent<PoolObject>());
                GamePlayPlayerData.instance.collectedSpiritOrb++;
                QuestManager.instance.UpdatingProgress(EntityType.Player,
                    Quest.QAction.Collect,
                    EntityType.SpiritOrb,
                    new StackUpValueQuest.StackUpAttribute(1));
                QuestManager.instance.UpdatingProgress(EntityType.Player,
                    Quest.QAction.Collect,
                    EntityType.SpiritOrb,
                    new ReachingValueQuest.ReachingValueAttribute(GamePlayPlayerData.instance.collectedSpiritOrb));
                break;
            default:
                break;
        }
    }
}
