/*
 * Builds every interface prefab the Map and GamePlay scenes load, and registers each one as a
 * resource under its path. Make creates the object, adds the component found by type name, runs
 * the per-prefab setup, then Wire and Dress, and only then registers it. The setups fill
 * serialized fields by reflection through Btn, Click and Arr. Dress then supplies the colliders,
 * labels and widgets the art would otherwise provide. Popup contents also pass through CloseKey
 * and are appended to Popups in creation order. Scenes.PopupLayer later copies that list into the
 * GUIPrefabHolder, so RegisterAll must run before any popup layer is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The interface prefabs the Map and GamePlay scenes load: the named contents (UI/Content), the popup
    /// contents held by the scene's GUIPrefabHolder, and the small pieces the screens instantiate.
    /// No art: plain objects; buttons get a collider and a label, nodes get their widgets.
    /// </summary>
    public static class UIPrefabs
    {
        /// <summary>The popup contents, in the order the GUIPrefabHolder lists them.</summary>
        public static readonly List<UnityEngine.Object> Popups = new List<UnityEngine.Object>();

        public static void RegisterAll()
        {
            // Contents must come before PopupContents so that Popups is complete before any scene
            // builds its popup layer. Misc registers standalone pieces and has no ordering need
            // among these calls.
            Contents();
            PopupContents();
            Misc();
        }

        private static void Contents()
        {
            Content("CoinsAndCash Status Bar", "CoinsAndCashStatusBar", go =>
            {
                // With no names given, Arr names the two labels amountLabels0 and amountLabels1.
                // The plus buttons are named CoinsPlus and GemsPlus instead.
                Arr(go, "CoinsAndCashStatusBar", "amountLabels", 2);
                Arr(go, "CoinsAndCashStatusBar", "plusButtons", 2, "CoinsPlus", "GemsPlus");
            });
            Content("Lobby2 Content", "LobbyUIContent", go =>
            {
                GameObject tabs = Obj("tabButtonsGroup", go.transform);
                string[] names = { "Tab0Summon", "Tab1Team", "Tab2Hero", "Tab3Shop", "Tab4Play" };
                // Each label's text is the tab name without its four-character prefix; for
                // example, "Tab0Summon".Substring(4) gives "Summon". The label found under each
                // button is the one later handed to Nut_LobbyContentLabel.
                UILabel[] labels = names.Select(n => Scenes.Button(Obj(n, tabs.transform, "NGUI_Button"), n.Substring(4)).GetComponentInChildren<UILabel>()).ToArray();
                Set(go, "LobbyUIContent", "tabButtonsGroup", tabs.transform);
                Arr(go, "LobbyUIContent", "tabNodes", 5);
                // A single quit button fills two fields: quitButton gets it through Btn, and
                // backButton gets whatever MapWorldPrefabs.BackKey returns for it.
                Set(go, "LobbyUIContent", "backButton", MapWorldPrefabs.BackKey(Btn(go, "LobbyUIContent", "quitButton", "Quit")));
                Set(go, "LobbyUIContent", "playNode", Obj("playNode", go.transform, "BoxCollider"));
                go.AddComponent(FindType("Nut_LobbyContentLabel"));
                string[] fields = { "summon", "team", "hero", "shop", "play" };
                // labels[i] pairs with fields[i] by index, so the tab order Summon, Team, Hero,
                // Shop, Play must match summon, team, hero, shop, play. Reordering either array
                // attaches the wrong label to a field.
                for (int i = 0; i < 5; i++) Set(go, "Nut_LobbyContentLabel", fields[i], labels[i]);
            });
            Content("HeartBar Content", "HeartBarContent", go =>
            {
                GameObject group = Obj("heartGroup", go.transform);
                // The five heart sprites exist only as children; only their group's Transform goes
                // into a field.
                for (int i = 0; i < 5; i++) Obj("heart" + i, group.transform, "UISprite");
                Set(go, "HeartBarContent", "heartGroup", group.transform);
                Arr(go, "HeartBarContent", "notificationSprite", 3);
                // Each of the six buttons is created by Btn and stored in the HeartBarContent
                // field of the same name.
                foreach (string b in new[] { "plusHeartButton", "mailButton", "gearButton", "questButton", "inviteFBFriendButton", "dailyBonusButton" }) Btn(go, "HeartBarContent", b);
            });
            Content("MapSelect Content", "MapSelectContent", MapSelect);
            // CloseKey runs after Make, that is after setup, Wire and Dress. It adds a back key
            // only if a direct child named closeButton or backButton exists by then, and this
            // setup creates neither.
            CloseKey(Content("Shop Content", "ShopContent", go =>
            {
                // One shop cell: the named nodes and the buy button the grid panel looks up.
                GameObject dna = Obj("shopDNA", go.transform);
                // Dress later gives each of these NGUI_Node cells a label, sprite, texture, 2D
                // sprite and collider, and gives the currency button a collider and a label.
                foreach (string node in new[] { "Label - Name", "Label - NameBonus", "Label - Desc", "Label - DescBonus", "Label - Price", "Sprite - Price",
                    "Label - Currency", "Sprite - Amount", "Label - Amount", "Sprite - Item", "Sprite - bought" }) Obj(node, dna.transform, "NGUI_Node");
                Obj("Button Currency", dna.transform, "NGUI_Button");
                Set(go, "ShopContent", "shopDNA", dna);
                GameObject grid = Obj("shopGrid", go.transform, "Bon_UIGrid");
                Set(go, "ShopContent", "shopGrid", Comp(grid, "Bon_UIGrid"));
                GameObject panel = Obj("gridPanel", go.transform, "ShopSlotGridPanel");
                // The panel's grid field takes the grid's Transform, while ShopContent's shopGrid
                // field takes the Bon_UIGrid component itself.
                Set(panel, "ShopSlotGridPanel", "grid", grid.transform);
                Set(go, "ShopContent", "gridPanel", Comp(panel, "ShopSlotGridPanel"));
                // The section headers (a plain serialized block) and one centering point per section.
                object headers = Get(go, "ShopContent", "shopSection");
                foreach (FieldInfo f in headers.GetType().GetFields()) f.SetValue(headers, Obj(f.Name, go.transform, "UILabel").GetComponent<UILabel>());
                go.AddComponent(FindType("Nut_ShopContentLabel"));
                Set(go, "Nut_ShopContentLabel", "sectionLabels", headers.GetType().GetFields().Select(f => (UILabel)f.GetValue(headers)).ToArray());
                GameObject points = Obj("centeringGroup", go.transform);
                // The four centering points are named point0 to point3, and only their parent
                // group's Transform is stored.
                for (int i = 0; i < 4; i++) Obj("point" + i, points.transform);
                Set(go, "ShopContent", "centeringGroup", points.transform);
            }));
            CloseKey(Content("Warrior Content", "WarriorContent", go => go.AddComponent(FindType("Nut_WarriorContentLabel"))));
            Content("Summon Anim Content", "SummonAnimContent", go =>
            {
                // Six warrior slots, each a locator with its button (slot 0 stays empty).
                GameObject group = Obj("locatorGroup", go.transform);
                // Every button is named slotButton and is told apart only by its parent, locator0
                // to locator5.
                for (int i = 0; i < 6; i++) Obj("slotButton", Obj("locator" + i, group.transform).transform, "NGUI_Button");
                Set(go, "SummonAnimContent", "locatorGroup", group.transform);
            });
            // The two bgs children are created before MapTeamPrefabs.FusionAnim adds its own
            // parts.
            Content("Fusion Anim Content", "FusionAnimContent", go => { Arr(go, "FusionAnimContent", "bgs", 2); MapTeamPrefabs.FusionAnim(go); });
            Content("Coins Reward Content", "CoinsRewardContent");
            CloseKey(Content("Hero Content", "HeroContent", go =>
            {
                // Held off until the hero reaches an upgrade level (the code turns it on then).
                GameObject upgrade = Click(go, "upgradeButton", "HeroContent", "EvolveHero");
                Set(go, "HeroContent", "upgradeButton", upgrade);
                upgrade.SetActive(false);
                // The hero object carries both NGUI_Node and Nut_FrontQueueRenderer; the field
                // receives the NGUI_Node component.
                Set(go, "HeroContent", "hero", Comp(Obj("hero", go.transform, "NGUI_Node", "Nut_FrontQueueRenderer"), "NGUI_Node"));
                go.AddComponent(FindType("Nut_HeroContentLabel"));
            }));
            Content("Debugger Content", "DebuggerContent");
            Content("ScoreLabel Content", "ScoreLabelHUD", go => { Arr(go, "ScoreLabelHUD", "labels", 2); go.AddComponent(FindType("Nut_HudScoreLabel")); });
            Content("CoinsLabel Content", "CoinsLabelHUD");
            Content("PauseButton Content", "PauseButtonHUD", go =>
            {
                // The back key is the pause button's own: it pauses as the button does, and the HUD holds both off together.
                GameObject pause = Btn(go, "PauseButtonHUD", "pauseButton");
                Set(go, "PauseButtonHUD", "buttonCollider", pause.GetComponent<BoxCollider>());
                // The backButtonTrigger field gets what MapWorldPrefabs.BackKey returns for the
                // pause button.
                Set(go, "PauseButtonHUD", "backButtonTrigger", MapWorldPrefabs.BackKey(pause));
            });
            Content("BossName Content", "BossNameManager");
            Content("SkillButton Content", "SkillButttonHUD");
            Content("StarLineGui Content", "StarLineGUIManager");
            Content("Warning Content", "WarningContent", go => Arr(go, "WarningContent", "patternSprites", 2));
            Content("FadeScreen Content", "FadeScreenUIContent");
            // Passing 95 gives this content its own UIPanel at depth 95 before the back key is
            // looked for.
            CloseKey(Content("Confirm Sell Popup", "ConfirmSellPopup"), 95);
            Content("HintLabel Content", "UIContent");
            Content("BlackOut Content", "BlackOutContent");
            Content("Widget - Tutorial Team Setting", "Tutorial.UI.TutorialTeamSettingContent", TutorialPrefabs.TeamSetting);
            Content("Widget - Tutorial Summoning", "Tutorial.UI.TutorialSummoningContent", TutorialPrefabs.Summoning);
            Content("Widget - Tutorial Swipe and Pickup", "Tutorial.UI.TutorialSwipeAndPickupContent", GameplayPrefabs.TutorialSwipe);
            Content("Widget - Tutorial Fusion", "Tutorial.UI.TutorialFusionContent", TutorialPrefabs.Fusion);
            Content("Widget - Tutorial Play Button", "Tutorial.UI.TutorialClickPlayContent",
                go => { Click(go, "SkipTutorialButton", "Tutorial.UI.TutorialClickPlayContent", "SkipTutorial"); MapWorldPrefabs.TutorialPlay(go); });
        }

        /// <summary>The world map: the stage locators with their chests and the map's controllers.</summary>
        private static void MapSelect(GameObject go)
        {
            const string C = "MapSelectContent";
            go.AddComponent(FindType("MapSelectLockStage"));
            // The map scrolls under a fixed centre point; stage i sits 150 units above stage i-1 and
            // the world borders lie between stages 9/10 and 19/20.
            GameObject map = Obj("map", go.transform, "UIScrollView", "CancelDragWhileSpring");
            GameObject stages = Obj("stages", map.transform);
            // dnaPlaceStage and dnaTreasureChest are template objects; the chest gets an aura
            // child before it is stored.
            Set(go, C, "dnaPlaceStage", Obj("dnaPlaceStage", stages.transform).transform);
            GameObject chest = Obj("Sprite - Chest", go.transform, "NGUI_Node", "UI2DSprite", "NGUI_Button", "BoxCollider", "AdjustSpriteDimensionByScale");
            Obj("aura", chest.transform);
            Set(go, C, "dnaTreasureChest", chest.transform);
            List<Transform> locators = new List<Transform>();
            // Traced through the formula: locator0 sits at y = -650, locator9 at 700 and locator10
            // at 850. The desert border at 775 is therefore midway between stages 9 and 10.
            // Likewise locator19 is at 2200 and locator20 at 2350, around the tundra border at
            // 2275. The last stage, locator29, is at 3700.
            for (int i = 0; i < 30; i++)
            {
                GameObject locator = Obj("locator" + i, map.transform);
                locator.transform.localPosition = new Vector3(0f, -650f + 150f * i, 0f);
                Obj("point", locator.transform);
                locators.Add(locator.transform);
            }
            Set(go, C, "allLocators", locators.ToArray());
            // Arr creates the six points under the content root. Reparenting them to the map with
            // worldPositionStays false keeps their local positions and makes them scroll with the
            // map.
            Transform[] points = (Transform[])Arr(go, C, "treasurePoint", 6);
            foreach (Transform point in points) point.SetParent(map.transform, false);
            GameObject move = Obj("mapMoveAction", go.transform, "MapSelectMoveAction");
            Set(go, C, "mapMoveAction", Comp(move, "MapSelectMoveAction"));
            // One UIScrollView, the map's, is shared by MapSelectMoveAction, CancelDragWhileSpring
            // and CenteringMap.
            Set(move, "MapSelectMoveAction", "_dummyScroll", map.GetComponent<UIScrollView>());
            Set(map, "CancelDragWhileSpring", "scrollView", map.GetComponent<UIScrollView>());
            Set(move, "MapSelectMoveAction", "dragCollider", Obj("dragCollider", go.transform, "BoxCollider").GetComponent<BoxCollider>());
            GameObject centre = Obj("CenteringMap", go.transform, "CenteringMap");
            Set(centre, "CenteringMap", "mapContent", Comp(go, C));
            Set(centre, "CenteringMap", "scrollView", map.GetComponent<UIScrollView>());
            Transform dummy = Obj("dummyPoint", go.transform).transform;
            // The same dummyPoint Transform is handed to both CenteringMap and SwitchWorld.
            Set(centre, "CenteringMap", "dummyPoint", dummy);
            GameObject world = Obj("SwitchWorld", go.transform, "SwitchWorld");
            Set(world, "SwitchWorld", "dummyPoint", dummy);
            Set(world, "SwitchWorld", "desertBorder", Obj("desertBorder", map.transform).transform);
            Set(world, "SwitchWorld", "tundraBorder", Obj("tundraBorder", map.transform).transform);
            // Find looks among the map's direct children, which works because both borders were
            // just created under map.
            map.transform.Find("desertBorder").localPosition = new Vector3(0f, 775f, 0f);
            map.transform.Find("tundraBorder").localPosition = new Vector3(0f, 2275f, 0f);

            GameObject mapSwitch = Obj("MapSwitch", go.transform, "MapSwitch");
            // Each of these three MapSwitch arrays gets three entries, and mapBackgrounds gets
            // two.
            foreach (string field in new[] { "mapZoneColliders", "cloudsBlockingZoneBorders", "staticPropsInTheScene" }) Arr(mapSwitch, "MapSwitch", field, 3);
            Arr(mapSwitch, "MapSwitch", "mapBackgrounds", 2);
            GameObject left = Obj("MapSwitchLeft", mapSwitch.transform, "MapSwitchButton", "BoxCollider");
            GameObject right = Obj("MapSwitchRight", mapSwitch.transform, "MapSwitchButton", "BoxCollider");
            // Only the right button is flagged; the left one keeps the field's default value.
            Set(right, "MapSwitchButton", "isRightButton", true);
            Set(mapSwitch, "MapSwitch", "leftButton", left);
            Set(mapSwitch, "MapSwitch", "rightButton", right);
            // These three objects get their components but no fields set here.
            Obj("CloudOverLockWorld", go.transform, "CloudOverLockWorld");
            Obj("DotLineController", go.transform, "DotLineController");
            Obj("FlagButton", map.transform, "FlagButton", "BoxCollider", "Animator");
        }

        private static void PopupContents()
        {
            // The result popup is the won level's summary (as ResultPopup's own summary says): the Victory captions.
            Popup("Result Popup", "ResultPopup", go =>
            {
                // This close button gets its back key directly, so CloseKey later finds an
                // NG_InputAndroidBackButton inside the popup if BackKey added one.
                MapWorldPrefabs.BackKey(Btn(go, "ResultPopup", "closeButton"));
                go.AddComponent(FindType("Nut_ResultVictoryPopupLabel"));
                // The loot rows: ten images, five a grid, hidden until a run's loot shows in them.
                GameObject loot = Obj("lootGroup", go.transform);
                Set(go, "ResultPopup", "lootGroup", loot.transform);
                GameObject[] rows = { Obj("gridUpper", loot.transform, "Bon_UIGrid"), Obj("gridLower", loot.transform, "Bon_UIGrid") };
                Set(go, "ResultPopup", "gridUpper", Comp(rows[0], "Bon_UIGrid"));
                Set(go, "ResultPopup", "gridLower", Comp(rows[1], "Bon_UIGrid"));
                // The array is created with NGUI_Node as its element type so it can be assigned to
                // lootsImages.
                Array images = Array.CreateInstance(FindType("NGUI_Node"), 10);
                for (int i = 0; i < 10; i++)
                {
                    // i / 5 picks the row: images 0 to 4 go to gridUpper and 5 to 9 go to
                    // gridLower. For example, i = 7 gives 7 / 5 = 1, which is gridLower.
                    GameObject image = Obj("loot" + i, rows[i / 5].transform, "NGUI_Node");
                    image.SetActive(false);
                    images.SetValue(Comp(image, "NGUI_Node"), i);
                }
                Set(go, "ResultPopup", "lootsImages", images);
            });
            Popup("Display Warrior Popup", "DisplayWarriorPopup", go =>
            {
                // This creates six stars and three soul icons, named after the field plus an
                // index, before MapTeamPrefabs.SellGroup adds the sell controls.
                Arr(go, "DisplayWarriorPopup", "stars", 6);
                Arr(go, "DisplayWarriorPopup", "iconSoulFoce", 3);
                MapTeamPrefabs.SellGroup(go);
                go.AddComponent(FindType("Nut_DisplayWarriorPopupLabel"));
            });
            Popup("Widget - Leaderboard Popup", "Leaderboard.LeaderboardPopup", MapWorldPrefabs.Leaderboard);
            // The fusion popup gets seven team slots; the team setting popup gets five.
            Popup("Fusion Popup", "FusionPopup", go => { Slots(go, 7); MapTeamPrefabs.Roster(go); go.AddComponent(FindType("Nut_FusionPopupLabel")); });
            Popup("Summoning Warrior Popup", "SummonWarriorPopup", go =>
            {
                const string C = "SummonWarriorPopup";
                Arr(go, C, "imageViews", 2);
                // Seven 16x16 placeholder textures named warriorDemo0 to warriorDemo6, cast so the
                // array built is a Texture[].
                Set(go, C, "warriorDemos", Enumerable.Range(0, 7).Select(i => (Texture)new Texture2D(16, 16) { name = "warriorDemo" + i }).ToArray());
                Arr(go, C, "summonButtons", 2, "SummonOne", "SummonMulti");
                // The cast to UISprite[] holds only because Arr builds its array with the field's
                // exact element type.
                foreach (UISprite sprite in (UISprite[])Arr(go, C, "summonButtonSprites", 2)) sprite.gameObject.AddComponent(FindType("AdjustSpriteDimensionByScale"));
                Arr(go, C, "summonButtonPriceLabels", 2);
                go.AddComponent(FindType("Nut_SummoningWarriorPopupLabel"));
                // Nut_SummoningWarriorPopupLabel must be added on the line above first, because
                // Arr looks that component up on the popup.
                Arr(go, "Nut_SummoningWarriorPopupLabel", "summonLabel", 2);
            });
            Popup("Language Popup", "LanguagePopup", go => go.AddComponent(FindType("Nut_LanguagePopupLabel")));
            Popup("Widget - Quest Popup", "QuestPopup", MapProgressPrefabs.Quest);
            Popup("Generic Popup", "GenericPopup");
            Popup("Stars Result Popup", "StarsResultPopup");
            Popup("Summon Probability Popup", "SummonProbabilityPopup", go => Arr(go, "SummonProbabilityPopup", "labels", 3));
            Popup("Fusion Sacrifice Popup", "FusionSacrificePopup");
            Popup("Mini Info Popup", "MiniInfoPopup", go => MapWorldPrefabs.BackKey(Btn(go, "MiniInfoPopup", "escButton")));
            Popup("Levelup Popup", "LevelUpPopup", go =>
            {
                Arr(go, "LevelUpPopup", "itemTrans", 3);
                Arr(go, "LevelUpPopup", "itemImages", 3);
                Arr(go, "LevelUpPopup", "itemAmounts", 3);
            });
            Popup("Widget - Expanding Slot Popup", "ConfirmExpandSlotPopup");
            Popup("SummonWarriorTest Popup", "SummonWarriorTestPopup", go =>
            {
                Arr(go, "SummonWarriorTestPopup", "levelLabels", 2);
                Arr(go, "SummonWarriorTestPopup", "plusButtons", 2);
            });
            Popup("Widget - Heart Request Popup", "HeartRequestPopup", MapWorldPrefabs.HeartRequest);
            Popup("Setting Popup", "SettingPopup", go =>
            {
                Arr(go, "SettingPopup", "sensitivityButtons", 3);
                Arr(go, "SettingPopup", "sensitivityNodes", 3);
                // The sensitivity buttons and nodes are created before SettingPopupLabel and
                // MapWorldPrefabs.Setting are added.
                go.AddComponent(FindType("SettingPopupLabel"));
                MapWorldPrefabs.Setting(go);
            });
            Popup("Team Setting Popup", "TeamSettingPopup", go => { Slots(go, 5); MapTeamPrefabs.Roster(go); go.AddComponent(FindType("Nut_TeamSettingPopupLabel")); });
            Popup("Not Enough Coins Popup", "NotEnoughCoinsPopup");
            Popup("StagePreview Popup", "StagePreviewPopup");
            Popup("UnlockReward Popup", "UnlockWarriorSlotPopup");
            Popup("Widget - DailyBonus Popup", "DailyBonusPopup", MapWorldPrefabs.DailyBonus);
            Popup("Widget - Vignette blocker", "VignetteBlocker");
            Popup("RateApp - Popup", "RateAppPopup");
            Popup("MasterTeamCounter - Popup", "MasterTeamCounterPopup");
            Popup("Expanding Popup", "ExpandingSpacePopup");
            Popup("TeamPreview Popup", "TeamPreviewPopup", go =>
            {
                const string C = "TeamPreviewPopup";
                Slots(go, 5);
                // Five borders, spawn points, sprites and slot references match the five team
                // slots; bgMoving has two entries.
                Arr(go, C, "border", 5);
                Arr(go, C, "spawnPoints", 5);
                Arr(go, C, "warriorSprites", 5);
                Arr(go, C, "bgMoving", 2);
                Arr(go, C, "slotReference", 5);
                // The slot lock list is serialized (five entries); Show recomputes it from the level.
                Set(go, C, "lockList", new List<bool>(new bool[5]));
                // Charm slots: each has an image, a check mark and an amount label, in name order.
                GameObject charms = Obj("charmButtonGroup", go.transform, "CharmButtonGroup");
                Set(go, C, "charmButtonGroup", Comp(charms, "CharmButtonGroup"));
                for (int i = 0; i < 3; i++)
                {
                    GameObject slot = Obj("Charm" + i, charms.transform, "NGUI_Button");
                    // The digit prefixes keep each charm's children in the order image, check,
                    // amount when sorted by name.
                    foreach (string part in new[] { "0image", "1check", "2amount" }) Obj(part, slot.transform, "NGUI_Node");
                }
                go.AddComponent(FindType("Nut_TeamPreviewPopupLabel"));
            });
            Popup("World Unlocked Popup", "StarGatingPopup");
            Popup("Banner Popup", "BannerPopup", go => Slots(go, 5));
            Popup("Pause Popup", "PausePopup", go => go.AddComponent(FindType("Nut_PausePopupLabel")));
            Popup("Receive Warrior Popup", "ReceiveWarriorPopup");
            Popup("Reward Popup", "RewardPopup");
            Popup("Revive Popup", "Nut_RevivePopup", go => go.AddComponent(FindType("Nut_RevivePopupLabel")));
            Popup("Warrior Unlock Popup", "WarriorUnlockPopup");
            // This creates ten digit buttons, named digitButtons0 to digitButtons9.
            Popup("Numpad Popup", "BonUI_NumpadPopup", go => Arr(go, "BonUI_NumpadPopup", "digitButtons", 10));
        }

        private static void Misc()
        {
            // The draggable warrior gets a nodeChild node, a ProxyName and a BoxCollider of its
            // own.
            Make("UI/Misc/DragableWarrior", "DragableWarriorUI", go => { Set(go, "DragableWarriorUI", "nodeChild", Obj("nodeChild", go.transform, "NGUI_Node").transform); go.AddComponent<ProxyName>(); go.AddComponent<BoxCollider>(); });
            Make("UI/Misc/WarriorUINode", "NGUI_Node", WarriorNode);
            // Both warrior node prefabs share the WarriorNode setup.
            Make("UI/Misc/WarriorUINodeTexture", "NGUI_Node", WarriorNode);
            Make("PopupElements/Widget - PlayerSlot", "Leaderboard.LBPlayerSlot", MapWorldPrefabs.PlayerSlot);
            Make("PopupElements/Widget - TournamentPlayerSlot", "Leaderboard.LBTournamentSlot", MapWorldPrefabs.PlayerSlot);
            Make("PopupElements/Widget - HeartSlot", "HRPlayerSlot", null);
            // Every GameObject already has a Transform, so once FindType resolves the type, Make
            // adds no component to PlayerFlag.
            Make("PlayerFlag", "Transform", null);
            Make("LevelFlag", "Nut_FlagBillboard", null);
            foreach (string type in Enum.GetNames(FindType("WarriorType")))
            {
                // Each WarriorType name gets seven prefabs, stars 0 through 6. For a name T, that
                // gives "_Prefabs/Warriors/T_0" to "_Prefabs/Warriors/T_6".
                for (int star = 0; star <= 6; star++) Make("_Prefabs/Warriors/" + type + "_" + star, "SpriteRenderer", null);
            }
            Make("_Prefabs/Warriors/Rama", "Animator", go => go.AddComponent<SpriteRenderer>());
            Texture("Textures/Map/DesertFinal");
            Texture("Textures/Map/tundraFinal");
            foreach (int type in Enum.GetValues(FindType("WarriorType")))
            {
                // These paths use the enum's numeric values, stars 1 through 6. For example, value
                // 2 with star 3 gives "UI/WarriorsPose/warriorPose2e3".
                for (int star = 1; star <= 6; star++) Texture("UI/WarriorsPose/warriorPose" + type + "e" + star);
            }
            foreach (string hero in Enum.GetNames(FindType("MainCharacterType")))
            {
                // Each MainCharacterType name gets five textures, the name followed by 1 to 5.
                for (int evolution = 1; evolution <= 5; evolution++) Texture("UI/HerosPose/" + hero + evolution);
            }
        }

        /// <summary>A warrior node: its reference holder with the star group.</summary>
        private static void WarriorNode(GameObject go)
        {
            go.AddComponent(FindType("WarriorNodeRefHolder"));
            // StatParent carries a WarriorNodeStarHolder; Dress later fills its stars with six
            // entries if they are empty.
            Set(go, "WarriorNodeRefHolder", "StatParent", Obj("StatParent", go.transform, "WarriorNodeStarHolder").transform);
        }

        /// <summary>The team slot widgets a team/fusion screen reads: n locators with sprite, node and border tween.</summary>
        private static void Slots(GameObject go, int n)
        {
            const string C = "TeamSettingSlotController";
            go.AddComponent(FindType(C));
            Array locators = Arr(go, C, "locators", n);
            // The cast to Component requires the locators field to hold a Component type such as
            // Transform. With n = 5, this adds buttons slot0 to slot4, one under each locator.
            for (int i = 0; i < n; i++) Obj("slot" + i, ((Component)locators.GetValue(i)).transform, "NGUI_Button");
            Arr(go, C, "locatorSprites", n);
            Arr(go, C, "locatorNodes", n);
            Arr(go, C, "borderTweenScale", n);
        }

        private static Texture2D Texture(string path)
        {
            // The texture is named after the last path segment: "Textures/Map/DesertFinal" becomes
            // "DesertFinal". A path with no '/' gives LastIndexOf -1, so the whole path is kept.
            Texture2D texture = new Texture2D(16, 16) { name = path.Substring(path.LastIndexOf('/') + 1) };
            EngineHost.RegisterResource(path, texture);
            return texture;
        }

        private static GameObject Content(string name, string component, Action<GameObject> setup = null)
        {
            return Make("UI/Content/" + name, component, setup);
        }

        private static void Popup(string name, string component, Action<GameObject> setup = null)
        {
            // Popups is appended in call order, so the order of the Popup calls is the order of
            // the holder's guis.
            Popups.Add(CloseKey(Make("UI/WidgetPopupContent/" + name, component, setup)));
        }

        /// <summary>
        /// Unless set up otherwise, the screen's close (else back) button is the one the back key presses. The key
        /// ranks by the panel it is under when pressed; a content that stays at the scene root (Confirm Sell) holds
        /// its own panel at the depth it is shown on.
        /// </summary>
        private static GameObject CloseKey(GameObject go, int depth = -1)
        {
            // Only a non-negative depth adds a panel; the default of -1 leaves the content without
            // one.
            if (depth >= 0) go.AddComponent<UIPanel>().depth = depth;
            // Transform.Find with a plain name searches only direct children. A closeButton takes
            // priority, and backButton is used only when there is none.
            Transform close = go.transform.Find("closeButton") ?? go.transform.Find("backButton");
            // A back key is added only when three things hold: the child exists, it carries
            // NGUI_Button, and no NG_InputAndroidBackButton exists anywhere below, inactive
            // objects included.
            if (close != null && Comp(close.gameObject, "NGUI_Button") != null && go.GetComponentInChildren(FindType("NG_InputAndroidBackButton"), true) == null) MapWorldPrefabs.BackKey(close.gameObject);
            return go;
        }

        /// <summary>A prefab with the component, set up, wired and dressed, registered at path.</summary>
        private static GameObject Make(string path, string component, Action<GameObject> setup)
        {
            // The prefab is named after the last path segment; "UI/Content/Shop Content" gives
            // "Shop Content".
            GameObject go = EngineHost.CreatePrefab(path.Substring(path.LastIndexOf('/') + 1));
            Type type = FindType(component);
            // A type name that does not resolve is only logged. Setup, Wire, Dress and
            // registration still run.
            if (type == null) Console.Error.WriteLine("[Host] no component " + component + " for " + path);
            else if (go.GetComponent(type) == null) go.AddComponent(type);
            // Setup runs before Wire and Dress so that both see every child the setup created.
            // Registration comes last, once the prefab is complete.
            if (setup != null) setup(go);
            Wire(go);
            Dress(go);
            EngineHost.RegisterResource(path, go);
            return go;
        }

        /// <summary>
        /// What the art would supply: every button gets a collider and a label, every bare node the
        /// widgets its callers read (label, sprite, texture).
        /// </summary>
        public static void Dress(GameObject root)
        {
            // The first pass creates children (six stars, a page mark). The second pass collects
            // the hierarchy again, so those new objects are dressed too.
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                Array stars = Get(t.gameObject, "WarriorNodeStarHolder", "stars") as Array;
                // A star holder whose stars array is null or empty is filled with six entries; a
                // non-empty array is left as it is.
                if (Comp(t.gameObject, "WarriorNodeStarHolder") != null && (stars == null || stars.Length == 0)) Arr(t.gameObject, "WarriorNodeStarHolder", "stars", 6);
                // A page indicator copies its first child as the page mark.
                if (Comp(t.gameObject, "PageIndicatorUI") != null && t.childCount == 0) Obj("mark", t, "NGUI_Node");
            }
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                GameObject go = t.gameObject;
                // A button that already has any Collider keeps it; only one with none gets a
                // BoxCollider.
                if (Comp(go, "NGUI_Button") != null && go.GetComponent<Collider>() == null) go.AddComponent<BoxCollider>();
                // The search includes inactive children, so a button with a hidden label gets no
                // second label. New labels use the object's name as their text.
                if (Comp(go, "NGUI_Button") != null && go.GetComponentInChildren<UILabel>(true) == null) Scenes.Button(go, go.name);
                // A node that already has any UIWidget is left alone, including getting no
                // collider from here. A bare node gets all four widget kinds, so callers can read
                // whichever one they need.
                if (Comp(go, "NGUI_Node") != null && go.GetComponent<UIWidget>() == null)
                {
                    go.AddComponent<UILabel>();
                    go.AddComponent<UISprite>();
                    go.AddComponent<UITexture>();
                    go.AddComponent<UI2DSprite>();
                    if (go.GetComponent<Collider>() == null) go.AddComponent<BoxCollider>();
                }
            }
        }

        /// <summary>A button child named after the field (or text), set into the field.</summary>
        public static GameObject Btn(GameObject owner, string component, string field, string text = null)
        {
            // The text defaults to the field name. The field receives the NGUI_Button component,
            // while the GameObject is returned for further wiring.
            GameObject b = Scenes.Button(Obj(field, owner.transform, "NGUI_Button"), text ?? field);
            Set(owner, component, field, b.GetComponent(FindType("NGUI_Button")));
            return b;
        }

        /// <summary>An inspector-wired button (under parent, else the owner): a click calls the method on the owner's component.</summary>
        public static GameObject Click(GameObject owner, string name, string component, string method, GameObject parent = null)
        {
            // The button object carries a BoxCollider but no NGUI_Button, so Dress does not treat
            // it as a button. Its label text is its name.
            GameObject b = Scenes.Button(Obj(name, (parent ?? owner).transform, "BoxCollider"), name);
            InspectorButton click = b.AddComponent<InspectorButton>();
            // The target is the owner's component even when the button sits under another parent
            // such as a phase group.
            click.target = (MonoBehaviour)Comp(owner, component);
            click.method = method;
            return b;
        }

        /// <summary>An array field filled with n children (named by names, or field+index) of its element type.</summary>
        public static Array Arr(GameObject owner, string component, string field, int n, params string[] names)
        {
            Component c = Comp(owner, component);
            // The field may be public or not, but it must be an array for GetElementType to give
            // its element type.
            FieldInfo f = c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Type element = f.FieldType.GetElementType();
            Array array = Array.CreateInstance(element, n);
            for (int i = 0; i < n; i++)
            {
                // Children go directly under the owner. Names come from names first, then field
                // plus index; for example, Arr(go, C, "tabNodes", 5) gives tabNodes0 to tabNodes4.
                GameObject child = Obj(i < names.Length ? names[i] : field + i, owner.transform);
                if (element == typeof(GameObject)) array.SetValue(child, i);
                else if (element == typeof(Transform)) array.SetValue(child.transform, i);
                else array.SetValue(child.AddComponent(element), i);
            }
            f.SetValue(c, array);
            return array;
        }
    }

    /// <summary>A button wired in the inspector: a click calls the named method of the target.</summary>
    public class InspectorButton : MonoBehaviour
    {
        public MonoBehaviour target;
        public string method;

        private void OnClick()
        {
            // GetMethod finds public methods only, and the method is called with no arguments.
            // Without a target, the click does nothing.
            if (target != null) target.GetType().GetMethod(method).Invoke(target, null);
        }
    }

    public static partial class Scenes
    {
        /// <summary>
        /// A content panel and a popup channel both sit at depth 105.
        /// </summary>
        private static readonly int[] ContentDepths = { 5, 6, 7, 15, 25, 45, 85, 105 };
        private static readonly int[] PopupChannels = { 18, 20, 30, 40, 70, 80, 90, 100, 105, 110 };

        /// <summary>
        /// The popup layer a scene with popups needs: the holder of the popup prefabs, one standard
        /// popup per channel (found by its panel depth), and the content panels Panels leaves out.
        /// </summary>
        public static void PopupLayer(Transform parent)
        {
            GameObject holder = Obj("GUIPrefabHolder", parent, "GUIPrefabHolder");
            // The holder receives a copy of Popups as it stands at this call, so popups registered
            // afterwards are not included.
            Set(holder, "GUIPrefabHolder", "guis", UIPrefabs.Popups.ToArray());
            // Popups preload their contents in Awake, before the holder's Start announces it.
            FindType("GUIPrefabHolder").GetField("action").SetValue(null, Comp(holder, "GUIPrefabHolder"));
            foreach (int depth in ContentDepths)
            {
                // InfoPopup looks the depth-85 panel up by its scene name, "_-85 Panel - HUD".
                string name = depth == 85 ? "_-85 Panel - HUD" : "_" + depth + " Panel";
                Obj(name, parent, "UIPanel", "UIPanelManager").GetComponent<UIPanel>().depth = depth;
            }
            foreach (int channel in PopupChannels)
            {
                // Each channel becomes its own popup, named for example "_18 Popup", with a
                // UIPanel at that depth and a BonUI_StandardPopup.
                Obj("_" + channel + " Popup", parent, "UIPanel", "BonUI_StandardPopup").GetComponent<UIPanel>().depth = channel;
            }
        }
    }
}
