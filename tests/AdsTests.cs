/*
 * These tests drive the launched game with World.Run commands while the engine's log is on and
 * Console output goes to a StringWriter. They then compare the filtered "Ad: " and
 * "FirebaseAnalytics: " lines with expected sequences. The constructor resets the prefs, launches,
 * and only then starts capturing. Dispose undoes every switch a test may have set, points the
 * prefs url back at the shipped one, and resets the engine last. App prefs reach the game either
 * directly through ProcessAppPrefs, or through a temp file that the timed fetch reads.
 */
using System;
using System.IO;
using System.Linq;
using ChartboostSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The ads: the banner, the level-end interstitial and its network fallback, the rewarded
/// video preload, the feature tester; each step's analytics event is read from the prints.</summary>
public class AdsTests : IDisposable
{
    /// <summary>
    /// Kept so that Dispose can point Console back at it. Otherwise later tests would keep printing
    /// into this instance's writer.
    /// </summary>
    readonly TextWriter console = Console.Out;
    readonly StringWriter printed = new StringWriter();
    /// <summary>
    /// Static, so it is read once before any test changes AppPrefModel.url. Dispose writes it back
    /// after FetchedPrefs redirects the url.
    /// </summary>
    static readonly string shippedPrefsUrl = AppPrefModel.url;

    public AdsTests()
    {
        // Fresh prefs before the launch, so banner and ad-slot settings left over from an earlier
        // test do not carry over.
        AppPrefModel.curPrefs = new AppPrefModel.Root();
        World.Launch();
        StandInEngine.LogEnabled = true;
        Console.SetOut(printed);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        StandInEngine.LogEnabled = false;
        AdRequest.StandInFail = false;
        LCDebugSetup.autoPlayGame = false;
        LCDebugSetup.forcedRewardTestAdType = LCAdType.NONE;
        AppPrefModel.curPrefs = new AppPrefModel.Root();
        AppPrefModel.url = shippedPrefsUrl;
        StandInEngine.Reset();
    }

    // The app prefs that AdsPage fetches at 8 s.
    static void FetchedPrefs(string json)
    {
        string doc = Path.GetTempFileName();
        File.WriteAllText(doc, json);
        AppPrefModel.url = new Uri(doc).AbsoluteUri;
    }

    // The ads shown and the Firebase analytics events printed so far that contain one of the words.
    string Printed(params string[] words)
    {
        // Trimming each line removes a trailing '\r' from CRLF output. A line is kept only if it
        // starts with "Ad: " or "FirebaseAnalytics: " and contains at least one of the words. With
        // nothing kept, the result is "", which is what the "not shown" asserts compare against.
        return string.Join("\n", printed.ToString().Split('\n').Select(l => l.Trim())
            .Where(l => (l.StartsWith("Ad: ") || l.StartsWith("FirebaseAnalytics: ")) && words.Any(l.Contains)));
    }

    [Theory]
    [InlineData("{}", true)]
    [InlineData("{\"shbanr\":false}", false)]
    public void BannerShowsAfterFourSecondsUnlessThePrefsTurnItOff(string prefs, bool shown)
    {
        // Applied directly, so the test does not wait for the fetch. "{}" keeps the default with
        // the banner on.
        AppPrefModel.ProcessAppPrefs(prefs);
        World.Run("wait 3");
        Assert.Equal("", Printed("banner"));
        // 3 s plus 1.5 s puts the clock past four seconds, so the banner, if enabled, has been
        // printed by now.
        World.Run("wait 1.5");
        Assert.Equal(shown ? "Ad: admob shows banner ca-app-pub-ADMOB_PUBLISHER_ID/ADMOB_BANNER_AD_ID_CALL_BREAK" : "", Printed("banner"));
        World.NoExceptions();
    }

    [Fact]
    public void RoundSummaryShowsTheAdPreloadedWhenFourTricksArePlayed()
    {
        FetchedPrefs("{\"rndads\":[{\"at1\":8,\"at2\":1,\"at3\":3,\"at4\":6}]}"); // Facebook first
        LCDebugSetup.autoPlayGame = true; // the staff switch: the AI plays the local hand too
        World.Run("LandingPage.actSinglePlayer", "SelectGameCell.actStartGame", "wait 10", "press 3");
        // At most 60 half-second steps. If the round never reaches four tricks, the empty-Precache
        // assert below still runs and the sequence check fails.
        for (int i = 0; i < 60 && Round.curRound.tricks.Count < 4; i++) World.Run("wait 0.5");
        Assert.Equal("", Printed("Precache")); // trick 4 is on: nothing preloaded before it ends
        for (int i = 0; i < 120 && !Screen.Describe().Contains("pop-up AlertRoundOver"); i++) World.Run("wait 1");
        World.Run("wait 0.1"); // the ad closes at the frame after it shows

        Assert.Equal(string.Join("\n",
            "FirebaseAnalytics: AdsIntnl_Precache_SDK1",
            "FirebaseAnalytics: AdsSDK_FaceB_CatInterstitial AdStatus=CatInterstitial, AdBlocker=ALLOWED",
            "FirebaseAnalytics: AdsSDK_FaceB_LoadDone AdStatus=LoadDone, AdBlocker=ALLOWED",
            "FirebaseAnalytics: AdsSDK_FaceB_DisInterstitial AdStatus=DisInterstitial, AdBlocker=ALLOWED",
            "Ad: facebook shows interstitial FB_INTERSTITIAL_ID_CALL_BREAK",
            "FirebaseAnalytics: AdsSDK_FaceB_Displayed AdStatus=Displayed, AdBlocker=ALLOWED",
            "FirebaseAnalytics: Ads_ShowCache_SDK1",
            "FirebaseAnalytics: AdsSDK_FaceB_Closed AdStatus=Closed, AdBlocker=ALLOWED"),
            Printed("Precache", "AdsSDK_", "interstitial", "ShowCache_"));
        // Checked on the whole output, because Printed keeps no "Answers:" lines.
        Assert.Contains("Answers: ShowCacheAd", printed.ToString());
        World.NoExceptions();
    }

