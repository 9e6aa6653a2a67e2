/*
 * Shows a weekly tournament leaderboard popup with three world tabs and a friends tab, loading
 * rankings from a cloud function and laying them out as pooled slot objects. Show opens the popup
 * and starts LoadTournamentData unless a load is running or already done. That load may first
 * fetch Facebook friend IDs; the cloud result then feeds InitTournamentData for each world, which
 * builds ranking lists and fills slot pools through ReadTournamentData and InitializeSlots.
 * SwitchTab finally moves the chosen tab's slots into the visible holder, while SetupLoadingStatus
 * moves the UI between loading, retry and done states. Two per-second countdowns share the
 * remainingTime field, and either one reloads the data when it reaches zero.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Leaderboard {
	public class LeaderboardPopup : BonUI_PopupContent {

		#region Constants
		/// <summary>
		/// Show and Hide both pass DEPTH_POPUP and USE_VIGNETTE, so the popup is opened and closed
		/// with the same depth and vignette setting.
		/// </summary>
		private const int DEPTH_POPUP = 90;
		private const int BACKGROUND_INDEX = 6;
		private const bool USE_VIGNETTE = true;

		private const string POPUP_NAME = "Widget - Leaderboard Popup";

		/// <summary>
		/// Resources paths of the prefabs that are cloned for friend rows and for world ranking
		/// rows.
		/// </summary>
		private const string PATH_FRIEND_SLOTS = "PopupElements/Widget - PlayerSlot";
		private const string PATH_TOURNAMENT_SLOTS = "PopupElements/Widget - TournamentPlayerSlot";
		#endregion Constants

		/// <summary>
		/// Set by Show; Hide and OnDestroy set it back to null.
		/// </summary>
		public static LeaderboardPopup instance;

		public UIGrid uiGrid;
		public UILabel endsInLabel;
		public UILabel beginsInLabel;
		public UILabel timerLabel;
		public UILabel beginsTimerLabel;
		public UILabel tournamentZoneLabel;
		public UILabel findingLabel;
		public UIScrollView scrollView;
		public NGUI_Button closeButton;
		/// <summary>
		/// Rows that are visible are parented under playerSlotHolder; rows of other tabs are parked
		/// under tempTransform, which also receives every newly cloned row.
		/// </summary>
		public Transform playerSlotHolder;
		public Transform inviteTransform;
		public Transform tempTransform;
		/// <summary>
		/// Separator placed between the top rows and the window of rows around the player, when
		/// that window exists.
		/// </summary>
		public Transform dotIntervalTransform;
		public Collider retryButtonCollider;
		public Collider inviteButtonCollider;
		public UISprite masterSprite;
		public UISprite chatBubbleSprite;
		public UISprite forestTabSprite;
		public UISprite forestTabIconSprite;
		public UISprite desertTabSprite;
		public UISprite desertTabIconSprite;
		public UISprite tundraTabSprite;
		public UISprite tundraTabIconSprite;
		public UISprite friendsTabSprite;
		public UISprite friendsTabIconSprite;
		public UIWidget loadingCircleWidget;
		public UIWidget[] inviteWidgets;
		public UIWidget[] retryingWidgets;

		/// <summary>
		/// _isLoading is set by the Loading status and cleared by Done or Retry; _isLoadedData is
		/// set only by Done. Show reads both to avoid starting a second load.
		/// </summary>
		private bool _isLoading;
		private bool _isLoadedData;
		/// <summary>
		/// Tab selected last; a finished load redraws it through SwitchTab.
		/// </summary>
		private TournamentTab _currenTab;
		private TimerObj _endsTimerObj;
		private TimerObj _beginsTimerObj;

		/// <summary>
		/// Each world keeps two ranking lists: the top rows, and an offset window of up to five
		/// rows around the player that is filled only when the player's rank is above 28.
		/// </summary>
		private List<RankinkData> _forestDatas;
		private List<RankinkData> _forestOffsetDatas;
		private List<RankinkData> _desertDatas;
		private List<RankinkData> _desertOffsetDatas;
		private List<RankinkData> _tundraDatas;
		private List<RankinkData> _tundraOffsetDatas;
		private List<FriendData> _friendDatas;
		/// <summary>
		/// Point at the pools of the world tab shown last, so SwitchTab can park them before
		/// another tab is shown.
		/// </summary>
		private List<LBTournamentSlot> _currentSlot;
		private List<LBTournamentSlot> _currentOffsetSlot;
		private List<LBTournamentSlot> _forestSlots;
		private List<LBTournamentSlot> _forestOffsetSlots;
		private List<LBTournamentSlot> _desertSlots;
		private List<LBTournamentSlot> _desertOffsetSlots;
		private List<LBTournamentSlot> _tundraSlots;
		private List<LBTournamentSlot> _tundraOffsetSlots;
		private List<LBPlayerSlot> _friendsSlots;
		/// <summary>
		/// Shared by both countdowns: SimulateBeginTimeLabel stops both timers before writing it,
		/// and SimulateTimeLabel returns without starting while the begins label is enabled.
		/// </summary>
		private TimeSpan remainingTime;
		/// <summary>
		/// Each timer tick subtracts oneSecondTimespan; reaching targetTimespan, which is zero, or
		/// going below it ends the countdown.
		/// </summary>
		private readonly TimeSpan oneSecondTimespan = new TimeSpan(0, 0, 0, 1);
		private readonly TimeSpan targetTimespan = new TimeSpan(0, 0, 0, 0);
		private readonly TimeSpan onedayTimeSpan = new TimeSpan(0, 23, 59, 59); //23 hr 59 min 59 sec

		/// <summary>
		/// Grey tint for tabs that are not selected; SwitchTab sets the selected tab to white.
		/// </summary>
		private readonly Color _disableButtonColor = new Color(150 / 255f, 150 / 255f, 150 / 255f);

		/// <summary>
		/// Ranking row as read from the cloud result by ReadTournamentData.
		/// </summary>
		private struct RankinkData {
			public readonly int exp;
			public readonly int score;
			public readonly int heroLevel;
			public readonly bool isGuest;
			public readonly string name;
			public readonly string playerID;
			public readonly MainCharacterType heroType;
			public readonly List<CombatDataCenter.CompanionUnit> teamData;

			public RankinkData(int exp, int score, int heroLevel, bool isGuest, string name, string playerID, MainCharacterType heroType, List<CombatDataCenter.CompanionUnit> teamData) {
				this.exp = exp;
				this.score = score;
				this.heroLevel = heroLevel;
				this.isGuest = isGuest;
				this.name = name;
				this.playerID = playerID;
				this.heroType = heroType;
				this.teamData = teamData;
			}

			/// <summary>
			/// Level is 1-based: a level index of 0 from the XP table gives level 1.
			/// </summary>
			public int PlayerLevel {
				get { return BonSinglatonTemplate<PlayerData>.instance.playerXpData.CalculateLevelIndex(exp) + 1; }
			}
		}

		/// <summary>
		/// Friend row; requestState is handed to the slot unchanged and is empty for the player's
		/// own row.
		/// </summary>
		private struct FriendData {
			public readonly int exp;
			public readonly string facebookID;
			public readonly string facebookName;
			public readonly string requestState;

			public FriendData(string facebookID, string facebookName, string requestState, int exp) {
				this.exp = exp;
				this.facebookID = facebookID;
				this.facebookName = facebookName;
				this.requestState = requestState;
			}

			public int Level {
				get { return BonSinglatonTemplate<PlayerData>.instance.playerXpData.CalculateLevelIndex(exp) + 1; }
			}
		}

		/// <summary>
		/// Loading and Retry both keep the finding label and master sprite on; only Done turns them
		/// off.
		/// </summary>
		private enum LoadingStatus {
			Loading,
			Retry,
			Done,
		}

		/// <summary>
		/// Every list is created here so the loading and tab code can clear, count and index them
		/// without null checks.
		/// </summary>
		private void Awake() {
			_isLoading = false;
			_isLoadedData = false;
			_forestDatas = new List<RankinkData>();
			_forestOffsetDatas = new List<RankinkData>();
			_forestSlots = new List<LBTournamentSlot>();
			_forestOffsetSlots = new List<LBTournamentSlot>();
			_desertDatas = new List<RankinkData>();
			_desertOffsetDatas = new List<RankinkData>();
			_desertSlots = new List<LBTournamentSlot>();
			_desertOffsetSlots = new List<LBTournamentSlot>();
			_tundraDatas = new List<RankinkData>();
			_tundraOffsetDatas = new List<RankinkData>();
			_tundraSlots = new List<LBTournamentSlot>();
			_tundraOffsetSlots = new List<LBTournamentSlot>();
			_friendDatas = new List<FriendData>();
			_friendsSlots = new List<LBPlayerSlot>();
		}

		/// <summary>
		/// The friends tab is shown only while Facebook login is active, and the close button is
		/// wired to the static Hide.
		/// </summary>
		private void Start() {
			friendsTabSprite.gameObject.SetActive(FacebookController.IsLoggedIn());
			closeButton.buttonClickedDelegate = Hide;
		}

		/// <summary>
		/// Days come from the server controller's reset counter, not from remainingTime, which only
		/// supplies hours, minutes and seconds. With remainingTime of 1:44:30 and a counter of 3,
		/// this gives 3D 1H 44M 30S.
		/// </summary>
		private string GetTimeTicking() {
			return string.Format("{0}D {1}H {2}M {3}S", RestAPI.Module.RestAPIController.instance.dayUntilTournamentReset, remainingTime.Hours, remainingTime.Minutes, remainingTime.Seconds);
		}

		/// <summary>
		/// Only minutes and seconds are shown; a remainingTime of 0:17:20 gives 17M 20S.
		/// </summary>
		private string GetBeginTimeTicking() {
			return string.Format("{0}M {1}S", remainingTime.Minutes, remainingTime.Seconds);
		}

		/// <summary>
		/// Counts down to 00:30 of the server date. Stopping both timers first keeps two callbacks
		/// from decrementing remainingTime at the same time.
		/// </summary>
		public void SimulateBeginTimeLabel() {
			StopSimulateBeginTimeLabel();
			StopSimulateTimeLabel();
			// Example: a current server time of 00:12:40 gives 17 minutes 20 seconds; a current
			// time past 00:30 gives a negative span, which the first tick treats as finished.
			var startTime = new DateTime(RestAPI.Module.RestAPIController.instance.GetServerTime().Year, RestAPI.Module.RestAPIController.instance.GetServerTime().Month, RestAPI.Module.RestAPIController.instance.GetServerTime().Day).AddMinutes(30);
			remainingTime = startTime - RestAPI.Module.RestAPIController.instance.GetCurrentServerTime();
			beginsTimerLabel.text = GetBeginTimeTicking();

			// When the span reaches zero the timer stops and the leaderboard is loaded again.
			_beginsTimerObj = TimerAlarm.LazyScheduleTimer(1, delegate {
				remainingTime = remainingTime.Subtract(oneSecondTimespan);
				if (remainingTime <= targetTimespan) {
					StopSimulateBeginTimeLabel();
					LoadTournamentData();
				} else {
					beginsTimerLabel.text = GetBeginTimeTicking();
				}
			});
		}

		/// <summary>
		/// Counts down to the next midnight of the server date.
		/// </summary>
		public void SimulateTimeLabel() {
			StopSimulateTimeLabel();
			// Between tournaments the begins countdown owns remainingTime; the ends countdown
			// starts with the load that finds the tournament running.
			if (beginsTimerLabel.enabled) {
				return;
			}
			// Example: a current server time of 22:15:30 gives a remainingTime of 1:44:30.
			var targetTime = new DateTime(RestAPI.Module.RestAPIController.instance.GetServerTime().Year, RestAPI.Module.RestAPIController.instance.GetServerTime().Month, RestAPI.Module.RestAPIController.instance.GetServerTime().Day).AddDays(1);
			remainingTime = targetTime - RestAPI.Module.RestAPIController.instance.GetCurrentServerTime();
			timerLabel.text = GetTimeTicking();

			// At zero the timer stops and the data is loaded again.
			_endsTimerObj = TimerAlarm.LazyScheduleTimer(1, delegate {
				remainingTime = remainingTime.Subtract(oneSecondTimespan);
				if (remainingTime <= targetTimespan) {
					StopSimulateTimeLabel();
					LoadTournamentData();
				} else {
					timerLabel.text = GetTimeTicking();
				}
			});
		}

		/// <summary>
		/// The field is null only until the first begins countdown has been scheduled.
		/// </summary>
		private void StopSimulateBeginTimeLabel() {
			if (_beginsTimerObj != null) {
				_beginsTimerObj.StopTimer();
			}
		}

		private void StopSimulateTimeLabel() {
			if (_endsTimerObj != null) {
				_endsTimerObj.StopTimer();
			}
		}

		/// <summary>
		/// Opens the popup through the base class and stores the returned content as instance. A
		/// load starts only when neither flag is set; after Retry both flags are false, so opening
		/// the popup again retries the load.
		/// </summary>
		public static LeaderboardPopup Show() {
			instance = (LeaderboardPopup) BonUI_PopupContent.Show(DEPTH_POPUP, BACKGROUND_INDEX, POPUP_NAME, USE_VIGNETTE, TransitionType.VerticalMove);

			if (!instance._isLoadedData && !instance._isLoading) {
				instance.LoadTournamentData();
			}
			return instance;
		}

		/// <summary>
		/// Static so the close button delegate can use it; it logs an analytics event, closes with
		/// the same depth and vignette as Show, and clears instance.
		/// </summary>
		public static void Hide() {
			Flurry.FlurryController.instance.LogEvent("LEADERBOARD_CLICK_CLOSE");
			BonUI_PopupContent.Hide(DEPTH_POPUP, USE_VIGNETTE, TransitionType.VerticalMove);
			instance = null;
		}

		/// <summary>
		/// Friend rows are hidden at once so stale rows do not show while loading. Logged-in
		/// players first request their Facebook friend list, whose IDs go into the cloud call;
		/// guests send an empty array. A failed friend request or a failed cloud call ends in the
		/// Retry status.
		/// </summary>
		public void LoadTournamentData() {
			SetupLoadingStatus(LoadingStatus.Loading);

			for (int i = 0; i < _friendsSlots.Count; i++) {
				_friendsSlots[i].gameObject.SetActive(false);
			}

			if (FacebookController.IsLoggedIn()) {
				FacebookController.instance.SendGraphRequest("/me/friends", Facebook.HttpMethod.GET, delegate(bool isSuccess, object responseData) {
					if (isSuccess) {
						// Collects the id field of every entry in the data array of the Graph
						// response.
						JSONArray jsonArray = JSONObject.Parse(responseData.ToString()).GetArray("data");
						var facebookIds = new string[jsonArray.Length];
						for (int i = 0; i < jsonArray.Length; i++) {
							facebookIds[i] = jsonArray[i].Obj["id"].Str;
						}

						RestAPI.Module.RestAPIController.instance.CallingCloudFunctionWithoutUI("GetTournamentLeaderboard", delegate(string jsonResult) {
							// When isStart is false no tournament is running: Done is set with the
							// ended flag, which starts the begins countdown, and the earlier
							// rankings are left untouched.
							bool isStart = JSONObject.Parse(jsonResult).GetObject("result").GetBoolean("isStart");

							SetupLoadingStatus(LoadingStatus.Done, !isStart);

							if (!isStart) return;

							UnityEngine.GameObject playerSlotSource = UnityEngine.Resources.Load<UnityEngine.GameObject>(PATH_FRIEND_SLOTS);
							JSONArray friends = JSONObject.Parse(jsonResult).GetObject("result").GetArray("facebook");

							// The friend list is rebuilt from the cloud result, and the player's
							// own row is then added with an empty request state.
							_friendDatas.Clear();
							for (int i = 0; i < friends.Length; i++) {
								_friendDatas.Add(new FriendData(friends[i].Obj["facebookID"].Str, friends[i].Obj["facebookName"].Str, friends[i].Obj["requestStatus"].Str, int.Parse(friends[i].Obj["XP"].ToString())));
							}

							_friendDatas.Add(new FriendData(RestAPI.Module.RestAPIController.instance.GetFacebookID(), RestAPI.Module.RestAPIController.instance.GetFacebookName(), string.Empty, BonSinglatonTemplate<PlayerData>.instance.playerXpData.XP));
							// Sorts by XP with the highest first, so rank is the list position
							// plus one. List.Sort is not stable, so rows with equal XP may come
							// out in any order.
							_friendDatas.Sort(delegate(FriendData front, FriendData behind) {
								return behind.exp.CompareTo(front.exp);
							});

							// Slots are pooled: a new row is cloned only when the pool is shorter
							// than the list, and surplus rows are destroyed from the end
							// afterwards.
							for (int i = 0; i < _friendDatas.Count; i++) {
								if (_friendsSlots.Count <= i) {
									var clone = Instantiate(playerSlotSource) as UnityEngine.GameObject;
									if (clone != null) {
										_friendsSlots.Add(clone.GetComponent<LBPlayerSlot>());
										clone.transform.parent = tempTransform;
										clone.transform.localScale = UnityEngine.Vector3.one;
									}
								}
								_friendsSlots[i].gameObject.SetActive(true);
								_friendsSlots[i].Init(_friendDatas[i].Level, _friendDatas[i].exp, i + 1, _friendDatas[i].facebookName, _friendDatas[i].requestState, _friendDatas[i].facebookID, scrollView);
							}
							for (int i = _friendsSlots.Count - 1; i >= _friendDatas.Count; i--) {
								Destroy(_friendsSlots[i].gameObject);
								_friendsSlots.RemoveAt(i);
							}

							// Each world array is parsed from the same result; SwitchTab then
							// moves the current tab's pools into view.
							InitTournamentData(JSONObject.Parse(jsonResult).GetObject("result").GetArray("forest"), SwitchWorld.WorldStage.Forest, _forestDatas, _forestOffsetDatas, _forestSlots, _forestOffsetSlots);
							InitTournamentData(JSONObject.Parse(jsonResult).GetObject("result").GetArray("desert"), SwitchWorld.WorldStage.Desert, _desertDatas, _desertOffsetDatas, _desertSlots, _desertOffsetSlots);
							InitTournamentData(JSONObject.Parse(jsonResult).GetObject("result").GetArray("tundra"), SwitchWorld.WorldStage.Tundra, _tundraDatas, _tundraOffsetDatas, _tundraSlots, _tundraOffsetSlots);
							SwitchTab(_currenTab);
						}, delegate(string errorString) {
							SetupLoadingStatus(LoadingStatus.Retry);
						}, new Dictionary<string, object> {
							{ "isFacebookUser", FacebookController.IsLoggedIn() ? "Login" : "NOPE" },
							{ "playerID", FacebookController.IsLoggedIn() ? RestAPI.Module.RestAPIController.instance.GetFacebookID() : UnityEngine.SystemInfo.deviceUniqueIdentifier },
							{ "facebookIDs", facebookIds },
							{ "tournamentType", "Weekly" }
						});
					} else {
						SetupLoadingStatus(LoadingStatus.Retry);
					}
				});
			} else {
				// Guest path: handled the same way as the logged-in path, but without friend rows.
				RestAPI.Module.RestAPIController.instance.CallingCloudFunctionWithoutUI("GetTournamentLeaderboard", delegate(string jsonResult) {
					bool isStart = JSONObject.Parse(jsonResult).GetObject("result").GetBoolean("isStart");

					SetupLoadingStatus(LoadingStatus.Done, !isStart);

					if (!isStart) return;

					InitTournamentData(JSONObject.Parse(jsonResult).GetObject("result").GetArray("forest"), SwitchWorld.WorldStage.Forest, _forestDatas, _forestOffsetDatas, _forestSlots, _forestOffsetSlots);
					InitTournamentData(JSONObject.Parse(jsonResult).GetObject("result").GetArray("desert"), SwitchWorld.WorldStage.Desert, _desertDatas, _desertOffsetDatas, _desertSlots, _desertOffsetSlots);
					InitTournamentData(JSONObject.Parse(jsonResult).GetObject("result").GetArray("tundra"), SwitchWorld.WorldStage.Tundra, _tundraDatas, _tundraOffsetDatas, _tundraSlots, _tundraOffsetSlots);
					SwitchTab(_currenTab);
				}, delegate(string errorString) {
					SetupLoadingStatus(LoadingStatus.Retry);
				}, new Dictionary<string, object> {
					{ "isFacebookUser", FacebookController.IsLoggedIn() ? "Login" : "NOPE" },
					{ "playerID", FacebookController.IsLoggedIn() ? RestAPI.Module.RestAPIController.instance.GetFacebookID() : UnityEngine.SystemInfo.deviceUniqueIdentifier },
					{ "facebookIDs", new string[0] },
					{ "tournamentType", "Weekly" }
				});
			}
		}

		/// <summary>
		/// Finds the player in one world's ranking, adds them when they are absent, and splits the
		/// ranking into a top list and, for low ranks, a window around the player.
		/// </summary>
		private void InitTournamentData(JSONArray jsonArray, SwitchWorld.WorldStage worldStage, List<RankinkData> worldRankingData, List<RankinkData> worldRankingOffsetData, List<LBTournamentSlot> tournamentSlots, List<LBTournamentSlot> tournamentOffsetSlots) {

			UnityEngine.GameObject playerSlotSource = UnityEngine.Resources.Load<UnityEngine.GameObject>(PATH_TOURNAMENT_SLOTS);
			// Must match the playerID sent in LoadTournamentData so that the player's own row can
			// be found.
			string playerID = FacebookController.IsLoggedIn() ? RestAPI.Module.RestAPIController.instance.GetFacebookID() : UnityEngine.SystemInfo.deviceUniqueIdentifier;
			worldRankingData.Clear();
			worldRankingOffsetData.Clear();

			bool isFoundSelfPlayer = false;
			// startPlayerIndex ends as the 1-based rank of the last matching row; with no match it
			// stays at the original length minus one.
			int startPlayerIndex = jsonArray.Length - 1;
			for (int i = 0; i < jsonArray.Length; i++) {
				if (jsonArray[i].Obj.GetString("playerID").Equals(playerID)) {
					startPlayerIndex = i + 1;
					isFoundSelfPlayer = true;
				}
			}

			// An absent player is appended as a row with score 0, built from the current hero and
			// the back-team companions in the shape ReadTournamentData reads: the hero type as its
			// enum name, companion types as numbers.
			if (!isFoundSelfPlayer) {
				var heroData = new JSONObject();
				heroData.Add("level", HeroData.instance.CurrentHero.level);
				heroData.Add("type", HeroData.instance.CurrentHero.type.ToString());

				var teamData = new JSONArray();
				for (int i = 0; i < CombatDataCenter.instance.backTeamCompanion.Count; i++) {
					teamData.Add(new JSONObject {
						{ "level", CombatDataCenter.instance.backTeamCompanion[i].level },
						{ "type", (int) CombatDataCenter.instance.backTeamCompanion[i].type }
					});
				}

				var selfData = new JSONObject();
				selfData.Add("exp", BonSinglatonTemplate<PlayerData>.instance.playerXpData.XP);
				selfData.Add("score", 0d);
				selfData.Add("heroData", heroData);
				selfData.Add("isGuest", !FacebookController.IsLoggedIn());
				selfData.Add("name", FacebookController.IsLoggedIn() ? RestAPI.Module.RestAPIController.instance.GetFacebookName() : "Guest");
				selfData.Add("playerID", FacebookController.IsLoggedIn() ? RestAPI.Module.RestAPIController.instance.GetFacebookID() : UnityEngine.SystemInfo.deviceUniqueIdentifier);
				selfData.Add("teamData", teamData);
				jsonArray.Add(selfData);
			}

			// Worked cases: rank 10 loads the top 25 rows; rank 26 loads 28 rows, so the two rows
			// below the player are included; rank 40 loads the top 25 rows plus a separate window.
			bool isNaturalOrder = startPlayerIndex > 28;
			int length = isNaturalOrder ? 25 : startPlayerIndex > 23 ? startPlayerIndex + 2 : 25;
			for (int i = 0; i < jsonArray.Length && i < length; i++) {
				worldRankingData.Add(ReadTournamentData(jsonArray[i]));
			}

			if (isNaturalOrder) {
				// For rank 40, startIndex is 37 and the loop reads indices 37 to 41, which are
				// ranks 38 to 42: two rows above the player, the player, and two rows below. Fewer
				// rows are read if the array ends sooner.
				int startIndex = startPlayerIndex - 2 - 1;
				for (int i = startIndex; i <= startIndex + 2 + 2 && i < jsonArray.Length; i++) {
					worldRankingOffsetData.Add(ReadTournamentData(jsonArray[i]));
				}

				// The window passes startIndex so its rows show their real ranks rather than 1 to
				// 5.
				InitializeSlots(worldStage, worldRankingOffsetData, tournamentOffsetSlots, playerSlotSource, startIndex);
			}

			InitializeSlots(worldStage, worldRankingData, tournamentSlots, playerSlotSource, 0);
		}
		/// <summary>
		/// The JSON numbers arrive as doubles and are turned into ints by printing them in the
		/// invariant culture and parsing the text, so a fractional value such as 12.5 makes
		/// int.Parse throw. The hero type is parsed from its enum name.
		/// </summary>
		private RankinkData ReadTournamentData(JSONValue jsonValue) {
			double exp = jsonValue.Obj.GetNumber("exp");
			int numberExp = int.Parse(exp.ToString(CultureInfo.InvariantCulture));
			double score = jsonValue.Obj.GetNumber("score");
			int numberScore = int.Parse(score.ToString(CultureInfo.InvariantCulture));
			double heroLevel = jsonValue.Obj.GetObject("heroData").GetNumber("level");
			int numberHeroLevel = int.Parse(heroLevel.ToString(CultureInfo.InvariantCulture));
			bool isGuest = jsonValue.Obj.GetBoolean("isGuest");
			string name = jsonValue.Obj.GetString("name");
			string playerID = jsonValue.Obj.GetString("playerID");
			int playerType = (int) Enum.Parse(typeof(MainCharacterType), jsonValue.Obj.GetObject("heroData").GetString("type"));

			// Expects at least five teamData entries, because indices 0 to 4 are read directly.
			var teamData = new List<CombatDataCenter.CompanionUnit>();
			teamData.Add(new CombatDataCenter.CompanionUnit(int.Parse(jsonValue.Obj.GetArray("teamData")[0].Obj.GetNumber("level").ToString(CultureInfo.InvariantCulture)), (WarriorType) (int.Parse(jsonValue.Obj.GetArray("teamData")[0].Obj.GetNumber("type").ToString(CultureInfo.InvariantCulture)))));
			teamData.Add(new CombatDataCenter.CompanionUnit(int.Parse(jsonValue.Obj.GetArray("teamData")[1].Obj.GetNumber("level").ToString(CultureInfo.InvariantCulture)), (WarriorType) (int.Parse(jsonValue.Obj.GetArray("teamData")[1].Obj.GetNumber("type").ToString(CultureInfo.InvariantCulture)))));
			teamData.Add(new CombatDataCenter.CompanionUnit(int.Parse(jsonValue.Obj.GetArray("teamData")[2].Obj.GetNumber("level").ToString(CultureInfo.InvariantCulture)), (WarriorType) (int.Parse(jsonValue.Obj.GetArray("teamData")[2].Obj.GetNumber("type").ToString(CultureInfo.InvariantCulture)))));
			teamData.Add(new CombatDataCenter.CompanionUnit(int.Parse(jsonValue.Obj.GetArray("teamData")[3].Obj.GetNumber("level").ToString(CultureInfo.InvariantCulture)), (WarriorType) (int.Parse(jsonValue.Obj.GetArray("teamData")[3].Obj.GetNumber("type").ToString(CultureInfo.InvariantCulture)))));
			teamData.Add(new CombatDataCenter.CompanionUnit(int.Parse(jsonValue.Obj.GetArray("teamData")[4].Obj.GetNumber("level").ToString(CultureInfo.InvariantCulture)), (WarriorType) (int.Parse(jsonValue.Obj.GetArray("teamData")[4].Obj.GetNumber("type").ToString(CultureInfo.InvariantCulture)))));

			return new RankinkData(numberExp, numberScore, numberHeroLevel, isGuest, name, playerID, (MainCharacterType) playerType, teamData);
		}

		/// <summary>
		/// Fills a slot pool from a ranking list, cloning rows as needed and destroying surplus
		/// ones so the pool ends the same length as the list. The displayed rank is the list
		/// position plus 1 plus offsetStart.
		/// </summary>
		private void InitializeSlots(SwitchWorld.WorldStage worldStage, List<RankinkData> rankingDatas, List<LBTournamentSlot> tournamentSlots, UnityEngine.GameObject slotObject, int offsetStart = 0) {
			for (int i = 0; i < rankingDatas.Count && i < rankingDatas.Count; i++) {
				if (tournamentSlots.Count <= i) {
					var clone = Instantiate(slotObject) as UnityEngine.GameObject;
					// Prefixing the index gives each cloned row a distinct name.
					clone.gameObject.name = i + clone.gameObject.name;
					if (clone != null) {
						tournamentSlots.Add(clone.GetComponent<LBTournamentSlot>());
						// New rows start parked under tempTransform; SwitchTab moves them into
						// view.
						clone.transform.parent = tempTransform;
						clone.transform.localScale = UnityEngine.Vector3.one;
					}
				}
				tournamentSlots[i].gameObject.SetActive(true);
				tournamentSlots[i].Init(rankingDatas[i].PlayerLevel, rankingDatas[i].exp, rankingDatas[i].score, i + 1 + offsetStart, rankingDatas[i].isGuest, rankingDatas[i].name, rankingDatas[i].playerID, worldStage, new HeroData.Hero(rankingDatas[i].heroType, 0, rankingDatas[i].heroLevel + 1, 50), rankingDatas[i].teamData, scrollView);
			}
			for (int i = tournamentSlots.Count - 1; i >= rankingDatas.Count; i--) {
				Destroy(tournamentSlots[i].gameObject);
				tournamentSlots.RemoveAt(i);
			}
		}

		/// <summary>
		/// Done clears the loading flag and marks the data loaded, and isEndTournament chooses
		/// between the ends-in timer labels and the begins-in countdown. Loading and Retry both
		/// clear the loaded flag and hide the invite button. They differ in whether the spinner is
		/// shown or the retry widgets and the retry collider are active.
		/// </summary>
		private void SetupLoadingStatus(LoadingStatus loadingStatus, bool isEndTournament = false) {
			if (loadingStatus.Equals(LoadingStatus.Done)) {
				_isLoading = false;
				_isLoadedData = true;
				for (int i = 0; i < retryingWidgets.Length; i++) {
					retryingWidgets[i].enabled = false;
				}
				ToggleInviteButton(true);
				loadingCircleWidget.enabled = false;
				retryButtonCollider.enabled = false;

				beginsInLabel.enabled = isEndTournament;
				beginsTimerLabel.enabled = isEndTournament;
				findingLabel.enabled = false;
				masterSprite.enabled = false;
				chatBubbleSprite.enabled = false;

				// Ended tournament: the master sprite and chat bubble are shown and the begins
				// countdown starts here, which also stops any running ends countdown.
				if (isEndTournament) {
					masterSprite.enabled = true;
					chatBubbleSprite.enabled = true;
					endsInLabel.enabled = false;
					timerLabel.enabled = false;
					SimulateBeginTimeLabel();
				} else {
					endsInLabel.enabled = true;
					timerLabel.enabled = true;
				}
			}
			if (loadingStatus.Equals(LoadingStatus.Loading)) {
				_isLoading = true;
				_isLoadedData = false;
				for (int i = 0; i < retryingWidgets.Length; i++) {
					retryingWidgets[i].enabled = false;
				}
				ToggleInviteButton(false);
				findingLabel.enabled = true;
				masterSprite.enabled = true;
				chatBubbleSprite.enabled = false;
				loadingCircleWidget.enabled = true;
				retryButtonCollider.enabled = false;
			}
			if (loadingStatus.Equals(LoadingStatus.Retry)) {
				_isLoading = false;
				_isLoadedData = false;
				for (int i = 0; i < retryingWidgets.Length; i++) {
					retryingWidgets[i].enabled = true;
				}
				ToggleInviteButton(false);
				findingLabel.enabled = true;
				masterSprite.enabled = true;
				chatBubbleSprite.enabled = false;
				loadingCircleWidget.enabled = false;
				retryButtonCollider.enabled = true;
			}
		}

		/// <summary>
		/// The invite widgets and their collider are switched together, so the hidden button cannot
		/// be clicked.
		/// </summary>
		private void ToggleInviteButton(bool isShow) {
			for (int i = 0; i < inviteWidgets.Length; i++) {
				inviteWidgets[i].enabled = isShow;
			}
			inviteButtonCollider.enabled = isShow;
		}

		/// <summary>
		/// Setting the parent in Unity keeps the world scale by changing the local scale, so
		/// localScale is reset to one after each move. A reparented child becomes the last sibling,
		/// which sets the row order in the holder.
		/// </summary>
		private void ToggleSlots(List<LBPlayerSlot> slots, bool isShow) {
			for (int i = 0; i < slots.Count; i++) {
				slots[i].transform.parent = isShow ? playerSlotHolder : tempTransform;
				slots[i].transform.localScale = UnityEngine.Vector3.one;
			}
		}

		/// <summary>
		/// Same as the overload above, for world ranking rows.
		/// </summary>
		private void ToggleSlots(List<LBTournamentSlot> slots, bool isShow) {
			for (int i = 0; i < slots.Count; i++) {
				slots[i].transform.parent = isShow ? playerSlotHolder : tempTransform;
				slots[i].transform.localScale = UnityEngine.Vector3.one;
			}
		}

		/// <summary>
		/// Greys every tab, parks the previously shown world pools and the separator, then shows
		/// the chosen tab's rows. isClick only controls whether an analytics event is logged.
		/// </summary>
		public void SwitchTab(TournamentTab tabType, bool isClick = true) {
			_currenTab = tabType;
			forestTabSprite.color = _disableButtonColor;
			forestTabIconSprite.color = _disableButtonColor;
			desertTabSprite.color = _disableButtonColor;
			desertTabIconSprite.color = _disableButtonColor;
			tundraTabSprite.color = _disableButtonColor;
			tundraTabIconSprite.color = _disableButtonColor;
			friendsTabSprite.color = _disableButtonColor;
			friendsTabIconSprite.color = _disableButtonColor;

			if (_currentSlot != null) {
				ToggleSlots(_currentSlot, false);
			}
			if (_currentOffsetSlot != null) {
				ToggleSlots(_currentOffsetSlot, false);
			}

			// The separator is parked by default and comes back only when a world has an offset
			// window.
			dotIntervalTransform.parent = tempTransform;
			switch (tabType) {
				case TournamentTab.Forest:
					forestTabSprite.color = UnityEngine.Color.white;
					forestTabIconSprite.color = UnityEngine.Color.white;
					inviteTransform.parent = tempTransform;
					ToggleInviteButton(false);
					tournamentZoneLabel.text = Language.Get("LEADERBOARD_LEAGUE_FOREST");
					timerLabel.gameObject.SetActive(true);
					endsInLabel.gameObject.SetActive(true);
					// Restarts the ends countdown; it returns at once while the begins label is
					// enabled.
					SimulateTimeLabel();
					ToggleSlots(_friendsSlots, false);
					ToggleSlots(_forestSlots, true);

					// The window exists only when the rank is above 28, so the top list then holds
					// exactly 25 rows, and sibling index 25 keeps the separator after the top rows
					// and before the window rows.
					if (_forestOffsetDatas.Count > 0) {
						dotIntervalTransform.parent = playerSlotHolder;
						ToggleSlots(_forestOffsetSlots, true);
						dotIntervalTransform.SetSiblingIndex(25);
					}

					if (isClick) {
						Flurry.FlurryController.instance.LogEvent("LEADERBOARD_CLICK_FOREST");
					}
					// Remembered so that the next tab switch can park these pools.
					_currentSlot = _forestSlots;
					_currentOffsetSlot = _forestOffsetSlots;
					break;

				case TournamentTab.Desert:
					desertTabSprite.color = UnityEngine.Color.white;
					desertTabIconSprite.color = UnityEngine.Color.white;
					inviteTransform.parent = tempTransform;
					ToggleInviteButton(false);
					tournamentZoneLabel.text = Language.Get("LEADERBOARD_LEAGUE_DESERT");
					timerLabel.gameObject.SetActive(true);
					endsInLabel.gameObject.SetActive(true);
					SimulateTimeLabel();
					ToggleSlots(_friendsSlots, false);
					ToggleSlots(_desertSlots, true);

					if (_desertOffsetDatas.Count > 0) {
						dotIntervalTransform.parent = playerSlotHolder;
						ToggleSlots(_desertOffsetSlots, true);
						dotIntervalTransform.SetSiblingIndex(25);
					}

					if (isClick) {
						Flurry.FlurryController.instance.LogEvent("LEADERBOARD_CLICK_DESERT");
					}
					_currentSlot = _desertSlots;
					_currentOffsetSlot = _desertOffsetSlots;
					break;

				case TournamentTab.Tundra:
					tundraTabSprite.color = UnityEngine.Color.white;
					tundraTabIconSprite.color = UnityEngine.Color.white;
					inviteTransform.parent = tempTransform;
					ToggleInviteButton(false);
					tournamentZoneLabel.text = Language.Get("LEADERBOARD_LEAGUE_TUNDRA");
					timerLabel.gameObject.SetActive(true);
					endsInLabel.gameObject.SetActive(true);
					SimulateTimeLabel();
					ToggleSlots(_friendsSlots, false);
					ToggleSlots(_tundraSlots, true);

					if (_tundraOffsetDatas.Count > 0) {
						dotIntervalTransform.parent = playerSlotHolder;
						ToggleSlots(_tundraOffsetSlots, true);
						dotIntervalTransform.SetSiblingIndex(25);
					}

					if (isClick) {
						Flurry.FlurryController.instance.LogEvent("LEADERBOARD_CLICK_TUNDRA");
					}
					_currentSlot = _tundraSlots;
					_currentOffsetSlot = _tundraOffsetSlots;
					break;

				// The friend tab stops the ends countdown and leaves _currentSlot unchanged; the
				// world pools were already parked above.
				case TournamentTab.Friend:
					friendsTabSprite.color = UnityEngine.Color.white;
					friendsTabIconSprite.color = UnityEngine.Color.white;
					tournamentZoneLabel.text = Language.Get("LEADERBOARD_FRIEND");
					timerLabel.gameObject.SetActive(false);
					endsInLabel.gameObject.SetActive(false);
					StopSimulateTimeLabel();
					ToggleSlots(_friendsSlots, true);

					if (isClick) {
						Flurry.FlurryController.instance.LogEvent("LEADERBOARD_CLICK_FRIEND");
					}
					// Reparenting the invite row after the friend rows puts it last in the holder;
					// its button becomes active only once data has loaded.
					inviteTransform.parent = playerSlotHolder;
					if (_isLoadedData) {
						ToggleInviteButton(true);
					}
					break;
			}
			// The scroll position is reset and the grid is enabled after the rows have changed
			// parent.
			scrollView.ResetPosition();
			uiGrid.enabled = true;
		}

		public void ClosePopup() {
			Hide();
		}

		/// <summary>
		/// The vignette blocker stays up until the invite dialog's callback runs, whatever result
		/// the callback receives.
		/// </summary>
		public void ShowInviteDialog() {
			VignetteBlocker.Show();
			FacebookController.instance.ShowInviteDialog("Come play with me!", delegate(bool b, object o) {
				VignetteBlocker.Hide();
			});
		}
		/// <summary>
		/// Also clears the static reference when the popup object is destroyed.
		/// </summary>
		private void OnDestroy() {
			instance = null;
		}
	}
}
