/// <summary>A value a quest event carries (a reached value, a stacked amount, a team).</summary>
public interface IQuestAttribute
{
	string GetAttributeString();
}

/// <summary>A quest's progress: shown in the quest slot and saved as a string under PREF_QUEST.</summary>
public interface IQuestProgress
{
	bool IsComplete();
	float GetProgressFloat();
	string GetProgressString();
	string GetSaveProgressString();
	void ApplyProgressString(string savedData);
	void ResetProgress();
}
