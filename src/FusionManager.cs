/*
 * Works out companion progression from a packed level number: the tens digit is the star tier and
 * the ones digit is the level within it, so 23 is tier 2, level 3. XP thresholds, XP given out,
 * and fusion, evolution and selling costs are looked up per tier in FusionDataLoader tables, with
 * Soulforce types read from their own table. AddXpAndCheckIfLevelUp spends gained XP one level at
 * a time against GetXpIn thresholds, stopping at MAX_LEVEL or at ones digit 9. EvolutionCompanion
 * then resets the level to starLevel times ten and sets stored XP to that level's threshold. Awake
 * stores the instance that GetInstance returns.
 */
using UnityEngine;

public class FusionManager : MonoBehaviour
{
	/// <summary>
	/// This is the ones digit at which a companion stops levelling and can evolve; 19 and 29
	/// qualify because 19 % 10 is 9.
	/// </summary>
	public const int MAX_LEVEL_EVOLE = 9;
	public const int MAX_LEVEL = 49;
	public const int PARAM_SOULFORCE_FUSION_COST = 0;
	// Companion Setting
	public const int PARAM_MAX_WARRIOR_STAR = 3;
	public const int PARAM_WARRIOR_FUSION_COST_CONVERTER = 2;

	private static FusionManager _instance = null;

	public static FusionManager GetInstance() {
		return _instance;
	}
	
	public static int GetMaxStarLevel()
	{
		return PARAM_MAX_WARRIOR_STAR;
	}

	void Awake()
	{
		_instance = this;
	}

	public static int GetStarLevel(int companionLevel)
	{
		// Integer division, so 0 to 9 give tier 0 and 37 gives tier 3.
		return companionLevel / 10;
	}

	public static int GetLevel(int companionLevel)
	{
		return companionLevel % 10;
	}

	public static float GetXpOut(CombatDataCenter.CompanionUnit companionUnit)
	{
		return GetXpOut(companionUnit.level, companionUnit.type);
	}

	public static int GetFusionCost(CombatDataCenter.CompanionUnit companionUnit)
	{
		return GetFusionCost(companionUnit.level, companionUnit.type);
	}

	/*--------------------XP In-----------------------*/
	//Get Xp In of companion
	public static float GetXpIn(int companionLevel)
	{
		//If level is greater than the maximum return rejection value.
		int starLevel = GetStarLevel(companionLevel);
		if(starLevel < 0 || starLevel >= FusionManager.GetMaxStarLevel())
		{
			return -1;
		}

		// Tier 0 already indexes by the raw number 0 to 9; higher tiers strip the tens digit, so
		// 14 reads xpIn[4] of tier 1.
		if(starLevel >= 1)
		{
			companionLevel = GetLevel(companionLevel);
		}

		return FusionDataLoader.GetInstance().dataFusion[starLevel].xpIn[companionLevel];
	}

	/*--------------------XP Out-----------------------*/
	//Get Xp Out of companion
	public static float GetXpOut(int companionLevel, WarriorType warriorType)
	{
		float xpOut;

		//If level is greater than the maximum return rejection value.
		int starLevel = GetStarLevel(companionLevel);
		if(starLevel < 0 || starLevel >= FusionManager.GetMaxStarLevel())
		{
			xpOut = -1;
		}

		if (CombatDataCenter.IsSoulforce(warriorType))
		{
            // Soulforce units index a single baseXp table by the whole packed level plus one,
            // without splitting by star tier.
            xpOut = FusionDataLoader.GetInstance().soulForceDataFusion.baseXp[companionLevel + 1];
		}
		else
		{
			if (starLevel >= 1) {
				companionLevel = GetLevel (companionLevel);
			}
			xpOut = FusionDataLoader.GetInstance ().dataFusion [starLevel].xpOut [companionLevel];
		}

		return xpOut;
	}

	/*--------------------Fusion Cost-----------------------*/
	//Get fusion cost of companion
	public static int GetFusionCost(int companionLevel, WarriorType warriorType)
	{
		int fusionCost; 
		int starLevel = GetStarLevel(companionLevel);
		
		// Only the ones digit indexes the cost table; Soulforce types cost the flat
		// PARAM_SOULFORCE_FUSION_COST instead.
		companionLevel = companionLevel % 10;
		if (CombatDataCenter.IsSoulforce(warriorType))
		{
			fusionCost = PARAM_SOULFORCE_FUSION_COST;
		}
		else
		{
			fusionCost = FusionDataLoader.GetInstance().dataFusion[starLevel].fusionCost[companionLevel];
		}
		return fusionCost;
	}

	public static int GetFusionCostSoulForce(int companionLevel, WarriorType warriorType)
	{
		int fusionCost;
        if (CombatDataCenter.IsSoulforce(warriorType))
		{
			fusionCost = FusionDataLoader.GetInstance().soulForceDataFusion.sellPrice[companionLevel + 1];
		}
		else
		{
			// Non-Soulforce units pay half their fusion cost with integer division, so 15 becomes
			// 7.
			fusionCost = GetFusionCost(companionLevel, warriorType) / 2;
		}
		return fusionCost;
	}

	/*--------------------Evolution Cost-----------------------*/
	//Get evolution cost of companion
	public static int GetEvolutionCost(int companionLevel)
	{
		//Fusion cost for evolution does not base on warriorType
		int starLevel = GetStarLevel(companionLevel);
		
		// Reads the first evoCost entry of the next tier, so level 19 (tier 1) uses tier 2's
		// table.
		return FusionDataLoader.GetInstance().dataFusion[starLevel+1].evoCost[0];
	}

