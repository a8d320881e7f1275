/*
 * Aggregates per-round player and team RoundStats into team figures, totals across all rounds of
 * the current game, and display strings. Team bid, team hands and the TeamPoints pair sum only the
 * members' player stats. The Team*Points* totals start from the team's own RoundStats for the
 * round and add each member's. Point strings pass through PointsInString, whose format depends on
 * the game type. The all-rounds sums walk Game.curGame.rounds in order, finished or not.
 */
using UnityEngine;


public static class RndStatsUtils
{
    /// <summary>
    /// Sums hands and scrap points over the members' player stats only. Unlike TeamScrapPointsInt,
    /// it leaves out the team's own stats for the round.
    /// </summary>
    public static void TeamPoints(Round round, Team team, out int curHands, out float scrapPoints)
    {
        float tmScrapPoints = 0;
        int hands = 0;

        foreach (Player pl in team.players)
        {
            RoundStats plrStats = round.plrStats(pl);
            hands += plrStats.handsNum;
            tmScrapPoints += plrStats.scrapPoints;
        }

        curHands = hands;
        scrapPoints = tmScrapPoints;
    }

    /// <summary>
    /// A member whose stats still hold the default bid of -1 lowers the sum by one.
    /// </summary>
    public static int TeamBid(Round round, Team tm)
    {
        int bidNum = 0;
        foreach (Player pl in tm.players)
        {
            bidNum += round.plrStats(pl).bidNum;
        }
        return bidNum;
    }

    public static string RoundSumTeamBidTxt(Round round, Team tm)
    {
        int bid = TeamBid(round, tm);

        // With zero-pass rules a team total of 0 reads "Pass"; otherwise 0 reads "0".
        if (Game.novaSystem.bidding.isZeroPassAvailable)
        {
            return bid != 0 ? "" + bid : "Pass";
        }
        else
        {
            return "" + bid;
        }
    }

    public static int TeamHands(Round round, Team tm)
    {
        int hands = 0;
        foreach (Player pl in tm.players)
        {
            hands += round.plrStats(pl).handsNum;
        }
        return hands;
    }

    public static int TeamScrapPointsInt(Round round, Team tm)
    {
        // Starts from the team-level scrap points for the round and adds each member's. The same
        // team-plus-members pattern is used for the other point totals below.
        int total = round.TeamStats(tm).scrapPoints;
        foreach (Player pl in tm.players)
        {
            total += round.plrStats(pl).scrapPoints;
        }
        return total;
    }

    public static float TeamBasicPointsFloat(Round round, Team tm)
    {
        float total = round.TeamStats(tm).basicPoints;
        foreach (Player pl in tm.players)
        {
            total += round.plrStats(pl).basicPoints;
        }
        return total;
    }

    public static float TeamPenaltyPointsFloat(Round round, Team tm)
    {
        float total = round.TeamStats(tm).penaltyPoints;
        foreach (Player pl in tm.players)
        {
            total += round.plrStats(pl).penaltyPoints;
        }
        return total;
    }

    public static float TeamBagsPenaltyPointsFloat(Round round, Team tm)
    {
        float total = round.TeamStats(tm).bagsPenalty;
        foreach (Player pl in tm.players)
        {
            total += round.plrStats(pl).bagsPenalty;
        }
        return total;
    }

    public static float TeamBonusPointsFloat(Round round, Team tm)
    {
        float total = round.TeamStats(tm).bonusPoints;
        foreach (Player pl in tm.players)
        {
            total += round.plrStats(pl).bonusPoints;
        }
        return total;
    }

    public static int TeamBagsInt(Round round, Team tm)
    {
        int hands = TeamHands(round, tm);
        int bid = TeamBid(round, tm);
        // Bags are tricks taken above the bid and are never negative. 10 hands on a bid of 8 gives
        // 2; 7 hands on a bid of 8 gives 0.
        int bags = (hands <= bid ? 0 : hands - bid);

        return bags;
    }

    public static float TeamTotalPointsFloat(Round round, Team tm)
    {
        // totalPoints is derived in RoundStats from basic, bonus, penalty and bags penalty, so
        // this sum already reflects all four for the team and its members.
        float total = round.TeamStats(tm).totalPoints;
        foreach (Player pl in tm.players)
        {
            total += round.plrStats(pl).totalPoints;
        }
        return total;
    }


