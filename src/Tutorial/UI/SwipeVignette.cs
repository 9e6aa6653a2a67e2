/*
 * Blocks swiping on the player controller and turns off the swipe tutorial's gesture detection;
 * dragging over the vignette does the same.
 */
using UnityEngine;

namespace Tutorial.UI
{
    public class SwipeVignette : GarnoviaMonoBehaviour
    {
        public SwipeTutorial swipeTutorial;

        public void DisaleSwipe()
        {
            PlayerController.instance.noSwipable = true;
            swipeTutorial.ToggleDetectGesture(false);
        }

        public void OnDrag()
        {
            DisaleSwipe();
        }
    }
}
