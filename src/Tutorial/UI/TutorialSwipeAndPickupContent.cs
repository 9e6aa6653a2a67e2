/*
 * Shows the gameplay swipe-and-pickup tutorial overlay and steps it through a swipe part and a
 * rescue part. Show puts gameplay into tutorial mode and holds back spawning. MoveToNextStep walks
 * stepCount through three stages.
 */
using UnityEngine;

namespace Tutorial.UI
{
    public class TutorialSwipeAndPickupContent : UIContent
    {
        private const int CONTENT_DEPTH = 95;
        private const string CONTENT_NAME = "Widget - Tutorial Swipe and Pickup";

        /// <summary>
        /// At 0, MoveToNextStep hides the swipe part; at 1 it shows the rescue part; at 2 it hides
        /// it. At 3 and above it does nothing.
        /// </summary>
        private int stepCount;

        public SwipeTutorial swipeTutorial;
        public RescueTutorial rescueTutorial;

        public UISprite[] nextButtonSprites;

        public static TutorialSwipeAndPickupContent instance;

        public static TutorialSwipeAndPickupContent Show()
        {
            var modal = UIContent.GetContent(CONTENT_NAME, CONTENT_DEPTH) as TutorialSwipeAndPickupContent;
            modal.gameObject.SetActive(true);
            BaseGameplayEvents.instance.isTutorialMode = true;
            GamePlayMapManager._ReadyToSpawn = false;

            instance = modal;

            return modal;
        }

        public static void Hide()
        {
            // Looks the content up by name again instead of using instance, and destroys it only
            // if the lookup returns one.
            var element = UIContent.GetContent(CONTENT_NAME, CONTENT_DEPTH) as TutorialSwipeAndPickupContent;

            if (element != null)
            {
                GameObject.Destroy(element.gameObject);
            }

            instance = null;

        }

        public void ShowNextButton()
        {
            for (var i = 0; i < nextButtonSprites.Length; i++)
            {
                nextButtonSprites[i].enabled = true;
            }
        }

        public void OnDestroy()
        {
            instance = null;
        }

        public void CloseTooltip()
        {
            // Sends CloseBlinkingTooltip to the tutorial manager; this method changes no UI
            // itself.
            TutorialModuleManager.instance.CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger.CloseBlinkingTooltip);
        }

        public void MoveToNextStep()
        {
            if(stepCount == 0)
            {
                swipeTutorial.Hide();
                stepCount += 1;
            }
            else if(stepCount == 1)
            {
                rescueTutorial.Show();
                stepCount += 1;
            }
            else if(stepCount == 2)
            {
                rescueTutorial.Hide();
                stepCount += 1;
            }
        }
    }
}
