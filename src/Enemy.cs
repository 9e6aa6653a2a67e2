/*
 * Runs one pooled minion: it is reset when taken from the pool, set up from the current world and
 * zone tables, moved down the screen, damaged, and on death it awards score, drops a pickup and
 * plays effects before going back to the pool. Show calls Spawn, which resets state and builds
 * _globalEnemyData from the zone tables; Init then reads that data to pick the skin, element and
 * HP, so a fresh Spawn must come before Init for the zone data to apply. All GetHit overloads end
 * in the four-argument GetHit, which either returns the enemy to the pool at once or hands it to
 * SpecialLastHit for a timed death. Slow, poison and reverse run as coroutines started by name, so
 * they can be stopped by the same names. In a scene whose name contains "Workshop", the world
 * tables are skipped and speed goes to a WorkshopObstacleMover instead of Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Enemy : PoolObject, IGetCustomHitHandler, IGetHitHandler
{
    protected const string PARAM_ANIMATOR_INT_THEME = "Theme";
    protected const string PARAM_ANIMATOR_INT_TYPE = "Type";
    protected const string PARAM_GIANT_BOMB_FX = "SFX-Barrel Giant Explosion FX";
    protected const string PARAM_GIANT_BOMB_WHEN_BOOTSMODE_FX = "SFX-Minion Explode on Air Boost-02";
    protected const string PATH_RESOURCE_POISONAURA_EFFECT = "FX/Boss/Poison_Aura";
    protected const float HP_BAR_SCALE_X = 0.2f;
    protected const float HP_BAR_SCALE_Y = 0.35f;
    protected const float HP_BAR_SCALE_Z = 0.236565900f;
    protected const float HP_BAR_POSITION = 0.65f;
    protected const bool IS_HP_BAR_TOP = false;
    /// <summary>
    /// Factor for Stronger minions' base HP, for example 40 becomes 60.
    /// </summary>
    protected const float STRONGERMINION_BASEHP_PERCENT = 1.50f;
    /// <summary>
    /// Multipliers used by GetDamageEffectedByElement when the attacker's element beats or loses to
    /// the defender's.
    /// </summary>
    protected const float ELEMENTAL_ADVANTAGE_PERCENT = 1.50f;
    protected const float ELEMENTAL_DISADVANTAGE_PERCENT = 0.50f;
    /// <summary>
    /// Radius of the OverlapSphere that a dying Bomber uses to find neighbours to kill.
    /// </summary>
    protected const float EXPLODE_DISTANCE = 1.9f;
    /// <summary>
    /// Damage dealt by a Bomber chain blast; GetHit also uses it as a marker, and a hit this large
    /// never starts another blast or drops a fever item.
    /// </summary>
    protected const int INSTANT_DAMAGE = 99999999;
    protected const bool TestExplodeMinion = false;
    protected const bool IsShowTextElement = false;

    [HideInInspector]
    public ObstacleRestarter parentObstacleRestarter;

    public bool stopMoving = false;
    /// <summary>
    /// The integer values are used as indexes into cacheSpriteAnim.textures, in groups of three
    /// (red, green, blue) for each behaviour: plain, Stronger, Bomber, Static and Backwards.
    /// </summary>
    public enum EnemyColour
    {
        None            =  -1,
        Red         =   0,
        Green           =   1,
        Blue        =   2,
        Red_Stronger    =   3,
        Green_Stronger  =   4,
        Blue_Stronger   =   5,
        Red_Explode     =   6,
        Green_Explode   =   7,
        Blue_Explode    =   8,
        Red_Static    =   9,
        Green_Static  =   10,
        Blue_Static   =   11,
        Red_Backwards    =   12,
        Green_Backwards  =   13,
        Blue_Backwards   =   14
    }
    /// <summary>
    /// Chooses the start speed, model rotation and HP table in Init, and the Static or Backwards
    /// skin in CheckingEnemiesColour.
    /// </summary>
    public MinionMovementType movementType;

    /// <summary>
    /// Tint used while poison damage is being applied.
    /// </summary>
    protected Color lightGreen = new Color(0.5f, 1f, 0.5f, 1f);
    /// <summary>
    /// Collider box set by Init and ChangeSpriteSkin; it is 11 units deep on z, far more than its
    /// 0.7 by 0.85 face.
    /// </summary>
    protected readonly Vector3 _ColliderCenterVector3 = new Vector3(0f, -0.15f, 0f);
    protected readonly Vector3 _ColliderSizeVector3 = new Vector3(0.7f, 0.85f, 11f);

    private Transform _CacheSpriteTransform = null;
    /// <summary>
    /// Transform whose scale Spawn copies: the enemy's own transform in the workshop, otherwise the
    /// shared CacheSpriteAnimator's transform, so every enemy outside the workshop takes that one
    /// scale.
    /// </summary>
    public Transform _cacheSpriteTransform
    {
        get
        {
            if (_CacheSpriteTransform == null)
            {
                _CacheSpriteTransform = (isOnWorkshop) ? transform : cacheSpriteAnim.transform;
            }

            return _CacheSpriteTransform;
        }
    }

    /// <summary>
    /// Cached once and shared by all enemies; its textures array supplies the skin for each
    /// EnemyColour.
    /// </summary>
    private static CacheSpriteAnimator _cacheSpriteAnim = null;
    public static CacheSpriteAnimator cacheSpriteAnim
    {
        get
        {
            if (_cacheSpriteAnim == null)
            {
                _cacheSpriteAnim = CacheSpriteAnimator.instance;
            }

            return _cacheSpriteAnim;
        }
    }

    /// <summary>
    /// Last-hit settings for companion attackers, indexed directly by the AttackerType value in
    /// SpecialLastHit.
    /// </summary>
    public LastHitData[] _lasthitCompanionData;

    /// <summary>
    /// Last-hit settings for hero attackers, indexed by the absolute AttackerType value minus one.
    /// </summary>
    public LastHitData[] _lasthitHeroData;

    public bool isActive = true;
    /// <summary>
    /// Current HP; GetHit treats exactly 0 as already dead and ignores further hits.
    /// </summary>
    public float hp = 100;
    /// <summary>
    /// Full HP used to fill the health bar, to size poison damage and to compute kill score.
    /// </summary>
    public int _base_hp = 100;
    protected SpriteRenderer _Renderer;

    protected Vector3 basePosition = Vector3.zero;

    /// <summary>
    /// Scales movement in Update; DisableSlow lowers it for a slow and StopPendingCoroutine sets it
    /// back to 1.
    /// </summary>
    public float speed_multipler = 1;

    protected ProgressBar _hpBar;

    public void ChangeElement(Element _element = Element.None)
    {
        element = _element;
    }

    public PoolObject coin;
    public PoolObject feverModeItem;
    /// <summary>
    /// GetHit drops all damage while this is false, though the floating number is still shown;
    /// Spawn clears it.
    /// </summary>
    public bool isReadyToHit = false;
    public Element element;
    public float moveSpeed = 0.85f;
    public EnemyData.EnemyType enemyType;
    public PoolObject DESTROY_FX;
    public PoolObject EXPLODE_FX;

    private PoolObject _poisonFX;
    private BossController bossController;
    protected Enemy[] tmpEnemiesList;
    protected EnemyData _globalEnemyData;

    /// <summary>
    /// Caches the collider and transform and places the health bar before isOnWorkshop is worked
    /// out from the scene name, which replaces any Inspector value.
    /// </summary>
    protected virtual void Awake()
    {
        _cachedCollider = collider;
        CachedTransform = transform;

        InitailizeEnemyAsset();

        isOnWorkshop = (Application.loadedLevelName.Contains("Workshop"));
    }

    protected virtual void Start()
    {
        // Rotation saved here is restored by Init for forward and static minions, since Init
        // zeroes it for backward ones.
        cacheRotation = meshModelTransform.localEulerAngles;
        cacheScale = meshModelTransform.localScale;
    }

    protected void InitailizeEnemyAsset()
    {
        basePosition = transform.localPosition;
        HpBarGO.transform.localScale = new Vector3(HP_BAR_SCALE_X, HP_BAR_SCALE_Y, HP_BAR_SCALE_Z);
        // Subtracting a negative offset raises the bar by 0.65 units; this runs once per Awake.
        HpBarGO.transform.localPosition -= new Vector3(0, -0.65f, 0f);
        _hpBar = progressBarHP;
    }

    /// <summary>
    /// Scales _base_hp by 1.5 for Stronger minions. ChangeSpriteSkin calls it too, but Init then
    /// reloads _base_hp from the zone table and calls it once more, so with a map manager the
    /// result is table value times 1.5.
    /// </summary>
    protected void InitailizeStrongEnemy()
    {
        if(enemyType == EnemyData.EnemyType.Stronger)
        {
            _base_hp = Mathf.RoundToInt(_base_hp * STRONGERMINION_BASEHP_PERCENT);
        }
    }

    /// <summary>
    /// A negative moveSpeed makes Update translate the minion up the screen, opposite its normal
    /// path. In the workshop the mover is halted instead. ReverseMinion then decides what happens
    /// 1.75 seconds later.
    /// </summary>
    public void StopAndReverseSpeed()
    {
        if (!isOnWorkshop)
        {
            moveSpeed = -GlobalData.PLAYER_CONTROLLS_FORWARD_SPEED_MULTIPLER;
            StartCoroutine("ReverseMinion");
        }
        else
        {
            GetComponent<WorkshopObstacleMover>().speed = 0;
            StartCoroutine("ReverseMinion");
        }
    }
    
    /// <summary>
    /// After 1.75 seconds, a living minion outside fever and boost is sent off fast upward
    /// (moveSpeed -17) with isMovingUp making Update grow its scale each frame. In fever or boost
    /// it goes back to normal forward speed. StopPendingCoroutine cancels it by name.
    /// </summary>
    private IEnumerator ReverseMinion()
    {
        if (!isOnWorkshop)
        {
            yield return new WaitForSeconds(1.75f);
            if (!PowerUpManager.instance.isFeverMode && !GamePlayMapManager.IS_IN_BOOST_MODE)
            {
                if (hp > 0)
                {
                    isMovingUp = true;
                    moveSpeed = -17f;
                    animator.SetBool("IsBackwardsRun", false);
                    animator.SetBool("IsBackwardsJump", true);
                }
            }
            else
            {
                moveSpeed = 0.85f;
            }
        }
        else
        {
            yield return new WaitForSeconds(1.75f);
            GetComponent<WorkshopObstacleMover>().speed = -2f;
        }
    }
    
    /// <summary>
    /// Resets the animator flags and per-type speed, then, outside the workshop, sets skin, element
    /// and HP from _globalEnemyData and the zone tables, spawns the poison effect, and in the
    /// workshop sets the mover speed by type.
    /// </summary>
    public void Init()
    {
        animator.SetBool("IsBomb", false);
        animator.SetBool("IsStatic", false);
        animator.SetBool("IsBackwardsRun", false);
        animator.SetBool("IsBackwardsJump", false);
        isMovingUp = false;

        if (movementType == MinionMovementType.moveForward)
        {
            moveSpeed = 0.85f;
            meshModelTransform.localEulerAngles = cacheRotation;
        }
        else if (movementType == MinionMovementType.moveStatic)
        {
            meshModelTransform.localEulerAngles = cacheRotation;
            moveSpeed = 0f;
        }
        else if (movementType == MinionMovementType.MoveBackwards)
        {
            moveSpeed = 1.7f;
            // Backward minions use a zero rotation in place of the cached one, so their model
            // faces another way.
            meshModelTransform.localEulerAngles = new Vector3(0f, 0f, 0f);
        }
        PoolManager = global::PoolManager.GetInstance();

        bossController = BossController.GetInstance();

        BoxCollider tmpBoxCollider = GetComponent<BoxCollider>();

        if (tmpBoxCollider != null)
        {
            tmpBoxCollider.size = _ColliderSizeVector3;
            tmpBoxCollider.center = _ColliderCenterVector3;
        }

        // Outside the workshop this runs again after the element is set; the zone-table HP below
        // replaces any _base_hp change these calls make.
        ChangeSpriteSkin(_globalEnemyData);

        if (!isOnWorkshop)
        {
            UpdateElementProperty(_globalEnemyData);

            ChangeSpriteSkin(_globalEnemyData);

            if (_gameplayMapManager != null)
            {
                if (movementType == MinionMovementType.moveForward)
                {
                    _base_hp = (int)(hp = _gameplayMapManager.CurrentWorld.minionhp[_gameplayMapManager.CurrentZone]);
                }
                else if (movementType == MinionMovementType.moveStatic)
                {
                    _base_hp = (int)(hp = _gameplayMapManager.CurrentWorld.minionstatichp[_gameplayMapManager.CurrentZone]);
                }
                else if (movementType == MinionMovementType.MoveBackwards)
                {
                    _base_hp = (int)(hp = _gameplayMapManager.CurrentWorld.minionbackhp[_gameplayMapManager.CurrentZone]);
                }

                InitailizeStrongEnemy();
                hp = _base_hp;
            }
        }

        // One poison effect is taken from the pool per Init, placed one unit above the enemy;
        // GetPoisonHit shows it and Spawn and Despawn hide it.
        _poisonFX = PoolManager.SpawnObject(bossController.poisonParticle, new Vector3(CachedTransform.position.x, CachedTransform.position.y + 1, CachedTransform.position.z), Quaternion.identity).GetComponent<PoolObject>();

        if (isOnWorkshop)
        {
            if (movementType == MinionMovementType.moveStatic)
            {
                GetComponent<WorkshopObstacleMover>().speed = 0.75f;
            }
            else if (movementType == MinionMovementType.moveForward)
            {
                GetComponent<WorkshopObstacleMover>().speed = 1f;
            }
            else if (movementType == MinionMovementType.MoveBackwards)
            {
                 GetComponent<WorkshopObstacleMover>().speed = 2f;
            }
        }
    }

    protected SpriteRenderer _renderer
    {
        get
        {
            if (_Renderer == null)
            {
                _Renderer = gameObject.GetComponent<SpriteRenderer>();
            }

            return _Renderer;
        }

        set
        {
            _Renderer = value;
        }
    }

    private GamePlayMapManager _GameplayMapManager = null;
    protected GamePlayMapManager _gameplayMapManager
    {
        get
        {
            if (_GameplayMapManager == null)
            {
                _GameplayMapManager = GamePlayMapManager.instance;
            }

            return _GameplayMapManager;
        }
    }
    
    /// <summary>
    /// Picks the skin colour: world 1 is red, 0 green and 2 blue. Movement type is checked first,
    /// so a static or backward minion never gets the Stronger or Bomber skin. OtherColor picks one
    /// of the two other colours with Random.Range(0f, 100f) above 50. Any other world index gives
    /// None.
    /// </summary>
    protected EnemyColour CheckingEnemiesColour(WorldTheme _theme, EnemyData _enmData)
    {
        int currentWorld = PlayerData.GetCurrentWorld();
        if (currentWorld == 1)
        {
            if (movementType == MinionMovementType.moveStatic)
            {
                return EnemyColour.Red_Static;
            }
            else if (movementType == MinionMovementType.MoveBackwards)
            {
                return EnemyColour.Red_Backwards;
            }
            if (_enmData.enemyType.Equals(EnemyData.EnemyType.Stronger))
            {
                return EnemyColour.Red_Stronger;
            }
            else if (_enmData.enemyType.Equals(EnemyData.EnemyType.Bomber))
            {
                return EnemyColour.Red_Explode;
            }
            else if (_enmData.enemyType.Equals(EnemyData.EnemyType.OtherColor))
            {
                float i = UnityEngine.Random.Range(0f, 100f);
                if (i > 50f)
                {
                    return EnemyColour.Green;
                }
                else
                {
                    return EnemyColour.Blue;
                }
            }

            return EnemyColour.Red;
        }
        else if (currentWorld == 0)
        {
            if (movementType == MinionMovementType.moveStatic)
            {
                return EnemyColour.Green_Static;
            }
            else if (movementType == MinionMovementType.MoveBackwards)
            {
                return EnemyColour.Green_Backwards;
            }
            if (_enmData.enemyType.Equals(EnemyData.EnemyType.Stronger))
            {
                return EnemyColour.Green_Stronger;
            }
            else if (_enmData.enemyType.Equals(EnemyData.EnemyType.Bomber))
            {
                return EnemyColour.Green_Explode;
            }
            else if (_enmData.enemyType.Equals(EnemyData.EnemyType.OtherColor))
            {
                float i = UnityEngine.Random.Range(0f, 100f);
                if (i > 50f)
                {
                    return EnemyColour.Red;
                }
                else
                {
                    return EnemyColour.Blue;
                }
            }
            return EnemyColour.Green;
        }
        else if (currentWorld == 2)
        {
            if (movementType == MinionMovementType.moveStatic)
            {
                return EnemyColour.Blue_Static;
            }
            else if (movementType == MinionMovementType.MoveBackwards)
            {
                return EnemyColour.Blue_Backwards;
            }
            if (_enmData.enemyType.Equals(EnemyData.EnemyType.Stronger))
            {
                return EnemyColour.Blue_Stronger;
            }
            else if (_enmData.enemyType.Equals(EnemyData.EnemyType.Bomber))
            {
                return EnemyColour.Blue_Explode;
            }
            else if (_enmData.enemyType.Equals(EnemyData.EnemyType.OtherColor))
            {
                float i = UnityEngine.Random.Range(0f, 100f);
                if (i > 50f)
                {
                    return EnemyColour.Red;
                }
                else
                {
                    return EnemyColour.Green;
                }
            }
            return EnemyColour.Blue;
        }
        return EnemyColour.None;
    }

    public Animator animator;
    public Animator offsetAnimator;
    public GameObject meshRenderedGO;
    public bool is3Dmodel;
    public Transform barrelMesh;
    public Transform clubMesh;
    public Transform shieldMesh;
    public Transform axeMesh;
    public Transform axe2Mesh;
    public Transform staffMesh;
    public Renderer characterRenderer;
    public Renderer barrelRenderer;
    public bool isOnWorkshop;
    public GameObject HudTextPrefab;
    public HUDText hudText;
    private Vector3 cacheRotation;
    private Vector3 cacheScale;
    public Transform meshModelTransform;
    public GameObject HpBarGO;
    public ProgressBar progressBarHP;
    public bool isMovingUp;
    public Transform shadowProjector;

    /// <summary>
    /// Outside the workshop it sets enemyType from the data, derives the bomb, static and backward
    /// flags from the colour, shows the matching weapon meshes and applies the colour's texture. In
    /// the workshop only the movement type drives the animator and meshes.
    /// </summary>
    public void ChangeSpriteSkin(EnemyData enemyData)
    {
        if (!isOnWorkshop)
        {
            enemyType = enemyData.enemyType;
            EnemyColour enemyColour = CheckingEnemiesColour(enemyData.WorldTheme, enemyData);
            bool isBomb = (enemyColour == EnemyColour.Green_Explode || enemyColour == EnemyColour.Red_Explode || enemyColour == EnemyColour.Blue_Explode);
            bool isStatic = (enemyColour == EnemyColour.Green_Static || enemyColour == EnemyColour.Red_Static || enemyColour == EnemyColour.Blue_Static);
            bool isBackwards = (enemyColour == EnemyColour.Green_Backwards || enemyColour == EnemyColour.Red_Backwards || enemyColour == EnemyColour.Blue_Backwards);
            animator.SetBool("IsBomb", isBomb);
            animator.SetBool("IsStatic", isStatic);
            // -1000 resets the LastHit parameter that SpecialLastHit sets to an attacker index.
            animator.SetInteger("LastHit", -1000);
            animator.SetBool("IsBackwardsRun", isBackwards);
            animator.SetBool("IsBackwardsJump",false);
            clubMesh.gameObject.SetActive(isStatic);
            shieldMesh.gameObject.SetActive(isStatic);
            barrelMesh.gameObject.SetActive(isBomb);
            axe2Mesh.gameObject.SetActive(isBackwards);
            axeMesh.gameObject.SetActive(isBackwards);
            // Plain minions show the staff when Random.Range(0, 100) is above 50, which is 49 of
            // its 100 values; only Despawn hides the staff again.
            if (!isBomb && !isStatic && !isBackwards && UnityEngine.Random.Range(0, 100) > 50)
            {
                staffMesh.gameObject.SetActive(true);
            }
            characterRenderer.material.mainTexture = cacheSpriteAnim.textures[(int)enemyColour];
            gameObject.GetComponent<BoxCollider>().size = _ColliderSizeVector3;

            // Applies the Stronger factor to the current _base_hp; Init may replace that value
            // afterwards.
            InitailizeStrongEnemy();
        }
        else
        {
            bool isStatic = movementType == MinionMovementType.moveStatic;
            bool isBackwards = movementType == MinionMovementType.MoveBackwards;
            animator.SetBool("IsStatic", isStatic);
            animator.SetInteger("LastHit", -1000);
            animator.SetBool("IsBackwardsRun", isBackwards);
            animator.SetBool("IsBackwardsJump", false);
            clubMesh.gameObject.SetActive(isStatic);
            shieldMesh.gameObject.SetActive(isStatic);
            axe2Mesh.gameObject.SetActive(isBackwards);
            axeMesh.gameObject.SetActive(isBackwards);
        }
    }

    protected virtual void Update()
    {
        // Movement runs only while the character is on screen and not paused, stopped or in the
        // workshop.
        if (characterRenderer.isVisible)
        {
            if (!GamePlayMapManager.GAME_PAUSED && !stopMoving && !isOnWorkshop)
            {
                if (PowerUpManager.instance.isFeverMode || GamePlayMapManager.IS_IN_BOOST_MODE)
                {
                    // Fever and boost force normal forward speed, overriding a reverse or static
                    // speed.
                    moveSpeed = 0.85f;
                }
                // Distance per frame is speed_multipler times moveSpeed times frame time, for
                // example 0.7 × 0.85 × 0.02 s ≈ 0.012 units.
                CachedTransform.Translate(Vector3.down * (speed_multipler * (moveSpeed * Time.smoothDeltaTime)));
                if (isMovingUp)
                {
                    // While reversing, the scale grows by 0.01 on each axis every moved frame.
                    transform.localScale = new Vector3(transform.localScale.x + 0.01f, transform.localScale.y + 0.01f, transform.localScale.z + 0.01f);
                }
            }
        }
    }
    
    protected Collider _cachedCollider;
    
    /// <summary>
    /// Passing true runs both animators and false pauses them.
    /// </summary>
    public void Freeze(bool isEnable)
    {
        animator.enabled = isEnable;
        offsetAnimator.enabled = isEnable;
    }

    /// <summary>
    /// Sets HP from the boss-minion table for the current zone; the Stronger factor is not applied
    /// here.
    /// </summary>
    public void ReSkinForSummon()
    {
        if (_gameplayMapManager != null)
        {

            _base_hp = (int)(hp = _gameplayMapManager.CurrentWorld.bossminionhp[_gameplayMapManager.CurrentZone]);
        }
    }

    /// <summary>
    /// Resets a pooled enemy to a fresh state. hp is set from the old _base_hp here and replaced by
    /// Init. stopMoving is left true, so Update does not move the enemy until it is cleared.
    /// </summary>
    public void Spawn()
    {
        hp = _base_hp;
        enabled = true;
        stopMoving = true;

        isReadyToHit = false;

        speed_multipler = 1;
        barrelRenderer.material.color = Color.white;
        characterRenderer.material.color = Color.white;

        CachedTransform.localScale = _cacheSpriteTransform.localScale;
        CachedTransform.localPosition = basePosition;

        isActive = true;

        animator.enabled = true;
        offsetAnimator.enabled = true;
        shadowProjector.gameObject.SetActive(true);

        _cachedCollider.enabled = true;

        characterRenderer.enabled = true;

        if (_poisonFX != null)
        {
            _poisonFX.Hide();
        }

        _hpBar.UpdateBar(1f);
        _hpBar.Show();

        // The HUD text object is created once under HUDRoot and follows this transform; later
        // spawns only enable it again.
        if (hudText == null)
        {
            GameObject hud = NGUITools.AddChild(HUDRoot.go, HudTextPrefab);
            hudText = hud.GetComponentInChildren<HUDText>();
            hud.GetComponent<UIFollowTarget>().target = transform;
        }
        else
        {
            hudText.enabled = true;
        }

        if (!isOnWorkshop)
        {
            // Snapshot of the current zone's theme and type percentages; Init and ChangeSpriteSkin
            // read it to pick skin, type and element.
            _globalEnemyData = new EnemyData(GamePlayMapManager.instance.CurrentWorld.theme[GamePlayMapManager.instance.CurrentZone],
                                           GamePlayMapManager.instance.CurrentWorld.normalpercentage[GamePlayMapManager.instance.CurrentZone],
                                           GamePlayMapManager.instance.CurrentWorld.strongpercentage[GamePlayMapManager.instance.CurrentZone],
                                           GamePlayMapManager.instance.CurrentWorld.bombpercentage[GamePlayMapManager.instance.CurrentZone],
                                           GamePlayMapManager.instance.CurrentWorld.elementalpercentage[GamePlayMapManager.instance.CurrentZone],
                                           true);

            if (AnimatorFreezer.controller != null)
            {
                // Registering here lets AnimatorFreezer reach this enemy; Despawn removes it
                // again.
                AnimatorFreezer.controller.freezeAbleObject.Add(gameObject);
            }
        }
        else
        {
            // Workshop enemies use unit scale, replacing the shared sprite scale copied above.
            transform.localScale = Vector3.one;
        }

        offsetAnimator.SetBool("Idle", true);
        meshRenderedGO.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Maps the zone theme to an element: forest themes are Earth, tundra and cave Water, desert
    /// and lava Fire, temple Wind, and any other theme None.
    /// </summary>
    void UpdateElementProperty(EnemyData enemyData)
    {
        Element enemyElement = Element.None;
        if (enemyData.WorldTheme == WorldTheme.FOREST || enemyData.WorldTheme == WorldTheme.FORESTNIGHT)
        {
            enemyElement = Element.Earth;
        }
        else if (enemyData.WorldTheme == WorldTheme.TUNDRA || enemyData.WorldTheme == WorldTheme.TUNDRANIGHT || enemyData.WorldTheme == WorldTheme.CAVE)
        {
            enemyElement = Element.Water;
        }
        else if (enemyData.WorldTheme == WorldTheme.DESERT || enemyData.WorldTheme == WorldTheme.DESERTNIGHT || enemyData.WorldTheme == WorldTheme.LAVA)
        {
            enemyElement = Element.Fire;
        }
        else if (enemyData.WorldTheme == WorldTheme.TEMPLE)
        {
            enemyElement = Element.Wind;
        }

        ChangeElement(enemyElement);
    }

    public void Disable()
    {
        Despawn();
    }

    /// <summary>
    /// Makes the enemy inert for the pool: it hides visuals and meshes, turns off the collider and
    /// animators, and sets enabled false so Update stops. Of the named coroutines, only poison is
    /// stopped here.
    /// </summary>
    public void Despawn()
    {
        isMovingUp = false;
        moveSpeed = 0;
        StopCoroutine("HpReductionDelay");

        if (_hpBar != null)
        {
            _hpBar.Hide();
        }

        isActive = false;

        characterRenderer.enabled = false;
        collider.enabled = false;

        barrelMesh.gameObject.SetActive(false);
        axeMesh.gameObject.SetActive(false);
        axe2Mesh.gameObject.SetActive(false);
        shieldMesh.gameObject.SetActive(false);
        clubMesh.gameObject.SetActive(false);
        shadowProjector.gameObject.SetActive(false);
        staffMesh.gameObject.SetActive(false);

        if (_poisonFX != null)
        {
            _poisonFX.Hide();
        }

        animator.enabled = false;
        offsetAnimator.enabled = false;

        if (AnimatorFreezer.controller != null)
        {
            AnimatorFreezer.controller.freezeAbleObject.Remove(gameObject);
        }

        enabled = false;
    }

    /// <summary>
    /// Tints the enemy cyan and restarts the slow. StopPendingCoroutine also stops a running poison
    /// and a pending reverse, so a new slow cancels them.
    /// </summary>
    public void SlowDown(SlowData slowData)
    {
        characterRenderer.material.color = Color.cyan;
        barrelRenderer.material.color = Color.cyan;

        StopPendingCoroutine();

        StartCoroutine("DisableSlow", slowData);
    }

    IEnumerator DisableSlow(SlowData slowData)
    {
        // Slow percentage becomes a movement factor, for example 30 gives 0.7, until the duration
        // ends.
        speed_multipler = 1f - slowData.slowPercentage / 100f;
        yield return new WaitForSeconds(slowData.slowDuration);
        speed_multipler = 1;
        characterRenderer.material.color = Color.white;
        barrelRenderer.material.color = Color.white;
    }

    /// <summary>
    /// Shows the poison effect at the enemy's origin as a child so it moves with it, then restarts
    /// the damage-over-time. Like SlowDown, this cancels any slow and reverse in progress.
    /// </summary>
    public void GetPoisonHit(PoisonData poisonData)
    {
        characterRenderer.material.color = lightGreen;
        barrelRenderer.material.color = lightGreen;
        _poisonFX.Show();
        _poisonFX.CachedTransform.parent = CachedTransform;
        _poisonFX.CachedTransform.localPosition = Vector3.zero;

        StopPendingCoroutine();

        StartCoroutine("HpReductionDelay", poisonData);
    }

    /// <summary>
    /// Deals damagePercentage of _base_hp over hpReductionTime seconds. timer runs from 0 to 1, and
    /// each frame deals only the growth since the last frame so the parts add up to the total. For
    /// example, 20 percent of 100 HP over 2 s, with a 0.1 s frame, gives timer 0.05 and 1 damage
    /// that frame. While paused the timer holds but the loop keeps waiting. Poison passes
    /// Element.None and Debuff.Poison, so it is not scaled by element and shows no floating number.
    /// </summary>
    protected IEnumerator HpReductionDelay(PoisonData poisonData)
    {
        float timer = 0f;
        float overallDamage = (poisonData.damagePercentage / 100f) * _base_hp;
        float lastestDamage = 0f;

        Log("Before deals damage: " + hp);
        Log("poisonData.bossDamagePercentage: " + poisonData.damagePercentage);

        while (timer < 1f)
        {
            if (!GamePlayMapManager.GAME_PAUSED)
            {
                timer += Time.deltaTime / poisonData.hpReductionTime;
                // Clamping makes the last step deal exactly the remainder, so the total never goes
                // past overallDamage.
                timer = timer > 1f ? 1f : timer;
                GetHit(((overallDamage * timer) - lastestDamage), Element.None, Debuff.Poison);
                lastestDamage = overallDamage * timer;
            }

            // Stops once the enemy dies, so the clean-up below then runs.
            if (hp <= 0f)
            {
                break;
            }

            yield return new WaitForEndOfFrame();
        }

        Log("After deals damage: " + hp);
        _poisonFX.Hide();
        characterRenderer.material.color = Color.white;
        barrelRenderer.material.color = Color.white;
    }

    /// <summary>
    /// Sets movement back to normal and stops all three named coroutines, so only one timed effect
    /// runs at a time.
    /// </summary>
    private void StopPendingCoroutine()
    {
        speed_multipler = 1;
        StopCoroutine("DisableSlow");
        StopCoroutine("HpReductionDelay");
        StopCoroutine("ReverseMinion");
    }

    /// <summary>
    /// Elements form the loop Fire beats Wind, Wind beats Earth, Earth beats Water, Water beats
    /// Fire. A winning attacker deals 1.5× and a losing one 0.5×; for example 10 Water damage on a
    /// Fire enemy becomes 15 and 10 Fire damage on a Water enemy becomes 5. If either element is
    /// None the damage is returned unchanged and unrounded, otherwise it is rounded, so a neutral
    /// pair turns 10.4 into 10.
    /// </summary>
    protected float GetDamageEffectedByElement(float _dmg, Element _attackerElement, Element _defenderElement)
    {
        if (_defenderElement == Element.None || _attackerElement == Element.None)
        {
            return _dmg;
        }

        switch (_attackerElement)
        {
            case Element.Fire:
                {
                    if (_defenderElement == Element.Wind)
                    {
                        _dmg = _dmg * ELEMENTAL_ADVANTAGE_PERCENT;
                    }
                    else if (_defenderElement == Element.Water)
                    {
                        _dmg = _dmg * ELEMENTAL_DISADVANTAGE_PERCENT;
                    }
                }
                break;
            case Element.Water:
                {
                    if (_defenderElement == Element.Fire)
                    {
                        _dmg = _dmg * ELEMENTAL_ADVANTAGE_PERCENT;
                    }
                    else if (_defenderElement == Element.Earth)
                    {
                        _dmg = _dmg * ELEMENTAL_DISADVANTAGE_PERCENT;
                    }
                }
                break;
            case Element.Earth:
                {
                    if (_defenderElement == Element.Water)
                    {
                        _dmg = _dmg * ELEMENTAL_ADVANTAGE_PERCENT;
                    }
                    else if (_defenderElement == Element.Wind)
                    {
                        _dmg = _dmg * ELEMENTAL_DISADVANTAGE_PERCENT;
                    }
                }
                break;
            case Element.Wind:
                {
                    if (_defenderElement == Element.Earth)
                    {
                        _dmg = _dmg * ELEMENTAL_ADVANTAGE_PERCENT;
                    }
                    else if (_defenderElement == Element.Fire)
                    {
                        _dmg = _dmg * ELEMENTAL_DISADVANTAGE_PERCENT;
                    }
                }
                break;
        }
        return Mathf.RoundToInt(_dmg);
    }

    public void GetHit(float damage)
    {
        GetHit(damage, Element.None, Debuff.None, AttackerType.None);
    }

    public void GetHit(float damage, Element incomingElement)
    {
        GetHit(damage, incomingElement, Debuff.None, AttackerType.None);
    }

    public void GetHit(float damage, Element incomingElement, AttackerType bulletType)
    {
        GetHit(damage, incomingElement, Debuff.None, bulletType);
    }

    public void GetHit(float damage, Element incomingElement, Debuff debuff)
    {
        GetHit(damage, incomingElement, debuff, AttackerType.None);
    }

    /// <summary>
    /// The main damage path that every overload reaches. It shows the raw number, scales it by
    /// element, lowers hp and the bar, and on the first drop to zero or below runs the whole death
    /// sequence once.
    /// </summary>
    public void GetHit(float damage, Element incomingElement, Debuff debuff, AttackerType bulletType)
    {
        // The floating number shows the unscaled damage and appears even when the hit is ignored
        // below; poison ticks and hits of 1000 or more, such as the chain blast, are left out.
        if (debuff != Debuff.Poison && damage < 1000f)
        {
            hudText.Add(Mathf.RoundToInt(damage).ToString(), Color.white, 0f);
        }

        if (!isReadyToHit)
        {
            return;
        }

        damage = GetDamageEffectedByElement(damage, incomingElement, element);

        // hp is forced to 0 on death, so this stops later hits, including a dying Bomber's own
        // blast, from running the death sequence twice.
        if (hp == 0)
        {
            return;
        }

        hp -= damage;

        // Equals hp / _base_hp, for example 30 of 120 gives 0.25; overkill is clamped to 0.
        float tmpProgressBarValue = (hp * 100 / _base_hp) / 100;

        if (tmpProgressBarValue < 0)
        {
            tmpProgressBarValue = 0;
        }

        _hpBar.UpdateBar(tmpProgressBarValue);

        if (hp <= 0)
        {
            // About an 8 percent chance, since Range(0, 100) below 8 covers 0 to 7, and only for a
            // known attacker outside boost mode; it picks the animated death in SpecialLastHit.
            bool isExtraKill = (UnityEngine.Random.Range(0, 100) < 8 && !bulletType.Equals(AttackerType.None) && !GamePlayMapManager.IS_IN_BOOST_MODE) ? true : false;

            hp = 0;
            StopCoroutine("HpReductionDelay");
            StopCoroutine("DisableSlow");
            // Score is a tenth of base HP rounded up, for example 95 gives 10 and 150 gives 15.
            GamePlayPlayerData.instance.AddScore(GamePlayPlayerData.scoreType.minions, (int)Mathf.Ceil(_base_hp * 0.1f));

            if (!isExtraKill)
            {
                GameObject smoke = PoolManager.SpawnObject(DESTROY_FX, CachedTransform.position, CachedTransform.rotation);

                if (!GamePlayMapManager.IS_IN_BOOST_MODE)
                {
                    // Outside boost mode the smoke is parented to the enemy's parent; in boost it
                    // goes under the PoolManager's parent and the boost sound restarts.
                    smoke.transform.parent = gameObject.transform.parent;
                }
                else
                {
                    smoke.transform.parent = PoolManager.transform.parent;
                    MasterAudio.StopAllOfSound(PARAM_GIANT_BOMB_WHEN_BOOTSMODE_FX);
                    MasterAudio.PlaySound(PARAM_GIANT_BOMB_WHEN_BOOTSMODE_FX, 1);
                }
            }

            // Only a Bomber killed by normal damage explodes; its blast deals INSTANT_DAMAGE, so
            // neighbouring Bombers it kills do not explode in turn.
            if (enemyType.Equals(EnemyData.EnemyType.Bomber) && damage < INSTANT_DAMAGE)
            {
                CheckNearbyEnemyByDistance();

                if (SettingPopup.isVibrationEnable)
                {
                    Handheld.Vibrate();
                }

                GameObject explode = PoolManager.SpawnObject(EXPLODE_FX, CachedTransform.position, CachedTransform.rotation);
                explode.transform.parent = gameObject.transform.parent;

                if (!GamePlayMapManager.IS_IN_BOOST_MODE)
                {
                    MasterAudio.PlaySound(PARAM_GIANT_BOMB_FX, 1);
                }
            }

            // Drops appear at the health bar's x, one unit below the enemy, at a fixed z of 5.2.
            Vector3 coinSpawningPosition = new Vector3(_hpBar.transform.position.x, CachedTransform.position.y - 1f, 5.2f);
            GameObject tmpCoin;

            // A fever item needs the world's chance roll, no boost or fever, a normal-damage kill,
            // and at least 10 units left in the zone after current distance plus fever length.
            // Otherwise a second, separate roll gives a large coin 5 percent of the time and a
            // normal coin the rest.
            if (UnityEngine.Random.Range(0, 100) < PowerUpData.GetFeverModeData(PlayerData.GetCurrentWorld()).spawnChance &&
                !GamePlayMapManager.IS_IN_BOOST_MODE && !PowerUpManager.instance.isFeverMode && damage < INSTANT_DAMAGE &&
                _GameplayMapManager.currentDistance + PowerUpManager.instance.currentFeverLength + 10f < _GameplayMapManager.CurrentWorld.length[_gameplayMapManager.CurrentZone])
            {
                tmpCoin = PoolManager.SpawnObject(feverModeItem, coinSpawningPosition, CachedTransform.rotation);
                tmpCoin.transform.parent = null;
            }
            else if (UnityEngine.Random.Range(0, 100) < 5)
            {
                tmpCoin = PoolManager.SpawnObject(coin, coinSpawningPosition, CachedTransform.rotation);
                tmpCoin.transform.GetComponentInChildren<Animator>().enabled = true;
                tmpCoin.transform.parent = null;
                tmpCoin.GetComponent<Coin>().ToggleCoinSize(true);
            }
            else
            {
                tmpCoin = PoolManager.SpawnObject(coin, coinSpawningPosition, CachedTransform.rotation);
                tmpCoin.transform.GetComponentInChildren<Animator>().enabled = true;
                tmpCoin.transform.parent = null;
                tmpCoin.GetComponent<Coin>().ToggleCoinSize(false);
            }

            // An extra kill leaves the enemy in place for its last-hit animation; SpecialLastHit
            // returns it to the pool later.
            if (isExtraKill)
            {
                SpecialLastHit(bulletType);
            }
            else
            {
                PoolManager.DespawnObject(this);
            }

            GamePlayPlayerData.instance.numberEnemiesKilled++;
            ComboFx.instance.UpdateCombo();
        }
    }

    public virtual void GetHit(DamageData damageData)
    {
        GetHit(damageData.damage, damageData.element, damageData.debuff, AttackerType.None);
    }
    
    /// <summary>
    /// Plays the last-hit animation and effect for the attacker, disables the collider and hides
    /// the bar at once, then after DespawnDelay spawns any delayed effect and ghost smoke and
    /// returns the enemy to the pool. AttackerType values from Rock upward index
    /// _lasthitCompanionData directly; lower values use the absolute value minus one into
    /// _lasthitHeroData, so both arrays must cover those indexes.
    /// </summary>
    private void SpecialLastHit(AttackerType bulleType)
    {
        LastHitData tmpLastHitData;
        offsetAnimator.SetBool("Idle", false);
        if (bulleType >= AttackerType.Rock)
        {
            int _indexNumber = (int)bulleType;
            tmpLastHitData = _lasthitCompanionData[_indexNumber];
            if (bulleType.Equals(AttackerType.Wind))
            {
                // Wind feeds a random 0 to 99 into the offset animator, which can choose among its
                // Wind animations.
                offsetAnimator.SetInteger("Random", UnityEngine.Random.Range(0, 100));
            }
            animator.SetInteger("LastHit", _indexNumber);
            offsetAnimator.SetTrigger("LastHit" + _indexNumber);
        }
        else
        {
            tmpLastHitData = _lasthitHeroData[Mathf.Abs((int)bulleType) - 1];
            animator.SetInteger("LastHit", Mathf.Abs((int)bulleType));
            offsetAnimator.SetTrigger("LastHit" + Mathf.Abs((int)bulleType));
        }

        PlaySoundOnLastHit(bulleType);

        collider.enabled = false;

        _hpBar.Hide();

        if (tmpLastHitData.IsEffectImmediate && tmpLastHitData.lastEffect != null)
        {
            GameObject _instance = PoolManager.SpawnObject(tmpLastHitData.lastEffect, CachedTransform.position + tmpLastHitData.offset, CachedTransform.rotation);

            if (bulleType.Equals(AttackerType.Ice))
            {
                // An Ice last hit stops Update from moving the enemy during the delay.
                stopMoving = true;
            }

            if (tmpLastHitData.IsEffectFollowingPlayer)
            {
                _instance.transform.parent = gameObject.transform.parent;
            }
            else
            {
                _instance.transform.parent = null;
            }

            if (bulleType.Equals(AttackerType.Wind))
            {
                shadowProjector.gameObject.SetActive(false);
            }
        }

        // The lambda keeps the last-hit data and attacker type, and runs once after DespawnDelay
        // seconds.
        TimerAlarm.LazyTimer(tmpLastHitData.DespawnDelay, () =>
        {
            if (!tmpLastHitData.IsEffectImmediate)
            {
                if (tmpLastHitData.lastEffect != null)
                {
                    GameObject _instance = PoolManager.SpawnObject(tmpLastHitData.lastEffect, CachedTransform.position + tmpLastHitData.offset, CachedTransform.rotation);

                    if (tmpLastHitData.IsEffectFollowingPlayer)
                    {
                        _instance.transform.parent = gameObject.transform.parent;
                    }
                    else
                    {
                        // Delayed effects that don't follow go under the PoolManager's parent,
                        // while immediate ones in the same case get no parent.
                        _instance.transform.parent = PoolManager.transform.parent;
                    }

                    if (bulleType.Equals(AttackerType.Wind))
                    {
                        shadowProjector.gameObject.SetActive(false);
                    }
                }
            }

            if (tmpLastHitData.isSpawnGhostEffect)
            {
                GameObject smoke;

                // Poison smoke starts at the enemy's origin; other attackers' smoke starts where
                // the model is, which the animation may have moved.
                if (bulleType == AttackerType.Poison)
                {
                    smoke = PoolManager.SpawnObject(DESTROY_FX, CachedTransform.position, CachedTransform.rotation);
                }
                else
                {
                    smoke = PoolManager.SpawnObject(DESTROY_FX, meshRenderedGO.transform.position, CachedTransform.rotation);
                }

                if (!GamePlayMapManager.IS_IN_BOOST_MODE)
                {
                    smoke.transform.parent = gameObject.transform.parent;
                }
                else
                {
                    smoke.transform.parent = PoolManager.transform.parent;
                    MasterAudio.StopAllOfSound(PARAM_GIANT_BOMB_WHEN_BOOTSMODE_FX);
                    MasterAudio.PlaySound(PARAM_GIANT_BOMB_WHEN_BOOTSMODE_FX, 1);
                }
            }

            PoolManager.DespawnObject(this);
        }, false);
    }

    /// <summary>
    /// Plays Sound for the last Hit VO
    /// </summary>
    public void PlaySoundOnLastHit(AttackerType bulletType)
    {
        // Each elemental attacker type has its own last-hit sound; other types play nothing.
        if (bulletType == AttackerType.Fire)
        {
            MasterAudio.PlaySound("SFX-Fire Last Hit-02", 1);
        }
        else if (bulletType == AttackerType.Ice)
        {
            MasterAudio.PlaySound("SFX-Ice Last Hit-01", 1);
        }
        else if (bulletType == AttackerType.Lightning)
        {
            MasterAudio.PlaySound("SFX-Lightning Last Hit-02", 1);
        }
        else if (bulletType == AttackerType.Poison)
        {
            MasterAudio.PlaySound("SFX-Poison Last Hit-02", 1);
        }
        else if (bulletType == AttackerType.Rock)
        {
            MasterAudio.PlaySound("SFX-Rock Last Hit-01", 1);
        }
        else if (bulletType == AttackerType.Water)
        {
            MasterAudio.PlaySound("SFX-Water Last Hit-01", 1);
        }
        else if (bulletType == AttackerType.Wind)
        {
            MasterAudio.PlaySound("SFX-Wind Last Hit-03", 1);
        }
    }

    /// <summary>
    /// Awards the same score as a kill: a tenth of base HP rounded up.
    /// </summary>
    public void AddExtraScore()
    {
        GamePlayPlayerData.instance.AddScore(GamePlayPlayerData.scoreType.minions, (int)Mathf.Ceil(_base_hp * 0.1f));
    }

    /// <summary>
    /// Sends INSTANT_DAMAGE to every Enemy whose collider is within EXPLODE_DISTANCE; enemies not
    /// yet ready to hit ignore it.
    /// </summary>
    public void CheckNearbyEnemyByDistance()
    {
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, EXPLODE_DISTANCE);
        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (hitColliders[i].gameObject.GetComponent<Enemy>())
            {
                hitColliders[i].gameObject.GetComponent<Enemy>().GetHit(new DamageData(INSTANT_DAMAGE, Element.None, Debuff.None));
            }
        }
    }

    /// <summary>
    /// Diagonal of a square with side _range, that is _range times the square root of 2, for
    /// example 3 gives about 4.24.
    /// </summary>
    protected float GetDiagonalDistance(float _range)
    {
        float _distance = Mathf.Sqrt((Mathf.Pow(_range, 2)) * 2);
        return _distance;
    }

    /// <summary>
    /// The pool's Hide and Show map to Despawn and Spawn, so all pool reset logic is in those two
    /// methods.
    /// </summary>
    public override void Hide()
    {
        Despawn();
    }

    public override void Show()
    {
        Spawn();
    }
}
