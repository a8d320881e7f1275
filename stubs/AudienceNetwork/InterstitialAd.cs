// Stand-in for Facebook's Audience Network SDK for Unity (AudienceNetwork.InterstitialAd): loading
// succeeds at the next frame (fails when CARDGAME_AD_FAIL lists "facebook" or
// InterstitialAd.StandInFail is set); showing prints which ad was shown, then the ad closes. The
// project's own AudienceNetwork/API_AudienceNetwork.cs declares the rest of this namespace; its
// callback delegates live in the game, so the callbacks here are plain Actions of the same shape.
using System;
using System.Linq;
using UnityEngine;

namespace AudienceNetwork
{
    public class InterstitialAd
    {
        /// <summary>When set, every Audience Network load fails.</summary>
        public static bool StandInFail = (Environment.GetEnvironmentVariable("CARDGAME_AD_FAIL") ?? "").Split(',').Contains("facebook");

        readonly string placementId;
        bool loaded, disposed;

        public Action InterstitialAdDidLoad, InterstitialAdWillLogImpression, InterstitialAdDidClick, InterstitialAdDidClose;
        public Action<string> InterstitialAdDidFailWithError;

        public InterstitialAd(string placementId) { this.placementId = placementId; }

        public void Register(GameObject gameObject) { }

        public void LoadAd()
        {
            StandInEngine.NextFrame(() =>
            {
                if (disposed)
                    return;
                if (StandInFail)
                {
                    InterstitialAdDidFailWithError?.Invoke("No fill");
                    return;
                }
                loaded = true;
                InterstitialAdDidLoad?.Invoke();
            });
        }

        /// <summary>Releases the ad: a load still pending reports nothing.</summary>
        public void Dispose() { disposed = true; }

        public bool Show()
        {
            if (!loaded) return false;
            loaded = false;
            Console.WriteLine("Ad: facebook shows interstitial " + placementId);
            InterstitialAdWillLogImpression?.Invoke();
            StandInEngine.NextFrame(() => InterstitialAdDidClose?.Invoke());
            return true;
        }
    }
}
