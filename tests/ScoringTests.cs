using System;
using Xunit;
using GT = GamesDatabase.GameType;

/// <summary>
/// Each game's round scoring through EndRoundUtils.CheckAndStoreRoundOver, and game over at the
/// game's target. Seats 0 and 2 are team 0, seats 1 and 3 team 1 in the partner games.
/// </summary>
public class ScoringTests : IDisposable
{
    public void Dispose() { Table.Clear(); }

    [Fact]
    public void CallBreakBidMadeAndMissed()
    {
        Table.Start(GT.CALL_BREAK);
        Table.Score(0, 4, 6);   // made, two over: 4.2
        Table.Score(1, 3, 2);   // missed: -3
        Table.Score(2, 2, 2);
        Table.Score(3, 3, 3);

        Assert.True(EndRoundUtils.CheckAndStoreRoundOver());

        Assert.Equal(4.2f, Table.Total(0), 3);
        Assert.Equal(-3f, Table.Total(1), 3);
        Assert.Equal(2f, Table.Total(2), 3);
        Assert.Equal(3f, Table.Total(3), 3);
    }

    [Fact]
    public void SpadesBagsAndNil()
    {
        Table.Start(GT.SPADES);
        Table.Score(0, 1, 6);
        Table.Score(2, 1, 5);   // team 0: bid 2, 11 tricks: 20 + 9 bags
        Table.Score(1, 1, 1);
        Table.Score(3, 1, 1);   // team 1: 20
        EndRoundUtils.CheckAndStoreRoundOver();
        Assert.Equal(29f, Table.Total(0));
        Assert.Equal(20f, Table.Total(1));

        Table.NewRound();
        Table.Score(0, 4, 6);
        Table.Score(2, 0, 0, blind: true);   // 40 + 2 bags, bags reach 11: -100, blind nil made: +200
        Table.Score(1, 8, 1);
        Table.Score(3, 0, 6);                // bid 8, 7 tricks: -80, nil lost: -100
        EndRoundUtils.CheckAndStoreRoundOver();
        Assert.Equal(142f, Table.Total(0));
        Assert.Equal(-180f, Table.Total(1));
    }

    // Seat 1 bid 8 and leads; the others passed. Its team made all the tricks it did not lose to seat 0.
    [Theory]
    [InlineData(9, 9, 0)]     // made: bid + overtricks
    [InlineData(7, -8, 6)]    // missed: -bid, and the other team scores its tricks
    [InlineData(13, 16, 0)]   // kaboot: all 13 and the bonus of 3
    public void TarneebTeamBid(int bidderTricks, float bidderTeam, float otherTeam)
    {
        Table.Start(GT.TARNEEB);
        Table.Score(0, 0, 13 - bidderTricks);
        Table.Score(1, 8, bidderTricks);
        Table.Score(2, 0, 0);
        Table.Score(3, 0, 0);
        Round.curRound.master = Table.Seat(1);

        Assert.True(EndRoundUtils.CheckAndStoreRoundOver());

        Assert.Equal(bidderTeam, Table.Total(1));
        Assert.Equal(otherTeam, Table.Total(0));
    }

    // Seat 0 is the ruler (hakem); the round ends when a team has seven hands.
    [Theory]
    [InlineData(6, 3, false, 0, 0)]
    [InlineData(7, 3, true, 1, 0)]
    [InlineData(7, 0, true, 2, 0)]   // kot by the ruler's team
    [InlineData(0, 7, true, 0, 3)]   // kot against the ruler
    public void HokmSevenHands(int hands0, int hands1, bool over, float team0, float team1)
    {
        Table.Start(GT.HOKM);
        Round.curRound.master = Table.Seat(0);
        Table.Score(0, -1, hands0);
        Table.Score(1, -1, hands1);

        Assert.Equal(over, EndRoundUtils.CheckAndStoreRoundOver());

        Assert.Equal(team0, Table.Total(0));
        Assert.Equal(team1, Table.Total(1));
    }

    // Each ten is worth 10; the round's winner scores its tens, plus 40 for taking all four.
    [Theory]
    [InlineData(30, 5, 10, 8, false, true, 30, 0)]   // 30 points
    [InlineData(20, 7, 20, 6, false, true, 20, 0)]   // 20 points and seven hands
    [InlineData(40, 6, 0, 7, false, true, 80, 0)]    // kot
    [InlineData(20, 7, 10, 2, true, false, 0, 0)]    // a ten is still out: play on
    public void DehlaTens(int points0, int hands0, int points1, int hands1, bool tenLeft, bool over, float team0, float team1)
    {
        Table.Start(GT.DEHLA);
        Game.curGame.totalPointsInCards = 40;
        if (tenLeft)
        {
            Assert.Equal(10, Table.Card("H10", Table.Seat(3)).pointsVal);
        }
        Table.Score(0, -1, hands0);
        Table.Score(1, -1, hands1);
        Round.curRound.plrStats(Table.Seat(0)).scrapPoints = points0;
        Round.curRound.plrStats(Table.Seat(1)).scrapPoints = points1;

        Assert.Equal(over, EndRoundUtils.CheckAndStoreRoundOver());

        Assert.Equal(team0, Table.Total(0));
        Assert.Equal(team1, Table.Total(1));
    }

    [Theory]
    [InlineData(GT.CALL_BREAK, 4, 0, false)]   // five rounds
    [InlineData(GT.CALL_BREAK, 5, 0, true)]
    [InlineData(GT.SPADES, 1, 499, false)]     // 500 points
    [InlineData(GT.SPADES, 1, 500, true)]
    [InlineData(GT.HOKM, 1, 7, true)]
    [InlineData(GT.DEHLA, 1, 150, true)]
    [InlineData(GT.TARNEEB, 1, 41, true)]
    public void GameOverAtTarget(GT game, int rounds, float points, bool over)
    {
        Table.Start(game);
        for (int i = 1; i < rounds; i++)
        {
            Table.NewRound();
        }
        Round.curRound.TeamStats(Game.curGame.teams[1]).basicPoints = points;

        Assert.Equal(over, Game.curGame.IsGameOver());
    }
}
