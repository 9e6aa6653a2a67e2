/*
 * Runs the steps of a tutorial covering the play button, the swipe-and-pickup part of gameplay,
 * and opening the first treasure chest on the map. CheckTutorialTrigger turns a trigger and the
 * current step into a TriggerResult that says whether to advance, stay or end. InitMapScene and
 * InitGameplayScene build or tear down the overlays, input locks and spawning state for a step in
 * their scene. GetBackwardStep picks the step to resume from.
 */
using Tutorial.UI;
using UnityEngine;

namespace Tutorial.Modules
{
	public class TutorialGameplayModule : Module
	{
		private const int MODULE_INDEX = 1;
		private const int TUTORIAL_CHEST_INDEX = 0;

		/// <summary>
		/// Steps 0, 5 and 6 are set up in InitMapScene and steps 1 to 4 in InitGameplayScene; step
		/// 7 only appears in trigger checks.
		/// </summary>
		private const int STEP_PLAY_BUTTON = 0;
		private const int STEP_GAMEPLAY = 1;
		private const int STEP_FINISH_SWIPE = 2;
		private const int STEP_FINISH_BLINKING = 3;
		private const int STEP_CLOSE_TOOLTIP = 4;
		private const int STEP_CHEST = 5;
		private const int STEP_CHEST_OPENED = 6;
		private const int STEP_END = 7;

		private const string PARAM_EXCEPT_TUTORIAL_CHEST_BUTTON_NAME = "Sprite - Chest(Clone)";

		/// <summary>
		/// For example, step 3 goes back to 0 and the whole play and gameplay part repeats, step 5
		/// stays at 5, and steps 6 and 7 resume at 7.
		/// </summary>
		public override int GetBackwardStep(int currentStep)
		{
			if (currentStep < STEP_CHEST)
			{
				return STEP_PLAY_BUTTON;
			}
			else if (currentStep == STEP_CHEST)
			{
				return STEP_CHEST;
			}

			return STEP_END;
		}

		public override void InitMapScene(TutorialModuleManager.TutorialTrigger trigger, int currentStep)
		{
			if (currentStep.Equals(STEP_PLAY_BUTTON))
			{
				TutorialClickPlayContent.Show(true);
				TutorialClickPlayContent.ShowPlayPhase();
			}
			else if (currentStep.Equals(STEP_CHEST))
			{
				// If the map controller reports ResultChecking on the controller-loaded trigger,
				// setup is skipped; CheckTutorialTrigger returns SameStep for the same case, so
				// the chest step is set up by a later trigger.
				if (MapSceneController.instance != null && MapSceneController.instance.ResultChecking() && trigger.Equals(TutorialModuleManager.TutorialTrigger.MapSceneControllerLoaded))
				{
					return;
				}

				TutorialClickPlayContent.Show(false);
				TutorialClickPlayContent.ShowChestPhase();

				BlackOutContent blackOutController = BlackOutContent.Show(95);

				// While lock mode is on, the chest sprite clone's name is stored as the excepted
				// button.
				TutorialModuleManager.lockNguiButtonMode = true;
				TutorialModuleManager.exceptedButtonName = PARAM_EXCEPT_TUTORIAL_CHEST_BUTTON_NAME;

				MapSceneController.instance.ToggleMapCollider(false);
				MapSelectContent.instance.mapMoveAction.StopMove();
				// The map scrolls to chest 0, and its drag collider is disabled only after the
				// move finishes, so the player can't scroll the chest out of view.
				CenteringMap.instance.MoveMapToNode(TUTORIAL_CHEST_INDEX, delegate () {
					MapSelectContent.instance.mapMoveAction.dragCollider.enabled = false;
				});

				Vector3 targetPosition = MapSelectContent.instance.treasurePoint[TUTORIAL_CHEST_INDEX].position;

				blackOutController.uvRectangleController.transform.position = targetPosition;
				blackOutController.uvRectangleController.transform.localPosition = new Vector3(-27.3f, -170.0f, -140.0f);
				blackOutController.uvRectangleController.SetScaleAnimPulse(1000.0f, 60.0f, 5.0f, false);
			}
			else if (currentStep.Equals(STEP_CHEST_OPENED))
			{
				// Reverses the chest-step setup: the map collider comes back, the button lock is
				// lifted, and the blackout and tutorial content are removed.
				MapSceneController.instance.ToggleMapCollider(true);
				TutorialModuleManager.lockNguiButtonMode = false;

				BlackOutContent.Hide();

				TutorialClickPlayContent.Hide();
			}
		}

