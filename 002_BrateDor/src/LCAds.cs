/*
 * Sets up level-end interstitial ads across several ad networks and shows the first one that is
 * ready. InitiateAdConfig stores the slot configuration and caller in LAdInternal's shared static
 * fields and starts that class's precache chain. ShowCachedAd later tries slots at1 to at4 in that
 * order and stops at the first network whose show call returns true, logging which slot served.
 * LogSDKStatus is the common logging point that the network wrappers call with their status.
 */
using UnityEngine;
using System.Collections.Generic;

public static class LCAds
{
	public const string eventCategory = "Ads";
	public static void ConfigureAdsSdks()
	{
		TorraVan.LAdChartBoost.ConfigureChartBoost();
		TorraVan.LAdAdColony.ConfigureAdsColony();
		TorraVan.LAdInMobi.ConfigureInMobi();
	}



	#region Level End Ad

	public static void InitiateAdConfig(MonoBehaviour sender, AppPrefModel.AdsConfig config)
	{
		// These fields must be set before the precache call: PreCacheNextAdForLevelEnd returns at
		// once when sender is null, and it raises curCacheTryIndex before reading it, so resetting
		// to 0 makes the first attempt use at1.
		TorraVan.LAdInternal.curLevelAdsConfig = config;
		TorraVan.LAdInternal.sender = sender;
		TorraVan.LAdInternal.curCacheTryIndex = 0;
		TorraVan.LAdInternal.PreCacheNextAdForLevelEnd();
	}

	public static void ShowCachedAd(MonoBehaviour sender, AppPrefModel.AdsConfig config)
	{
		if (InAppCons.IsAppAdFree())
		{
			LCLog.Debug("ShowCachedAd: Ad Free App(): Cancel Show");
			return;
		}		
		// The chain short-circuits at the first true result. Every ShowAd call logs Show/Start,
		// even when it fails. Example: at1 is ChartBoost with nothing cached and at2 is InMobi
		// with a ready ad, so two Start events are logged, then ShowCache SDK2.
		if (ShowAd(config.at1))
		{
			LCMicroAnalytics.CustomFullEvent("ShowCacheAd", new Dictionary<string, object>() { { "SDK", "1" } });
			LCAnalytics.Event(eventCategory, "ShowCache", "SDK1");
		}
		else if (ShowAd(config.at2))
		{
			LCMicroAnalytics.CustomFullEvent("ShowCacheAd", new Dictionary<string, object>() { { "SDK", "2" } });
			LCAnalytics.Event(eventCategory, "ShowCache", "SDK2");
		}
		else if (ShowAd(config.at3))
		{
			LCMicroAnalytics.CustomFullEvent("ShowCacheAd", new Dictionary<string, object>() { { "SDK", "3" } });
			LCAnalytics.Event(eventCategory, "ShowCache", "SDK3");
		}
		else if (ShowAd(config.at4))
		{
			LCMicroAnalytics.CustomFullEvent("ShowCacheAd", new Dictionary<string, object>() { { "SDK", "4" } });
			LCAnalytics.Event(eventCategory, "ShowCache", "SDK4");
		}
		else
		{
			LCMicroAnalytics.CustomFullEvent("ShowCacheAd", new Dictionary<string, object>() { { "SDK", "NA" } });
			LCAnalytics.Event(eventCategory, "ShowCache", "SDKNA");
		}
	}

	/// <summary>
	/// UNITY, AdColony and any unmatched type return false without calling a network, so those
	/// slots always fall through to the next one.
	/// </summary>
	static bool ShowAd(LCAdType adType)
	{
		LCAnalytics.Event(eventCategory, "Show", "Start");
		switch (adType)
		{
			case LCAdType.ADMOB:
				return TorraVan.LAdAdmob.ShowInterstitial();                
			case LCAdType.UNITY:
				return false;
			case LCAdType.ChartBoost:
				return TorraVan.LAdChartBoost.ShowInterstitial();
			case LCAdType.AdColony:
				return false;
			case LCAdType.Facebook:
				return TorraVan.LAdFacebook.ShowInterstitial();
			case LCAdType.InMobi:
				return TorraVan.LAdInMobi.ShowInterstitial();                
			default:
				return false;
		}
	}

	#endregion

	#region AdLogging
	public static void LogSDKStatus(string sdkName, LCAdStatus adStatus)
	{
		LogSDKStatus(sdkName, adStatus, null);
	}
	/// <summary>
	/// The msg key is added only for non-empty text. The AdBlocker value is always added, and the
	/// same dictionary goes to both analytics calls.
	/// </summary>
	public static void LogSDKStatus(string sdkName, LCAdStatus adStatus, string msg)
	{
		Dictionary<string, object> adDic = new Dictionary<string, object>()
		{
			{ "AdStatus", adStatus.ToString() },
		};
		if (!string.IsNullOrEmpty(msg))
		{
			adDic["msg"] = msg;
		}
		adDic["AdBlocker"] = LocoUtils.adStatus.ToString();
		LCMicroAnalytics.LogAdEvent(sdkName, adDic);
        LCAnalytics.Event("AdsSDK", sdkName, adStatus.ToString(), adDic);
	}
	#endregion
}
