using System;

public static class DateTimeUTCExtensions
{
	private static readonly DateTime M_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>Seconds since 1970 (UTC) of a time, local times being converted first.</summary>
	public static long GetUTCTimestampS(this DateTime time)
	{
		return (long)(time.ToUniversalTime() - M_EPOCH).TotalSeconds;
	}
}
