/*
 * Adds the values of matching events to a running total and completes once the total reaches the
 * target. The total is saved and restored as plain integer text.
 */
using UnityEngine;

public class StackUpValueQuest : Quest {

	public override void Init (QuestProperty questProperty, EntityType  sender, QAction action, EntityType  receiver)
	{
		property = questProperty;
		targetSender = sender;
		targetAction = action;
		targetReceiver = receiver;
	}

	public override bool UpdateProgress (EntityType sender, QAction action, EntityType receiver, IQuestAttribute attribute)
	{
		if (targetSender.Equals(sender) && 
		    targetAction.Equals(action) && 
		    targetReceiver.Equals(receiver) &&
		    (attribute is StackUpAttribute)
		    )
		{
			if (property.progress is Progress)
			{
				if (!IsComplete())
				{
					((Progress)property.progress).currentProgress += ((StackUpAttribute)attribute).additiveValue;
					return true;
				}
			}
		}

		return false;
	}
	
	public override bool UpdateProgress (EntityType sender, QAction action, EntityType receiver, IQuestAttribute attribute, out bool isComplete)
	{
		bool isUpdated = UpdateProgress(sender, action, receiver, attribute);
		isComplete = IsComplete();
		return isUpdated;
	}
    
	public override void ForceClearQuest ()
	{
		((Progress)property.progress).currentProgress = ((Progress)property.progress).targetProgress;
	}
	
	public override string GetDefaultProgress ()
	{
		// Saved text for a fresh quest, read back as 0 by the Progress string constructor.
		return "0";
	}
	
	public override bool IsComplete ()
	{
		// Casts without a type check, unlike UpdateProgress, so the progress must be this class's
		// Progress.
		return ((Progress)property.progress).GetProgressFloat()>= 1f;
	}
	
	public class StackUpAttribute : IQuestAttribute
	{		
		public int additiveValue;
		
		public StackUpAttribute(int value)
		{
			this.additiveValue = value;
		}
		
		public string GetAttributeString()
		{
			
			return "Value: " + additiveValue;
		}
	}
	
	public class Progress : IQuestProgress
	{
		public int currentProgress;
		public int targetProgress;
		
		
		public Progress(int targetProgress)
		{
			currentProgress = 0;
			this.targetProgress = targetProgress;
		}
		
		public Progress(string savedProgress, int targetProgress)
		{
			// Throws if the saved text is not an integer.
			this.currentProgress = int.Parse(savedProgress);
			this.targetProgress = targetProgress;
		}
		
		
		public bool IsComplete()
		{
			return this.currentProgress >= targetProgress;
		}
		public float GetProgressFloat()
		{
			return (float)currentProgress / targetProgress;
		}
		
		public string GetProgressString()
		{
			return  currentProgress + "/" + targetProgress;
		}
		
		public string GetSaveProgressString()
		{
			return (currentProgress).ToString();
		}
		
		public void ApplyProgressString(string savedData)
		{	
			// Overwrites the total with the saved value even when it is lower, whereas
			// ReachingValueQuest keeps the larger one.
			this.currentProgress = int.Parse(savedData);
		}
		
		public void ResetProgress()
		{
			this.currentProgress = 0;
		} 
	}
}
