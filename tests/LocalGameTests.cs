using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>A whole local game run by the program itself, as the start builds it: Single Player, the
/// picker, GamePage's state machine with AdminTester's autoplay switch on (the AI bids, picks the trump
/// and plays for the local seat too), each round's summary, game over, and back to the landing page.</summary>
public class LocalGameTests : IDisposable
{
    public void Dispose() { LCDebugSetup.autoPlayGame = false; }

    /// <summary>Tarneeb (the local seat bids every round and picks the trump when it wins the bid): the
    /// last summary's totals are what its rounds add up to, and the game ends in the round a team
    /// reaches 41.</summary>
    [Fact]
    public void AutoplayedTarneebEndsWithTheSumOfItsRounds()
    {
        World.Launch();
        LCDebugSetup.autoPlayGame = true;
        World.Run("LandingPage.actSinglePlayer", "SelectGameCell[5].actStartGame");
        string summary = "";
        for (int i = 0; i < 1500 && !summary.Contains("GAME OVER"); i++)
        {
            World.Run("wait 1");
            if (!Commands.Candidates(typeof(AlertRoundOver)).Any()) continue;
            summary = World.Run("wait 0.5", "screen");
            World.Run(summary.Contains("GAME OVER") ? "AlertRoundOver.actCancel" : "AlertRoundOver.actNext");
        }
        Assert.Contains("GAME OVER", summary);

        // Round rows: four seats' "hands / bid", then each team's "hands / bid" and points; then the totals.
        var rows = summary.Split('\n').Where(l => l.Contains("RoundSumCell["))
            .Select(l => Regex.Matches(l, "\"([^\"]*)\"").Select(m => m.Groups[1].Value).ToArray()).ToList();
        var rounds = rows.Take(rows.Count - 1).Select(r => new[] { int.Parse(r[5]), int.Parse(r[7]) }).ToList();
        Assert.Equal(new[] { "Total" }, rows.Last().Skip(2));
        for (int team = 0; team < 2; team++)
        {
            Assert.Equal(rounds.Sum(r => r[team]).ToString(), rows.Last()[team]);
            Assert.True(rounds.Take(rounds.Count - 1).Sum(r => r[team]) < 41);
        }
        Assert.True(Math.Max(rounds.Sum(r => r[0]), rounds.Sum(r => r[1])) >= 41);

        string landing = global::Screen.Describe();
        Assert.Contains("page LandingPage", landing);
        Assert.DoesNotContain("page GamePage", landing);
        World.NoExceptions();
    }
}
