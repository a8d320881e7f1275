using System;
using UnityEngine;

//Enum options is AudienceNetwork api for banner ad view size
namespace AudienceNetwork
{
	/// <summary>
	/// Banner sizes for an Audience Network ad view. The suffix gives the height, and each note
	/// gives width x height.
	/// </summary>
	public enum AdSize
	{
		BANNER_HEIGHT_50,	// 320x50
		BANNER_HEIGHT_90,	// 728x90
		RECTANGLE_HEIGHT_250,	// 300x250
	}

	#region BannerAPIClasses
    //external banner ad view callback
    internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);
    //external banner ad view error callback
	internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);
	//banner ad view callback
    public delegate void FBAdViewBridgeCallback();
	//banner ad view error callback
	public delegate void FBAdViewBridgeErrorCallback(string error);

	#endregion

	#region InterstitialAPiClasses
	//external interstitial callback
    internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);
    //external interstitial error callback
    internal delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, string error);
    //interstitial callback
    public delegate void FBInterstitialAdBridgeCallback();
    //interstitial error callback
	public delegate void FBInterstitialAdBridgeErrorCallback(string error);
	#endregion

	#region AddSettingsApi

    //add settings api bridge
    internal interface IAdSettingsBridge {
        /// <summary>
        /// Marks one device ID so that it is served test ads instead of live ones.
        /// </summary>
        void addTestDevice(string deviceID);
        void setUrlPrefix(string urlPrefix);
    }

    #endregion

	#region NativeAPi
    //external native ad callback
    internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);
    //external native ad error callback
    internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);
    //native ad callback
    public delegate void FBNativeAdBridgeCallback();
    //native ad error callback
    public delegate void FBNativeAdBridgeErrorCallback(string error);

    //native ad validation callback
    public delegate void FBNativeAdHandlerValidationCallback(bool success);
    #endregion
}
