/*
 * Holds one condition, made of an entity, an attribute name, a comparison and a value, and tests
 * live game data against it. CheckPrerequisite reads the current quest state, the player level or
 * the Rama hero level and passes it to Compare.
 */
using UnityEngine;

public class Prerequisite {
	public enum Comparison
	{
		None		= 0,

		Equal		= 1,
		NotEqual	= 2,
		Lower		= 3,
		LowerEqual	= 4,
		Greater		= 5,
		GreaterEqual= 6,
	}

	public int value;
	public EntityType entity;
	public Comparison comparison;
	public string attribute = string.Empty;

	public Prerequisite()
	{

	}
	
	/// <summary>
	/// The live value goes on the left: with Greater and value 5, an input of 6 passes and 5 fails.
	/// None, or any value not listed, returns false.
	/// </summary>
	public bool Compare(int comparisonValue)
	{
		bool returnValue = false;

		if (comparison.Equals(Comparison.Equal)) {
			returnValue = comparisonValue == value;

		}else if (comparison.Equals(Comparison.NotEqual))
		{
			returnValue = comparisonValue != value;
		}else if (comparison.Equals(Comparison.Greater))
		{
			returnValue = comparisonValue > value;
		}else if (comparison.Equals(Comparison.GreaterEqual))
		{
			returnValue = comparisonValue >= value;

		}else if (comparison.Equals(Comparison.Lower))
		{
			returnValue = comparisonValue < value;

		}else if (comparison.Equals(Comparison.LowerEqual))
		{
			returnValue = comparisonValue <= value;

		}


		return returnValue;
	}

	/// <summary>
	/// Tests the argument, not this instance. Unmatched entities, and Player or Rama with an
	/// attribute other than Level, return true.
	/// </summary>
	public bool CheckPrerequisite(Prerequisite prerequisite)
	{
		bool returnValue = true;


		if (prerequisite.entity.Equals(EntityType.QuestState))
		{
			QuestManager.SavedQuestData questData = QuestManager.instance.GetSavedQuestData(prerequisite.attribute);
			
			// States compare by their enum order: NotTaken 0, Taken 1, Done 2. A finished quest
			// counts as Done even though it is also begun, so Equal with value 2 passes only for
			// finished quests.
			Quest.QuestState questState = Quest.QuestState.NotTaken;
			
			if (questData.IsBegun()) questState = Quest.QuestState.Taken;
			if (questData.IsFinished()) questState = Quest.QuestState.Done;
			
			returnValue = prerequisite.Compare((int)questState);
		}
		else if (prerequisite.entity.Equals(EntityType.Player))
		{
			if (prerequisite.attribute.Equals(EntityType.Level.ToString()))
			{
				returnValue = prerequisite.Compare(BonSinglatonTemplate<PlayerData>.instance.playerXpData.GetLevel());
			}
		} 
		else if (prerequisite.entity.Equals(EntityType.Rama))
		{
			if (prerequisite.attribute.Equals(EntityType.Level.ToString()))
			{
				returnValue = prerequisite.Compare(HeroData.instance.heroDict[MainCharacterType.Rama].level);
			}
		}

		return returnValue;
	}
}
