/*
 * Tracks the player's total experience points and derives the zero-based level index and the XP
 * left over inside that level. It does this by walking a per-level requirement table, and it
 * persists the total under a prefs key. Every change goes through the XP setter, which recomputes
 * the level, notifies subscribers and saves, so adding, setting, resetting and loading all share
 * one path. Requirement lookups read a local copy of the shared level table, recopied once on
 * first use. The same shared table also supplies the per-level unlock strings for team slots and
 * the reward entries, which are cached on first request.
 */
using System;
using UnityEngine;

public class PlayerXPData : GarnoviaBehaviour
{
	/// <summary>
	/// Upper bound for level indices: leveling loops stop here, reward arrays hold MAX_LEVEL_INDEX
	/// + 1 entries, and any index above it costs int.MaxValue XP.
	/// </summary>
	public static int MAX_LEVEL_INDEX = 199;

	public delegate void ChangeXpDelegate(float _xp);

	public event ChangeXpDelegate changeXDelegate;

	/// <summary>
	/// Copy of each level entry's xp value, indexed like the shared list; a requirement lookup for
	/// index n reads entry n + 1.
	/// </summary>
	readonly int[] mXpRequiredToLevelUpArray;

	int _currentLevelIndex = 0;
	bool _isCacheRewardArray = false;
	bool _isCachedLevelUpArray = false;
	int[] numberOfGemRewardArray = null;
	string[] rewardItemCodeArray = null;

	int _XP = 0;
	/// <summary>
	/// Holds the XP left over inside the current level as set by the last CalculateLevelIndex call,
	/// not a percentage.
	/// </summary>
	float _PERCENT = 0;

	public PlayerXPData()
	{
		// Scene changes drop every XP-change subscriber, so listeners must subscribe again after
		// each scene load.
		ChangeSceneManager.changeSceneDelegate += delegate() {
			changeXDelegate = null;
		};

		// The table must be filled before loading, because assigning XP during the load walks it
		// through GetXpRequiredToLevelUpArray.
		mXpRequiredToLevelUpArray = new int[PlayerLevelAndXP.instance.playerXPDataList.Count];
		for(int i=0; i<mXpRequiredToLevelUpArray.Length; i++)
		{
			mXpRequiredToLevelUpArray[i] = PlayerLevelAndXP.instance.playerXPDataList[i].xp;
		}
		
		LoadDataFromPlayerPref();
	}

	public int XP
	{
		get
		{
			return _XP;
		}
		set
		{
			_XP = value;
			// Recomputed before notifying so listeners that read GetLevel or PERCENT see the new
			// values; this call also refreshes _PERCENT.
			_currentLevelIndex = CalculateLevelIndex(_XP);

			if(changeXDelegate != null)
			{
				changeXDelegate(_XP);
			}

			SaveDataToPlayerPref();
		}
	}

	public float PERCENT
	{
		get
		{
			float _XPNeedForLevelUp = GetXpRequiredToLevelUpArray(_currentLevelIndex);
			// Fraction of the current level's requirement already earned, e.g. 80 left over of a
			// 150 requirement gives about 0.53.
			return (_PERCENT / _XPNeedForLevelUp);
		}
	}

	public float GetCurrentXpPercent(int currentLv)
	{
        float _XPNeedForLevelUp = GetXpRequiredToLevelUpArray(_currentLevelIndex);
        // Same ratio as PERCENT scaled to 0–100, taken from the stored level state.
        float cur_per = (_PERCENT/_XPNeedForLevelUp)*100f;
		return cur_per;
	}

	public float GetCurrentXpPercent(int level, int exp)
	{
        float current_min_exp = GetXpRequiredToLevelUpArray(level - 1);
        float current_max_exp = GetXpRequiredToLevelUpArray(level);

        // Progress above the previous requirement divided by the current one, e.g. previous 100,
        // current 200, exp 150 gives 25. For level 0 the previous lookup uses index -1, which
        // reads the first table entry.
        float cur_per = (exp - current_min_exp) / (current_max_exp) * 100f;
		return cur_per;
	}

	public int GetLevel()
	{
		return _currentLevelIndex;
	}

