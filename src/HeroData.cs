/*
 * Holds the four main heroes, their levels and XP, and which ones are available, behind a lazily
 * created singleton whose constructor loads state through VirtualServer. UpgradeHero checks
 * availability, the level cap and the chosen currency, then uploads the projected purse and hero
 * data through RestAPIController. Only inside the upload callback does it spend the cash, raise
 * the level, save and report quest progress. Static helpers read per-level stats from GameStats by
 * hero type and internal level, and map levels to evolution tiers and names. The nested Hero class
 * tracks one hero's XP and level, pausing at each multiple of ten until forced past it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RestAPI.Module;

public class HeroData
{	
	public const int MAX_HERO_TYPE = 4;
	private static HeroData _instance = null;
	public static HeroData instance
	{
		get
		{
			// The first access creates the instance, and its constructor runs Load, so the data
			// comes from VirtualServer on first use.
			return _instance == null ? _instance = new HeroData() : _instance;
		}
	}

	public Dictionary<MainCharacterType, Hero> heroDict = new Dictionary<MainCharacterType, Hero>();

	private MainCharacterType _currentHeroType;
	/// <summary>
	/// Indexed by MainCharacterType cast to int; only index 0 starts available until Load(bool[],
	/// ...) replaces the array.
	/// </summary>
	private bool[] _heroAvailableArray = new bool[]
	{
		true,
		false,
		false,
		false
	};

	public const string RAMA_EVO_01 = "RAMA";
	public const string RAMA_EVO_02 = "MASTER";
	public const string RAMA_EVO_03 = "MIGHTY";
	public const string RAMA_EVO_04 = "ULTRA";
	public const string RAMA_EVO_05 = "SUPREME";

	//Constructor
	public HeroData()
	{
		Load();
	}

	public Hero CurrentHero
	{
		get{ return heroDict[_currentHeroType]; }
	}

	public void Save()
	{
		//By Hero Type.
		int[] levelArray = new int[MAX_HERO_TYPE];
		int[] expArray = new int[MAX_HERO_TYPE];
		// Every key from 0 to MAX_HERO_TYPE - 1 must be in heroDict, which Load(bool[], ...)
		// ensures by adding one Hero per type.
		for(int i = 0, count = levelArray.Length; i < count; ++i)
		{
			levelArray[i] = heroDict[(MainCharacterType)i].level;
			expArray[i] = heroDict[(MainCharacterType)i].GetCurrentExp();
		}
		
		BonSinglatonTemplate<VirtualServer>.instance.SaveHeroData(_heroAvailableArray, expArray, levelArray, (int)_currentHeroType);
	}

	//From temp data in server only.
	public void Load()
	{
		BonSinglatonTemplate<VirtualServer>.instance.LoadHeroData(this);
	}

	public void Load(bool[] heroAvailableArray, int[] heroExpArray, int[] heroLevelArray, int currentHeroIndex)
	{
		heroDict.Clear();
		_heroAvailableArray = heroAvailableArray;
		_currentHeroType = (MainCharacterType)currentHeroIndex;

		for(int i = 0; i < MAX_HERO_TYPE; ++i)
		{
			MainCharacterType type = (MainCharacterType)i;

			// Each array must hold at least MAX_HERO_TYPE entries; each hero's cap comes from
			// GetMaxLevel.
			heroDict.Add(type, new Hero( type, heroExpArray[i], heroLevelArray[i], GetMaxLevel(type)));
		}
	}

	public void UpgradeHero(MainCharacterType type, string cashType, Action failUpgrade , Action successUpgrade)
	{
		if(!_heroAvailableArray[(int)type])
		{
			failUpgrade();
			return;
		}

		if(!heroDict.ContainsKey(type))
		{
			failUpgrade();
			return;
		}

		if(!BonSinglatonTemplate<VirtualPurse>.instance.currencyDict.ContainsKey(cashType))
		{
			failUpgrade();
			return;
		}

		Hero hero = heroDict[type];
		VirtualPurse.Currency cash = BonSinglatonTemplate<VirtualPurse>.instance.currencyDict[cashType];

		if(hero.CheckIfReachMaxLevel())
		{
			failUpgrade();
			return;
		}

		int cost = hero.GetUpgradeCost();

		if(cash.CheckIfEnough(cost))
		{
			// The purse data written here is the projected balance after paying; the actual Spend
			// happens only inside the upload callback.
			var dataPrefVirtualPurse = BonSinglatonTemplate<VirtualPurse>.instance.GetPrefData();

			Dictionary<string, object> virtualPurse = dataPrefVirtualPurse["VirtualPurse"] as Dictionary<string, object>;
			if(virtualPurse != null)
			{
				virtualPurse[cash.keyID] = BonSinglatonTemplate<VirtualPurse>.instance.currencyDict[cash.keyID].cash - cost;
			}

			RestAPIController.instance.UploadDataWithUI(() =>
			{
				cash.Spend(cost);
				hero.AddLevel();

				Save();

				successUpgrade();

				// Maps the hero type to its quest entity; any type other than Rama, Hanuman or
				// Pipek is reported as Tuk.
				QuestManager.instance.UpdatingProgress(hero.type.Equals(MainCharacterType.Rama) ? EntityType.Rama :
													   hero.type.Equals(MainCharacterType.Hanuman) ? EntityType.Hanuman :
													   hero.type.Equals(MainCharacterType.Pipek) ? EntityType.Pipek :
													   EntityType.Tuk,
													   Quest.QAction.Reach, EntityType.Level, new ReachingValueQuest.ReachingValueAttribute(hero.level), false);


			}, new[]{GetPrefHeroUpgradeData(type) , dataPrefVirtualPurse});
		}
		else
		{
			failUpgrade();
		}
	}

	public void UpdateHeroMaxLevel(MainCharacterType type)
	{
		Hero hero =  heroDict[type];
		hero.SetLevelToMax();

		Save();
	}

	public Dictionary<string,object> GetCurrentHeroData()
	{
		var data = new Dictionary<string,object>() {
			{"level" , CurrentHero.level},
			{"type", CurrentHero.type}
		};

		return data;
	}

	public Dictionary<string, object> GetPrefHeroUpgradeData(MainCharacterType type)
	{
		int[] levelArray = new int[MAX_HERO_TYPE];

		for(int i = 0; i < MAX_HERO_TYPE; ++i)
		{
			if(((int)type).Equals(i))
			{
				// The uploaded level is one above the current one, matching what AddLevel does in
				// the upload callback.
				levelArray[i] = heroDict[(MainCharacterType)i].level + 1; // upgharde Hero Level
			}
			else
			{
				levelArray[i] = heroDict[(MainCharacterType)i].level;
			}
		}

		return BonSinglatonTemplate<VirtualServer>.instance.GetHeroPrefData(_heroAvailableArray, levelArray, (int)_currentHeroType);
	}

	public static string GetHeroName(int internalLevel, MainCharacterType type)
	{
		return GameStats.GetMainChcracterData(type, internalLevel).name;
	}
  
    public static float GetCurrentAttackPower()
    {
        return GameStats.GetMainChcracterData(instance.CurrentHero.type, instance.CurrentHero.level).attack_power;
    }
	
    public static float GetAttackPower(int internalLevel, MainCharacterType type)
    {
        return GameStats.GetMainChcracterData(type,internalLevel).attack_power;
    }
   
    public static float GetAbilityValue(int internalLevel, MainCharacterType type)
    {
        return GameStats.GetMainChcracterData(type, internalLevel).abillity_lvl;
    }
    public static float GetAttackSpeed(int internalLevel, MainCharacterType type)
    {
        return GameStats.GetMainChcracterData(type,internalLevel).attack_speed;
    }
    public static int GetUpgradeCost(int internalLevel, MainCharacterType type)
    {
        return GameStats.GetMainChcracterData(type, internalLevel).upgrade_cost;
    }
 
    public static int GetExpCap(int internalLevel, MainCharacterType type)
    {
        // Levels below 1 have no cap, so GetLastestExpCap at level 1 returns 0.
        if(internalLevel < 1)
        {
            return 0;
        }
        return GameStats.GetMainChcracterData(type,internalLevel).xp;
    }

	//Given internal level, return evolution value the same way as in Hero.level
	public static int GetEvolutionLevel(int level)
	{
		int evolutionLevel;
		// Ten levels per tier, with boundaries at 11, 21, 31 and 41: level 10 is tier 1, 11 is
		// tier 2, and 41 or more is tier 5.
		if(level < 11)
		{
			evolutionLevel = 1;
		}
		else if(level < 21)
		{
			evolutionLevel = 2;
		}
		else if(level < 31)
		{
			evolutionLevel = 3;
		}
		else if(level < 41)
		{
			evolutionLevel = 4;
		}
		else
		{
			evolutionLevel = 5;
		}

		return evolutionLevel;
	}

	public static string GetEvolutionText(int _level)
	{
        string evolutionText = string.Empty;
		// Same boundaries as GetEvolutionLevel, so level 25 reads MIGHTY.
		if(_level < 11)
    	{
    		evolutionText = RAMA_EVO_01;
    	}
    	else if(_level < 21)
    	{
    		evolutionText = RAMA_EVO_02;
    	}
    	else if(_level < 31)
    	{
    		evolutionText = RAMA_EVO_03;
    	}
    	else if(_level < 41)
    	{
    		evolutionText = RAMA_EVO_04;
    	}
    	else
    	{
    		evolutionText = RAMA_EVO_05;
    	}
    	return evolutionText;
	}

	public static int GetMaxLevel(MainCharacterType type)
	{
		int typeIndex = (int)type;
		// Types outside 0 to 3 get 0.
		int maxLevel = 0;
		if(typeIndex == 0)
		{
			maxLevel = 50;
		}
		else if(typeIndex == 1)
		{
			maxLevel = 20;
		}
		else if(typeIndex == 2)
		{
			maxLevel = 20;
		}
		else if(typeIndex == 3)
		{
			maxLevel = 30;
		}
		return maxLevel;
	}

	public class Hero
	{
		//"Hero" is a class variable that contain Hero information such as status, exp, name, evolutions, etc...
		public Hero(MainCharacterType type, int currentExp,int internalLevel, int maxInternalLevel)
		{
			this.type = type;
			this.currentExp = currentExp;
			this.level = internalLevel;
			this.maxLevel = maxInternalLevel;
		}

		public MainCharacterType type { get; protected set; }

		//"level" : internal level use to calculate data base on lookup table.
		public int level { get; protected set; }

		public int maxLevel { get; protected set; }

		public int currentExp { get; protected set; }

		public string GetName()
		{
			return HeroData.GetHeroName(level,type);
		}

		public float GetAttackPower()
		{
			return HeroData.GetAttackPower(level, type);	
		}
		public float GetAttackSpeed()
		{
			return HeroData.GetAttackSpeed(level, type);
		}
		public float GetAbilityValue()
		{
			return HeroData.GetAbilityValue(level, type);
		}
		public int GetUpgradeCost()
		{
			return HeroData.GetUpgradeCost(level, type);
		}
		public int GetCurrentExp()
		{
			return currentExp;
		}

		public int GetLastestExpCap()
		{
			return HeroData.GetExpCap(level-1, type);
		}

		public int GetExpCap()
		{
			return HeroData.GetExpCap(level, type);
		}
		public int GetMaxExpCap()
		{
			return HeroData.GetExpCap(50, type);
		}
		public bool IsUpgradeAble()
		{
			// True at every multiple of ten below the cap, including 0; these are the gates where
			// AddExp pauses until a forced level-up.
			return (level % 10 == 0) && !level.Equals(maxLevel);
		}

		public void AddExp(int exp, bool forceLevelup = false)
		{
			// Unforced XP is ignored at the cap and at a gate, so a hero at level 10 needs
			// UpgradeHero to go further.
			if(level == maxLevel || (IsUpgradeAble() && !forceLevelup))
			{
				return;
			}
			
			currentExp += exp;

			// Levels climb while XP covers the current level's cap. On reaching a gate without
			// force, XP is pinned to the cap just crossed, dropping any surplus.
			while(currentExp >= GetExpCap() && level < maxLevel)
			{
				level += 1;

				if(IsUpgradeAble() && !forceLevelup)
				{
					currentExp = GetLastestExpCap();
					break;
				}
			}
		}
		//Instantly reach the next level
		public void AddLevel()
		{
			if(level == maxLevel)
			{
				return; 
			}
			// Adds exactly enough XP to meet the current cap, and force lets it pass a gate. For
			// example, cap 500 with 420 stored adds 80.
			AddExp(GetExpCap() - currentExp, true);
		}
		//Set hero to max level
		public void AddMaxLevel()
		{
			// Adds XP up to the level-50 cap with force; the loop stops at maxLevel for heroes
			// whose cap is lower.
			AddExp(GetMaxExpCap() - currentExp, true);
		}

		public void SubtractLevel()
		{
			if(level == 0)
			{
				return; 
			}
			level -= 1;
			// XP becomes the cap of the level below the new one, which is where AddExp leaves XP
			// on first reaching that level.
			currentExp = GetLastestExpCap();
		}
		//Set hero to max level
		public void SetLevelToMax()
		{
			if(level == maxLevel)
			{
				return; 
			}
			// Forced, so this passes every upgrade gate on the way up.
			AddExp(HeroData.GetExpCap(this.maxLevel, this.type) + 1, true);
		}

		public bool CheckIfReachMaxLevel()
		{
			// Counts as maxed at maxLevel, so UpgradeHero refuses only there.
			return level >= maxLevel;
		}
	}

}
