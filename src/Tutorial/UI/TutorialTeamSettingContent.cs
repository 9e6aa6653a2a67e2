/*
 * Shows the team-setting tutorial overlay in one of four phases: play button, team slot, drag and
 * drop, and back button. Each Show...Phase method activates its own phase object and deactivates
 * the other three. It also stops every coroutine on the overlay and starts one that copies the
 * positions of real lobby and popup controls onto the overlay's transforms for three seconds. The
 * Trigger methods log an analytics event and pass the matching trigger to TutorialModuleManager.
 * Hide deactivates the overlay rather than destroying it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Tutorial.UI
{
    public class TutorialTeamSettingContent : UIContent
    {
        private const int CONTENT_DEPTH = 95;
        private const string CONTENT_NAME = "Widget - Tutorial Team Setting";

        public GameObject playButtonPhase;
        public GameObject teamSlotButtonPhase;
        public GameObject dragAndDropPhase;
        public GameObject backButtonPhase;

        /// <summary>
        /// The coroutine of each phase moves these every frame onto a real control.
        /// </summary>
        public Transform playButton;
        public Transform teamSlot;
        public Transform fusionBlock;
        public Transform summonBlock;
        public Transform backBlock;
        public Transform leftInventoryBlock;
        public Transform rightInventoryBlock;
        public Transform plusCoinsBlock;
        public Transform plusGemsBlock;
        public Transform backButton;

        public static TutorialTeamSettingContent instance;

        public static TutorialTeamSettingContent Show()
        {
            instance = UIContent.GetContent(CONTENT_NAME, CONTENT_DEPTH) as TutorialTeamSettingContent;
            // instance is assigned before the phase call, because ShowPlayButtonPhase starts its
            // coroutine through instance.
            instance.ShowPlayButtonPhase();
            return instance;
        }

        public static void Hide()
        {
            // Needs instance to be set. The object is deactivated, not destroyed, which also stops
            // its coroutines.
            instance.gameObject.SetActive(false);
            instance = null;
        }

        public void TriggerPlayButton()
        {
            Flurry.FlurryController.instance.LogEvent("TUTORIAL_MAP_CLICK_PLAY2");
            TutorialModuleManager.instance.CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger.ClickTutorialPlayButton);
        }

        public void TriggerTeamSlotButton()
        {
            Flurry.FlurryController.instance.LogEvent("TUTORIAL_MAP_CLICK_TEAMWARRIOR");
            TutorialModuleManager.instance.CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger.ClickTutorialTeamSlotOnPreview);
        }

        public void TriggerDragAndDrop()
        {
            Flurry.FlurryController.instance.LogEvent("TUTORIAL_TEAM_DRAG_WARRIOR");
            TutorialModuleManager.instance.CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger.DragWarriorToSlot);
        }

        public void TriggerBackButton()
        {
            Flurry.FlurryController.instance.LogEvent("TUTORIAL_TEAM_CLICK_BACK");
            TutorialModuleManager.instance.CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger.ClickBackButtonAfterDragWarrior);
        }

        public void ShowPlayButtonPhase()
        {
            // StopAllCoroutines ends the tracker of the previous phase, so only one phase moves
            // its blocks at a time.
            instance.StopAllCoroutines();
            instance.StartCoroutine("AdjustButtonPlayphase");

            playButtonPhase.SetActive(true);
            teamSlotButtonPhase.SetActive(false);
            dragAndDropPhase.SetActive(false);
            backButtonPhase.SetActive(false);
        }

        public void ShowTeamSlotPhase()
        {
            instance.StopAllCoroutines();
            instance.StartCoroutine("AdjustButtonTeamSlotphase");

            playButtonPhase.SetActive(false);
            teamSlotButtonPhase.SetActive(true);
            dragAndDropPhase.SetActive(false);
            backButtonPhase.SetActive(false);
        }

        public void ShowDragAndDropPhase()
        {
            instance.StopAllCoroutines();
            instance.StartCoroutine("AdjustButtonDragAndDropPhase");

            playButtonPhase.SetActive(false);
            teamSlotButtonPhase.SetActive(false);
            dragAndDropPhase.SetActive(true);
            backButtonPhase.SetActive(false);
        }

        public void ShowBackButtonPhase()
        {
            instance.StopAllCoroutines();
            instance.StartCoroutine("AdjustButtonBackPhase");

            playButtonPhase.SetActive(false);
            teamSlotButtonPhase.SetActive(false);
            dragAndDropPhase.SetActive(false);
            backButtonPhase.SetActive(true);
        }

        /// <summary>
        /// Each tracker records its start time and copies positions once per frame until Time.time
        /// is 3 seconds past it, for example from 20.0 to 23.0.
        /// </summary>
        private IEnumerator AdjustButtonPlayphase()
        {
            var currentTime = Time.time;

            var realPlayButton = LobbyUIContent.instance.playNode.transform;

            while (Time.time < currentTime + 3)
            {
                playButton.position = realPlayButton.position;

                yield return new WaitForEndOfFrame();
            }
        }

        private IEnumerator AdjustButtonTeamSlotphase()
        {
            var currentTime = Time.time;

            // Reads the preview's first team slot at start, so TeamPreviewPopup.instance must
            // exist; the module starts this phase from the popup's Show callback.
            var realTeamSlot = TeamPreviewPopup.instance.heroFirstTeamslot;

            while (Time.time < currentTime + 3)
            {
                teamSlot.position = realTeamSlot.position;

                yield return new WaitForEndOfFrame();
            }
        }

        private IEnumerator AdjustButtonDragAndDropPhase()
        {
            var currentTime = Time.time;

            // All seven targets are fetched when the coroutine starts, so
            // TeamSettingPopup.controller and CoinsAndCashStatusBar.controller must be ready by
            // then.
            var realFusionBlock = TeamSettingPopup.controller.fusionButton.transform;
            var realSummonBlock = TeamSettingPopup.controller.summonButton.transform;
            var realBackBlock = TeamSettingPopup.controller.closeButton.transform;
            var realLeftInventoryBlock = TeamSettingPopup.controller.leftButton.transform;
            var realRightInventoryBlock = TeamSettingPopup.controller.rightButton.transform;
            var realPlusCoinsBlock = CoinsAndCashStatusBar.controller.plusButtons[0].transform;    // 0 = Coins
            var realPlusGemsBlock = CoinsAndCashStatusBar.controller.plusButtons[1].transform;      // 1 = Gem

            while (Time.time < currentTime + 3)
            {
                // All seven blocks move together each frame, each onto the real control of the
                // same name.
                fusionBlock.position = realFusionBlock.position;
                summonBlock.position = realSummonBlock.position;
                backBlock.position = realBackBlock.position;
                leftInventoryBlock.position = realLeftInventoryBlock.position;
                rightInventoryBlock.position = realRightInventoryBlock.position;
                plusCoinsBlock.position = realPlusCoinsBlock.position;
                plusGemsBlock.position = realPlusGemsBlock.position;

                yield return new WaitForEndOfFrame();
            }
        }

        private IEnumerator AdjustButtonBackPhase()
        {
            var currentTime = Time.time;

            // The back copy follows the same close button that the module presses at step 4.
            var realBackButton = TeamSettingPopup.controller.closeButton.transform;

            while (Time.time < currentTime + 3)
            {
                backButton.position = realBackButton.position;

                yield return new WaitForEndOfFrame();
            }
        }


    }
}
