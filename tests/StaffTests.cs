/*
 * Drives the staff screens through World's command runner and checks what they write to the
 * database tree and to the game's static state. OpenDbTester and StartGame are the two entry
 * paths: the first signs in on the landing page and opens the database test scene, and the second
 * starts a single-player game. Db reads back raw JSON after a short wait. Tests that need the
 * admin pop-up set two environment variables before the game starts. Dispose clears those
 * variables, the autoplay flag and any table data so no test sees another's leftovers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrateDor.Db;
using BrateDor.Multiplayer;
using Firebase.Database;
using Xunit;

/// <summary>The staff tools: the database test scene (BrateDorDbEg), the admin tester and the
/// feature tester.</summary>
public class StaffTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterwards, so this reset runs
    /// after every test in the class.
    /// </summary>
    public void Dispose()
    {
        LCDebugSetup.autoPlayGame = false;
        TablesPvt.clearExistingTableData();
        Environment.SetEnvironmentVariable("CARDGAME_FB_USER_NAME", null);
        Environment.SetEnvironmentVariable("CARDGAME_DEBUG_BUILD", null);
    }

    /// <summary>The raw JSON at a path of the database tree (null when nothing is there).</summary>
    static string Db(string path)
    {
        // The read only starts here; the wait below lets it complete before Result is taken.
        var read = FirebaseDatabase.DefaultInstance.GetReference(path).GetValueAsync();
        World.Run("wait 0.1");
        return read.Result.GetRawJsonValue();
    }

    /// <summary>Signs in with Facebook on the landing page, opens the database test scene and
    /// signs in there with its e-mail account; returns that account's id.</summary>
    static string OpenDbTester()
    {
        World.Launch();
        // The Facebook login has to finish, which is why there is a wait, before the landing
        // page's tester button is used.
        World.Run("LandingPage.actProfile", "LCLoginPopUp.actLogin", "wait 1", "LandingPage.actFireTester", "wait 0.5");
        Assert.Contains("== page BrateDorDbEgRoot", Screen.Describe());
        // The scene's own sign-in uses a separate e-mail account, and the command must report
        // True.
        Assert.Contains("returned True", World.Run("BrateDorDbEgRoot.actSignIn", "wait 0.5"));
        return BrateDorUtils.fireUserID;
    }

    [Fact]
    public void DbTesterPushesProfilesAndFriendsThenGoesBack()
    {
        // The "em-" prefix shows that the e-mail account, not the Facebook one, is the current
        // user.
        string me = OpenDbTester();
        Assert.StartsWith("em-", me);
        // Another user's friends book names our Facebook id.
        FirebaseDatabase.DefaultInstance.GetReference("friends-book/other").SetValueAsync(
            new Dictionary<string, object> { { "ub", "F3" }, { "c", new Dictionary<string, object> { { "100000000000001", true } } } });
        // Each upload and fetch writes asynchronously, so waits follow the fetch and the last
        // upload before anything is read back.
        World.Run("BrateDorDbEgRoot.actCreatePublicProfile", "BrateDorDbEgRoot.actCreatePrivateProfile", "BrateDorDbEgRoot.actUploadFaceFriends",
            "BrateDorDbEgRoot.actfetchFaceFriendsWithFriebaseAccount", "wait 0.5", "BrateDorDbEgRoot.actUploadFireFriends", "wait 0.5");

        // Both profile records carry the Facebook id from the landing-page login.
        Assert.Contains("\"nf\":\"UserN 1\"", Db("users-pub/" + me));
        Assert.Contains("\"ub\":\"100000000000001\"", Db("users-pub/" + me));
        Assert.Contains("\"fi\":\"100000000000001\"", Db("users-pvt/" + me));
        // The uploaded Facebook friends are the four sample ids.
        Assert.Equal("{\"SampleFaceUserID2\":true,\"SampleFaceUserID3\":true,\"SampleFaceUserID4\":true,\"SampleFaceUserID5\":true}", Db("friends-book/" + me + "/c"));
        // Because "other"'s friends book lists our Facebook id, the fetch maps "other" to its "ub"
        // value, giving {"other":"F3"}.
        Assert.Equal("{\"other\":\"F3\"}", Db("friends-fire/" + me + "/c"));
        // Reloading from storage shows the fire friends also reach the in-memory friends map.
        FrndsBook.reloadFaceFriendsFromStorage();
        Assert.Equal("F3", FrndsBook.myFriends["other"]);

        World.Run("BrateDorDbEgRoot.actBack", "wait 1");
        Assert.Contains("== page LandingPage", Screen.Describe());
        World.NoExceptions();
    }

    [Fact]
    public void DbTesterCreatesATableSendsPostsKicksMovesAndLeaves()
    {
        string me = OpenDbTester();
        // Creating a table takes longer than the other actions, hence the two-second wait.
        World.Run("BrateDorDbEgRoot.actCreateNewTable", "wait 2");
        // Both paths are only known after creation, from statics that the create step fills in.
        string pvt = TablesPvt.curGameDbPvtPath, pub = TablesPub.curTablePathNew;
        // The creator is listed in "oa" with the value "A", and it holds seat b1 under the name
        // "tester".
        Assert.Equal("{\"" + me + "\":\"A\"}", Db(pvt + "/oa"));
        Assert.Contains("\"bz\":{\"b1\":{\"nf\":\"tester\"}}", Db(pub));

        World.Run("BrateDorDbEgTable.actSendMove", "BrateDorDbEgTable.actSendChat", "BrateDorDbEgTable.actSendCards", "wait 0.5");
        // Each post's "ed" is stored as a quoted string, so the quotes are trimmed and the text
        // cleaned before comparing. The order follows the keys of the local fm map.
        var posts = TablesPvt.curTablePvtData.fm.Keys.Select(k => LCFireGame.CleanUpString(Db(pvt + "/fm/" + k + "/ed").Trim('"')));
        // The "fi" counter rises 5, 6, 7 in send order, and every post names the sender in "uf".
        Assert.Equal(new[] { "{\"ad\":\"Move Detail\",\"fi\":5,\"uf\":\"" + me + "\"}", "{\"ad\":\"Chat Detail\",\"fi\":6,\"uf\":\"" + me + "\"}",
            "{\"ad\":\"Cards Detail\",\"fi\":7,\"uf\":\"" + me + "\"}" }, posts);

        // Another player holds seat 3; the kick clears it.
        TablesPvt.setPlayerIDAtPos(2, "fb-1003");
        // Seat positions count from zero and bz keys from one, so position 2 is b3. This record
        // gives the kick something to remove.
        FirebaseDatabase.DefaultInstance.GetReference(pub + "/bz/b3").SetValueAsync(new Dictionary<string, object> { { "nf", "Cyrus" } });
        World.Run("BrateDorDbEgTable.actKickUser 2", "wait 0.5");
        Assert.Null(Db(pub + "/bz/b3"));

        // No game runs here, so the tester is no host and a move only records the table's new place.
        World.Run("BrateDorDbEgTable.actMoveTableToClosed", "wait 0.5");
        // Only the recorded location changes; the public record itself is still in place.
        Assert.Equal(BrateDorPubLocation.FULL, TablesPub.curPubActualLocation);
        Assert.NotNull(Db(pub));
        World.Run("BrateDorDbEgTable.actLeaveTable");
        // Leaving clears the current table id.
        Assert.Null(TablesPvt.curTableID);
        World.NoExceptions();
    }

    [Fact]
    public void DbTesterListsTheRoomsAndRequestsASeat()
    {
        string me = OpenDbTester();
        // This is an open room for game 602; listing reads rooms from this node.
        FirebaseDatabase.DefaultInstance.GetReference("tables-new/g602/v1/-T1").SetValueAsync(
            new Dictionary<string, object> { { "dr", 0 }, { "da", 0 }, { "tu", 1 } });
        World.Run("BrateDorDbEgRoot.actListGameRooms", "wait 0.5");
        Assert.Contains("== page BrateDorDbEgRooms", Screen.Describe());
        // Single fails unless exactly one room cell is listed, and that cell must carry the seeded
        // id.
        Assert.Equal("-T1", Commands.Candidates(typeof(BrateDorDbEgRoomCell)).Cast<BrateDorDbEgRoomCell>().Single().mRoomID);

        World.Run("BrateDorDbEgRoomCell.actJoin", "wait 0.5");
        // Joining records the game and room on our public profile, and a request with an "ed"
        // field under the room's tables-reqs entry.
        Assert.Equal("{\"ge\":602,\"pi\":\"-T1\"}", Db("users-pub/" + me + "/gm"));
        Assert.Contains("\"ed\":", Db("tables-reqs/g602/v1/-T1/pr/" + me));

        // Once the room has closed, listing again lists none.
        FirebaseDatabase.DefaultInstance.GetReference("tables-new/g602/v1/-T1").RemoveValueAsync();
        // Going back and listing again builds the list afresh from the database.
        World.Run("BrateDorDbEgRooms.actBack", "BrateDorDbEgRoot.actListGameRooms", "wait 0.5");
        Assert.Empty(Commands.Candidates(typeof(BrateDorDbEgRoomCell)));
        World.NoExceptions();
    }

    static void StartGame()
    {
        World.Launch();
        // A logged-in single-player game, so GamePage's tester buttons are reachable.
        World.Run("LandingPage.actProfile", "LCLoginPopUp.actLogin", "wait 1", "LandingPage.actSinglePlayer", "SelectGameCell.actStartGame", "wait 1");
    }

    [Fact]
    public void AdminTesterSwitchTurnsAutoplayOnAndOff()
    {
        // Both variables are needed; the next test shows that with either one missing the pop-up
        // closes itself.
        Environment.SetEnvironmentVariable("CARDGAME_FB_USER_NAME", "Alex Sample");
        Environment.SetEnvironmentVariable("CARDGAME_DEBUG_BUILD", "1");
        StartGame();
        World.Run("GamePage.actAdminTester", "wait 0.5");
        Assert.Contains("== pop-up AdminTester: actClose", Screen.Describe());
        Assert.Contains("autoplaySwitch: off", Screen.Describe());

        // A tap on the switch moves it and calls what its prefab binds it to, autoPlayDynamic.
        World.Run("set autoplaySwitch on", "AdminTester.set_autoPlayDynamic true");
        Assert.True(LCDebugSetup.autoPlayGame);
        Assert.Contains("returned True", World.Run("AdminTester.get_autoPlayDynamic"));

        // Reopening shows the switch on, so the pop-up reads its state from the flag rather than
        // keeping it.
        World.Run("AdminTester.actClose", "GamePage.actAdminTester", "wait 0.5");
        Assert.Contains("autoplaySwitch: on", Screen.Describe());
        World.Run("set autoplaySwitch off", "AdminTester.set_autoPlayDynamic false", "AdminTester.actClose");
        Assert.False(LCDebugSetup.autoPlayGame);
        World.NoExceptions();
    }

    [Fact]
    public void AdminTesterClosesItselfForOtherUsersAndInTheReleaseBuild()
    {
        // Debug build with no user name set.
        Environment.SetEnvironmentVariable("CARDGAME_DEBUG_BUILD", "1");
        StartGame();
        World.Run("GamePage.actAdminTester", "wait 0.5");
        Assert.DoesNotContain("pop-up AdminTester", Screen.Describe());

        // The user name is set, but this is no longer a debug build.
        Environment.SetEnvironmentVariable("CARDGAME_DEBUG_BUILD", null);
        Environment.SetEnvironmentVariable("CARDGAME_FB_USER_NAME", "Alex Sample");
        StartGame();
        World.Run("GamePage.actAdminTester", "wait 0.5");
        Assert.DoesNotContain("pop-up AdminTester", Screen.Describe());
        World.NoExceptions();
    }

    [Fact]
    public void FeatureTesterOpensAndCloses()
    {
        StartGame();
        World.Run("GamePage.actFeatureTester", "wait 0.5");
        // The pop-up's header lists its three commands.
        Assert.Contains("== pop-up FeatureTester: actClose actPreLoadAd actShowAd", Screen.Describe());
        World.Run("FeatureTester.actClose", "wait 0.5");
        Assert.DoesNotContain("pop-up FeatureTester", Screen.Describe());
        // A second open after a close works as well.
        World.Run("GamePage.actFeatureTester", "wait 0.5");
        Assert.Contains("pop-up FeatureTester", Screen.Describe());
        World.Run("FeatureTester.actClose");
        World.NoExceptions();
    }
}
