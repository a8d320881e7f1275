using System;
using UnityEngine;
using InMobiAds;
using InMobiAds.Common;
using UnityEngine.UI;
#region InMobi

namespace InMobiAds.Common
{
    // Client for a banner ad.
    internal interface IBannerAdClient
    {
        // Raised when an ad received successfully.
        event EventHandler<EventArgs> OnAdLoadSucceeded;

        // Raised when an ad fails to fetch.
        event EventHandler<Api.AdLoadFailedEventArgs> OnAdLoadFailed;

        // Raised when an ad is displayed. It is fired only once.
        event EventHandler<EventArgs> OnAdDisplayed;

        // Raised when an ad is dimissed.
        event EventHandler<EventArgs> OnAdDismissed;

        // Raised when an ad is interacted e.g, user clicked.
        event EventHandler<Api.AdInteractionEventArgs> OnAdInteraction;

        // Raised whenever user exits from the app by some action like after clicking near to
        // play store button on Display ad which has crossed expand caliber.
        event EventHandler<EventArgs> OnUserLeftApplication;

        //Raised when Reward Action is completed.
        event EventHandler<Api.AdRewardActionCompletedEventArgs> OnAdRewardActionCompleted;

        // Creates an inmobi banner.
        // @param placementId The inmobi specific account key.
        // @param width Width of the banner ad.
        // @param height Height of the banner ad.
        // @param position Banner ad position on the screen.
        void CreateBannerAd(string placementId, int width, int height, int position);

        // Set the keywords to be sent for the given ad request .
        // @param keywords The keywords e.g: "job, education, games, insurance".
        void SetKeywords(string keywords);

        // Set the ad to refresh on its own within an preset time interval.
        // @param flag Auto refresh fag.
        void SetEnableAutoRefresh(bool flag);

        // Set refresh interval.
        // @param interval Refresh interval in seconds.
        void SetRefreshInterval(int interval);
        
        // Loads the Ad.
        void LoadAd();

        // Destroys the banner.
        void DestroyBannerAd();
    }

    // Client for an interstitial ad.
    internal interface IInterstitialClient
    {
        // Raised when an ad received successfully. It is fired only once.
        event EventHandler<EventArgs> OnAdReceived;

        // Raised when an ad received successfully.
        event EventHandler<EventArgs> OnAdLoadSucceeded;

        // Raised when an ad fails to fetch.
        event EventHandler<Api.AdLoadFailedEventArgs> OnAdLoadFailed;

        // Raised when an ad fails to display.
        event EventHandler<EventArgs> OnAdDisplayFailed;

        // Raised when an ad is will be displayed.
        event EventHandler<EventArgs> OnAdWillDisplay;

        // Raised when an ad is displayed. It is fired only once.
        event EventHandler<EventArgs> OnAdDisplayed;

        // Raised when an ad is dimissed.
        event EventHandler<EventArgs> OnAdDismissed;

        // Raised when an ad is interacted e.g, user clicked.
        event EventHandler<Api.AdInteractionEventArgs> OnAdInteraction;

        // Raised whenever user exits from the app by some action like after clicking near to
        // play store button on Display ad which has crossed expand caliber.
        event EventHandler<EventArgs> OnUserLeftApplication;

        //Raised when Reward Action is completed.
        event EventHandler<Api.AdRewardActionCompletedEventArgs> OnAdRewardActionCompleted;

        // Creates an inmobi interstitial.
        // @param placementId The inmobi specific account key.
        void CreateInterstitialAd(string placementId);
        
        // Loads the Ad.
        void LoadAd();
        
        // Returns true if the interstitial is ready to be shown.
        bool IsReady();

        // Shows the interstitial ad.
        void Show();

        // Set the keywords to be sent for the given ad request .
        // @param keywords The keywords e.g: "job education games insurance".
        void SetKeywords(string keywords);
    }
}
#endregion
