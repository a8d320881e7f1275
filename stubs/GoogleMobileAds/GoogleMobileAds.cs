// Stand-in for the Google Mobile Ads (AdMob) SDK for Unity (GoogleMobileAds.Api): loads succeed at
// the next frame (fail when CARDGAME_AD_FAIL lists "admob" or AdRequest.StandInFail is set);
// showing prints which ad was shown, then the ad closes. The rest of this namespace is declared by
// the project's own GoogleMobileAds/Api/API_AdMob.cs.
using System;
using System.Linq;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        /// <summary>When set, every AdMob load fails.</summary>
        public static bool StandInFail = (Environment.GetEnvironmentVariable("CARDGAME_AD_FAIL") ?? "").Split(',').Contains("admob");

        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }

        /// <summary>Answers a load at the next frame with loaded, or failed.</summary>
        internal static void Load(object ad, Action loaded, EventHandler<AdFailedToLoadEventArgs> failed)
        {
            StandInEngine.NextFrame(() =>
            {
                if (StandInFail)
                    failed?.Invoke(ad, new AdFailedToLoadEventArgs());
                else
                    loaded();
            });
        }
    }

    /// <summary>
    /// Carries no Message, unlike the plugin's failure arguments.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }

    /// <summary>
    /// Empty here, so handlers get no reward type or amount, which the plugin's Reward carries.
    /// </summary>
    public class Reward : EventArgs { }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded, destroyed;

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            AdRequest.Load(this, () =>
            {
                if (destroyed) return;
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }, (s, e) => { if (!destroyed) OnAdFailedToLoad?.Invoke(s, e); });
        }

        public bool IsLoaded() { return loaded && !destroyed; }

        public void Show()
        {
            if (!IsLoaded()) return;
            loaded = false;
            Console.WriteLine("Ad: admob shows interstitial " + adUnitId);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            StandInEngine.NextFrame(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }

        public void Destroy() { destroyed = true; }
    }

    public class BannerView
    {
        readonly string adUnitId;
        bool destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Size and position are ignored: nothing is placed on screen, and a load only prints the
        /// banner.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            AdRequest.Load(this, () =>
            {
                if (destroyed) return;
                Console.WriteLine("Ad: admob shows banner " + adUnitId);
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }, (s, e) => { if (!destroyed) OnAdFailedToLoad?.Invoke(s, e); });
        }

        public void Destroy() { destroyed = true; }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded, OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            AdRequest.Load(this, () =>
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }, (s, e) => OnAdFailedToLoad?.Invoke(s, e));
        }

        /// <summary>Only a loaded video is shown, and only a shown one rewards.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("Ad: admob shows rewarded video " + adUnitId);
            // Rewarded and closed fire together; no opening or started event is raised as the
            // plugin does when a video plays.
            StandInEngine.NextFrame(() =>
            {
                OnAdRewarded?.Invoke(this, new Reward());
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
