using System;
using System.Globalization;
using System.IO;
using Facebook.Unity;
using Firebase.Database;
using UnityEngine;
using Xunit;

/// <summary>The landing page: start-up, app prefs and the update prompt, rate us, share and write to
/// us, sign-in, sound, and the saved coins and items.</summary>
public class LandingTests : IDisposable
{
    /// <summary>
    /// Read once, before any test redirects AppPrefModel.url, so that Dispose can restore it.
    /// </summary>
    static readonly string shippedPrefsUrl = AppPrefModel.url;

    public void Dispose()
    {
        AppPrefModel.url = shippedPrefsUrl;
        AppPrefModel.curPrefs = new AppPrefModel.Root();
        FB.StandInRefuse = false;
        LCStorage.setSoundState(LCStorage.SwitchStateEnum.ON);
        Environment.SetEnvironmentVariable("CARDGAME_OFFLINE", null);
        Environment.SetEnvironmentVariable("CARDGAME_FB_USER_ID", null);
    }

    /// <summary>
    /// global:: is needed because this method's own name hides the Screen type inside the class.
    /// </summary>
    static string Screen() { return global::Screen.Describe(); }

    /// <summary>What the stand-ins and the game's log print while this runs.</summary>
    static string Printed(Action run)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        // Console and the log flag are restored in finally even when run throws. The exception
        // then propagates and nothing is returned.
        Console.SetOut(output);
        StandInEngine.LogEnabled = true;
        try { run(); }
        finally { Console.SetOut(console); StandInEngine.LogEnabled = false; }
        return output.ToString();
    }

    /// <summary>
    /// Runs the given command lines and returns everything printed meanwhile.
    /// </summary>
    static string Printed(params string[] lines) { return Printed(() => World.Run(lines)); }

    /// <summary>
    /// The result is positive for a stored date in the future. For example, a date set two days
    /// ahead reads just under 2, which is why the asserts use ranges such as 1.99 to 2.
    /// </summary>
    static double DaysUntil(string key) { return (DateTime.Parse(PlayerPrefs.GetString(key)) - DateTime.UtcNow).TotalDays; }

    /// <summary>Launches with the app prefs document served from a file of this text.</summary>
    static void LaunchWithAppPrefs(string json)
    {
        // The GUID gives each launch its own file, so documents from different tests never mix.
        string file = Path.Combine(Path.GetTempPath(), "cardgame-appprefs-" + Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(file, json);
        AppPrefModel.url = new Uri(file).AbsoluteUri;
        World.Launch();
    }

    static object Db(string path)
    {
        // The read completes through the engine's frames, so 0.1 s is waited first. Checking
        // IsCompleted makes an unfinished read fail the test instead of blocking on Result.
        var read = FirebaseDatabase.DefaultInstance.GetReference(path).GetValueAsync();
        World.Run("wait 0.1");
        Assert.True(read.IsCompleted);
        return read.Result.Value;
    }

    static void SignIn() { World.Run("wait 0.5", "LandingPage.actProfile", "LCLoginPopUp.actLogin", "wait 1"); }

    [Fact]
    public void StartUpShowsTheTitleThemeAndMusicAndKeepsTheInstallDate()
    {
        World.Launch();
        string installed = PlayerPrefs.GetString("installDateKey");
        // The install date must be written within a minute of now at first launch.
        Assert.InRange((DateTime.UtcNow - DateTime.Parse(installed)).TotalMinutes, -1, 1);
        Assert.Contains("gameNameText: \"CALL BREAK\"", Screen());
        Assert.Contains("imageBG: (0_landing_bg)", Screen());
        Assert.Contains(StandInEngine.Objects, g => g.GetComponent<LCMusic>() != null);

        World.Restart();
        // A restart must keep the first install date rather than overwrite it.
        Assert.Equal(installed, PlayerPrefs.GetString("installDateKey"));
        World.NoExceptions();

        // The dates saved under one device language are read back under another.
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            // Dates are saved while the culture is French and read back after a restart under US
            // English. Opening Rate Us there must work and raise no exception.
            CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
            World.Launch();
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            World.Restart();
            World.Run("LandingPage.actRateUs", "wait 1");
        }
        finally { CultureInfo.CurrentCulture = culture; }
        Assert.Contains("pop-up AlertRateUs", Screen());
        World.NoExceptions();
    }

    [Fact]
    public void AppPrefsAreFetchedKeptAndANewerVersionPromptsAnUpdate()
    {
        string doc = "{ \"version\": { \"at\": \"New tables\", \"av\": \"1.1\" }, \"shbanr\": false }";
        LaunchWithAppPrefs(doc);
        World.Run("wait 7");
        // At 7 s the document has not been fetched yet. By 9 s it is stored exactly as served and
        // its settings are applied.
        Assert.False(PlayerPrefs.HasKey(CardApp.keyAppPrefs));

        World.Run("wait 2");
        Assert.Equal(doc, PlayerPrefs.GetString(CardApp.keyAppPrefs));
        Assert.False(AppPrefModel.curPrefs.shbanr);
        Assert.Contains("updatetxt: \"Changes:  New tables", Screen());

        // Pressing Update Now opens the store URL and closes the prompt.
        Assert.Contains("OpenURL: market://details?id=com.cardgame.app", Printed("AlertUpdate.actUpdateNow"));
        Assert.Contains("open pop-ups: none", Screen());
        World.NoExceptions();
    }

    [Fact]
    public void OfflineNothingIsFetchedAndNoErrorShows()
    {
        // With CARDGAME_OFFLINE set, the prefs are never fetched, even though a newer version is
        // on offer, and no pop-up appears.
        Environment.SetEnvironmentVariable("CARDGAME_OFFLINE", "1");
        LaunchWithAppPrefs("{ \"version\": { \"av\": \"1.1\" } }");
        World.Run("wait 9");

        Assert.False(PlayerPrefs.HasKey(CardApp.keyAppPrefs));
        Assert.Contains("open pop-ups: none", Screen());
        World.NoExceptions();
    }

    // The prompt shows only for a newer version, at most once in 12 hours; -1: never shown before.
    [Theory]
    [InlineData("1.0", -1, false)]
    [InlineData("0.9", -1, false)]
    [InlineData("1.1", 11, false)]
    [InlineData("1.1", 13, true)]
    public void UpdatePromptNeedsANewerVersionAndTwelveHours(string available, int hoursSinceShown, bool shown)
    {
        LaunchWithAppPrefs("{ \"version\": { \"av\": \"" + available + "\" } }");
        // With -1 the key stays unset. Otherwise the last prompt time is written in the universal
        // "U" format, so 11 hours ago stays silent while 13 hours ago prompts.
        if (hoursSinceShown >= 0)
            PlayerPrefs.SetString("KeyLastReqUpdate", DateTime.UtcNow.AddHours(-hoursSinceShown).ToString("U"));
        World.Run("wait 9");

        Assert.Equal(shown, Screen().Contains("pop-up AlertUpdate"));
        if (shown)
        {
            World.Run("AlertUpdate.actCancel");
            Assert.Contains("open pop-ups: none", Screen());
        }
    }

    [Fact]
    public void RateUsShowsOnItsOwnWhenDueAndAHighRatingLeadsToTheSecondPanel()
    {
        World.Launch();
        Assert.Contains("open pop-ups: none", Screen());
        // The first launch shows nothing and sets the next rate date two days ahead.
        Assert.InRange(DaysUntil("RateNextDateKey"), 1.99, 2);

        // A date one day in the past makes the prompt open by itself at the next start.
        PlayerPrefs.SetString("RateNextDateKey", DateTime.UtcNow.AddDays(-1).ToString("U"));
        World.Restart();
        Assert.Contains("open pop-ups: AlertRateUs", Screen());

        // A rating of 4 switches to the second panel and sets the next date to one day in the
        // past.
        World.Run("AlertRateUs.actRate 4");
        Assert.False(AlertRateUs.curInstance.content1.gameObject.activeSelf);
        Assert.True(AlertRateUs.curInstance.content2.gameObject.activeSelf);
        Assert.InRange(DaysUntil("RateNextDateKey"), -1.01, -0.99);
    }

    // Opened from the landing page's button before the prompt is due.
    [Theory]
    [InlineData("AlertRateUs.actRate 2", 30)]
    [InlineData("AlertRateUs.actRate 3", 15)]
    [InlineData("AlertRateUs.actMaybeLater", 6)]
    [InlineData("AlertRateUs.actRateNow", 20)]
    [InlineData("AlertRateUs.actCancel", 7)]
    public void EachAnswerSetsTheNextRateDate(string answer, int days)
    {
        // Each answer closes the pop-up and sets the next date that many days ahead: 30 for rating
        // 2, 15 for 3, 6 for maybe later, 20 for rate now, 7 for cancel.
        World.Launch();
        World.Run("wait 0.5", "LandingPage.actRateUs");
        Assert.Contains("open pop-ups: AlertRateUs", Screen());

        World.Run(answer);
        Assert.DoesNotContain("AlertRateUs", Screen());
        Assert.InRange(DaysUntil("RateNextDateKey"), days - 0.01, days);
    }

    [Fact]
    public void ShareWriteToUsLeaderboardsAchievementsAndExit()
    {
        World.Launch();
        string share = "Share: I am playing this awesome cards game Call Break";
        string printed = Printed("wait 0.5", "LandingPage.InviteFriends", "LandingPage.actWriteToUs",
            "LandingPage.actLeaderboard", "LandingPage.actAchievements");
        Assert.Contains(share, printed);
        Assert.Contains("OpenURL: mailto:support@cardgames.example?subject=Call%20Break%20Game%20Feedback", printed);
        Assert.Contains("Social.ShowLeaderboardUI", printed);
        Assert.Contains("Social.ShowAchievementsUI", printed);

        World.Run("LandingPage.actSinglePlayer", "SelectGameCell.actStartGame", "wait 2");
        // The game page shares the same text as the landing page. After a restart, Exit must set
        // the engine's quit request.
        Assert.Contains(share, Printed("GamePage.actShare"));
        World.Restart();
        World.Run("LandingPage.actExit");
        Assert.True(StandInEngine.QuitRequested);
        World.NoExceptions();
    }

    [Fact]
    public void SignInThroughFacebookAndFirebaseShowsTheUsersName()
    {
        World.Launch();
        World.Run("wait 0.5", "LandingPage.actProfile");
        Assert.Contains("open pop-ups: LCLoginPopUp", Screen());

        World.Run("LCLoginPopUp.actLogin", "wait 1");
        Assert.Contains("message: \"Welcome Player !\"", Screen());
        Assert.DoesNotContain("LCLoginPopUp", Screen());
        // The Firebase user id is the Facebook user id with the "fb-" prefix.
        Assert.Equal("fb-100000000000001", BrateDorUtils.fireUserID);
        World.NoExceptions();
    }

    [Fact]
    public void RefusedFacebookSignInShowsTheFailureToast()
    {
        // With the refusal flag on, the Facebook sign-in fails, the failure toast shows, and no
        // Firebase user id is set.
        FB.StandInRefuse = true;
        World.Launch();
        SignIn();

        Assert.Contains("message: \"Login Failed. Please retry!\"", Screen());
        Assert.True(string.IsNullOrEmpty(BrateDorUtils.fireUserID));
        World.NoExceptions();
    }

    [Fact]
    public void SoundsPlayThroughTheAudioSourceAndObeyTheSetting()
    {
        World.Launch();
        // A separate component plays the game-won clip directly. This shows effects go through the
        // same sound setting as button clicks.
        var example = new GameObject("example").AddComponent<AudioEffectExample>();
        string played = Printed("wait 0.5", "LandingPage.actBuyPro")
            + Printed(() => example.actPlayEffect((int)LCAudioEffects.EffectID.CLIP_GAME_WON));
        Assert.Contains("Sound: LCAudioEffects/btn_click_1", played);
        Assert.Contains("Sound: LCAudioEffects/game_won", played);

        // Once sound is OFF, neither the click nor the direct effect prints a "Sound:" line.
        LCStorage.setSoundState(LCStorage.SwitchStateEnum.OFF);
        played = Printed("LandingPage.actBuyPro")
            + Printed(() => example.actPlayEffect((int)LCAudioEffects.EffectID.CLIP_GAME_WON));
        Assert.DoesNotContain("Sound:", played);
    }

    [Fact]
    public void CoinsAndPotionsAreSavedEncryptedReadBackAndUploadedWhenSignedIn()
    {
        World.Launch();
        SignIn();
        IxvenexData.earnedCoins(25);
        IxvenexData.rewardPotions(2);
        World.Run("wait 0.5");

        string stored = PlayerPrefs.GetString("phlocaldevicesdata");
        // The saved device data is stored as digits only. The same string is uploaded under the
        // signed-in user and this device's id.
        Assert.Matches("^[0-9]+$", stored);
        Assert.Equal(stored, Db("users-pvt/fb-100000000000001/" + SystemInfo.deviceUniqueIdentifier));

        World.Restart();
        IxvenexData.earnedCoins(5);
        // After the restart the earlier awards are read back from storage, so the totals include
        // them plus the 5 coins just earned.
        Assert.Equal(80, IxvenexData.totalCoins());
        Assert.Equal(7, IxvenexData.totalPotions());
    }

    [Fact]
    public void DataStoredForAnotherUserIsWipedAtTheNextSave()
    {
        World.Launch();
        SignIn();
        IxvenexData.earnedCoins(30);
        // The 30 coins are earned under the first user, who then logs out. The next sign-in is a
        // different Facebook user.
        LCFirebase.AuthLogOut();

        Environment.SetEnvironmentVariable("CARDGAME_FB_USER_ID", "200000000000002");
        World.Restart();
        SignIn();
        IxvenexData.earnedCoins(5);
        World.Run("wait 0.5");

        // The second user's total of 50 does not include the first user's 30. The record uploaded
        // for them carries their own id and 0 in CS.t.
        Assert.Equal(50, IxvenexData.totalCoins());
        var saved = DeviceDataModel.DecryptDeviceData((string)Db("users-pvt/fb-200000000000002/" + SystemInfo.deviceUniqueIdentifier));
        Assert.Equal("fb-200000000000002", saved.PI);
        Assert.Equal(0, saved.CS.t);
    }
}
