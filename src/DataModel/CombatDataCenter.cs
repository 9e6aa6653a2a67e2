using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's warriors: the stored roster, the five-slot team (units carry their team slot in
/// positionInTeamIndex), the day's borrowed master team, storage slots and the best-score team of
/// each world. Saved in GarnoviaPrefs under the keys the server upload and restore use.
/// </summary>
public class CombatDataCenter
{
	public const string PREF_WARRIOR_DATA = "PREF_WARRIOR_DATA";
	public const string PREF_WARRIOR_SLOTS = "PREF_WARRIOR_SLOTS";
	public const string PREF_WARRIOR_NUMBER = "CombatDataCenter_storedCompanion_numberOf_";
	private const string PREF_HIGHSCORE_TEAMS = "CombatDataCenter_backWarriorHighScore";

	public const int TEAM_SIZE = 5;
	private const int DEFAULT_STORAGE_AMOUNT = 8;
	private const int MAX_STORAGE_AMOUNT = 100;
	private const string ALL_TEAM_SLOTS_OPEN = "11111";

	private const string KEY_LEVEL = "level";
	private const string KEY_TYPE = "type";
	private const string KEY_XP = "xp";
	private const string KEY_FAVORITE = "favorite";
	private const string KEY_TEAM_INDEX = "team";

	private static CombatDataCenter _instance;
	private string _loadedWarriorData;

