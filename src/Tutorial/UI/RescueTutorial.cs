using UnityEngine;

namespace Tutorial.UI
{
    /// <summary>
    /// The "rescue" step of the swipe-and-pickup tutorial: the hint to pick up warriors.
    /// </summary>
    public class RescueTutorial : MonoBehaviour
    {
        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
