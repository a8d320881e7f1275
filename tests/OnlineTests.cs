/*
 * Plays online tables with this program in one seat and the other side written straight into the
 * database, at the program's own paths and with payloads encoded by LCFireGame.WrapUpString and
 * decoded by CleanUpString. The static table field holds the current table ID. Pvt and Req build
 * paths from it, so a test's setup must set it before either is used. A seat request moves through
 * the statuses in its vs field: CREATED, CHALLENGE, HANDSHAKE, then SUCCESS, DENIED or FULL. Game
 * events travel as encrypted posts under the private table's fm node, each at a short key. Every
 * database helper runs the world briefly so the program's listeners react before the next check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrateDor.Db;
using BrateDor.Multiplayer;
using Firebase.Database;
using UnityEngine;
using Xunit;

/// <summary>Online tables through the program's own code against the database stand-in. The program
/// keeps one player per process, so the other player is played by this test's raw database writes,
/// shaped as the protocol: requests and feed posts encrypted with the program's own
/// LCFireGame.WrapUpString, at the paths the program uses.</summary>
public class OnlineTests
{
    /// <summary>
    /// Me is the uid the program signs in with, as the seat and request checks read back. Other is
    /// the uid under which the second player's writes are made.
    /// </summary>
    const string Me = "fb-100000000000001", Other = "fb-1002";

    /// <summary>
    /// Static and overwritten by each test's setup, so tests in this class depend on running one at
    /// a time.
    /// </summary>
    static string table;
    static string Pvt { get { return "tables-pvt/g8/v1/" + table; } }
    static string Req(string uid) { return "tables-reqs/g8/v1/" + table + "/pr/" + uid; }

    static string Screen() { return global::Screen.Describe(); }

    /// <summary>
    /// Starts the read and runs 0.1 seconds so the task completes, then returns the raw value: null
    /// for an empty path, a Dictionary for a node, or a leaf value, as the casts and null checks
    /// below expect.
    /// </summary>
    static object Db(string path)
    {
        var read = FirebaseDatabase.DefaultInstance.GetReference(path).GetValueAsync();
        World.Run("wait 0.1");
        return read.Result.Value;
    }

    /// <summary>
    /// A multi-path update in which each key is a full path from the root and a null value deletes
    /// that path; the leave and kick tests rely on that deletion.
    /// </summary>
    static void Write(Dictionary<string, object> paths)
    {
        FirebaseDatabase.DefaultInstance.RootReference.UpdateChildrenAsync(paths);
        World.Run("wait 0.1");
    }

    /// <summary>A feed post as another copy of the program writes it.</summary>
    static Dictionary<string, object> PostData(FeedEntryType type, string action, string uid)
    {
        // ad carries the action JSON as a string, fi the entry type and uf the poster's uid. The
        // whole object is encrypted into "ed", and "tc" is filled with the server's time.
        var data = new TablesPvt.FeedDecData { ad = action, fi = type, uf = uid };
        return new Dictionary<string, object> { { "ed", LCFireGame.WrapUpString(JsonUtility.ToJson(data)) }, { "tc", ServerValue.Timestamp } };
    }

    static void Post(string key, FeedEntryType type, string action, string uid)
    {
        Write(new Dictionary<string, object> { { Pvt + "/fm/" + key, PostData(type, action, uid) } });
    }

    static TablesPvt.FeedDecData Feed(string key)
    {
        var post = (Dictionary<string, object>)Db(Pvt + "/fm/" + key);
        // Returns null when the post is absent, which lets the leave tests assert that a seat's
        // info post was removed.
        return post == null ? null : JsonUtility.FromJson<TablesPvt.FeedDecData>(LCFireGame.CleanUpString((string)post["ed"]));
    }

    static TablesPub.BenchRequestEncrypto Request(string uid)
    {
        var req = (Dictionary<string, object>)Db(Req(uid));
        return JsonUtility.FromJson<TablesPub.BenchRequestEncrypto>(LCFireGame.CleanUpString((string)req["ed"]));
    }

    /// <summary>
    /// Writes a request as the uid's copy would. Extra paths passed in go in the same update, so
    /// they land together with the request. The 1-second wait gives the other side's listener time
    /// to answer.
    /// </summary>
    static void Answer(string uid, TablesPub.BenchRequestEncrypto req, Dictionary<string, object> more = null)
    {
        var paths = more ?? new Dictionary<string, object>();
        paths[Req(uid)] = new Dictionary<string, object> { { "ed", LCFireGame.WrapUpString(JsonUtility.ToJson(req)) }, { "tu", ServerValue.Timestamp } };
        Write(paths);
        World.Run("wait 1");
    }

    static void OpenLobby() { World.Run("LandingPage.actMultiPlayer", "wait 1", "LCLoginPopUp.actLogin", "wait 2"); }

    /// <summary>This copy hosts a table.</summary>
    static void Host()
    {
        World.Launch();
        OpenLobby();
        World.Run("AlertMultiPlayer.actHostTable", "wait 3");
        // Read from TablesPvt after hosting, so Pvt and Req point at the table the program just
        // created.
        table = TablesPvt.curTableID;
    }

    /// <summary>Bilal, in another copy, asks this host for seat 2 and answers its challenge.</summary>
    static TablesPub.BenchRequestEncrypto AskForSeat(string sessionKey = null)
    {
        // Opens a request for seat index 1 with status unset; the host is expected to reply with a
        // challenge.
        Answer(Other, new TablesPub.BenchRequestEncrypto { ub = "1002", nf = "Bilal", sv = "BBBB", po = 1 });
        var req = Request(Other);
        Assert.Equal(TablesPub.RequestStatus.CHALLENGE, req.vs);
        req.vs = TablesPub.RequestStatus.HANDSHAKE;
        // Normally echoes the host's own challenge back in sc; a given sessionKey replaces it, to
        // try a wrong answer.
        req.sc = sessionKey ?? req.sc;
        Answer(Other, req);
        return Request(Other);
    }

    /// <summary>Bilal joins this host's table and posts his player info, as his copy does once seated.</summary>
    static void SeatOther()
    {
        Assert.Equal(TablesPub.RequestStatus.SUCCESS, AskForSeat().vs);
        // The info post goes under BP, the key that the leave and kick tests later expect to be
        // removed.
        Post("BP", FeedEntryType.OwlData, "{\"nf\":\"Bilal\",\"ub\":\"1002\",\"uf\":\"" + Other + "\",\"po\":1}", Other);
        World.Run("wait 1");
    }

    /// <summary>A table as the lobby lists it.</summary>
    static Dictionary<string, object> PubTable(string name, long tu)
    {
        // tu is the listing time in milliseconds, which the idle-cleanup test backdates, and
        // bz/b1/nf is the seat-one name that the lobby shows as textPlr1.
        return new Dictionary<string, object> { { "dr", 0 }, { "da", 0 }, { "tu", tu },
            { "bz", new Dictionary<string, object> { { "b1", new Dictionary<string, object> { { "nf", name } } } } } };
    }

    /// <summary>Asha, in another copy, hosts a table; this copy joins its seat 2 through the lobby,
    /// and Asha's copy answers the request as LCFireGame does: challenge, then seat and success.</summary>
    static void JoinAsha()
    {
        World.Launch();
        // A fresh ID each run keeps this table's paths apart from anything earlier tests wrote.
        table = "T" + Guid.NewGuid().ToString("N");
        // One update creates the public listing and the private table with the remote host in seat
        // A; po maps a seat to a uid and oa maps a uid to a seat. It also writes the host's info
        // post AP.
        Write(new Dictionary<string, object> {
            { "tables-new/g8/v1/" + table, PubTable("Asha", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()) },
            { Pvt, new Dictionary<string, object> { { "tu", ServerValue.Timestamp },
                { "po", new Dictionary<string, object> { { "A", "fb-1001" } } }, { "oa", new Dictionary<string, object> { { "fb-1001", "A" } } },
                { "fm", new Dictionary<string, object> { { "AP", PostData(FeedEntryType.OwlData, "{\"nf\":\"Asha\",\"ub\":\"1001\",\"uf\":\"fb-1001\",\"po\":0}", "fb-1001") } } } } } });
        OpenLobby();
        Assert.Contains("textPlr1: \"Asha\"", Screen());
        // Joining cell 1 with argument 1 asks for seat index 1, as the po check below confirms.
        World.Run("MlpTableCell.actJoin 1", "wait 1");
        var req = Request(Me);
        Assert.Equal(TablesPub.RequestStatus.CREATED, req.vs);
        Assert.Equal(1, req.po);
        // Plays the remote host: the CREATED request is turned into a challenge carrying "ASHA" in
        // sc.
        req.vs = TablesPub.RequestStatus.CHALLENGE;
        req.sc = "ASHA";
        Answer(Me, req);
        req = Request(Me);
        // The program must answer HANDSHAKE with the challenge echoed unchanged.
        Assert.Equal(TablesPub.RequestStatus.HANDSHAKE, req.vs);
        Assert.Equal("ASHA", req.sc);
        // Seat B is claimed in its own write first; the SUCCESS answer then goes out in one update
        // with the uid-to-seat entry.
        Write(new Dictionary<string, object> { { Pvt + "/po/B", Me } });
        req.vs = TablesPub.RequestStatus.SUCCESS;
        Answer(Me, req, new Dictionary<string, object> { { Pvt + "/oa/" + Me, "B" } });
        World.Run("wait 2");
    }

    [Fact]
    public void HostingPublishesTheTableWithTheHostInSeatOne()
    {
        Host();
        Assert.Equal("Player", Db("tables-new/g8/v1/" + table + "/bz/b1/nf"));
        // The listing's tu must fall within the last minute.
        Assert.InRange(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - (long)Db("tables-new/g8/v1/" + table + "/tu"), 0, 60000);
        Assert.Equal(Me, Db(Pvt + "/po/A"));
        Assert.Equal("A", Db(Pvt + "/oa/" + Me));
        Assert.Contains("\"po\":0", Feed("AP").ad);
        Assert.Contains("txtPosition1: \"Player\"", Screen());
        Assert.Contains("txtPosition2: \":Waiting:\"", Screen());
        World.NoExceptions();
    }

    [Fact]
    public void JoiningThroughTheLobbySeatsThePlayerAfterTheHandshake()
    {
        JoinAsha();
        string screen = Screen();
        Assert.Contains("txtPosition1: \"Asha\"", screen);
        Assert.Contains("txtPosition2: \"Player\"", screen);
        Assert.Contains("\"po\":1", Feed("BP").ad);
        World.NoExceptions();
    }

    [Fact]
    public void TheHostSeatsOnlyAHandshakeCarryingItsOwnChallenge()
    {
        Host();
        // A handshake carrying "FAKE" is denied, and seat B stays empty.
        Assert.Equal(TablesPub.RequestStatus.DENIED, AskForSeat("FAKE").vs);
        Assert.Null(Db(Pvt + "/po/B"));

        var req = Request(Other);
        req.vs = TablesPub.RequestStatus.HANDSHAKE;
        // Retrying the same request with the host's session key as the answer now succeeds and
        // fills seat B.
        req.sc = BrateDorUtils.kFireLocoUserSessionKey;
        Answer(Other, req);
        Assert.Equal(TablesPub.RequestStatus.SUCCESS, Request(Other).vs);
        Assert.Equal(Other, Db(Pvt + "/po/B"));
        Assert.Equal("B", Db(Pvt + "/oa/" + Other));
        World.NoExceptions();
    }

    /// <summary>Asha's copy starts the game, deals (dealer Player 4, so Asha bids and leads first)
    /// and bids 3; this copy bids 4; Asha's copy bids for the two computer seats.</summary>
    static void StartAshasGame()
    {
        Post("AY", FeedEntryType.GameStart, "{\"xx\":1}", "fb-1001");
        World.Run("wait 2");
        // A fixed card order: "-0-1-2" and so on up to "-51".
        string deck = string.Concat(Enumerable.Range(0, 52).Select(i => "-" + i));
        Post("AD", FeedEntryType.RoundNew, "{\"rd\":1,\"cs\":\"" + deck + "\",\"dr\":3,\"mr\":0,\"di\":0}", "fb-1001");
        World.Run("wait 8");
        Post("AB0", FeedEntryType.Bid, "{\"pr\":0,\"rd\":1,\"bd\":3,\"ib\":false,\"bc\":0,\"di\":0}", "fb-1001");
        // "press 4" is the local bid, which later shows up in the feed as "bd":4.
        World.Run("wait 2", "press 4", "wait 2");
        Post("CB2X", FeedEntryType.Bid, "{\"pr\":2,\"rd\":1,\"bd\":2,\"ib\":false,\"bc\":2,\"di\":0}", "fb-1001");
        Post("DB3X", FeedEntryType.Bid, "{\"pr\":3,\"rd\":1,\"bd\":2,\"ib\":false,\"bc\":3,\"di\":0}", "fb-1001");
        World.Run("wait 2");
    }

    [Fact]
    public void MovesGoBothWaysThroughTheFeed()
    {
        JoinAsha();
        StartAshasGame();
        // The local bid was posted under BB1.
        Assert.Contains("\"bd\":4", Feed("BB1").ad);
        Assert.Contains("PlrInfoDisplay[4] plr4: \"Asha\" \"0 / 3\"", Screen());

        // The remote host's hand is known here because the program dealt the fixed deck itself.
        Card lead = Game.curGame.players[0].cards[0];
        Post("AM1", FeedEntryType.MoveMade, "{\"rd\":1,\"tk\":1,\"st\":" + (int)lead.suit + ",\"gv\":" + lead.gameVal + "}", "fb-1001");
        World.Run("wait 2");
        Assert.Contains("trick: " + global::Screen.CardCode(lead) + " Asha", Screen());

        var hand = Game.curGame.localPlayer.cards;
        // Plays a card of the led suit when the hand has one and otherwise the first card; the
        // drag drops it on the table.
        Card mine = hand.Find(c => c.suit == lead.suit) ?? hand[0];
        World.Run("drag " + global::Screen.CardCode(mine) + " 600 500", "wait 2");
        Assert.Contains("trick: " + global::Screen.CardCode(lead) + " Asha, " + global::Screen.CardCode(mine) + " Player", Screen());
        // The local move must be posted under BM1 with exactly this JSON, built from the card's
        // suit number and gameVal.
        Assert.Equal("{\"rd\":1,\"tk\":1,\"st\":" + (int)mine.suit + ",\"gv\":" + mine.gameVal + "}", Feed("BM1").ad);
        World.NoExceptions();
    }

    [Fact]
    public void ChatShowsInTheOtherCopysBubbleAndTranscript()
    {
        Host();
        SeatOther();
        Assert.Contains("txtPosition2: \"Bilal\"", Screen());

        // The chat post is written under BC with the message in ms.
        Post("BC", FeedEntryType.Jabs, "{\"ms\":\"Hello table\"}", Other);
        Assert.Contains("PlrInfoDisplay[2] plr2: \"Hello table\"", Screen());
        Assert.Contains("message: \"Bilal > Hello table\"", Screen());
        World.Run("AlertMLPRealTimeSel.actChat");
        // The transcript joins its lines with " / " and starts with the system welcome.
        Assert.Contains("contentTxt: \"System >  Welcome to multiplayer game! / Bilal > Hello table\"", Screen());

        World.Run("set enterTxtFieldContainer See you there", "AlertChat.actSend", "wait 1");
        Assert.Equal("{\"ms\":\"See you there\"}", Feed("AC").ad);
        Assert.Contains("PlrInfoDisplay[1] plr1: \"See you there\"", Screen());
        World.Run("AlertMLPRealTimeSel.actChat", "QuickChatCell[3].actSend", "wait 1");
        // The quick-chat send reuses key AC, so only the latest message can be read there.
        Assert.Equal("{\"ms\":\"Well played\"}", Feed("AC").ad);
        World.NoExceptions();
    }

    [Fact]
    public void ALeavingPlayersSeatGoesBackToABotAndTheHostsLeavingClosesTheTable()
    {
        Host();
        SeatOther();
        World.Run("AlertMLPRealTimeSel.actStartGame", "wait 3");
        Assert.Contains("PlrInfoDisplay[2] plr2: \"Bilal\"", Screen());
        // Bilal leaves: his copy removes his info, seat and access (LCFireGame.SendOwlLeft).
        Write(new Dictionary<string, object> { { Pvt + "/fm/BP", null }, { Pvt + "/po/B", null }, { Pvt + "/oa/" + Other, null } });
        World.Run("wait 1");
        Assert.Contains("PlrInfoDisplay[2] plr2: \"AI replaced Bilal's seat\" \"Player 2\"", Screen());

        World.Run("GamePage.actHome", "AlertNewGame.actExit", "wait 2");
        // The host's exit deletes both the private table and the in-progress listing.
        Assert.Null(Db(Pvt));
        Assert.Null(Db("tables-prog/g8/v1/" + table));
        World.NoExceptions();
    }

    [Fact]
    public void AJoinerLeavingKeepsTheTableForTheOthers()
    {
        JoinAsha();
        // Going back from the table, as the joiner, removes only this player's seat, access and
        // info post.
        World.Run("AlertMLPRealTimeSel.actBack", "wait 2");
        Assert.Null(Db(Pvt + "/po/B"));
        Assert.Null(Db(Pvt + "/oa/" + Me));
        Assert.Null(Feed("BP"));
        Assert.Equal("fb-1001", Db(Pvt + "/po/A"));
        Assert.NotNull(Feed("AP"));
        Assert.Equal("Asha", Db("tables-new/g8/v1/" + table + "/bz/b1/nf"));
        Assert.Contains("textPlr1: \"Asha\"", Screen());
        World.NoExceptions();
    }

    [Fact]
    public void TheHostKicksAPlayerWhoseTimerRanOut()
    {
        Host();
        SeatOther();
        World.Run("AlertMLPRealTimeSel.actStartGame", "wait 3");
        // Moves the game on by bidding 3 whenever AlertBid is open, for at most 30 steps, until
        // the other player is the one to bid; that player then never acts.
        for (int i = 0; i < 30 && Game.curGame.biddingPlayer != Game.curGame.players[1]; i++)
        {
            World.Run(Screen().Contains("pop-up AlertBid") ? "press 3" : "wait 1");
        }
        // The kick button is still absent after 30 seconds but present after 41; the time-out
        // falls between the two.
        World.Run("wait 30");
        Assert.DoesNotContain("[kickBtn]", Screen());
        World.Run("wait 11");
        Assert.Matches("PlrInfoDisplay\\[2\\] plr2: .*\"Bilal\".* \\[kickBtn\\]", Screen());

        // Kicking removes the player's seat, access entry and info post, and a computer takes over
        // the seat.
        World.Run("PlrInfoDisplay[2].KickPlayer", "wait 1");
        Assert.Null(Db(Pvt + "/po/B"));
        Assert.Null(Db(Pvt + "/oa/" + Other));
        Assert.Null(Feed("BP"));
        Assert.Matches("PlrInfoDisplay\\[2\\] plr2: .*\"Player 2\"", Screen());
        Assert.DoesNotContain("[kickBtn]", Screen());
        World.NoExceptions();
    }

    [Fact]
    public void APlayerWhoseInfoNeverArrivesIsKickedAfter15Seconds()
    {
        Host();
        Assert.Equal(TablesPub.RequestStatus.SUCCESS, AskForSeat().vs);
        // After 13 seconds without an info post the seat is still held; by 16 seconds it has been
        // freed.
        World.Run("wait 13");
        Assert.Equal(Other, Db(Pvt + "/po/B"));
        World.Run("wait 3");
        Assert.Null(Db(Pvt + "/po/B"));
        Assert.Contains("txtPosition2: \":Waiting:\"", Screen());
        World.NoExceptions();
    }

    [Fact]
    public void AKickedPlayerSeesAlertKickedAndCanPlayOnOrLeave()
    {
        // Both choices run the whole setup again, since the joining helper relaunches the program
        // each time.
        foreach (string choice in new[] { "AlertKicked.actContinueLocal", "AlertKicked.actRejoin" })
        {
            JoinAsha();
            Post("AY", FeedEntryType.GameStart, "{\"xx\":1}", "fb-1001");
            World.Run("wait 2");
            // Asha's copy kicks this player (LCMultiMsging.KickPlayer).
            Write(new Dictionary<string, object> { { Pvt + "/fm/BP", null }, { Pvt + "/po/B", null }, { Pvt + "/oa/" + Me, null } });
            World.Run("wait 1");
            Assert.Contains("kickText: \"Reason: Slow game play", Screen());

            World.Run(choice, "wait 8");
            Assert.DoesNotContain("AlertKicked", Screen());
            if (choice.EndsWith("Local"))
            {
                Assert.Equal(Game.GameMode.LOCAL, Game.gameMode);
                Assert.Contains("hand Player: ", Screen());
                Assert.Contains("\"Player 1\"", Screen());
            }
            else
            {
                Assert.Contains("== page LandingPage", Screen());
            }
        }
        World.NoExceptions();
    }

    [Fact]
    public void TheLobbyKeepsListingWhenTheSignInIsReportedAgain()
    {
        World.Launch();
        Write(new Dictionary<string, object> { { "tables-new/g8/v1/T5", PubTable("Asha", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()) } });
        OpenLobby();
        // Reporting the sign-in a second time must not clear or stop the lobby list.
        World.Run("AlertMultiPlayer.UpdateLoginStatus", "wait 1");
        Assert.Contains("textPlr1: \"Asha\"", Screen());
        World.NoExceptions();
    }

    [Fact]
    public void TheLobbyStopsListingOnceTheGameStarts()
    {
        Host();
        World.Run("AlertMLPRealTimeSel.actStartGame", "wait 2");
        Write(new Dictionary<string, object> { { "tables-new/g8/v1/T2", PubTable("Cyrus", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()) } });
        World.Run("wait 1");
        // Once the game starts, a table added later produces no lobby cell.
        Assert.Empty(Commands.Candidates(typeof(MlpTableCell)));
        World.NoExceptions();
    }

    [Fact]
    public void ARequestForAnotherTableWithdrawsTheFirst()
    {
        World.Launch();
        long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        Write(new Dictionary<string, object> { { "tables-new/g8/v1/T3", PubTable("Asha", now) }, { "tables-new/g8/v1/T4", PubTable("Cyrus", now) } });
        OpenLobby();
        World.Run("MlpTableCell[1].actJoin 2", "wait 1");
        // table is set from the first join so that Req(Me) points at that table's request.
        table = TablesPub.curTablePubData.tableID;
        Assert.NotNull(Db(Req(Me)));

        World.Run("MlpTableCell[2].actJoin 2", "wait 1");
        // table still names the first table here, so this shows the first request was withdrawn
        // when the second was made.
        Assert.Null(Db(Req(Me)));
        table = TablesPub.curTablePubData.tableID;
        Assert.NotNull(Db(Req(Me)));
        World.NoExceptions();
    }

    [Fact]
    public void OpeningTheLobbyClearsOneTableIdleForOverTenMinutes()
    {
        World.Launch();
        // Sets BrateDorMaintenance's private lastFetchTime to the earliest date, so opening the
        // lobby treats the last fetch as long past.
        typeof(BrateDorMaintenance).GetField("lastFetchTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, DateTime.MinValue);
        long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        // T9 is 9 minutes old and must stay; T11 is 11 minutes old in all three listings.
        var paths = new Dictionary<string, object> { { "tables-new/g8/v1/T9", PubTable("Nine", now - 9 * 60000) } };
        foreach (string list in new[] { "tables-new", "tables-prog", "tables-full" })
            paths[list + "/g8/v1/T11"] = PubTable("Eleven", now - 11 * 60000);
        paths["tables-pvt/g8/v1/T11/po/A"] = "fb-1011";
        // The request's tu is backdated as well.
        paths["tables-reqs/g8/v1/T11/pr/fb-1012/tu"] = now - 11 * 60000;
        Write(paths);
        OpenLobby();
        World.Run("wait 1");
        foreach (string list in new[] { "tables-new", "tables-prog", "tables-full", "tables-pvt", "tables-reqs" })
            Assert.Null(Db(list + "/g8/v1/T11"));
        Assert.Equal("Nine", Db("tables-new/g8/v1/T9/bz/b1/nf"));
        World.NoExceptions();
    }

    [Fact]
    public void AFullTableAnswersFullAndKeepsTheLastSeatGiven()
    {
        Host();
        string[] seats = { "B", "C", "D" };
        // Four guests ask in turn. The first three fill seats B, C and D in order, and the fourth
        // finds the table full.
        for (int i = 0; i < 4; i++)
        {
            string uid = "fb-200" + i;
            Answer(uid, new TablesPub.BenchRequestEncrypto { ub = "200" + i, nf = "Guest" + i, sv = "GGGG", po = 1 });
            var req = Request(uid);
            if (i == 3)
            {
                Assert.Equal(TablesPub.RequestStatus.FULL, req.vs);
                break;
            }
            // The handshake keeps the host's challenge in sc unchanged, so it is accepted.
            req.vs = TablesPub.RequestStatus.HANDSHAKE;
            Answer(uid, req);
            World.Run("wait 1");
            Assert.Equal(TablesPub.RequestStatus.SUCCESS, Request(uid).vs);
            Assert.Equal(uid, Db(Pvt + "/po/" + seats[i]));
        }
        World.NoExceptions();
    }
}
