/*
 * Turns a count of seconds into localized display text. Each public method wraps the seconds in a
 * TimeSpan, and its private overload picks the largest unit that fits: under a minute, under an
 * hour, under a day, or more. It then fills a format string looked up by key. The relative formats
 * show one unit, the build and condition formats show up to two, and BattleLog uses a fixed
 * minutes:seconds pattern.
 */
using System;
using UnityEngine;

public static class TimeFormat
{

	public static String BeforeTime(long sec)
	{
		// Negative counts fall into the under-a-minute branch and give a negative seconds value.
		var ts = TimeSpan.FromSeconds(sec);
		return BeforeTime (ts);
	}

	private static String BeforeTime (TimeSpan ts)
	{
		string format;
		int time;
		if (ts < new TimeSpan (0, 1, 0)) {	// 1分未満
			// Each branch shows only one component and drops the smaller ones, so 90 s goes to the
			// next branch and shows 1 minute, and 3,700 s shows 1 hour.
			time = ts.Seconds;
			format = DMUtility.GetDicMappedString("TIME_RELATIVE_DISPLAY_BEFORE_S");
		} else if (ts < new TimeSpan (1, 0, 0)) {	// 1時間未満
			time = ts.Minutes;
			format = DMUtility.GetDicMappedString("TIME_RELATIVE_DISPLAY_BEFORE_M");
		} else if (ts < new TimeSpan (1, 0, 0, 0)) {	// 1日未満
			time = ts.Hours;
			format = DMUtility.GetDicMappedString("TIME_RELATIVE_DISPLAY_BEFORE_H");
		} else {	// 1日以上
			// Whole days come from TotalDays truncated, so 200,000 s gives 2.
			time = (int)ts.TotalDays;
			format = DMUtility.GetDicMappedString("TIME_RELATIVE_DISPLAY_BEFORE_D");
			// From 99 days up, a fixed text replaces the count.
			if (time >= 99) {
				return DMUtility.GetDicMappedString ("TIME_RELATIVE_DISPLAY_99D_AGO");
			}
		}
		// The format receives a single argument, the chosen count.
		return string.Format (format, time);
	}


	public static String AfterTime(long sec)
	{
		var ts = TimeSpan.FromSeconds(sec);
		return AfterTime (ts);
	}

	private static String AfterTime (TimeSpan ts)
	{
		string format;
		int time;
		if (ts < new TimeSpan (0, 1, 0)) {	// 1分未満
			time = ts.Seconds;
			format = DMUtility.GetDicMappedString("TIME_RELATIVE_DISPLAY_AFTER_S");
		} else if (ts < new TimeSpan (1, 0, 0)) {	// 1時間未満
			time = ts.Minutes;
			format = DMUtility.GetDicMappedString("TIME_RELATIVE_DISPLAY_AFTER_M");
		} else if (ts < new TimeSpan (1, 0, 0, 0)) {	// 1日未満
			time = ts.Hours;
			format = DMUtility.GetDicMappedString("TIME_RELATIVE_DISPLAY_AFTER_H");
		} else {	// 1日以上
			time = (int)ts.TotalDays;
			format = DMUtility.GetDicMappedString("TIME_RELATIVE_DISPLAY_AFTER_D");
			if (time >= 99) {
				return DMUtility.GetDicMappedString ("TIME_RELATIVE_DISPLAY_99D_LATER");
			}
		}
		return string.Format (format, time);
	}


	public static String RemainTime(long sec)
	{
		var ts = TimeSpan.FromSeconds(sec);
		return RemainTime (ts);
	}

	private static String RemainTime (TimeSpan ts)
	{
		string format;
		int time;
		if (ts < new TimeSpan (0, 1, 0)) {	// 1分未満
			time = ts.Seconds;
			format = DMUtility.GetDicMappedString("TIME_RELATIVE_DISPLAY_REMAINING_S");
		} else if (ts < new TimeSpan (1, 0, 0)) {	// 1時間未満
			time = ts.Minutes;
			format = DMUtility.GetDicMappedString("TIME_RELATIVE_DISPLAY_REMAINING_M");
		} else if (ts < new TimeSpan (1, 0, 0, 0)) {	// 1日未満
			time = ts.Hours;
			format = DMUtility.GetDicMappedString("TIME_RELATIVE_DISPLAY_REMAINING_H");
		} else {	// 1日以上
			time = (int)ts.TotalDays;
			// Remaining time is capped at 99 but keeps the day format, unlike the before and after
			// texts.
			time = Mathf.Min (time, 99);
			format = DMUtility.GetDicMappedString("TIME_RELATIVE_DISPLAY_REMAINING_D");
		}
		return string.Format (format, time);
	}

