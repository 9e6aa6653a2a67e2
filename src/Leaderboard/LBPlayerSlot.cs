/*
 * Fills one leaderboard row with a player's level, XP fill, rank, shortened name and profile
 * picture, colours its badge by rank, and runs a heart-request button whose state string decides
 * which sprites, shield position and collider are active. Awake must run before Init, because it
 * fetches the drag-scroll component that Init later assigns and clears the state. Init stores the
 * state and ID, then calls InitHeartButton and starts the image fetch. ClickHeartButton marks the
 * state unavailable before sending the request and redraws only after the cloud call answers.
 * Image loading runs as a coroutine on FacebookController and retries through its completion
 * handler.
 */
#region Using Directives

using System.Collections.Generic;
using System.Globalization;
using RestAPI.Module;
using UnityEngine;

#endregion

namespace Leaderboard
{
    [RequireComponent(typeof(UIDragScrollView))]
    public class LBPlayerSlot : GarnoviaMonoBehaviour
    {
        #region Protected Fields

        /// <summary>
        /// The counter is decremented before the check, so 3 allows three fetches in total: fail at
        /// 3→2 retries, at 2→1 retries, at 1→0 stops.
        /// </summary>
        protected const int PARAM_RETRY_GET_IMAGE_AMOUNT = 3;
        /// <summary>
        /// Longer names are cut to 8 characters plus "...", so a shown name never exceeds 11
        /// characters.
        /// </summary>
        protected const int PARAM_MAX_FACEBOOKNAME_LENGTH = 11;
        protected const string PARAM_NAME_BADGE_SPRITE = "Arrow_2";
        protected const string HEARTBUTTON_STATE_AVILABLE = "RequestAvilable";
        protected const string HEARTBUTTON_STATE_UNAVILABLE = "RequestUnavilable";

        /// <summary>
        /// Channel constants are divided by this to get Unity's 0–1 colour components, e.g.
        /// first-place green 236 / 255 ≈ 0.925.
        /// </summary>
        protected const float RANK_COLOR_MAXIMUM = 255.0f;
        protected const int RANK_FIRST_COLOR_RED = 255;
        protected const int RANK_FIRST_COLOR_GREEN = 236;
        protected const int RANK_FIRST_COLOR_BLUE = 0;
        protected const int RANK_SECOND_COLOR_RED = 196;
        protected const int RANK_SECOND_COLOR_GREEN = 196;
        protected const int RANK_SECOND_COLOR_BLUE = 196;
        protected const int RANK_THIRD_COLOR_RED = 166;
        protected const int RANK_THIRD_COLOR_GREEN = 99;
        protected const int RANK_THIRD_COLOR_BLUE = 33;
        protected const int RANK_OTHER_COLOR_RED = 0;
        protected const int RANK_OTHER_COLOR_GREEN = 86;
        protected const int RANK_OTHER_COLOR_BLUE = 166;

        #endregion

        #region Public Fields

        public UILabel nameLabel;
        public UILabel levelLabel;
        public UILabel rankLabel;
        public UISprite badgeSprite;
        public UISprite shieldFillSprite;
        public UISprite selfHighlightSprite;
        public UISprite heartSprite;
        public UISprite heartButtonSprite;
        public UISprite arrowSprite;
        public Transform sheildTransform;
        public BoxCollider heartButtonCollider;
        public UITexture profileTexture;

        #endregion

        #region Protected Fields

        /// <summary>
        /// Remaining image fetch attempts, reset by Init and lowered on each failed fetch.
        /// </summary>
        protected int retryAmount;

        /// <summary>
        /// Serves as the image fetch key, the self-highlight comparison and the heart request's
        /// recipient.
        /// </summary>
        protected string playerID;

        #endregion

        #region Private Fields

        /// <summary>
        /// Any value other than the two heart state strings, including the empty string set in
        /// Awake, selects the layout with the heart hidden.
        /// </summary>
        private string _state;

        /// <summary>
        /// Used when the heart button is hidden; the default position applies when it is shown.
        /// </summary>
        private readonly Vector3 _selfShieldPosition = new Vector3(106.1f, -45.5f, 0);
        private readonly Vector3 _defaultShieldPosition = new Vector3(50, -45, 0);

        #endregion

        #region Protected Field

        protected UIDragScrollView dragScrollView;

        #endregion

        #region Private Methods

        void Awake()
        {
            _state = string.Empty;
            dragScrollView = GetComponent<UIDragScrollView>();
        }

        #endregion

        #region Public Methods

