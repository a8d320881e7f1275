/*
 * Drives the level-end precache chain through shared static state: the ad config, the caller, and
 * a try counter that moves to the next slot (at1 to at4) on each call. The InMobi wrapper calls
 * back into PreCacheNextAdForLevelEnd when a load fails or it can't configure, which advances the
 * chain. Slots for Unity and AdColony move on at once by recursing. LCAds.InitiateAdConfig must
 * fill these fields before the first call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;


namespace TorraVan
{
	public static class LAdInternal
	{
		#region Constants
		const string category = "AdsIntnl";
		#endregion

        #region Vars
		public static AppPrefModel.AdsConfig curLevelAdsConfig;
		public static  MonoBehaviour sender;
		/// <summary>
		/// 0 means no slot tried yet; values 1 to 4 map to at1 to at4, and anything above 4 ends
		/// the chain.
		/// </summary>
		public static int curCacheTryIndex = 0;
		#endregion

        #region Methods
        public static void PreCacheNextAdForLevelEnd()
		{
			// The ad-free and null-sender exits return before the counter moves, so a later call
			// resumes at the same slot.
			if (InAppCons.IsAppAdFree())
			{
				LCLog.Debug("PreCacheNextAdForLevelEnd: Ad Free App(): Cancel cache");
				return;
			}
			if (sender == null)
			{
				return;
			}
			// The counter is raised before use. Example: at1 fails and its wrapper calls back, so
			// the counter goes from 1 to 2 and at2 is tried. A fifth call logs SDKNA and stops,
			// and each further call logs SDKNA again.
			curCacheTryIndex++;
			LCAdType curAd = curLevelAdsConfig.at1;
			if (curCacheTryIndex == 1)
			{
                LCMicroAnalytics.CustomFullEvent("Precache", new Dictionary<string, object>() { { "SDK", "1" } });
                LCAnalytics.Event(category, "Precache", "SDK1");
			}
			else if (curCacheTryIndex == 2)
			{
				curAd = curLevelAdsConfig.at2;
                LCMicroAnalytics.CustomFullEvent("Precache", new Dictionary<string, object>() { { "SDK", "2" } });
                LCAnalytics.Event(category, "Precache", "SDK2");
			}
			else if (curCacheTryIndex == 3)
			{
				curAd = curLevelAdsConfig.at3;
                LCMicroAnalytics.CustomFullEvent("Precache", new Dictionary<string, object>() { { "SDK", "3" } });
                LCAnalytics.Event(category, "Precache", "SDK3");
			}
			else if (curCacheTryIndex == 4)
			{
				curAd = curLevelAdsConfig.at4;
                LCMicroAnalytics.CustomFullEvent("Precache", new Dictionary<string, object>() { { "SDK", "4" } });
                LCAnalytics.Event(category, "Precache", "SDK4");
			}
			else
			{
                LCMicroAnalytics.CustomFullEvent("Precache", new Dictionary<string, object>() { { "SDK", "NA" } });
                LCAnalytics.Event(category, "Precache", "SDKNA");
				return;
			}
			if (curAd == LCAdType.ADMOB)
			{
				LCLog.Debug("PreCacheNextAdForLevelEnd: ADMOB");
				LAdAdmob.ShowOrLoadFullScreenAdmobAd(false);
			}
			else if (curAd == LCAdType.ChartBoost)
			{
				LCLog.Debug("PreCacheNextAdForLevelEnd: CHARTBOOST");
				LAdChartBoost.PreCacheChartBoostForLevelEnd();
			}
			else if (curAd == LCAdType.UNITY)
			{
				LCLog.Debug("PreCacheNextAdForLevelEnd: UNITY");
				// The load result is not awaited before recursing, so a Unity slot passes the
				// chain on within the same call.
				LAdUnity.InitializeAndShowUnityAds(false,LAdInternal.adID(LCAdType.UNITY));
				// Unity loads no level-end ad and reports no failure, so the next slot is tried.
				PreCacheNextAdForLevelEnd();
			}
			else if (curAd == LCAdType.Facebook)
			{
				LCLog.Debug("PreCacheNextAdForLevelEnd: Facebook");
				LAdFacebook.PreCacheFacebookInterstitial();
			}
			else if (curAd == LCAdType.InMobi)
			{
				LCLog.Debug("PreCacheNextAdForLevelEnd: InMobi");
				LAdInMobi.PreCacheInMobiForLevelEnd();
			}
			else if (curAd == LCAdType.AdColony)
			{
				LCLog.Debug("PreCacheNextAdForLevelEnd: AdColony");
				// AdColony has no level-end ad here either, so the next slot is tried.
				PreCacheNextAdForLevelEnd();
			}
			else
			{
				// A NONE or unmatched slot stops the chain without trying the later slots.
				LCLog.Debug("PreCacheNextAdForLevelEnd: NONE / Unknown");
			}
		}
        /// <summary>
        /// InMobi, NONE and any other unlisted type fall through to null.
        /// </summary>
        public static string adID(LCAdType aType)
        {
            switch (aType)
            {
                case LCAdType.ADMOB: return NovaAds.AdMobFinalID(NovaAds.admobImageAdID);
                case LCAdType.ChartBoost: return NovaAds.chartBoostAppID;
                case LCAdType.Facebook: return NovaAds.fbInterstitialID;
                case LCAdType.UNITY: return "video";
                case LCAdType.AdColony: return NovaAds.adColonyDefaultZone;            
            }
            return null;
        }

		#endregion
	}
}
