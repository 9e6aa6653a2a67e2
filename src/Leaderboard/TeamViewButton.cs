/*
 * When clicked, logs a view-team analytics event and then opens the team view of the assigned
 * tournament slot.
 */
using Flurry;
using UnityEngine;

namespace Leaderboard
{
    public class TeamViewButton : MonoBehaviour
    {
        public LBTournamentSlot tournamentSlot;

        void OnClick()
        {
            FlurryController.instance.LogEvent("LEADERBOARD_CLICK_VIEWTEAM");
            tournamentSlot.OpenTeamView();
        }
    }
}
