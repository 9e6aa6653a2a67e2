/*
 * Forwards the end of the zone-complete animation to the assigned stars result popup, when one is
 * set.
 */
using UnityEngine;

public class CompleteZoneResultController : GarnoviaMonoBehaviour
{
    public StarsResultPopup starResultPopup;

    public void OnEndAnimate()
    {
        if (starResultPopup != null)
        {
            starResultPopup.OnEndZoneCompleteAnimation();
        }
    }
}