    // Slot 1 is Unity and slot 3 AdColony, which load nothing here; AdMob in slot 2 fails to load;
    // so Chartboost in slot 4 is preloaded and shown.
    [Fact]
    public void FeatureTesterPreloadsDownTheSlotsAndShowsTheFirstReady()
    {
        // Applied directly before any ad is requested. AdRequest.StandInFail then makes AdMob's
        // load fail, which matches LoadFailed in the expected sequence.
        AppPrefModel.ProcessAppPrefs("{\"rndads\":[{\"at1\":2,\"at2\":1,\"at3\":7,\"at4\":3}]}");
        AdRequest.StandInFail = true;
        World.Run("LandingPage.actSinglePlayer", "SelectGameCell.actStartGame", "GamePage.actFeatureTester",
            "FeatureTester.actPreLoadAd 1", "wait 1", "FeatureTester.actShowAd 1", "FeatureTester.actClose");

        Assert.Equal(string.Join("\n",
            "FirebaseAnalytics: AdsIntnl_Precache_SDK1",
            "FirebaseAnalytics: AdsIntnl_Precache_SDK2",
            "FirebaseAnalytics: AdsSDK_AdMob_LoadFailed AdStatus=LoadFailed, AdBlocker=ALLOWED",
            "FirebaseAnalytics: AdsIntnl_Precache_SDK3",
            "FirebaseAnalytics: AdsIntnl_Precache_SDK4",
            "FirebaseAnalytics: AdsSDK_ChartB_LoadDone AdStatus=LoadDone, AdBlocker=ALLOWED",
            "FirebaseAnalytics: AdsSDK_AdMob_NAInterstitial AdStatus=NAInterstitial, AdBlocker=ALLOWED",
            "Ad: chartboost shows interstitial Level Complete",
            "FirebaseAnalytics: Ads_ShowCache_SDK4"),
            Printed("Precache", "LoadFailed", "LoadDone", "NAInterstitial", "Ad: ", "ShowCache_"));
        World.NoExceptions();
    }

    [Fact]
    public void APaidAdsFreeShowsNoBannerAndNoInterstitial()
    {
        FetchedPrefs("{}");
        LCInApp.instance.RefreshProducts(); // a loaded store, whatever earlier tests left
        World.Run("wait 1");
        // MarkPaid makes only the next purchase of this id paid. That purchase reaches
        // ProcessPurchase with a receipt instead of OnPurchaseFailed.
        StandInStore.MarkPaid("loco.adsfree");
        Assert.Null(LCInApp.BuyProductID("loco.adsfree"));
        try
        {
            World.Run("wait 4", "LandingPage.actSinglePlayer", "SelectGameCell.actStartGame", "GamePage.actFeatureTester",
                "FeatureTester.actPreLoadAd 1", "wait 1", "FeatureTester.actShowAd 1", "FeatureTester.actClose");
            Assert.True(InAppCons.IsAppAdFree());
            Assert.Equal("", Printed("Ad: ", "AdsIntnl", "ShowCache"));
            World.NoExceptions();
        }
        finally
        {
            // A new Initialize builds new Product objects without receipts, so later tests no
            // longer see the ads-free purchase.
            LCInApp.instance.RefreshProducts(); // a store without the receipt, for the other tests
            World.Run("wait 1");
        }
    }

    [Fact]
    public void ThemeStorePreloadsUnityAndChartboostRewardedVideos()
    {
        World.Run("LandingPage.actStore", "wait 1", "AlertThemeSelector.actClose");

        // Either SDK slot may be precached first. The Unity preload line must come right after it.
        Assert.Matches("RewAds_Precache_RewVid_SDK[12]\nFirebaseAnalytics: Ads_UnityAd_Preload", Printed("FirebaseAnalytics: RewAds", "UnityAd"));
        Assert.True(Chartboost.hasRewardedVideo(CBLocation.IAPStore));
        World.NoExceptions();
    }

    [Fact]
    public void UnderTheAdMobOverrideTheStorePreloadsAnAdMobVideo()
    {
        // With the override set, offering a video for theme cell 3 shows an AdMob rewarded video
        // instead of the usual networks.
        LCDebugSetup.forcedRewardTestAdType = LCAdType.ADMOB;
        World.Run("LandingPage.actStore", "wait 1", "ThemePreviewCell[3].actSelect", "AlertThemeSelector.actOfferVideo", "wait 1", "AlertThemeSelector.actClose");

        Assert.Equal("Ad: admob shows rewarded video ca-app-pub-ADMOB_PUBLISHER_ID/ADMOB_REWARDED_AD_ID_CALL_BREAK", Printed("rewarded video"));
        World.NoExceptions();
    }
}