	public static String BuildingTime(long sec)
	{
		var ts = TimeSpan.FromSeconds(sec);
		return BuildingTime (ts);
	}

	private static String BuildingTime( TimeSpan ts )
	{
		string format;
		if( ts < new TimeSpan (0, 1, 0) ) {	// 1分未満
			format = DMUtility.GetDicMappedString("TIME_PRODUCE_DISPLAY_S");
			return string.Format(format, ts.Seconds);
		} else if( ts < new TimeSpan (1, 0, 0) ) {	// 1時間未満
			format = DMUtility.GetDicMappedString("TIME_PRODUCE_DISPLAY_M_S");
			return string.Format(format, ts.Minutes, ts.Seconds);
		} else if( ts < new TimeSpan (1, 0, 0, 0) ) {	// 1日未満
			format = DMUtility.GetDicMappedString("TIME_PRODUCE_DISPLAY_H_M");
			// 3,725 s gives hours 1 and minutes 2; the 5 seconds are dropped.
			return string.Format(format, ts.Hours, ts.Minutes);
		}
		// 1日以上
		format = DMUtility.GetDicMappedString("TIME_PRODUCE_DISPLAY_D_H");
		// Days and leftover hours, so 90,000 s gives 1 and 1.
		return string.Format(format, ts.Days, ts.Hours);
	}

	public static String BattleLog(long sec)
	{
		var ts = TimeSpan.FromSeconds(sec);
		return BattleLog (ts);
	}
	//	冒険結果
	private static String BattleLog( TimeSpan ts )
	{
		// Hours are not shown, so 3,725 s gives "02:05".
		return string.Format("{0:00}:{1:00}", ts.Minutes, ts.Seconds);
	}

	public static String ConditionTime(long sec) {
		var ts = TimeSpan.FromSeconds(sec);
		return ConditionTime (ts);
	}

	// 条件を解放するまでの時間
	private static String ConditionTime( TimeSpan ts )
	{
		string format;
		if (ts < new TimeSpan (0, 1, 0)) {	// 1分未満
			format = DMUtility.GetDicMappedString("TIME_RELATIVE_DISPLAY_CONDITION_S");
			return string.Format (format, ts.Seconds);
		} else if (ts < new TimeSpan (1, 0, 0)) {	// 1時間未満
			format = DMUtility.GetDicMappedString("TIME_RELATIVE_DISPLAY_CONDITION_M");
			return string.Format (format, ts.Minutes);
		} else if (ts < new TimeSpan (1, 0, 0, 0)) {	// 1日未満
			// A zero minute part picks the hours-only text, so 7,200 s gives 2, while 7,260 s
			// gives 2 and 1.
			if (ts.Minutes == 0) {
				format = DMUtility.GetDicMappedString("TIME_RELATIVE_DISPLAY_CONDITION_H");
				return string.Format (format, ts.Hours);
			}
			format = DMUtility.GetDicMappedString("TIME_RELATIVE_DISPLAY_CONDITION_H_M");
			return string.Format (format, ts.Hours, ts.Minutes);
		}
		// 1日以上
		if (ts.Hours == 0) {
			format = DMUtility.GetDicMappedString("TIME_RELATIVE_DISPLAY_CONDITION_D");
			return string.Format (format, ts.Days);
		}
		// A nonzero hour part, as in 97,200 s, shows days 1 and hours 3; whole days use the
		// days-only text above.
		format = DMUtility.GetDicMappedString("TIME_RELATIVE_DISPLAY_CONDITION_D_H");
		return string.Format (format, ts.Days, ts.Hours);
	}
}
