using System;
using System.Linq;
using Xunit;
using GT = GamesDatabase.GameType;

/// <summary>Which cards a seat may play, and who takes the trick.</summary>
public class PlayRulesTests : IDisposable
{
    public void Dispose() { Table.Clear(); }

    // The cards in "played" were played in turn from seat 0; the seat after them is to play "hand".
    [Theory]
    [InlineData(GT.HOKM, "C2 C9 H5", "C5", false, "C2 C9")]          // follow suit
    [InlineData(GT.HOKM, "H5 S3", "C5", false, "H5 S3")]             // void: any card
    [InlineData(GT.SPADES, "S4 H2 D7", "", false, "H2 D7")]          // no spade lead until broken
    [InlineData(GT.SPADES, "S4 S9", "", false, "S4 S9")]             // unless only spades are left
    [InlineData(GT.SPADES, "S4 H2", "", true, "S4 H2")]              // broken: any lead
    [InlineData(GT.CALL_BREAK, "C2 C9 CK", "C5 C10", false, "CK")]   // beat the winning card when you can
    [InlineData(GT.CALL_BREAK, "C2 C9", "C5 CJ", false, "C2 C9")]    // else any card of the suit
    [InlineData(GT.CALL_BREAK, "S3 H4", "C5", false, "S3")]          // void: trump
    [InlineData(GT.CALL_BREAK, "S3 SQ H4", "C5 S9", false, "SQ")]    // over a trump: a higher trump
    [InlineData(GT.CALL_BREAK, "S3 H4", "C5 S9", false, "S3 H4")]    // none higher: any card
    public void LegalCards(GT game, string hand, string played, bool trumpBroken, string expected)
    {
        Table.Start(game);
        string[] cards = played.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string[] hands = new string[cards.Length + 1];
        cards.CopyTo(hands, 0);
        hands[cards.Length] = hand;
        Table.Hands(hands);
        Round.curRound.isTrumpBroken = trumpBroken;
        Table.Play(Table.Seat(0), played);

        var playable = LCAIMove.BuildAndGetPlayableCards(Table.Seat(cards.Length)).Select(Table.Named);

        Assert.Equal(expected.Split(' ').OrderBy(x => x), playable.OrderBy(x => x));
    }

    // Call Break, spades are trump; seat 0 leads.
    [Theory]
    [InlineData("C5 C10 C2 CK", 3)]   // the highest card of the suit led
    [InlineData("C5 HA C2 C3", 0)]    // a higher card of another suit does not win
    [InlineData("C5 CA S2 C3", 2)]    // a trump beats the suit led
    [InlineData("C5 S9 SQ S2", 2)]    // a higher trump beats a trump
    public void TrickWinner(string played, int winner)
    {
        Table.Start(GT.CALL_BREAK);
        Table.Hands(played.Split(' '));
        Table.Play(Table.Seat(0), played);

        Trick.curTrick.EvaluateAndSaveWinner();

        Assert.Same(Table.Seat(winner), Trick.curTrick.wonPlayer);
        Assert.Equal(1, Round.curRound.plrStats(Table.Seat(winner)).handsNum);
    }
}