	/// <summary>
	/// Subtracts each level's requirement in turn until the remainder no longer covers the next
	/// one, storing that remainder in _PERCENT. With requirements 100 then 150 and 180 XP: 180
	/// drops to 80 at index 1, 80 &lt; 150, so it returns 1 with _PERCENT 80.
	/// </summary>
	public int CalculateLevelIndex(int cacheXp)
	{
		int _XP = cacheXp;

		int levelIndex = 0;
		_PERCENT = 0;
		// Zero XP, a remainder that hits exactly zero, or reaching the cap all leave _PERCENT at
		// 0.
		while(_XP != 0 && levelIndex < MAX_LEVEL_INDEX)
		{
			if(_XP >= GetXpRequiredToLevelUpArray(levelIndex))
			{
				_XP -= GetXpRequiredToLevelUpArray(levelIndex);
				levelIndex++;
			}
			else
			{
				_PERCENT = _XP;
				_XP = 0;
			}
		}

		return levelIndex;
	}

	/// <summary>
	/// Repeats the same walk in float on the stored XP without touching _PERCENT, returning the
	/// fraction of the current level earned; if XP runs out exactly it returns 0, and if the cap is
	/// reached first it returns the remaining XP as is.
	/// </summary>
	public float GetXpPercent()
	{
		float _XP = this._XP;
		int level = 0;
		while(_XP > 0 && level < MAX_LEVEL_INDEX)
		{
			if(_XP >= GetXpRequiredToLevelUpArray(level))
			{
				_XP -= GetXpRequiredToLevelUpArray(level);
				level++;
			}
			else
			{
				return _XP / GetXpRequiredToLevelUpArray(level);
			}
		}

		return _XP;
	}

	public void ApplyCacheEXP(int amount)
	{
		// Steps run in order inside one try; an exception is logged and swallowed, so steps before
		// the failing one stay applied.
		try
		{
			AddXp(amount);
			HeroData.instance.CurrentHero.AddExp(amount, false);
			HeroData.instance.Save();

			UpdateQuestProgress();
		}
		catch(Exception exception)
		{	
			CrittercismAndroid.LogHandledException(exception);
		}
	}

	public void UpdateQuestProgress()
	{
		// The level index is zero-based, so quests receive index + 1.
		QuestManager.instance.UpdatingProgress(EntityType.Player, Quest.QAction.Reach, EntityType.Level, new ReachingValueQuest.ReachingValueAttribute(this._currentLevelIndex + 1), false);
		
		// Any hero type other than the three checked reports as AngadaLevel.
		QuestManager.instance.UpdatingProgress(HeroData.instance.CurrentHero.type.Equals(MainCharacterType.Rama)
		                                       ? EntityType.RamaLevel
		                                       : HeroData.instance.CurrentHero.type.Equals(MainCharacterType.Hanuman)
		                                       ? EntityType.HanumanLevel
		                                       : HeroData.instance.CurrentHero.type.Equals(MainCharacterType.Pipek)
		                                       ? EntityType.PipekLevel
		                                       : EntityType.AngadaLevel, Quest.QAction.Reach, EntityType.Level, new ReachingValueQuest.ReachingValueAttribute(HeroData.instance.CurrentHero.level), false);
	}

	void AddXp(int amount)
	{
		this.XP += amount;
	}

	/// <summary>
	/// Replaces XP with the sum of raw level entries 0 through current index + 1 instead of adding
	/// to it; at index 2 that is entries 0 to 3.
	/// </summary>
	public void AddLevel()
	{
		int xp = 0;
		for(int i = 0; i <= _currentLevelIndex + 1; i++)
		{
			xp += PlayerLevelAndXP.instance.playerXPDataList[i].xp;
		}

		this.XP = xp;
	}

	public void SubtractLevel()
	{
		int xp = 0;
		// At index 0 the loop doesn't run and XP becomes 0.
		for(int i = 0; i < _currentLevelIndex; i++)
		{
			xp += PlayerLevelAndXP.instance.playerXPDataList[i].xp;
		}

		this.XP = xp;
	}

	public void ResetXp()
	{
		this.XP = 0;
	}
	
	public void SaveDataToPlayerPref()
	{
		GarnoviaPrefs.SetInt("PlayerXPData_"+"XP", int.Parse(XP.ToString()));
	}
	
	public void LoadDataFromPlayerPref()
	{
		// Zeroing first makes the default handed to the store 0, since XP reads _XP; assigning
		// through the setter then recomputes the level and saves again.
		_XP = 0;
		XP = GarnoviaPrefs.GetInt("PlayerXPData_"+"XP", int.Parse(XP.ToString()));
	}
	
	public void ResetPlayerPrefData()
	{
		ResetXp();
		GarnoviaPrefs.SetInt("PlayerXPData_"+"XP", int.Parse(XP.ToString()));
	}

