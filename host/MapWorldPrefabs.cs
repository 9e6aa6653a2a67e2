using System;
using UnityEngine;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// Set-ups for the map's world, calendar, social and settings popups (UIPrefabs calls them):
    /// the parts the code reads that Wire cannot guess.
    /// </summary>
    public static class MapWorldPrefabs
    {
        /// <summary>Makes the button the one the Android back key presses (topmost panel wins).</summary>
        public static Component BackKey(GameObject button)
        {
            return button.AddComponent(FindType("NG_InputAndroidBackButton"));
        }

        /// <summary>Each calendar day: a warrior node (sprite, star holder) for warrior/soulforce rewards.</summary>
        public static void DailyBonus(GameObject go)
        {
            foreach (Component slot in UIPrefabs.Arr(go, "DailyBonusPopup", "slots", 12))
            {
                GameObject node = Obj("warriorUINode", slot.transform, "UISprite", "WarriorNodeRefHolder");
                Set(node, "WarriorNodeRefHolder", "StatParent", Obj("StatParent", node.transform, "WarriorNodeStarHolder").transform);
                Set(slot.gameObject, "DailyBonusUISlot", "warriorUINode", Comp(node, "WarriorNodeRefHolder"));
                Set(slot.gameObject, "DailyBonusUISlot", "WarriorNodeGO", node);
            }
        }

        /// <summary>The tutorial's guided play button over the lobby's play node (wired in the inspector).</summary>
        public static void TutorialPlay(GameObject go)
        {
            GameObject play = Scenes.Button(Obj("playButton", go.transform, "Tutorial.PlayTutorialButton"), "Play");
            InspectorButton click = play.AddComponent<InspectorButton>();
            click.target = (MonoBehaviour)Comp(play, "Tutorial.PlayTutorialButton");
            click.method = "StartPlayTutorial";
            Set(go, "Tutorial.UI.TutorialClickPlayContent", "playButton", play.transform);
        }

        /// <summary>The leaderboard's tabs (one per TournamentTab) and its invite button (wired in the inspector).</summary>
        public static void Leaderboard(GameObject go)
        {
            const string C = "Leaderboard.LeaderboardPopup";
            Set(go, C, "inviteButtonCollider", UIPrefabs.Click(go, "inviteButton", C, "ShowInviteDialog").GetComponent<BoxCollider>());
            Type tabs = FindType("TournamentTab");
            foreach (string name in Enum.GetNames(tabs))
            {
                GameObject tab = Scenes.Button(Obj(name + "Tab", go.transform, "Leaderboard.TabButton"), name);
                Set(tab, "Leaderboard.TabButton", "tabType", Enum.Parse(tabs, name));
                Set(tab, "Leaderboard.TabButton", "leaderboardPopup", Comp(go, C));
            }
        }

        /// <summary>A leaderboard row: a friend row's heart button, a tournament row's team view button.</summary>
        public static void PlayerSlot(GameObject go)
        {
            Component slot = Comp(go, "Leaderboard.LBPlayerSlot");
            if (Comp(go, "Leaderboard.LBTournamentSlot") != null)
            {
                Set(Obj("teamViewButton", go.transform, "BoxCollider", "Leaderboard.TeamViewButton"), "Leaderboard.TeamViewButton", "tournamentSlot", slot);
                return;
            }
            GameObject heart = Obj("heartButton", go.transform, "BoxCollider", "HeartButton");
            Set(heart, "HeartButton", "playerSlot", slot);
            Set(go, "Leaderboard.LBPlayerSlot", "heartButtonCollider", heart.GetComponent<BoxCollider>());
        }

        /// <summary>The friends' heart requests: one accept button claims them all.</summary>
        public static void HeartRequest(GameObject go)
        {
            GameObject accept = Scenes.Button(Obj("acceptButton", go.transform, "AcceptButton"), "Accept");
            Set(accept, "AcceptButton", "heartRequestPopup", Comp(go, "HeartRequestPopup"));
        }

        /// <summary>The settings popup's Facebook log-out button (shown only when logged in).</summary>
        public static void Setting(GameObject go)
        {
            GameObject logout = Scenes.Button(Obj("FBlogoutButton", go.transform, "GuiButton"), "Log out");
            Type type = FindType("GuiButton").GetNestedType("ButtonType");
            Set(logout, "GuiButton", "buttonType", Enum.Parse(type, "FBLogout"));
            Set(go, "SettingPopup", "FBlogoutButton", logout.transform);
        }
    }
}
