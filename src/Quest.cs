/*
 * Abstract base for quests that match an event's sender, action and receiver against stored
 * targets and then advance a progress object. Subclasses supply the matching, the completion test
 * and the saved-progress format; the base only holds the data and its getters.
 */
using UnityEngine;

public abstract class Quest
{
	/// <summary>
	/// Prerequisite compares these by their numeric order, so reordering them changes which
	/// conditions pass.
	/// </summary>
	public enum QuestState
	{
		NotTaken,
		Taken,
		Done
	}


	public enum QAction
	{
		None,
		Reach,
		Collect,
		Complete,
		Kill,
		Die,
		Evolve
	}
	
	public enum QRewardType
	{
		Gem,
		Coin,
		Feather,
	}
	
	/// <summary>
	/// A struct, so assigning it copies its fields, but progress is a reference that every copy
	/// shares.
	/// </summary>
	public struct QuestProperty
	{
		public int rewardAmount;
		public string ID;
		public QRewardType qRewardType;
		public IQuestProgress progress;
	}

	public QuestProperty property;
	
	public EntityType targetSender;
	public EntityType targetReceiver;
	public QAction targetAction;
	
	public abstract void Init(QuestProperty questProperty, EntityType  sender, QAction action, EntityType  receiver);
	
	public abstract bool UpdateProgress(EntityType sender, QAction action, EntityType receiver, IQuestAttribute attribute);
	
	public abstract bool UpdateProgress(EntityType sender, QAction action, EntityType receiver, IQuestAttribute attribute, out bool isComplete);
	
	public abstract void ForceClearQuest();
	public abstract string GetDefaultProgress();
	
	
	public abstract bool IsComplete();
	
	public IQuestProgress GetProgress()
	{
		return property.progress;
	}
	
	public QRewardType GetRewardType()
	{
		return property.qRewardType;
	}
	public string GetQuestID()
	{
		return property.ID;
	}
	
	public int GetRewardAmount()
	{
		return property.rewardAmount;
	}
	
}