		public override void InitGameplayScene(TutorialModuleManager.TutorialTrigger trigger, int currentStep)
		{
			if (currentStep.Equals(STEP_GAMEPLAY))
			{
				TutorialSwipeAndPickupContent.Show();
			}
			else if (currentStep.Equals(STEP_FINISH_SWIPE))
			{
				// Each later gameplay step moves the swipe content on by one stage.
				TutorialSwipeAndPickupContent.instance.MoveToNextStep();

				// Swiping is re-enabled once the swipe stage is finished.
				PlayerController.instance.noSwipable = false;
				GamePlayEventsUI.instance.ShowNewWorriorPositionIconLoop();
			}
			else if (currentStep.Equals(STEP_FINISH_BLINKING))
			{
				TutorialSwipeAndPickupContent.instance.MoveToNextStep();
			}
			else if (currentStep.Equals(STEP_CLOSE_TOOLTIP))
			{
				TutorialSwipeAndPickupContent.instance.MoveToNextStep();

				GamePlayEventsUI.instance.HideNewWorriorPositionIconLoop();
				// Companion and map spawning resume, and the pause button collider that the loader
				// disabled on cloud-out during the tutorial is turned back on.
				PatternManager.GetInstance().SpawnCompanion();
				GamePlayMapManager.instance.ResumeSpawn();
				PauseButtonHUD.EnableCollider();
			}
		}

        public override TriggerResult CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger trigger, int currentStep)
		{
			TriggerResult result = TriggerResult.None;

			// The else-if chain stops at the first pair that matches; any other pair yields None,
			// so the step is left as it is.
			if (trigger.Equals(TutorialModuleManager.TutorialTrigger.AfterLobbyContentCreated) && currentStep.Equals(STEP_PLAY_BUTTON))
			{
				result = TriggerResult.NextStep;
			}
			else if (trigger.Equals(TutorialModuleManager.TutorialTrigger.CloudOpenedInGameplayScene) && currentStep.Equals(STEP_GAMEPLAY))
			{
				result = TriggerResult.NextStep;
			}
			else if (trigger.Equals(TutorialModuleManager.TutorialTrigger.FinishSwipeTutorial) && currentStep.Equals(STEP_FINISH_SWIPE))
			{
				result = TriggerResult.NextStep;
			}
			else if (trigger.Equals(TutorialModuleManager.TutorialTrigger.FinishBlinkingTutorialPickup) && currentStep.Equals(STEP_FINISH_BLINKING))
			{
				result = TriggerResult.NextStep;
			}
			else if (trigger.Equals(TutorialModuleManager.TutorialTrigger.CloseBlinkingTooltip) && currentStep.Equals(STEP_CLOSE_TOOLTIP))
			{
				result = TriggerResult.NextStep;
			}
			else if(trigger.Equals(TutorialModuleManager.TutorialTrigger.EndMapRewardAnimation) && currentStep.Equals(STEP_CHEST))
			{
				result = TriggerResult.NextStep;
			}
			else if(trigger.Equals(TutorialModuleManager.TutorialTrigger.MapSceneControllerLoaded) && currentStep.Equals(STEP_CHEST))
			{
				// A map load that happens while results are still being checked keeps the chest
				// step rather than advancing.
				if (MapSceneController.instance != null && MapSceneController.instance.ResultChecking() && trigger.Equals(TutorialModuleManager.TutorialTrigger.MapSceneControllerLoaded))
				{
					result = TriggerResult.SameStep;
				}
				else
				{
					result = TriggerResult.NextStep;
				}
			}
			else if(trigger.Equals(TutorialModuleManager.TutorialTrigger.OpenChestReward) && currentStep.Equals(STEP_CHEST_OPENED))
			{
				result = TriggerResult.NextStep;
			}
			else if(trigger.Equals(TutorialModuleManager.TutorialTrigger.CloseChestReward) && currentStep.Equals(STEP_END))
			{
				// Step 7 ends the tutorial either when the chest reward closes or when the lobby
				// loads, which covers a resume at step 7.
				result = TriggerResult.EndTutorial;
			}
			else if(trigger.Equals(TutorialModuleManager.TutorialTrigger.LobbyContentLoaded) && currentStep.Equals(STEP_END))
			{
				result = TriggerResult.EndTutorial;
			}

			return result;
		}
	}
}