        public void Init(int level, int exp, int rank, string playerName, string heartButtonState, string facebookID, UIScrollView scrollView)
        {
            _state = heartButtonState;
            playerID = facebookID;
            retryAmount = PARAM_RETRY_GET_IMAGE_AMOUNT;

            // The XP percent is scaled by 1/100 for the 0–1 fill amount, so 45 fills the shield to
            // 0.45.
            shieldFillSprite.fillAmount = PlayerData.instance.playerXpData.GetCurrentXpPercent(level, exp) / 100f;
            levelLabel.text = level.ToString(CultureInfo.InvariantCulture);
            rankLabel.text = rank.ToString(CultureInfo.InvariantCulture);
            // Trailing spaces are trimmed before the length check so padding cannot push a name
            // over the limit.
            nameLabel.text = GetFacebookName(playerName.TrimEnd(' ')).ToUpper();

            badgeSprite.name = PARAM_NAME_BADGE_SPRITE;
            // Ranks 1, 2 and 3 each get their own fixed colour; every other rank, including 0 or
            // negatives, gets the fourth.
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
            // The row is highlighted when its ID matches the signed-in user's Facebook ID.
            selfHighlightSprite.enabled = playerID.Equals(RestAPIController.instance.GetFacebookID());

            InitHeartButton();
            GetFacebookImage();
            // Lets drags that start on this row scroll the list it belongs to.
            dragScrollView.scrollView = scrollView;
        }

        /// <summary>
        /// For example, "ABCDEFGHIJKL" (12 characters) becomes "ABCDEFGH..."; a name of exactly 11
        /// characters is returned unchanged.
        /// </summary>
        protected string GetFacebookName(string facebookName)
        {
            return facebookName.Length > PARAM_MAX_FACEBOOKNAME_LENGTH ?
                facebookName.Substring(0, PARAM_MAX_FACEBOOKNAME_LENGTH - 3) + "..." : facebookName;
        }

        public void InitHeartButton()
        {
            if (_state.Equals(HEARTBUTTON_STATE_AVILABLE))
            {
                arrowSprite.enabled = false;
                heartSprite.enabled = true;
                heartButtonSprite.enabled = true;
                heartSprite.color = Color.white;
                sheildTransform.localPosition = _defaultShieldPosition;
                heartButtonCollider.enabled = true;
            }
            else if (_state.Equals(HEARTBUTTON_STATE_UNAVILABLE))
            {
                // In the unavailable state the heart turns red and the collider is off, so the
                // button cannot be clicked again.
                arrowSprite.enabled = true;
                heartSprite.enabled = true;
                heartButtonSprite.enabled = true;
                heartSprite.color = Color.red;
                sheildTransform.localPosition = _defaultShieldPosition;
                heartButtonCollider.enabled = false;
            }
            else
            {
                // The arrow sprite is left as it was in this branch.
                heartSprite.enabled = false;
                heartButtonSprite.enabled = false;
                sheildTransform.localPosition = _selfShieldPosition;
                heartButtonCollider.enabled = false;
            }
        }

        /// <summary>
        /// Clicks do nothing unless the state is available.
        /// </summary>
        public void ClickHeartButton()
        {
            if (_state.Equals(HEARTBUTTON_STATE_AVILABLE))
            {
                // The state changes before the asynchronous request, so a second click while
                // waiting is ignored.
                _state = HEARTBUTTON_STATE_UNAVILABLE;

                FacebookController.instance.SendRequest("Please give me a heart!",
                    RestAPIController.instance.GetFacebookName() + " asked you for a heart!", playerID,
                    (isSuccess, requestResult) =>
                    {
                        if (isSuccess)
                        {
                            // After the Facebook request succeeds, the "AskForHeart" cloud
                            // function is called with both IDs, and its callback redraws the
                            // button with the now unavailable state.
                            RestAPIController.instance.CallingCloudFunctionWithUI(
                                false, 
                                "AskForHeart",
                                jsonResult =>
                                {
                                    InitHeartButton();
                                },
                                new Dictionary<string, object>
                                {
                                    {"senderID", RestAPIController.instance.GetFacebookID()},
                                    {"recieverID", playerID}
                                });
                        }
                        else
                        {
                            // On failure the available state is restored and the collider
                            // re-enabled without a full redraw.
                            heartButtonCollider.enabled = true;
                            _state = HEARTBUTTON_STATE_AVILABLE;
                        }
                    }
                );
            }
        }

        protected void GetFacebookImage()
        {
            // The coroutine runs on FacebookController rather than on this slot.
            FacebookController.instance.StartCoroutine(FacebookController.instance.GetFBImage(playerID, GetImageCompletionHandler));
        }

        /// <summary>
        /// A non-empty error consumes one attempt and retries while any remain; on success the
        /// response is cast to Texture2D, and a response that isn't one leaves the texture null.
        /// </summary>
        void GetImageCompletionHandler(string errorString, object responseObject)
        {
            if (!string.IsNullOrEmpty(errorString))
            {
                retryAmount--;
                if (retryAmount > 0)
                {
                    GetFacebookImage();
                }
            }
            else
            {
                profileTexture.mainTexture = responseObject as Texture2D;
            }
        }

        #endregion
    }
}
