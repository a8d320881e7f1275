/*
 * Drives the running program through World.Run command scripts and checks what Screen.Describe
 * renders, which components are alive in StandInEngine.Objects, what PlayerPrefs holds and what is
 * printed to the console. Most tests reach a game through Play, which launches, starts a game from
 * the picker, bids and lets autoplay run for a set time. Others open menus from the landing page
 * or an online lobby. Dispose resets the static autoplay flag and the sound and vibrate switches,
 * which tests change and later tests would otherwise inherit.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The in-game menus and pop-ups: moves of the round, trump, new game and exit, rules,
/// settings, toasts and the welcome.</summary>
public class MenusTests : IDisposable
{
    /// <summary>
    /// xUnit calls this after each test, so a test that fails partway still leaves autoplay off and
    /// sound and vibration on for the next one.
    /// </summary>
    public void Dispose()
    {
        LCDebugSetup.autoPlayGame = false;
        LCStorage.setSoundState(LCStorage.SwitchStateEnum.ON);
        LCStorage.vibrateState = LCStorage.SwitchStateEnum.ON;
    }

    /// <summary>
    /// Re-reads the whole description on each call, so call it again after each command rather than
    /// keeping an old copy.
    /// </summary>
    static string Screen() { return global::Screen.Describe(); }

    /// <summary>
    /// Collects everything written to the console while the given commands run, so tests can check
    /// that a line such as "Sound:" or "Vibrate" was or was not printed.
    /// </summary>
    static string Printed(params string[] lines)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        // The finally puts the real console back even when a command throws; otherwise later
        // output would go into this discarded writer.
        try { World.Run(lines); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>A local game of the n-th game in the picker, the local player's bid made and the AI
    /// playing the local seat for the given seconds.</summary>
    static void Play(int game, float seconds)
    {
        World.Launch();
        // Seeding after launch makes the deal and the AI's choices repeat from run to run, so
        // trick counts and card names are predictable.
        UnityEngine.Random.InitState(7);
        // The 8-second wait lets the deal finish before AlertBid is used, and "press 3" makes the
        // local bid of 3.
        World.Run("LandingPage.actSinglePlayer", "SelectGameCell[" + game + "].actStartGame", "wait 8", "AlertBid.actSeeCards", "press 3");
        // Autoplay is on only for the timed wait, so commands that follow act on the game by hand.
        LCDebugSetup.autoPlayGame = true;
        World.Run("wait " + seconds);
        LCDebugSetup.autoPlayGame = false;
    }

    /// <summary>
    /// Returns true while any live object carries a T component; tests use it to tell whether
    /// music, a toast or a pop-up still exists.
    /// </summary>
    static bool Live<T>() where T : Component { return StandInEngine.Objects.Any(o => o.GetComponent<T>() != null); }

    [Fact]
    public void CardsListTheTricksOfTheRoundAndTrumpTellsTheSuit()
    {
        Play(1, 10);
        World.Run("GamePage.actTrump", "GamePage.actCards");

        string shown = Screen();
        Assert.Contains("plrSystem: \"Trump color is Spades\"", shown);
        var tricks = Round.curRound.tricks;
        Assert.True(tricks.Count >= 3);
        for (int i = 0; i < tricks.Count; i++)
        {
            // Expected row for trick i: its title and then its cards sorted by seat index, for
            // example ": \"Trick 1\" (a) (b) (c) (d)" followed by a newline.
            var cells = new[] { "\"Trick " + (i + 1) + "\"" }.Concat(tricks[i].playedCards.OrderBy(c => c.playerRef.index).Select(c => "(" + c.imageSprite.name + ")"));
            // Carriage returns are stripped so that the "\n" at the end of the row matches
            // whichever line ending the description uses.
            Assert.Contains(": " + string.Join(" ", cells) + "\n", shown.Replace("\r", ""));
        }
        // No row exists for the trick after the last one played, so the list stops at tricks that
        // really happened.
        Assert.DoesNotContain("\"Trick " + (tricks.Count + 1) + "\"", shown);

        World.Run("press Close");
        Assert.Contains("open pop-ups: none", Screen());
        World.NoExceptions();
    }

    [Fact]
    public void HomeStartsANewGameAfreshAndOpensTheThemes()
    {
        Play(1, 6);
        Game played = Game.curGame;
        World.Run("GamePage.actHome", "press Single Player", "wait 8");

        // A new Game object, one round, 13 cards per seat and exactly 52 Card objects together
        // show that nothing from the old game carried over.
        Assert.NotSame(played, Game.curGame);
        Assert.Single(Game.curGame.rounds);
        Assert.All(Game.curGame.players, p => Assert.Equal(13, p.cards.Count));
        Assert.Equal(52, StandInEngine.Objects.Count(o => o.GetComponent<Card>() != null));
        Assert.Contains("open pop-ups: AlertBid", Screen());

        World.Run("GamePage.actHome", "AlertNewGame.actChangeTheme");
        Assert.Contains("open pop-ups: AlertBid, AlertThemeSelector", Screen());
        World.NoExceptions();
    }

    [Fact]
    public void ExitReturnsToTheLandingPageFromWhichANewGameStartsCleanly()
    {
        Play(1, 6);
        Game played = Game.curGame;
        World.Run("GamePage.actHome", "AlertNewGame.actExit", "wait 1");

        Assert.StartsWith("== page LandingPage", Screen());
        Assert.DoesNotContain("GamePage", Screen());
        // Exiting clears the abandoned game's players.
        Assert.Null(played.players);

        World.Run("LandingPage.actSinglePlayer", "SelectGameCell[1].actStartGame", "wait 8");
        Assert.Single(Game.curGame.rounds);
        Assert.Contains("scoreText: \"Round 1 | 5\"", Screen());
        Assert.Equal(52, StandInEngine.Objects.Count(o => o.GetComponent<Card>() != null));
        Assert.Contains("open pop-ups: AlertBid", Screen());
        World.NoExceptions();
    }

    [Theory]
    [InlineData(1, "Call break is Strategic")]
    [InlineData(2, "Spades is a trick-taking card game")]
    [InlineData(3, "Hokm literally means")]
    [InlineData(4, "(Hindi for “Collect the tens”)")]
    [InlineData(5, "Tarneeb is Arabic word")]
    public void HelpShowsTheRulesOfTheGameBeingPlayed(int game, string rules)
    {
        World.Launch();
        World.Run("LandingPage.actSinglePlayer", "SelectGameCell[" + game + "].actStartGame", "wait 1", "GamePage.actHelp");

        Assert.Contains(rules, Screen());
        // Splitting on the heading gives one more piece than there are matches, so a result of 1
        // means the rules were shown exactly once.
        Assert.Equal(1, Screen().Split("Few Facts").Length - 1);
        World.NoExceptions();
    }

    [Fact]
    public void RulesOnTheLandingPageBeforeAnyGameAreTheAppsOwnGame()
    {
        World.Launch();
        World.Run("LandingPage.actRules");

        Assert.Contains("Call break is Strategic", Screen());
        World.NoExceptions();
    }

    [Fact]
    public void SettingsAreSavedShownAgainAndObeyed()
    {
        World.Launch();
        World.Run("wait 0.5", "LandingPage.actSettings");
        Assert.Contains("soundSwitch: on", Screen());
        Assert.True(Live<LCMusic>());

        World.Run("set soundSwitch off", "set vibrateSwitch off", "set speedSlider 0.8", "press btnApply");
        // The default of -1 fails the check if the key was never saved; 0 is the stored off state.
        Assert.Equal(0, PlayerPrefs.GetInt("LCSoundState", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("LCVibrateState", -1));
        Assert.False(Live<LCMusic>());
        Assert.DoesNotContain("Sound:", Printed("LandingPage.actBuyPro"));

        World.Run("LandingPage.actSinglePlayer", "SelectGameCell.actStartGame", "wait 1", "GamePage.actSettings");
        Assert.Contains("soundSwitch: off", Screen());
        Assert.Contains("vibrateSwitch: off", Screen());
        Assert.Contains("speedSlider: value 0.8", Screen());
        // The slider value of 0.8 has reached the speed that animSpeedMakeMove returns.
        Assert.Equal(7.8f, CardApp.animSpeedMakeMove(), 3);

        // Cancel still keeps these edits: the music comes back and the speed is saved as 0.5.
        World.Run("set soundSwitch on", "set speedSlider 0.5", "AlertSettings.actCancel");
        Assert.True(Live<LCMusic>());
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("LCSpeedState"), 3);
        World.NoExceptions();
    }

    [Fact]
    public void VibrateOffKeepsTheDeviceStillInAnOnlineGame()
    {
        World.Launch();
        World.Run("wait 0.5", "LandingPage.actSettings", "set vibrateSwitch off", "AlertSettings.actCancel",
            "LandingPage.actMultiPlayer", "wait 1", "LCLoginPopUp.actLogin", "wait 2", "AlertMultiPlayer.actHostTable", "wait 2");

        // Only the start of the game is captured, which is when a vibration line would be printed.
        string played = Printed("AlertMLPRealTimeSel.actStartGame", "wait 10");
        Assert.Contains("open pop-ups: AlertBid", Screen());
        Assert.DoesNotContain("Vibrate", played);
    }

    [Fact]
    public void ChatToastShowsBesideTheSendersSeatAndGoes()
    {
        World.Launch();
        World.Run("wait 0.5", "LandingPage.actMultiPlayer", "wait 1", "LCLoginPopUp.actLogin", "wait 2", "AlertMultiPlayer.actHostTable", "wait 2");

        // Seat index 2 is reported as "Player 3" in the toast text.
        LCMultiMsging.RecievedChat(2, "hello");
        World.Run("wait 0.1");
        Assert.Contains("message: \"Player 3 > hello\"", Screen());
        var toast = StandInEngine.Objects.Select(o => o.GetComponent<AlertToast>()).Single(t => t != null);
        Assert.Equal(-200, toast.transform.localPosition.y); // the third seat, the bottom row

        // 5.5 seconds is long enough for the toast to remove itself.
        World.Run("wait 5.5");
        Assert.False(Live<AlertToast>());
        World.NoExceptions();
    }

    [Fact]
    public void TrumpBrokenToastShowsWhenSpadesAreBrokenAndGoes()
    {
        Play(2, 0);
        LCDebugSetup.autoPlayGame = true;
        // Runs single frames, up to 3000, until the toast appears, so the check comes right after
        // spades break and cannot miss the toast's short life the way a fixed wait could.
        for (int i = 0; i < 3000 && !Live<TrumpBrokenToast>(); i++) StandInEngine.RunFrame();
        World.Run("wait 0.1");
        Assert.Contains("txtTitle: \"Spades Broken\"", Screen());
        Assert.True(Round.curRound.isTrumpBroken);

        World.Run("wait 2");
        Assert.False(Live<TrumpBrokenToast>());
        World.NoExceptions();
    }
}
