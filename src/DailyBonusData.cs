/*
 * Loads the daily-login reward table from a JSON TextAsset and rolls one reward per day for a
 * twelve-day cycle. Each roll is a weighted random choice among the entries the player's level
 * allows. The selection can be saved to GarnoviaPrefs as reward ids and restored later. Start
 * parses the table, so SelectDataForDailyBonus and LoadDataFromPlayerPref must run after it. Both
 * methods write into the shared dailyRewards array that the popup reads.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DailyBonusData : MonoBehaviour {
	private const int PARAM_DAY_REWARDS = 12;
	public const string PARAM_CURRENT_DAILY_REWARDS = "DailyRewards";

	public int hrs;
	public int mins;
	public int secs;

	public int days;
	public static DailyBonusData instance;
	public TextAsset dailyLoginJason;

	public TimeSpan tempTime = new TimeSpan(0,0,1,10);

	private List<DailyBonusItem> dailyBonusDataList; 

	/// <summary>
	/// Index i holds the reward for day i+1. SelectDataForDailyBonus or LoadDataFromPlayerPref fill
	/// it, and until then every entry is null.
	/// </summary>
	public DailyBonusItem[] dailyRewards = new DailyBonusItem[PARAM_DAY_REWARDS]; 

	public int TMPLEVEL = 1;

	public void DebugLog(string msg)
	{
		Debug.Log (msg);
	}

	void Start ()
	{
		instance = this;
		GetDailyBonusDataFromJason ();
	}
	
	void Update ()
	{
	}

	public void SelectDataForDailyBonus()
	{
		for(int i = 0; i < dailyRewards.Length; i++)
		{
			dailyRewards[i] = GetRewardForCurrentDay(i);
		}
	}

	/// <summary>
	/// Candidates are entries whose 1-based day matches the 0-based _day and whose prereqMin is at
	/// most the player's level plus one. Each candidate covers a slice of 1..total sized by its
	/// weighting. For example, weightings 3, 1 and 6 give running totals 3, 4 and 10, so a roll of
	/// 4 picks the second and 5 to 10 pick the third. With no candidates, an empty DailyBonusItem
	/// is returned.
	/// </summary>
	private DailyBonusItem GetRewardForCurrentDay(int _day)
	{
		List<DailyBonusItem> tempDailyBonusDatList = new List<DailyBonusItem>();

		int currentLvl = BonSinglatonTemplate<PlayerData>.instance.playerXpData.GetLevel() + 1;
		for(int i = 0; i < dailyBonusDataList.Count; i++)
		{
			if(dailyBonusDataList[i].day-1 == _day && currentLvl >= dailyBonusDataList[i].prereqMin)
			{
				tempDailyBonusDatList.Add(dailyBonusDataList[i]);
			}
		}
		
		int totalCount = 0;
		int bonusCount = tempDailyBonusDatList.Count;
		int[] counttable = new int[bonusCount];
		
		for (int i = 0; i < bonusCount; ++i)
		{
			totalCount += tempDailyBonusDatList[i].weighting;
			counttable[i] = totalCount;
		}
		
		// Unity's integer Range excludes the upper bound, so the roll lies in 1..totalCount.
		int rand = UnityEngine.Random.Range(1, totalCount + 1);
		
		for (int i = 0; i < bonusCount; ++i)
		{
			if (rand <= counttable[i])
			{
				return tempDailyBonusDatList[i];
			}
		}

		return new DailyBonusItem();
	}

	private void GetDailyBonusDataFromJason()
	{
		List<object> loginDataDict = MiniJSON.Json.Deserialize(dailyLoginJason.text) as List<object>;
		
		dailyBonusDataList = new List<DailyBonusItem> ();

		for (int i = 0; i < loginDataDict.Count; i++)
		{
			object loginData = loginDataDict[i]; 
			Dictionary<string, object> loginDataValue = loginData as Dictionary<string, object>;
			DailyBonusItem dailyBonusItem = new DailyBonusItem();

			// The day is 1-based in the JSON, and GetRewardForCurrentDay subtracts one to compare
			// it with its 0-based index.
			dailyBonusItem.day = int.Parse(loginDataValue["Day"].ToString());

			// Item and Type are parsed as enum member names or numeric strings; a value matching
			// neither makes Enum.Parse throw.
			dailyBonusItem.type = (DailyBonusItemType)(int)System.Enum.Parse(typeof(DailyBonusItemType), loginDataValue["Item"].ToString());

			dailyBonusItem.level = ObjectToInt(loginDataValue["Level"], 0);

			dailyBonusItem.element = (DailyBonusItemElement)(int)System.Enum.Parse(typeof(DailyBonusItemElement), loginDataValue["Type"].ToString());
			 
			dailyBonusItem.value = ObjectToInt(loginDataValue["Value"], 0);

			dailyBonusItem.prereqMin = ObjectToInt(loginDataValue["Prereq Lvl Min"], 0);
			
			dailyBonusItem.prereqMax = ObjectToInt(loginDataValue["Prereq Lvl Max"], 0);

			dailyBonusItem.weighting = ObjectToInt(loginDataValue["Weighting"], 0);

			// id is the item's position in dailyBonusDataList, and LoadDataFromPlayerPref uses it
			// as an index. Saved ids therefore stay valid only while the JSON keeps the same
			// order.
			dailyBonusItem.id = i;

            dailyBonusDataList.Add(dailyBonusItem);
		}
	}

	/// <summary>
	/// Parses the object's string form; text that isn't an integer returns the default.
	/// </summary>
	int ObjectToInt(object _obj, int _defaultValue)
	{
		int value = 0;
		if(int.TryParse(_obj.ToString(), out value) == false){ return _defaultValue; }
		return value;
	}

	/// <summary>
	/// Stores the day index against the reward id as a JSON object, e.g. {"0":5,"1":17,...}.
	/// </summary>
	public void SaveDataToPlayerPref()
	{
		Dictionary<string, object> rewardsDict = new Dictionary<string, object>();
		
		for (int i = 0; i < dailyRewards.Length; i++)
		{
			rewardsDict.Add (i.ToString(), dailyRewards[i].id);
		}

		string result = MiniJSON.Json.Serialize(rewardsDict);

		GarnoviaPrefs.SetString(PARAM_CURRENT_DAILY_REWARDS, result);
	}

	/// <summary>
	/// Rebuilds dailyRewards by looking each saved id up in the parsed table. Returns false when
	/// nothing is saved (the "NONE" default) or the stored text isn't a JSON object.
	/// </summary>
	public bool LoadDataFromPlayerPref()
	{
		string dailyRewardJson = GarnoviaPrefs.GetString(PARAM_CURRENT_DAILY_REWARDS, "NONE");
		
		if (dailyRewardJson.Equals("NONE") == false)
		{
			Dictionary<string, object> rewardsDict = MiniJSON.Json.Deserialize(dailyRewardJson) as Dictionary<string, object>;
			if (rewardsDict != null)
			{

				for(int i = 0; i < rewardsDict.Count; i++)
				{
					int id = int.Parse(rewardsDict[i.ToString()].ToString());
					dailyRewards[i] = dailyBonusDataList[id];
				}

				return true;
			}
		}
		else
		{
			return false;
		}

		return false;
	}
}
