// Stand-in for the Chartboost SDK for Unity (ChartboostSDK): caching succeeds at the next frame
// (fails when CARDGAME_AD_FAIL lists "chartboost" or Chartboost.StandInFail is set); showing prints
// which ad was shown, then the ad closes; a rewarded video completes only after it was shown. The
// project's own ChartboostSDK/API_ChartBoost.cs declares the rest of this namespace.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation LevelComplete = new CBLocation("Level Complete");
        public static readonly CBLocation IAPStore = new CBLocation("IAP Store");

        readonly string name;

        CBLocation(string name) { this.name = name; }

        public override string ToString() { return name; }
    }

    public enum CBImpressionError { NoAdFound }

    public static class CBSettings
    {
        public static void setAppId(string appId, string appSignature) { }
    }

    /// <summary>The SDK's component; its calls and events are static.</summary>
    public class Chartboost : MonoBehaviour
    {
        /// <summary>When set, every Chartboost cache fails.</summary>
        public static bool StandInFail = (Environment.GetEnvironmentVariable("CARDGAME_AD_FAIL") ?? "").Split(',').Contains("chartboost");

        static readonly HashSet<CBLocation> interstitials = new HashSet<CBLocation>(), videos = new HashSet<CBLocation>();

        public static event Action<CBLocation> didCacheInterstitial, didClickInterstitial, didCloseInterstitial, didDismissInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        public static bool hasInterstitial(CBLocation location) { return interstitials.Contains(location); }

        public static void cacheInterstitial(CBLocation location)
        {
            StandInEngine.NextFrame(() =>
            {
                if (StandInFail)
                {
                    didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
                    return;
                }
                interstitials.Add(location);
                didCacheInterstitial?.Invoke(location);
            });
        }

        public static void showInterstitial(CBLocation location)
        {
            if (!interstitials.Remove(location)) return;
            Console.WriteLine("Ad: chartboost shows interstitial " + location);
            StandInEngine.NextFrame(() =>
            {
                didDismissInterstitial?.Invoke(location);
                didCloseInterstitial?.Invoke(location);
            });
        }

        public static bool hasRewardedVideo(CBLocation location) { return videos.Contains(location); }

        public static void cacheRewardedVideo(CBLocation location)
        {
            StandInEngine.NextFrame(() =>
            {
                if (!StandInFail)
                    videos.Add(location);
            });
        }

        public static void showRewardedVideo(CBLocation location)
        {
            if (!videos.Remove(location)) return;
            Console.WriteLine("Ad: chartboost shows rewarded video " + location);
            StandInEngine.NextFrame(() => didCompleteRewardedVideo?.Invoke(location, 1));
        }
    }
}
