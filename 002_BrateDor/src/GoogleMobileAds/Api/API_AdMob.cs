using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

#region AdMob
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Unknown is the zero value, so a request with no gender set reads as Unknown.
    /// </summary>
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }

    /// <summary>
    /// CustomTemplate is the only kind, so it is also the zero value.
    /// </summary>
    public enum NativeAdType
    {
        CustomTemplate,
    }

    /// <summary>
    /// Failure is the zero value, so an unset resolution reads as a failure.
    /// </summary>
    public enum PurchaseResolutionType
    {
        Failure,
        Success,
        Cancelled,
        InvalidProduct
    }

    /// <summary>
    /// Handles purchases through the default flow. IsValidPurchase filters SKUs, and completed
    /// results arrive at ProcessCompletedInAppPurchase.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        bool IsValidPurchase(string sku);

        /// <summary>
        /// Public key the purchase flow reads on Android. The implementer supplies it.
        /// </summary>
        string AndroidPublicKey { get; }
    }
    /// <summary>
    /// An alternative to the default processor: the implementer handles the whole purchase.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }

    public interface IInAppPurchaseResult
    {
        string ProductId { get; }

        /// <summary>
        /// Call this once the result has been handled, so that the purchase is completed.
        /// </summary>
        void FinishPurchase();
    }
    public interface ICustomInAppPurchase
    {
        string ProductId { get; }

        /// <summary>
        /// Reports the outcome back with one of the PurchaseResolutionType values.
        /// </summary>
        void RecordResolution(PurchaseResolutionType resolution);
    }

}
namespace GoogleMobileAds.Common
{
    // Encapsulates a request to load an ad.
    public interface IAdLoaderClient
    {
        // Raised when an ad failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when a Custom Native Template ad has been loaded.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Loads a new ad.
        void LoadAd(AdRequest request);
    }
    /// <summary>
    /// Expected order of use: create, load, check IsLoaded, show, then destroy.
    /// </summary>
    public interface IInterstitialClient
    {
        // Raised when an ad has been successfully loaded.
        event EventHandler<EventArgs> OnAdLoaded;

        // Raised when an ad has failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when an ad is shown.
        event EventHandler<EventArgs> OnAdOpening;

        // Raised when an ad is closed.
        event EventHandler<EventArgs> OnAdClosed;

        // Raised when the ad click caused the user to leave the application.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates an InterstitialAd.
        void CreateInterstitialAd(string adUnitId);

        // Loads a new Interstitial.
        void LoadAd(AdRequest request);

        // Returns true if the interstitial is ready to be shown.
        bool IsLoaded();

        // Shows the interstitial ad.
        void ShowInterstitial();

        // Destroys the Interstitial ad.
        void DestroyInterstitial();
    }
    /// <summary>
    /// Follows the same lifecycle as the interstitial client, plus show and hide for an on-screen
    /// view. The two create overloads take either a preset position or x and y.
    /// </summary>
    public interface INativeExpressAdClient
    {
        // Raised when an ad has been successfully loaded.
        event EventHandler<EventArgs> OnAdLoaded;

        // Raised when an ad has failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when an ad has been opened.
        event EventHandler<EventArgs> OnAdOpening;

        // Raised when an ad has been closed.
        event EventHandler<EventArgs> OnAdClosed;

        // Raised when the ad click caused the user to leave the application.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a NativeExpressAdView at a predefined position.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);

        // Creates a NativeExpressAdView using a custom position.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, int x, int y);

        // Loads a new NativeExpressAdView.
        void LoadAd(AdRequest request);

        // Shows the NativeExpressAdView on screen.
        void ShowNativeExpressAdView();

        // Hides the NativeExpressAdView from screen.
        void HideNativeExpressAdView();

        // Destroys the NativeExpressAdView.
        void DestroyNativeExpressAdView();
    }
    /// <summary>
    /// Assets are looked up by the names from GetAvailableAssetNames. Images come back as raw bytes
    /// and text comes back as strings.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        // Returns the id of the Custom Native Template.
        string GetTemplateId();

        // Returns the byte[] resource for the asset identified by 'key'.
        // This is only for CustomTemplate assets which are Images.
        byte[] GetImageByteArray(string key);

        // Returns a list of strings representing the CustomTemplate asset names.
        List<string> GetAvailableAssetNames();

        // Returns the string resource for the asset identified by 'key'.
        string GetText(string key);

        // The click handling for this CustomTemplate ad.
        void PerformClick(string assetName);

        // Records that an impression has occurred for this ad.
        void RecordImpression();
    }
}
#endregion
