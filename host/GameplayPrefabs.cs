using System.Collections.Generic;
using UnityEngine;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The prefabs of the run (no art): the pooled objects the PoolManager preloads (each one's
    /// PoolIndex is its place in the pool list, as the inspector held it), a companion per warrior
    /// type, the hero models, the boss effects and the soulforce drops loaded by path.
    /// </summary>
    public static class GameplayPrefabs
    {
        /// <summary>The PoolManager's spawnAbleContents, in order (indexes the code names: 14 pickup fx, 15 boss bullet, 23 warrior pickup).</summary>
        public static readonly List<PoolObject> Pool = new List<PoolObject>();
        public static readonly List<Companion> Companions = new List<Companion>();
        public static PoolObject Enemy, Coin, Obstacle, Clone, Warrior, Fever, CoinBag, HitFx, DestroyFx, ExplodeFx, PickupFx, Fireball;
        public static BulletBehavior BossBullet, BossBulletSpread;
        public static GameObject Ground, ShieldBreakFx, DyingFx, PickupText;
        public static readonly PoolObject[] RamaBullets = new PoolObject[5];

        public static void RegisterAll()
        {
            Pool.Clear();
            Companions.Clear();
            DressPause();
            DressStarsResult();
            DressLevelUp();
            Enemy = Pooled("enemy", 8, "Enemy", "BoxCollider", "Rigidbody", "SpriteRenderer");
            Enemy.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            // Minions carry the tag the zones round the player compare.
            Enemy.gameObject.tag = "ADJUST_LAYER";
            Coin = Pooled("coinPivot", 10, "Coin", "BoxCollider");
            Child(Coin, "coin", "SpriteRenderer", "Animator");
            Obstacle = Pooled("obstacle", 4, "Collectable", "BoxCollider");
            ((Collectable)Obstacle).isObstacle = true;
            Clone = Pooled("pickup_clone", 1, "Collectable", "BoxCollider");
            Fever = Pooled("FeverMode_pickUP", 2, "FeverModePickUpItem", "BoxCollider");
            Child(Fever, "sprite", "SpriteRenderer");
            CoinBag = Pooled("coinBag", 1, "CoinBag", "BoxCollider");
            Child(CoinBag, "bag", "SpriteRenderer", "Animator");
            for (int i = 0; i < 5; i++) RamaBullets[i] = Pooled("rama_bullet_e" + (i + 1), 6, "RamaBullet", "BoxCollider", "Rigidbody");
            HitFx = Pooled("hit_fx", 4, "FxBullet");
            ((FxBullet)HitFx).DespawnDelay = 0.5f;
            DestroyFx = Pooled("destroy_fx", 2, "FxBullet");
            ExplodeFx = Pooled("explode_fx", 1, "FxBullet");
            while (Pool.Count < 14) Pooled("fx_" + Pool.Count, 1, "FxBullet");
            PickupFx = Pooled("pickup_fx", 1, "FxBullet", "ParticleSystem");
            BossBullet = (BulletBehavior)Pooled("bossBulet", 4, "BulletBehavior", "BoxCollider", "Rigidbody", "SpriteRenderer", "Animator");
            BossBulletSpread = (BulletBehavior)Pooled("bossBuletSpread", 4, "BulletBehavior", "BoxCollider", "Rigidbody", "SpriteRenderer", "Animator");
            // The falling fireball is named like a minion and tagged as a meteor (Summon loads it as Prefab/enemy).
            Fireball = Pooled("enemy", 2, "FireballMover", "BoxCollider", "Animator", "SpriteRenderer");
            Fireball.gameObject.tag = "Meteror";
            EngineHost.RegisterResource("Prefab/enemy", Fireball.gameObject);
            while (Pool.Count < 23) Pooled("fx_" + Pool.Count, 1, "FxBullet");
            Warrior = Pooled("companion", 1, "PickupCompanion", "BoxCollider");
            GameObject animator = Child(Warrior, "animator", "Animation");
            foreach (string part in new[] { "Help_text", "monkey_friend", "LightEffect" }) Obj(part, animator.transform, "SpriteRenderer");
            // The marble's icon is indexed by WarriorType: one per type a run can hand out (Stone..Water).
            ((PickupCompanion)Warrior).pickupIconSprite = new Sprite[10];

            foreach (PoolObject bullet in RamaBullets) ((RamaBullet)bullet).hitFX = HitFx;
            foreach (PoolObject o in new[] { Enemy, Coin, Obstacle, Clone, Fever, CoinBag, Warrior, Fireball, BossBullet, BossBulletSpread }) Box(o, 0.8f);
            foreach (PoolObject o in RamaBullets) Box(o, 0.3f);
            global::Enemy enemy = (global::Enemy)Enemy;
            enemy.coin = Coin;
            enemy.feverModeItem = Fever;
            enemy.DESTROY_FX = DestroyFx;
            enemy.EXPLODE_FX = ExplodeFx;
            // The finishing-hit effects: companions by AttackerType value (0..9), the hero at entry 0.
            enemy._lasthitCompanionData = new LastHitData[10];
            enemy._lasthitHeroData = new LastHitData[1];
            for (int i = 0; i < 10; i++) enemy._lasthitCompanionData[i] = new LastHitData { lastEffect = HitFx, IsEffectImmediate = true };
            enemy._lasthitHeroData[0] = new LastHitData { lastEffect = HitFx, IsEffectImmediate = true };
            BossBullet.fx = HitFx;
            BossBullet.bullets = new Sprite[4];
            BossBulletSpread.bullets = new Sprite[4];
            BossBulletSpread.fx = HitFx;

            // One companion per warrior type that runs in a team: its bullet is pooled too.
            string[] kinds = { "Stone:Companion:CompanionBullet", "Poison:COPoison:CBPoison", "Bomb:COBomb:CBBomb", "Shaman:COShaman:CompanionBullet",
                "Ice:COIce:CBIce", "Healer:COHealer:CompanionBullet", "Lightning:COLightning:CompanionBullet", "Wind:Companion:CompanionBullet",
                "Fire:Companion:CompanionBullet", "Water:Companion:CompanionBullet" };
            foreach (string kind in kinds)
            {
                string[] k = kind.Split(':');
                CompanionBullet bullet = (CompanionBullet)Pooled("bullet_" + k[0].ToLower(), 4, k[2], "BoxCollider", "Rigidbody");
                Box(bullet, 0.3f);
                bullet.hitFX = HitFx;
                bullet.bulletType = (WarriorType)System.Enum.Parse(typeof(WarriorType), k[0]);
                if (bullet is CBBomb) ((CBBomb)bullet).groundHitEffect = ExplodeFx;
                GameObject go = EngineHost.CreatePrefab("companion_" + k[0].ToLower());
                AddComponents(go, k[1], "CompanienController", "BoxCollider", "Rigidbody", "SpriteRenderer", "Animator");
                go.GetComponent<BoxCollider>().isTrigger = true;
                // Off until CompanienController's set-up turns it on, so no contact reaches its unset references.
                go.GetComponent<BoxCollider>().enabled = false;
                Companion companion = go.GetComponent<Companion>();
                companion.warriorType = bullet.bulletType;
                companion.bullet = bullet;
                companion.slot = go.transform;
                CompanienController controller = go.GetComponent<CompanienController>();
                controller._monkeyDestroyFx = DestroyFx;
                controller._monkeyResurrectFx = HitFx;
                controller._destroyObstacleFx = DestroyFx;
                if (companion is COLightning)
                {
                    // The lightning warrior's beam: a line from it to the target that hits after a short flicker.
                    CBLightning beam = (CBLightning)Pooled("lightning_beam", 2, "CBLightning", "LineRenderer");
                    beam.hitFX = HitFx;
                    beam.bulletType = WarriorType.Lightning;
                    ((COLightning)companion).lightningEffect = beam;
                }
                Wire(go);
                Companions.Add(companion);
            }
            foreach (PoolObject o in Pool) Wire(o.gameObject);

            // The hero model per evolution (rama_e1..5): shooter, animator, and a shadow animator as second Animator.
            for (int e = 1; e <= 5; e++)
            {
                GameObject rama = EngineHost.CreatePrefab("rama_e" + e);
                AddComponents(rama, "Rama_Base", "Animator", "SpriteRenderer");
                Obj("shadow", rama.transform, "Animator", "ShaderSwither");
                Rama_Base shooter = rama.GetComponent<Rama_Base>();
                shooter.poolBullet_Evol_01 = RamaBullets[0];
                shooter.poolBullet_Evol_02 = RamaBullets[1];
                shooter.poolBullet_Evol_03 = RamaBullets[2];
                shooter.poolBullet_Evol_04 = RamaBullets[3];
                shooter.poolBullet_Evol_05 = RamaBullets[4];
                rama.GetComponent<Animator>().runtimeAnimatorController = Resources.Load("Characters/Player/AnimControll/rama_1024_e" + e + "_0") as RuntimeAnimatorController;
                Wire(rama);
                EngineHost.RegisterResource("Characters/Player/Rama/rama_e" + e, rama);
            }
            // A ground tile: four sprite pieces the theme re-skins.
            Ground = EngineHost.CreatePrefab("ground");
            FloorBase floor = Ground.AddComponent<FloorBase>();
            floor.s1w0 = Obj("s1w0", Ground.transform, "SpriteRenderer").transform;
            floor.s1w1 = Obj("s1w1", Ground.transform, "SpriteRenderer").transform;
            floor.s2w0 = Obj("s2w0", Ground.transform, "SpriteRenderer").transform;
            floor.s2w1 = Obj("s2w1", Ground.transform, "SpriteRenderer").transform;
            ShieldBreakFx = EngineHost.CreatePrefab("shieldBreakFx");
            // The floating "+5" over a picked-up coin bag.
            PickupText = EngineHost.CreatePrefab("pickupText");
            AddComponents(PickupText, "TextMesh", "pickupFx");
            DyingFx = EngineHost.CreatePrefab("rama_dying_fx");
            DyingFx.AddComponent<ParticleSystem>();
            foreach (string fx in new[] { "Destroy_Mega_Boss_fx", "Destroy_Mini_Boss_fx", "Death_Mega_Boss_fx" }) Prefabs.Prefab("_Prefabs/Base/" + fx);
            // Soulforce drops of the boss (SoulForceItems), by item id.
            foreach (string id in new[] { "sf_a1", "sf_e1", "sf_e2", "sf_f1", "sf_f2", "sf_w1", "sf_w2" })
            {
                Prefabs.Prefab("_Prefabs/Soulforce/InGame/" + id, "SoulForceItems");
            }
            // The mega boss (id 5) as a 3D model: its mesh (which a warp fades) and its own animator with the boss controller.
            BossModel megaBoss = Prefabs.Prefab("_Prefabs/Boss/BossID5", "BossModel", "Animator").GetComponent<BossModel>();
            megaBoss.renderers = new Renderer[] { Child(megaBoss, "mesh", "SkinnedMeshRenderer").GetComponent<SkinnedMeshRenderer>() };
            megaBoss.runtimeAnimatorController = Resources.Load("Characters/Boss/05 - TossagunBossAnimator") as RuntimeAnimatorController;
        }

        /// <summary>The pause popup's three sensitivity buttons and their check-mark nodes (read in its Awake).</summary>
        private static void DressPause()
        {
            GameObject pause = Resources.Load("UI/WidgetPopupContent/Pause Popup") as GameObject;
            PausePopup popup = pause == null ? null : pause.GetComponent<PausePopup>();
            if (popup == null || (popup.sensitivityNodes != null && popup.sensitivityNodes.Length >= 3)) return;
            popup.sensitivityButtons = new NGUI_Button[3];
            popup.sensitivityNodes = new NGUI_Node[3];
            for (int i = 0; i < 3; i++)
            {
                popup.sensitivityButtons[i] = Scenes.Button(Obj("sensitivity" + i, pause.transform, "NGUI_Button"), "sensitivity" + i).GetComponent<NGUI_Button>();
                popup.sensitivityNodes[i] = Obj("sensitivityNode" + i, pause.transform, "NGUI_Node").GetComponent<NGUI_Node>();
            }
        }

        /// <summary>The zone-complete icon of the stars result: its animation ends by calling CompleteZoneResultController.OnEndAnimate.</summary>
        private static void DressStarsResult()
        {
            GameObject stars = Resources.Load("UI/WidgetPopupContent/Stars Result Popup") as GameObject;
            StarsResultPopup popup = stars == null ? null : stars.GetComponent<StarsResultPopup>();
            if (popup == null) return;
            if (popup.stars == null || popup.stars.Length == 0)
            {
                popup.stars = new NGUI_Node[3];
                for (int i = 0; i < 3; i++) popup.stars[i] = Obj("star" + i, stars.transform, "UISprite", "NGUI_Node").GetComponent<NGUI_Node>();
            }
            // The world's zone row after the zone animation: one widget per zone of a world (GlobalData.WORLD_LENGTH).
            if (popup.zoneStarWidgets == null || popup.zoneStarWidgets.Length == 0)
            {
                popup.zoneStarWidgets = new ZoneStarWidget[10];
                for (int z = 0; z < popup.zoneStarWidgets.Length; z++)
                {
                    ZoneStarWidget widget = Obj("zone" + z, stars.transform, "ZoneStarWidget").GetComponent<ZoneStarWidget>();
                    widget.stars = new NGUI_Node[3];
                    widget.starSlots = new UISprite[3];
                    widget.starParticles = new StarsResultPopup.StarParticle[3];
                    for (int i = 0; i < 3; i++)
                    {
                        widget.stars[i] = Obj("star" + i, widget.transform, "UISprite", "NGUI_Node").GetComponent<NGUI_Node>();
                        widget.starSlots[i] = Obj("slot" + i, widget.transform, "UISprite").GetComponent<UISprite>();
                        widget.starParticles[i] = new StarsResultPopup.StarParticle
                        {
                            mainParticle = Obj("main" + i, widget.transform, "ParticleSystem").GetComponent<ParticleSystem>(),
                            subParticle = Obj("sub" + i, widget.transform, "ParticleSystem").GetComponent<ParticleSystem>()
                        };
                    }
                    widget.zoneNumberLabel = Obj("zoneNumber", widget.transform, "UILabel").GetComponent<UILabel>();
                    widget.zoneNumberForeground = Obj("zoneNumberForeground", widget.transform, "UISprite").GetComponent<UISprite>();
                    Wire(widget.gameObject);
                    popup.zoneStarWidgets[z] = widget;
                }
            }
            if (popup.animIconZone == null) popup.animIconZone = Obj("animIconZone", stars.transform, "Animator").GetComponent<Animator>();
            GameObject icon = popup.animIconZone.gameObject;
            CompleteZoneResultController forward = icon.GetComponent<CompleteZoneResultController>() ?? icon.AddComponent<CompleteZoneResultController>();
            forward.starResultPopup = popup;
            popup.animIconZone.runtimeAnimatorController = Resources.Load("Host/ZoneComplete") as RuntimeAnimatorController;
        }

        /// <summary>The level-up popup's groups ease in by their own NGUI_Node and its steps play particles (read when the result hands over to it).</summary>
        private static void DressLevelUp()
        {
            GameObject levelUp = Resources.Load("UI/WidgetPopupContent/Levelup Popup") as GameObject;
            LevelUpPopup popup = levelUp == null ? null : levelUp.GetComponent<LevelUpPopup>();
            if (popup == null) return;
            foreach (Transform group in new[] { popup.groupLevelBar, popup.groupLevelup, popup.groupReward, popup.groupUnlockWarrior })
            {
                if (group != null && group.GetComponent<NGUI_Node>() == null) group.gameObject.AddComponent<NGUI_Node>();
            }
            foreach (Transform particle in new[] { popup.particleStep4, popup.particleStep8, popup.particleStep8_2, popup.particleStep8_3 })
            {
                if (particle != null && particle.GetComponent<ParticleSystem>() == null) particle.gameObject.AddComponent<ParticleSystem>();
            }
        }

        private static PoolObject Pooled(string name, int preload, params string[] components)
        {
            GameObject go = EngineHost.CreatePrefab(name);
            AddComponents(go, components);
            PoolObject pooled = go.GetComponent<PoolObject>();
            pooled.PreloadAmont = preload;
            pooled.PoolIndex = Pool.Count;
            Collider collider = go.GetComponent<Collider>();
            if (collider != null) collider.isTrigger = true;
            Pool.Add(pooled);
            return pooled;
        }

        /// <summary>
        /// The guided run's overlay: the swipe hint (its show animation ends by starting the gesture
        /// check), the area a drag on turns steering on, and the pick-up tooltip with its close button.
        /// </summary>
        public static void TutorialSwipe(GameObject go)
        {
            Tutorial.UI.TutorialSwipeAndPickupContent content = go.GetComponent<Tutorial.UI.TutorialSwipeAndPickupContent>();
            Tutorial.UI.SwipeTutorial swipe = Obj("swipeTutorial", go.transform, "Tutorial.UI.SwipeTutorial").GetComponent<Tutorial.UI.SwipeTutorial>();
            swipe.buttonArrow = Obj("buttonArrow", swipe.transform, "UISprite").GetComponent<UISprite>();
            swipe.buttonSprite = Obj("buttonSprite", swipe.transform, "UISprite").GetComponent<UISprite>();
            swipe.buttonCollider = Obj("buttonCollider", swipe.transform, "BoxCollider").GetComponent<BoxCollider>();
            GameObject area = Obj("SwipeArea", swipe.transform, "Tutorial.UI.SwipeArea", "BoxCollider");
            area.GetComponent<Tutorial.UI.SwipeArea>().swipeTutorial = swipe;
            swipe.buttonBgCollider = area.GetComponent<BoxCollider>();
            // The vignette round the swipe area: a drag there turns steering off again.
            Obj("SwipeVignette", swipe.transform, "Tutorial.UI.SwipeVignette", "BoxCollider").GetComponent<Tutorial.UI.SwipeVignette>().swipeTutorial = swipe;
            AnimationEventCall shown = swipe.gameObject.AddComponent<AnimationEventCall>();
            shown.target = swipe;
            shown.method = "StartDetectGesture";
            content.swipeTutorial = swipe;
            GameObject rescue = Obj("rescueTutorial", go.transform, "Tutorial.UI.RescueTutorial");
            content.rescueTutorial = rescue.GetComponent<Tutorial.UI.RescueTutorial>();
            InspectorButton close = Scenes.Button(Obj("tooltipButton", rescue.transform), "OK").AddComponent<InspectorButton>();
            close.target = content;
            close.method = "CloseTooltip";
            rescue.SetActive(false);
        }

        private static GameObject Child(Component parent, string name, params string[] components)
        {
            return Obj(name, parent.transform, components);
        }

        private static void Box(Component c, float size)
        {
            BoxCollider box = c.GetComponent<BoxCollider>();
            if (box != null) box.size = new Vector3(size, size, 10f);
        }
    }

    /// <summary>An animation event: when the clip (length seconds) has played, the named method of the target runs.</summary>
    public class AnimationEventCall : MonoBehaviour
    {
        public MonoBehaviour target;
        public string method;
        public float length = 1f;

        private void Start()
        {
            Invoke("Fire", length);
        }

        private void Fire()
        {
            target.GetType().GetMethod(method).Invoke(target, null);
        }
    }
}
