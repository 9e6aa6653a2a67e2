using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Summoning: rolls a warrior's type, star and level from WarriorPossiblity's weight tables for the
/// current world (gold or gem table), gives treasure-chest warriors through TreasureChestData, and
/// sells warriors.
/// </summary>
public static class SummonWarriorData
{
	/// <summary>Warriors per summon button: single and multi (the result screen shows five).</summary>
	public static readonly int[] summonAmount = { 1, 5 };

	private const int ROW_GOLD = 0;
	private const int ROW_GEM = 1;
	private const int ELEMENT_COUNT = 10;
	private const int STAR_COUNT = 5;
	private const int SUB_LEVEL_COUNT = 10;

	/// <summary>Type chances in percent, [row, (int)WarriorType]; row 0 gold, row 1 gem.</summary>
	public static float[,] elementProbability
	{
		get { return GetPercentTable(ELEMENT_COUNT, p => p.GetGoldElementProbability(GetWorld()), p => p.GetGemElementProbability(GetWorld())); }
	}

	/// <summary>Star chances in percent, [row, star - 1].</summary>
	public static float[,] starProbability
	{
		get { return GetPercentTable(STAR_COUNT, p => p.GetGoldStarProbability(GetWorld()), p => p.GetGemStarProbability(GetWorld())); }
	}

	/// <summary>Level-in-star chances in percent, [row, level - 1].</summary>
	public static float[,] subLevelProbability
	{
		get { return GetPercentTable(SUB_LEVEL_COUNT, p => p.GetGoldSubLevelProbability(GetWorld()), p => p.GetGemSubLevelProbability(GetWorld())); }
	}

	public static WarriorData GetWarriorFromSummoningByGold()
	{
		WarriorPossiblity.WorldStagePossibility world = GetWorld();
		WarriorPossiblity tables = WarriorPossiblity.instance;
		return Roll(tables.GetGoldElementProbability(world), tables.GetGoldStarProbability(world), tables.GetGoldSubLevelProbability(world));
	}

	public static WarriorData GetWarriorFromSummoningByGem()
	{
		WarriorPossiblity.WorldStagePossibility world = GetWorld();
		WarriorPossiblity tables = WarriorPossiblity.instance;
		return Roll(tables.GetGemElementProbability(world), tables.GetGemStarProbability(world), tables.GetGemSubLevelProbability(world));
	}

	/// <summary>The warrior in the treasure chest of the given stage.</summary>
	public static WarriorData GetWarriorFromTreasureRewardSummoning(int stageIndex)
	{
		WarriorData data = TreasureChestData.instance.RandomWarriorTreasureReward(stageIndex);
		data.name = GetWarriorName(data.type, data.starLevel);
		return data;
	}

	/// <summary>
	/// Removes the stored warrior and pays its selling price in coins. Called once the server
	/// has the new roster and purse.
	/// </summary>
	public static void SellWarrior(int storedIndex, WarriorType type)
	{
		CombatDataCenter cdc = CombatDataCenter.instance;
		CombatDataCenter.CompanionUnit unit = cdc.storedCompanionList[storedIndex];
		int price = FusionManager.GetSellingCost(unit.level, type);
		cdc.storedCompanionList.RemoveAt(storedIndex);
		cdc.SaveDataToGarnoviaPrefs();
		VirtualPurse.instance.currencyDict["SoftCash"].Topup(price);
	}

	/// <summary>The warrior's name at that star, from the warrior tables; Soulforce by tier and element.</summary>
	public static string GetWarriorName(WarriorType type, int starLevel)
	{
		if (CombatDataCenter.IsSoulforce(type))
		{
			return (SoulforceType)Mathf.Clamp(starLevel, (int)SoulforceType.Shard, (int)SoulforceType.Major) + " " + type.ToString().Replace("Soulforce", string.Empty) + " Soulforce";
		}
		try
		{
			GameStats.WarriorStatus status = GameStats.GetWarriorData(type, Mathf.Max(0, starLevel - 1) * 10);
			if (status != null && !string.IsNullOrEmpty(status.name))
			{
				return status.name;
			}
		}
		catch (Exception)
		{
			// Table not loaded or no row for that star: fall back to the type name.
		}
		return type.ToString();
	}

	private static WarriorPossiblity.WorldStagePossibility GetWorld()
	{
		return (WarriorPossiblity.WorldStagePossibility)Mathf.Clamp(PlayerData.GetCurrentWorld(), 0, 2);
	}

	private static WarriorData Roll(float[] elementWeights, float[] starWeights, float[] subLevelWeights)
	{
		// Healer and Shaman are summoned only once the map has unlocked them.
		elementWeights = (float[])elementWeights.Clone();
		PlayerData player = PlayerData.instance;
		if (!player.GetSpecialWarriorUnlcok(UnlockableWarrior.Healer))
		{
			elementWeights[(int)WarriorType.Healer] = 0;
		}
		if (!player.GetSpecialWarriorUnlcok(UnlockableWarrior.Shaman))
		{
			elementWeights[(int)WarriorType.Shaman] = 0;
		}

		WarriorData data = new WarriorData();
		data.type = (WarriorType)PickIndex(elementWeights);
		data.starLevel = Mathf.Min(PickIndex(starWeights) + 1, FusionManager.GetMaxStarLevel());
		data.subLevel = PickIndex(subLevelWeights) + 1;
		data.name = GetWarriorName(data.type, data.starLevel);
		return data;
	}

	/// <summary>Weighted pick; all-zero weights give index 0.</summary>
	private static int PickIndex(float[] weights)
	{
		float total = 0;
		for (int i = 0; i < weights.Length; i++)
		{
			total += Mathf.Max(0, weights[i]);
		}
		float roll = UnityEngine.Random.Range(0f, total);
		for (int i = 0; i < weights.Length; i++)
		{
			float weight = Mathf.Max(0, weights[i]);
			if (weight > 0 && roll < weight)
			{
				return i;
			}
			roll -= weight;
		}
		for (int i = weights.Length - 1; i >= 0; i--)
		{
			if (weights[i] > 0)
			{
				return i;
			}
		}
		return 0;
	}

	private static float[,] GetPercentTable(int columns, Func<WarriorPossiblity, float[]> gold, Func<WarriorPossiblity, float[]> gem)
	{
		float[,] table = new float[2, columns];
		WarriorPossiblity tables = WarriorPossiblity.instance;
		if (tables == null)
		{
			return table;
		}
		FillPercentRow(table, ROW_GOLD, gold(tables));
		FillPercentRow(table, ROW_GEM, gem(tables));
		return table;
	}

	private static void FillPercentRow(float[,] table, int row, float[] weights)
	{
		float total = 0;
		for (int i = 0; i < weights.Length; i++)
		{
			total += Mathf.Max(0, weights[i]);
		}
		for (int i = 0; i < weights.Length && i < table.GetLength(1); i++)
		{
			table[row, i] = total > 0 ? (float)Math.Round(Mathf.Max(0, weights[i]) * 100f / total, 2) : 0f;
		}
	}

	/// <summary>A rolled warrior: type, star (1..) and level within the star (1..10).</summary>
	public class WarriorData
	{
		public WarriorType type = WarriorType.None;
		public int starLevel = 1;
		public int subLevel = 1;
		public string name = string.Empty;

		/// <summary>The CompanionUnit level: (starLevel - 1) * 10 + subLevel - 1.</summary>
		public int GetInternalLevel()
		{
			return Mathf.Clamp((starLevel - 1) * 10 + subLevel - 1, 0, FusionManager.GetMaxStarLevel() * 10 - 1);
		}
	}
}
