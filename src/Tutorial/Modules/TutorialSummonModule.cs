/*
 * Drives the summon part of the tutorial as six steps numbered 0 to 5. CheckTutorialTrigger
 * decides from a trigger and the current step whether to advance, stay or end. InitMapScene then
 * sets up the lobby for the step it is given. It shows, moves or hides the
 * TutorialSummoningContent overlay and presses the real buttons through their click delegates.
 * Each step's overlay call relies on UI that the step before it opened, so the steps must run in
 * order.
 */
using Tutorial.UI;
using UnityEngine;

namespace Tutorial.Modules
{
    public class TutorialSummonModule : Module
    {
        private const int MODULE_INDEX = 2;

        private const int STEP_START = 0;
        private const int STEP_CLICK_LOBBY_SUMMON_BUTTON = 1;
        private const int STEP_CLICK_BUY_SUMMON_BUTTON = 2;
        private const int STEP_CLICKING_BACK_AFTER_SUMMON = 3;
        private const int STEP_CLICKING_BACK_IN_SUMMON_WINDOW = 4;
        private const int STEP_END = 5;

        /// <summary>
        /// Collapses any step into a restart or a finish. Steps 0 and 1 return STEP_START and steps
        /// 2 and up return STEP_END, so 1 gives 0 and 3 gives 5.
        /// </summary>
        public override int GetBackwardStep(int currentStep)
        {
            if (currentStep < STEP_CLICK_BUY_SUMMON_BUTTON)
            {
                return STEP_START;
            }
            else
            {
                return STEP_END;
            }

        }

        public override void InitMapScene(TutorialModuleManager.TutorialTrigger trigger, int currentStep)
        {
            if (currentStep.Equals(STEP_START))
            {
                // The real summon button stays hidden while the overlay shows its own copy, and is
                // only turned back on at step 4.
                LobbyUIContent.instance.summonButton.SetActive(false);
                TutorialSummoningContent.Show();
            }
            else if (currentStep.Equals(STEP_CLICK_LOBBY_SUMMON_BUTTON))
            {
                Flurry.FlurryController.instance.LogEvent("TUTORIAL_MAP_CLICK_SUMMON");
                // The tab delegate is called before ShowSummonBuyClickButton, because that
                // method's coroutine reads SummonWarriorPopup.instance as soon as it starts.
                LobbyUIContent.instance.tabButtons[0].buttonClickedDelegate();
                TutorialSummoningContent.instance.ShowSummonBuyClickButton();
            }
            else if(currentStep.Equals(STEP_CLICK_BUY_SUMMON_BUTTON))
            {
                Flurry.FlurryController.instance.LogEvent("TUTORIAL_SUMMON_CLICK_1WARRIOR");
                SummonWarriorPopup.instance.summonButtons[0].buttonClickedDelegate();
            }
            else if (currentStep.Equals(STEP_CLICKING_BACK_AFTER_SUMMON))
            {
                TutorialSummoningContent.instance.ShowSummonBackButton();
            }
            else if(currentStep.Equals(STEP_CLICKING_BACK_IN_SUMMON_WINDOW))
            {
                // Presses the popup's real back button and then destroys the overlay; after Hide,
                // TutorialSummoningContent.instance is null.
                SummonWarriorPopup.instance.backButton.buttonClickedDelegate();
                TutorialSummoningContent.Hide();
                LobbyUIContent.instance.summonButton.SetActive(true);
            }

        }

        public override void InitGameplayScene(TutorialModuleManager.TutorialTrigger trigger, int currentStep)
        {

        }

        public override TriggerResult CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger trigger, int currentStep)
        {
            var triggerResult = TriggerResult.None;

            // This check stands apart from the chain below, which has no branch matching step 0,
            // so the NextStep it sets is kept.
            if (trigger.Equals(TutorialModuleManager.TutorialTrigger.LobbyContentLoaded) && currentStep.Equals(STEP_START))
            {
                triggerResult = TriggerResult.NextStep;
            }

            // Each step advances only on its own trigger. A mismatch, such as
            // ClickTutorialSummonButton at step 2, falls through and returns None.
            if (trigger.Equals(TutorialModuleManager.TutorialTrigger.ClickTutorialSummonButton) && currentStep.Equals(STEP_CLICK_LOBBY_SUMMON_BUTTON))
            {
                triggerResult = TriggerResult.NextStep;
            }
            else if (trigger.Equals(TutorialModuleManager.TutorialTrigger.ClickTutorialBuySummonButton) && currentStep.Equals(STEP_CLICK_BUY_SUMMON_BUTTON))
            {
                triggerResult = TriggerResult.NextStep;
            }
            else if (trigger.Equals(TutorialModuleManager.TutorialTrigger.ClickBackFromBuySummon) && currentStep.Equals(STEP_CLICKING_BACK_AFTER_SUMMON))
            {
                triggerResult = TriggerResult.NextStep;
            }
            else if(trigger.Equals(TutorialModuleManager.TutorialTrigger.ClickTutorialBackFromSummonWindow) && currentStep.Equals(STEP_CLICKING_BACK_IN_SUMMON_WINDOW))
            {
                triggerResult = TriggerResult.EndTutorial;
            }
            else if (currentStep.Equals(STEP_END))
            {
                triggerResult = TriggerResult.EndTutorial;
            }

            return triggerResult;
        }

    }
}