	/// <summary>
	/// A level of -1 means the current level. The unlock string must be at least 9 characters and
	/// start with "slot", and the text after those four letters is returned; otherwise, or with no
	/// shared table, the default comes back.
	/// </summary>
	public string GetCodeOfTeamSlotAvailable(string defaultValue = "11111", int level = -1)
	{	
		if(PlayerLevelAndXP.instance == null) {
			return defaultValue;
		}
		
		if(PlayerLevelAndXP.instance.playerXPDataList == null) {
			return defaultValue;
		}
		
		string unlock = PlayerLevelAndXP.instance.playerXPDataList[level == -1 ? GetLevel() : level].unlock;
		
		if(unlock.Length < 9) {
			return defaultValue;
		}
		
		if(unlock.Substring(0, 4) == "slot") {
			return unlock.Substring(4);
		}
		
		return defaultValue;
	}
	
	public string GetCodeOfTeamSlotAvailable(int level, string defaultValue = "11111")
	{	
		if(PlayerLevelAndXP.instance == null) {
			return defaultValue;
		}
		
		if(PlayerLevelAndXP.instance.playerXPDataList == null) {
			return defaultValue;
		}
		
		string unlock = PlayerLevelAndXP.instance.playerXPDataList[level].unlock;
		
		if(unlock.Length < 9) {
			return defaultValue;
		}
		
		if(unlock.Substring(0, 4) == "slot") {
			return unlock.Substring(4);
		}
		
		return defaultValue;
	}

	public int GetNumberOfTeamSlotAvailable(int defaultValue = 5)
	{	
		if(PlayerLevelAndXP.instance == null) {
			return defaultValue;
		}
		
		if(PlayerLevelAndXP.instance.playerXPDataList == null) {
			return defaultValue;
		}
				
		// "slot5" gives 5; int.Parse throws FormatException when the suffix is not an integer.
		string unlock = PlayerLevelAndXP.instance.playerXPDataList[GetLevel()].unlock;
		
		if(unlock.Length < 5) {
			return defaultValue;
		}
		
		if(unlock.Substring(0, 4) == "slot") {
			return int.Parse(unlock.Substring(4));
		}
		
		return defaultValue;
	}

	public string GetRewardCode(int order, int levelIndex)
	{
		string rewardCode = string.Empty;

		if (levelIndex <= MAX_LEVEL_INDEX && PlayerLevelAndXP.instance != null && PlayerLevelAndXP.instance.playerXPDataList != null) {
			// Both reward arrays are filled on the first call that finds the shared list and are
			// never refreshed afterwards.
			if (!_isCacheRewardArray) {
				numberOfGemRewardArray = new int[MAX_LEVEL_INDEX + 1];
				rewardItemCodeArray = new string[MAX_LEVEL_INDEX + 1];

				for(int i = 0; i <= MAX_LEVEL_INDEX; i++)
				{
					numberOfGemRewardArray[i] = PlayerLevelAndXP.instance.playerXPDataList[i].rewardgem;
				}

				for(int i = 0; i <= MAX_LEVEL_INDEX; i++)
				{
					rewardItemCodeArray[i] = PlayerLevelAndXP.instance.playerXPDataList[i].rewardOther;				
				}
				_isCacheRewardArray = true;
			}
			
			// Counts under 10 get a leading zero: 5 gives g05, 12 gives g12. Any other order, or a
			// failed guard, returns the empty string.
			if(order == 0)
			{
				//g{NumberOfGems}
				rewardCode = "g" + (numberOfGemRewardArray[levelIndex] < 10 ? "0" : string.Empty) + numberOfGemRewardArray[levelIndex];
			}
			if(order == 1)
			{
				rewardCode = rewardItemCodeArray[levelIndex];
			}		
		}
		
		return rewardCode;
	}

	public int GetXpRequiredToLevelUpArray(int levelIndex)
	{
		// A cost of int.MaxValue keeps the level walks from advancing past the cap.
		if(levelIndex > MAX_LEVEL_INDEX)
		{
			return int.MaxValue;
		}

		// Reading entry index + 1 means the table needs MAX_LEVEL_INDEX + 2 entries.
		if (_isCachedLevelUpArray) {
			return mXpRequiredToLevelUpArray[levelIndex + 1];
		}

		// The first lookup that finds the shared list recopies its xp values and marks the copy
		// cached; until then the constructor's copy is used.
		if (PlayerLevelAndXP.instance != null && PlayerLevelAndXP.instance.playerXPDataList != null) {
			for(int i=0; i<= MAX_LEVEL_INDEX; i++)
			{
				this.mXpRequiredToLevelUpArray[i] = PlayerLevelAndXP.instance.playerXPDataList[i].xp;
			}
			_isCachedLevelUpArray = true;
		}

		return mXpRequiredToLevelUpArray[levelIndex + 1];
	}
}
