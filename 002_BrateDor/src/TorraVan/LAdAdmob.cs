/*
 * Keeps one shared AdMob interstitial, loads it and shows it, and reports each SDK event through
 * LCAds.LogSDKStatus. ShowOrLoadFullScreenAdmobAd shows an ad that is already loaded, or keeps it
 * if it is only preloading. Otherwise it destroys the old instance and builds a new one with fresh
 * handlers. The static handlers are reused across instances. A failed load hands control to
 * LAdInternal.PreCacheNextAdForLevelEnd. Closing an ad destroys it and clears the shared field, so
 * the next call begins a new load.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;


namespace TorraVan {
	public static class LAdAdmob {
		const string adSdkName = "AdMob";

		static string eventCategory { get { return "Ads"; } }

		public static InterstitialAd admobInterstitialAd;

		#region Admob FULL SCREEN ADS

		/// <summary>
		/// Does not retry AdMob itself; the shared precache routine picks what loads next.
		/// </summary>
		static EventHandler<AdFailedToLoadEventArgs> evtFailedToLoad = (object sender, AdFailedToLoadEventArgs e) => {
			LCAds.LogSDKStatus(adSdkName, LCAdStatus.LoadFailed);
			LAdInternal.PreCacheNextAdForLevelEnd();
		};
		static EventHandler<System.EventArgs> evtAdClosed = (object sender, System.EventArgs e) => {
			// Clearing the field makes ShowInterstitial report not available until another load
			// finishes.
			admobInterstitialAd.Destroy();
			admobInterstitialAd = null;
			LCAds.LogSDKStatus(adSdkName, LCAdStatus.Closed);
		};
		static EventHandler<System.EventArgs> evtAdClicked = (object sender, System.EventArgs e) => {
			LCAds.LogSDKStatus(adSdkName, LCAdStatus.Clicked);
		};
		static EventHandler<System.EventArgs> evtDidDisplay = (object sender, System.EventArgs e) => {
			LCAds.LogSDKStatus(adSdkName, LCAdStatus.Displaying);
		};
		static EventHandler<System.EventArgs> evtDidLoad = (object sender, System.EventArgs e) => {
			LCAds.LogSDKStatus(adSdkName, LCAdStatus.LoadDone);
		};

		public static void ShowOrLoadFullScreenAdmobAd(bool shouldShow) {
			string admobID = NovaAds.admobImageAdID;
			// A null ID, or one of four characters or fewer, makes the whole call a no-op.
			if (admobID != null && admobID.Length > 4) {
				string str = NovaAds.AdMobFinalID(admobID);
				if (shouldShow && admobInterstitialAd != null && admobInterstitialAd.IsLoaded()) {
					admobInterstitialAd.Show();
					return;
				} else if (!shouldShow && admobInterstitialAd != null && admobInterstitialAd.IsLoaded()) {
					LCLog.Debug("ShowOrLoadFullScreenAdmobAd(): Already Loaded");
					return;
				}
				if (admobInterstitialAd != null) {
					admobInterstitialAd.Destroy();
					admobInterstitialAd = null;
				}
				admobInterstitialAd = new InterstitialAd(str);
				// Create an empty ad request.
				AdRequest request = new AdRequest.Builder().Build();
				// Load the interstitial with the request.
				admobInterstitialAd.OnAdFailedToLoad += evtFailedToLoad;
				admobInterstitialAd.OnAdClosed += evtAdClosed;
				admobInterstitialAd.OnAdLeavingApplication += evtAdClicked;
				admobInterstitialAd.OnAdOpening += evtDidDisplay;
				// This handler is a new lambda per instance because it captures shouldShow. For
				// example, a call with true on a fresh instance shows the ad as soon as it loads.
				admobInterstitialAd.OnAdLoaded += (object sender, System.EventArgs e) => {
					if (shouldShow) {
						admobInterstitialAd.Show();
					}
					evtDidLoad(sender, e);
				};
				admobInterstitialAd.LoadAd(request);
				LCAds.LogSDKStatus(adSdkName, LCAdStatus.CatInterstitial);
			}
		}
		#endregion

		public static bool ShowInterstitial() {
			if (admobInterstitialAd != null && admobInterstitialAd.IsLoaded()) {
				LCAds.LogSDKStatus(adSdkName, LCAdStatus.DisInterstitial);
				// The ad is already loaded here, so this call takes the immediate Show branch.
				ShowOrLoadFullScreenAdmobAd(true);
				return true;
			} else {
				LCAds.LogSDKStatus(adSdkName, LCAdStatus.NAInterstitial);
				return false;
			}
		}
	}
}
