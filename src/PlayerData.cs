/*
 * Keeps the player's saved progress in memory and mirrors it to GarnoviaPrefs as JSON strings and
 * integer timestamps. Construction loads everything: Initialize builds one default progress record
 * per stage node, then each stored key is parsed over those defaults, and some missing keys are
 * seeded. Getters read only the in-memory state. The stage, unlock and per-world setters save at
 * once through SaveDataToPlayerPref, which rewrites every key in one pass; the timer and static
 * index setters change memory only. Level-up rewards flow from the cached experience through
 * CalculateNewLevel into reward codes that ReceiveRewardFromRewardCode tops up in the purse, while
 * the Get...Pref methods build dictionaries shaped like the stored data without writing them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using Tutorial;
using RestAPI.Module;

/// <summary>
/// Derives from BonSinglatonTemplate with itself as the type argument; its public constructor loads
/// all stored data, so each construction re-reads storage.
/// </summary>
public class PlayerData : BonSinglatonTemplate<PlayerData>
{
		/// <summary>
		/// Keys under which each piece of state is stored; SaveDataToPlayerPref and
		/// LoadDataFromPlayerPref must use the same key for a value, or data already saved under
		/// the old key is no longer read.
		/// </summary>
		private const string PARAM_PLAYER_WORLD_UNLOCK = "PREF_PLAYER_WORLD_UNLOCK";
		private const string PARAM_PLAYER_NEXT_FREE_SUMMON = "PREF_NEXT_FREE_SUMMON";
		private const string PARAM_PLAYER_DAILY_BONUS = "PREF_NEXT_FREE_DAILY";
		private const string PARAM_PLAYER_NEXT_MASTER_TEAM_BONUS = "PREF_NEXT_MASTER_TEAM";
		private const string PARAM_PLAYER_SPECIAL_WARRIOR_UNLOCK = "PREF_PLAYER__SPECIAL_WARRIOR_UNLOCK";
		private const string PARAM_PLAYER_STATUS_DATA = "PREF_PLAYER_STATUS_DATA";
		private const string PARAM_STAGE_RECEIVE_REWARD = "PREF_STAGE_RECEIVE_REWARD";
		private const string PARAM_STAGE_CHEST_RECEIVE_REWARD = "PREF_STAGE_CHEST_RECEIVE_REWARD";
		private const string PARAM_STAGE_STATUS = "PREF_STAGE_STATUS";	
		private const string PARAM_CHEST_STATUS = "PREF_CHEST_STATUS";		
		private const string PARAM_STAGE_IS_MEGABOSS_KILLED = "PREF_STAGE_IS_MEGABOSS_KILLED";	
		private const string PARAM_STAGE_PROGRESS = "PREF_STAGE_PROGRESS";
		private const string PARAM_STAGE_PROGRESS_CHANGED = "PREF_STAGE_PROGRESS_CHANGED";
		private const string PARAM_CHEST_COLLECTABLE = "PARAM_CHEST_COLLECTABLE";
		private const string PARAM_DAILY_BONUS_DAY = "PARAM_DAILY_BONUS_DAY";
		/// <summary>
		/// In each public group, the PREF_ constant is the storage key for a whole JSON dictionary,
		/// and the three constants after it are the per-world keys inside that dictionary, which
		/// callers pass as worldKey to the Save methods.
		/// </summary>
		public const string PARAM_PLAYER_HIGHSCORE = "PREF_PLAYER_HIGHSCORE";
		public const string PARAM_PLAYER_KEY_HIGHSCORE_FOREST = "HIGHSCORE_FOREST";
		public const string PARAM_PLAYER_KEY_HIGHSCORE_DESERT = "HIGHSCORE_DESERT";
		public const string PARAM_PLAYER_KEY_HIGHSCORE_TUNDRA = "HIGHSCORE_TUNDRA";
		public const string PARAM_PLAYER_MAXIMUMCOMBO = "PREF_PLAYER_MAXIMUM_COMBO";
		public const string PARAM_PLAYER_KEY_MAXIMUMCOMBO_FOREST = "MAXIMUM_COMBO_FOREST";
		public const string PARAM_PLAYER_KEY_MAXIMUMCOMBO_DESERT = "MAXIMUM_COMBO_DESERT";
		public const string PARAM_PLAYER_KEY_MAXIMUMCOMBO_TUNDRA = "MAXIMUM_COMBO_TUNDRA";
		public const string PARAM_PLAYER_HERO_LEVEL = "PREF_PLAYER_HERO_LEVEL";
		public const string PARAM_PLAYER_KEY_HERO_LEVEL_FOREST = "HERO_LEVEL_FOREST";
		public const string PARAM_PLAYER_KEY_HERO_LEVEL_DESERT = "HERO_LEVEL_DESERT";
		public const string PARAM_PLAYER_KEY_HERO_LEVEL_TUNDRA = "HERO_LEVEL_TUNDRA";
		public const string PARAM_PLAYER_TEAM_POWER = "PREF_PLAYER_TEAM_POWER";
		public const string PARAM_PLAYER_KEY_TEAM_POWER_FOREST = "TEAM_POWER_FOREST";
		public const string PARAM_PLAYER_KEY_TEAM_POWER_DESERT = "TEAM_POWER_DESERT";
		public const string PARAM_PLAYER_KEY_TEAM_POWER_TUNDRA = "TEAM_POWER_TUNDRA";

		/// <summary>
		/// Number of stage nodes when Initialize ran; it sizes stageProgressDatas, and every stage
		/// index check is made against that array's length.
		/// </summary>
		public int stageAmount;
		public int dailyBonusCurrentDay;
		public Dictionary<string, int> playerHighScore = new Dictionary<string, int> ();
		/// <summary>
		/// Snapshot of playerHighScore taken at construction and refreshed only by
		/// UpdatePreviousScore, so the two differ between saving a new high score and that call.
		/// </summary>
		public Dictionary<string, int> previousPlayerHighScore = new Dictionary<string, int> ();
		public Dictionary<string, int> playerMaximumCombo = new Dictionary<string, int>();
		public Dictionary<string, int> playerHeroLevel = new Dictionary<string, int> ();
		public Dictionary<string, int> playerTeamPower = new Dictionary<string, int> ();
		/// <summary>
		/// Unlock flags keyed by the enum member name from ToString; a missing key reads as locked
		/// in the getters.
		/// </summary>
		public Dictionary<string, bool> unlockedWorld = new Dictionary<string, bool> ();
		public Dictionary<string, bool> unlockSpecialWarrior = new Dictionary<string, bool> ();
		/// <summary>
		/// Created in Initialize when still null, then fed the rounded cached experience by the
		/// constructor and by CalculateNewLevel.
		/// </summary>
		public PlayerXPData playerXpData;

		/// <summary>
		/// Experience gathered by AddCachedEXP; it is never stored, and CalculateNewLevel rounds
		/// it, applies it and resets it to zero.
		/// </summary>
		protected float cacheEXP;
		protected DateTime nextFreeSummonTime;
		protected DateTime nextDailyBonusTime;
		protected DateTime nextMasterTeamTime;
		protected Stage.ProgressData[] stageProgressDatas;
		/// <summary>
		/// Static, so shared by every instance; only mCurrentLevel is written to and read from
		/// storage, under the literal key currentLevel.
		/// </summary>
		protected static int mCurrentWorld;
		protected static int mCurrentLevel;

		/// <summary>
		/// Order matters: the load runs first, so previousPlayerHighScore starts as a copy of the
		/// loaded scores. cacheEXP is still zero here, since nothing in the load sets it, so the
		/// rounded value passed is 0.
		/// </summary>
		public PlayerData () : base()
		{
				LoadDataFromPlayerPref ();

				foreach (KeyValuePair<string, int> item in playerHighScore) {
						previousPlayerHighScore.Add (item.Key, item.Value);
				}

				playerXpData.ApplyCacheEXP (Mathf.RoundToInt (this.cacheEXP));
		}

		/// <summary>
		/// Rebuilds stage progress from scratch: every call replaces stageProgressDatas with fresh
		/// ProgressData records numbered 0 to stageAmount-1, dropping in-memory progress, while an
		/// existing playerXpData is kept.
		/// </summary>
		protected void Initialize ()
		{
				if (this.playerXpData == null) {
						this.playerXpData = new PlayerXPData ();
				}

				this.stageAmount = Bon_LevelDataCenter.GetNumberOfNodeInitialized ();
				this.stageProgressDatas = new Stage.ProgressData[this.stageAmount];
				for (int i = 0; i < this.stageAmount; i++) {
						this.stageProgressDatas [i] = new Stage.ProgressData (i);
				}
		}

		/// <summary>
		/// Return the in-memory times only; during load they are filled just outside Preload and
		/// Title scenes, otherwise only by the setters and the Reset methods.
		/// </summary>
		public DateTime GetNextFreeSummonTime ()
		{
				return nextFreeSummonTime;
		}

		public DateTime GetNextDailyTime ()
		{
				return nextDailyBonusTime;
		}
	
		public DateTime GetNextMasterTeamTime ()
		{
				return nextMasterTeamTime;
		}
		/// <summary>
		/// The four stage getters share one pattern: an index outside the array returns a fixed
		/// fallback (Locked, None, 0 or false) instead of throwing.
		/// </summary>
		public Stage.EntityStatus GetStageStatus (int stageIndex)
		{
				Stage.EntityStatus status = Stage.EntityStatus.Locked;

				if (IsInvalidStageindex (stageIndex)) {
						return status;
				}

				status = GetProgress (stageIndex).stageStatus;
				return status;
		}

		public Stage.ChestStatus GetChestStatus (int stageIndex)
		{
				Stage.ChestStatus status = Stage.ChestStatus.None;

				if (IsInvalidStageindex (stageIndex)) {
						return status;
				}

				status = GetProgress (stageIndex).chestStatus;
				return status;
		}

		public int GetStarAmount (int stageIndex)
		{
				int amount = 0;

				if (IsInvalidStageindex (stageIndex)) {
						return amount;
				}

				amount = GetProgress (stageIndex).starsAmount;
				return amount;
		}

		public bool IsBossKilled (int stageIndex)
		{
				bool flag = false;

				if (IsInvalidStageindex (stageIndex)) {
						return flag;
				}

				flag = GetProgress (stageIndex).isBossKilled;
				return flag;
		}

		public static int GetCurrentLevel ()
		{
				return mCurrentLevel;
		}

		public static int GetCurrentWorld ()
		{
				return mCurrentWorld;
		}

		/// <summary>
		/// A world absent from the dictionary counts as locked; only a stored true unlocks it.
		/// </summary>
		public bool GetWorldUnlock (UnlockAbleWorld world)
		{
				return this.unlockedWorld.ContainsKey (world.ToString ()) && this.unlockedWorld [world.ToString ()];
		}

		public bool GetSpecialWarriorUnlcok (UnlockableWarrior warrior)
		{
			return this.unlockSpecialWarrior.ContainsKey (warrior.ToString ()) && this.unlockSpecialWarrior [warrior.ToString ()];
		}
		/// <summary>
		/// Sums stars over an inclusive range, e.g. 0 to 2 adds three stages; indexes are not
		/// checked, so both ends must lie within the stage array, and a first index above the last
		/// gives 0.
		/// </summary>
		public int GetCurrentStarAmount (int firstStageIndex, int lastStageIndex)
		{
				int amount = 0;

				for (int i = firstStageIndex; i <= lastStageIndex; i++) {
						amount += this.stageProgressDatas [i].starsAmount;
				}

				return amount;
		}

		private Stage.ProgressData GetProgress (int stageIndex)
		{
				return stageProgressDatas [stageIndex];
		}


		/// <summary>
		/// Converts through UNIXTimestamp; neither these nor the DateTime overloads save, so the
		/// new time reaches storage only at the next SaveDataToPlayerPref.
		/// </summary>
		public void SetNextFreeSummonTime (int timeStamp)
		{
				this.nextFreeSummonTime = UNIXTimestamp.ConvertTimestampToDateTime (timeStamp);
		}

		public void SetNextDailyBonusTime (int timeStamp)
		{
				this.nextDailyBonusTime = UNIXTimestamp.ConvertTimestampToDateTime (timeStamp);
		}

		public void SetNextMasterTeamTime (int timeStamp)
		{
				this.nextMasterTeamTime = UNIXTimestamp.ConvertTimestampToDateTime (timeStamp);
		}
	
		public void SetNextFreeSummonTime (DateTime dateTime)
		{
				this.nextFreeSummonTime = dateTime;
		}
	
		public void SetNextDailyBonusTime (DateTime dateTime)
		{
				this.nextDailyBonusTime = dateTime;
		}

		public void SetNextMasterTeamTime (DateTime dateTime)
		{
				this.nextMasterTeamTime = dateTime;
		}

		/// <summary>
		/// Only keys already in the dictionary are accepted, so an unknown world key is ignored
		/// without saving. The stored value only rises: with 120 stored, 90 keeps 120 while 150
		/// replaces it, and every accepted call saves all data even when nothing changes.
		/// </summary>
		public void SaveHighScore (int score, string worldKey)
		{
				if (! (this.playerHighScore.ContainsKey (worldKey))) {
						return;
				}

				this.playerHighScore [worldKey] = Mathf.Max (score, this.playerHighScore [worldKey]);
				SaveDataToPlayerPref ();
		}

		/// <summary>
		/// Unlike SaveHighScore, hero level and team power are overwritten as given, so a lower
		/// value replaces a higher one.
		/// </summary>
		public void SaveHeroLevel (int level, string worldKey)
		{
				if (!(this.playerHeroLevel.ContainsKey(worldKey))) {
						return ;
				}

					this.playerHeroLevel[worldKey] = level;
					SaveDataToPlayerPref();
		}

		public void SaveTeamPower (int teamPower, string worldKey)
		{
				if (!(this.playerTeamPower.ContainsKey(worldKey))) {
						return ;
				}

					this.playerTeamPower[worldKey] = teamPower;
					SaveDataToPlayerPref();
		}
		/// <summary>
		/// Copies current scores over the snapshot; the indexer adds any key missing from it rather
		/// than throwing.
		/// </summary>
		public void UpdatePreviousScore ()
		{
				foreach (KeyValuePair<string, int>item in playerHighScore) {
						previousPlayerHighScore [item.Key] = item.Value;
				}
		}

		/// <summary>
		/// The stage setters ignore invalid indexes without saving, and save all data after each
		/// valid change.
		/// </summary>
		public void SetStageStatus (int stageIndex, Stage.EntityStatus status)
		{
				if (IsInvalidStageindex (stageIndex)) {
						return;
				}

				this.stageProgressDatas [stageIndex].stageStatus = status;
				SaveDataToPlayerPref ();
		}

		public void SetChestStatus (int stageIndex, Stage.ChestStatus status)
		{
				if (IsInvalidStageindex (stageIndex)) {
						return;
				}

				this.stageProgressDatas [stageIndex].chestStatus = status;
				SaveDataToPlayerPref ();
		}

		/// <summary>
		/// Stars only increase: with 2 stored, passing 1 or 2 does nothing and 3 is stored and
		/// saved. The array is read only after the index check passes, because || stops at the
		/// first true test.
		/// </summary>
		public void SetStarAmount (int stageIndex, int starAmount)
		{
				if (IsInvalidStageindex (stageIndex) || (starAmount <= this.stageProgressDatas [stageIndex].starsAmount)) {
						return;
				}

				this.stageProgressDatas [stageIndex].starsAmount = starAmount;
				SaveDataToPlayerPref ();
		}

		public void SetBossKilled (int stageIndex, bool isKilled)
		{
				if (IsInvalidStageindex (stageIndex)) {
						return;
				}

				this.stageProgressDatas [stageIndex].isBossKilled = isKilled;
				SaveDataToPlayerPref ();
		}

		/// <summary>
		/// Adds the key on first use so later lookups find it; unlike the per-world Save methods,
		/// any enum member is accepted.
		/// </summary>
		public void SetWorldUnlock (UnlockAbleWorld world, bool flag)
		{
				if (this.unlockedWorld.ContainsKey (world.ToString ())) {
						this.unlockedWorld [world.ToString ()] = flag;
				} else {
						this.unlockedWorld.Add (world.ToString (), flag);
				}
				SaveDataToPlayerPref ();
		}

		/// <summary>
		/// Same add-or-replace and save as SetWorldUnlock, for special warriors.
		/// </summary>
		public void SetWarriorUnlcok (UnlockableWarrior warrior, bool flag)
		{
			if (this.unlockSpecialWarrior.ContainsKey (warrior.ToString ())) {
						this.unlockSpecialWarrior [warrior.ToString ()] = flag;
				} else {
						this.unlockSpecialWarrior.Add (warrior.ToString (), flag);
				}
				SaveDataToPlayerPref ();
		}

		/// <summary>
		/// The static index setters neither save nor validate; mCurrentLevel reaches storage only
		/// through the next SaveDataToPlayerPref.
		/// </summary>
		public static void SetCurrentWorld (int index)
		{
				mCurrentWorld = index;
		}
		public static void SetCurrentLevel (int index)
		{
				mCurrentLevel = index;
		}

		/// <summary>
		/// Accumulates without bounds or saving; nothing is granted until CalculateNewLevel runs.
		/// </summary>
		public void AddCachedEXP (float amount)
		{
				this.cacheEXP += amount;
		}

		public void CalculateNewLevel (bool isShowLevelupPopup, NGUI_Button.ButtonClickedDelegate closeButtonDelegate = null)
		{
				// Rounds the accumulated experience to the nearest int; the old level and percent
				// are read before applying it so the popup can show the change.
				int expAmount = Mathf.RoundToInt (this.cacheEXP);
				int oldLevel = this.playerXpData.GetLevel ();
				float oldPercent = this.playerXpData.GetCurrentXpPercent (oldLevel);
				// While the tutorial is unfinished, the experience applied is clamped between one
				// above entry 1's xp and entry 2's xp in the level list; with values 100 and 300,
				// a cache of 50 applies 101 and 500 applies 300.
				if (!Tutorial.TutorialModuleManager.isEndTutorial) {
						this.playerXpData.ApplyCacheEXP (Mathf.Clamp (expAmount, 
							                                    Convert.ToInt32 (PlayerLevelAndXP.instance.playerXPDataList [1].xp) + 1, 
							                                    Convert.ToInt32 (PlayerLevelAndXP.instance.playerXPDataList [2].xp)));
				} else {
						this.playerXpData.ApplyCacheEXP (expAmount);
				}

				// Cleared after applying so the same experience is never applied twice.
				this.cacheEXP = 0;
				int newLevel = this.playerXpData.GetLevel ();
				float newPercent = this.playerXpData.GetCurrentXpPercent (newLevel);

				#region <----------------------------------------------------------------Reward Calculation----------------------------------------------------------------> 

				// Get Reward Amount
				int hardCashAmount = 0;
				int earthAmount = 0;
				int waterAmount = 0;
				int fireAmount = 0;
				// Walks every level gained, from oldLevel+1 to newLevel inclusive; with no level
				// gained the loop is skipped and all four amounts stay 0.
				for (int i = oldLevel+1; i <= newLevel; i++) {

						// HardCash
						string hardCashCode = playerXpData.GetRewardCode (RewardType.Gems, i);
						// The gem code is a one-letter prefix followed by digits; the prefix is
						// dropped and the rest parsed, e.g. g5 adds 5. A single-character code
						// leaves an empty string, which int.Parse rejects with an exception.
						if (!String.IsNullOrEmpty (hardCashCode)) { 
								int amount = int.Parse (hardCashCode.Substring (1, hardCashCode.Length - 1));
								hardCashAmount += amount;
						}

						// Charm
						string charmCode = playerXpData.GetRewardCode (RewardType.Charm, i);
						// The first letter picks the bucket and the rest must be digits: e goes to
						// earthAmount, a to waterAmount and f to fireAmount; any other letter is
						// parsed but its amount dropped.
						string charmCurrencyCode = String.IsNullOrEmpty (charmCode) ? string.Empty : charmCode.Substring (0, 1);
						if (!String.IsNullOrEmpty (charmCode) && !String.IsNullOrEmpty (charmCurrencyCode) && !String.IsNullOrEmpty (charmCode.Substring (1, charmCode.Length - 1))) {
								int charmAmount = int.Parse (charmCode.Substring (1, charmCode.Length - 1));
								if (charmCurrencyCode == "e") {
										earthAmount += charmAmount;
								} else if (charmCurrencyCode == "a") {
										waterAmount += charmAmount;
								} else if (charmCurrencyCode == "f") {
										fireAmount += charmAmount;
								}
						}
				}

				// Assign Reward String
				string hardCashString = hardCashAmount > 0 ? string.Format ("g{0}", hardCashAmount) : "0";
				string earthString = earthAmount > 0 ? string.Format ("e{0}", earthAmount) : "0";
				string waterString = waterAmount > 0 ? string.Format ("a{0}", waterAmount) : "0";
				string fireString = fireAmount > 0 ? string.Format ("f{0}", fireAmount) : "0";
				string[] rewardCodeArray = new string [] { hardCashString, earthString, waterString, fireString };
				// Each code is granted separately; the 0 entries are skipped by
				// ReceiveRewardFromRewardCode, so the popup array keeps four fixed slots whatever
				// was earned.
				this.ReceiveRewardFromRewardCode (rewardCodeArray [0]);
				this.ReceiveRewardFromRewardCode (rewardCodeArray [1]);
				this.ReceiveRewardFromRewardCode (rewardCodeArray [2]);
				this.ReceiveRewardFromRewardCode (rewardCodeArray [3]);
				#endregion
				// Rewards are already granted above whether or not the popup shows; its callback
				// refreshes the popup instance.
				if (isShowLevelupPopup) {
						LevelUpPopup.Show (oldLevel, newLevel, oldPercent, newPercent, rewardCodeArray, delegate() {
								LevelUpPopup.Instance.Refresh ();
						});
				}
		}

		/// <summary>
		/// Grants one reward code: the literal 0 or an empty string is ignored. Otherwise the tail
		/// after the first character is parsed before the letter is looked at, so it must be digits
		/// even for an unknown letter. The letter maps to a key in
		/// VirtualPurse.instance.currencyDict (e, w, a, f or g); any other letter grants nothing.
		/// </summary>
		protected void ReceiveRewardFromRewardCode (string rewardCode)
		{
				if (rewardCode == string.Empty || rewardCode == "0")
						return;

				int amount = int.Parse (rewardCode.Substring (1, rewardCode.Length - 1));

				string currencyString = string.Empty;
				string rewardCodeFirstChar = rewardCode.Substring (0, 1);
				if (rewardCodeFirstChar.Equals ("e")) {
						currencyString = "Earth Charm";
				} else if (rewardCodeFirstChar.Equals ("w")) {
						currencyString = "Water Charm";
				} else if (rewardCodeFirstChar.Equals ("a")) {
						currencyString = "Air Charm";
				} else if (rewardCodeFirstChar.Equals ("f")) {
						currencyString = "Fire Charm";
				} else if (rewardCodeFirstChar.Equals ("g")) {
						currencyString = "HardCash";
				}

				if (!String.IsNullOrEmpty (currencyString)) {
						VirtualPurse.instance.currencyDict [currencyString].Topup (amount, false);
				}
		}

		/// <summary>
		/// Uses server time, not device time, truncated to whole seconds; the summon time becomes
		/// one day earlier, so it is already past when set. Nothing is saved here.
		/// </summary>
		public void ResetNextFreeSummonTime ()
		{
				DateTime now = RestAPIController.instance.GetServerTime ();
				this.nextFreeSummonTime = new DateTime (now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second).Subtract (new System.TimeSpan (1, 0, 0, 0));
		}

		/// <summary>
		/// Same truncation to whole seconds as the summon reset, with a shorter offset, so the time
		/// is likewise already past.
		/// </summary>
		public void ResetNextDailyBonusTime ()
		{
				DateTime now = RestAPIController.instance.GetServerTime ();
				this.nextDailyBonusTime = new DateTime (now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second).Subtract (new System.TimeSpan (0, 0, 1, 0));  // minus one minute
		}

		/// <summary>
		/// Matches the daily bonus reset; neither method saves.
		/// </summary>
		public void ResetNextMasterTeamBonusTime ()
		{
				DateTime now = RestAPIController.instance.GetServerTime ();
				this.nextMasterTeamTime = new DateTime (now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second).Subtract (new System.TimeSpan (0, 0, 1, 0));  // minus one minute
		}
		/// <summary>
		/// Starts at -1 until SetCurrentRunStage runs; static and never stored.
		/// </summary>
		public static int currentRunStage = -1;

		public static int GetCurrentRunStage ()
		{
				return currentRunStage;
		}

		public static void SetCurrentRunStage (int index)
		{
				currentRunStage = index;
		}

		/// <summary>
		/// Scans from the last stage down and stops at the first that is not Locked. When
		/// MapSwitch.instance.firstPlay is set, that match is not returned; instead the
		/// WORLD_LENGTH entry is picked by the LastPlayedWorld int in Unity's PlayerPrefs, with 0
		/// giving entry 0, 1 entry 1 and any other value entry 2. If every stage is Locked, or
		/// there are none, it returns the node count minus one.
		/// </summary>
		public int GetLastReachStageIndex ()
		{
				for (int i = this.stageProgressDatas.Length - 1; i >= 0; i--) {
						if (this.stageProgressDatas [i].stageStatus != Stage.EntityStatus.Locked) {
                                    if(MapSwitch.instance.firstPlay)
                                    {
                                        if(PlayerPrefs.GetInt("LastPlayedWorld", 0) == 0)
                                        {
                                            return GlobalData.WORLD_LENGTH[0];
                                        }
                                        else if(PlayerPrefs.GetInt("LastPlayedWorld", 0) == 1)
                                        {
                                            return GlobalData.WORLD_LENGTH[1];
                                        }
                                        else
                                        {
                                            return GlobalData.WORLD_LENGTH[2];
                                        }
                                    }
                                    else
                                    {
                						return i;
                                    }
						}
				}

				return Bon_LevelDataCenter.GetNumberOfNodeInitialized () - 1;
		}

		/// <summary>
		/// Rewrites every key in one pass, whichever field changed. The stage loop reads the node
		/// count from Bon_LevelDataCenter again, so stageProgressDatas must hold at least that many
		/// records, which holds while the count is unchanged since Initialize. Enums are stored as
		/// ints and dates as timestamps through UNIXTimestamp.
		/// </summary>
		public void SaveDataToPlayerPref ()
		{
				int amount = Bon_LevelDataCenter.GetNumberOfNodeInitialized ();
				Dictionary<string, object>[] stageDatas = new Dictionary<string, object>[amount];
				for (int a = 0; a < Bon_LevelDataCenter.GetNumberOfNodeInitialized (); a++) {
						stageDatas [a] = new Dictionary<string, object> () {
								{ PARAM_STAGE_STATUS, (int)this.stageProgressDatas [a].stageStatus },
								{ PARAM_STAGE_PROGRESS, this.stageProgressDatas [a].starsAmount },
								{ PARAM_STAGE_IS_MEGABOSS_KILLED, this.stageProgressDatas [a].isBossKilled },
								{ PARAM_CHEST_STATUS, (int)this.stageProgressDatas [a].chestStatus }
						};
				}

				GarnoviaPrefs.SetString (PARAM_PLAYER_WORLD_UNLOCK, Json.Serialize (this.unlockedWorld));
				GarnoviaPrefs.SetString (PARAM_PLAYER_SPECIAL_WARRIOR_UNLOCK, Json.Serialize (this.unlockSpecialWarrior));
				GarnoviaPrefs.SetString (PARAM_PLAYER_STATUS_DATA, Json.Serialize (stageDatas));
				GarnoviaPrefs.SetString (PARAM_PLAYER_HIGHSCORE, Json.Serialize (this.playerHighScore));
				GarnoviaPrefs.SetString (PARAM_PLAYER_MAXIMUMCOMBO, Json.Serialize (this.playerMaximumCombo));
				GarnoviaPrefs.SetString (PARAM_PLAYER_HERO_LEVEL, Json.Serialize (this.playerHeroLevel));
				GarnoviaPrefs.SetString (PARAM_PLAYER_TEAM_POWER, Json.Serialize (this.playerTeamPower));
				GarnoviaPrefs.SetInt (PARAM_PLAYER_NEXT_FREE_SUMMON, UNIXTimestamp.GetUNIXTimestampInt (this.nextFreeSummonTime));
				GarnoviaPrefs.SetInt (PARAM_PLAYER_DAILY_BONUS, UNIXTimestamp.GetUNIXTimestampInt (this.nextDailyBonusTime));
				GarnoviaPrefs.SetInt (PARAM_PLAYER_NEXT_MASTER_TEAM_BONUS, UNIXTimestamp.GetUNIXTimestampInt (this.nextMasterTeamTime));
				GarnoviaPrefs.SetInt ("currentLevel", mCurrentLevel);
				GarnoviaPrefs.SetInt (PARAM_DAILY_BONUS_DAY, this.dailyBonusCurrentDay);
		}

		/// <summary>
		/// Always starts with Initialize, so stage progress is rebuilt and then overwritten from
		/// storage; a stage missing from the stored list keeps its fresh defaults.
		/// </summary>
		public void LoadDataFromPlayerPref ()
		{
				Initialize ();
				int loadAmount = Bon_LevelDataCenter.GetNumberOfNodeInitialized ();

				// Stage Data
				string playerStatusData = GarnoviaPrefs.GetString (PARAM_PLAYER_STATUS_DATA, @"[]");
				// A missing or empty stage list is first written out from the freshly initialized
				// defaults (every stage as it stands, none overridden) and then read back, so the
				// parse below always sees a stored list. Here and in the seeding below only that
				// key is written: the fields loaded after it still hold empty defaults, which a
				// full save would store over the saved ones.
				if (string.IsNullOrEmpty (playerStatusData) || playerStatusData.Equals (@"[]")) {
						GarnoviaPrefs.SetString (PARAM_PLAYER_STATUS_DATA, Json.Serialize (GetReceiveRewardPref (-1, Stage.ChestStatus.None) [PARAM_PLAYER_STATUS_DATA]));
						playerStatusData = GarnoviaPrefs.GetString (PARAM_PLAYER_STATUS_DATA, @"[]");

				}
		
				// A stored value that is not a JSON list gives a null list and the loop ends at
				// once; a shorter list stops early, and entries that are not objects are skipped,
				// leaving those stages at defaults.
				object resultObject = Json.Deserialize (playerStatusData);
				List<object> resultList = resultObject as List<object>;
				for (int i = 0; i < loadAmount; i++) {
						if (resultList == null || i >= resultList.Count)
								break;

						Dictionary<string, object> childData = resultList [i] as Dictionary<string, object>;
						if (childData == null)
								continue;

						// Values pass through GetDictionaryValue as text: stars default to 0 and
						// the status to the name Locked. Enum.Parse accepts a member name or a
						// numeric string, so the int stored by SaveDataToPlayerPref parses too.
						this.stageProgressDatas [i].starsAmount = int.Parse (GetDictionaryValue<string, object> (childData, PARAM_STAGE_PROGRESS, "0"));
						this.stageProgressDatas [i].stageStatus = (Stage.EntityStatus)((int)System.Enum.Parse (typeof(Stage.EntityStatus), GetDictionaryValue<string, object> (childData, PARAM_STAGE_STATUS, "Locked")));
						this.stageProgressDatas [i].isBossKilled = GetDictionaryValue<bool, object> (childData, PARAM_STAGE_IS_MEGABOSS_KILLED, false);
	
						// Entries without PARAM_CHEST_STATUS derive it from two booleans:
						// collectable and not yet received gives Available, any other combination
						// gives None.
						if (childData.ContainsKey (PARAM_CHEST_STATUS)) {
								this.stageProgressDatas [i].chestStatus = (Stage.ChestStatus)((int)System.Enum.Parse (typeof(Stage.ChestStatus), GetDictionaryValue<string, object> (childData, PARAM_CHEST_STATUS, "Locked")));
						} else {
								this.stageProgressDatas [i].chestStatus = GetDictionaryValue<bool, object> (childData, PARAM_CHEST_COLLECTABLE, false) ? 
	                (GetDictionaryValue<bool, object> (childData, PARAM_STAGE_CHEST_RECEIVE_REWARD, false) ? Stage.ChestStatus.None : Stage.ChestStatus.Available) : Stage.ChestStatus.None;
						}
				}
				
				// maximum combo
				string playerHighScoreJson = GarnoviaPrefs.GetString (PARAM_PLAYER_MAXIMUMCOMBO, "{}");
				Dictionary<string, object> resultObjectMaxCombo = Json.Deserialize (playerHighScoreJson) as Dictionary<string, object>;

				// Only the exact text {} seeds the three per-world keys at zero and writes that
				// key back; any other text is parsed, and if parsing fails the dictionary is left
				// empty with nothing written.
				if (playerHighScoreJson.Equals("{}")) {
						this.playerMaximumCombo = new Dictionary<string, int>() {
					{PARAM_PLAYER_KEY_MAXIMUMCOMBO_FOREST, 0},
					{PARAM_PLAYER_KEY_MAXIMUMCOMBO_DESERT, 0},
					{PARAM_PLAYER_KEY_MAXIMUMCOMBO_TUNDRA, 0}
				};
						GarnoviaPrefs.SetString (PARAM_PLAYER_MAXIMUMCOMBO, Json.Serialize (this.playerMaximumCombo));
				}else{
						this.playerMaximumCombo.Clear();
						if (resultObjectMaxCombo != null) {
							foreach (KeyValuePair<string, object> item in resultObjectMaxCombo) {
								this.playerMaximumCombo.Add(item.Key, this.GetDictionaryValue<int, object>(resultObjectMaxCombo, item.Key, 0));
							}
						}
				}

				string playerHighScoreJson1 = GarnoviaPrefs.GetString (PARAM_PLAYER_HIGHSCORE, "{}");
				Dictionary<string, object> resultObjectHigh = Json.Deserialize (playerHighScoreJson1) as Dictionary<string, object>;
				// Same seeding rule as maximum combo; the constructor copies whatever ends up here
				// into previousPlayerHighScore.
				if (playerHighScoreJson1.Equals("{}")) {
						this.playerHighScore = new Dictionary<string, int>() {
							{PARAM_PLAYER_KEY_HIGHSCORE_FOREST, 0},
							{PARAM_PLAYER_KEY_HIGHSCORE_DESERT, 0},
							{PARAM_PLAYER_KEY_HIGHSCORE_TUNDRA, 0}
					};
						GarnoviaPrefs.SetString (PARAM_PLAYER_HIGHSCORE, Json.Serialize (this.playerHighScore));
				} else {
						this.playerHighScore.Clear ();
						if (resultObjectHigh != null) {
								foreach (KeyValuePair<string, object> item in resultObjectHigh) {
								playerHighScore.Add (item.Key, this.GetDictionaryValue<int, object> (resultObjectHigh, item.Key, 0));
								}
						}
				}

				string playerHeroLevelJson = GarnoviaPrefs.GetString (PARAM_PLAYER_HERO_LEVEL, "{}");
				Dictionary<string, object> resultObjectHeroLevel = Json.Deserialize (playerHeroLevelJson) as Dictionary<string, object>;
				// Hero level and team power follow the same rule, so their per-world keys exist
				// only when seeded or stored, and SaveHeroLevel and SaveTeamPower ignore any key
				// not present.
				if (playerHeroLevelJson.Equals("{}"))
		        {
						this.playerHeroLevel = new Dictionary<string, int>() {
							{PARAM_PLAYER_KEY_HERO_LEVEL_FOREST, 0},
							{PARAM_PLAYER_KEY_HERO_LEVEL_DESERT, 0},
							{PARAM_PLAYER_KEY_HERO_LEVEL_TUNDRA, 0}
					};
		            GarnoviaPrefs.SetString (PARAM_PLAYER_HERO_LEVEL, Json.Serialize (this.playerHeroLevel));
		        }
		        else
		        {
		            this.playerHeroLevel.Clear();
					if (resultObjectHeroLevel != null) {
							foreach (KeyValuePair<string, object> item in resultObjectHeroLevel) {
					            playerHeroLevel.Add(item.Key, this.GetDictionaryValue<int, object>(resultObjectHeroLevel, item.Key, 0));
					        }
					}
		        }

				string playerTeamPowerJson = GarnoviaPrefs.GetString (PARAM_PLAYER_TEAM_POWER, "{}");
				Dictionary<string, object> resultObjectTeamPower = Json.Deserialize (playerTeamPowerJson) as Dictionary<string, object>;
				if (playerTeamPowerJson.Equals("{}"))
				{
						this.playerTeamPower = new Dictionary<string, int>() {
							{PARAM_PLAYER_KEY_TEAM_POWER_FOREST, 0},
							{PARAM_PLAYER_KEY_TEAM_POWER_DESERT, 0},
							{PARAM_PLAYER_KEY_TEAM_POWER_TUNDRA, 0}
					};
					GarnoviaPrefs.SetString (PARAM_PLAYER_TEAM_POWER, Json.Serialize (this.playerTeamPower));
				}
				else
				{
						this.playerTeamPower.Clear();
		            if (resultObjectTeamPower != null) {
				        foreach (KeyValuePair<string, object> item in resultObjectTeamPower) {
				            this.playerTeamPower.Add(item.Key, this.GetDictionaryValue<int, object>(resultObjectTeamPower, item.Key, 0));
				        }
					}
				}

				// World Unlock
				string playerWorldUnlockJson = GarnoviaPrefs.GetString (PARAM_PLAYER_WORLD_UNLOCK, "{}");
				Dictionary<string, object> resultObjectUnlockWorld = Json.Deserialize (playerWorldUnlockJson) as Dictionary<string, object>;
				// Unlike the per-world values, the unlock defaults are not written back here, and
				// text that fails to parse also falls back to them: Desert and Tundra locked.
				if (resultObjectUnlockWorld == null || playerWorldUnlockJson.Equals("{}")) {
					this.unlockedWorld = new Dictionary<string, bool>() {
						{UnlockAbleWorld.Desert.ToString(), false},
						{UnlockAbleWorld.Tundra.ToString(), false}
					};
				} else {
					this.unlockedWorld.Clear();
					foreach(KeyValuePair<string, object> item in resultObjectUnlockWorld) {
						this.unlockedWorld.Add(item.Key, this.GetDictionaryValue<bool, object>(resultObjectUnlockWorld, item.Key, false));
					}
				}

				// Special Warrior Unlock
				string playerSpecialWarriorUnlockJson = GarnoviaPrefs.GetString (PARAM_PLAYER_SPECIAL_WARRIOR_UNLOCK, "[]");
				// The fallback text here is [], which parses to a list, not a dictionary, so a
				// missing key lands in the null branch and both Healer and Shaman start locked.
				Dictionary<string, object> resultObjectUnlockWorldSpecialWarrior = Json.Deserialize (playerSpecialWarriorUnlockJson) as Dictionary<string, object>;
				if (resultObjectUnlockWorldSpecialWarrior == null) {
						this.unlockSpecialWarrior = new Dictionary<string, bool>() {
							{string.Format("{0}", UnlockableWarrior.Healer), false}
							, {string.Format("{0}", UnlockableWarrior.Shaman), false}
					};
				} else {
						this.unlockSpecialWarrior.Clear();
						foreach(KeyValuePair<string, object> item in resultObjectUnlockWorldSpecialWarrior) {
							this.unlockSpecialWarrior.Add(item.Key, this.GetDictionaryValue<bool, object>(resultObjectUnlockWorldSpecialWarrior, item.Key, false));
						}
				}

				// Daily Bonus, Free Summon Reset timer (have to not in preload scene);
				if (!UnityEngine.Application.loadedLevelName.Contains("Preload") && !UnityEngine.Application.loadedLevelName.Contains("Title")) {
						int nextSummonTimestamp = GarnoviaPrefs.GetInt (PARAM_PLAYER_NEXT_FREE_SUMMON, 0);
						// A missing or non-positive timestamp resets the time from server time
						// instead of converting it.
						if (nextSummonTimestamp <= 0) {
								ResetNextFreeSummonTime ();
						} else {
								this.nextFreeSummonTime = UNIXTimestamp.ConvertTimestampToDateTime (nextSummonTimestamp);
						}
				}

				if (!UnityEngine.Application.loadedLevelName.Contains ("Preload") && !UnityEngine.Application.loadedLevelName.Contains ("Title")) {
						int dailyBonusTimestamp = GarnoviaPrefs.GetInt (PARAM_PLAYER_DAILY_BONUS, 0);
						if (dailyBonusTimestamp <= 0) {
								// With no stored daily timestamp the day counter restarts at -1.
								ResetNextDailyBonusTime ();
								this.dailyBonusCurrentDay = -1;
						} else {
								this.dailyBonusCurrentDay = GarnoviaPrefs.GetInt (PARAM_DAILY_BONUS_DAY, -1);
								// Day counts are kept within -1 to 10: below -1, or 11 and above,
								// becomes -1; e.g. 11 becomes -1 and 10 stays.
								if(this.dailyBonusCurrentDay < -1){
									this.dailyBonusCurrentDay = -1;
								}
								if (this.dailyBonusCurrentDay >= 11) {
										this.dailyBonusCurrentDay = -1;
								}
				
								this.nextDailyBonusTime = UNIXTimestamp.ConvertTimestampToDateTime (dailyBonusTimestamp);
						}
		
				}
				
				
				if (!UnityEngine.Application.loadedLevelName.Contains ("Preload") && !UnityEngine.Application.loadedLevelName.Contains ("Title")) {
						int masterTeamBonusTimestamp = GarnoviaPrefs.GetInt (PARAM_PLAYER_NEXT_MASTER_TEAM_BONUS, 0);
						if (masterTeamBonusTimestamp <= 0) {
								ResetNextMasterTeamBonusTime ();
						} else {
								this.nextMasterTeamTime = UNIXTimestamp.ConvertTimestampToDateTime (masterTeamBonusTimestamp);
						}
		
				}
				
				// Falls back to the current static value when the key is absent, so a level set
				// before construction survives a first load.
				mCurrentLevel = GarnoviaPrefs.GetInt ("currentLevel", mCurrentLevel);
		}

		/// <summary>
		/// Builds a copy of unlockedWorld with the named world set to unlockFlags; a world not
		/// already present is not added, and neither the field nor storage changes. The result is
		/// keyed by the storage key, shaped like the stored JSON.
		/// </summary>
		public Dictionary<string, object> GetWorldUnlockPref (UnlockAbleWorld unlockAbleWorlds, bool unlockFlags)
		{
				Dictionary<string, bool> worldPref = new Dictionary<string, bool>();
				foreach (KeyValuePair<string, bool> item in this.unlockedWorld) {
					if (item.Key.Equals(unlockAbleWorlds.ToString()))	{
						worldPref.Add(item.Key, unlockFlags);
					} else {
						worldPref.Add(item.Key, item.Value);
					}
				}

			Dictionary<string, object> data = new Dictionary<string, object>() { { PARAM_PLAYER_WORLD_UNLOCK, worldPref } };
			 return data;
		}

		/// <summary>
		/// Wraps the live dictionary itself, not a copy, so later changes to unlockSpecialWarrior
		/// show through the returned object; the high score and maximum combo getters do the same.
		/// </summary>
		public Dictionary<string, object> GetSpecialWarriorUnlockPref ()
		{
			Dictionary<string, object> data = new Dictionary<string, object>() { { PARAM_PLAYER_SPECIAL_WARRIOR_UNLOCK, unlockSpecialWarrior } };
			return data;
		}

		/// <summary>
		/// Converts the given time, not the stored one, to a timestamp int.
		/// </summary>
		public Dictionary<string, object> GetNextSummonTimePref (DateTime dateTime)
		{
				Dictionary<string, object> data = new Dictionary<string, object>() { { PARAM_PLAYER_NEXT_FREE_SUMMON, UNIXTimestamp.GetUNIXTimestampInt (dateTime) } };
				return data;
		}
	
		public Dictionary<string, object> GetHighscorePref ()
		{
				Dictionary<string, object> data = new Dictionary<string, object>() { { PARAM_PLAYER_HIGHSCORE, this.playerHighScore } };
				return data;
		}

		public Dictionary<string, object> GetMaximumComboPref()
		{
				Dictionary<string, object> data = new Dictionary<string, object>() { { PARAM_PLAYER_MAXIMUMCOMBO, this.playerMaximumCombo } };
		    return data;
		}

		/// <summary>
		/// Uses the same literal key currentLevel that SaveDataToPlayerPref and
		/// LoadDataFromPlayerPref use.
		/// </summary>
		public Dictionary<string, object> GetCurrentLevelPref ()
		{
				Dictionary<string, object> data = new Dictionary<string, object>() { { "currentLevel", mCurrentLevel } };
				return data;
		}

		/// <summary>
		/// Shaped like the stored stage list, except that the chest status int goes under
		/// PARAM_CHEST_COLLECTABLE rather than PARAM_CHEST_STATUS; the loop uses the node count, so
		/// the stage array must be at least that long.
		/// </summary>
		public Dictionary<string, object> GetPlayerDataPref ()
		{
				int amount = Bon_LevelDataCenter.GetNumberOfNodeInitialized ();
				Dictionary<string, object>[] stageDatas = new Dictionary<string, object>[amount];

				for (int a = 0; a < amount; a++) {
						stageDatas [a] = new Dictionary<string, object> () {
								{ PARAM_STAGE_STATUS, (int)this.stageProgressDatas [a].stageStatus },
								{ PARAM_STAGE_PROGRESS, this.stageProgressDatas [a].starsAmount },
							  { PARAM_CHEST_COLLECTABLE, (int)this.stageProgressDatas [a].chestStatus },
								{ PARAM_STAGE_IS_MEGABOSS_KILLED, this.stageProgressDatas [a].isBossKilled } };
				}

				Dictionary<string, object> data = new Dictionary<string, object>() { { PARAM_PLAYER_STATUS_DATA, stageDatas } };
				return data;
		}

		/// <summary>
		/// Returns the stage list under PARAM_PLAYER_STATUS_DATA without changing
		/// stageProgressDatas or storage; LoadDataFromPlayerPref passes -1, which matches no stage.
		/// </summary>
		public Dictionary<string, object> GetReceiveRewardPref (int index, Stage.ChestStatus chestStatus)
		{
				int amount = Bon_LevelDataCenter.GetNumberOfNodeInitialized ();
				Dictionary<string, object>[] stageDatas = new Dictionary<string, object>[amount];
				for (int a = 0; a < Bon_LevelDataCenter.GetNumberOfNodeInitialized (); a++) {
						// Only stage index takes the passed chest status. Enums are placed as
						// values here, not cast to int.
						stageDatas [a] = new Dictionary<string, object> () {
								{ PARAM_STAGE_STATUS, this.stageProgressDatas [a].stageStatus },
								{ PARAM_STAGE_PROGRESS, this.stageProgressDatas [a].starsAmount },
								{ PARAM_STAGE_IS_MEGABOSS_KILLED, this.stageProgressDatas [a].isBossKilled },
				                { PARAM_CHEST_STATUS, a == index ? chestStatus : this.stageProgressDatas [a].chestStatus }
						};
				}

				Dictionary<string, object> playerStatusdata = new Dictionary<string, object>() { { PARAM_PLAYER_STATUS_DATA, stageDatas } };
				return playerStatusdata;
		}

		/// <summary>
		/// Valid indexes run from 0 to the array length minus one: with 10 stages, -1 and 10 are
		/// invalid and 0 to 9 valid.
		/// </summary>
		public bool IsInvalidStageindex (int stageIndex)
		{
				return stageIndex < 0 || stageIndex >= this.stageProgressDatas.Length;
		}

		/// <summary>
		/// Converts through the value's text: the stored object is turned into a string and
		/// Convert.ChangeType parses it as T, so a stored bool reads back from True and a number
		/// from its digits. A missing key yields defaultValue, but a present value whose text does
		/// not parse as T throws instead of falling back, and a present null value throws at
		/// ToString.
		/// </summary>
		private T GetDictionaryValue<T, TU> (IDictionary<string, TU> dictionary, string key, T defaultValue)
		{
				T value = defaultValue;
				if (dictionary.ContainsKey (key)) {
						value = (T)Convert.ChangeType (dictionary [key].ToString (), typeof(T));
				}

				return value;
		}
}
