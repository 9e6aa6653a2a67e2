/*
 * Chooses localization keys for warrior and hero descriptions and writes the localized text into a
 * UILabel through the shared localizer. A warrior's key depends on its type plus its star level or
 * level. Some types also pass a stat from GameStats or FusionInfoDataProvider as a substitution
 * value. A hero's key comes from a fixed table: the row is the hero type, and the column is an
 * evolution index derived from the hero's internal level.
 */
using UnityEngine;

public class WarriorDescriptionLabel
{
	/// <summary>
	/// Rows are indexed by (int)MainCharacterType and columns by GetEvolutionLevelIndex, so each
	/// row has five columns for indexes 0 to 4.
	/// </summary>
	private static readonly string[,] DescriptionArray = new string[,]
	{ 
		{
			"HeroMenu_Description_Rama",
			"HeroMenu_Description_Rama",
			"HeroMenu_Description_Rama",
			"HeroMenu_Description_Rama",
			"HeroMenu_Description_RamaEvoFive"
		},
		{
			"HeroMenu_Description_Second_Hero",
			"HeroMenu_Description_Second_Hero",
			"HeroMenu_Description_Second_Hero",
			"HeroMenu_Description_Second_HeroEvoFour",
			string.Empty
		},
		{
			"HeroMenu_Description_Third_Hero",
			"HeroMenu_Description_Third_Hero",
			"HeroMenu_Description_Third_Hero",
			"HeroMenu_Description_Third_HeroEvoFour",
			string.Empty
		},
		{
			"HeroMenu_Description_Fourth_Hero",
			"HeroMenu_Description_Fourth_Hero",
			"HeroMenu_Description_Fourth_Hero",
			"HeroMenu_Description_Fourth_Hero",
			"HeroMenu_Description_Fourth_HeroEvoFive"
		}

	};
	
