// Stand-in for the InMobi SDK for Unity (InMobiAds.Api): loading succeeds at the next frame (fails
// when CARDGAME_AD_FAIL lists "inmobi" or InMobiPlugin.StandInFail is set); showing prints which ad
// was shown, then the ad is dismissed. The project's own InMobiAds/Common/API_InMobi.cs declares the
// client interfaces.
using System;
using System.Linq;
using UnityEngine;

namespace InMobiAds.Api
{
    public class InMobiPlugin
    {
        /// <summary>When set, every InMobi load fails.</summary>
        public static bool StandInFail = (Environment.GetEnvironmentVariable("CARDGAME_AD_FAIL") ?? "").Split(',').Contains("inmobi");

        public InMobiPlugin(string accountId) { }
    }

    public class AdLoadFailedEventArgs : EventArgs
    {
        public string Error { get; internal set; }
    }

    public class AdInteractionEventArgs : EventArgs
    {
        public string Message { get; internal set; }
    }

    public class AdRewardActionCompletedEventArgs : EventArgs
    {
        public string Rewards { get; internal set; }
    }

    public class InterstitialAd
    {
        readonly string placementId;
        bool ready;

        public event EventHandler<EventArgs> OnAdReceived, OnAdLoadSucceeded, OnAdDisplayFailed, OnAdWillDisplay, OnAdDisplayed, OnAdDismissed, OnUserLeftApplication;
        public event EventHandler<AdLoadFailedEventArgs> OnAdLoadFailed;
        public event EventHandler<AdInteractionEventArgs> OnAdInteraction;

        public InterstitialAd(string placementId) { this.placementId = placementId; }

        public void LoadAd()
        {
            StandInEngine.NextFrame(() =>
            {
                if (InMobiPlugin.StandInFail)
                {
                    OnAdLoadFailed?.Invoke(this, new AdLoadFailedEventArgs { Error = "No fill" });
                    return;
                }
                ready = true;
                OnAdReceived?.Invoke(this, EventArgs.Empty);
                OnAdLoadSucceeded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool isReady() { return ready; }

        public void Show()
        {
            if (!ready) return;
            ready = false;
            Console.WriteLine("Ad: inmobi shows interstitial " + placementId);
            OnAdWillDisplay?.Invoke(this, EventArgs.Empty);
            OnAdDisplayed?.Invoke(this, EventArgs.Empty);
            StandInEngine.NextFrame(() => OnAdDismissed?.Invoke(this, EventArgs.Empty));
        }
    }
}
