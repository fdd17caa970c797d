/*
 * Serializable usage record of session count and rate-us and mail-us flags; its dates are
 * DateTime.Now.ToString() strings that the DateTime properties parse back with DateTime.Parse.
 */
using System;
using UnityEngine;

[System.Serializable()]
public class AnalyticsData
{
	public const string CREATED_AT = "CreatedAt";
	public const string TOTAL_PLAYS_KEY = "TotalPlays";
	public const string HAS_RATED_US_KEY = "HasRatedUs";
	public const string HAS_MAILED_US_KEY = "HasMailedUs";

	public int totalSessions = 0;
	public bool hasRatedUs = false;
	public bool hasMailedUs = false;
	public string createdAt = DateTime.Now.ToString();
	public string lastRateUsReminderDate = DateTime.Now.ToString();
	public int lastRateUsReminderTotalSessions = 0;

	public AnalyticsData()
	{
	}

	public bool IsFirstSession
	{
		get
		{
			return totalSessions <= 1;
		}
	}

	public DateTime CreatedAt
	{
		get
		{
			return DateTime.Parse(createdAt);
		}
	}

	public bool IsRateUsPlay
	{
		get
		{
			// Due only while not rated and the count is a multiple of three: 3 and 6 qualify, 4
			// does not, and 0 also does since 0 % 3 is 0.
			return !hasRatedUs && totalSessions % 3 == 0;
		}
	}

	public DateTime LastRateUsReminderDate
	{
		get
		{
			return DateTime.Parse(lastRateUsReminderDate);
		}
	}
}
