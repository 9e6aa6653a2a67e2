/*
 * A two-step start button for the tutorial map. Presses are gated by isCanClick, which starts
 * false, so the first press only arms a 2 unit timer and is otherwise ignored. After a handled
 * press, clicks lock until a 1 unit timer runs out. The first handled press goes to the gameplay
 * scene and relabels the button to start. The next one logs the start and calls the team preview's
 * start button, after which every press is ignored.
 */
using SceneLoader;
using Tutorial;
using UnityEngine;

namespace Tutorial
{
    public class PlayTutorialButton : GarnoviaMonoBehaviour
    {
        private const string START_STRING_KEY = "GameMap_MenuBar_Start";
        private const string START_DESC_KEY = "T_TOOLTIP_01_STEP_02";
        public UILabel playButtonLabel;
        public UILabel playStateMasterLabel;
        public GameObject masterGameObject;
        public GameObject masterTooltipGameObject;
        private bool teamPreviewShown;
        private bool isCanClick;
        private bool isStartedGame;

        public void StartPlayTutorial()
        {
            if (isStartedGame) return;

            // Every press while locked schedules one more timer that unlocks clicks.
            if (!isCanClick)
            {
                TimerAlarm.LazyTimer(2, () => { isCanClick = true; });
                return;
            }

            isCanClick = false;

            TimerAlarm.LazyTimer(1, () => { isCanClick = true; });

            if (teamPreviewShown)
            {
                if (GarnoviaPrefs.GetInt("isSFXEnable", 1) == 1)
                {
                    MasterAudio.PlaySound("Tap");
                }
                Flurry.FlurryController.instance.LogEvent("TUTORIAL_MAP_CLICK_START");
                isStartedGame = true;

                TeamPreviewPopup.instance.StartButton(false);
            }
            else
            {
                if (GarnoviaPrefs.GetInt("isSFXEnable", 1) == 1)
                {
                    MasterAudio.PlaySound("Tap");
                }
                Flurry.FlurryController.instance.LogEvent("TUTORIAL_MAP_CLICK_PLAY");
                MapSelectContent.instance.GoToGameplayScene(0);
                playStateMasterLabel.text = Nut_StringLocalize.instance.GetString(START_DESC_KEY);
                playButtonLabel.text = Nut_StringLocalize.instance.GetString(START_STRING_KEY);
            }
            // Flips between the two branches; once the start branch has set isStartedGame, later
            // presses return at the first check.
            teamPreviewShown = !teamPreviewShown;
        }
    }
}
