#if UNITY_IOS || UNITY_ANDROID

using UnityEngine;
using System;
using InMobiAds.Api;


namespace TorraVan
{
	public class LAdInMobi
	{
		#region Constants
		const string adSdkName = "InMob";
		const string eventCategory = "Ads";

		#endregion

		#region Start up
		public static bool isInMobiConfigured = false;
		static InMobiPlugin inmobiPlugin;

		public static void ConfigureInMobi()
		{
			try {
				if(!isInMobiConfigured && !Application.isEditor)
				{
					inmobiPlugin = new InMobiPlugin(NovaAds.inMobiAccountID);
					isInMobiConfigured = true;
				}
			} catch (Exception e) {
				LCAnalytics.Exception (e,adSdkName,"Config");
			}
		}
		#endregion
					
		#region Interstitial Ad
		static InterstitialAd interstitialAd;
		public static void PreCacheInMobiForLevelEnd()
		{
			ConfigureInMobi ();
			try {
				if (isInMobiConfigured && (interstitialAd == null || !interstitialAd.isReady ())) {
					LCAds.LogSDKStatus(adSdkName,LCAdStatus.CatInterstitial);
					interstitialAd = new InterstitialAd (NovaAds.inMobiImagePlacementID);
					//Add Ad event handlers
					interstitialAd.OnAdLoadSucceeded += HandleOnAdLoadSucceeded;
					interstitialAd.OnAdLoadFailed += HandleAdLoadFailed;
					interstitialAd.OnAdDisplayed += HandleAdDisplayed;
					interstitialAd.OnAdDismissed += HandleAdDismissed;
					interstitialAd.OnAdInteraction += HandleAdInteraction;
					interstitialAd.OnUserLeftApplication += HandleUserLeftApplication;
					interstitialAd.OnAdReceived += HandleAdReceived;
					interstitialAd.OnAdDisplayFailed += HandleAdDisplayFailed;
					interstitialAd.OnAdWillDisplay += HandleAdWillDisplay;
					interstitialAd.LoadAd ();
				} else if (isInMobiConfigured) {
					LCLog.Debug ("PreCacheInMobiForLevelEnd(): Already Loaded");
				} else {
					LAdInternal.PreCacheNextAdForLevelEnd();
				}
			} catch (Exception e) {
				LCAnalytics.Exception (e,adSdkName,"Config");
				LAdInternal.PreCacheNextAdForLevelEnd();
			}
		}


		public static bool ShowInterstitial ()
		{
			LCLog.Debug ("ShowInMobiAd()");
			if (interstitialAd != null && interstitialAd.isReady ()) {
				interstitialAd.Show ();
				LCAds.LogSDKStatus(adSdkName,LCAdStatus.DisInterstitial);
				return true;
			} else {
                LCAds.LogSDKStatus(adSdkName,LCAdStatus.NAInterstitial);
				return false;
			}
		}
		#endregion

		#region ad event Handlers


		static void HandleOnAdLoadSucceeded (object sender, System.EventArgs args)
		{
			LCLog.Debug ("InMobi: HandleOnAdLoadSucceded event received");
			LCAds.LogSDKStatus(adSdkName,LCAdStatus.LoadDone);
		}

		static void HandleAdLoadFailed (object sender, AdLoadFailedEventArgs args)
		{
			LCLog.Debug ("InMobi: HandleAdLoadFailed event received with message: " + args.Error);
            LCAds.LogSDKStatus(adSdkName, LCAdStatus.LoadFailed);
            interstitialAd = null;
            LAdInternal.PreCacheNextAdForLevelEnd();
        }

        static void HandleAdDisplayed (object sender, System.EventArgs args)
		{
			LCLog.Debug ("InMobi: HandleAdDisplayed event received");
		}

		static void HandleAdDismissed (object sender, System.EventArgs args)
		{
			LCAds.LogSDKStatus(adSdkName,LCAdStatus.Dismiss);
			LCLog.Debug ("InMobi: HandleAdDismissed event received");
			interstitialAd = null;
		}

		static void HandleAdInteraction (object sender, AdInteractionEventArgs args)
		{
			LCLog.Debug ("InMobi: HandleAdDismissed event received " + args.Message);
		}

		static void HandleUserLeftApplication (object sender, EventArgs args)
		{
			LCAds.LogSDKStatus(adSdkName,LCAdStatus.Clicked);
			LCLog.Debug ("InMobi: HandleUserLeftApplication event received");
			interstitialAd = null;
		}

		static void HandleAdReceived (object sender, System.EventArgs args)
		{
			LCLog.Debug ("InMobi: HandleAdReceived event received");
		}

		static void HandleAdWillDisplay (object sender, EventArgs args)
		{
			LCLog.Debug ("InMobi: HandleAdWillDisplay event received with message: ");
		}

		static void HandleAdDisplayFailed (object sender, EventArgs args)
		{
			LCLog.Debug ("InMobi: HandleAdDisplayFailed event received");
		}
		static void HandleRewardActionCompleted(object sender,AdRewardActionCompletedEventArgs args){
			LCLog.Debug("InMobi: HandleRewardActionCompleted event received for "+args.Rewards);
		}


		#endregion
	}
}
#endif
