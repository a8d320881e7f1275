using UnityEngine.SceneManagement;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the order in which the round's cards are dealt and the sizes of each dealing step.
/// </summary>
public static class DeckUtils
{

    private static bool IsValidDataForBuildingDeck()
    {
        // Without a game, round and dealer there is no seat to start dealing from, so callers just
        // skip.
        if (Game.curGame == null || Round.curRound == null || Round.curRound.dealer == null)
        {
            LCLog.Debug("IsValidDataForBuildingDeck(): False");
            return false;
        }
        return true;
    }

    public static void BuildTrumpSelectionDistributionDeck()
    {
        if (!IsValidDataForBuildingDeck())
        {
            LCLog.Debug("BuildTrumpSelectionDistributionDeck(): Cant Start");
            return;
        }

        LCLog.Debug("BuildTrumpSelectionDistributionDeck(): Start");
        // always one card next to that of the dealer will be trump
        Player pl0 = Round.curRound.dealer.NextPlayer();
        Card dealerCard = pl0.cards[0];

        Round.curRound.distCardsForward = new List<Card>();
        // Takes card index ctr from each seat in turn, one card per seat per pass, skipping seats
        // with fewer cards, until the list holds as many cards as the round.
        for (int ctr = 0; ctr < Round.curRound.cards.Count; ctr++)
        {
            // starts from the player on the right of the dealer
            Player pl1 = pl0;
            for (int ctr2 = 1; ctr2 <= Game.curGame.players.Count; ctr2++)
            {
                if (pl1.cards.Count > ctr)
                {
                    Card card = pl1.cards[ctr];
                    // activate the game object, because it will be deactivated before animatoin
                    card.gameObject.SetActive(true);
                    Round.curRound.distCardsForward.Add(card);
                }
                pl1 = pl1.NextPlayer();
            }

            if (Round.curRound.distCardsForward.Count >= Round.curRound.cards.Count)
                break;
        }
        SetupDistCardsSiblingsForUIPositiningAndDistribution();
        BuildDistCardsReverseForPostDistSiblingIndexSetup();
        LCLog.Debug("BuildTrumpSelectionDistributionDeck(): Done: " + Round.curRound.distCardsForward.Count);
    }

    public static void BuildGamePlayDistributionDeck()
    {
        LCLog.Debug("BuildGamePlayDistributionDeck()");

        if (!IsValidDataForBuildingDeck())
            return;

        // always one card next to that of the dealer will be trump
        Player pl0 = Round.curRound.dealer.NextPlayer();
        Card dealerCard = pl0.cards[0];

        Round.curRound.distCardsForward = new List<Card>();


        // Each pass gives every seat the block from cardStartIndex to cardEndIndex; with
        // CDS_44 and 4 seats the blocks are 0 to 3, 4 to 7, then 8 alone, giving 16,
        // 16, 4 cards.
        int cardStartIndex = 0;
        int cardEndIndex = EndDistCardIndexForStartIndex(cardStartIndex);
        // The loop ends only on an exact count match; block sizes that overshoot the round's card
        // count, or a seat short of cards, leave it never matching or throw on the index.
        while (Round.curRound.distCardsForward.Count != Round.curRound.cards.Count)
        {
            // starts from the player on the right of the dealer
            Player pl1 = pl0;

            for (int ctr2 = 1; ctr2 <= Game.curGame.players.Count; ctr2++)
            {
                for (int cardsIndex = cardStartIndex; cardsIndex <= cardEndIndex; cardsIndex++)
                {
                    Card card = pl1.cards[cardsIndex];

                    // activate the game object, because it will be deactivated before animatoin
                    card.gameObject.SetActive(true);

                    Round.curRound.distCardsForward.Add(card);
                }

                pl1 = pl1.NextPlayer();
            }

            cardStartIndex = cardEndIndex + 1;
            cardEndIndex = EndDistCardIndexForStartIndex(cardStartIndex);
        }

        // Update Visual rUI
        SetupDistCardsSiblingsForUIPositiningAndDistribution();
        BuildDistCardsReverseForPostDistSiblingIndexSetup();

        LCLog.Debug("BuildGamePlayDistributionDeck(): Done: " + Round.curRound.distCardsForward.Count);
    }

    private static void SetupDistCardsSiblingsForUIPositiningAndDistribution()
    {
        // setup all cards visually
        int ctr = 0;
        foreach (Card card in Round.curRound.distCardsForward)
        {
            card.gameObject.transform.localPosition = card.PositionWithDealer();
            card.gameObject.transform.localScale = card.ScaleWithDealer();
            card.gameObject.transform.localRotation = Quaternion.Euler(card.RotationWithDealer());
            // setup depth for cards upon stacking each other
            card.gameObject.transform.SetSiblingIndex(Round.curRound.cards.Count - 1 - ctr);
            ctr++;
        }
    }

