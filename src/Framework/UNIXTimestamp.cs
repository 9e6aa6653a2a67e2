using System;

/// <summary>
/// Conversions between DateTime and Unix seconds. A DateTime is read as UTC whatever its Kind, so
/// a date converted to a timestamp and back comes out unchanged (to the second).
/// </summary>
public static class UNIXTimestamp
{
	private static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public static int GetUNIXTimestampInt(DateTime date)
	{
		return (int)Math.Floor((double)(date.Ticks - EPOCH.Ticks) / TimeSpan.TicksPerSecond);
	}

	public static string GetUNIXTimestampString(DateTime date)
	{
		return GetUNIXTimestampInt(date).ToString();
	}

	public static DateTime ConvertTimestampToDateTime(int timestamp)
	{
		return EPOCH.AddSeconds(timestamp);
	}
}
