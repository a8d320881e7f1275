using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The app prefs: a JSON document that CardApp.DownloadAppPrefs fetches from url and hands to
/// ProcessAppPrefs. Until a document is processed, curPrefs holds the defaults below.
/// </summary>
public static class AppPrefModel
{
	/// <summary>
	/// The setting CARDGAME_APP_PREFS_URL, else the document shipped in 002_BrateDor/AppPrefs.
	/// </summary>
	public static string url = Environment.GetEnvironmentVariable("CARDGAME_APP_PREFS_URL") ?? ShippedPrefsUrl();

	public static Root curPrefs = new Root();

	[Serializable]
	public class VersionInfo
	{
		// Text of the changes, shown by AlertUpdate.
		public string at = "";
		// The latest version available; an older app asks to update.
		public string av = Application.version;
	}

	/// <summary>
	/// The level-end interstitial networks, tried in order at1 to at4.
	/// </summary>
	[Serializable]
	public class AdsConfig
	{
		public LCAdType at1;
		public LCAdType at2;
		public LCAdType at3;
		public LCAdType at4;
	}

	[Serializable]
	public class Root
	{
		public VersionInfo version = new VersionInfo();
		// Rewarded video network; NONE lets LCRewardVideos pick one.
		public LCAdType rwrdtype = LCAdType.NONE;
		// Show the banner.
		public bool shbanr = true;
		// Hours that a rewarded video unlocks an item for.
		public int durfree = 24;
		// Ads config of round 1, 2, ...; later rounds use the last one.
		public AdsConfig[] rndads = {
			new AdsConfig { at1 = LCAdType.ADMOB, at2 = LCAdType.ChartBoost, at3 = LCAdType.Facebook, at4 = LCAdType.InMobi }
		};
	}

	/// <summary>
	/// A bad document returns false and keeps the current prefs.
	/// </summary>
	public static bool ProcessAppPrefs(string json)
	{
		try
		{
			Root newPrefs = JsonUtility.FromJson<Root>(json);
			if (newPrefs == null)
			{
				return false;
			}
			curPrefs = newPrefs;
			return true;
		}
		catch (Exception ex)
		{
			LCAnalytics.Exception(ex, "AppPrefs");
			return false;
		}
	}

	/// <summary>
	/// Null when there are no ads configs.
	/// </summary>
	public static AdsConfig ConfigForRound(int round)
	{
		AdsConfig[] configs = curPrefs.rndads;
		if (configs == null || configs.Length == 0)
		{
			return null;
		}
		return configs[Math.Min(Math.Max(round - 1, 0), configs.Length - 1)];
	}

	/// <summary>
	/// Walks up from the program's folder, then from the current folder, to the one holding
	/// 002_BrateDor/AppPrefs/appprefs.json.
	/// </summary>
	static string ShippedPrefsUrl()
	{
		foreach (string start in new string[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
		{
			for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
			{
				string path = Path.Combine(dir.FullName, "002_BrateDor", "AppPrefs", "appprefs.json");
				if (File.Exists(path))
				{
					return new Uri(path).AbsoluteUri;
				}
			}
		}
		return null;
	}
}
