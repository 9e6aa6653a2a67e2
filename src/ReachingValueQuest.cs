/*
 * Tracks a value that must reach a target. Each matching event replaces the current progress with
 * the value it reports, and the quest is complete once current divided by target is at least 1.
 */
using UnityEngine;
using System.Globalization;

public class ReachingValueQuest : Quest {

	public override void Init (QuestProperty questProperty, EntityType  sender, QAction action, EntityType  receiver)
	{
		property = questProperty;
		targetSender = sender;
		targetAction = action;
		targetReceiver = receiver;
	}
	
	public override bool UpdateProgress (EntityType sender, Quest.QAction action, EntityType receiver, IQuestAttribute attribute)
	{
		if (targetSender.Equals(sender) && targetAction.Equals(action) && targetReceiver.Equals(receiver) ) {
			if ((attribute is ReachingValueAttribute))
			{
				if (property.progress is Progress) {
					// The value is overwritten, not added, so it can fall before the target is
					// reached; after completion, updates are ignored. With target 10, reports of
					// 4, 7 and 3 leave 3, and a report of 12 completes it.
					if (!IsComplete()) {
						((Progress)property.progress).currentProgress = ((ReachingValueAttribute)attribute).currentValue;
						return true;
					}
				}
			}

		}
		
		return false;
	}
	
	public override bool UpdateProgress (EntityType sender, Quest.QAction action, EntityType receiver, IQuestAttribute attribute, out bool isComplete)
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
		return 0.ToString();
	}
	
	public override bool IsComplete ()
	{
		// Progress of any other type counts as incomplete instead of throwing.
		Progress value = property.progress as Progress;
		
		if (value != null)
		{
			// E.g. 7 of 10 gives 0.7 and is incomplete, while 10 or more gives at least 1.
			return value.GetProgressFloat() >= 1f;
		}
		else
		{
			return false;
		}
	}
	
	public class ReachingValueAttribute : IQuestAttribute
	{		
		public int currentValue;
		
		public ReachingValueAttribute(int value)
		{
			this.currentValue = value;
		}
		
		public string GetAttributeString()
		{
			
			return "Value: " + currentValue;
		}
	}
	
	public class Progress : IQuestProgress
	{
		public int currentProgress;
		public int targetProgress;
		
		
		public Progress(int targetProgress)
		{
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
			// Written with the invariant culture so it parses back the same in any locale.
			return (currentProgress).ToString(CultureInfo.InvariantCulture);
		}
		
		public void ApplyProgressString(string savedData)
		{	
			int value = int.Parse(savedData);
			
			// Keeps the larger of the current and saved values: a current 5 with saved 3 stays 5.
			this.currentProgress = (currentProgress > value) ?  currentProgress : value;
		}
		
		public void ResetProgress()
		{
			this.currentProgress = 0;
		} 
	}

}
