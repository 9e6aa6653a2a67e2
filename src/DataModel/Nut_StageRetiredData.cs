
/// <summary>
/// Counts the runs lost in each zone, kept in GarnoviaPrefs.
/// </summary>
public class Nut_StageRetiredData : BonSinglatonTemplate<Nut_StageRetiredData>
{
	private const string PREF_RETIRED_PREFIX = "Nut_StageRetiredData_";

	private int GetRetiredFromStage(int zone)
	{
		return GarnoviaPrefs.GetInt(PREF_RETIRED_PREFIX + zone, 0);
	}

	public void IncreaseRetiredFromStage(int zone)
	{
		GarnoviaPrefs.SetInt(PREF_RETIRED_PREFIX + zone, GetRetiredFromStage(zone) + 1);
	}
}
