/*
 * Passes a click on this object to the assigned leaderboard slot's heart handler.
 */
using UnityEngine;

public class HeartButton : MonoBehaviour {
    public Leaderboard.LBPlayerSlot playerSlot;

    private void OnClick()
    {
        playerSlot.ClickHeartButton();
    }
}
