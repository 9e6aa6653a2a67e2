/*
 * Builds the display strings for a fusion result panel: a header chosen by warrior type, plus a
 * pair of value strings for the current level and a preview level. Both GetResultValueTexts
 * overloads get their numbers from GetWarriorAttackPowerOrAura, which turns the GameStats buff
 * multiplier into a whole-number percentage. Both add a percent sign for Healer and Shaman. The
 * second slot starts as "MAX" and stays that way once the level reaches FusionManager.MAX_LEVEL.
 * Below that level it becomes "-" unless a different, non-zero externalLevel is given.
 */
using UnityEngine;


public class FusionInfoDataProvider
{
	public static string GetResultHeaderText(WarriorType type)
	{
		string headerText = string.Empty;
		// Healer and Shaman get their own header; every other type, including any not listed here,
		// falls back to Attack Power.
		if(type == WarriorType.Healer)
		{
			headerText = "Revive %";
		}
		else if(type == WarriorType.Shaman)
		{
			headerText = "Team Boost %";
		}
		else
		{
			headerText = "Attack Power";
		}

		return headerText;
	}

	public static string[] GetResultValueTexts(WarriorType type, int starLevel, int externalLevel = 0)
	{		
		// Slot 0 holds the current value and slot 1 the preview; "MAX" survives only through the
		// early return when starLevel is at or above MAX_LEVEL (49).
		string[] values = new string[] { "-", "MAX" };

		CombatDataCenter.CompanionUnit unitOrigin = new CombatDataCenter.CompanionUnit(starLevel, type);
		values[0] = FusionInfoDataProvider.GetWarriorAttackPowerOrAura(unitOrigin.type, unitOrigin.level).ToString();
		
		if(type == WarriorType.Healer || type == WarriorType.Shaman)
		{
			values[0] += "%";
		}
		if (unitOrigin.type.ToString().Contains("Soulforce"))
		{
			values[0] += "";
		}
		if (starLevel >= FusionManager.MAX_LEVEL)
			return values;
		
		// Without an externalLevel, or at the same level, the preview is "-".
		if(starLevel >= 0)
		{
			values[1] = "-";			
		}
		if(externalLevel == 0 || starLevel == externalLevel)
		{
			values[1] = "-";
			return values;
		}
		
		// From here the preview uses externalLevel. For example, starLevel 12 with externalLevel
		// 13 puts the level-13 value in slot 1.
		starLevel = externalLevel;
		CombatDataCenter.CompanionUnit unitPreview = new CombatDataCenter.CompanionUnit(starLevel, type);
		values[1] = FusionInfoDataProvider.GetWarriorAttackPowerOrAura(unitPreview.type, unitPreview.level).ToString();
		
		if(type == WarriorType.Healer || type == WarriorType.Shaman)
		{
			values[1] += "%";
		}
		if (unitOrigin.type.ToString().Contains("Soulforce"))
		{
			values[1] += "";
		}
        return values;
	}

	public static string[] GetResultValueTexts(CombatDataCenter.CompanionUnit unitOrigin, int externalLevel = 0)
	{		
		string[] values = new string[] { "-", "MAX" };

		// A new unit is built from unitOrigin, so setting the preview level on it below leaves the
		// caller's unitOrigin unchanged.
		CombatDataCenter.CompanionUnit unitLastResult = new CombatDataCenter.CompanionUnit(unitOrigin.level, unitOrigin.type);
		unitLastResult.positionInTeamIndex = unitOrigin.positionInTeamIndex;
		
		values[0] = FusionInfoDataProvider.GetWarriorAttackPowerOrAura(unitLastResult.type, unitLastResult.level).ToString();
		
		if(unitLastResult.type == WarriorType.Healer || unitLastResult.type == WarriorType.Shaman)
		{
			values[0] += "%";
		}
		
		if(unitLastResult.level >= FusionManager.MAX_LEVEL)
			return values;
		
		if(unitLastResult.level >= 0)
		{
			values[1] = "-";			
		}
		if(externalLevel == 0 || unitLastResult.level == externalLevel)
		{
			values[1] = "-";
			return values;
		}
		
		unitLastResult.level = externalLevel;
		CombatDataCenter.CompanionUnit unitNextLevel = new CombatDataCenter.CompanionUnit(unitLastResult.level, unitLastResult.type) { positionInTeamIndex = unitOrigin.positionInTeamIndex };
		values[1] = FusionInfoDataProvider.GetWarriorAttackPowerOrAura(unitNextLevel.type, unitNextLevel.level).ToString();

		if(unitLastResult.type == WarriorType.Healer || unitLastResult.type == WarriorType.Shaman)
		{
			values[1] += "%";
		}

        return values;
	}

	// Use the same amount of warrior status buff as attack power to do calculation.
	public static int GetWarriorAttackPowerOrAura(WarriorType type, int level)
	{
		int attackValue = 0;
		// Returns 0 when there is no data or the buff is not Attack. A multiplier of 1.25 gives
		// 125.
		GameStats.WarriorStatus warriorData = GameStats.GetWarriorData(type, level);
		if (warriorData != null && warriorData.buffType.Equals(BuffType.Attack))
			attackValue = Mathf.RoundToInt(warriorData.GetBuffMultiplier() * 100f);
		
		return attackValue;
	}
}
