using System;
using System.Collections.Generic;

/// <summary>
/// Keeps the heroes' data (which are available, their XP and level, the hero in use) in
/// GarnoviaPrefs under PREF_HERO_DATA, the key the server upload and restore use, as
/// {"available": [..], "exp": [..], "level": [..], "current": n}.
/// </summary>
public class VirtualServer : BonSinglatonTemplate<VirtualServer>
{
	public const string PREF_HERO_DATA = "PREF_HERO_DATA";

	private const string KEY_AVAILABLE = "available";
	private const string KEY_EXP = "exp";
	private const string KEY_LEVEL = "level";
	private const string KEY_CURRENT = "current";
	private const int DEFAULT_HERO_LEVEL = 1;

	public void SaveHeroData(bool[] heroAvailable, int[] heroExp, int[] heroLevel, int currentHeroIndex)
	{
		GarnoviaPrefs.SetString(PREF_HERO_DATA, MiniJSON.Json.Serialize(BuildHeroData(heroAvailable, heroExp, heroLevel, currentHeroIndex)));
	}

	/// <summary>Hands the saved heroes to target.Load; a new player has only the first hero.</summary>
	public void LoadHeroData(HeroData target)
	{
		Dictionary<string, object> saved = MiniJSON.Json.Deserialize(GarnoviaPrefs.GetString(PREF_HERO_DATA, "{}")) as Dictionary<string, object>;
		if (saved == null)
		{
			saved = new Dictionary<string, object>();
		}

		bool[] available = new bool[HeroData.MAX_HERO_TYPE];
		int[] exp = new int[HeroData.MAX_HERO_TYPE];
		int[] level = new int[HeroData.MAX_HERO_TYPE];
		List<object> savedAvailable = saved.ReadValue<List<object>>(KEY_AVAILABLE, null);
		List<object> savedExp = saved.ReadValue<List<object>>(KEY_EXP, null);
		List<object> savedLevel = saved.ReadValue<List<object>>(KEY_LEVEL, null);
		for (int i = 0; i < HeroData.MAX_HERO_TYPE; i++)
		{
			available[i] = savedAvailable != null && i < savedAvailable.Count ? Convert.ToBoolean(savedAvailable[i]) : i == 0;
			exp[i] = savedExp != null && i < savedExp.Count ? Convert.ToInt32(savedExp[i]) : 0;
			level[i] = savedLevel != null && i < savedLevel.Count ? Convert.ToInt32(savedLevel[i]) : DEFAULT_HERO_LEVEL;
		}
		target.Load(available, exp, level, saved.ReadValue(KEY_CURRENT, (int)MainCharacterType.Rama));
	}

	/// <summary>
	/// Upload overlay {"PREF_HERO_DATA": {...}} with the given levels; each hero's XP is the one it has,
	/// or for a level raised here the XP that level starts at (where Hero.AddLevel puts it).
	/// </summary>
	public Dictionary<string, object> GetHeroPrefData(bool[] heroAvailable, int[] heroLevel, int currentHeroIndex)
	{
		int[] exp = new int[heroLevel.Length];
		for (int i = 0; i < exp.Length; i++)
		{
			HeroData.Hero hero = HeroData.instance.heroDict[(MainCharacterType)i];
			exp[i] = heroLevel[i] > hero.level ? HeroData.GetExpCap(heroLevel[i] - 1, hero.type) : hero.GetCurrentExp();
		}
		return new Dictionary<string, object> { { PREF_HERO_DATA, BuildHeroData(heroAvailable, exp, heroLevel, currentHeroIndex) } };
	}

	private static Dictionary<string, object> BuildHeroData(bool[] heroAvailable, int[] heroExp, int[] heroLevel, int currentHeroIndex)
	{
		return new Dictionary<string, object> {
			{ KEY_AVAILABLE, ToList(heroAvailable) },
			{ KEY_EXP, ToList(heroExp) },
			{ KEY_LEVEL, ToList(heroLevel) },
			{ KEY_CURRENT, currentHeroIndex }
		};
	}

	private static List<object> ToList<T>(T[] values)
	{
		List<object> list = new List<object>();
		for (int i = 0; i < values.Length; i++)
		{
			list.Add(values[i]);
		}
		return list;
	}
}
