/*
 * Runs a tutorial made of ordered modules taken from ModuleList, each with its own steps. Progress
 * (module index, step and end flag) is stored as JSON under one GarnoviaPrefs key. Game code
 * reports events through CheckTutorialTrigger, and the current module answers whether to advance,
 * repeat or end its part. InitCurrentTutorial then runs the step for the current scene and saves.
 * When the module index passes the end of the list, the tutorial is marked ended, saved and
 * uploaded. The object survives scene loads, and the end and lock flags are static.
 */
using Leaderboard;
using RestAPI.Module;
using SceneLoader;
using System.Collections.Generic;
using UnityEngine;

namespace Tutorial
{
    [RequireComponent(typeof (ModuleList))]
    public class TutorialModuleManager : GarnoviaMonoBehaviour
    {
        public const int FUNNEL_DEGIT = 2;
        private const string PREF_KEY = "PREF_TUTORIAL_STATE";
        private const string PREF_MODULE_KEY = "CURRENT_MODULE";
        private const string PREF_MODULE_STEP_KEY = "CURRENT_MODULE_STEP";
        private const string PREF_MODULE_TUTORIAL_END = "TUTORIAL_END";
        private const string SCENE_NAME_GAMEPLAY = "GamePlay";
        private const string SCENE_NAME_MAP_SCENE = "MapScene";

        private int _currentModule;
        private int _currentModuleStep;

        public bool isStartTutorial;
        /// <summary>
        /// Static, and once true it makes CheckTutorialTrigger and LoadTutorialProgress return
        /// early.
        /// </summary>
        public static bool isEndTutorial;
        public static bool lockNguiButtonMode;
        public static string exceptedButtonName;
        /// <summary>
        /// Set only by ForceEndTutorial; it makes Init return at once for the rest of the run and
        /// is never saved.
        /// </summary>
        private static bool _isForceEnded;
        private List<Module> _moduleList;

        public static TutorialModuleManager instance;

        private void Awake()
        {
            instance = this;
        }

        private void Start()
        {
            // Keeps the manager and its progress fields alive across scene changes.
            DontDestroyOnLoad(gameObject);

            // The list is assigned in Start, so Init and CheckTutorialTrigger need Start to have
            // run first.
            _moduleList = GetComponent<ModuleList>().moduleControllers;
        }

        /// <summary>
        /// Loads the local progress, and the server data may then only set the end flag; module and
        /// step always come from the local save. If the tutorial has not ended, the step is moved
        /// back through the module's GetBackwardStep.
        /// </summary>
        public void Init(string jsonField)
        {
            if (_isForceEnded) return;

            LoadTutorialProgress();

            if (!string.IsNullOrEmpty(jsonField) && !jsonField.Equals("{}"))
            {
                if (!isEndTutorial)
                {
                    var jsonParsed = Facebook.MiniJSON.Json.Deserialize(jsonField) as Dictionary<string, object>;
                    if (jsonParsed != null)
                    {
                        // Unlike the local load, this requires the end key, and a server object
                        // without it throws here.
                        isEndTutorial = bool.Parse(jsonParsed[PREF_MODULE_TUTORIAL_END].ToString());
                    }
                }
            }

            if (!isEndTutorial)
            {
                _currentModuleStep = _moduleList[_currentModule].GetBackwardStep(_currentModuleStep);
            }
        }

        public void LoadTutorialProgress()
        {
            //Get tutorial state
            string jsonProgress = GarnoviaPrefs.GetString(PREF_KEY, string.Empty);

            // Once ended, the stored data is not read at all.
            if (isEndTutorial) return;

            //Case with data
            if (!string.IsNullOrEmpty(jsonProgress) && !jsonProgress.Equals("{}"))
            {
                var jsonParsed = Facebook.MiniJSON.Json.Deserialize(jsonProgress) as Dictionary<string, object>;

                if (jsonParsed != null)
                {
                    _currentModule = int.Parse(jsonParsed[PREF_MODULE_KEY].ToString());
                    // The stored step is reduced by one, so a saved 3 loads as 2.
                    _currentModuleStep = int.Parse(jsonParsed[PREF_MODULE_STEP_KEY].ToString()) - 1;

                    // The end key is optional in local data, and the flag stays as it was when the
                    // key is missing.
                    if (jsonParsed.ContainsKey(PREF_MODULE_TUTORIAL_END))
                    {
                        isEndTutorial = bool.Parse(jsonParsed[PREF_MODULE_TUTORIAL_END].ToString());
                    }
                }
                else
                {
                    LogError("Cannot load tutorial data!");
                }
            }
                //Case no data
            else
            {
                // With no usable data the current values are written, so a first run stores module
                // 0, step 0 and end false.
                SaveTutorialProgress();
            }
        }

        public void SaveTutorialProgress()
        {
            // These keys match the ones read by LoadTutorialProgress and Init.
            var dicData = new Dictionary<string, object>();
            dicData.Add(PREF_MODULE_KEY, _currentModule);
            dicData.Add(PREF_MODULE_STEP_KEY, _currentModuleStep);
            dicData.Add(PREF_MODULE_TUTORIAL_END, isEndTutorial);

            var json = Facebook.MiniJSON.Json.Serialize(dicData);
            GarnoviaPrefs.SetString(PREF_KEY, json);
        }

