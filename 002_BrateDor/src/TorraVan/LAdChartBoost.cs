/*
 * Wraps Chartboost interstitials at one fixed location, cbDefLoc. ConfigureChartBoost sets the app
 * ID and signature and subscribes the static delegates. It is guarded by isChartBoostConfigured,
 * so repeat calls add no duplicate handlers. PreCacheChartBoostForLevelEnd requests a cache only
 * when nothing is cached. ShowInterstitial shows the cached ad or returns false.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using ChartboostSDK;

namespace TorraVan {
	public class LAdChartBoost {
		public static bool isChartBoostConfigured = false;
		/// <summary>
		/// Every cache, check and show call in this class uses this location, so changing it moves
		/// all of them together.
		/// </summary>
		public static CBLocation cbDefLoc = CBLocation.LevelComplete;
		const string adSdkName = "ChartB";


        static string eventCategory { get { return "Ads"; } }

        public static void ConfigureChartBoost() {
			if (!isChartBoostConfigured) {
				CBSettings.setAppId(NovaAds.chartBoostAppID, NovaAds.chartBoostAppSignature);
				isChartBoostConfigured = true;

				Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
				Chartboost.didDismissInterstitial += didDismissInterstitial;
				Chartboost.didCloseInterstitial += didCloseInterstitial;
				Chartboost.didClickInterstitial += didClickInterstitial;
				Chartboost.didCacheInterstitial += didCacheInterstitial;
			}
		}

		public static void PreCacheChartBoostForLevelEnd() {
			if (!Chartboost.hasInterstitial(cbDefLoc)) {
				LCAds.LogSDKStatus(adSdkName, LCAdStatus.CatInterstitial);
				Chartboost.cacheInterstitial(cbDefLoc);
			} else {
				LCLog.Debug("PreCacheChartBoostForLevelEnd(): Already Loaded");
			}
		}

		public static bool ShowInterstitial() {
			LCLog.Debug("ShowChartBoostAd()");
			// When nothing is cached this returns false without requesting a cache; caching is
			// left to PreCacheChartBoostForLevelEnd.
			if (Chartboost.hasInterstitial(cbDefLoc)) {
				LCAds.LogSDKStatus(adSdkName, LCAdStatus.DisInterstitial);
				Chartboost.showInterstitial(cbDefLoc);
				return true;
			} else {
				LCAds.LogSDKStatus(adSdkName, LCAdStatus.NAInterstitial);
				return false;
			}
		}

		//Chartboost Delegate
		static void didFailToLoadInterstitial(CBLocation location, CBImpressionError error) {
			LCAds.LogSDKStatus(adSdkName, LCAdStatus.LoadFailed);
			// A failed cache hands off to the shared precache routine instead of retrying
			// Chartboost here.
			LAdInternal.PreCacheNextAdForLevelEnd();
		}

		static void didDismissInterstitial(CBLocation location) {
			// Dismiss and close are separate SDK callbacks and are logged under different
			// statuses.
			LCAds.LogSDKStatus(adSdkName, LCAdStatus.Dismiss);
		}

		static void didCloseInterstitial(CBLocation location) {
			LCAds.LogSDKStatus(adSdkName, LCAdStatus.Closed);
		}

		static void didClickInterstitial(CBLocation location) {
			LCAds.LogSDKStatus(adSdkName, LCAdStatus.Clicked);
		}

		static void didCacheInterstitial(CBLocation location) {
			LCAds.LogSDKStatus(adSdkName, LCAdStatus.LoadDone);
		}
	}
}