    // Player Stats
    // -------------------------------------------------------------------------
    // -------------------------------------------------------------------------
    // -------------------------------------------------------------------------

    public static string PlayerScrapPointsString(Round round, Player plr)
    {
        // Player strings read only the player's own stats for the round, with no team component.
        return PointsInString(round.plrStats(plr).scrapPoints);
    }

    public static string PlayerBasicPointsString(Round round, Player plr)
    {
        return PointsInString(round.plrStats(plr).basicPoints);
    }

    public static string PlayerBonusPointsString(Round round, Player plr)
    {
        return PointsInString(round.plrStats(plr).bonusPoints);
    }

    public static string PlayerPenaltyPointsString(Round round, Player plr)
    {
        return PointsInString(round.plrStats(plr).penaltyPoints);
    }

    public static string PlayerTotalPointsString(Round round, Player plr)
    {
        return PointsInString(round.plrStats(plr).totalPoints);
    }


    // Team Stats
    // -------------------------------------------------------------------------
    // -------------------------------------------------------------------------
    // -------------------------------------------------------------------------

    public static string TeamScrapPointsString(Round round, Team tm)
    {
        // The int is widened to float, so in CALL_BREAK a scrap total of 5 shows "5.0".
        return PointsInString(TeamScrapPointsInt(round, tm));
    }

    public static string TeamBasicPointsString(Round round, Team tm)
    {
        return PointsInString(TeamBasicPointsFloat(round, tm));
    }

    public static string TeamBonusPointsString(Round round, Team tm)
    {
        return PointsInString(TeamBonusPointsFloat(round, tm));
    }

    public static string TeamBagsString(Round round, Team tm)
    {
        // Bags are a computed int formatted like points, so in CALL_BREAK 2 bags show as "2.0".
        return PointsInString(TeamBagsInt(round, tm));
    }

    public static string TeamPenaltyPointsString(Round round, Team tm)
    {
        return PointsInString(TeamPenaltyPointsFloat(round, tm));
    }


    public static string TeamBagsPenaltyPointsString(Round round, Team tm)
    {
        return PointsInString(TeamBagsPenaltyPointsFloat(round, tm));
    }

    public static string TeamTotalPointsString(Round round, Team tm)
    {
        return PointsInString(TeamTotalPointsFloat(round, tm));
    }


    /// <summary>
    /// CALL_BREAK shows one decimal ("2.5"); other games cast to int, which truncates toward
    /// zero, so 2.7 shows "2" and -2.7 shows "-2".
    /// </summary>
    private static string PointsInString(float points)
    {

        if (Game.gameType == GamesDatabase.GameType.CALL_BREAK)
        {
            return points.ToString("F1");
        }
        else
        {
            return "" + (int)points;
        }
    }

    public static float AllRoundsBasicPointsWonFloat(Team team)
    {
        float total = 0;
        // Every round in the list is included, even one still in progress.
        foreach (Round round in Game.curGame.rounds)
        {
            total += TeamBasicPointsFloat(round, team);
        }
        return total;
    }

    public static float AllRoundsBonusPointsWonFloat(Team team)
    {
        float total = 0;
        foreach (Round round in Game.curGame.rounds)
        {
            total += TeamBonusPointsFloat(round, team);
        }
        return total;
    }

    public static float AllRoundsTotalPointsWonFloat(Team team)
    {
        float total = 0;
        foreach (Round round in Game.curGame.rounds)
        {
            total += TeamTotalPointsFloat(round, team);
        }
        return total;
    }

    public static int AllRoundsTotalBagsInt(Team team)
    {
        int total = 0;
        foreach (Round round in Game.curGame.rounds)
        {
            total += TeamBagsInt(round, team);
        }
        return total;
    }

    public static string AllRoundsTotalPointsWonString(Team team)
    {
        return PointsInString(AllRoundsTotalPointsWonFloat(team));
    }

    /// <summary>
    /// Walks back from the newest round and returns the team total of the first finished round it
    /// meets. With rounds [over, over, in progress] that is the second round. Returns 0 when no
    /// round is finished.
    /// </summary>
    public static float LastGameTotalPointsWon(Team team)
    {
        for (int i = Game.curGame.rounds.Count - 1; i >= 0; i--)
        {
            Round rnd = Game.curGame.rounds[i];
            if (rnd.isRoundOver)
            {
                return TeamTotalPointsFloat(rnd, team);
            }
        }
        return 0;
    }
}
