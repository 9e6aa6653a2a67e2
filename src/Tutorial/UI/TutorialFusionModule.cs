/*
 * Runs the steps of the fusion tutorial in the lobby and map UI: the team button, the fusion
 * popup, dragging a base warrior and then a material warrior, pressing fusion, and going back.
 * InitMapScene sets up TutorialFusionContent and the lobby for each step, and CheckTutorialTrigger
 * decides which trigger moves each step on. InitGameplayScene is empty because every step runs on
 * the map side. The static drag flags are switched per step to limit which slot a warrior may be
 * dropped into.
 */
using UnityEngine;

namespace Tutorial.UI
{
	public class TutorialFusionModule : Module
	{
		private const int MODULE_INDEX = 5;

		private const int STEP_START = 0;
		private const int STEP_CLICK_TEAM_SETTING = 1;
		private const int STEP_CLICK_FUSION = 2;
		private const int STEP_DRAG_BASE_WARRIOR = 3;
		private const int STEP_DRAG_MATERIAL_WARRIOR = 4;
		private const int STEP_CLICK_FUSION_BUTTON = 5;
		private const int STEP_CLICK_BACK_AFTER_FUSION_ANIMATION = 6;
		private const int STEP_END = 7;

		/// <summary>
		/// Both flags start true. Step 2 blocks material drops, step 3 blocks base drops and allows
		/// material drops, and step 4 allows base drops again.
		/// </summary>
		public static bool isAbleToDragToBase = true;
		public static bool isAbleToDragToMaterial = true;

		/// <summary>
		/// For example, step 4 restarts the tutorial from 0, and any step from 5 on resumes at the
		/// end.
		/// </summary>
		public override int GetBackwardStep(int currentStep)
		{
			if (currentStep < STEP_CLICK_FUSION_BUTTON)
			{
				return STEP_START;
			}

			return STEP_END;
		}

		public override void InitMapScene(TutorialModuleManager.TutorialTrigger trigger, int currentStep)
		{
			if (currentStep.Equals(STEP_START))
			{
				TutorialFusionContent.Show();

				// The real team button is hidden at the start and only shown again at step 1.
				LobbyUIContent.instance.teamButton.SetActive(false);
			}
			else if (currentStep.Equals(STEP_CLICK_TEAM_SETTING))
			{
				LobbyUIContent.instance.teamButton.SetActive(true);
				// Invokes the delegate of lobby tab 1 directly, as if that tab had been clicked.
				LobbyUIContent.instance.tabButtons[1].buttonClickedDelegate();

				TutorialFusionContent.instance.ShowTeamSettingPhase();
			}
			else if (currentStep.Equals(STEP_CLICK_FUSION))
			{
				FusionPopup.Show();
				TutorialFusionContent.instance.ShowDragSettingPhase();
				TutorialFusionContent.instance.ShowDragBaseWarriorState();

				isAbleToDragToMaterial = false;
			}
			else if (currentStep.Equals(STEP_DRAG_BASE_WARRIOR))
			{
				isAbleToDragToBase = false;
				isAbleToDragToMaterial = true;

				Flurry.FlurryController.instance.LogEvent("TUTORIAL_FUSION_DRAG_BASEWARRIOR");

				TutorialFusionContent.instance.ShowDragMaterialWarriorState();
			}
			else if (currentStep.Equals(STEP_DRAG_MATERIAL_WARRIOR))
			{
				isAbleToDragToBase = true;

				Flurry.FlurryController.instance.LogEvent("TUTORIAL_FUSION_DRAG_FUSIONWARRIOR");

				TutorialFusionContent.instance.ToggleShowHand(false);
				TutorialFusionContent.instance.ShowFusionButtonState();
			}
			else if (currentStep.Equals(STEP_CLICK_FUSION_BUTTON))
			{
				TutorialFusionContent.instance.HideDragState();
			}
			else if (currentStep.Equals(STEP_CLICK_BACK_AFTER_FUSION_ANIMATION))
			{
				Flurry.FlurryController.instance.LogEvent("TUTORIAL_FUSION_CLICK_FUSION");

				TutorialFusionContent.instance.ShowBackButtonAfterSummonAnimation();
			}
			else if (currentStep.Equals(STEP_END))
			{
				Flurry.FlurryController.instance.LogEvent("TUTORIAL_OLDWARRIORINFO_CLICK_BACK");

				TutorialFusionContent.Hide();
				// The close button's delegate is run before the popup is hidden, so the popup's
				// own close handling also happens.
				FusionPopup.controller.closeButton.buttonClickedDelegate();
				FusionPopup.Hide();
			}
		}

		public override void InitGameplayScene(TutorialModuleManager.TutorialTrigger trigger, int currentStep)
		{
		}

		public override TriggerResult CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger trigger, int currentStep)
		{
			TriggerResult result = TriggerResult.None;

			// This check stands outside the else-if chain below; for step 0 none of the later
			// branches match, so a lobby load still gives NextStep.
			if (trigger.Equals(TutorialModuleManager.TutorialTrigger.LobbyContentLoaded) && currentStep.Equals(STEP_START))
			{
				result = TriggerResult.NextStep;
			}

			if (trigger.Equals(TutorialModuleManager.TutorialTrigger.ClickTutorialTeamButton) && currentStep.Equals(STEP_CLICK_TEAM_SETTING))
			{
				result = TriggerResult.NextStep;
			}
			else if (trigger.Equals(TutorialModuleManager.TutorialTrigger.ClickTutorialFusionPopupButton) && currentStep.Equals(STEP_CLICK_FUSION))
			{
				result = TriggerResult.NextStep;
			}
			else if (trigger.Equals(TutorialModuleManager.TutorialTrigger.DragWarriorToBaseSlot) && currentStep.Equals(STEP_DRAG_BASE_WARRIOR))
			{
				result = TriggerResult.NextStep;
			}
			else if (trigger.Equals(TutorialModuleManager.TutorialTrigger.DragWarriorToMaterialSlot) && currentStep.Equals(STEP_DRAG_MATERIAL_WARRIOR))
			{
				result = TriggerResult.NextStep;
			}
			else if (trigger.Equals(TutorialModuleManager.TutorialTrigger.ClickTutorialFusionButton) && currentStep.Equals(STEP_CLICK_FUSION_BUTTON))
			{
				result = TriggerResult.NextStep;
			}
			else if (trigger.Equals(TutorialModuleManager.TutorialTrigger.ClickBackAfterFusionAnimation) && currentStep.Equals(STEP_CLICK_BACK_AFTER_FUSION_ANIMATION))
			{
				result = TriggerResult.NextStep;
			}
			else if (trigger.Equals(TutorialModuleManager.TutorialTrigger.ClickBackAfterFusion) && currentStep.Equals(STEP_END))
			{
				result = TriggerResult.NextStep;
			}
			else if(currentStep.Equals(STEP_END))
			{
				result = TriggerResult.EndTutorial;
			}

			return result;
		}
	}
}
