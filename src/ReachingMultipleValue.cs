/*
 * Completes a quest once a matching event carries a data attribute equal to the target attribute
 * held in its Progress. Progress stores only a completion flag, which is what gets saved and
 * restored as text.
 */
using UnityEngine;

public class ReachingMultipleValue : Quest 
{
	
	public override void Init(Quest.QuestProperty questProperty, EntityType  sender, Quest.QAction action, EntityType  receiver)
	{
		property = questProperty;
		targetSender = sender;
		targetAction = action;
		targetReceiver = receiver;
	}
	
	public override bool UpdateProgress (EntityType sender, Quest.QAction action, EntityType receiver, IQuestAttribute attribute)
	{
		// All six conditions must hold, so once the quest is complete later events are rejected
		// and the flag stays true. A matching event with a different attribute still returns true
		// but leaves the quest incomplete.
		if (targetSender.Equals(sender) && 
		    ((targetAction.Equals(action)))  &&
		    ((targetReceiver.Equals(receiver)))  &&
		    (attribute is ReachingMultipleAttribute) &&
		    (property.progress is Progress) &&
		    (IsComplete() == false)
		    )
		{
		
			((Progress)property.progress).isComplete = ((Progress)property.progress).targetAttribute.dataAttribute.Equals(((ReachingMultipleAttribute)attribute).dataAttribute);
			
			return true;
		}
		
		return false;
	}
	
	public override bool UpdateProgress (EntityType sender, Quest.QAction action, EntityType receiver, IQuestAttribute attribute, out bool isComplete)
	{
		bool isUpdated = UpdateProgress(sender, action, receiver, attribute);
		isComplete = IsComplete();
		return isUpdated;
	}
	
	/// <summary>
	/// Casts without a type check, so the progress must be this class's Progress.
	/// </summary>
	public override void ForceClearQuest()
	{
		((Progress)property.progress).isComplete = true;
	}
	
	public override string GetDefaultProgress()
	{
		// "False" is the saved form of a fresh, incomplete quest.
		return false.ToString();
	}
	
	public override bool IsComplete()
	{
		return ((Progress)property.progress).isComplete;
	}
	
	
	public class ReachingMultipleAttribute : IQuestAttribute
	{		
		public QuestManager.QuestDataAttribute dataAttribute;
		
		public ReachingMultipleAttribute(QuestManager.QuestDataAttribute value)
		{
			this.dataAttribute = value;
		}
		
		public string GetAttributeString()
		{
			
			return "Attribute: " + dataAttribute.GetString();
		}
	}
	
	public class Progress : IQuestProgress
	{
		public const int CURRENT_PROGRESS = 0;
		public const int TARGET_PROGRESS = 1;
		
		
		public bool isComplete;
		public ReachingMultipleAttribute targetAttribute;
		
		public Progress(QuestManager.QuestDataAttribute attribute)
		{
			targetAttribute = new ReachingMultipleAttribute(attribute);
		}
		
		/// <summary>
		/// Accepts "True" or "False", and also an integer where any value above 0 counts as
		/// complete; any other text loads as incomplete.
		/// </summary>
		public Progress(string savedProgress, QuestManager.QuestDataAttribute attribute)
		{

			bool inputResult;
			int inputResult2;
			
			if (bool.TryParse(savedProgress, out inputResult))
			{
				this.isComplete = inputResult;
				
			}
			else if (int.TryParse(savedProgress, out inputResult2)) 
			{
				// forwarding old data
				this.isComplete = inputResult2 > 0;
			}
			else
			{
				this.isComplete = false;
			}
			
			
			targetAttribute = new ReachingMultipleAttribute(attribute);
		}
		
		public bool IsComplete()
		{
			return isComplete;
		}
		public float GetProgressFloat()
		{
			return 0f;
		}
		
		public string GetProgressString()
		{
			// Always reads "0/1", whatever the completion state.
			return CURRENT_PROGRESS + "/" + TARGET_PROGRESS;
		}
		
		public string GetSaveProgressString()
		{
			return isComplete.ToString();
		}
		
		public void ApplyProgressString(string savedData)
		{
			// Unlike the constructor, this throws on text that is not a bool.
			this.isComplete = bool.Parse(savedData);
		}
		
		public void ResetProgress()
		{
			this.isComplete = false;
		}
		
		/// <summary>
		/// True only when given a ReachingMultipleAttribute whose data attribute equals the
		/// target's; another Progress never compares equal.
		/// </summary>
		public override bool Equals (object obj)
		{
			bool returnData = false;
			
			if (obj is ReachingMultipleAttribute)
			{
				returnData = ((ReachingMultipleAttribute)obj).dataAttribute.Equals(targetAttribute.dataAttribute);
			}
			
			return returnData;
		}
	}

}
