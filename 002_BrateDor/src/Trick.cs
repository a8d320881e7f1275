/*
 * Represents one trick of the current round. NewTrick creates it, makes it the static curTrick and
 * appends it to the round's trick list. Once wonCard is set, EvaluateAndSaveWinner credits the
 * winner's stats and won-card lists. The winner is derived from wonCard's owner, so it is null
 * until a winning card is recorded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Trick
{
    public static Trick curTrick;

    public List<Card> playedCards = new List<Card>(4);

    /// <summary>
    /// -1 marks a seat that has not moved in this trick.
    /// </summary>
    public int pl1MoveIndex = -1;
    public int pl2MoveIndex = -1;
    public int pl3MoveIndex = -1;
    public int pl4MoveIndex = -1;

    public Player startPlayer;

    public Card wonCard;
    public Player wonPlayer 
    {
        get
        {
            if (wonCard != null)
            {
                return wonCard.playerRef;
            }
            return null;
        }
    }

    public Player curPlayer;

    public static Trick NewTrick(Player trickStartPlayer)
    {
        Trick t = new Trick();

        t.startPlayer = trickStartPlayer;
        t.curPlayer = trickStartPlayer;

        curTrick = t;

        // Round.curRound.tricks exists only after a NewRound or ReDeal clear, so a trick cannot be
        // started before that.
        Round.curRound.tricks.Add(t);
        LCLog.Debug("New Trick starting " + trickStartPlayer);
        return t;
    }

    public void EvaluateAndSaveWinner() 
    {
        // Needs wonCard set. The winner is credited one hand and every card's winner reference is
        // set. Only cards with positive points add scrap points and go to the winner's and the
        // team's won lists.
        RoundStats wonPlrStats = Round.curRound.plrStats(wonPlayer);
        wonPlrStats.handsNum++;
        foreach (Card card in playedCards)
        {
            card.playerWonRef = this.wonPlayer;
            if (card.pointsVal > 0)
            {
                wonPlrStats.scrapPoints += card.pointsVal;
                wonPlayer.wonPointCards.Add(card);
                wonPlayer.team.wonPointCards.Add(card);
            }
        }

        if (LCDebugSetup.trickWinLog)
        {
            string txt = string.Empty;
            foreach (Player pl in Game.curGame.players)
            {
                RoundStats plStas = Round.curRound.plrStats(pl);
                txt += pl.logName + " : " + "Hands> " + plStas.handsNum + " ScrapPoints: " + plStas.scrapPoints + "\n";
            }
            LCLog.Debug("EvaluateAndSaveWinner(): \n" + txt);
        }
    }

    public void ClearData()
    {
        LCLog.Debug("ClearData(): Trick");
        try
        {
            // The static curTrick is cleared whichever trick this is called on. playedCards is
            // left null, so the trick cannot take more cards afterward.
            curTrick = null;
            startPlayer = null;
            wonCard = null;
            curPlayer = null;

            if (playedCards != null)
            {
                playedCards.Clear();
                playedCards = null;
            }

        }
        catch (Exception e)
        {
            LCAnalytics.Exception(e, "Trick", "ClearData");
        }
    }
}
