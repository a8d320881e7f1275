using UnityEngine;
using System;
using System.Globalization;

public static class LCAdsPreferences
{	
	private static string _lastAdKey = "lastAdKey";
	public static bool ShouldShowAd()
	{ 
		// Always true, so no frequency limit applies to ads.
		return true;
	}

	/// <summary>
	/// Sets last ad date to the current date and time in UTC.
	/// </summary>
	public static void UpdateLastAdDateToCurrent()
	{
		// "U" is universal full date/time, written in the invariant culture so that it parses
		// back whatever the device's culture.
		PlayerPrefs.SetString(_lastAdKey, DateTime.UtcNow.ToString("U", CultureInfo.InvariantCulture));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Calculates the difference between now and when the last ad occurred.
	/// </summary>
	/// <returns></returns>
	public static TimeSpan timeSinceLastAd()
	{
		string now = DateTime.UtcNow.ToString("U", CultureInfo.InvariantCulture);
		string lastAdDate = PlayerPrefs.GetString(_lastAdKey, now);
		// The default is "now", so equality means no stored value, or one stored within the same
		// second.
		if (now == lastAdDate)
		{
			//If there wasn't a previous ad that has been fired then set it to now.
			UpdateLastAdDateToCurrent();
		}
		// After a first-time write, lastAdDate is still the "now" string, so the result is about
		// zero.
		DateTime then = LCStorage.ParseStoredDate(lastAdDate);
		TimeSpan diff = DateTime.UtcNow.Subtract(then);
		LCLog.Debug("Time Since last ad: " + diff.TotalSeconds);
		return diff;
	}
}
