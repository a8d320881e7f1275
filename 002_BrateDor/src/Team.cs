/*
 * Groups players into a team, keeps the team's per-round stats and won point cards, and maps the
 * team to a display position. CreateTeams builds the teams once per game and afterwards only
 * clears them. The players list survives every clear except Full, so membership carries across
 * rounds.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class Team
{
    public List<Player> players;
    public List<RoundStats> tmRoundStats;
    public List<Card> wonPointCards;

    public int index;
    public string name = "Team";

    /// <summary>
    /// Shifts the team index by the game's position offset, wrapping a negative result once by the
    /// player count. A single-player team returns that value directly. Otherwise the value is
    /// reduced modulo the team size, and for clockwise play 1 and 3 are swapped. Example: index 1,
    /// offset -2, four players and two per team gives -1, then 3, then 3 % 2 = 1, then 3 clockwise.
    /// </summary>
    public int positionIndex()
    {
        int offSetIndex = index + Game.curGame.plPosOffset;
        if (offSetIndex < 0)
        {
            offSetIndex += Game.curGame.players.Count;
        }

        if (players.Count == 1)
        {
            return offSetIndex;
        }

        int plrIndex = offSetIndex % players.Count;
        if(Game.novaSystem.playDirection == NovaEnums.PlayDirn.WITH_CLOCK)
        {
            if(plrIndex == 1)
            {
                plrIndex = 3;
            }
            else if(plrIndex == 3)
            {
                plrIndex = 1;
            }
        }
        return plrIndex;
    }

    /// <summary>
    /// Returns team object which stores the respective player at i
    /// Partners: 0 => Team 1, 1 => Team 2, 2 => Team 1, 3 => Team 2
    /// Solo: Individual ie. player 0 => Team 1
    /// </summary>
    public static Team teamForPlayerIndex(int i)
    {
        if (GamesDatabase.isPartnerGame(Game.gameType))
        {
            LCLog.Debug("teamForPlayerIndex: " + i + " :" + i % (GamesDatabase.PlayersCount / 2));
            return Game.curGame.teams[i % (GamesDatabase.PlayersCount / 2)];
        }
        else
        {
            return Game.curGame.teams[i];
        }
    }

    /// <summary>
    /// Creates teams.
    /// </summary>
    public static void CreateTeams()
    {
        LCLog.Debug("CreateTeams()");
        if (Game.curGame.teams.Count > 0)
        {
            LCLog.Debug("CreateTeams(): Game already has teams. Just clean the data");
            // Existing teams keep their tmRoundStats. Only their won cards are emptied, and a
            // missing player list is created.
            foreach (Team team in Game.curGame.teams)
            {
                team.ClearData(GameScreenClearType.NewRound);
            }
        }
        else
        {
            LCLog.Debug("CreateTeams(): Creating Teams for first time");
            for (int i = 0; i < GamesDatabase.teamsCount(Game.gameType); i++)
            {
                LCLog.Debug("Creating Team: " + i);
                Team t = new Team();
                t.name = "Team " + (i + 1);
                t.index = i;
                t.ClearData(GameScreenClearType.NewRound);
                t.tmRoundStats = new List<RoundStats>();

                Game.curGame.teams.Add(t);
            }
        }

    }

    public int WonHands()
    {
        int myHands = 0;
        foreach (Player pl in players)
        {
            // Counts tricks of the current round won by each member, so Round.curRound.tricks must
            // not be null.
            myHands += Round.curRound.tricks.FindAll(x => x.wonPlayer == pl).Count;
        }
        return myHands;
    }

    public int WonPointCardIndex(Card card)
    {
        // Returns -1 when the card is not in the team's won list.
        return wonPointCards.IndexOf(card);
    }

    /// <summary>
    /// Counts from the members' own lists rather than from this team's wonPointCards.
    /// </summary>
    public int WonPointCardCounts()
    {
        int wonPointCardCounts = 0;
        foreach (Player pl in players)
        {
            wonPointCardCounts += pl.wonPointCards.Count;
        }
        return wonPointCardCounts;
    }


    public void ClearData(GameScreenClearType clearType)
    {
        if (wonPointCards != null)
        {
            wonPointCards.Clear();
        }
        else
        {
            wonPointCards = new List<Card>();
        }

        // Only Full drops the player list; other clears keep members across rounds.
        if (clearType == GameScreenClearType.Full)
        {
            if (players != null)
            {
                players.Clear();
            }

            players = null;
        }
        else
        {
            if (players == null)
            {
                players = new List<Player>();
            }
        }

    }
}
