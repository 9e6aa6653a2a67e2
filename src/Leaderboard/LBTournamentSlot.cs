/*
 * Shows a tournament leaderboard row, reusing the base slot's rank colours, name shortening and
 * image fetch and adding a formatted score. Its Init is a separate overload that neither sets the
 * heart state nor calls InitHeartButton. It also keeps the world stage, hero, team, level and
 * score so that OpenTeamView can pass them to BannerPopup. The profile image is fetched only for
 * non-guest players.
 */
#region Using Directives

using UnityEngine;
using System.Collections.Generic;
using RestAPI.Module;
using WorldStage = SwitchWorld.WorldStage;
using Hero = HeroData.Hero;

#endregion

namespace Leaderboard
{
    public class LBTournamentSlot : LBPlayerSlot
    {
        #region Public Field

        public UILabel scoreLabel;

        #endregion

        #region Protected Field

        /// <summary>
        /// These values are stored only so OpenTeamView can hand them to the popup.
        /// </summary>
        protected int score;
        protected int level;
        protected WorldStage worldStage;
        protected Hero hero;
        protected List<CombatDataCenter.CompanionUnit> team;

        #endregion

        #region Public Methods

        public void Init(int level, int exp, int score, int rank, bool isGuest, string name, string playerID, WorldStage worldStage, Hero hero, List<CombatDataCenter.CompanionUnit> teamUnits, UIScrollView scrollView)
        {
            this.playerID = playerID;
            // Each Init restarts the image retry budget.
            retryAmount = PARAM_RETRY_GET_IMAGE_AMOUNT;
            this.hero = hero;
            this.worldStage = worldStage;
            this.score = score;
            this.level = level;
            team = teamUnits;

            shieldFillSprite.fillAmount = PlayerData.instance.playerXpData.GetCurrentXpPercent(
                level, exp) / 100f;
            // "#,##0" groups thousands with the current culture's separator, e.g. 1234567 as
            // "1,234,567" under en-US.
            scoreLabel.text = score.ToString("#,##0");
            levelLabel.text = level.ToString();
            rankLabel.text = rank.ToString();
            nameLabel.text = GetFacebookName(name.TrimEnd(' ')).ToUpper();

            badgeSprite.name = PARAM_NAME_BADGE_SPRITE;
            if (rank.Equals(1))
            {
                badgeSprite.color = new Color(RANK_FIRST_COLOR_RED / RANK_COLOR_MAXIMUM,
                    RANK_FIRST_COLOR_GREEN / RANK_COLOR_MAXIMUM, RANK_FIRST_COLOR_BLUE / RANK_COLOR_MAXIMUM);
            }
            else if (rank.Equals(2))
            {
                badgeSprite.color = new Color(RANK_SECOND_COLOR_RED / RANK_COLOR_MAXIMUM,
                    RANK_SECOND_COLOR_GREEN / RANK_COLOR_MAXIMUM, RANK_SECOND_COLOR_BLUE / RANK_COLOR_MAXIMUM);
            }
            else if (rank.Equals(3))
            {
                badgeSprite.color = new Color(RANK_THIRD_COLOR_RED / RANK_COLOR_MAXIMUM,
                    RANK_THIRD_COLOR_GREEN / RANK_COLOR_MAXIMUM, RANK_THIRD_COLOR_BLUE / RANK_COLOR_MAXIMUM);
            }
            else
            {
                badgeSprite.color = new Color(RANK_OTHER_COLOR_RED / RANK_COLOR_MAXIMUM,
                    RANK_OTHER_COLOR_GREEN / RANK_COLOR_MAXIMUM, RANK_OTHER_COLOR_BLUE / RANK_COLOR_MAXIMUM);
            }
            // A guest on a device that is logged in to Facebook is never highlighted. Other guests
            // match against the device identifier. Non-guests match against the signed-in Facebook
            // ID.
            selfHighlightSprite.enabled = isGuest && FacebookController.IsLoggedIn() ? false
                : isGuest ? this.playerID.Equals(SystemInfo.deviceUniqueIdentifier)
                : this.playerID.Equals(RestAPIController.instance.GetFacebookID());

            // guest will have no facebook icon
            if (!isGuest) GetFacebookImage();

            // Lets drags that start on this row scroll the list.
            dragScrollView.scrollView = scrollView;
        }

        public void OpenTeamView()
        {
            // The last popup argument is passed as null.
            BannerPopup.Show(worldStage, score, level, hero, team, null);       
        }

        #endregion
    }
}