	/*--------------------Selling Cost-----------------------*/
	//Get selling cost of companion
	public static int GetSellingCost(int companionLevel, WarriorType warriorType)
	{
		int sellingCost; 
		if (CombatDataCenter.IsSoulforce(warriorType))
		{
			sellingCost = GetFusionCostSoulForce(companionLevel, warriorType);
		}
		else
		{
			// Half the fusion cost, rounded down by integer division.
			sellingCost = GetFusionCost(companionLevel, warriorType) / 2;
		}
		
		return sellingCost;
	}

	/*--------------------Level Check-----------------------*/
	public static bool CheckIfMaximumLevel(int companionLevel)
	{
		return companionLevel >= MAX_LEVEL;
	}

	public static bool CheckIfCompanionCanEvolve(CombatDataCenter.CompanionUnit companionUnit)
	{
        return CheckIfCompanionCanEvolve(companionUnit.level);
    }

	public static bool CheckIfCompanionCanEvolve(int companionLevel)
	{
		// Only the ones digit counts, so 9, 19 and 29 can evolve but 30 cannot.
		return companionLevel % 10 >= MAX_LEVEL_EVOLE;
    }

	public static bool CheckIfCompanionMaxLvEvolve(int companionLevel)
    {
        bool CheckLvEmo = false;
        if (companionLevel >= MAX_LEVEL_EVOLE)
            CheckLvEmo =  true;
        return CheckLvEmo;
    }

    /*--------------------Level Up-----------------------*/
    public static bool CheckIfXpEnoughToLevelUp(float storedXp, int level, float gainXp)
	{
		if(CheckIfMaximumLevel(level))
		{
			return false;
		}
		if(CheckIfCompanionCanEvolve(level))
		{
			return false;
		}

		// Compares the running total with the threshold of the next packed level; for example,
		// level 12 needs GetXpIn(13).
		float xpIn = GetXpIn(level + 1);
		return storedXp + gainXp >= xpIn;
    }

	/*--------------------Evolution-----------------------*/
	public static bool EvolutionCompanion(CombatDataCenter.CompanionUnit companionUnit)
	{	
		if(companionUnit.starLevel >= FusionManager.GetMaxStarLevel())
		{
			return false;
		}

		//Change level to relevant star level
		companionUnit.level = companionUnit.starLevel * 10;

		// Stored XP is set to the new level's threshold, so GetXpBarPercent shows 0% for the
		// freshly evolved unit.
		companionUnit.storedXP = GetXpIn(companionUnit.level);

		return true;
	}

	/*--------------------XP Bar Visualization-----------------------*/
	public static float GetXpBarPercent(CombatDataCenter.CompanionUnit companionUnit)
	{
		return GetXpBarPercent(companionUnit.storedXP, companionUnit.level);
    }

    public static float GetXpBarPercent(float storedXp, int level)
    {
		if(CheckIfMaximumLevel(level))
		{
			return 100f;
		}
		if(CheckIfCompanionCanEvolve(level))
		{
			return 100f;
		}

		// Progress is measured between this level's threshold and the next. For example,
		// thresholds 100 and 200 with 150 stored give 50%.
		float xpInNextLevel = GetXpIn(level + 1);
		if(storedXp >= xpInNextLevel)
		{
			return 100f;
		}
		float xpInCurrentLevel = GetXpIn(level);
		if(storedXp <= xpInCurrentLevel)
		{
			return 0f;
		}
		
		//return the percentage of current warrior level Xp bar.
		return Mathf.Clamp((storedXp-xpInCurrentLevel) / (xpInNextLevel-xpInCurrentLevel) * 100f, 0f , 100f);
	}

	public static float GetNextXpBarPercent(float gainXp, CombatDataCenter.CompanionUnit companionUnit)
	{
		return GetNextXpBarPercent(gainXp, companionUnit.storedXP, companionUnit.level);
	}

	public static float GetNextXpBarPercent(float gainXp, float storedXp, int level)
	{
        // Previews the bar as if gainXp were already stored, without changing any unit.
        return GetXpBarPercent(gainXp + storedXp, level);
    }

	public static bool AddXpAndCheckIfLevelUp(float gainXp, CombatDataCenter.CompanionUnit companionUnit)
	{
		if(CheckIfMaximumLevel(companionUnit.level))
		{
			return false;
		}
		if(CheckIfCompanionCanEvolve(companionUnit.level))
		{
			return false;
		}

		//If level up, is True. Otherwise, False.
		int oldLevel = companionUnit.level;
		// Each pass either fills exactly up to the next threshold and raises the level by one, or
		// banks the rest and ends. For example, stored 100 with thresholds 120 then 150 and a gain
		// of 40 ends one level up with 140 stored.
		while(gainXp > 0)
		{
			if(CheckIfXpEnoughToLevelUp(companionUnit.storedXP, companionUnit.level, gainXp))
			{
				float xpDelta = GetXpIn(companionUnit.level + 1) - companionUnit.storedXP;
				companionUnit.storedXP += xpDelta;
				gainXp -= xpDelta;
				companionUnit.level += 1;
			}
			else
			{
				companionUnit.storedXP += gainXp;
				gainXp = 0f;
			}

			if(CheckIfMaximumLevel(companionUnit.level))
			{
				break;
			}

			if(CheckIfCompanionCanEvolve(companionUnit.level))
			{
				break;
			}
		}
		// True when at least one level was gained.
		return !(oldLevel == companionUnit.level);
	}
}
