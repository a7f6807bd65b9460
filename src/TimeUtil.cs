/*
 * Converts between Unix seconds and DateTimeOffset, and counts days on a clock shifted five hours
 * behind UTC.
 */
using System;


public class TimeUtil
{

	private static readonly DateTimeOffset UnixEpoch = new DateTimeOffset(1970, 1, 1, 0, 0, 0, TimeSpan.Zero);
	public static readonly int DAY_SECS = 86400;
	public static readonly int MINUTE_SECS = 60;
	public static readonly TimeSpan AOE_TIME_OFFSET = new TimeSpan (-5, 0, 0);

	public static long UTUtcNow {
		get {
			return ToUnixTimeStamp (DateTime.UtcNow);
		}
	}
	
	public static Int64 ToUnixTimeStamp( DateTimeOffset targetTime )
	{
		targetTime = targetTime.ToUniversalTime(); 
		// Fractional seconds are truncated toward zero.
		return (long)( targetTime - UnixEpoch ).TotalSeconds;
	}

	public static DateTimeOffset ToDateTimeOffset(Int64 unixTimeStamp) {
		return UnixEpoch.AddSeconds( (double)unixTimeStamp );
	}

	public static int TotalDaysInAoeTime (Int64 unixTimeStamp) {
		TimeSpan basedTime = ToDateTimeOffset(unixTimeStamp).ToUniversalTime() - UnixEpoch;
		// A timestamp of 90,000 s, 25 h after the epoch, becomes 20 h and counts as day 0, so days
		// roll over at 05:00 UTC.
		TimeSpan overrideTime = basedTime + AOE_TIME_OFFSET;
		return overrideTime.Days;
	}

	public static int HoursToSeconds (int hours) {
		return hours * 60 * 60;
	}
}
