/*
 * Overlay UI for the fusion tutorial, kept as a single static instance created by Show and
 * destroyed by Hide. TutorialFusionModule calls the phase methods in order (start, team setting,
 * drag, fusion button, back button), and each one toggles which UI groups are visible. Each phase
 * that highlights buttons starts a coroutine. For one second, that coroutine copies the positions
 * of the real lobby and popup buttons onto this overlay's transforms, so the highlights line up
 * with UI that may still be animating into place.
 */
using UnityEngine;
using System.Collections;

namespace Tutorial.UI
{
	public class TutorialFusionContent : UIContent
	{
		public static TutorialFusionContent instance;

		private const int CONTENT_DEPTH = 95;
		private const string CONTENT_NAME = "Widget - Tutorial Fusion";

		public GameObject teamSettingUIGroup;
		public GameObject fusionUIGroup;
		public GameObject dragUIGroup;

		public GameObject blockerGroup;
		public UILabel masterLabel;

		[Header("Transform group")]
		public Transform masterTransform;
		public Transform teamSettingTransform;
		public Transform fusionPopupButtonTransform;

		/// <summary>
		/// Each entry is placed on the fusion popup's close button.
		/// </summary>
		public Transform[] backButtonTransform;
		public Transform summonButtonTransform;
		public Transform fusionButtonTransform;
		public Transform coinPlusTransform;
		public Transform gemPlusTransform;
		public Transform[] warriorSlotsTransforms;
		public Transform baseSlotBlockerTransform;
		/// <summary>
		/// Only entries up to Length - 2 are moved by AdjustFusionElementPosition.
		/// </summary>
		public Transform[] materialSlotBlockerTransform;

		[Header("")]
		public GameObject backButtonBlocker;
		public GameObject backButtonAfterFusion;
		public Animator handAnimator;

		private const string ANIMATE_TRIGGER_BASE = "DragBase";
		private const string ANIMATE_TRIGGER_MATERIAL = "DragMaterial";
		private const string LOCALIZATION_KEY_STEP_03 = "T_TOOLTIP_05_STEP_03";
		private const string LOCALIZATION_KEY_STEP_04 = "T_TOOLTIP_05_STEP_04";
		private const string LOCALIZATION_KEY_STEP_05 = "T_TOOLTIP_05_STEP_05";

		public static TutorialFusionContent Show()
		{
			// If GetContent does not give a TutorialFusionContent, instance is null, the start
			// phase is skipped, and null is returned.
			instance = UIContent.GetContent(CONTENT_NAME, CONTENT_DEPTH) as TutorialFusionContent;

			if (instance != null)
			{
				instance.ShowStartPhase();
			}

			return instance;
		}

		public static void Hide()
		{
			// Relies on a prior successful Show; once instance is null, a second Hide dereferences
			// null.
			Destroy(instance.gameObject);
			instance = null;
		}

		public void ClickOnTeamSettingButton()
		{
			Flurry.FlurryController.instance.LogEvent("TUTORIAL_MAP_CLICK_TEAM");

			// The button handlers only report triggers, and the tutorial manager decides whether
			// the step advances.
			TutorialModuleManager.instance.CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger.ClickTutorialTeamButton);
		}

