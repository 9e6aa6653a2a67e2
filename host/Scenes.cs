using System;
using UnityEngine;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The scenes as the engine would load them: what each holds (only the components that are in
    /// the build), with the inspector values the code reads. No art: plain objects stand where art would.
    /// </summary>
    public static partial class Scenes
    {
        public const string Boot = "Preload";

        public static void RegisterAll()
        {
            EngineHost.RegisterScene(Boot, BuildBoot);
            EngineHost.RegisterScene("Title", BuildTitle);
            EngineHost.RegisterScene("SceneTranslator", delegate { Activate(MusicRoot("SceneTranslator")); });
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
            // The loaders come first: the others read their tables from Start on.
            GameObject stats = Obj("GameStats", null, "LevelDataLoader", "PlayerLevelAndXP", "ShopDataLoader", "SummoningDataLoader",
                "ReviveDataLoader", "LootDataLoader", "FusionDataLoader", "FusionManager", "FireballDataLoader", "InventoryDataLoader",
                "TreasureChestData", "WarriorPossiblity", "DailyBonusData", "PowerUpData", "GameStats", "DoOnMainThread",
                "RestAPI.Module.RestAPIController", "FacebookController", "QuestManager", "HeartController", "Flurry.FlurryController");
            Set(stats, "HeartController", "maxHeart", 5);
            Set(stats, "HeartController", "hearts", 5);
            Set(stats, "HeartController", "allowBonusHearth", true);
            Activate(stats);

            GameObject cloudCamera = Obj("Cloud Camera", null, "Camera");
            GameObject clouds = Obj("Clouds", cloudCamera.transform, "CloudController", "Animation", "SceneLoader.AsyncSceneLoader", "UIPanel");
            Set(clouds, "CloudController", "cloudCamera", cloudCamera.GetComponent<Camera>());
            Set(clouds, "CloudController", "cloudsAnimation", clouds.GetComponent<Animation>());
            Set(clouds, "SceneLoader.AsyncSceneLoader", "loadingUIPanel", clouds.GetComponent<UIPanel>());
            Animations.AddCloudClips(clouds);
            Activate(cloudCamera);

            // The loading hint: one hint key drawn at random into the description label.
            GameObject hint = Obj("HintOnLoadLevel", null, "HintOnLoadLevel");
            GameObject hintLabel = Obj("hintDescription", hint.transform, "UILabel", "NGUI_Node");
            Set(hint, "HintOnLoadLevel", "hintDescription", Comp(hintLabel, "NGUI_Node"));
            Set(hint, "HintOnLoadLevel", "keyLocalize", new[] { "LoadingScene_Hint_1", "LoadingScene_Hint_2" });
            Set(hint, "HintOnLoadLevel", "labels", new[] { hintLabel.GetComponent<UILabel>() });
            Activate(hint);
            Activate(Obj("AdsController", null, "AdsController"));
            // The guided first session: play a run, then summon, set the team and fuse, in that order.
            string[] modules = { "Tutorial.Modules.TutorialGameplayModule", "Tutorial.Modules.TutorialSummonModule", "Tutorial.Modules.TutorialTeamSettingModule", "Tutorial.UI.TutorialFusionModule" };
            GameObject tutorial = Obj("TutorialModuleManager", null, "Tutorial.TutorialModuleManager", "Tutorial.ModuleList");
            System.Collections.IList list = (System.Collections.IList)Get(tutorial, "Tutorial.ModuleList", "moduleControllers");
            foreach (string module in modules) list.Add(Obj(module, tutorial.transform, module).GetComponent(FindType(module)));
            Activate(tutorial);
        }

        /// <summary>Title: the update check, the login buttons and the driver that takes a login to the map.</summary>
        private static void BuildTitle()
        {
            GameObject root = Obj("UI Root", null, "UIRoot", "UIPanel", "Nut_TapToPlayLabel");
            GameObject checker = Obj("StartUpChecker", root.transform, "StartUpChecker");
            Set(checker, "StartUpChecker", "isTestParse", false);
            Set(checker, "StartUpChecker", "isTestFlurry", false);
            GameObject noInternet = Obj("noInternetPopup", checker.transform);
            noInternet.SetActive(false);
            GameObject retry = Button(Obj("NoInternetRetry", noInternet.transform, "GuiButton"), "Retry");
            GameObject skip = Button(Obj("NoInternetSkip", noInternet.transform, "GuiButton"), "Skip");
            Set(retry, "GuiButton", "buttonType", GuiButton.ButtonType.NoInternetRetry);
            Set(skip, "GuiButton", "buttonType", GuiButton.ButtonType.NoInternetSkip);
            Set(checker, "StartUpChecker", "noInternetPopup", noInternet.transform);
            Set(checker, "StartUpChecker", "checkInternetButton", retry.transform);
            Set(checker, "StartUpChecker", "retryLabel", retry.GetComponentInChildren<UILabel>());
            Set(checker, "StartUpChecker", "checkInternetLoader", Obj("checkInternetLoader", noInternet.transform).transform);
            Set(checker, "StartUpChecker", "checkInternetLabel", Obj("checkInternetLabel", noInternet.transform, "UILabel").GetComponent<UILabel>());

            GameObject fb = Obj("FBmanager", root.transform, "FBmanager");
            GameObject fbLogin = Button(Obj("FBloginButton", fb.transform, "GuiButton"), "Facebook");
            GameObject guest = Button(Obj("GuestLoginButton", fb.transform, "NGUI_Button"), "Guest");
            GameObject loading = Obj("LoadingText", fb.transform, "UILabel");
            Set(fb, "FBmanager", "FBloginButton", fbLogin.transform);
            Set(fb, "FBmanager", "GuestLoginButton", guest.transform);
            Set(fb, "FBmanager", "LoadingText", loading.transform);
            Set(fb, "FBmanager", "loadingTextLabel", loading.GetComponent<UILabel>());

            Music(root.transform);
            Activate(Obj("Nut_VolumeAdjust", null, "Nut_VolumeAdjust"));
            GameObject title = Obj("TitleSceneController", root.transform, "TitleSceneController", "FPSSetup", "Nut_ScreenNoSleep");
            Set(title, "TitleSceneController", "guestLoginButton", Comp(guest, "NGUI_Button"));
            Panels(root.transform);
            Activate(root);
        }

        /// <summary>A scene that only holds its music player.</summary>
        private static GameObject MusicRoot(string name)
        {
            GameObject root = Obj(name, null);
            Music(root.transform);
            return root;
        }

        /// <summary>The scene's music player, found by name.</summary>
        public static void Music(Transform parent)
        {
            Obj("PlaylistController", parent, "PlaylistController", "AudioSource", "InitSceneAudio");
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