	/// <summary>
	/// The instance reloads itself when the saved roster was replaced behind it (a server restore
	/// or a wipe); changes made in memory are kept until the next save.
	/// </summary>
	public static CombatDataCenter instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new CombatDataCenter();
			}
			if (GarnoviaPrefs.GetString(PREF_WARRIOR_DATA, "[]") != _instance._loadedWarriorData)
			{
				_instance.LoadDataFromGarnoviaPrefs();
			}
			return _instance;
		}
	}

	/// <summary>Developer cheat: every team slot counts as unlocked.</summary>
	public static bool isCheatUnlockTeamSlot;

	/// <summary>One character per team slot, "0" for a locked slot.</summary>
	public static string CodeOfTeamSlotAvailable
	{
		get
		{
			return isCheatUnlockTeamSlot ? ALL_TEAM_SLOTS_OPEN : PlayerData.instance.playerXpData.GetCodeOfTeamSlotAvailable();
		}
	}

	public List<CompanionUnit> storedCompanionList = new List<CompanionUnit>();

	/// <summary>Run pickups by slot; emptied at the start of every run.</summary>
	public CompanionUnit[] fronTeamCompanion = new CompanionUnit[TEAM_SIZE];

	/// <summary>The hero type and level in play.</summary>
	public HeroUnit playerUnitInplay = new HeroUnit();

	/// <summary>While set, backTeamCompanion is the borrowed master team.</summary>
	public bool isUsingMasterTeam;

	/// <summary>Best-score team per world (SwitchWorld.WorldStage name), five units each.</summary>
	public Dictionary<string, List<CompanionUnit>> backWarriorHighScore;

	// The borrowed team: one three-star warrior of each attacking element.
	private static readonly WarriorType[] MASTER_TEAM_TYPES = { WarriorType.Stone, WarriorType.Fire, WarriorType.Water, WarriorType.Lightning, WarriorType.Ice };
	private const int MASTER_TEAM_LEVEL = 20;

	/// <summary>
	/// The five team slots in order, an empty slot as a None unit: the player's own team built
	/// from the roster, or the master team while isUsingMasterTeam is set.
	/// </summary>
	public List<CompanionUnit> backTeamCompanion
	{
		get
		{
			List<CompanionUnit> team = new List<CompanionUnit>();
			for (int i = 0; i < TEAM_SIZE; i++)
			{
				team.Add(isUsingMasterTeam ? new CompanionUnit(MASTER_TEAM_LEVEL, MASTER_TEAM_TYPES[i]) { positionInTeamIndex = i } : null);
			}
			if (!isUsingMasterTeam)
			{
				for (int i = 0; i < storedCompanionList.Count; i++)
				{
					int slot = storedCompanionList[i].positionInTeamIndex;
					if (slot >= 0 && slot < TEAM_SIZE && team[slot] == null)
					{
						team[slot] = storedCompanionList[i];
					}
				}
				for (int i = 0; i < TEAM_SIZE; i++)
				{
					if (team[i] == null)
					{
						team[i] = new CompanionUnit(0, WarriorType.None);
					}
				}
			}
			return team;
		}
	}

	private CombatDataCenter()
	{
		InitializeTeam(true);
	}

	#region Static helpers

	public static bool IsSoulforce(WarriorType type)
	{
		return type == WarriorType.SoulforceEarth || type == WarriorType.SoulforceFire ||
			type == WarriorType.SoulforceWater || type == WarriorType.SoulforceAir;
	}

	/// <summary>The element a warrior type fights with; a Soulforce type is 10 + its element.</summary>
	public static Element GetElement(WarriorType type)
	{
		if (IsSoulforce(type))
		{
			return (Element)((int)type - 10);
		}
		switch (type)
		{
		case WarriorType.Stone:
		case WarriorType.Poison:
			return Element.Earth;
		case WarriorType.Fire:
		case WarriorType.Bomb:
			return Element.Fire;
		case WarriorType.Water:
		case WarriorType.Ice:
			return Element.Water;
		case WarriorType.Wind:
		case WarriorType.Lightning:
			return Element.Wind;
		case WarriorType.Healer:
			return Element.Light;
		case WarriorType.Shaman:
			return Element.Dark;
		}
		return Element.None;
	}

	/// <summary>Roster order: favourites first, then by type name, then highest level first.</summary>
	public static int SortByName(CompanionUnit a, CompanionUnit b)
	{
		if (a.isFavorite != b.isFavorite)
		{
			return a.isFavorite ? -1 : 1;
		}
		int byName = string.CompareOrdinal(a.type.ToString(), b.type.ToString());
		return byName != 0 ? byName : b.level.CompareTo(a.level);
	}

	/// <summary>Upload overlay: the roster count after adding delta warriors.</summary>
	public static Dictionary<string, object> GetPrefWarriorNumber(int delta)
	{
		return GetPrefWarriorNumberWithRelaceAmount(instance.storedCompanionList.Count + delta);
	}

	public static Dictionary<string, object> GetPrefWarriorNumberWithRelaceAmount(int amount)
	{
		return new Dictionary<string, object> { { PREF_WARRIOR_NUMBER, amount } };
	}

	/// <summary>Upload overlay: the storage slots after adding amount.</summary>
	public static Dictionary<string, object> GetPrefWarriorSlot(int amount)
	{
		return new Dictionary<string, object> { { PREF_WARRIOR_SLOTS, instance.GetStorageAmount() + amount } };
	}

	/// <summary>Upload overlay: the roster with the given warriors added at the end.</summary>
	public static Dictionary<string, object> GetPrefWarriorDataWithAddition(CompanionUnit[] units)
	{
		List<CompanionUnit> list = new List<CompanionUnit>(instance.storedCompanionList);
		list.AddRange(units);
		return GetPrefWarriorDataWithReplace(list);
	}

	/// <summary>Upload overlay: the given list as the roster.</summary>
	public static Dictionary<string, object> GetPrefWarriorDataWithReplace(List<CompanionUnit> units)
	{
		return new Dictionary<string, object> { { PREF_WARRIOR_DATA, ToJsonList(units) } };
	}

	private static List<object> ToJsonList(List<CompanionUnit> units)
	{
		List<object> list = new List<object>();
		for (int i = 0; i < units.Count; i++)
		{
			list.Add(new Dictionary<string, object> {
				{ KEY_LEVEL, units[i].level },
				{ KEY_TYPE, (int)units[i].type },
				{ KEY_XP, units[i].storedXP },
				{ KEY_FAVORITE, units[i].isFavorite },
				{ KEY_TEAM_INDEX, units[i].positionInTeamIndex }
			});
		}
		return list;
	}

	private static List<CompanionUnit> FromJsonList(object json)
	{
		List<CompanionUnit> units = new List<CompanionUnit>();
		List<object> list = json as List<object>;
		if (list == null)
		{
			return units;
		}
		for (int i = 0; i < list.Count; i++)
		{
			Dictionary<string, object> item = list[i] as Dictionary<string, object>;
			if (item == null)
			{
				continue;
			}
			CompanionUnit unit = new CompanionUnit(item.ReadValue(KEY_LEVEL, 0), (WarriorType)item.ReadValue(KEY_TYPE, (int)WarriorType.None));
			object value;
			if (item.TryGetValue(KEY_XP, out value))
			{
				unit.storedXP = Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
			}
			unit.isFavorite = item.TryGetValue(KEY_FAVORITE, out value) && value is bool && (bool)value;
			unit.positionInTeamIndex = item.ReadValue(KEY_TEAM_INDEX, -1);
			units.Add(unit);
		}
		return units;
	}

	#endregion

	#region Roster and storage

	public void LoadDataFromGarnoviaPrefs()
	{
		_loadedWarriorData = GarnoviaPrefs.GetString(PREF_WARRIOR_DATA, "[]");
		storedCompanionList = FromJsonList(MiniJSON.Json.Deserialize(_loadedWarriorData));
	}

	/// <summary>Saves the roster (with team slots, XP, favourites), its count and the storage slots.</summary>
	public void SaveDataToGarnoviaPrefs()
	{
		_loadedWarriorData = MiniJSON.Json.Serialize(ToJsonList(storedCompanionList));
		GarnoviaPrefs.SetString(PREF_WARRIOR_DATA, _loadedWarriorData);
		GarnoviaPrefs.SetInt(PREF_WARRIOR_NUMBER, storedCompanionList.Count);
		GarnoviaPrefs.SetInt(PREF_WARRIOR_SLOTS, GetStorageAmount());
	}

	public void AddStoredCompanion(CompanionUnit unit)
	{
		storedCompanionList.Add(unit);
		SaveDataToGarnoviaPrefs();
		UpdateQuestProgress();
	}

	public void SetFavorite(int storedIndex, bool isFavorite)
	{
		storedCompanionList[storedIndex].isFavorite = isFavorite;
		SaveDataToGarnoviaPrefs();
	}

	public int GetStorageAmount()
	{
		return GarnoviaPrefs.GetInt(PREF_WARRIOR_SLOTS, DEFAULT_STORAGE_AMOUNT);
	}

	public bool IsOverStacked()
	{
		int amount;
		return IsOverStacked(out amount);
	}

	/// <summary>More warriors than slots; amount is how many are over.</summary>
	public bool IsOverStacked(out int amount)
	{
		amount = Mathf.Max(0, storedCompanionList.Count - GetStorageAmount());
		return amount > 0;
	}

	public bool IsAbleToAddWarriors(int amount)
	{
		int neededSpace;
		return IsAbleToAddWarriors(amount, out neededSpace);
	}

	/// <summary>Whether amount more warriors fit; neededSpace is the slots missing.</summary>
	public bool IsAbleToAddWarriors(int amount, out int neededSpace)
	{
		neededSpace = Mathf.Max(0, storedCompanionList.Count + amount - GetStorageAmount());
		return neededSpace == 0;
	}

	public bool IsWarriorSlotsExpandable(int amount)
	{
		return GetStorageAmount() + amount <= MAX_STORAGE_AMOUNT;
	}

	public void ExpandingMoreSlots(int amount)
	{
		GarnoviaPrefs.SetInt(PREF_WARRIOR_SLOTS, GetStorageAmount() + amount);
		SaveDataToGarnoviaPrefs();
	}

	/// <summary>
	/// Takes out of the team what cannot fight there: Soulforce units, slots out of range or
	/// locked, and a second unit in an occupied slot.
	/// </summary>
	public void LimitWarriorTypeForPrototype()
	{
		string code = CodeOfTeamSlotAvailable;
		bool[] taken = new bool[TEAM_SIZE];
		for (int i = 0; i < storedCompanionList.Count; i++)
		{
			CompanionUnit unit = storedCompanionList[i];
			int slot = unit.positionInTeamIndex;
			if (slot == -1)
			{
				continue;
			}
			bool isLocked = slot < 0 || slot >= TEAM_SIZE || (slot < code.Length && code[slot] == '0');
			if (isLocked || taken[slot] || IsSoulforce(unit.type) || unit.type == WarriorType.None)
			{
				unit.positionInTeamIndex = -1;
				continue;
			}
			taken[slot] = true;
		}
	}

	/// <summary>
	/// Reports the best warrior level and star in the roster to the quests, without the
	/// notification refresh (QuestManager.RetrievingNewQuest calls this).
	/// </summary>
	public void UpdateQuestProgress()
	{
		if (QuestManager.instance == null)
		{
			return;
		}
		int maxLevel = -1;
		for (int i = 0; i < storedCompanionList.Count; i++)
		{
			if (!IsSoulforce(storedCompanionList[i].type) && storedCompanionList[i].level > maxLevel)
			{
				maxLevel = storedCompanionList[i].level;
			}
		}
		if (maxLevel < 0)
		{
			return;
		}
		QuestManager.instance.UpdatingProgress(EntityType.Warrior, Quest.QAction.Reach, EntityType.Level, new ReachingValueQuest.ReachingValueAttribute(maxLevel + 1), true);
		QuestManager.instance.UpdatingProgress(EntityType.Warrior, Quest.QAction.Evolve, EntityType.Stars, new ReachingValueQuest.ReachingValueAttribute(maxLevel / 10 + 1), true);
	}

	#endregion

	#region Run and score teams

	/// <summary>Called as a run starts; resetFrontTeam empties the pickup slots.</summary>
	public void InitializeTeam(bool resetFrontTeam)
	{
		if (!resetFrontTeam)
		{
			return;
		}
		for (int i = 0; i < fronTeamCompanion.Length; i++)
		{
			fronTeamCompanion[i] = new CompanionUnit(0, WarriorType.None);
		}
	}

	/// <summary>The team as [{level, type}] x5, sent with the score to the leaderboard.</summary>
	public List<object> GetBackWarriorForSavingScore()
	{
		return ToScoreTeam(backTeamCompanion);
	}

	private static List<object> ToScoreTeam(List<CompanionUnit> team)
	{
		List<object> list = new List<object>();
		for (int i = 0; i < team.Count; i++)
		{
			list.Add(new Dictionary<string, object> { { KEY_LEVEL, team[i].level }, { KEY_TYPE, (int)team[i].type } });
		}
		return list;
	}

	/// <summary>Fills backWarriorHighScore with a five-unit team for every world.</summary>
	public void LoadHighScoreCompanions()
	{
		Dictionary<string, object> saved = MiniJSON.Json.Deserialize(GarnoviaPrefs.GetString(PREF_HIGHSCORE_TEAMS, "{}")) as Dictionary<string, object>;
		backWarriorHighScore = new Dictionary<string, List<CompanionUnit>>();
		foreach (SwitchWorld.WorldStage world in Enum.GetValues(typeof(SwitchWorld.WorldStage)))
		{
			if (world == SwitchWorld.WorldStage.None)
			{
				continue;
			}
			object json;
			List<CompanionUnit> team = saved != null && saved.TryGetValue(world.ToString(), out json) ? FromJsonList(json) : new List<CompanionUnit>();
			while (team.Count < TEAM_SIZE)
			{
				team.Add(new CompanionUnit(0, WarriorType.None));
			}
			backWarriorHighScore[world.ToString()] = team;
		}
	}

	/// <summary>Keeps the current team as the best-score team of the world (a SwitchWorld.WorldStage value).</summary>
	public void SaveBackWarriorsToGarnoviaPrefs(int worldStage)
	{
		LoadHighScoreCompanions();
		backWarriorHighScore[((SwitchWorld.WorldStage)worldStage).ToString()] = backTeamCompanion;

		Dictionary<string, object> json = new Dictionary<string, object>();
		foreach (KeyValuePair<string, List<CompanionUnit>> item in backWarriorHighScore)
		{
			json[item.Key] = ToScoreTeam(item.Value);
		}
		GarnoviaPrefs.SetString(PREF_HIGHSCORE_TEAMS, MiniJSON.Json.Serialize(json));
	}

	#endregion

	/// <summary>The hero in play.</summary>
	public class HeroUnit
	{
		public MainCharacterType type = MainCharacterType.Rama;
		public int level;
	}

	/// <summary>
	/// One warrior. level is internal: (star - 1) * 10 + (level in star - 1).
	/// </summary>
	public class CompanionUnit
	{
		public int level;
		public WarriorType type = WarriorType.None;
		public float storedXP;
		public bool isFavorite;
		/// <summary>Team slot 0..4, -1 when not in the team.</summary>
		public int positionInTeamIndex = -1;
		/// <summary>Fusion slot (TeamSettingSlotController.BASE_WARRIOR for the base), -1 when unused.</summary>
		public int positionInFusionIndex = -1;

		public CompanionUnit()
		{
		}

		public CompanionUnit(int level, WarriorType type)
		{
			this.level = level;
			this.type = type;
		}

		public int starLevel
		{
			get { return level / 10 + 1; }
		}

		/// <summary>Level within the star, 1..10.</summary>
		public int displayLevel
		{
			get { return level % 10 + 1; }
		}

		public Element element
		{
			get { return GetElement(type); }
		}

		public float storedXPPercent
		{
			get { return FusionManager.GetXpBarPercent(this); }
		}
	}
}
