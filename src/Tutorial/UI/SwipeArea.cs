/*
 * Re-enables player swiping and turns on the swipe tutorial's gesture detection whenever this area
 * is dragged.
 */
using UnityEngine;

namespace Tutorial.UI
{
	public class SwipeArea : GarnoviaMonoBehaviour
	{
		public SwipeTutorial swipeTutorial;

		public void EnableSwipe()
		{
			PlayerController.instance.noSwipable = false;
			this.swipeTutorial.ToggleDetectGesture(true);
		}

		public void OnDrag()
		{
			this.EnableSwipe();
		}
	}
}
