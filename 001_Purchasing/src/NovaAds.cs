// ===============================================================================
// NovaAds.cs
// ===============================================================================
//      Static class holding the ad network params

using UnityEngine;

/// <summary>
/// Every ad id except the constants and inMobiAccountID starts as null and stays null until
/// ConfigureAds fills it for the current bundle.
/// </summary>
public static class NovaAds {

    // Unity Ad
    public static string unityAppID;
    /// <summary>
    /// These two placement names are constants, so they are the same in every bundle, unlike the
    /// per-game ids below.
    /// </summary>
    public const string unityVideoAdID = "video";
    public const string unityRewardedAdID = "rewardedVideo";

    // Admob
    private const string admobAppID = "ADMOB_PUBLISHER_ID";
    public static string admobNativeAdID;
    public static string admobBannerAdID;
    public static string admobImageAdID;
    public static string admobRewardedAdID;

    // ChartBoost
    public static string chartBoostAppID;
    public static string chartBoostAppSignature;

    // Ad Colony
    public static string adColonyAppID;
    public static string adColonyDefaultZone;

    // InMobi
    public static string inMobiImageAppID;
    public static string inMobiImagePlacementID;
    public static string inMobiRewardedPlacementID;
    public static string inMobiAccountID = "INMOBI_ACCOUNT_ID";

    // Facebook
    public static string fbInterstitialID;

    /// <summary>
    /// Joins the fixed prefix, the publisher id and the given ad id with a slash; for example,
    /// AdMobFinalID("X") returns "ca-app-pub-ADMOB_PUBLISHER_ID/X". Nothing is checked, so a null
    /// adID simply leaves the text empty after the slash.
    /// </summary>
    public static string AdMobFinalID(string adID) {
        return ("ca-app-pub-" + admobAppID + "/" + adID);
    }