		public void ClickOnFusionButton()
		{
			Flurry.FlurryController.instance.LogEvent("TUTORIAL_TEAM_CLICK_FUSION");

			TutorialModuleManager.instance.CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger.ClickTutorialFusionPopupButton);
		}

		public void ClickOnBackButtonAfterFusion()
		{
			TutorialModuleManager.instance.CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger.ClickBackAfterFusion);
		}

		public void ClickOnBackButtonAfterFusionAnimation()
		{
			TutorialModuleManager.instance.CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger.ClickBackAfterFusionAnimation);
		}

		public void ShowStartPhase()
		{
			instance.teamSettingUIGroup.SetActive(true);
			instance.fusionUIGroup.SetActive(false);
			instance.dragUIGroup.SetActive(false);
			instance.handAnimator.gameObject.SetActive(false);


			// Stopping all coroutines prevents the previous phase's alignment loop from still
			// overwriting positions; the new loop is started by name.
			instance.StopAllCoroutines();
			instance.StartCoroutine("AdjustTeamSettingPosition");
		}

		public void ShowTeamSettingPhase()
		{
			instance.teamSettingUIGroup.SetActive(false);
			instance.fusionUIGroup.SetActive(true);
			instance.dragUIGroup.SetActive(false);
			instance.handAnimator.gameObject.SetActive(false);


			instance.StopAllCoroutines();
			instance.StartCoroutine("AdjustFusionButtonPosition");
		}

		public void ShowDragSettingPhase()
		{
			instance.teamSettingUIGroup.SetActive(false);
			instance.fusionUIGroup.SetActive(false);
			instance.dragUIGroup.SetActive(true);
			instance.backButtonBlocker.SetActive(true);
			instance.backButtonAfterFusion.SetActive(false);
			instance.handAnimator.gameObject.SetActive(true);

			// The master label shows the step 03 text here; the later drag and fusion-button
			// states switch it to the step 04 and step 05 keys.
			BonMonoSinglaton<Nut_StringLocalize>.instance.LocalizingText(instance.masterLabel, LOCALIZATION_KEY_STEP_03, string.Empty, false);


			instance.StopAllCoroutines();
			instance.StartCoroutine("AdjustFusionElementPosition");
		}

		public void ShowBackButtonAfterSummonAnimation()
		{
			instance.dragUIGroup.SetActive(true);
			// Brings back the drag group and blockers that HideDragState turned off, plus the back
			// button; the master label stays hidden.
			instance.blockerGroup.SetActive(true );
			instance.backButtonAfterFusion.SetActive(true);
		}

		public void ShowDragBaseWarriorState()
		{
			// The hand animator triggers switch the drag hint between the base slot and the
			// material slot.
			handAnimator.SetTrigger(ANIMATE_TRIGGER_BASE);
		}

		public void ShowDragMaterialWarriorState()
		{
			BonMonoSinglaton<Nut_StringLocalize>.instance.LocalizingText(instance.masterLabel, LOCALIZATION_KEY_STEP_04, string.Empty, false);
			handAnimator.SetTrigger(ANIMATE_TRIGGER_MATERIAL);
		}

		public void ShowFusionButtonState()
		{
			BonMonoSinglaton<Nut_StringLocalize>.instance.LocalizingText(instance.masterLabel, LOCALIZATION_KEY_STEP_05, string.Empty, false);
			fusionButtonTransform.gameObject.SetActive(false);
		}

		public void HideDragState()
		{
			instance.masterLabel.gameObject.SetActive(false);
			instance.teamSettingUIGroup.SetActive(false);
			instance.fusionUIGroup.SetActive(false);
			instance.dragUIGroup.SetActive(false);
			instance.backButtonBlocker.SetActive(false);
			instance.backButtonAfterFusion.SetActive(false);
			instance.blockerGroup.SetActive(false);
		}

		public void ToggleShowHand(bool flag)
		{
			handAnimator.gameObject.SetActive(flag);
		}

		IEnumerator AdjustTeamSettingPosition()
		{
			float currentTime = Time.time;
			Transform realTeamSettingTransform = LobbyUIContent.instance.teamButton.transform;

			// Time.time marks a one-second window, and positions are copied at the end of each
			// frame until it closes.
			while (Time.time < currentTime + 1.0f)
			{
				teamSettingTransform.position = realTeamSettingTransform.position;

				yield return new WaitForEndOfFrame();
			}
		}

		IEnumerator AdjustFusionButtonPosition()
		{
			float currentTime = Time.time;
			Transform realFusionButtonTransform = TeamSettingPopup.controller.fusionButton.transform;

			while (Time.time < currentTime + 1.0f)
			{
				fusionPopupButtonTransform.position = realFusionButtonTransform.position;

				yield return new WaitForEndOfFrame();
			}
		}

		IEnumerator AdjustFusionElementPosition()
		{
			float currentTime = Time.time;
			Transform realBackButtonTransform = FusionPopup.controller.closeButton.transform;
			Transform realSummonButtonTransform = FusionPopup.controller.summonWarriorPopupButton.transform;
			Transform realFusionButtonTransform = FusionPopup.controller.fusionButton.transform;
			Transform realCoinPlusTransform = CoinsAndCashStatusBar.controller.plusButtons[0].transform;
			Transform realGemPlusTransform = CoinsAndCashStatusBar.controller.plusButtons[1].transform;
			// The last drop locator is treated as the base slot and all earlier ones as material
			// slots; for example, with 4 locators, index 3 is the base and 0 to 2 are material.
			Transform realBaseSlotBlockerTransform = DragAndDropUIController.instance.dropLocators[DragAndDropUIController.instance.dropLocators.Count - 1];

			WidgetTeamWarriorSlot[] warriorHolderController = FusionPopup.controller.warriorHolderController.warriorSlots;
			Transform[] realWarriorSlotsTransforms = new Transform[warriorHolderController.Length];
			// The real-slot array is sized from the popup's slots, while the copy loop below walks
			// the overlay array, so the overlay must not have more slots than the popup.
			for (int i = 0 ; i < FusionPopup.controller.warriorHolderController.warriorSlots.Length ; ++i)
			{
				realWarriorSlotsTransforms[i] = warriorHolderController[i].transform;
			}

			Transform[] realMaterialSlotBlockerTransform = new Transform[DragAndDropUIController.instance.dropLocators.Count - 1];
			for (int i = 0 ; i < realMaterialSlotBlockerTransform.Length ; ++i)
			{
				realMaterialSlotBlockerTransform[i] = DragAndDropUIController.instance.dropLocators[i];
			}

			while (Time.time < currentTime + 1.0f)
			{
				summonButtonTransform.position = realSummonButtonTransform.position;
				// The master label transform follows the real fusion button, just like the overlay
				// fusion button.
				masterTransform.position = realFusionButtonTransform.position;
				fusionButtonTransform.position = realFusionButtonTransform.position;
				coinPlusTransform.position = realCoinPlusTransform.position;
				gemPlusTransform.position = realGemPlusTransform.position;
				baseSlotBlockerTransform.position = realBaseSlotBlockerTransform.position;

				for (int i = 0 ; i < warriorSlotsTransforms.Length ; ++i)
				{
					warriorSlotsTransforms[i].position = realWarriorSlotsTransforms[i].position;
				}

				for (int i = 0 ; i < backButtonTransform.Length ; ++i)
				{
					backButtonTransform[i].position = realBackButtonTransform.position;
				}

				// Stops at Length - 1, so with 3 overlay blockers only indices 0 and 1 are moved.
				for (int i = 0 ; i < materialSlotBlockerTransform.Length - 1 ; ++i)
				{
					materialSlotBlockerTransform[i].position = realMaterialSlotBlockerTransform[i].position;
				}

				yield return new WaitForEndOfFrame();
			}

		}
	}
}