        public enum TutorialTrigger
        {
            AfterAnchorInit = 0,
            AfterLobbyContentCreated = 1,
            MapSceneLoaded = 2,
            GameplaySceneLoaded = 3,
            FinishSwipeTutorial = 4,
            FinishBlinkingTutorialPickup = 5,
            CloseBlinkingTooltip = 6,
            CloudOpenedInGameplayScene = 7,
            OpenChestReward = 8,
            EndMapRewardAnimation = 9,
            MapSelectContentLoaded = 10,
            MapSceneControllerLoaded = 11,
            ClickTutorialSummonButton = 12,
            ClickTutorialBuySummonButton = 13,
            ClickBackFromBuySummon = 14,
            ClickBackAfterFusion = 15,
            ClickBackAfterFusionAnimation = 16,
            ClickTutorialBackFromSummonWindow = 17,
            LobbyContentLoaded = 18,
            ClickTutorialPlayButton = 19,
            ClickTutorialTeamButton = 20,
            ClickTutorialFusionButton = 21,
            ClickTutorialFusionPopupButton = 22,
            ClickTutorialTeamSlotOnPreview = 23,
            DragWarriorToSlot = 24,
            DragWarriorToBaseSlot = 25,
            DragWarriorToMaterialSlot = 26,
            ClickBackButtonAfterDragWarrior = 27,
            CloseChestReward = 28,
            FinishSummoning = 29
        }

        /// <summary>
        /// Returns once ended. Otherwise the current module judges the trigger at the current step.
        /// NextStep runs the step and advances; SameStep runs it without advancing; EndTutorial
        /// runs the step, then moves to the next module and runs its first step. Any other result
        /// does nothing.
        /// </summary>
        public void CheckTutorialTrigger(TutorialTrigger trigger)
        {
            if (CheckIfEndTutorial()) return;

            var result = _moduleList[_currentModule].CheckTutorialTrigger(trigger, _currentModuleStep);

            // isStartTutorial is set by the first trigger seen at module 0, step 0.
            if (_currentModule == 0 && _currentModuleStep == 0
                && !isStartTutorial && !isEndTutorial)
            {
                isStartTutorial = true;
            }

            if (result == Module.TriggerResult.NextStep)
            {
                InitCurrentTutorial(trigger, false);
            }
            else if (result == Module.TriggerResult.SameStep)
            {
                InitCurrentTutorial(trigger, true);
            }
            else if (result == Module.TriggerResult.EndTutorial)
            {
                InitCurrentTutorial(trigger, false);
                MoveToNextModule(trigger);
            }
        }

        /// <summary>
        /// If the new index is past the list, InitCurrentTutorial's end check finishes the tutorial
        /// instead of running a step.
        /// </summary>
        private void MoveToNextModule(TutorialTrigger trigger)
        {
            _currentModule++;
            _currentModuleStep = 0;
            InitCurrentTutorial(trigger, false);
        }

        /// <summary>
        /// The first time the index reaches the module count (3 with three modules), this sets the
        /// flag, saves, refreshes the lobby's free summon notice and uploads data. Later calls
        /// return at the first line, so this runs only once.
        /// </summary>
        private bool CheckIfEndTutorial()
        {
            if (isEndTutorial) return true;

            if (_currentModule >= _moduleList.Count)
            {
                isEndTutorial = true;
                SaveTutorialProgress();

                if (LobbyUIContent.instance != null)
                {
                    LobbyUIContent.instance.RefreshFreeSummonNotification();
                }

                RestAPIController.instance.UploadDataWithUI(null);
            }

            return isEndTutorial;
        }

        /// <summary>
        /// A step runs only in the map or gameplay scene; in other scenes the step stays unchanged,
        /// but progress is still saved.
        /// </summary>
        private void InitCurrentTutorial(TutorialTrigger trigger, bool sameStep)
        {
            if (CheckIfEndTutorial()) return;

            if (AsyncSceneLoader.GetCurrentSceneName().Equals(SCENE_NAME_MAP_SCENE))
            {
                _moduleList[_currentModule].InitMapScene(trigger, _currentModuleStep);
                // The step advances after it has run, so the saved step is the next one to run.
                _currentModuleStep = sameStep ? _currentModuleStep : _currentModuleStep + 1;
            }
            else if (AsyncSceneLoader.GetCurrentSceneName().Equals(SCENE_NAME_GAMEPLAY))
            {
                _moduleList[_currentModule].InitGameplayScene(trigger, _currentModuleStep);
                _currentModuleStep = sameStep ? _currentModuleStep : _currentModuleStep + 1;
            }

            SaveTutorialProgress();
        }

        /// <summary>
        /// Turns the loading of the map or gameplay scene into its matching trigger; other scenes
        /// send none.
        /// </summary>
        public void OnLevelWasLoaded()
        {
            if (AsyncSceneLoader.GetCurrentSceneName().Equals(SCENE_NAME_MAP_SCENE))
            {
                CheckTutorialTrigger(TutorialTrigger.MapSceneLoaded);
            }
            else if (AsyncSceneLoader.GetCurrentSceneName().Equals(SCENE_NAME_GAMEPLAY))
            {
                CheckTutorialTrigger(TutorialTrigger.GameplaySceneLoaded);
            }
        }

        /// <summary>
        /// Loads first so the stored module and step are kept, then sets both flags and saves with
        /// the end flag true. It needs the instance to exist.
        /// </summary>
        public static void ForceEndTutorial()
        {
            instance.LoadTutorialProgress();
            isEndTutorial = true;
            _isForceEnded = true;
            instance.SaveTutorialProgress();
        }
    }
}
