using System;
using System.Linq;
using Xunit;
using GT = GamesDatabase.GameType;

/// <summary>The computer players' bids and what they learn from the tricks.</summary>
public class AITests : IDisposable
{
    public void Dispose() { Table.Clear(); }

    // Seat 0 bids with the given hand after the given bids (-1: not bid yet); the rest of the deck
    // goes to the others. Each hand is one that the game's limit holds back.
    [Theory]
    [InlineData(GT.CALL_BREAK, "-1 -1 -1 -1", "C2 C3 C4 C5 C6 C7 C8 D2 D3 D4 D5 D6 D7", 1, 12)]       // no tricks: still 1
    [InlineData(GT.SPADES, "-1 -1 10 -1", "SA SK SQ SJ S10 S9 S8 HA HK DA DK CA CK", 0, 3)]          // partner bid 10
    [InlineData(GT.TARNEEB, "-1 -1 -1 12", "SA SK SQ SJ S10 HA HK DA DK C5 C4 C3 C2", 13, 13, true)] // above 12, or pass
    public void BidWithinRange(GT game, string bids, string hand, int min, int max, bool mayPass = false)
    {
        Table.Start(game);
        string[] ranks = { "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A" };
        string[] rest = "CSHD".SelectMany(s => ranks.Select(r => s + r)).Except(hand.Split(' ')).ToArray();
        Table.Hands(hand, string.Join(" ", rest.Take(13)), string.Join(" ", rest.Skip(13).Take(13)), string.Join(" ", rest.Skip(26)));
        string[] prior = bids.Split(' ');
        for (int i = 0; i < 4; i++)
        {
            Round.curRound.plrStats(Table.Seat(i)).bidNum = int.Parse(prior[i]);
        }
        Game.curGame.biddingPlayer = Table.Seat(0);

        int bid = LCAIBid.ProposedBid(Table.Seat(0), LCAIBid.BidConfidenceLevel.AVERAGE);

        Assert.True((mayPass && bid == 0) || (bid >= min && bid <= max), "bid " + bid);
    }

    [Fact]
    public void VoidRecordedInSuitLed()
    {
        Table.Start(GT.CALL_BREAK);
        Table.Hands("C5", "H2 H7", "C9", "CK");
        Table.Play(Table.Seat(0), "C5 H2 C9 CK");
        Trick.curTrick.EvaluateAndSaveWinner();

        LCAIPlrData.BuildAIDataTrickFinished();

        Assert.True(Table.Seat(1).aiData.DefinitDontHaveSuit(Suit.Color.Clubs));
        Assert.False(Table.Seat(1).aiData.DefinitDontHaveSuit(Suit.Color.Hearts));
    }

    // Seat 0 leads spades and the others show they have none; holding only the top trump as a
    // sure winner, it keeps that trump instead of leading it.
    [Fact]
    public void KeepsLastTrumpWhenOpponentsHaveNone()
    {
        Table.Start(GT.CALL_BREAK);
        Table.Hands("SK SA C2 H3", "D4 CA H9", "D5 CQ HA", "D6 C3 H4");
        Table.Score(0, 1, 0);
        Table.Play(Table.Seat(0), "SK D4 D5 D6");
        Trick.curTrick.EvaluateAndSaveWinner();
        LCAIPlrData.BuildAIDataTrickFinished();
        Trick.NewTrick(Trick.curTrick.wonPlayer);

        Card lead = LCAIMove.AIRecommendedMove(Table.Seat(0));

        Assert.NotEqual("SA", Table.Named(lead));
    }
}
