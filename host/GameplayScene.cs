/*
 * Builds the GamePlay scene in code: Obj makes each object with its components by name, and the
 * fields are then filled with the prefabs and lists that GameplayPrefabs.RegisterAll registered
 * (Pool, Companions, the named pool entries). BuildGameplay creates four roots in turn: the charm
 * icons, the managers' root, the player pivot with everything that moves with the run, and the UI
 * root. It then passes them to Activate in a fixed order. Boss places the boss under the pivot and
 * builds its five behaviours. Each behaviour is a SequenceController whose sequences are ordered
 * BossAction components, made by the helpers Behaviour, Seq, Step, Action, Idle and Walk.
 */
using System.Collections.Generic;
using SequenceSystem;
using UnityEngine;
using static Host.SceneBuilder;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The GamePlay scene: the run's managers, the player pivot (camera, hero, team slots, the
        /// triggers that run ahead of the player), the boss with its behaviours, and the HUD
        /// and popups shown over the run. The world is a vertical scroller: the pivot runs up +y.
        /// </summary>
        private static void BuildGameplay()
        {
            // The charm icons wake first (roots wake in the order they were made): the power-up manager reads them in its Awake.
            GameObject charmIcons = Obj("BoostIcon", null, "Nut_BoostIcon");
            // One object carries all the run managers, so each later root.GetComponent<T>() call
            // finds them on the same object.
            GameObject root = Obj("GamePlay", null, "GamePlayMapManager", "BaseGameplayEvents", "GamePlayPlayerData", "GameplaySoundController",
                "GamePlayFxManager", "FireballManager", "GamePlayEnviromentMenager", "ComboFx", "AnimatorFreezer", "AssetGPULoader",
                "CompanionManager", "PowerUpManager", "Animation");
            GameObject patterns = Obj("PatternManager", root.transform, "PatternManager", "BitmapPatternLoader");
            GameObject pool = Obj("PoolManager", root.transform, "PoolManager");
            // The array keeps GameplayPrefabs.Pool's order, and Pooled set each PoolIndex to its
            // place in that list, so entry i of spawnAbleContents has PoolIndex i.
            pool.GetComponent<PoolManager>().spawnAbleContents = GameplayPrefabs.Pool.ToArray();
            PatternManager pm = patterns.GetComponent<PatternManager>();
            // The pattern manager gets the same PoolObjects that sit in the pool list, not copies
            // of them.
            pm.enemyPrefab = GameplayPrefabs.Enemy;
            pm.coinPrefab = GameplayPrefabs.Coin;
            pm.companionPrefab = GameplayPrefabs.Warrior;
            pm.obstaclePrefab = GameplayPrefabs.Obstacle;
            pm.pickupClonePrefab = GameplayPrefabs.Clone;

            // The player pivot: camera, hero, both team rows and the triggers ahead of the player.
            GameObject pivot = Obj("PlayerPivot", null, "Camera");
            Obj("fx_fade", Obj("Fx", pivot.transform).transform, "Animator");
            // The player sits at the pivot's origin, so every y offset given to the zones and
            // boxes below is a distance from the player.
            GameObject player = Obj("Player", pivot.transform, "PlayerController", "BoxCollider", "Rigidbody", "RamaSelector");
            player.GetComponent<BoxCollider>().isTrigger = true;
            // The hero's trigger is 0.6 wide, smaller than the 0.8 boxes that Box gave the
            // enemies, coins and pickups.
            player.GetComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 10f);
            player.transform.localPosition = new Vector3(0f, 0f, 0f);
            // An empty child that RamaSelector receives as its mainCharacter holder.
            player.GetComponent<RamaSelector>().mainCharacter = Obj("mainCharacter", player.transform);
            CompanionManager team = root.GetComponent<CompanionManager>();
            // The order is that of the kinds list in RegisterAll: Stone, Poison, Bomb, Shaman,
            // Ice, Healer, Lightning, Wind, Fire, Water.
            team.companionPrefabs = GameplayPrefabs.Companions.ToArray();
            team.backParent = Obj("back", pivot.transform).transform;
            team.frontParent = Obj("front", pivot.transform).transform;
            // Slots with its default count of 5 and a 0.8 step puts the slots at x = -1.6, -0.8,
            // 0, 0.8, 1.6; the back row is at y -1.2 and the front row at -0.6, both behind the
            // player.
            team.backSlots = Slots(team.backParent, -1.2f);
            team.frontSlots = Slots(team.frontParent, -0.6f);
            // The bullets' bounds: the warriors' bullets leave 11 ahead, the boss's behind the team rows.
            foreach (float y in new[] { 11f, -4f })
            {
                // Both boxes are 20 wide and 1 deep and share the tag "BulletBox"; they differ
                // only in y.
                GameObject bulletBox = Obj("BulletBox", pivot.transform, "BoxCollider");
                bulletBox.tag = "BulletBox";
                bulletBox.transform.localPosition = new Vector3(0f, y, 0f);
                bulletBox.GetComponent<BoxCollider>().size = new Vector3(20f, 1f, 10f);
            }
            // The bombs' dead line, where the warriors' bullets end: a bomb that met nothing explodes there.
            Zone(pivot, "DeadLineBulletBomb", "BoxCollider", 11f);
            // The zone where minions wake and start to move: from the player to 7.5 ahead, so those that appear nearer wake too.
            Zone(pivot, "MinionActivator", "MinionActivator", 3.75f, 7.5f);
            // The other zones that run with the player: backward minions turn 4 ahead and are lost 9 ahead; what
            // appears (10 ahead) wakes, and what the player passed (3 behind) goes back to the pool.
            Zone(pivot, "MinionChangeDirection", "MinionChangeDirection", 4f);
            // Each of these zones is a 20-wide trigger made by Zone with a depth of 1, centred at
            // the given distance from the player.
            Zone(pivot, "BackwardsMinionDespawn", "BackwardsMinionDespawn", 9f);
            // Only the wake zone gets enable = true; the passed zone keeps the component's
            // default.
            Zone(pivot, "WakeZone", "AnimatorEvent", 10f).GetComponent<AnimatorEvent>().enable = true;
            Zone(pivot, "PassedZone", "AnimatorEvent", -3f);

            // Managers' references.
            GamePlayMapManager map = root.GetComponent<GamePlayMapManager>();
            // The team effect animation is the Animation component on the root itself.
            map.PlayerTeanFx_Animation = root.GetComponent<Animation>();
            map._playerObjectTransform = player.transform;
            map.tmpGround = GameplayPrefabs.Ground;
            // Empty containers under the root: ground tiles go under one, pooled bullets under the
            // other.
            map.groundParent = Obj("Ground", root.transform).transform;
            map.bulletPool = Obj("BulletPool", root.transform).transform;
            // Given an empty array rather than left null.
            map.PreInstantiate = new GameObject[0];
            PowerUpManager power = root.GetComponent<PowerUpManager>();
            power.btn_boost = Obj("btn_boost", root.transform);
            // Charm creates each button hidden and wires a click to the named PowerUpManager
            // method.
            power.btn_shieldCharm = Charm("btn_shieldCharm", root, "TurnOnEarth");
            power.btn_fireCharm = Charm("btn_fireCharm", root, "TurnOnFireCharm");
            // The earth shield round the hero (breaks minions and obstacles it meets) and the fire charm's flames: shown while the charm lasts.
            power.shieldFx = Obj("shieldFx", pivot.transform, "ShieldFx", "BoxCollider");
            power.shieldFx.GetComponent<BoxCollider>().isTrigger = true;
            // At 1.2 the shield's trigger is twice the hero's 0.6, so it meets minions and
            // obstacles before they reach the hero.
            power.shieldFx.GetComponent<BoxCollider>().size = new Vector3(1.2f, 1.2f, 10f);
            power.shieldFx.SetActive(false);
            power._fireCharm = Obj("fireCharm", pivot.transform, "Animator");
            power._fireCharm.SetActive(false);
            // The back row is listed before the front row.
            power.companiensSlots = new[] { team.backParent, team.frontParent };
            power.pivot = pivot.transform;
            GamePlayFxManager fx = root.GetComponent<GamePlayFxManager>();
            // One shared hit effect plays for coins, fever items and star-line items alike.
            fx.coinFx = GameplayPrefabs.HitFx;
            fx.feverItemFx = GameplayPrefabs.HitFx;
            fx.starLineItemFx = GameplayPrefabs.HitFx;
            fx.pickupTextFx = GameplayPrefabs.PickupText.GetComponent<pickupFx>();
            // The FireballManager and the boss both use the single Fireball pool entry, the one
            // RegisterAll also registered as Prefab/enemy.
            root.GetComponent<FireballManager>().fireballPrefab = GameplayPrefabs.Fireball;
            PlayerController hero = player.GetComponent<PlayerController>();
            hero.destroyObstacleFx = GameplayPrefabs.DestroyFx;
            hero.shieldBreakFx = GameplayPrefabs.ShieldBreakFx;
            GamePlayEnviromentMenager environment = root.GetComponent<GamePlayEnviromentMenager>();
            List<GamePlayEnviromentMenager.ThemeData> themes = new List<GamePlayEnviromentMenager.ThemeData>();
            // Builds one ThemeData for each WorldTheme value, each with an empty ground sprite
            // array.
            foreach (WorldTheme theme in System.Enum.GetValues(typeof(WorldTheme)))
            {
                themes.Add(new GamePlayEnviromentMenager.ThemeData { theme = theme, groundSprites = new Sprite[0] });
            }
            environment.themes = themes.ToArray();

            // The minion skins, one texture per Enemy.EnemyColour; its scale is the minions' scale.
            CacheSpriteAnimator skins = Obj("CacheSpriteAnimator", root.transform, "CacheSpriteAnimator").GetComponent<CacheSpriteAnimator>();
            // The array is sized by counting the EnemyColour values, so adding a colour adds a
            // slot; every slot starts as a blank 4×4 texture.
            skins.textures = new Texture[System.Enum.GetValues(typeof(Enemy.EnemyColour)).Length];
            for (int i = 0; i < skins.textures.Length; i++) skins.textures[i] = new Texture2D(4, 4);
            skins.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            StarLineManager starLine = Obj("StarLineManager", root.transform, "StarLineManager").GetComponent<StarLineManager>();
            // The cloud's transform and its Animator come from the same child object.
            starLine.middleCloud = Obj("middleCloud", starLine.transform, "SpriteRenderer", "Animator").transform;
            starLine.middleCloudAnimator = starLine.middleCloud.GetComponent<Animator>();
            GamePlayEventsUI events = Obj("GamePlayEventsUI", root.transform, "GamePlayEventsUI").GetComponent<GamePlayEventsUI>();
            // The meteor line effect is a MeshRenderer whose object also carries an Animation.
            events.meteorLineFx = Obj("meteorLineFx", events.transform, "MeshRenderer", "Animation").GetComponent<MeshRenderer>();
            // The picked-up warrior's icon: one per warrior type (by WarriorType value), shown with its level and stars.
            events.informationGroup = Obj("informationGroup", events.transform).transform;
            // The icons in the order ShowIcon/ShowPickupIcon index them (3 zone complete, 5 clone; the rest warriors).
            string[] icons = { "Bomb", "Ice", "Stone", "ZoneComplete", "Lightning", "Clone", "Poison", "Wind", "Fire", "Water" };
            events.Icons = new GameObject[icons.Length];
            // Each icon is created under informationGroup, stored at index i and hidden in the
            // same statement, so every icon starts inactive.
            for (int i = 0; i < icons.Length; i++) (events.Icons[i] = Obj("icon_" + icons[i], events.informationGroup)).SetActive(false);
            events._animation = Obj("_animation", events.transform, "Animation").GetComponent<Animation>();
            // The clip is added by name to the Animation's clip list, plays once and lasts one
            // second.
            events._animation.clips.Add(new AnimationClip { name = "IconShow", length = 1f, wrapMode = WrapMode.Once });
            // The spirit-orb slow motion plays the "test" clip.
            Animation slowMotion = Obj("EQEQAnimationManager", root.transform, "Animation", "EQEQAnimationManager").GetComponent<Animation>();
            // Like IconShow, "test" is a one-shot, one-second clip added to the Animation's list.
            slowMotion.clips.Add(new AnimationClip { name = "test", length = 1f, wrapMode = WrapMode.Once });
            // The boost and fever effects each hold one child named "fx" with a BoostFx and a
            // BoxCollider; both stay hidden until the run turns them on.
            power.boostFx = Obj("boostFx", root.transform);
            Obj("fx", power.boostFx.transform, "BoostFx", "BoxCollider");
            power.feverFx = Obj("feverFx", root.transform);
            Obj("fx", power.feverFx.transform, "BoostFx", "BoxCollider");
            power.boostFx.SetActive(false);
            power.feverFx.SetActive(false);
            // The hero uses the pivot's camera, so the view moves with the pivot and not with the
            // hero object.
            hero._camera = pivot.GetComponent<Camera>();
            hero._companionManager = team;
            hero.companionIconDetail = Obj("CompanionIconDetail", root.transform, "CompanionIconDetail").GetComponent<CompanionIconDetail>();
            // Four element sprites and three star transforms, each star a child of the detail
            // object.
            hero.companionIconDetail.element = new Sprite[4];
            hero.companionIconDetail.star = new Transform[3];
            for (int i = 0; i < 3; i++) hero.companionIconDetail.star[i] = Obj("star" + i, hero.companionIconDetail.transform).transform;
            // Wired here because the map manager is only fetched from the root after the pattern
            // manager was made.
            pm._gamePlayMapManager = map;
            RamaDyingParticle dying = Obj("RamaDyingParticle", root.transform, "RamaDyingParticle").GetComponent<RamaDyingParticle>();
            dying.particlePrefab = GameplayPrefabs.DyingFx;
            GameObject intro = Obj("IntroCutSceneManager", root.transform, "IntroCutSceneManager");
            GameObject content = Obj("content", intro.transform);
            // The intro's content sits 5 units below its manager, and the boss mesh is placed
            // inside that content.
            content.transform.localPosition = new Vector3(0f, -5f, 0f);
            intro.GetComponent<IntroCutSceneManager>().content = content.transform;
            intro.GetComponent<IntroCutSceneManager>().bossMesh = Obj("bossMesh", content.transform).transform;

            // Runs after the map manager is fetched, because Boss stores the BossController in
            // map.bossController.
            Boss(root, pivot, map);

            // HUD and popups.
            GameObject ui = Obj("UI Root", null, "UIRoot", "UIPanel", "GameplayHUDController");
            // The HUD contents are looked up by name when the HUD starts; until then the fields point at the prefabs.
            GameplayHUDController hud = ui.GetComponent<GameplayHUDController>();
            FeverModeSlider fever = Obj("FeverModeSlider", ui.transform, "FeverModeSlider").GetComponent<FeverModeSlider>();
            fever.gauge = Obj("gauge", fever.transform, "UISprite").transform;
            // Over the gauge's 0..1 range the scale stays at 1, X goes from 0 to 1 and Y stays at
            // 0.
            fever.scaleCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f));
            fever.positionXCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            fever.positionYCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 0f));
            hud.uiCamera = Obj("Camera", ui.transform, "Camera").GetComponent<Camera>();
            // Each HUD field gets the component from a prefab loaded from UI/Content, or null when
            // that prefab cannot be loaded.
            hud.coinsLabel = Content<CoinsLabelHUD>("CoinsLabel Content");
            hud.scoreLabel = Content<ScoreLabelHUD>("ScoreLabel Content");
            hud.pauseButton = Content<PauseButtonHUD>("PauseButton Content");
            hud.bossNameManager = Content<BossNameManager>("BossName Content");
            hud.skillButtonHUD = Content<SkillButttonHUD>("SkillButton Content");
            hud.starLineContent = Content<StarLineGUIManager>("StarLineGui Content");
            PopupLayer(ui.transform);
            // The death blackout shows on the panel of depth -1.
            Obj("_-1 Panel - BlackOut", ui.transform, "UIPanel", "UIPanelManager").GetComponent<UIPanel>().depth = -1;
            Panels(ui.transform);
            Music(ui.transform);
            // Each track is a child of the UI root that carries a PlaylistController and its
            // AudioSource.
            GameplaySoundController sound = root.GetComponent<GameplaySoundController>();
            sound.gameplayBGM = Track(ui, "GameplayBGM");
            sound.bossBGM = Track(ui, "BossBGM");
            sound.bigBossBGM = Track(ui, "BigBossBGM");
            sound.mapSceneBGM = Track(ui, "MapSceneBGM");
            // The charm icons go first, then the UI, the pivot and last the managers' root.
            Activate(charmIcons);
            Activate(ui);
            Activate(pivot);
            Activate(root);
        }

        /// <summary>The boss (2D sprite boss, controllers from Characters/Boss), its drop, muzzles, waypoints and behaviours.</summary>
        private static void Boss(GameObject root, GameObject pivot, GamePlayMapManager map)
        {
            // The boss runs with the player pivot, a few units ahead of the hero.
            GameObject bossGo = Obj("BossController", pivot.transform, "BossController");
            // A y of 6 equals row C of the waypoints below (8 - 2), so the boss starts on node C2,
            // where most behaviours' start actions walk to.
            bossGo.transform.localPosition = new Vector3(0f, 6f, 0f);
            BossController boss = bossGo.GetComponent<BossController>();
            GameObject sprite = Obj("spriteHolder", bossGo.transform, "SpriteHolder", "Animator", "SpriteRenderer");
            boss.spriteHolder = sprite.GetComponent<SpriteHolder>();
            // Eleven flags, one per boss id from 0 to 10; only id 5 is set, the mega boss that
            // RegisterAll built as the 3D BossID5 model.
            boss.spriteHolder.is3DBossList = new bool[11];
            boss.spriteHolder.is3DBossList[5] = true;
            // Straight bullets are at index 0 and spread bullets at index 1.
            boss.bulletPrefabs = new[] { GameplayPrefabs.BossBullet, GameplayPrefabs.BossBulletSpread };
            boss.poisonParticle = GameplayPrefabs.HitFx;
            boss.fireballPrefab = GameplayPrefabs.Fireball;
            boss.shootInterval = 1.2f;
            boss.shootingSetupParticles = new GameObject[0];
            // Hit gives the ground and air colliders the same 2 × 1.5 trigger box.
            boss.groundCollider = Hit(bossGo, "BossGroundCollider");
            boss.airCollider = Hit(bossGo, "BossAirCollider");
            map.bossController = boss;

            GameObject drop = Obj("BossDropController", bossGo.transform, "BossDropController", "Animator");
            BossDropController dropper = drop.GetComponent<BossDropController>();
            // The pooled coin bag is cast to Coin for the bag field, while the plain coin is the
            // only entry in the item drop list.
            dropper.coinPivotBag = (Coin)GameplayPrefabs.CoinBag;
            dropper.listItemDrop = new[] { GameplayPrefabs.Coin };
            // Three drop points at y 0.5: Slots spaces them (i - 1) × 0.8, giving x = -0.8, 0,
            // 0.8.
            dropper.transformDrop = Slots(drop.transform, 0.5f, 3);
            // Three soul force drop entries, all left null here.
            dropper.soulForceDrop = new GameObject[3];

            // The boss's barrier stands just in front of it; its collider's object is named "enemy" (bullets of another element pass it).
            GameObject shield = Obj("enemy", bossGo.transform, "BarrierController", "BoxCollider");
            // The barrier is 2.4 wide and 0.4 deep, 1.2 below the boss's centre, and its
            // controller is handed the same box collider.
            shield.transform.localPosition = new Vector3(0f, -1.2f, 0f);
            shield.GetComponent<BoxCollider>().isTrigger = true;
            shield.GetComponent<BoxCollider>().size = new Vector3(2.4f, 0.4f, 10f);
            shield.GetComponent<BarrierController>().shieldCollider = shield.GetComponent<BoxCollider>();

            // The muzzles: front below the boss, left and right apart at its sides.
            boss.shootingSetup_Front = Obj("shootingSetup_Front", bossGo.transform);
            // The front muzzle is 0.8 below the boss; the side muzzles are 0.5 below and 0.9 to
            // either side.
            boss.shootingSetup_Front.transform.localPosition = new Vector3(0f, -0.8f, 0f);
            boss.shootingSetup_Left = Obj("shootingSetup_Left", bossGo.transform);
            boss.shootingSetup_Left.transform.localPosition = new Vector3(-0.9f, -0.5f, 0f);
            boss.shootingSetup_Right = Obj("shootingSetup_Right", bossGo.transform);
            boss.shootingSetup_Right.transform.localPosition = new Vector3(0.9f, -0.5f, 0f);

            // The boss's waypoints run with it: rows A (far) to I (the hero's row), columns 1-3 the left, middle and right lanes.
            GameObject waypoints = Obj("WaypointManager", pivot.transform, "WaypointManager");
            // Nine rows named A to I, three lanes each. A node sits at x = (lane - 1) × 1.5 and y
            // = 8 - row, so B3 is row 1, lane 2, at (1.5, 7) and I2 is at (0, 0).
            for (int row = 0; row < 9; row++)
            {
                Transform[] nodes = new Transform[3];
                for (int lane = 0; lane < 3; lane++)
                {
                    nodes[lane] = Obj((char)('A' + row) + (lane + 1).ToString(), waypoints.transform).transform;
                    nodes[lane].localPosition = new Vector3((lane - 1) * 1.5f, 8f - row, 0f);
                }
                // Stores the row's three nodes in the WaypointManager field named "node" plus the
                // row letter, for example nodeA.
                Set(waypoints, "WaypointManager", "node" + (char)('A' + row), nodes);
            }

            // The behaviours the level data's bossbehaviour picks; the round ends when one runs out (or the boss dies).
            GameObject manager = Obj("SequenceManager", root.transform, "SequenceManager");
            // 0: summons a minion column on each side, then shoots three volleys, twice.
            SequenceController archer = Behaviour(manager, "Behaviour0", "Forest Archer");
            // This behaviour starts with a one-second idle instead of walking to a node.
            archer.StartAction = Idle(archer.gameObject, "Start", 1f);
            GameObject seq = Seq(archer, "Sequence0");
            Summon summon = Step(seq, Action<Summon>(seq, "Summon"));
            summon.SummonType = Summon.SummonObject.Minions;
            summon.actionSpeed = BossAction.ActionSpeed.Medium;
            // Two minions are released 1.5 seconds apart at medium speed, with the column
            // flipping.
            summon.minionProperties = new Summon.MinionProperties { isFlipingColumn = true, MinionAmount = 2, releaseDelay = 1.5f };
            Step(seq, Shoot(seq, "Shoot"));
            Step(seq, Idle(seq, "Idle2", 1.5f));
            Step(seq, Shoot(seq, "Shoot2"));
            Step(seq, Idle(seq, "Idle3", 2f));

            // 1: walks to a side lane, rushes down it, jumps onto the far row, punches the ground, drops a coin pattern and a fireball on the left; twice.
            SequenceController brute = Behaviour(manager, "Behaviour1", "Charging Brute");
            // Walks to C2 at (0, 6), the boss's own starting spot.
            brute.StartAction = Walk<MoveToStart>(brute.gameObject, "Start", Waypoint.C2);
            seq = Seq(brute, "Charge");
            // Loop sets loopAmount to 1 on this sequence.
            Loop<LoopForCertainTimes>(seq).loopAmount = 1;
            // Given two targets, C1 at (-1.5, 6) and C3 at (1.5, 6).
            Step(seq, Walk<MoveTo>(seq, "MoveToSide", Waypoint.C1, Waypoint.C3));
            Step(seq, Idle(seq, "Idle", 0.5f));
            RushTo rush = Step(seq, Action<RushTo>(seq, "RushTo"));
            rush.actionSpeed = BossAction.ActionSpeed.Fast;
            rush.backwardSpeed = BossAction.ActionSpeed.Medium;
            // The rush waits one second before it starts and half a second after it ends; its way
            // back runs at medium speed.
            rush.delayBeforeRushing = 1f;
            rush.delayAfterRushing = 0.5f;
            JumpTo jump = Step(seq, Action<JumpTo>(seq, "JumpTo"));
            // Row B, at y 7, is the jump's row; each of its three lanes is a target.
            jump.targetNode = new[] { Waypoint.B1, Waypoint.B2, Waypoint.B3 };
            jump.isAttack = true;
            jump.jumpDuration = 1.5f;
            PlayAnimation punch = Step(seq, Action<PlayAnimation>(seq, "PunchGround"));
            punch.bossAnimation = PlayAnimation.BossAnimation.PunchingGround;
            punch.animationDuration = 1f;
            // One pattern code, passed as a string.
            Step(seq, Action<SpawnPattern>(seq, "SpawnPattern")).patternHexCode = new[] { "602" };
            // A lane range from x -2 to -1 for both where the fireball appears and where it lands;
            // behaviour 3 uses it again.
            SpawnFireball.FireballProperty leftLanes = new SpawnFireball.FireballProperty { minSpawningPosition = -2f, maxSpawningPosition = -1f, minTargetPosition = -2f, maxTargetPosition = -1f };
            Fireballs(seq, leftLanes);

            // 2: summons minion columns and a pattern, keeps summoning for a while, then shoots until its HP is under half.
            SequenceController summoner = Behaviour(manager, "Behaviour2", "Horn Summoner");
            // A2 is (0, 8), the middle of the farthest row.
            summoner.StartAction = Walk<MoveToStart>(summoner.gameObject, "Start", Waypoint.A2);
            seq = Seq(summoner, "Summon");
            summon = Step(seq, Action<Summon>(seq, "Summon"));
            summon.SummonType = Summon.SummonObject.Minions;
            summon.actionSpeed = BossAction.ActionSpeed.Fast;
            summon.minionProperties = new Summon.MinionProperties { MinionAmount = 2, releaseDelay = 1f };
            // Two pattern codes are given to this step.
            Step(seq, Action<SpawnPattern>(seq, "SpawnPattern")).patternHexCode = new[] { "102", "202" };
            Step(seq, Idle(seq, "Idle", 2f));
            // SummonStart and the SummonStop after the three-second idle bracket a summon that
            // releases one minion every two seconds from the right column.
            SummonStart summonStart = Step(seq, Action<SummonStart>(seq, "SummonStart"));
            summonStart.SummonType = Summon.SummonObject.Minions;
            summonStart.actionSpeed = BossAction.ActionSpeed.Medium;
            summonStart.SummonReleaseColumn = SummonReleaseColumn.Right;
            summonStart.minionProperties = new Summon.MinionProperties { MinionAmount = 1, releaseDelay = 2f };
            Step(seq, Idle(seq, "Idle2", 3f));
            Step(seq, Action<SummonStop>(seq, "SummonStop"));
            seq = Seq(summoner, "Volley");
            // This second sequence gets LoopUntilHPReach with percentage set to 50.
            Loop<LoopUntilHPReach>(seq).percentage = 50;
            // Sets up spread bullets with a one-second wait; ShootBulletStart and ShootBulletStop
            // then bracket a two-second idle.
            ShootingSetup setup = Step(seq, Action<ShootingSetup>(seq, "ShootingSetup"));
            setup.bulletType = BossController.BossBulletMovement.Spread;
            setup.timeWaitForSeconds = 1f;
            Step(seq, Action<ShootBulletStart>(seq, "ShootBulletStart"));
            Step(seq, Idle(seq, "Idle", 2f));
            Step(seq, Action<ShootBulletStop>(seq, "ShootBulletStop"));
            Step(seq, Idle(seq, "Idle2", 1f));

            // 3: flies up, rains fireballs while circling, lands, raises a barrier and shoots from its muzzles.
            SequenceController caller = Behaviour(manager, "Behaviour3", "Fire Caller");
            caller.StartAction = Walk<MoveToStart>(caller.gameObject, "Start", Waypoint.C2);
            seq = Seq(caller, "Sky");
            FlyStart fly = Step(seq, Action<FlyStart>(seq, "FlyStart"));
            // The fly step waits until the boss is airborne, then waits half a second more.
            fly.isWaitUntilFly = true;
            fly.delayAfterFly = 0.5f;
            // Two fireball lanes that mirror each other: x -2 to -1 and x 1 to 2.
            Fireballs(seq, leftLanes, new SpawnFireball.FireballProperty { minSpawningPosition = 1f, maxSpawningPosition = 2f, minTargetPosition = 1f, maxTargetPosition = 2f });
            Step(seq, Idle(seq, "Idle", 1f));
            SummonStart rain = Step(seq, Action<SummonStart>(seq, "SummonStart"));
            rain.SummonType = Summon.SummonObject.Fireballs;
            rain.actionSpeed = BossAction.ActionSpeed.Slow;
            // Fireballs are released 0.6 seconds apart, with a two-second delay after the summon.
            rain.fireballProperties = new Summon.FireballProperties { releaseDelay = 0.6f };
            rain.AfterSummonDelay = 2f;
            MoveCircle circle = Step(seq, Action<MoveCircle>(seq, "MoveCircle"));
            // Both the circling speed and the speed back are set to Medium in one chained
            // assignment.
            circle.actionSpeed = circle.moveBackActionSpeed = BossAction.ActionSpeed.Medium;
            Step(seq, Action<SummonStop>(seq, "SummonStop"));
            // The landing step waits until the boss is on the ground.
            Step(seq, Action<FlyStop>(seq, "FlyStop")).isWaitUntilLanding = true;
            seq = Seq(caller, "Guard");
            CreateBarrier barrier = Step(seq, Action<CreateBarrier>(seq, "CreateBarrier"));
            // The barrier takes two elements, Fire in red and Water in blue, two seconds each.
            barrier.ShieldElementData = new[]
            {
                new BarrierController.ShieldElementData { element = Element.Fire, duration = 2f, color = Color.red },
                new BarrierController.ShieldElementData { element = Element.Water, duration = 2f, color = Color.blue }
            };
            // The barrier has 100 HP, lasts 6 seconds and can be destroyed.
            barrier.hp = 100;
            barrier.time = 6f;
            barrier.isDestrucable = true;
            // Muzzles gives the front, left and right muzzles two bullets each; this step shoots
            // for 4 seconds.
            SpawnBullet spawn = Step(seq, Muzzles(Action<SpawnBullet>(seq, "SpawnBullet"), 2));
            spawn.shootingDuration = 4f;
            // The started variant runs for 3 seconds, and SpawnBulletStop after the three-second
            // idle ends it.
            Step(seq, Muzzles(Action<SpawnBulletStart>(seq, "SpawnBulletStart"), 2)).shootingDuration = 3f;
            Step(seq, Idle(seq, "Idle", 3f));
            Step(seq, Action<SpawnBulletStop>(seq, "SpawnBulletStop"));

            // 4 (the 3D mega boss): warps to a far corner, shoots, warps to a side lane, summons; twice.
            SequenceController warper = Behaviour(manager, "Behaviour4", "Tossakan");
            warper.StartAction = Walk<MoveToStart>(warper.gameObject, "Start", Waypoint.C2);
            seq = Seq(warper, "Warp");
            Loop<LoopForCertainTimes>(seq).loopAmount = 1;
            WarpTo warp = Step(seq, Action<WarpTo>(seq, "WarpToCorner"));
            // The corners are A1 at (-1.5, 8) and A3 at (1.5, 8); the side warp targets C1 and C3
            // at y 6.
            warp.targetNode = new[] { Waypoint.A1, Waypoint.A3 };
            warp.actionSpeed = BossAction.ActionSpeed.Medium;
            Step(seq, Shoot(seq, "Shoot"));
            warp = Step(seq, Action<WarpTo>(seq, "WarpToSide"));
            warp.targetNode = new[] { Waypoint.C1, Waypoint.C3 };
            warp.actionSpeed = BossAction.ActionSpeed.Medium;
            summon = Step(seq, Action<Summon>(seq, "Summon"));
            summon.SummonType = Summon.SummonObject.Minions;
            summon.actionSpeed = BossAction.ActionSpeed.Medium;
            summon.minionProperties = new Summon.MinionProperties { MinionAmount = 1, releaseDelay = 1f };

            // Each behaviour's place in this array matches the digit in its object's name:
            // Behaviour0 is at index 0 through Behaviour4 at index 4.
            manager.GetComponent<SequenceManager>().SequenceControllers = new[] { archer, brute, summoner, caller, warper };
            // Given an empty array rather than left null.
            manager.GetComponent<SequenceManager>().ExtraSequenceControllers = new SequenceController[0];
        }

        /// <summary>A behaviour with its boss name and an idle end; the caller adds its start action and sequences.</summary>
        private static SequenceController Behaviour(GameObject manager, string name, string bossName)
        {
            // The behaviour's object carries both the SequenceList that collects its sequences and
            // the controller itself; the half-second end idle is created as its child.
            GameObject controller = Obj(name, manager.transform, "SequenceSystem.SequenceList", "SequenceSystem.SequenceController");
            SequenceController sc = controller.GetComponent<SequenceController>();
            sc.bossName = bossName;
            sc.EndAction = Idle(controller, "End", 0.5f);
            return sc;
        }

        /// <summary>
        /// Adds the new Sequence to the controller's SequenceList, so the list keeps the order of
        /// the Seq calls.
        /// </summary>
        private static GameObject Seq(SequenceController controller, string name)
        {
            GameObject seq = Obj(name, controller.transform, "SequenceSystem.BossActionList", "SequenceSystem.Sequence");
            controller.GetComponent<SequenceList>().SequenceControllers.Add(seq.GetComponent<Sequence>());
            return seq;
        }

        /// <summary>The sequence repeats while this condition holds.</summary>
        private static T Loop<T>(GameObject seq) where T : SequenceCondition
        {
            // Puts the condition component on the sequence's object and links it; a sequence made
            // without Loop leaves sequenceCondition unset.
            T condition = seq.AddComponent<T>();
            seq.GetComponent<Sequence>().sequenceCondition = condition;
            return condition;
        }

        /// <summary>The next step: fireballs, one a lane range, each shown a second ahead by a blinking warning, falling for two.</summary>
        private static void Fireballs(GameObject seq, params SpawnFireball.FireballProperty[] lanes)
        {
            // Every fireball has a one-second warning that blinks every 0.2 seconds and a
            // two-second fall; the lane ranges come in as given.
            SpawnFireball fireballs = Step(seq, Action<SpawnFireball>(seq, "SpawnFireball"));
            fireballs.isShowWarning = true;
            fireballs.warningTime = 1f;
            fireballs.blinkingInterval = 0.2f;
            fireballs.travelTime = 2f;
            fireballs.fireballProperties = lanes;
        }

        /// <summary>
        /// Appends the action to the sequence's BossActionList, so the steps keep their call order;
        /// returning the action lets callers set its fields in the same line.
        /// </summary>
        private static T Step<T>(GameObject seq, T action) where T : BossAction
        {
            seq.GetComponent<BossActionList>().BossActions.Add(action);
            return action;
        }

        /// <summary>
        /// Every walk runs at medium speed with a 0.05 threshold; the nodes come from the params
        /// array, so one node fixes the target and several give a choice.
        /// </summary>
        private static T Walk<T>(GameObject parent, string name, params Waypoint[] nodes) where T : MoveTo
        {
            T walk = Action<T>(parent, name);
            walk.targetNode = nodes;
            walk.actionSpeed = BossAction.ActionSpeed.Medium;
            // Close enough to stand in the lane: the boss's body is two units wide.
            walk.movementThreshold = 0.05f;
            return walk;
        }

        /// <summary>Every muzzle shoots count bullets.</summary>
        private static T Muzzles<T>(T spawn, int count) where T : SpawnBullet
        {
            // Each of the three muzzles gets a new property object with isSpawn on and the same
            // bullet count, replacing whatever it held before.
            spawn.frontBulletProperty = new BossController.AdvanceBulletProperty { isSpawn = true, bulletAmount = count };
            spawn.leftBulletProperty = new BossController.AdvanceBulletProperty { isSpawn = true, bulletAmount = count };
            spawn.rightBulletProperty = new BossController.AdvanceBulletProperty { isSpawn = true, bulletAmount = count };
            return spawn;
        }

        /// <summary>
        /// An Idle action that only waits the given number of seconds.
        /// </summary>
        private static Idle Idle(GameObject parent, string name, float seconds)
        {
            Idle idle = Action<Idle>(parent, name);
            idle.timeWaitForSeconds = seconds;
            return idle;
        }

        /// <summary>Three volleys from the front and both sides.</summary>
        private static ShootBullet Shoot(GameObject parent, string name)
        {
            // Only the spawn locations of the left and right properties are set here; all other
            // values keep the action's defaults.
            ShootBullet shoot = Action<ShootBullet>(parent, name);
            shoot.LeftBulletProperty.spawnLocation = BossController.BulletSpawnLocation.Left;
            shoot.RightBulletProperty.spawnLocation = BossController.BulletSpawnLocation.Right;
            return shoot;
        }

        private static T Action<T>(GameObject parent, string name) where T : BossAction
        {
            // The component is added by its type's full name, namespace included, because Obj
            // takes its component names as strings.
            return Obj(name, parent.transform, typeof(T).FullName).GetComponent<T>();
        }

        private static Collider Hit(GameObject boss, string name)
        {
            // Each boss hit collider is a 2 × 1.5 trigger that carries a BossHitCollider next to
            // its box.
            GameObject go = Obj(name, boss.transform, "BoxCollider", "BossHitCollider");
            go.GetComponent<BoxCollider>().isTrigger = true;
            go.GetComponent<BoxCollider>().size = new Vector3(2f, 1.5f, 10f);
            return go.GetComponent<BoxCollider>();
        }

        private static Transform[] Slots(Transform parent, float y, int count = 5)
        {
            Transform[] slots = new Transform[count];
            for (int i = 0; i < count; i++)
            {
                slots[i] = Obj("slot" + i, parent).transform;
                // Centres the row on x = 0: for count 5, (count - 1) / 2 is 2, so i = 0..4 gives
                // offsets -2..2 times 0.8, and for count 3 the offsets are -1..1.
                slots[i].localPosition = new Vector3((i - (count - 1) / 2f) * 0.8f, y, 0f);
            }
            return slots;
        }

        /// <summary>A charm button (hidden until the run shows it) wired in the inspector to the power-up manager.</summary>
        private static GameObject Charm(string name, GameObject root, string method)
        {
            // The button is named after its object and calls the named PowerUpManager method by
            // its string name; it stays hidden until the run shows it.
            GameObject button = Button(Obj(name, root.transform, "BoxCollider"), name);
            InspectorButton click = button.AddComponent<InspectorButton>();
            click.target = root.GetComponent<PowerUpManager>();
            click.method = method;
            button.SetActive(false);
            return button;
        }

        private static T Content<T>(string name) where T : Component
        {
            // Loads the content prefab by name; if it is missing or is not a GameObject, the field
            // it fills becomes null.
            GameObject prefab = Resources.Load("UI/Content/" + name) as GameObject;
            return prefab == null ? null : prefab.GetComponent<T>();
        }

        private static GameObject Zone(GameObject pivot, string name, string component, float y, float depth = 1f)
        {
            // Every zone is a 20-wide trigger centred at y ahead of the pivot. For
            // MinionActivator, y 3.75 with depth 7.5 spans y 0 to 7.5.
            GameObject zone = Obj(name, pivot.transform, component, "BoxCollider");
            zone.transform.localPosition = new Vector3(0f, y, 0f);
            zone.GetComponent<BoxCollider>().size = new Vector3(20f, depth, 10f);
            zone.GetComponent<BoxCollider>().isTrigger = true;
            return zone;
        }

        private static PlaylistController Track(GameObject ui, string name)
        {
            // Creates a child of the UI root with an AudioSource and returns its
            // PlaylistController.
            return Obj(name, ui.transform, "PlaylistController", "AudioSource").GetComponent<PlaylistController>();
        }
    }
}
