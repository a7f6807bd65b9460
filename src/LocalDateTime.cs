/*
 * Turns a Unix timestamp in seconds into a stored UTC DateTime. It formats that value in the
 * device's local time zone or in UTC, by default as month/day/year hour:minute.
 */
using System;

public class LocalDateTime
{
	private readonly DateTime UnixEpoc = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	private DateTime utc;

	public LocalDateTime(long timestamp)
	{
		this.utc = this.UnixEpoc.AddSeconds(timestamp);
	}

	private DateTime localDateTime
    {
		get
		{
			return utc.ToLocalTime();
		}
	}

	public override string ToString()
	{
		return localDateTime.ToString("MM/dd/yyyy HH:mm");
	}

	public string ToStringSpecifyFormat(string format = "MM/dd/yyyy HH:mm")
	{
		return localDateTime.ToString(format);
	}

	public string ToStringUTC()
	{
		return utc.ToString("MM/dd/yyyy HH:mm");
	}

}
