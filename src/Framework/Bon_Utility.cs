using System.Globalization;

public static class Bon_Utility
{
	/// <summary>Number with thousands separators, e.g. 12500 gives "12,500".</summary>
	public static string GetCommaTextFromNumber(int number)
	{
		return number.ToString("#,0", CultureInfo.InvariantCulture);
	}
}
