/*
 * When clicked, switches the assigned leaderboard popup to this button's tab type, passing true
 * with the switch.
 */
using UnityEngine;
using Leaderboard;

namespace Leaderboard
{
    public class TabButton : GarnoviaMonoBehaviour
    {
        public TournamentTab tabType;
        public LeaderboardPopup leaderboardPopup;

        void OnClick()
        {
            leaderboardPopup.SwitchTab(tabType, true);
        }
    }
}
