/*
 * Shows the summon tutorial overlay and forwards its button clicks to TutorialModuleManager as
 * tutorial triggers. Show starts with only the click-summon button active and keeps its copy on
 * the lobby summon button for three seconds. ShowSummonBuyClickButton and ShowSummonBackButton
 * switch to the window view with just one of the buy and back buttons active. Each also restarts a
 * coroutine that keeps both copies on the real SummonWarriorPopup buttons for three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Tutorial.UI
{
    public class TutorialSummoningContent : UIContent
    {
        private const int CONTENT_DEPTH = 95;
        private const string CONTENT_NAME = "Widget - Tutorial Summoning";

        public static TutorialSummoningContent instance;

        public GameObject tutorialClickSummonButton;
        public GameObject tutorialSummoningWindow;
        public Transform summonMenuButton;
        public GameObject summoningBuyButton;
        public GameObject summoningBackButton;

        /// <summary>
        /// Only ShowSummonBackButton turns these on; no other method here changes them.
        /// </summary>
        public GameObject masterGameObject;
        public GameObject tooltipGameObject;

        public static void Show()
        {
            // instance is set before anything else runs, because the tracking coroutine and the
            // later steps reach the overlay through it.
            instance = UIContent.GetContent(CONTENT_NAME, CONTENT_DEPTH) as TutorialSummoningContent;
            instance.tutorialClickSummonButton.SetActive(true);
            instance.tutorialSummoningWindow.SetActive(false);

            instance.StopCoroutine("AdjustSummonMenuButtonPosition");
            instance.StartCoroutine("AdjustSummonMenuButtonPosition");
        }

        public static void Hide()
        {
            Destroy(instance.gameObject);
            instance = null;
        }

        public void ClickOnSummonButton()
        {
            TutorialModuleManager.instance.CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger.ClickTutorialSummonButton);
        }

        public void ClickTutorialBuySummonButton()
        {
            TutorialModuleManager.instance.CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger.ClickTutorialBuySummonButton);
            // Deactivated after the trigger is sent, so the buy copy disappears once it is
            // clicked.
            summoningBuyButton.SetActive(false);
        }

        public void ClickTutorialBackFromSummonWindow()
        {
            TutorialModuleManager.instance.CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger.ClickTutorialBackFromSummonWindow);
        }
        
        public void ShowSummonBuyClickButton()
        {
            // Restarting the coroutine by name leaves only one popup tracker running when the two
            // Show methods are called in turn.
            StopCoroutine("AdjustButtonPositionInPopup");
            StartCoroutine("AdjustButtonPositionInPopup");

            tutorialClickSummonButton.SetActive(false);
            tutorialSummoningWindow.SetActive(true);
            summoningBuyButton.SetActive(true);
            summoningBackButton.SetActive(false);
        }

        public void ShowSummonBackButton()
        {
            StopCoroutine("AdjustButtonPositionInPopup");
            StartCoroutine("AdjustButtonPositionInPopup");

            masterGameObject.SetActive(true);
            tooltipGameObject.SetActive(true);
            tutorialClickSummonButton.SetActive(false);
            tutorialSummoningWindow.SetActive(true);
            summoningBuyButton.SetActive(false);
            summoningBackButton.SetActive(true);
        }


        private IEnumerator AdjustSummonMenuButtonPosition()
        {
            var currentTime = Time.time;

            // Both transforms are fetched once here, and the loop then copies the position every
            // frame for three seconds.
            var summonMenuTransform = instance.summonMenuButton;
            var realSummonMenuTransform = LobbyUIContent.instance.summonButton.transform;

            while (Time.time < currentTime + 3)
            {
                summonMenuTransform.position = realSummonMenuTransform.transform.position;

                yield return new WaitForEndOfFrame();
            }
        }

        private IEnumerator AdjustButtonPositionInPopup()
        {
            var currentTime = Time.time;

            // All four targets are looked up when the coroutine starts, so
            // SummonWarriorPopup.instance and its first summon button must exist by then.
            var summonBuyTransform = instance.summoningBuyButton.transform;
            var summonBackTransform = instance.summoningBackButton.transform;
            var realSummonBuyTransform = SummonWarriorPopup.instance.summonButtons[0].transform;
            var realSummonBackTransform = SummonWarriorPopup.instance.backButton.transform;

            while (Time.time < currentTime + 3)
            {
                summonBuyTransform.position = realSummonBuyTransform.transform.position;
                summonBackTransform.position = realSummonBackTransform.position;

                yield return new WaitForEndOfFrame();
            }
        }

    }
}
