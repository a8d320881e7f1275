/*
 * Keeps one Audience Network interstitial and a loaded flag that gates showing it.
 * PreCacheFacebookInterstitial returns early if an ad is already loaded or no LAdInternal.sender
 * is set. Otherwise it disposes the previous ad, registers a new one with the sender's game
 * object, wires the callbacks to status logging and starts a load. The load callback sets the
 * flag, ShowInterstitial clears it after showing, and a failed load passes control to
 * LAdInternal.PreCacheNextAdForLevelEnd.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using AudienceNetwork;
namespace TorraVan {
	public static class LAdFacebook {
		const string adSdkName = "FaceB";
		public static AudienceNetwork.InterstitialAd fbInterstitialAd;
		/// <summary>
		/// Set only by the load callback and cleared only by ShowInterstitial, so a failed load
		/// leaves it false.
		/// </summary>
		public static bool fbInterstitialLoaded = false;

		static string eventCategory { get { return "Ads"; } }

		public static void PreCacheFacebookInterstitial() {
			if (fbInterstitialLoaded) {
				LCLog.Debug("PreCacheFacebookInterstitial(): Already Loaded");
				return;
			}

			if (LAdInternal.sender == null) {
				return;
			}

			// The ad before, shown or still loading, is released before a new one replaces it.
			if (fbInterstitialAd != null) {
				fbInterstitialAd.Dispose();
			}
			fbInterstitialAd = new AudienceNetwork.InterstitialAd(NovaAds.fbInterstitialID);
			// Registration needs the sender's game object, which is why a null sender stops the
			// precache above.
			fbInterstitialAd.Register(LAdInternal.sender.gameObject);

			fbInterstitialAd.InterstitialAdDidLoad = delegate () {
				LCAds.LogSDKStatus(adSdkName, LCAdStatus.LoadDone);
				fbInterstitialLoaded = true;
			};

			fbInterstitialAd.InterstitialAdDidFailWithError = delegate (string error) {
				LCAds.LogSDKStatus(adSdkName, LCAdStatus.LoadFailed, error);
				LAdInternal.PreCacheNextAdForLevelEnd();
			};

			fbInterstitialAd.InterstitialAdWillLogImpression = delegate () {
				LCAds.LogSDKStatus(adSdkName, LCAdStatus.Displayed);
			};

			fbInterstitialAd.InterstitialAdDidClick = delegate () {
				LCAds.LogSDKStatus(adSdkName, LCAdStatus.Clicked);
			};

			fbInterstitialAd.InterstitialAdDidClose = delegate () {
				LCAds.LogSDKStatus(adSdkName, LCAdStatus.Closed);
			};

			// Now we simply request interstitial to be loaded by calling:
			fbInterstitialAd.LoadAd();
			LCAds.LogSDKStatus(adSdkName, LCAdStatus.CatInterstitial);
		}

		public static bool ShowInterstitial() {
			if (fbInterstitialLoaded) {
				LCAds.LogSDKStatus(adSdkName, LCAdStatus.DisInterstitial);
				fbInterstitialAd.Show();
				// Clearing right after Show lets the next precache call build a new ad instead of
				// returning early.
				fbInterstitialLoaded = false;
				return true;
			} else {
				LCAds.LogSDKStatus(adSdkName, LCAdStatus.NAInterstitial);
				return false;
			}
		}

	}
}
