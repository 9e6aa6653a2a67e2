using System;
using UnityEngine;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The scenes as the engine would load them: what each holds (only the components that are in
    /// the build), with the inspector values the code reads. No art: plain objects stand where art would.
    /// </summary>
    public static class Scenes
    {
        public const string Boot = "Boot";

        public static void RegisterAll()
        {
            EngineHost.RegisterScene(Boot, BuildBoot);
            EngineHost.RegisterScene("Title", BuildTitle);
            EngineHost.RegisterScene("SceneTranslator", delegate { });
            EngineHost.RegisterScene("MapScene", BuildMap);
            EngineHost.RegisterScene("GamePlay", BuildGameplay);
            Prefabs.RegisterAll();
        }

        /// <summary>
        /// The boot scene: one object kept across scenes (GameStats calls DontDestroyOnLoad on it) with the
        /// stat tables, the data loaders and the services every scene talks to; the cloud transition,
        /// hints, ads, tutorial and volume objects keep themselves.
        /// </summary>
        private static void BuildBoot()
        {
            GameObject stats = Obj("GameStats", null, "GameStats", "DoOnMainThread", "RestAPI.Module.RestAPIController",
                "FacebookController", "ShopDataLoader", "SummoningDataLoader", "ReviveDataLoader", "LootDataLoader",
                "FusionDataLoader", "FireballDataLoader", "InventoryDataLoader", "LevelDataLoader", "TreasureChestData",
                "WarriorPossiblity", "DailyBonusData", "QuestManager", "HeartController", "PlayerLevelAndXP",
                "Flurry.FlurryController", "PowerUpData", "GarnoviaAndroidPluginAdaptor");
            Set(stats, "HeartController", "maxHeart", 5);
            Set(stats, "HeartController", "hearts", 5);
            Set(stats, "HeartController", "regenerateTime", 1800f);
            Activate(stats);

            GameObject cloudCamera = Obj("Cloud Camera", null, "Camera");
            GameObject clouds = Obj("Clouds", cloudCamera.transform, "CloudController", "Animation", "SceneLoader.AsyncSceneLoader", "UIPanel");
            Set(clouds, "CloudController", "cloudCamera", cloudCamera.GetComponent<Camera>());
            Set(clouds, "CloudController", "cloudsAnimation", clouds.GetComponent<Animation>());
            Set(clouds, "SceneLoader.AsyncSceneLoader", "loadingUIPanel", clouds.GetComponent<UIPanel>());
            Animations.AddCloudClips(clouds);
            Activate(cloudCamera);

            Activate(Obj("HintOnLoadLevel", null, "HintOnLoadLevel"));
            Activate(Obj("AdsController", null, "AdsController"));
            Activate(Obj("Nut_VolumeAdjust", null, "Nut_VolumeAdjust"));
            GameObject tutorial = Obj("TutorialModuleManager", null, "Tutorial.TutorialModuleManager", "Tutorial.ModuleList",
                "Tutorial.TutorialGameplayModule", "Tutorial.TutorialSummonModule", "Tutorial.TutorialTeamSettingModule");
            Activate(tutorial);
        }

        /// <summary>Title: the update check, the login buttons and the driver that takes a login to the map.</summary>
        private static void BuildTitle()
        {
            GameObject root = Obj("UI Root", null, "UIRoot", "UIPanel");
            GameObject checker = Obj("StartUpChecker", root.transform, "StartUpChecker");
            Set(checker, "StartUpChecker", "isTestParse", false);
            Set(checker, "StartUpChecker", "isTestFlurry", false);
            Button(Obj("NoInternetRetry", Obj("noInternetPopup", checker.transform).transform, "GuiButton"), "Retry");

            GameObject fb = Obj("FBmanager", root.transform, "FBmanager");
            GameObject fbLogin = Button(Obj("FBloginButton", fb.transform, "GuiButton"), "Facebook");
            GameObject guest = Button(Obj("GuestLoginButton", fb.transform, "NGUI_Button"), "Guest");
            GameObject loading = Obj("LoadingText", fb.transform, "UILabel");
            Set(fb, "FBmanager", "FBloginButton", fbLogin.transform);
            Set(fb, "FBmanager", "GuestLoginButton", guest.transform);
            Set(fb, "FBmanager", "LoadingText", loading.transform);
            Set(fb, "FBmanager", "loadingTextLabel", loading.GetComponent<UILabel>());

            GameObject title = Obj("TitleSceneController", root.transform, "TitleSceneController", "FPSSetup", "Nut_ScreenNoSleep", "InitSceneAudio");
            Set(title, "TitleSceneController", "guestLoginButton", Comp(guest, "NGUI_Button"));
            Panels(root.transform);
            Activate(root);
        }

        private static void BuildMap()
        {
            GameObject root = Obj("UI Root", null, "UIRoot", "UIPanel");
            Obj("MapSceneController", root.transform, "MapSceneController", "MapSceneSoundController");
            Panels(root.transform);
            Activate(root);
        }

        private static void BuildGameplay()
        {
            GameObject root = Obj("GamePlay", null, "GamePlayMapManager", "BaseGameplayEvents", "PowerUpManager", "PatternManager",
                "PoolManager", "IntroCutSceneManager", "CompanionManager", "GamePlayPlayerData", "GameplaySoundController");
            GameObject ui = Obj("UI Root", null, "UIRoot", "UIPanel", "GameplayHUDController");
            Obj("Player", root.transform, "PlayerController", "BoxCollider", "Rigidbody");
            Panels(ui.transform);
            Activate(ui);
            Activate(root);
        }

        /// <summary>A clickable object with a collider and a label child, as an NGUI button is built.</summary>
        public static GameObject Button(GameObject go, string text)
        {
            if (go.GetComponent<BoxCollider>() == null) go.AddComponent<BoxCollider>();
            GameObject label = Obj("Label", go.transform, "UILabel");
            label.GetComponent<UILabel>().text = text;
            label.SetActive(true);
            return go;
        }

        /// <summary>The panels that contents and popups are shown on, found by their depth.</summary>
        public static void Panels(Transform parent)
        {
            foreach (int depth in new[] { -85, 0, 10, 20, 30, 40, 50, 60, 70, 80, 90, 95, 100, 110, 120 })
            {
                GameObject panel = Obj("_" + depth + " Panel" + (depth == -85 ? " - HUD" : string.Empty), parent, "UIPanel", "UIPanelManager");
                panel.GetComponent<UIPanel>().depth = depth;
            }
        }
    }
}
