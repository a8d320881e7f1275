/*
 * Static helpers shared across the app: a network reachability check, store IDs and store links
 * chosen by the bundle's game type, animation speeds derived from the stored game speed, and the
 * remote preferences download. DownloadAppPrefs is a coroutine that fetches the preferences and
 * hands the text to AppPrefModel for parsing. Only when parsing succeeds does it pass the text to
 * SaveAppPrefsFile, which stores it and then runs the update alert check.
 */
using System.Collections;
using UnityEngine;

public class CardApp
{
  public const string keyAppPrefs = "keyAppPrefs";
  public static float toastDuration = 3.5f;
  public static float toastWaitDuration = 1.5f;

  /// <summary>
  /// Carrier data and local network both count as online, and every other reachability value counts
  /// as offline. Reachability only reports that a route exists, not that a server will answer.
  /// </summary>
  public static bool haveInternet()
  {
    NetworkReachability internetReachability = Application.internetReachability;
    switch (internetReachability)
    {
    case NetworkReachability.ReachableViaCarrierDataNetwork:
    case NetworkReachability.ReachableViaLocalAreaNetwork:
      return true;
    case NetworkReachability.NotReachable:
      return false;
    default:
      return false;
    }
  }

  public static bool IsFree()
  {
    return true;
  }

  /// <summary>
  /// Picks the store ID from the bundle's game type. Poker uses the default ID while IsFree returns
  /// true, and any type not listed also falls back to the default.
  /// </summary>
  public static string AppStoreID ()
  {
    switch (LCardsSetup.gameTypeBundle)
    {
    case GamesDatabase.GameType.Loser:
      return "APP_STORE_ID_LOSER";
    case GamesDatabase.GameType.POKER:
      return IsFree () ? "APP_STORE_ID_DEFAULT" : "APP_STORE_ID_POKER_PAID";
    case GamesDatabase.GameType.Truco:
      return "APP_STORE_ID_TRUCO";
    case GamesDatabase.GameType.Pife:
      return "APP_STORE_ID_PIFE";
    case GamesDatabase.GameType.Howzat:
      return "APP_STORE_ID_HOWZAT";
    case GamesDatabase.GameType.Carrom:
      return "APP_STORE_ID_CARROM";
    default:
      return "APP_STORE_ID_DEFAULT";
    }
  }

  /// <summary>
  /// Resolves to the Play Store link, which is built from the application identifier. AppStoreUrl
  /// is not used here.
  /// </summary>
  public static string TargetStoreUrl()
  {
    return PlayStoreUrl ();
  }

  public static string AppStoreUrl()
  {
    return "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id="
      + AppStoreID() + "&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software";
  }

  public static string PlayStoreUrl()
  {
    return "market://details?id=" + Application.identifier;
  }

  /// <summary>
  /// Step 0, and any step other than 1 or 2, adds 2 to the stored game speed, while steps 1 and 2
  /// add 4. With a game speed of 3, step 1 gives 7 and step 5 gives 5.
  /// </summary>
  public static float animSpeedCardDistribute(int disStep = 0)
  {
    if (disStep == 0)
    {
      return LCStorage.gameSpeed () + 2.0f;
    } else if (disStep == 1 || disStep == 2) {
      return LCStorage.gameSpeed () + 4.0f;
    }
    return LCStorage.gameSpeed () + 2.0f;
  }

  public static float animSpeedMakeMove ()
  {
    return 7.0f + LCStorage.gameSpeed ();
  }

  public static float animSpeedTrumpSelection(int disStep = 0)
  {
    if (disStep == 0)
    {
      return LCStorage.gameSpeed () + 2.0f;
    } else if (disStep == 1 || disStep == 2) {
      return LCStorage.gameSpeed () + 4.0f;
    }
    return LCStorage.gameSpeed () + 2.0f;
  }

  /// <summary>
  /// Adds 3 to the game speed, plus 1 more when the current game uses the ANDROID_CLASSIC UI mode.
  /// With speed 2 that gives 6 in that mode and 5 otherwise. Game.curGame must be set before this
  /// is called.
  /// </summary>
  public static float animSpeedHandMade (int disStep = 0)
  {
    return LCStorage.gameSpeed () + 3.0f
      + (Game.curGame.gameUIMode == CardsPlayMode.ANDROID_CLASSIC ? 1.0f : 0.0f);
  }

  public static IEnumerator DownloadAppPrefs() 
  {
    string action = "AppPrefs";
    WWW wwwData = new WWW (AppPrefModel.url);
    // Suspends the coroutine until the request has finished, so the checks below see the complete
    // response.
    yield return wwwData;
    LCLog.Debug ("DownloadAppPrefs(): " + wwwData.url);
    // Failure events are coded 1 for text that ProcessAppPrefs rejects, 2 for a response with no
    // text, and 3 for a network error, which also carries the error message.
    if (wwwData.error == null)
    {
      if (wwwData != null && wwwData.text != null) {
        if (AppPrefModel.ProcessAppPrefs (wwwData.text)) {
          // Only text that parsed successfully is stored, so a bad download leaves the previously
          // saved preferences in place.
          SaveAppPrefsFile (wwwData.text);
        } else {
          // JSON_conversion_error
          LCAnalytics.ApiEvent (action, "Fail", 1);
        }
      } else {
        // No_data_in_web_response
        LCAnalytics.ApiEvent (action, "Fail", 2);
      }
    } else {
      // Network_error
      var properties = new System.Collections.Generic.Dictionary<string, object> { { "error", wwwData.error } };
      LCAnalytics.ApiEvent (action, "Fail", 3, properties);
    }
  }

  /// <summary>
  /// Stores the raw preferences text under keyAppPrefs and flushes PlayerPrefs to disk before the
  /// update alert is considered. Any exception from these steps is reported as a failed save
  /// instead of propagating.
  /// </summary>
  public static void SaveAppPrefsFile(string data) 
  {
    try {
      PlayerPrefs.SetString(CardApp.keyAppPrefs, data);
      PlayerPrefs.Save ();
      LCAnalytics.ApiEvent("Save", "Success");
      AlertUpdate.ShowIfAvaialable (null);
    } catch {
      LCAnalytics.ApiEvent("Save", "Failed");
    }
  }
}
