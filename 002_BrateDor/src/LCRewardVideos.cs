/*
 * Chooses a rewarded-video network, preloads it, and on request plays an ad that grants the
 * product of a ThemePreviewCell once the network reports completion. PreCacheRewardedVideo sets
 * rewardSource from preferences, from a random pick or from a debug override. ShowRewardedVideo
 * reads that same field and falls back between Chartboost and Unity Ads, and each completion path
 * ends in CloseAndRewardUser. The static handler fields keep one live subscription per network
 * event across shows.
 */
using UnityEngine;
using System.Collections;
using ChartboostSDK;
using System;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class LCRewardVideos : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so it stays null until the first instance has started.
	/// </summary>
	public static LCRewardVideos curInstance; 

	/// <summary>
	/// Written by PreCacheRewardedVideo and by the AdMob fallback, and read by ShowRewardedVideo,
	/// so precaching must run before a show for the configured network to apply.
	/// </summary>
	LCAdType rewardSource;
	/// <summary>
	/// Used only for the availability checks; the show and cache calls pass CBLocation.IAPStore
	/// directly, which matches while this field keeps its initial value.
	/// </summary>
	CBLocation cbLocation = CBLocation.IAPStore;
	static string eventCategory = "RewAds";
	// One handler per ad event: each show replaces it, so a reward goes only to that show's cell.
	static EventHandler<Reward> admobReward;
	static EventHandler<EventArgs> admobClosed;
	static Action<CBLocation, int> chartboostReward;
	
	#region Unity Methods
	void Start()
	{
		curInstance = this;
    }
	#endregion    

    #region Pre Cache Ad
	public void PreCacheRewardedVideo(MonoBehaviour sender)
	{
		rewardSource = AppPrefModel.curPrefs.rwrdtype;
		if (rewardSource == LCAdType.NONE)
		{
			// Random.Range with int arguments excludes the upper bound, so tryNext is 1 or 2, an
			// even split between Unity and Chartboost.
			int tryNext = UnityEngine.Random.Range(1, 3);
			if (tryNext == 1)
			{
				LCMicroAnalytics.CustomFullEvent("Precache RewVid", new Dictionary<string, object>() { { "SDK", "1" } });
				LCAnalytics.Event(eventCategory, "Precache RewVid", "SDK1");
				rewardSource = LCAdType.UNITY;
			}
			else  if(tryNext == 2)
			{
				LCMicroAnalytics.CustomFullEvent("Precache RewVid", new Dictionary<string, object>() { { "SDK", "2" } });
				LCAnalytics.Event(eventCategory, "Precache RewVid", "SDK2");
				rewardSource = LCAdType.ChartBoost;
			}
			else
			{
				LCMicroAnalytics.CustomFullEvent("Precache RewVid", new Dictionary<string, object>() { { "SDK", "Def" } });
				LCAnalytics.Event(eventCategory, "Precache RewVid", "SDKDef");
				rewardSource = LCAdType.UNITY;
			}
		}
		// An AdMob preference is redirected to Chartboost; only the debug override below can still
		// select AdMob.
		if(rewardSource == LCAdType.ADMOB)
		{
			rewardSource = LCAdType.ChartBoost;
		}
		// The override is applied last, so it beats both the preference and the random pick.
		if (LCDebugSetup.forcedRewardTestAdType != LCAdType.NONE)
		{
			Debug.Log("PreCacheRewardedVideo(): Force Test"+LCDebugSetup.forcedRewardTestAdType);
			rewardSource = LCDebugSetup.forcedRewardTestAdType;
		}
		PreCacheRewardedVideoInternal(sender);
	}    
    
    public void PreCacheRewardedVideoInternal(MonoBehaviour sender)
    {
		// With an override only the forced network loads. Otherwise Chartboost and Unity both load
		// whatever rewardSource is, so either can act as the fallback in ShowRewardedVideo.
		if (LCDebugSetup.forcedRewardTestAdType != LCAdType.NONE)
		{
			if(rewardSource == LCAdType.ChartBoost)
			{
				PreLoadChartboostRewardedVideo();
			}else if(rewardSource == LCAdType.UNITY)
			{
				PreLoadUnityRewardedAd(sender);
			}else if(rewardSource == LCAdType.ADMOB)
			{
				StartCoroutine(PreLoadAdMobRewardedAd(sender));
			}
		}else{
			PreLoadChartboostRewardedVideo();
			PreLoadUnityRewardedAd(sender);
		}
    }

    void PreLoadChartboostRewardedVideo()
    {
		// A cache request is made only when nothing is already held for this location.
		if (!Chartboost.hasRewardedVideo(CBLocation.IAPStore))
		{
			Chartboost.cacheRewardedVideo(CBLocation.IAPStore);
			LCLog.Debug("PreLoadChartboostRewardedVideo(): Start");
		}
		else
		{
			LCLog.Debug("PreLoadChartboostRewardedVideo(): Already have it");
		}
    }

	void PreLoadUnityRewardedAd(MonoBehaviour sender)
	{
		// Passing no cell puts InitializeAndShowUnityAds in preload mode: it initializes and logs
		// but never shows.
		InitializeAndShowUnityAds(sender,null);
	}

	IEnumerator PreLoadAdMobRewardedAd(MonoBehaviour sender)
	{
		string adID = NovaAds.admobRewardedAdID;
        string fullAdID = NovaAds.AdMobFinalID (adID);
        RewardBasedVideoAd rewardBasedVideo = RewardBasedVideoAd.Instance;
		AdRequest request = new AdRequest.Builder().Build();
		// When no AdMob instance exists, the source switches to Unity and the internal precache
		// runs again. It then takes the Unity branch if an override is set, or loads both networks
		// if not.
		if (rewardBasedVideo != null)
		{
			rewardBasedVideo.LoadAd(request, fullAdID);
		}
		else
		{
			rewardSource = LCAdType.UNITY;
			PreCacheRewardedVideoInternal(sender);
		}
		// All work above is synchronous; the coroutine just yields once and ends.
		yield return null;
	}
    #endregion

	#region Show Ad

	/// <summary>
	/// Example: rewardSource is ChartBoost, Chartboost has no video, there is no override and Unity
	/// is ready (isUnityready returns null), so the Unity video plays. If any of these fails, the
	/// unavailable toast appears.
	/// </summary>
	public void ShowRewardedVideo(MonoBehaviour sender, ThemePreviewCell productCell)
	{
		if (rewardSource == LCAdType.ChartBoost)
		{
			if (Chartboost.hasRewardedVideo(cbLocation))
			{
				ShowChartboostRewardedVideo(sender, productCell);
			}
			else if (LCDebugSetup.forcedRewardTestAdType == LCAdType.NONE
			         && String.IsNullOrEmpty(isUnityready(productCell)))
			{
				ShowUnityRewardedVideo(sender, productCell);
			}
			else
			{
				AlertToast.Show(sender, "Offer seems to unavailable at the moment.\nYou can try again in few seconds.", sender.transform);
			}
		}
		else if (rewardSource == LCAdType.ADMOB)
		{
			ShowAdMobRewardedVideo(sender, productCell);
		}
		else
		{
			// Reached with a forced type other than ChartBoost or UNITY (ADMOB is handled above),
			// so no network is tried.
			if (LCDebugSetup.forcedRewardTestAdType != LCAdType.NONE
			    && LCDebugSetup.forcedRewardTestAdType != LCAdType.UNITY)
			{
				AlertToast.Show(sender, "Video promos are not available.", sender.transform);
			}
			else
			{
				// A null result means Unity is ready. Otherwise the returned message is what the
				// user sees if Chartboost has no video either.
				String unaty = isUnityready(productCell);
				if (String.IsNullOrEmpty(unaty))
				{
					ShowUnityRewardedVideo(sender, productCell);
				}
				else
				{
					if (Chartboost.hasRewardedVideo(cbLocation))
					{
						ShowChartboostRewardedVideo(sender, productCell);
					}
					else
					{
						AlertToast.Show(sender, unaty, sender.transform);
					}
				}
			}
		}
	}

    private void ShowAdMobRewardedVideo(MonoBehaviour sender, ThemePreviewCell productCell)
    {
        AlertToast.Show(sender, "Starting ad ...", sender.transform);
        RewardBasedVideoAd.Instance.OnAdRewarded -= admobReward;
        admobReward =
            (object sentBy, Reward reward) =>
            {
                CloseAndRewardUser(sender, productCell, "admob");
            };
        RewardBasedVideoAd.Instance.OnAdRewarded += admobReward;
        RewardBasedVideoAd.Instance.OnAdClosed -= admobClosed;
        // After an AdMob close, the next rewarded video is preloaded right away through the
        // internal path, keeping the current rewardSource.
        admobClosed = (object sentBy,EventArgs args) => {
			LCLog.Debug("Admob: OnAdClosed");
			PreCacheRewardedVideoInternal(sender);
		};
        RewardBasedVideoAd.Instance.OnAdClosed += admobClosed;
        RewardBasedVideoAd.Instance.Show();
        LCMicroAnalytics.CustomEvent(LCMicroAnalytics.EventEnum.OfferStartVideo, productCell.product.AnalyticsDic("admob"));
    }

    private void ShowChartboostRewardedVideo(MonoBehaviour sender, ThemePreviewCell productCell)
    {
        AlertToast.Show(sender, "Starting ad ." , sender.transform);
        Chartboost.didCompleteRewardedVideo -= chartboostReward;
        // Ignores the location and reward amount; completing the video at any location grants the
        // cell's product.
        chartboostReward = (location, reward) =>
        {
            CloseAndRewardUser(sender, productCell, "chartboost");
        };
        Chartboost.didCompleteRewardedVideo += chartboostReward;
        Chartboost.showRewardedVideo(CBLocation.IAPStore);
        LCMicroAnalytics.CustomEvent(LCMicroAnalytics.EventEnum.OfferStartVideo, productCell.product.AnalyticsDic("chartboost"));
    }

    private void ShowUnityRewardedVideo(MonoBehaviour sender, ThemePreviewCell productCell)
    {
        AlertToast.Show(sender, "Starting ad ..", sender.transform);
        InitializeAndShowUnityAds(sender, productCell);
        LCMicroAnalytics.CustomEvent(LCMicroAnalytics.EventEnum.OfferStartVideo, productCell.product.AnalyticsDic("unity"));
    }

    /// <summary>
    /// Returns null when ready, otherwise a user-facing reason. Checks run in order: supported,
    /// then initialized, then placement ready, and only the first failing check logs an analytics
    /// event.
    /// </summary>
    private string isUnityready (ThemePreviewCell productCell)
	{
		String ret = null;
		if(UnityEngine.Advertisements.Advertisement.isSupported)
		{
			if(UnityEngine.Advertisements.Advertisement.isInitialized){
				if (!UnityEngine.Advertisements.Advertisement.IsReady ("rewardedVideo")) {
					ret = "Ads are not available. Please try again in few seconds.";
                    LCMicroAnalytics.CustomEvent(LCMicroAnalytics.EventEnum.OfferTryAgain, productCell.product.AnalyticsDic("unity"));
				}
			}else{
				ret = "Unable to start ads";
                LCMicroAnalytics.CustomEvent(LCMicroAnalytics.EventEnum.OfferCantVideo, productCell.product.AnalyticsDic("unity"));
            }
		}else{
			ret = "Rewarded ads are not supported on your device";
            LCMicroAnalytics.CustomEvent(LCMicroAnalytics.EventEnum.OfferCantVideo, productCell.product.AnalyticsDic("unity"));
        }
		return ret;
	}

	private void InitializeAndShowUnityAds(MonoBehaviour sender, ThemePreviewCell thPreviewCell)
	{
		// A null cell means a preload call; a non-null cell means a show request.
		InAppProduct prod = ((thPreviewCell != null) ? thPreviewCell.product : null);
		string adID = "rewardedVideo";
		string eventCategory = "Ads";
		string adAction = "UnityAd";
		Dictionary<string, object> logParams = new Dictionary<string, object>() { { "zoneID", adID } };
		if (prod != null)
		{
			// On a show request whose placement is ready, Show is logged again below, so such
			// requests produce two Show events.
			LCAnalytics.Event(eventCategory, adAction, "Show", logParams);
		}
		else
		{
			LCAnalytics.Event(eventCategory, adAction, "Preload", logParams);
		}
        string gameId = NovaAds.unityAppID;
		// Only null stops here; any other value, including an empty one, goes on to
		// initialization.
		if (gameId == null)
		{
			LCAnalytics.Event(eventCategory, adAction, "No GameID", logParams);
			return;
		}
		if (UnityEngine.Advertisements.Advertisement.isSupported)
		{
			if (!UnityEngine.Advertisements.Advertisement.isInitialized)
			{
				// Initialization is requested only once; later calls skip it.
				UnityEngine.Advertisements.Advertisement.Initialize(gameId, LCDebugSetup.adsOnTestMode);
			}
			if (thPreviewCell == null)
				return;

			if (prod != null && UnityEngine.Advertisements.Advertisement.IsReady(adID))
			{
				LCAnalytics.Event(eventCategory, adAction, "Show", logParams);
				ShowOptions options = new ShowOptions();
				// Only Finished grants the reward. Skipped and Failed show toasts, and any other
				// result is only logged.
				options.resultCallback = (result) =>
																								 {
																									 LCAnalytics.Event(eventCategory, adAction, result.ToString(), logParams);
																									 if (result == ShowResult.Finished)
																									 {
																										 CloseAndRewardUser(sender, thPreviewCell, "unity");
																									 }
																									 else if (result == ShowResult.Skipped)
																									 {
																										 AlertToast.Show(sender, "Video was interrupted. Offer not completed", sender.transform);
																									 }
																									 else if (result == ShowResult.Failed)
																									 {
																										 AlertToast.Show(sender, "Failed to show the video. Offer not completed", sender.transform);
																									 }
																								 };
				UnityEngine.Advertisements.Advertisement.Show(adID, options);
				// The last-ad time is recorded when playback is requested, not when the result
				// callback fires.
				LCAdsPreferences.UpdateLastAdDateToCurrent();
			}
			else
			{
				// When the placement isn't ready, no ad plays and no toast is shown; only this
				// event records it.
				LCAnalytics.Event(eventCategory, adAction, "Loaded", logParams);
			}
		}
		else
		{
			LCAnalytics.Event(eventCategory, adAction, "Unsupported", logParams);
		}
	}

	/// <summary>
	/// The rewardSource parameter is a text label for analytics and hides the field of the same
	/// name inside this method. Steps: close the offer popup, upgrade the product, refresh the
	/// cell's price and theme, then toast and log.
	/// </summary>
	void CloseAndRewardUser(MonoBehaviour sender, ThemePreviewCell thPreviewCell, String rewardSource)
	{		
		LCLog.Debug("Reward Video Completed: " + rewardSource);
		InAppProduct product = thPreviewCell != null ? thPreviewCell.product : null;		
		AlertThemeSelector.CloseOfferPopUp();
        IxvenexData.upgradeLevel(product.productID, true);
		thPreviewCell.RefreshPrice();
		thPreviewCell.LoadSelectedTheme();
        AlertToast.Show(sender, "Congrats! You have been rewarded " + product.customTitle, sender.transform);
		
		LCAnalytics.Event(eventCategory, rewardSource, "Rewarded", product.AnalyticsDic(rewardSource));
		LCMicroAnalytics.CustomEvent(LCMicroAnalytics.EventEnum.OfferRewarded, product.AnalyticsDic(rewardSource));
	}
	#endregion
}