    private static void BuildDistCardsReverseForPostDistSiblingIndexSetup()
    {
        // A separate list with the same order, so later steps can remove from it while
        // distCardsForward stays whole.
        Round.curRound.distCardsTemp = new List<Card>();
        for (int ctr = 0; ctr < Round.curRound.distCardsForward.Count; ctr++)
        {
            Round.curRound.distCardsTemp.Add(Round.curRound.distCardsForward[ctr]);
        }
    }

    /// <summary>
    /// Last card index, inclusive, for a dealing block that starts at cardStartIndex; a start not
    /// listed for the style returns itself, meaning a block of one card.
    /// </summary>
    public static int EndDistCardIndexForStartIndex(int cardStartIndex)
    {

        NovaEnums.CardsDistStyle curStyle = Game.novaSystem.rndDistStl;

        if (curStyle == NovaEnums.CardsDistStyle.BOUNDED_5_Prop_335)
        {
            // One block of indices 0 to 12, 13 cards per seat in a single pass.
            return 12;
        }

        if (curStyle == NovaEnums.CardsDistStyle.CDS_544)
        {
            // Blocks are 0 to 4, 5 to 8 and 9 to 12: 5, 4 and 4 cards per seat.
            if (cardStartIndex == 0)
            {
                return 4;
            }
            if (cardStartIndex == 4 + 1)
            {
                return 4 + 4;
            }
            if (cardStartIndex == 4 + 4 + 1)
            {
                return 4 + 4 + 4;
            }
        }

        if (curStyle == NovaEnums.CardsDistStyle.CDS_44)
        {
            if (cardStartIndex == 0)
            {
                return 3;
            }
            if (cardStartIndex == 3 + 1)
            {
                return 3 + 4;
            }
        }
        else if (curStyle == NovaEnums.CardsDistStyle.EACH_1)
        {
            return cardStartIndex;
        }

        return cardStartIndex;
    }

    /// <summary>
    /// How many cards from distCardsTemp the current dealing cycle may hand out before it pauses.
    /// </summary>
    public static int MaxCardsIndexForDistInCurrentCycle()
    {
        NovaEnums.CardsDistStyle dstStl = Game.novaSystem.rndDistStl;
        NovaEnums.CardsDistBreaks dstBrks = Game.novaSystem.rndDistAdn;
        int impStpCrds = Game.novaSystem.rndImpStopCards;

        // To take care of individual player cards stoppage possibility, cap the note player's max Temp cards-size as the impStpCrds
        if (impStpCrds > 0 && Round.curRound.distCardsTemp.Count == Game.curGame.stpTotalCards)
        {
            return impStpCrds;
        }


        // To suppress any distribution breaks whatsoever, give full cards count in distCardsTemp and return it
        if (dstBrks == NovaEnums.CardsDistBreaks.NONSTOP)
        {
            return Round.curRound.distCardsTemp.Count;
        }

        if (dstBrks == NovaEnums.CardsDistBreaks.PLAYER_BREAK)
        {
            if (dstStl == NovaEnums.CardsDistStyle.CDS_544)
            {
                if (Round.curRound.distCardsTemp.Count == Game.curGame.stpTotalCards)
                {
                    // With 4 seats, 20 is the first 5-card block; 16 covers each later 4-card
                    // block.
                    return 20;
                }
                else if (Round.curRound.distCardsTemp.Count == Game.curGame.stpTotalCards - impStpCrds)
                {	// if imp, dist the remaining cards, not full 20
                    // After a capped first cycle, the rest of the 20 is dealt, e.g. a cap of 3
                    // leaves 17.
                    return 20 - impStpCrds;
                }
                if (Round.curRound.distCardsTemp.Count == 32)
                {
                    return 16;
                } 
                if (Round.curRound.distCardsTemp.Count == 16)
                {
                    return 16;
                } 
                if (Round.curRound.distCardsTemp.Count == 0)
                {
                    return 0;
                }
            } 
            else if (dstStl == NovaEnums.CardsDistStyle.CDS_44)
            {
                
                if (Round.curRound.distCardsTemp.Count == Game.curGame.stpTotalCards)
                {
                    return 16;
                }
                else if (Round.curRound.distCardsTemp.Count == Game.curGame.stpTotalCards - impStpCrds)
                {
                    return 16;
                }
                if (Round.curRound.distCardsTemp.Count == 0)
                { 
                    return 0; 
                }
            } 
            else if (dstStl == NovaEnums.CardsDistStyle.BOUNDED_5_Prop_335)
            {
                if (Round.curRound.distCardsTemp.Count == Game.curGame.stpTotalCards - impStpCrds)
                {	// if imp, dist the remaining cards, not full n
                    // One 13-card block per cycle, less the capped cards when a stop count was
                    // used first.
                    return 13 - impStpCrds;
                }
                return 13;
            } 
            else if (dstStl == NovaEnums.CardsDistStyle.EACH_1)
            {
                //ALWAYS RETURN 4, NEVER GOES BEYOND four
                if (Round.curRound.distCardsTemp.Count >= 4)
                {
                    return 4;
                }
            }
        }

        // Any case not matched above deals everything left in one cycle.
        return Round.curRound.distCardsTemp.Count;
    }
}
