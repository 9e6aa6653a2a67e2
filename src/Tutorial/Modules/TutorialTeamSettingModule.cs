/*
 * Drives the team-setting part of the tutorial as six steps numbered 0 to 5. CheckTutorialTrigger
 * advances a step only when its matching trigger arrives, and ends the tutorial at step 4 or 5.
 * InitMapScene then prepares the lobby for the new step: it switches the
 * TutorialTeamSettingContent overlay between phases, opens and closes TeamPreviewPopup, and
 * presses the real team and close buttons through their delegates. Each overlay phase copies
 * positions from the popup that the step before it opened.
 */
using Tutorial.UI;
using UnityEngine;

namespace Tutorial.Modules
{
    public class TutorialTeamSettingModule : Module
    {

        private const int MODULE_INDEX = 3;

        private const int STEP_START = 0;
        private const int STEP_HIT_TEAM_SLOT = 1;
        private const int STEP_DRAG_AND_DROP = 2;
        private const int STEP_HIT_BACK = 3;
        private const int STEP_BACK_TO_MAP = 4;
        private const int STEP_END = 5;

        /// <summary>
        /// Steps 0 to 2 map back to STEP_START and steps 3 and up map to STEP_END, so 2 gives 0 and
        /// 4 gives 5.
        /// </summary>
        public override int GetBackwardStep(int currentStep)
        {
            if (currentStep < STEP_HIT_BACK)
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
                // The real play node is hidden while the overlay's play-button phase shows a copy
                // of it, and it is shown again at step 1.
                LobbyUIContent.instance.playNode.gameObject.SetActive(false);
                TutorialTeamSettingContent.Show();
            }
            else if (currentStep.Equals(STEP_HIT_TEAM_SLOT))
            {

                LobbyUIContent.instance.playNode.gameObject.SetActive(true);
                // The slot phase is shown from inside the popup's callback, because its coroutine
                // reads TeamPreviewPopup.instance when it starts.
                TeamPreviewPopup.Show(0, (state) =>
                {
                    TutorialTeamSettingContent.instance.ShowTeamSlotPhase();
                });
            }
            else if (currentStep.Equals(STEP_DRAG_AND_DROP))
            {
                // The team button is pressed before ShowDragAndDropPhase, because that method's
                // coroutine reads TeamSettingPopup.controller on its first run.
                TeamPreviewPopup.instance.teamButton.buttonClickedDelegate();
                TeamPreviewPopup.Hide();
                TutorialTeamSettingContent.instance.ShowDragAndDropPhase();
            }
            else if (currentStep.Equals(STEP_HIT_BACK))
            {
                Flurry.FlurryController.instance.LogEvent("TUTORIAL_TEAM_DRAG_WARRIOR");
                TutorialTeamSettingContent.instance.ShowBackButtonPhase();
            }
            else if (currentStep.Equals(STEP_BACK_TO_MAP))
            {
                // Closes the team setting popup through its real close button, then hides the
                // preview and deactivates the overlay.
                TeamSettingPopup.controller.closeButton.buttonClickedDelegate();
                TeamPreviewPopup.Hide();
                TutorialTeamSettingContent.Hide();
            }
        }

        public override void InitGameplayScene(TutorialModuleManager.TutorialTrigger trigger, int currentStep)
        {

        }

        public override TriggerResult CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger trigger, int currentStep)
        {
            var triggerResult = TriggerResult.None;

            // This check sits outside the chain below, which has no branch for step 0, so the
            // NextStep it sets stands.
            if (trigger.Equals(TutorialModuleManager.TutorialTrigger.LobbyContentLoaded) && currentStep.Equals(STEP_START))
            {
                triggerResult = TriggerResult.NextStep;
            }

            if (trigger.Equals(TutorialModuleManager.TutorialTrigger.ClickTutorialPlayButton) && currentStep.Equals(STEP_HIT_TEAM_SLOT))
            {
                triggerResult = TriggerResult.NextStep;
            }
            else if (trigger.Equals(TutorialModuleManager.TutorialTrigger.ClickTutorialTeamSlotOnPreview) && currentStep.Equals(STEP_DRAG_AND_DROP))
            {
                triggerResult = TriggerResult.NextStep;
            }
            else if (trigger.Equals(TutorialModuleManager.TutorialTrigger.DragWarriorToSlot) && currentStep.Equals(STEP_HIT_BACK))
            {
                triggerResult = TriggerResult.NextStep;
            }
            else if (trigger.Equals(TutorialModuleManager.TutorialTrigger.ClickBackButtonAfterDragWarrior) && currentStep.Equals(STEP_BACK_TO_MAP))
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
