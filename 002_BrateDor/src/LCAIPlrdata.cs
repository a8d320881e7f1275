using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-player inference about suits, rebuilt from observed tricks by BuildAIDataTrickFinished.
/// </summary>
public class LCAIPlrData
{
    private HashSet<Suit.Color> suitsDefinitelyNotHave = new HashSet<Suit.Color>();
    private HashSet<Suit.Color> suitsMightNotHave = new HashSet<Suit.Color>();
    public HashSet<Suit.Color> suitsDontCareAboutForPoints = new HashSet<Suit.Color>();

    public static void BuildAIDataTrickFinished()
    {
        int playCounter = 0;
        // Index 0 is the led card, so playedCards must be in play order and non-empty.
        Card ledCard = Trick.curTrick.playedCards[0];

        //(1) Check suits not had (whether definitely not or might not) based on No-follows.
        foreach (Card c in Trick.curTrick.playedCards)
        {
            LCAIPlrData d = c.playerRef.aiData;
            if (d.suitsMightNotHave.Contains(c.suit))
            {
                // Following a suit clears a "might not have" guess for that suit.
                d.suitsMightNotHave.Remove(c.suit); //If suit was in might not have and they followed, then they have it.
            }
            // A card off the led suit means the player is void in the suit led.
            if (c != ledCard && c.suit != ledCard.suit)
            {
                if (!d.suitsDefinitelyNotHave.Contains(ledCard.suit))
                {
                    d.suitsDefinitelyNotHave.Add(ledCard.suit);
                }
                //Trump Play in 3rd or 4th has certain implications.
                if (playCounter >= 2)
                {
                    // A non-trump discard in 3rd or 4th seat suggests the player may also lack
                    // trump, since trumping would usually be expected there.
                    if (c.suit != Round.curRound.trump && !d.suitsMightNotHave.Contains(Round.curRound.trump))
                    {
                        d.suitsMightNotHave.Add(Round.curRound.trump);
                    }
                }
            }

            //Track Don't Care About Suits
            //Only in 3rd or 4th is their partner the definite winner.
            if (Game.novaSystem.primObjective == NovaEnums.PrimaryObjective.POINTS && Game.IsTeamSetup() && playCounter >= 2 && c.playerRef.PartnerPlayer() == Trick.curTrick.wonPlayer)
            {
                LOGAIPlrdata(c.playerRef.logName + " > Doesn't Care " + ledCard.suit);
                if (!d.suitsDontCareAboutForPoints.Contains(ledCard.suit))
                {
                    d.suitsDontCareAboutForPoints.Add(ledCard.suit);
                }
            }

            // Counter reaches 2 on the third card, so playCounter >= 2 means 3rd or 4th seat.
            playCounter++;
        }

        // Relies on enum order: every suit from Clubs through Hearts is checked, whether or not
        // the deck holds it.
        for (Suit.Color suitLoop = Suit.Color.Clubs; suitLoop <= Suit.Color.Hearts; suitLoop++)
        {
            // Find returns null when no card in the round's remaining cards of this suit carries
            // points, which makes the suit worthless for points to everyone.
            if (Round.curRound.cards.Find(x => x.suit == suitLoop && x.pointsVal > 0) == null) //If there are no point cards left in that suit.
            {
                //Mark that suit a Don't Care About for All players.
                foreach (Player pl in Game.curGame.players)
                {
                    LOGAIPlrdata(pl.logName + " > Doesn't Care " + suitLoop);
                    if (!pl.aiData.suitsDontCareAboutForPoints.Contains(suitLoop))
                    {
                        pl.aiData.suitsDontCareAboutForPoints.Add(suitLoop);
                    }
                }
            }
        }
    }

    public bool DefinitDontHaveSuit(Suit.Color color)
    {
        if (suitsDefinitelyNotHave.Contains(color))
        {
            return true;
        }
        return false;
    }

    public bool MaybeHaveSuit(Suit.Color color)
    {
        if (suitsMightNotHave.Contains(color))
        {
            return false;
        }
        return true;
    }

    static void LOGAIPlrdata(string msg)
    {
        if (LCDebugSetup.aiPlrDataLog)
        {
            Debug.Log("LOGAIPlrdata> " + msg);
        }
    }
}
