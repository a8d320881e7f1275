/*
 * Drives ad and remote-settings startup from one scene object. Awake records the instance,
 * configures the ad and Firebase helpers and switches on the Chartboost object. Update then counts
 * frame time, so the AdMob banner is requested after 4 seconds and, after 8 seconds, app
 * preferences are downloaded when a connection exists. Each delay fires at most once, guarded by
 * its started flag. Banner results set the static isAdVisible and ask an active GamePage to
 * rebuild its header, so the page layout follows whether a banner is showing.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using ChartboostSDK;
using GoogleMobileAds.Api;

public class AdsPage : MonoBehaviour
{
    public static AdsPage curInstance;
    public Chartboost cbSDK;
    bool bannerLoadingStarted;
    bool authLoadingStarted;
    float bannerLoadWait = 0;
    float authLoadWait = 0;
    const float waitBeforeAuth = 8;
    /// <summary>
    /// Read by other screens: set true when a banner loads, false when a load fails or the banner
    /// is cleaned up.
    /// </summary>
    public static bool isAdVisible;

    private GoogleMobileAds.Api.BannerView bannerView;

    void Start()
    {
    }

    // Use this for initialization
    void Awake()
    {
        curInstance = this;
        NovaAds.ConfigureAds();
        LCFirebase.initSetup();
        ActivateAdSDKs();
    }

    // Update is called once per frame
    void Update()
    {
        if (!bannerLoadingStarted)
        {
            bannerLoadWait += Time.deltaTime;
            if (bannerLoadWait >= 4)
            {
                bannerLoadingStarted = true;
                ShowAdMobBannerAd();
            }
        }
        if (!authLoadingStarted)
        {
            authLoadWait += Time.deltaTime;
            if (authLoadWait>=waitBeforeAuth)
            {
                authLoadingStarted = true;
                if (CardApp.haveInternet())
                {
                    StartCoroutine(CardApp.DownloadAppPrefs());
                }
            }
        }
    }

    void ActivateAdSDKs()
    {

        if (!cbSDK.isActiveAndEnabled)
        {
            cbSDK.gameObject.SetActive(true);
        }
        LCAds.ConfigureAdsSdks();
    }


    void ShowAdMobBannerAd()
    {
        // An ad-free purchase removes any banner already created instead of loading a new one.
        if (InAppCons.IsAppAdFree())
        {
            if (bannerView!=null)
            {
                CleanupAdMobBanner();
            }
            return;
        }
        LoadBannerAd();
    }

    void LoadBannerAd()
    {
        // The downloaded preference flag can switch banners off; in that case no banner view is
        // created.
        if (!AppPrefModel.curPrefs.shbanr)
        {
            Debug.Log("No Banners");
            return;
        }
        bannerView = new BannerView(NovaAds.AdMobFinalID(NovaAds.admobBannerAdID), AdSize.SmartBanner, AdPosition.Top);
        // Register for ad events.
        bannerView.OnAdLoaded += this.HandleAdLoaded;
        bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
        // Load a banner ad.
        bannerView.LoadAd(CreateAdRequest());
        // The header is refreshed as soon as the request is made, and again when the load succeeds
        // or fails.
        UpdateGamePageHeader();
    }

    void UpdateGamePageHeader()
    {
        if (GamePage.curInstance != null && GamePage.curInstance.gameObject.activeSelf)
        {
            GamePage.curInstance.UpdateHeaderContainer();
        }
    }

    void HandleAdLoaded(object sender, EventArgs args)
    {
        isAdVisible = true;
        UpdateGamePageHeader();
    }

    void HandleAdFailedToLoad(object sender, EventArgs args)
    {
        isAdVisible = false;
        UpdateGamePageHeader();
    }

    public void CleanupAdMobBanner()
    {
        if (bannerView != null)
        {
            isAdVisible = false;
            bannerView.Destroy();
            UpdateGamePageHeader();
        }
    }

    // Returns a default ad request.
    AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }

    
}