    /// <summary>
    /// Fills the static ids for LCardsSetup.gameTypeBundle and has to run before any of them are
    /// read. Only HOKM, TARNEEB, CALL_BREAK, DEHLA and SPADES have a case. Any other bundle matches
    /// no case and changes nothing. Within a case, a field that is not assigned keeps whatever
    /// value it already had.
    /// </summary>
    public static void ConfigureAds() {
        switch (LCardsSetup.gameTypeBundle) {
            // Hokm
            case GamesDatabase.GameType.HOKM:
            {
                // Facebook Interstitial
                fbInterstitialID = "FB_INTERSTITIAL_ID_HOKM";
                
                // UnityAds ID
                if (LCardsSetup.isProVersion) {
                    // Hokm is the only bundle whose Unity id depends on LCardsSetup.isProVersion.
                    // All of its other ids are the same for both editions.
                    unityAppID = "UNITY_APP_ID_HOKM_PRO";
                }
                else {
                    unityAppID = "UNITY_APP_ID_HOKM";
                }

                // These four values are stored as they are. AdMobFinalID is not applied to them
                // here.
                admobNativeAdID = "ADMOB_NATIVE_AD_ID_HOKM"; // Native (Advanced)
                admobBannerAdID = "ADMOB_BANNER_AD_ID_HOKM"; // Banner
                admobImageAdID = "ADMOB_IMAGE_AD_ID_HOKM";  // Image - Interstitial
                admobRewardedAdID = "ADMOB_REWARDED_AD_ID_HOKM"; // Reward - Video

                chartBoostAppID = "CHARTBOOST_APP_ID_HOKM";
                chartBoostAppSignature = "CHARTBOOST_APP_SIGNATURE_HOKM";

                adColonyAppID = "ADCOLONY_APP_ID_HOKM";
                adColonyDefaultZone = "ADCOLONY_ZONE_ID_HOKM";

                inMobiImageAppID = "INMOBI_APP_ID_HOKM";
                // None of the cases sets inMobiRewardedPlacementID, so it keeps its previous
                // value.
                inMobiImagePlacementID = "INMOBI_PLACEMENT_ID_HOKM";

            }
            break;

            // Tarneeb
            case GamesDatabase.GameType.TARNEEB:
            {
                fbInterstitialID =  "FB_INTERSTITIAL_ID_TARNEEB";

                unityAppID = "UNITY_APP_ID_TARNEEB";

                admobNativeAdID = "ADMOB_NATIVE_AD_ID_TARNEEB";
                admobBannerAdID = "ADMOB_BANNER_AD_ID_TARNEEB";
                admobImageAdID = "ADMOB_IMAGE_AD_ID_TARNEEB";
                admobRewardedAdID = "ADMOB_REWARDED_AD_ID_TARNEEB";

                chartBoostAppID = "CHARTBOOST_APP_ID_TARNEEB";
                chartBoostAppSignature = "CHARTBOOST_APP_SIGNATURE_TARNEEB";

                adColonyAppID = "ADCOLONY_APP_ID_TARNEEB";
                adColonyDefaultZone = "ADCOLONY_ZONE_ID_TARNEEB";

                inMobiImageAppID = "INMOBI_APP_ID_TARNEEB";
                inMobiImagePlacementID = "INMOBI_PLACEMENT_ID_TARNEEB";

            }
            break;


            // CallBreak
            case GamesDatabase.GameType.CALL_BREAK:
            {
                // Call Break sets no Ad Colony app or zone, so those two fields keep their
                // previous values.
                fbInterstitialID =  "FB_INTERSTITIAL_ID_CALL_BREAK";

                unityAppID = "UNITY_APP_ID_CALL_BREAK";

                admobNativeAdID = "ADMOB_NATIVE_AD_ID_CALL_BREAK";
                admobBannerAdID = "ADMOB_BANNER_AD_ID_CALL_BREAK";
                admobImageAdID = "ADMOB_IMAGE_AD_ID_CALL_BREAK";
                admobRewardedAdID = "ADMOB_REWARDED_AD_ID_CALL_BREAK";

                chartBoostAppID = "CHARTBOOST_APP_ID_CALL_BREAK";
                chartBoostAppSignature = "CHARTBOOST_APP_SIGNATURE_CALL_BREAK";

                inMobiImageAppID = "INMOBI_APP_ID_CALL_BREAK";
                inMobiImagePlacementID = "INMOBI_PLACEMENT_ID_CALL_BREAK";


            }
            break;

            // DehlaPakad
            case GamesDatabase.GameType.DEHLA:
            {
                // Dehla also leaves both Ad Colony fields unchanged.
                fbInterstitialID =  "FB_INTERSTITIAL_ID_DEHLA";

                unityAppID = "UNITY_APP_ID_DEHLA";

                admobNativeAdID = "ADMOB_NATIVE_AD_ID_DEHLA";
                admobBannerAdID = "ADMOB_BANNER_AD_ID_DEHLA";
                admobImageAdID = "ADMOB_IMAGE_AD_ID_DEHLA";
                admobRewardedAdID = "ADMOB_REWARDED_AD_ID_DEHLA";

                chartBoostAppID = "CHARTBOOST_APP_ID_DEHLA";
                chartBoostAppSignature = "CHARTBOOST_APP_SIGNATURE_DEHLA";

                inMobiImageAppID = "INMOBI_APP_ID_DEHLA";
                inMobiImagePlacementID = "INMOBI_PLACEMENT_ID_DEHLA";

            }
            break;

            // Spades
            case GamesDatabase.GameType.SPADES:
            {
                // Spades sets neither fbInterstitialID nor the Ad Colony fields.
                unityAppID = "UNITY_APP_ID_SPADES";

                admobNativeAdID = "ADMOB_NATIVE_AD_ID_SPADES";
                admobBannerAdID = "ADMOB_BANNER_AD_ID_SPADES";
                admobImageAdID = "ADMOB_IMAGE_AD_ID_SPADES";
                admobRewardedAdID = "ADMOB_REWARDED_AD_ID_SPADES";

                chartBoostAppID = "CHARTBOOST_APP_ID_SPADES";
                chartBoostAppSignature = "CHARTBOOST_APP_SIGNATURE_SPADES";

                inMobiImageAppID = "INMOBI_APP_ID_SPADES";
                inMobiImagePlacementID = "INMOBI_PLACEMENT_ID_SPADES";
            }
            break;
        }
    }
}