	/// <summary>
	/// Builds a key and an optional substitution value, then makes one localizer call. value2 is
	/// passed as false on every path.
	/// </summary>
	public static void GetWarriorDescriptionSetLabel (UILabel label, CombatDataCenter.CompanionUnit _unit)
	{
		string id = string.Empty;
		string value1 = string.Empty;
		bool value2 = false;

		int star = _unit.starLevel;
		int level = _unit.level;

		WarriorType type = _unit.type;

		// None clears the label and returns before any stat lookup or localizer call.
		if (type == WarriorType.None) 
		{
			label.text = string.Empty;
			return;
		}

		
		if (type == WarriorType.Stone) 
		{
			// A Stone unit at four stars or more also shows its arrowCount for the unit's level.
			if (star >= 4) 
			{
				id = "WarriorDescription_Stone_AboveFirveStar";
				value1 = GameStats.GetWarriorData (WarriorType.Stone, _unit.level).arrowCount.ToString ();
			} 
			else 
			{
				id = "WarriorDescription_Stone_UnderFiveStar";
			}
		}
		else if (type == WarriorType.Poison) 
		{
			if (star >= 4) 
			{
				id = "WarriorDescription_Poision_AboveFiveStar";
			} 
			else 
			{
				id = "WarriorDescription_Poision_UnderFiveStar";
			}
			// The as-cast leaves value1 empty when the returned status is not the poison subtype,
			// and the key is still used.
			GameStats.PoisonWarriorStatus data = GameStats.GetWarriorData( WarriorType.Poison, _unit.level) as GameStats.PoisonWarriorStatus;
			if ( data != null)
			{
				value1 = data.hpReductionPercentage.ToString( );
			}
		}
		else if (type == WarriorType.Bomb) 
		{
			id = "WarriorDescription_Bomb";
			GameStats.BombWarriorStatus data = GameStats.GetWarriorData( WarriorType.Bomb, _unit.level) as GameStats.BombWarriorStatus;
			if ( data != null)
			{
				value1 = data.extraRadiusPercentage.ToString( );
			}
		}
		else if (type == WarriorType.Shaman) 
		{
			id = "WarriorDescription_Shaman";
			value1 = FusionInfoDataProvider.GetWarriorAttackPowerOrAura(_unit.type, _unit.level).ToString();
		}
		else if (type == WarriorType.Ice) 
		{
			if (star >= 4) 
			{
				id = "WarriorDescription_Ice_AboveFiveStar";
			} 
			else 
			{
				id = "WarriorDescription_Ice_UnderFiveStar";
			}
			GameStats.IceWarriorStatus data = GameStats.GetWarriorData( WarriorType.Ice, _unit.level) as GameStats.IceWarriorStatus;
			if ( data != null)
				value1 = data.slowPercentage.ToString( );
		}
		else if (type == WarriorType.Healer) 
		{
			id = "WarriorDescription_Healer";
			// Unlike the as-casts above, this direct cast throws InvalidCastException if the
			// returned status is not a HealerWarriorStatus.
			value1 = ((GameStats.HealerWarriorStatus)GameStats.GetWarriorData (_unit.type, _unit.level)).revivalChance.ToString( );
		}
		else if (type == WarriorType.Lightning) 
		{
			// Lightning splits at one star instead of four, and above one star it also shows
			// arrowCount.
			if (star <= 1) 
			{
				id = "WarriorDescription_Lightning_OneStar";
			} 
			else 
			{
				id = "WarriorDescription_Lightning_OtherStar";
				value1 = GameStats.GetWarriorData (WarriorType.Lightning, _unit.level).arrowCount.ToString();
			}
		}
		else if (type == WarriorType.Wind) 
		{
			if (star <= 3) 
			{
				id = "WarriorDescription_Wind_UnderThreeStar";
			} 
			else 
			{
				id = "WarriorDescription_Wind_UnderThreeStar";
			}
		}
		else if (type == WarriorType.Fire) 
		{
			if (star >= 4) 
			{
				id = "WarriorDescription_Fire_OtherStar";
				value1 = GameStats.GetWarriorData (WarriorType.Fire, _unit.level).arrowCount.ToString();
			} 
			else 
			{
				id = "WarriorDescription_Fire_OneStar";
			}
		}
		else if (type == WarriorType.Water) 
		{
			if (star >= 4) 
			{
				id = "WarriorDescription_Water_AboveThreeStar";
				value1 = GameStats.GetWarriorData (WarriorType.Water, _unit.level).arrowCount.ToString();
			} 
			else 
			{
				id = "WarriorDescription_Water_UnderThreeStar";
			}
		}
		else if (type == WarriorType.SoulforceEarth) 
		{
			// The soulforce branches tier by level rather than by star: under 10 gives shard, 10
			// to 19 gives minor, and 20 and up gives major. For example, level 15 gives the minor
			// key.
			if( level < 10)
			{
				id = "SOULFORCE_DESCRIPTION_SHARD_EARTH";
			}
			else if( level < 20)
			{
				id = "SOULFORCE_DESCRIPTION_MINOR_EARTH";
			}
			else
			{
				id = "SOULFORCE_DESCRIPTION_MAJOR_EARTH";
			}
		}
		else if (type == WarriorType.SoulforceWater) 
		{
			if( level < 10)
			{
				id = "SOULFORCE_DESCRIPTION_SHARD_WATER";
			}
			else if( level < 20)
			{
				id = "SOULFORCE_DESCRIPTION_MINOR_WATER";
			}
			else
			{
				id = "SOULFORCE_DESCRIPTION_MAJOR_WATER";
			}
		}
		else if (type == WarriorType.SoulforceAir) 
		{
			if( level < 10)
			{
				id = "SOULFORCE_DESCRIPTION_SHARD_AIR";
			}
			else if( level < 20)
			{
				id = "SOULFORCE_DESCRIPTION_MINOR_AIR";
			}
			else
			{
				id = "SOULFORCE_DESCRIPTION_MAJOR_AIR";
			}
		}
		else if (type == WarriorType.SoulforceFire) 
		{
			if( level < 10)
			{
				id = "SOULFORCE_DESCRIPTION_SHARD_FIRE";
			}
			else if( level < 20)
			{
				id = "SOULFORCE_DESCRIPTION_MINOR_FIRE";
			}
			else
			{
				id = "SOULFORCE_DESCRIPTION_MAJOR_FIRE";
			}
		}

		BonMonoSinglaton<Nut_StringLocalize>.instance.LocalizingText(label, id, value1, value2);
	}
	
	public static void GetHeroDescriptionSetLabel (UILabel label, HeroData.Hero hero)
	{
		// The hero's internal level picks the evolution column, and no substitution value is
		// passed.
		BonMonoSinglaton<Nut_StringLocalize>.instance.LocalizingText (label, GetHeroStringID(hero.level, hero.type), string.Empty, false);
	}
	

	public static string GetHeroStringID (int internalLevel, MainCharacterType type)
		{
		// type must cast to 0 to 3, the table's row range, or the array access throws
		// IndexOutOfRangeException.
		int i = GetEvolutionLevelIndex (internalLevel);
		return DescriptionArray [(int)type, i];
	}
	
	/// <summary>
	/// Maps an internal level to an evolution index: 29 and up gives 4, 19 to 28 gives 3, 11 to 18
	/// gives 2, 5 to 10 gives 1, and anything lower, negatives included, gives 0. For example,
	/// level 20 gives 3, so row 1 yields HeroMenu_Description_Second_HeroEvoFour.
	/// </summary>
	public static int GetEvolutionLevelIndex( int internalLevel  )
	{
		int maxValue = 0;
		if (internalLevel >= 29) 
		{
			maxValue = 4;
		}
		else if (internalLevel >= 19) 
		{
			maxValue = 3;
		}
		else if (internalLevel >= 11) 
		{
			maxValue = 2;
		}
		else if (internalLevel >= 5) 
		{
			maxValue = 1;
		}	
		
		return maxValue;
	}
	
}
