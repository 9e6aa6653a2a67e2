/*
 * Forwards a click on this object to the linked heart request popup's accept action, when one is
 * assigned.
 */
using UnityEngine;

public class AcceptButton : MonoBehaviour {
    public HeartRequestPopup heartRequestPopup;

    void OnClick()
    {
        if (heartRequestPopup != null)
        {
            heartRequestPopup.ClickAcceptHeart();
        }
    }
}
