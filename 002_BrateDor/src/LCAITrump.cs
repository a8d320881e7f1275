/*
 * Picks a trump suit for an AI player from the cards it may consider. ProposedAITrump first
 * chooses those cards by the trump selection mode. It then totals each deck suit's card count,
 * gameVal and pointsVal in one SuitGameValMeasure per suit, and sorts three copies of that list in
 * descending order. It walks suits from most cards to fewest and returns the first one that ranks
 * in the top two by gameVal when the objective is HANDS, or by pointsVal otherwise. CheatSheet
 * mode returns Diamonds without evaluating, and a deck with no suits or a caught exception gives
 * None.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class LCAITrump
{
    /// <summary>
    /// Running totals for one suit; the same instance sits in all three sorted lists, so they can
    /// be matched by reference.
    /// </summary>
    public class SuitGameValMeasure
    {
        public Suit.Color suit;
        public int totalGameVal;
        public int totalPointsVal;
        public int suitCount;

        public SuitGameValMeasure(Suit.Color mySuit)
        {
            suit = mySuit;
        }
    }

    public static Suit.Color ProposedAITrump(Player pl)
    {
        LCLog.Debug("ProposedAITrump()");
        List<Card> cardsToEval = new List<Card>();
        if (Game.novaSystem.trmpSel == NovaEnums.TrumpSelection.CheatSheet)
        {
            return Suit.Color.Diamonds;
        }
        else if (Game.novaSystem.trmpSel == NovaEnums.TrumpSelection.RULER_ALL_CARDS || Game.novaSystem.trmpSel == NovaEnums.TrumpSelection.SelectTwoPass)
        {
            cardsToEval.AddRange(pl.cards);
        }
        else if (Game.novaSystem.trmpSel == NovaEnums.TrumpSelection.RULER_4_CARDS)
        {
            // Uses the first four cards in hand order and needs at least four in hand, or GetRange
            // throws outside the try below.
            cardsToEval.AddRange(pl.cards.GetRange(0, 4));
        }
        else if (Game.novaSystem.trmpSel == NovaEnums.TrumpSelection.RULER_5_CARDS)
        {
            cardsToEval.AddRange(pl.cards.GetRange(0, 5));
        }
        else
        {
            cardsToEval.AddRange(pl.cards); //assume dealer choice as default
        }

        //Setup infrastructure to evaluate suits.
        List<Suit.Color> suitsInNovaDeck = Game.novaSystem.curVariant.deckCards.Keys.ToList();
        // Every deck suit gets an entry, even with zero cards, so the indexer below only fails on
        // a card whose suit isn't in the deck.
        Dictionary<Suit.Color, SuitGameValMeasure> myCardSuits = new Dictionary<Suit.Color, SuitGameValMeasure>();
        foreach (Suit.Color me in suitsInNovaDeck)
        {
            myCardSuits.Add(me, new SuitGameValMeasure(me));
        }
        List<SuitGameValMeasure> statOrderList = myCardSuits.Values.ToList();

        //Fill the sum of each suit's gameVal and pointsVal.
        foreach (Card c in cardsToEval)
        {
            // Example: holding a 10 and a 2 of one suit gives that suit a count of 2 and the sum
            // of both cards' values.
            myCardSuits[c.suit].totalGameVal += c.gameVal;
            myCardSuits[c.suit].totalPointsVal += c.pointsVal;
            myCardSuits[c.suit].suitCount++; //Track highest number of a particular suit in your hand.
        }

        List<SuitGameValMeasure> suitCountOrderList = new List<SuitGameValMeasure>(statOrderList);
        // List.Sort is unstable, so suits with equal counts have no fixed order among themselves.
        suitCountOrderList.Sort(delegate (SuitGameValMeasure x, SuitGameValMeasure y)
        {
            return y.suitCount.CompareTo(x.suitCount); //Count: Descending order
        });

        List<SuitGameValMeasure> gameValOrderList = new List<SuitGameValMeasure>(statOrderList);
        gameValOrderList.Sort(delegate (SuitGameValMeasure x, SuitGameValMeasure y)
        {
            return y.totalGameVal.CompareTo(x.totalGameVal); //GameVal: Descending order
        });

        List<SuitGameValMeasure> pointsValOrderList = new List<SuitGameValMeasure>(statOrderList);
        pointsValOrderList.Sort(delegate (SuitGameValMeasure x, SuitGameValMeasure y)
        {
            return y.totalPointsVal.CompareTo(x.totalPointsVal); //PointsVal: Descending order
        });


        foreach (var x in suitCountOrderList)
        {
            LCLog.Debug("suitCountOrderList: " + x.suit + " : " + x.suitCount);
        }

        // Indexing [1] throws when the deck has fewer than two suits; the catch reports it and
        // falls through to None.
        try
        {
            for (int i = 0; i < suitCountOrderList.Count; i++)
            {
                if (Game.novaSystem.primObjective == NovaEnums.PrimaryObjective.HANDS)
                {
                    // Example: counts Spades 4, Hearts 3, and gameVal top two Hearts then Clubs;
                    // Spades fails, and Hearts is returned despite fewer cards.
                    if (suitCountOrderList[i] == gameValOrderList[0] || suitCountOrderList[i] == gameValOrderList[1])
                        return suitCountOrderList[i].suit;
                }
                else
                {
                    if (suitCountOrderList[i] == pointsValOrderList[0] || suitCountOrderList[i] == pointsValOrderList[1])
                        return suitCountOrderList[i].suit;
                }
            }
        }
        catch (Exception error)
        {
            LCAnalytics.Exception(error, "AITrump", "Proposal");
        }

        return Suit.Color.None;  //Return None now if the first sort selection fails
    }
    /// <summary>
    /// Sends an analytics event with the algorithm number under the current game's category.
    /// </summary>
    static void LogTrumpSelected(int algo)
    {
        LCAnalytics.Event(Game.category(), "Trump Selected", algo);
    }
}
