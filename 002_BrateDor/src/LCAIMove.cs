/*
 * Chooses the card an AI player should play in the current trick, and separately reports which
 * cards the rules let that player play. Both public entry points first fill the shared static
 * fields from Trick.curTrick, Round.curRound and the player's hand, then derive playableCards from
 * the configured lead or follow restrictions, and finally null the fields again. The fields are
 * therefore only meaningful between those steps, and two recommendations cannot run at once.
 * AIRecommendedMove picks a seat routine from how many cards the trick already holds. Each routine
 * checks the player's own LOOSE strategy, a LOOSE partner and losing opponents before general
 * play, drawing on shared helpers for low, safe-high, trump or point cards, and anything left null
 * gets lowest-value or random fallbacks.
 */
using UnityEngine;
using System.Collections.Generic;

public static class LCAIMove
{
    /// <summary>
    /// First card of the current trick. It is set only when the trick already has cards, so it
    /// stays null while the player is leading, and the lead routine never reads it.
    /// </summary>
    static Card startCard;
    /// <summary>
    /// Card currently taking the trick, copied from Trick.curTrick.wonCard. When its suit differs
    /// from startCard's, the code treats the lead suit as beaten by another suit.
    /// </summary>
    static Card wonCard;
    /// <summary>
    /// The player's cards of the lead suit, ascending by gameVal, so index 0 is the lowest and the
    /// last index the highest. It stays null while leading.
    /// </summary>
    static List<Card> sameColorCards;
    /// <summary>
    /// The player's trump-suit cards from the whole hand, not only the playable ones, ascending by
    /// gameVal so index 0 is the lowest trump held.
    /// </summary>
    static List<Card> trumpColorCards;
    /// <summary>
    /// Cards the rules allow this turn. Its order follows its source: ascending when copied from
    /// sameColorCards or trumpColorCards, otherwise the order of pl.cards. "First" and "last" picks
    /// from it are lowest and highest only in the sorted cases.
    /// </summary>
    static List<Card> playableCards;
    /// <summary>
    /// Playable cards worth no points, ascending by gameVal, so index 0 is the lowest non-point
    /// card.
    /// </summary>
    static List<Card> playableNonPointCards;
    /// <summary>
    /// Playable cards worth points, ascending by pointsVal, so the last entry carries the most
    /// points and index 0 the fewest.
    /// </summary>
    static List<Card> playablePointCards;
    static List<Player> opponentPlayers;
    /// <summary>
    /// True when any card already in the trick has pointsVal above zero. It is only recomputed when
    /// the trick is non-empty, so the clear step resets it to keep a value from an earlier trick
    /// out of a lead decision.
    /// </summary>
    static bool trickContainsPoints = false;
    /// <summary>
    /// Opponents whose primary strategy is LOOSE. It is rebuilt on every build from opponentPlayers
    /// and nulled by ClearReommendationsBuildData, so the initializer only matters before the first
    /// call.
    /// </summary>
    static List<Player> opntsOnLoosingStrategy = new List<Player>();
    /// <summary>
    /// True while Round.curRound.cards still holds any card with points. It is not reset by the
    /// clear step but is recomputed on every build, and PlayIsForPoints reads it.
    /// </summary>
    static bool anyPointCardLeft = false;

    /// <summary>
    /// Tells FindSafeCardOfColor whether to look for a suit's unbeatable highest card or its plain
    /// lowest card.
    /// </summary>
    private enum CardFindType
    {
        HIGH,
        LOW
    }

    #region External calls
    /// <summary>
    /// Returns the playable cards for pl without choosing one. It runs the same two build steps as
    /// AIRecommendedMove and copies playableCards before the shared fields are nulled, so the
    /// caller gets a new list that later builds do not touch.
    /// </summary>
    public static List<Card> BuildAndGetPlayableCards(Player pl)
    {
        BuildBaseListsForMoveRecommentation(pl);
        BuildPlayableCardsInternal(pl);
        List<Card> retCards = new List<Card>(playableCards);
        
        ClearReommendationsBuildData();
        return retCards;
    }
    /// <summary>
    /// Picks the card pl should play now. The number of cards already in Trick.curTrick selects the
    /// seat routine: 0 means leading, and 1 to 3 mean following in second, third or fourth place.
    /// Any other count leaves the result null and goes straight to the fallbacks below.
    /// </summary>
    public static Card AIRecommendedMove(Player pl)
    {
        BuildBaseListsForMoveRecommentation(pl);
        BuildPlayableCardsInternal(pl);

        Card finalRecCard = null;
        if (Trick.curTrick.playedCards.Count == 0)
        {
            finalRecCard = AIRecommendedPl1Move(pl);
        }
        else if (Trick.curTrick.playedCards.Count == 1)
        {
            finalRecCard = AIRecommendedPl2Move(pl);
        }
        else if (Trick.curTrick.playedCards.Count == 2)
        {
            finalRecCard = AIRecommendedPl3Move(pl);
        }
        else if (Trick.curTrick.playedCards.Count == 3)
        {
            finalRecCard = AIRecommendedPl4Move(pl);
        }

        // When the seat routine found nothing, the fallbacks run in three steps: the lowest-value
        // recommendation, then a random playable card, then a random card from the whole hand. The
        // log code encodes the seat: with two cards already played, (2 + 1) * 1000 + 901 gives
        // 3901.
        if (finalRecCard == null)
        {
            finalRecCard = GetLowestValueRecommendedCard(pl);
            LogAIMoveAlgo(((Trick.curTrick.playedCards.Count + 1) * 1000) + 901, finalRecCard, "Lowest Recommended");
        }

        // Reached only if GetLowestValueRecommendedCard also returned null, so a random playable
        // card is the next choice.
        if (finalRecCard == null && playableCards.Count > 0)
        {
            int randomCardIndex = UnityEngine.Random.Range(0, playableCards.Count);
            finalRecCard = playableCards[randomCardIndex];
            LogAIMoveAlgo(((Trick.curTrick.playedCards.Count + 1) * 1000) + 902, finalRecCard, "ERROR - Random playable Card");
        }

        // The last resort ignores the play rules and draws from the whole hand. The integer
        // Random.Range excludes its upper bound, so the index stays inside the hand whenever the
        // hand is not empty.
        if (finalRecCard == null)
        {
            // This should also take care of players who have passed or are done
            int randomCardIndex = UnityEngine.Random.Range(0, pl.cards.Count);
            finalRecCard = pl.cards[randomCardIndex];
            LogAIMoveAlgo(((Trick.curTrick.playedCards.Count + 1) * 1000) + 903, finalRecCard, "ERROR - Random Card ANY");
        }

        // The shared fields are nulled before returning, so no helper below may be called outside
        // a build.
        ClearReommendationsBuildData();
        return finalRecCard;
    }
    #endregion

    #region Preprocessing for card play calculations
    /// <summary>
    /// Resets the per-call fields so no list from this decision leaks into the next one.
    /// anyPointCardLeft is left as it is, and the next build recomputes it.
    /// </summary>
    static void ClearReommendationsBuildData()
    {
        startCard = null;
        wonCard = null;
        sameColorCards = null;
        trumpColorCards = null;
        playableCards = null;
        playablePointCards = null;
        playableNonPointCards = null;
        opntsOnLoosingStrategy = null;
        opponentPlayers = null;
        trickContainsPoints = false;
    }
    /// <summary>
    /// Fills the shared fields from the current trick, round and hand. Lead-suit data (startCard,
    /// wonCard, sameColorCards, trickContainsPoints) is built only when the trick has cards. Trump
    /// cards, the pending-points flag and the losing opponents are always built.
    /// </summary>
    static void BuildBaseListsForMoveRecommentation(Player pl)
    {
        // Opponents as seen from pl. They feed OpponentsDontHaveTrump and the list of opponents on
        // a LOOSE strategy.
        opponentPlayers = pl.OpponentPlayers();

        if (Trick.curTrick.playedCards.Count > 0)
        {
            // playedCards[0] is the lead, and only its suit sets the suit to follow, even after
            // another suit has taken over as winner.
            startCard = Trick.curTrick.playedCards[0];
            wonCard = Trick.curTrick.wonCard;

            // Example: the lead is a heart and the hand holds hearts with gameVal 9, 3 and 12.
            // After FindAll and Sort the list reads 3, 9, 12.
            sameColorCards = pl.cards.FindAll(x => x.suit == startCard.suit);
            sameColorCards.Sort((x, y) => x.gameVal.CompareTo(y.gameVal));

            trickContainsPoints = Trick.curTrick.playedCards.Find(x => x.pointsVal > 0) != null;
        }

        trumpColorCards = pl.cards.FindAll(x => x.suit == Round.curRound.trump);
        trumpColorCards.Sort((x, y) => x.gameVal.CompareTo(y.gameVal));

        // This scans every remaining round card, the player's own included, so holding a point
        // card oneself is enough to keep points play active.
        anyPointCardLeft = Round.curRound.cards.Find(x => x.pointsVal > 0) != null;

        opntsOnLoosingStrategy = opponentPlayers.FindAll(x => x.primStrategy == NovaStrategy.PlayerMove.LOOSE);
    }
    /// <summary>
    /// Derives playableCards from the lead or follow rules, then splits it into the point and
    /// non-point lists, each with its own sort order. playableCards itself is not re-sorted.
    /// </summary>
    static void BuildPlayableCardsInternal(Player pl)
    {
        if (Trick.curTrick.playedCards.Count > 0)
        {
            BuildPlayableCardsFollowInternal(pl);
        }
        else
        {
            BuildPlayableCardsStartInternal(pl);
        }
        
        playablePointCards = playableCards.FindAll(x => x.pointsVal > 0);
        playablePointCards.Sort((x, y) => x.pointsVal.CompareTo(y.pointsVal));

        playableNonPointCards = playableCards.FindAll(x => x.pointsVal == 0);
        playableNonPointCards.Sort((x, y) => x.gameVal.CompareTo(y.gameVal));
    }
    /// <summary>
    /// When leading under the TRUMP_BROKEN restriction, trump cards are barred until the round
    /// marks trump as broken, but only while the player holds some other suit. A hand of only
    /// trumps may lead a trump.
    /// </summary>
    static void BuildPlayableCardsStartInternal(Player pl)
    {
        playableCards = new List<Card>();
        List<Card> nonTrumpCard;
        if (!Round.curRound.isTrumpBroken &&
            Game.novaSystem.startCardRstns.Contains(NovaEnums.StartCardRestriction.TRUMP_BROKEN))
        {
            nonTrumpCard = pl.cards.FindAll(x => x.suit != Round.curRound.trump);
            // If every card in hand is trump, this list is empty, the restriction is skipped and
            // the whole hand is playable.
            if (nonTrumpCard.Count > 0)
            {
                LCLog.Debug("Start cards restriction. Non Trump");
                playableCards.AddRange(nonTrumpCard);
                return;
            }
        }
    
        LCLog.Debug("No start cards restriction");
        playableCards.AddRange(pl.cards);
    }
    /// <summary>
    /// Applies the follow restrictions in the order Game.novaSystem lists them; the first
    /// restriction that yields at least one card decides the set and returns. If none yields cards,
    /// every card in hand is playable. Example with [SAME_COLOUR_HIGH_WIN, SAME_COLOUR_ANY], a 9 of
    /// the lead suit winning and a hand holding 3, 7 and 11 of that suit: the first rule allows
    /// only the 11. Holding only 3 and 7, the first rule yields nothing and the second allows both.
    /// </summary>
    static void BuildPlayableCardsFollowInternal(Player pl)
    {
        playableCards = new List<Card>();
        List<Card> colourCompatibleCards;

        foreach (NovaEnums.FollowCardRestriction rstn in Game.novaSystem.followCardRstns)
        {
            // Beating the winner in the lead suit is demanded only while the winning card is
            // itself of the lead suit and the player can follow.
            if(rstn == NovaEnums.FollowCardRestriction.SAME_COLOUR_HIGH_WIN)
            {
                if (wonCard.suit == startCard.suit &&
                    sameColorCards.Count > 0)
                {
                    colourCompatibleCards = sameColorCards.FindAll(x => x.gameVal > wonCard.gameVal);
                    if (colourCompatibleCards.Count > 0)
                    {
                        playableCards.AddRange(colourCompatibleCards);
                        LogAICardsBuild(801, "Same colour High Cards only");
                        return;
                    }
                }
            }
            else if(rstn == NovaEnums.FollowCardRestriction.SAME_COLOUR_ANY)
            {               
                if (sameColorCards.Count > 0)
                {
                    playableCards.AddRange(sameColorCards);
                    LogAICardsBuild(802, "All Same colour cards valid");
                    return;
                }
            }
            else if(rstn == NovaEnums.FollowCardRestriction.TRUMP_COLOUR_HIGH_WIN)
            {
                // If the winner is still of the lead suit, every trump is allowed. If the winner
                // is of another suit, only trumps with a higher gameVal than it are allowed, and
                // with none of those the next restriction is tried.
                if (trumpColorCards.Count > 0)
                {
                    if (wonCard.suit == startCard.suit)
                    {
                        playableCards.AddRange(trumpColorCards);
                        LogAICardsBuild(803, "Trump Not Played. All Same colour cards valid");
                        return;
                    }
                    else if(wonCard.suit != startCard.suit)
                    {
                        colourCompatibleCards = trumpColorCards.FindAll(x => x.gameVal > wonCard.gameVal);
                        if (colourCompatibleCards.Count > 0)
                        {
                            playableCards.AddRange(colourCompatibleCards);
                            LogAICardsBuild(804, "Trump already played. Only high trump cards valid");
                            return;
                        }
                    }
                }
            }
        }

        playableCards.AddRange(pl.cards);
        LogAICardsBuild(810, "Any colour card is valid");
    }
    /// <summary>
    /// True only when a trump suit exists and every opponent is recorded as definitely void in it.
    /// One opponent who might still hold trump makes it false, and an empty opponent list gives
    /// true for any set trump.
    /// </summary>
    static bool OpponentsDontHaveTrump()
    {
        if (Round.curRound.trump == Suit.Color.None)
        {
            return false;
        }

        bool oppsHaveTrump = false;
        foreach (Player op in opponentPlayers)
        {
            if (!op.aiData.DefinitDontHaveSuit(Round.curRound.trump))
            {
                oppsHaveTrump = true;
            }
        }

        return !oppsHaveTrump;
    }
    static void CardUsageBuildUp(Player pl)
    {
        foreach (Card card in playableCards)
        {
            List<Card> otherCards = Round.curRound.cards.FindAll(x => x.suit == card.suit && x.playerRef != pl);
            List<Card> otherCardsPlayerHighCards = otherCards.FindAll(x => x.gameVal > card.gameVal);
            List<Card> otherCardsPlayerLowCards = otherCards.FindAll(x => x.gameVal < card.gameVal);
            if (otherCards.Count > 0)
            {
                int sleftIndex = otherCards.Count - otherCardsPlayerHighCards.Count;
                card.xiIndex = sleftIndex;
                card.xiOthersHigh = otherCardsPlayerHighCards.Count;
                card.xiOthersLow = otherCardsPlayerLowCards.Count;
            }
        }
    }
    #endregion

    #region Me First player
    /// <summary>
    /// Lead helper used when the partner is on a LOOSE strategy. For each given suit it takes the
    /// last playable card of that suit (the highest when playableCards is sorted) if its gameVal
    /// reaches minGameVal, then returns one of these at random, or null. Example: with minGameVal
    /// 8, a clubs top card of 10 and a hearts top card of 6 leave only the clubs 10.
    /// </summary>
    static Card HighSuitCardForPartnerToClean(Player pl, List<Suit.Color> suits, int minGameVal)
    {       
        List<Card> suitHighCards = new List<Card>();

        foreach (Suit.Color suit in suits)
        {
            List<Card> suitCards = playableCards.FindAll(x => x.suit == suit);
            if (suitCards.Count > 0)
            {
                Card suitHighestCard = suitCards[suitCards.Count - 1];
                if (suitHighestCard.gameVal >= minGameVal)
                {
                    suitHighCards.Add(suitHighestCard);
                }
            }
        }

        if (suitHighCards.Count > 0)
        {
            int suitIndex = UnityEngine.Random.Range(0, suitHighCards.Count);
            return suitHighCards[suitIndex];
        }

        return null;
    }
    /// <summary>
    /// Lead helper for the player's own LOOSE strategy. It walks the suits in list order and
    /// returns the first suit's top playable card when other players still hold at least
    /// highCountPendingCheck cards above it. A lone card in the suit qualifies at once; otherwise a
    /// positive lowCardGameVal also requires the suit's first playable card to be at or below it,
    /// and zero skips that test. Example: with check 3 and low 7, hearts 4 and 10, and four other
    /// hearts above 10, the 10 is returned.
    /// </summary>
    static Card SuitCardFromSuitForPartnerToHelpMeClean(Player pl,
                                                        List<Suit.Color> suits,
                                                        int highCountPendingCheck,
                                                        int lowCardGameVal)
    {
        foreach (Suit.Color suit in suits)
        {
            List<Card> suitCards = playableCards.FindAll(x => x.suit == suit);
            if (suitCards.Count > 0)
            {
                Card minCard = suitCards[0];
                Card myHighCard = suitCards[suitCards.Count - 1];

                // Only other players' remaining cards are counted, so the player's own cards never
                // raise the count.
                List<Card> otherCards = Round.curRound.cards.FindAll(x => x.suit == suit &&
                                                                          x.playerRef != pl &&
                                                                          x.gameVal > myHighCard.gameVal);
                if (otherCards.Count >= highCountPendingCheck)
                {
                    if (suitCards.Count == 1)
                    {
                        LogAIMoveAlgo(1401, myHighCard, "Clear high card which partner should take");
                        return myHighCard;
                    }
                    else
                    {
                        if (lowCardGameVal > 0)
                        {
                            if (minCard.gameVal <= lowCardGameVal)
                            {
                                LogAIMoveAlgo(1402, myHighCard, "Clear high card which partner should take");
                                return myHighCard;
                            }
                        }
                        else
                        {
                            LogAIMoveAlgo(1403, myHighCard, "Clear high card which partner should take");
                            return myHighCard;
                        }
                    }
                }
            }
        }

        return null;
    }
    /// <summary>
    /// For a player trying to lose tricks, picks a high card to shed. For each suit it takes the
    /// top playable card and counts other players' remaining cards above and below it. High risk
    /// means nobody can beat it but someone can be beaten. Medium means 1 to 3 can beat it and more
    /// than one is below. Low means 4 to 6 can beat it and the player holds at most two cards of
    /// the suit. The highest non-empty rank wins, with a random pick inside it.
    /// </summary>
    static Card NonTrumpRecForCleaningHighGameValCard(Player pl)
    {
        Card finalRec = null;

        List<Card> nonTrumpCard = playableCards.FindAll(x => x.suit != Round.curRound.trump);
        nonTrumpCard.Sort((x, y) => x.gameVal.CompareTo(y.gameVal));

        List<Card> highRiskRec = new List<Card>();
        List<Card> medRiskRec = new List<Card>();
        List<Card> lowRiskRec = new List<Card>();

        // The loop walks Suit.Color values from Clubs to Hearts inclusive, and the trump suit is
        // not skipped, so a trump can also be ranked here.
        for (Suit.Color suit = Suit.Color.Clubs; suit <= Suit.Color.Hearts; suit++)
        {
             List<Card> suitCards = playableCards.FindAll(x => x.suit == suit);
            if (suitCards.Count > 0)
             {
                suitCards.Sort((x, y) => x.gameVal.CompareTo(y.gameVal));
                Card myHigh = suitCards[suitCards.Count - 1];

                List<Card> othersHighCards = Round.curRound.cards.FindAll(x => x.suit == suit &&
                                                                               x.gameVal > myHigh.gameVal &&
                                                                               x.playerRef != pl);
                List<Card> othersLowCards = Round.curRound.cards.FindAll(x => x.suit == suit &&
                                                                              x.gameVal < myHigh.gameVal &&
                                                                              x.playerRef != pl);
                
                if(othersHighCards.Count == 0)
                {
                    if (othersLowCards.Count > 0)
                    {
                        highRiskRec.Add(myHigh);
                    }
                }
                else if (othersHighCards.Count <= 3)
                {
                    if (othersLowCards.Count > 1)
                    {
                        medRiskRec.Add(myHigh);
                    }
                }
                else if(othersHighCards.Count <= 6 && suitCards.Count <= 2)
                {                
                    lowRiskRec.Add(myHigh);
                }    
            }
        }

        if (highRiskRec.Count > 0)
        {
            finalRec = highRiskRec[UnityEngine.Random.Range(0, highRiskRec.Count)];
            LogAIMoveAlgo(5602, finalRec, "Nil: High Risk non trump card");
            return finalRec;
        }

        if (medRiskRec.Count > 0)
        {
            finalRec = medRiskRec[UnityEngine.Random.Range(0, medRiskRec.Count)];
            LogAIMoveAlgo(5603, finalRec, "Nil: Medium Risk non trump card");
            return finalRec;
        }

        if (lowRiskRec.Count > 0)
        {
            finalRec = lowRiskRec[UnityEngine.Random.Range(0, lowRiskRec.Count)];
            LogAIMoveAlgo(5604, finalRec, "Nil: Low Risk non trump card");
            return finalRec;
        }

        // Used when no rank has a card: the non-trump playable card with the highest gameVal. Both
        // callers check first that a non-trump card is playable, so this list is not empty here.
        finalRec = nonTrumpCard[nonTrumpCard.Count - 1];
        LogAIMoveAlgo(5605, finalRec, "Nil: High non trump card");
        return finalRec;
    }
    /// <summary>
    /// Third- and fourth-seat helper for a LOOSE player who holds trump but none of the lead suit.
    /// When a trump from another suit than the lead is winning, it plays the highest own trump
    /// still below the winner, which cannot take the trick. Otherwise it sheds a non-trump card
    /// through NonTrumpRecForCleaningHighGameValCard, or the lowest trump when only trumps are
    /// playable. Example: with a trump 9 winning and own trumps 3, 7 and 11, it plays the 7.
    /// </summary>
    static Card CleanupTrumpOrHighCard(Player pl)
    {
        Card finalRec = null;

        // If we have trump, play next high
        if (startCard.suit != wonCard.suit &&
            wonCard.suit == Round.curRound.trump)
        {
            // Only playable trumps below the winner qualify, and after sorting the last of them is
            // the highest card that still loses.
            List<Card> lowTrumpCard = playableCards.FindAll(x => x.suit == Round.curRound.trump &&
                                                                 x.gameVal < wonCard.gameVal);
            if (lowTrumpCard.Count > 0)
            {
                lowTrumpCard.Sort((x, y) => x.gameVal.CompareTo(y.gameVal));
                finalRec = lowTrumpCard[lowTrumpCard.Count - 1];

                LogAIMoveAlgo(5601, finalRec, "Nil: Trump card for cleanup but not enough to win trick");
                return finalRec;
            }
        }

        List<Card> nonTrumpCard = playableCards.FindAll(x => x.suit != Round.curRound.trump);
        if (nonTrumpCard.Count > 0)
        {
            return NonTrumpRecForCleaningHighGameValCard(pl);
        }
        else
        {
            if (trumpColorCards.Count > 0)
            {
                finalRec = trumpColorCards[0];

                LogAIMoveAlgo(5607, finalRec, "Nil: Only have trump. Play low");
                return finalRec;
            }
        }

        // Reached only when no non-trump card is playable and the hand holds no trump.
        finalRec = playableCards[UnityEngine.Random.Range(0, playableCards.Count)];
        LogAIMoveAlgo(5610, finalRec, "Nil: Error. Playable cards processing failed. Random card thrown");
        return finalRec;
    }
    /// <summary>
    /// Chooses a lead card. Special cases come first, in a fixed order: the player's own LOOSE
    /// strategy, a LOOSE partner in a team game, a check on whether the team can afford to chase
    /// losing opponents, and an attempt to make a losing opponent win. A general sequence follows:
    /// a safe high card, a low card in a suit the partner may trump, a card from a thinly held
    /// suit, and the lowest advanced card. Null goes back to AIRecommendedMove for its fallbacks.
    /// </summary>
    static Card AIRecommendedPl1Move(Player pl)
    {
        Card finalRec = null;

        // Assume i have 4 cards for each suit
        // If i have 4 cards of same suit, play 4th card to clear that suit.
        // 4 calculation gives an opportunity for player to trump and win the game.
        // It also stops the player from doing crazy things and letting other players trump to win.
        if (pl.primStrategy == NovaStrategy.PlayerMove.LOOSE)
        {
            // Suits are bucketed by how many cards other players still hold in them: 12 or more, 9
            // to 11, 6 to 8, 3 to 5, or fewer. For example, others holding 10 hearts puts hearts
            // in suitOf9. Fuller suits are tried first.
            List<Suit.Color> suitOf12 = new List<Suit.Color>();
            List<Suit.Color> suitOf9 = new List<Suit.Color>();
            List<Suit.Color> suitOf06 = new List<Suit.Color>();
            List<Suit.Color> suitOf03 = new List<Suit.Color>();
            List<Suit.Color> suitOf00 = new List<Suit.Color>();
            for (Suit.Color suit = Suit.Color.Clubs; suit <= Suit.Color.Hearts; suit++)
            {
                List<Card> suitCards = Round.curRound.cards.FindAll(x => x.suit == suit && x.playerRef != pl);
                if (suitCards.Count >= 12)
                {
                    suitOf12.Add(suit);
                }
                else if (suitCards.Count >= 9)
                {
                    suitOf9.Add(suit);
                }
                else if (suitCards.Count >= 6)
                {
                    suitOf06.Add(suit);
                }
                else if (suitCards.Count >= 3)
                {
                    suitOf03.Add(suit);
                }
                else
                {
                    suitOf00.Add(suit);
                }
            }

            // Algo 1501
            if (suitOf12.Count > 0)
            {
                // Fuller suits demand at least 3 higher cards elsewhere plus a low card of gameVal
                // 7 or less. Thinner suits need 2 higher cards and then 1, with no low-card test.
                Card recCard = SuitCardFromSuitForPartnerToHelpMeClean(pl, suitOf12, 3, 7);
                if (recCard != null)
                {
                    return recCard;
                }
            }

            if (suitOf9.Count > 0)
            {
                Card recCard = SuitCardFromSuitForPartnerToHelpMeClean(pl, suitOf9, 3, 7);
                if (recCard != null)
                {
                    return recCard;
                }
            }

            if (suitOf06.Count > 0)
            {
                Card recCard = SuitCardFromSuitForPartnerToHelpMeClean(pl, suitOf06, 2, 0);
                if (recCard != null)
                {
                    return recCard;
                }
            }

            if (suitOf03.Count > 0)
            {
                Card recCard = SuitCardFromSuitForPartnerToHelpMeClean(pl, suitOf03, 2, 0);
                if (recCard != null)
                {
                    return recCard;
                }
            }

            if (suitOf00.Count > 0)
            {
                Card recCard = SuitCardFromSuitForPartnerToHelpMeClean(pl, suitOf00, 1, 0);
                if (recCard != null)
                {
                    return recCard;
                }
            }

            // When no suit qualifies, the lowest advanced card is led. If even that is null, the
            // general sequence below still runs.
            Card lowCard = GetLowestValueCardAdvance(pl);
            if (lowCard != null)
            {
                return lowCard;
            }
        }
        else if (Game.IsTeamSetup() && pl.PartnerPlayer().primStrategy == NovaStrategy.PlayerMove.LOOSE)
        {
            // Algo 1701
            // If there are cards which partner can take, start with that high card
            List<Card> safeHCards = GetSafeCardsList(pl, CardFindType.HIGH);          
            // The partner is on a LOOSE strategy: a card that no remaining card can beat lets the
            // player take the trick himself instead of the partner. This branch relies on
            // PartnerPlayer being non-null whenever IsTeamSetup is true.
            if (safeHCards.Count > 0)
            {
                Card recCard = safeHCards[UnityEngine.Random.Range(0, safeHCards.Count)];
                LogAIMoveAlgo(1701, recCard, "Play high for partner to clear card and i to win");
                return recCard;
            }

            // Algo 1702
            // If not, from which suit, i can start with high value card where others have left over high count
            List<Suit.Color> suitOf12 = new List<Suit.Color>();
            List<Suit.Color> suitOf09 = new List<Suit.Color>();
            List<Suit.Color> suitOf06 = new List<Suit.Color>();
            List<Suit.Color> suitOf03 = new List<Suit.Color>();
            List<Suit.Color> suitOf00 = new List<Suit.Color>();
            for (Suit.Color suit = Suit.Color.Clubs; suit <= Suit.Color.Hearts; suit++)
            {
                List<Card> suitCards = Round.curRound.cards.FindAll(x => x.suit == suit && x.playerRef != pl);
                if (suitCards.Count >= 12)
                {
                    suitOf12.Add(suit);
                } 
                else if (suitCards.Count >= 9)
                {
                    suitOf09.Add(suit);
                }
                else if(suitCards.Count >= 6)
                {
                    suitOf06.Add(suit);
                }
                else if (suitCards.Count >= 3)
                {
                    suitOf03.Add(suit);
                }
                else
                {
                    suitOf00.Add(suit);
                }
            }
            // These buckets match the LOOSE branch above. The tiers ask the suit's top card to
            // reach gameVal 11, 8, 6, then 0, so a fuller suit needs a stronger card.
            if (suitOf12.Count > 0)
            {
                Card recCard = HighSuitCardForPartnerToClean(pl, suitOf12, 11);
                if (recCard != null)
                {                   
                    return recCard;
                }
            }

            if(suitOf09.Count > 0)
            {
                Card recCard = HighSuitCardForPartnerToClean(pl, suitOf09, 8);
                if (recCard != null)
                {
                    return recCard;
                }
            }

            if (suitOf06.Count > 0)
            {
                Card recCard = HighSuitCardForPartnerToClean(pl, suitOf06, 6);
                if (recCard != null)
                {
                    return recCard;
                }
            }

            if (suitOf03.Count > 0)
            {
                Card recCard = HighSuitCardForPartnerToClean(pl, suitOf03, 0);
                if (recCard != null)
                {
                    return recCard;
                }
            }

            if (suitOf00.Count > 0)
            {
                Card recCard = HighSuitCardForPartnerToClean(pl, suitOf00, 0);
                if (recCard != null)
                {
                    return recCard;
                }
            }
        }
        else if(!ShouldTryToBreakOppLooseHands(pl))
        {
            // Passing here means falling through to general play with no special lead.
            LogAIMovePass(320, "Focus on your hands instead of breaking opponent KOT if any");           
        }
        else if (opntsOnLoosingStrategy.Count > 0)
        {
            // Attempt to make an opponent win who wants to loose
            List<Card> oppOptionCards = new List<Card>();
            // Looks for suits with at least cardsPerPlayer - 5 cards remaining in the round, the
            // player's own included. Example with 13 cards per player: with 12 or more remaining,
            // a lead of gameVal 3 or less is allowed; with 8 to 11 remaining, gameVal 6 or less.
            // The first playable card of the suit is the one tested.
            for(Suit.Color suit = Suit.Color.Clubs; suit <= Suit.Color.Hearts; suit++)
            {
                List<Card> suitCards = Round.curRound.cards.FindAll(x => x.suit == suit);
                if (suitCards.Count >= Game.curGame.cardsPerPlayer - 5)
                {
                    // Only playable cards of the suit count, so a suit the lead rules block is
                    // skipped.
                    List<Card> suitCardsMe = playableCards.FindAll(x => x.suit == suit && x.playerRef == pl);

                    // if cards == cardsPerPlayer-5 then i should have atleast one
                    if (suitCardsMe.Count > 0)
                    {
                        Card lowCard = suitCardsMe[0];
                        if (suitCards.Count >= Game.curGame.cardsPerPlayer - 1)
                        {
                            // High Probability that only 1 card might be added
                            // Start game strategically if game play has already started.
                            // Else 2 more tricks should be fine
                            if (lowCard.gameVal <= 3)
                            {
                                oppOptionCards.Add(lowCard);
                            }
                        }
                        else if (suitCards.Count >= Game.curGame.cardsPerPlayer - 5 &&
                                 lowCard.gameVal <= 6)
                        {
                            // Low possibility of addition of 3+ card.
                            // Start game as early as possible before opponent trumps.
                            oppOptionCards.Add(lowCard);
                        }
                    }
                }
            }

            // Algo 1601
            if(oppOptionCards.Count > 0)
            {
                finalRec = oppOptionCards[UnityEngine.Random.Range(0, oppOptionCards.Count)];
                LogAIMoveAlgo(1701, finalRec, "Opponent Nil: Start low to trap opponent");
                return finalRec;
            }
            else
            {
                LogAIMovePass(1701, "Opponent Nil: Don't have low enough card to trap opponent");
            }
        }

        // This is in place of trick strategy, Start 1
        List<Card> highSafeCard = GetSafeCardsList(pl, CardFindType.HIGH);
        // Safe high cards are each suit's highest card that no remaining card can beat, kept only
        // when playable.
        if (highSafeCard.Count > 0)
        {
            // In a points game, a safe card whose suit is not in suitsDontCareAboutForPoints is
            // kept if it has no points or is a trump. A card whose suit is in that list is kept
            // only when at most half of cardsPerPlayer of its suit remain, using integer division:
            // 6 or fewer with 13 per player.
            if (PlayIsForPoints(pl))
            {
                List<Card> safePointCards = new List<Card>();
                foreach (Card safeHCard in highSafeCard)
                {
                    if (!pl.aiData.suitsDontCareAboutForPoints.Contains(safeHCard.suit))
                    {
                        if (safeHCard.pointsVal == 0 || safeHCard.suit == Round.curRound.trump)
                        {
                            LogAICardsBuild(101, "Add high card with suit " + safeHCard.suit + " because partner might have point card");
                            safePointCards.Add(safeHCard);
                        }
                        else
                        {
                            LogAICardsBuild(102, "Skip high card since its a point card. To be improvised in 28");
                            continue; // We don't want high cards with points
                        }
                    }
                    else
                    {
                        if (Round.curRound.cards.FindAll(x => x.suit == safeHCard.suit).Count <= Game.curGame.cardsPerPlayer / 2)
                        {
                            LogAICardsBuild(111, "Add high card with suit " + safeHCard.suit + " even if partner " +
                                                "might not have point cards because very few cards left");
                            safePointCards.Add(safeHCard);
                        }
                        else
                        {
                            LogAICardsBuild(112, "Skip high card with suit " + safeHCard.suit + " because " +
                                                "partner might not have point cards");
                            continue; // if player does not have points there is no reason to play high value card
                        }
                    }
                }
                           
                // If the points filter dropped every safe card, play continues with the
                // partner-trump step below.
                if (safePointCards.Count > 0)
                {
                    Card finalSafeHCard = safePointCards[UnityEngine.Random.Range(0, safePointCards.Count)];
                    LogAIMoveAlgo(1001, finalSafeHCard, "Play High card which partner might be interested in for throwing points");
                    return finalSafeHCard;
                }
            }
            else
            {
                // Outside points play, one safe card is chosen at random. A lone trump is held
                // back when every opponent is known void in trump, unless the player has a partner
                // and the previous player's team has won no hands yet.
                Card finalRecCard = highSafeCard[UnityEngine.Random.Range(0, highSafeCard.Count)];
                if(highSafeCard.Count == 1 &&
                   finalRecCard.suit == Round.curRound.trump)
                {
                    // Don't waste trump if no high cards left. KOT will be possible
                    if (OpponentsDontHaveTrump())
                    {
                        // Play it only if partner has no cards
                        if(pl.PartnerPlayer() != null &&
                           pl.PrevPlayer().team.WonHands() == 0)
                        {
                            LogAIMoveAlgo(1021, finalRecCard, "Play Any High Cards to Win since KOT is possible if exists");
                            return finalRecCard;
                        }
                        else
                        {
                            LogAIMovePass(1022, "Dont waste your trump keep it for later use");
                        }
                    }
                    else
                    {
                        LogAIMoveAlgo(1023, finalRecCard, "Play High Trump Cards to Win since opponents have trumps");
                        return finalRecCard;
                    }
                }
                else
                {                   
                    LogAIMoveAlgo(1024, finalRecCard, "Play Any High Cards to Win");
                    return finalRecCard;
                }
            }
        }
        // Stop 1 end

        // If partner does not have trump, we don't want to play
        // some risky suit card. Play safe low trump cards
        if (pl.PartnerPlayer() != null &&
            !pl.PartnerPlayer().aiData.DefinitDontHaveSuit(Round.curRound.trump))
        {
            // Get cards where partner can use trump
            // We want to just finish of the weak cards on some
            // other player and not us. Algo: 1041   
            List<Card> lowCardsPartnerTrump = GetLowCardsWherePartnerCanUseTrump(pl);
            // Only tried while the partner might still hold trump. It offers one low card per suit
            // the partner is known to be void in, picked at random.
            if (lowCardsPartnerTrump != null && lowCardsPartnerTrump.Count > 0)
            {
                int lwCards = UnityEngine.Random.Range(0, lowCardsPartnerTrump.Count);
                Card lCPC = lowCardsPartnerTrump[lwCards];
                LogAIMoveAlgo(1041, lCPC, "Play low for partner to Win");
                return lCPC;
            }
        }
        else
        {
            LogAIMovePass(1042, "Partner doesnt have trump so should not try a suit which partner doesnt have");
        }

        // Low cards where we have high quantity and others overall have
        // less cards. We want to focus on clearing high quantity cards
        // which others are not playing as much as possible so that we 
        // can trump if someone wants to clear that colour later. This
        // case only works in point case game because we are throwing
        // low cards so we wont loose points
        // Play non point low card from those cards where we have very
        // few cards. in both case, we can use trump to win
        Card lowQtyCard = RecommendedLowQuantitySuitsCard(pl);
        if(lowQtyCard != null)
        {
            LogAIMoveAlgo(1061, lowQtyCard, "Low quantity suit found. Start with that card");
            return lowQtyCard;
        }

        // Stop Fallback
        {
            // Lowest value card stop fallback

            // Get suitwise low valued safe card
            // This may clear a lot of cards. Balance of using this path and lowest value card
            //       if some safe cards also have high quantity we are doing a blunder
            // Lowest Algo: 1081
            Card lowSafeCard = GetLowestValueCardAdvance(pl);
            // GetLowestValueCardAdvance returns null when none of the per-suit lowest cards is
            // playable.
            if (lowSafeCard != null)
            {
                LogAIMoveAlgo(1081, lowSafeCard, "PlayLowestValueCardAdvance");
                return lowSafeCard;
            }
        }

        // Returning null hands the choice to AIRecommendedMove's fallbacks.
        return null;
    }
    #endregion

    #region Second player
    #region Strategy Base Call
    /// <summary>
    /// Second-seat choice, with one card down. It uses the same special-case order as the lead
    /// routine. General play then follows suit through
    /// SameColourWithMaxPointsToWinCardORLowValAndLowPointsIgnoringPartner, plays into a proposed
    /// trump under the suit-first-broken rule, trumps depending on points, or plays the lowest
    /// advanced card.
    /// </summary>
    static Card AIRecommendedPl2Move(Player pl)
    {
        Card finalRec = null;

        if (pl.primStrategy == NovaStrategy.PlayerMove.LOOSE)
        {
            // Algo 2501
            if (sameColorCards.Count == 1)
            {
                finalRec = sameColorCards[0];
                LogAIMoveAlgo(2551, finalRec, "Nil: Play only same colour card");
                return finalRec;
            }

            // Algo 2502
            if (sameColorCards.Count > 0)
            {
                // maxCard is the highest lead-suit card. If even it is below the winner it cannot
                // take the trick, so shedding it costs nothing.
                Card maxCard = sameColorCards[sameColorCards.Count - 1];

                if(maxCard.gameVal < wonCard.gameVal)
                {
                    // Almost lost with current move, as much as i can win but no win.
                    // Algo 2503
                    LogAIMoveAlgo(2561, maxCard, "Nil: Play max same colour card since it wont win anyways");
                    return maxCard;
                }
                else
                {
                    // If other players hold at least 6 cards of the suit and at least 3 of those
                    // beat maxCard, one of the later players is counted on to beat it.
                    List<Card> othersCards = Round.curRound.cards.FindAll(x => x.suit == maxCard.suit && x.playerRef != pl);
                    List<Card> othersHigherCards = othersCards.FindAll(x => x.gameVal > maxCard.gameVal);
                    if(othersCards.Count >= 6 && othersHigherCards.Count >= 3)
                    {
                        // Higher proability of some one winning with higher cards always
                        // Algo 2504
                        LogAIMoveAlgo(2561, maxCard, "Nil: Play max same colour card since atleast 3 higher cards exist and partner might take it");
                        return maxCard;
                    }

                    // Otherwise the highest card below the winner that the rules allow is played;
                    // for example, a winner of 9 and a hand of 4, 8 and 12 give the 8. Failing
                    // that, the lowest playable card of the suit is used.
                    List<Card> colorLowCards = sameColorCards.FindAll(x => x.gameVal < wonCard.gameVal && playableCards.Contains(x));
                    if (colorLowCards.Count > 0)
                    {
                        // From same colour choose highest cards which least has probability to win
                        // Algo 2505
                        finalRec = colorLowCards[colorLowCards.Count - 1];
                        LogAIMoveAlgo(2591, finalRec, "Nil: Just less than start card");
                        return finalRec;
                    }
                    else
                    {
                        // Play same colour min card that the rules allow, to be safe
                        // Algo 2506
                        finalRec = sameColorCards.Find(x => playableCards.Contains(x));
                        LogAIMoveAlgo(2592, finalRec, "Nil: Dont have lower. Play lowest possible to be safe");
                        return finalRec;
                    }
                }
            }
            else
            {
                // With no lead-suit card, the LOOSE player sheds a card instead of following.
                return HighCardPreferredNonTrumpForLoosePriorityPlayer(pl);               
            }
        }

        // Partner wants to loose and i am the second player
        // Both algo based on partner win
        if(Game.IsTeamSetup() && pl.PartnerPlayer().primStrategy == NovaStrategy.PlayerMove.LOOSE)
        {
            // If only one card, Play.
            // There is no kill or anything here --- Generic logic in Trick script gives hint if someone can claim 
            if (sameColorCards.Count == 1)
            {
                finalRec = sameColorCards[0];
                LogAIMoveAlgo(2701, finalRec, "Partner Nil: Play only same colour card");
                return finalRec;
            }

            if (sameColorCards.Count > 0)
            {
                Card highCard = sameColorCards[sameColorCards.Count - 1];

                // We cannot win. Play Low
                if (highCard.gameVal < wonCard.gameVal)
                {
                    // Algo 2504
                    LogAIMoveAlgo(2711, sameColorCards[0], "Partner Nil: Play low value card since can't win");
                    return sameColorCards[0];
                }

                // Counts other players' remaining lead-suit cards above the lead card. With
                // exactly one left, the choice passes to general play; otherwise the player takes
                // the trick with his highest card to support the LOOSE partner.
                List<Card> otherCards = Round.curRound.cards.FindAll(x => x.suit == startCard.suit &&
                                                                          x.playerRef != pl &&
                                                                          x.gameVal > startCard.gameVal);
                // 3rd player's job, partner done enough, let classic Algos decide
                if (otherCards.Count == 1)
                {
                    LogAIMovePass(2712, "Partner Nil: Only 1 higher card left, let classic flow decide");
                }
                else
                {
                    // Algo 2505
                    // We are winning which will help partner to score card points. 
                    // As much as winning help it is sacred only in Nil games.
                    // This does not say give us high value card always, just play 
                    // sacred logic to help partner to score
                    // Only considera winning case. This is always second player each trick.
                    LogAIMoveAlgo(2713, highCard, "Partner Nil: Play high value card to support partner");
                    return highCard;
                }
            }
            else if (trumpColorCards.Count > 0)
            {
                // With 7 or more lead-suit cards still with other players, the lowest trump is
                // played when the partner might follow suit. Otherwise, and when fewer remain,
                // PreserveTrumpLowAdvanceCard may play low, and a null from it passes on to
                // general play.
                List<Card> starredSuitOthers = Round.curRound.cards.FindAll(x => x.suit == startCard.suit &&
                                                                                 x.playerRef != pl);
                if (starredSuitOthers.Count >= 7)
                {
                    if(!pl.PartnerPlayer().aiData.DefinitDontHaveSuit(startCard.suit))
                    {
                        // Algo 2506
                        // Partner has respective suit, so we are good with trump
                        LogAIMoveAlgo(2721, trumpColorCards[0], "Partner Nil: Play low trump card to keep partner out of trouble since he might have suit cards");
                        return trumpColorCards[0];
                    }

                    // In case, if someone else thinks they have won
                    // this probability is very low but we can decide
                    // that card rigorously
                    finalRec = PreserveTrumpLowAdvanceCard(pl);
                    if (finalRec != null)
                    {
                        return finalRec;
                    }

                    LogAIMovePass(2722, "Partner Nil: Partner doesnt have start suit, so let classic flow take over");                   
                }
                else
                {
                    // Algo 2507
                    // Partner does not have same suit
                    // In case, if someone else thinks they have won
                    // this probability is very low but we can decide
                    // that card rigorously - Algo 2508
                    finalRec = PreserveTrumpLowAdvanceCard(pl);
                    if (finalRec != null)
                    {
                        return finalRec;
                    }

                    LogAIMovePass(2723, "Partner Nil: Partner doesnt have start suit, so let classic flow take over");
                }
            }
        }
        else if (!ShouldTryToBreakOppLooseHands(pl))
        {
            LogAIMovePass(320, "Focus on your hands instead of breaking opponent KOT if any");
        }
        else if (opntsOnLoosingStrategy.Count > 0)
        {
            // Next player wants to loose
            // This is in sacred priority of I want to win then
            // Attempt to make another player who is also on loose strategy as winner
            // so that he takes trick. This will make them win more tricks and choose
            // safety plays. Why not me, cause i want to win.
            if (sameColorCards.Count > 0)
            {
                // If not winning already, can get a low card which can get this win. Check spl Algos
                if (sameColorCards[0].gameVal < wonCard.gameVal)
                {
                    // Any playable card below the winner's gameVal qualifies, whatever its suit,
                    // and the last such card is taken. When the rules allow only higher cards, the
                    // list is empty and general play decides.
                    List<Card> lowerCards = playableCards.FindAll(x => x.gameVal < wonCard.gameVal);
                    // The rules may allow only higher cards; then the classic flow below decides.
                    if (lowerCards.Count > 0)
                    {
                        finalRec = lowerCards[lowerCards.Count - 1];
                        LogAIMoveAlgo(2671, finalRec, "Opponent winner Nil: Play just enough low to try to make opponent win trick");
                        return finalRec;
                    }
                }
                else
                {
                    LogAIMovePass(2671, "Opponent winner Nil: Classic fallback since we can't do anything");
                }
            }
            else
            {
                if (trumpColorCards.Count > 0)
                {
                    // Out of the lead suit but holding trump, the player plays low to leave the
                    // trick to the opponent.
                    finalRec = GetLowestValueCardAdvance(pl);
                    LogAIMoveAlgo(2672, finalRec, "Opponent winner Nil: Play low to make opponent win trick");
                    return finalRec;
                }
                else
                {
                    LogAIMovePass(2673, "Opponent winner Nil: Classic fallback since he will loose anyways");
                }
            }
        }

        // General play starts here for every case that did not return above.
        if (sameColorCards.Count > 0)
        {
            return SameColourWithMaxPointsToWinCardORLowValAndLowPointsIgnoringPartner(pl);
        }

        // With no trump set yet and the SUIT_FIRST_BROKEN selection, a player out of the lead suit
        // plays a card of the suit LCAITrump proposes.
        if(Round.curRound.trump == Suit.Color.None &&
           Game.novaSystem.trmpSel == NovaEnums.TrumpSelection.SUIT_FIRST_BROKEN)
        {
            finalRec = TrumpDeclarationCardForSuitBrokenTrump(pl);
            LogAIMoveAlgo(2899, finalRec, "Trump declaration card");
            return finalRec;
        }

        if (trumpColorCards.Count > 0)
        {
            // In a points game, trump is used when the trick has points or points remain
            // elsewhere. Outside points games, the player always tries to win with trump.
            if (PlayIsForPoints(pl))
            {
                if (trickContainsPoints)
                {
                    // Algo 29(3)01
                    // There are some points in this trick, attempt to win it
                    finalRec = TrumpCardTryingToWinOrAnyLowCardIgnoringPartner(pl);
                    LogAIMoveAlgo(2011, finalRec, "Play trump since move contains points");
                    return finalRec;
                }
                else
                {
                    if (Round.curRound.cards.Find(x => x.pointsVal > 0) != null)
                    {
                        // Algo 29(3)02
                        // No points here, but points are pending in some other players cards.
                        // Attempt for a win since i dont have same color card
                        finalRec = TrumpCardTryingToWinOrAnyLowCardIgnoringPartner(pl);
                        LogAIMoveAlgo(2011, finalRec, "Play trump since point card is pending");
                        return finalRec;
                    }
                    else
                    {
                        // Algo 29(3)03
                        // No point trick, no point pending, play low card
                        // Lets assume no points to avoid extrime failures
                        // Algo 05(3)03 in EOG-1767
                        LogAIMovePass(201, "Skip trump card since point cards not not left or no point card played");
                    }
                }
            }
            else
            {
                // In hands game, play trump to win. Algo 05(3)05 in EOG-1767.
                // Needs to be analyzed as sometimes lead is taken away by holding it with honour calcs
                // Another sub calc can be done here to gain or lose command over game.
                // This is checked where would play trump which are greater than what i have and
                // low value cards so that i take trick. This consumes synchronous player cards
                // But if there are no synchronous player just return lowest cards
                return TrumpCardTryingToWinOrAnyLowCardIgnoringPartner(pl);
            }
        }       

        {
            // If someone does not have a high quantity and its only for clean purpose
            // Algo: 2999
            finalRec = GetLowestValueCardAdvance(pl);
            LogAIMoveAlgo(2999, finalRec, "No Same colour or Trump Cards");
            return finalRec;
        }
    }
    #endregion
    #region Sub logical block calls    
    /// <summary>
    /// Decides whether to spend effort making losing opponents win. It is true once the team's
    /// hands reach its bid, and false when the cards left minus the hands still needed is 3 or
    /// less. Example: bid 5, hands 2 and 6 cards left give 6 - 3 = 3, so false; with 8 cards left
    /// the result is 5, so true.
    /// </summary>
    static bool ShouldTryToBreakOppLooseHands(Player pl)
    {
        int teamBid = RndStatsUtils.TeamBid(Round.curRound, pl.team);
        int teamHands = RndStatsUtils.TeamHands(Round.curRound, pl.team);
        int currCards = pl.cards.Count;

        if(teamHands >= teamBid)
        {
            return true;
        }

        if(currCards - (teamBid - teamHands) <= 3)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// A points objective only counts while a point card remains in the round; otherwise play is
    /// judged as for hands.
    /// </summary>
    static bool PlayIsForPoints(Player pl)
    {
        if (Game.novaSystem.primObjective == NovaEnums.PrimaryObjective.POINTS &&
            anyPointCardLeft)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Used when the partner is on a LOOSE strategy and the player might otherwise trump. With 2 or
    /// fewer own trumps and 6 or more trumps still in the round (own included), it plays the lowest
    /// advanced card instead. Example: 2 own trumps and 7 remaining give a low card, while 3 own
    /// trumps give null and the caller moves on.
    /// </summary>
    static Card PreserveTrumpLowAdvanceCard(Player pl)
    {
        Card retCard = null;
        if (trumpColorCards.Count <= 2)
        {
            // Algo 20101
            // We think someone is winning for nothing :) Please stop
            if (Round.curRound.cards.FindAll(x => x.suit == Round.curRound.trump).Count >= 6)
            {
                retCard = GetLowestValueCardAdvance(pl);
                LogAIMoveAlgo(5641, retCard, "Partner Nil: Don't play trump since we have very few");
                return retCard;
            }
        }

        return retCard;
    }
    /// <summary>
    /// For a LOOSE player without lead-suit cards: sheds a high non-trump card when one is
    /// playable, otherwise the lowest trump from the hand, with a random playable card as the final
    /// choice.
    /// </summary>
    static Card HighCardPreferredNonTrumpForLoosePriorityPlayer(Player pl)
    {
        Card finalRec;

        // Algo 5502
        List<Card> nonTrumpCard = playableCards.FindAll(x => x.suit != Round.curRound.trump);
        if (nonTrumpCard.Count > 0)
        {
            return NonTrumpRecForCleaningHighGameValCard(pl);
        }
        else
        {
            if (trumpColorCards.Count > 0)
            {
                // Algo 5502
                finalRec = trumpColorCards[0];
                LogAIMoveAlgo(5502, finalRec, "Nil: Only have trump. Play low");
                return finalRec;
            }
        }

        // Algo 5505
        finalRec = playableCards[UnityEngine.Random.Range(0, playableCards.Count)];
        LogAIMoveAlgo(5505, finalRec, "Nil: Error. Random card throw");
        return finalRec;
    }
    /// <summary>
    /// Plays into the suit LCAITrump proposes as trump: the last playable point card of that suit
    /// if it has any, else its lowest card by gameVal. When no playable card is of that suit, an
    /// analytics error is sent and the lowest recommended card is used.
    /// </summary>
    static Card TrumpDeclarationCardForSuitBrokenTrump(Player pl)
    {
        Suit.Color proposedSuit = LCAITrump.ProposedAITrump(pl);
        List<Card> trumpSuitCards = playableCards.FindAll(x => x.suit == proposedSuit);
        List<Card> trumpSuitPointCards = trumpSuitCards.FindAll(x => x.pointsVal > 0);

        if (trumpSuitPointCards.Count > 0)
        {
            // This is the last point card in playableCards order, because this point list is
            // filtered but not sorted.
            return trumpSuitPointCards[trumpSuitPointCards.Count - 1];
        }
        else if (trumpSuitCards.Count > 0)
        {
            trumpSuitCards.Sort((x, y) => x.gameVal.CompareTo(y.gameVal));
            return trumpSuitCards[0];
        }
        else
        {
            LCAnalytics.ErrorEvnt("LCAIMove", "TSCNA", null);
            LogAICardsBuild(0, "ERROR: trumpSuitCards count is 0 which was recommended by LCAIMove");
            return GetLowestValueRecommendedCard(pl);
        }
    }
    static Card RecHighPointCard(Player pl)
    {
        if (playablePointCards.Count > 0)
        {
            return playablePointCards[playablePointCards.Count - 1];
        }

        return null;
    }
    /// <summary>
    /// Lowest card for the situation. In a points game it is the lowest non-point card by gameVal,
    /// then the point card with the fewest points, then the first playable card; otherwise it is
    /// simply the first playable card.
    /// </summary>
    static Card RealLowCard(Player pl)
    {
        if (PlayIsForPoints(pl))
        {
            // LOW NPTS - EOG-1897
            if (playableNonPointCards.Count > 0)
            {
                return playableNonPointCards[0];
            }

            // LOW PTS - EOG-1897
            if (playablePointCards.Count > 0)
            {
                return playablePointCards[0];
            }

            // Fallback
            return playableCards[0];
        }

        return playableCards[0];
    }
    /// <summary>
    /// The reverse preference in a points game: the card with the most points first, then the
    /// lowest non-point card. Outside points games it is the first playable card.
    /// </summary>
    static Card RealHighPointOrLowValueCard(Player pl)
    {
        if (PlayIsForPoints(pl))
        {
            // HIGH PTS - EOG-1897
            if (playablePointCards.Count > 0)
            {
                return playablePointCards[playablePointCards.Count - 1];
            }
            // LOW NPTS - EOG-1897
            if (playableNonPointCards.Count > 0)
            {
                return playableNonPointCards[0];
            }

            // Fallback
            return playableCards[0];
        }

        return playableCards[0];
    }
    /// <summary>
    /// The log suffixes call PlayIsForPoints, so they depend on anyPointCardLeft from the current
    /// build.
    /// </summary>
    static string logMsgSuffixLowPointCard(Card card)
    {
        if (PlayIsForPoints(card.playerRef))
        {
            if (card.pointsVal > 0)
            {
                return " Low points played since all are point cards.";
            }
            else
            {
                return " No points played because it could/will be lost 'or' dont have any point card";
            }
        }

        return string.Empty;
    }
    static string logMsgSuffixHighPointCard(Card card)
    {
        if (PlayIsForPoints(card.playerRef))
        {
            if (card.pointsVal > 0)
            {
                return " High points played to score with my partner.";
            }
            else
            {
                return " Don't have point cards to enhance winning";
            }
        }

        return string.Empty;
    }
    /// <summary>
    /// Used in third and fourth seat when a LOOSE partner is winning and the player holds the lead
    /// suit, to take the trick from the partner. If another suit is winning, or the last playable
    /// card is below the winner, it plays RealLowCard. Otherwise it picks among playable cards
    /// above the winner: the one with most points in a points game, else the first. Example outside
    /// points: winner 8 and playable 5, 9, 12 give the 9.
    /// </summary>
    static Card UnconditionallySameColourHighCardToWinMarginally(Player pl)
    {
        Card lowCard = RealLowCard(pl);

        // The last entry of playableCards; it is the highest lead-suit card when the rules copied
        // the sorted sameColorCards.
        Card highCardMe = playableCards[playableCards.Count - 1];
        if (wonCard.suit != startCard.suit)
        {
            // Low card of same suit since game is won by trump
            LogAIMoveAlgo(20101, lowCard, "Played lowest card of same suit since trump took over" + logMsgSuffixLowPointCard(lowCard));
            return lowCard;
        }
        else
        {
            if(highCardMe.gameVal < wonCard.gameVal)
            {
                LogAIMoveAlgo(20111, lowCard, "Played lowest card of same suit since i dont have better card" + logMsgSuffixLowPointCard(lowCard));
                return lowCard;
            }
            else
            {
                List<Card> goodCards = playableCards.FindAll(x => x.gameVal > wonCard.gameVal);
                if (PlayIsForPoints(pl))
                {
                    goodCards.Sort((x, y) => x.pointsVal.CompareTo(y.pointsVal));
                    Card highPoints = goodCards[goodCards.Count - 1];
                    LogAIMoveAlgo(20121, highPoints, "Played highest point card of same suit which can win the game since i am last player");
                    return highPoints;
                }
                else
                {
                    Card lowVal = goodCards[0];
                    LogAIMoveAlgo(20122, lowVal, "Played Lowest card of same suit which can win the game since i am last player");
                    return lowVal;
                }
            }
        }
    }
    /// <summary>
    /// Follow-suit choice that ignores who is winning. It plays RealLowCard when another suit is
    /// winning or the player cannot beat the winner. When it can, the last seat wins with the most
    /// points or the lowest winning card. Earlier seats play the top card only if no remaining
    /// lead-suit card beats it, otherwise low. Example in second seat: top 10, winner 6 and a 12
    /// still out lead to a low card.
    /// </summary>
    static Card SameColourWithMaxPointsToWinCardORLowValAndLowPointsIgnoringPartner(Player pl)
    {
        Card lowCard = RealLowCard(pl);

        Card highCardMe = playableCards[playableCards.Count - 1];
        // Counts every remaining lead-suit card above the player's last playable card, whoever
        // holds it.
        List<Card> highCardsPending = Round.curRound.cards.FindAll(x => x.gameVal > highCardMe.gameVal &&
                                                                   x.suit == startCard.suit);

        if (wonCard.suit != startCard.suit)
        {
            // Low card of same suit since game is won by trump
            LogAIMoveAlgo(20001, lowCard, "Played lowest card of same suit since trump took over" + logMsgSuffixLowPointCard(lowCard));
            return lowCard;
        } 
        else
        {
            if (highCardMe.gameVal < wonCard.gameVal)
            {
                LogAIMoveAlgo(20011, lowCard, "Played lowest card of same suit since i dont have better card" + logMsgSuffixLowPointCard(lowCard));
                return lowCard;
            }
            else
            {
                // PlayersCount - 1 cards already played means this player closes the trick, so no
                // later card can beat the choice.
                if (Trick.curTrick.playedCards.Count == GamesDatabase.PlayersCount - 1)
                {
                    // EOG-1897
                    List<Card> goodCards = playableCards.FindAll(x => x.gameVal > wonCard.gameVal);
                    if (PlayIsForPoints(pl))
                    {
                        goodCards.Sort((x, y) => x.pointsVal.CompareTo(y.pointsVal));
                        Card highPoints = goodCards[goodCards.Count - 1];
                        LogAIMoveAlgo(20021, highPoints, "Played highest point card of same suit which can win the game since i am last player");
                        return highPoints;
                    }
                    else
                    {
                        Card lowVal = goodCards[0];
                        LogAIMoveAlgo(20022, lowVal, "Played Lowest card of same suit which can win the game since i am last player");
                        return lowVal;
                    }
                }
                else
                {
                    if (highCardsPending.Count > 0)
                    {
                        // CASE 1: Normal operation: return lowest card to force people with higher cards of same suit to take it.
                        // Just this move does not win hand, remaining cards are pending to be played.
                        LogAIMoveAlgo(20031, lowCard, "Played lowest card of same suit since i dont have better card");
                        return lowCard;
                    }
                    else
                    {
                        LogAIMoveAlgo(20041, highCardMe, "Played highest card of same suit since no one else have better card");
                        return highCardMe;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Chooses between trumping and playing low. When a trump is winning, the loop leaves retCard
    /// at the highest own trump above it, because the list is ascending, and with none above a low
    /// card is played. Otherwise retCard is the lowest trump. Example: own trumps 4, 9 and 12 with
    /// a trump 7 winning give 12; a non-trump winner gives 4.
    /// </summary>
    static Card TrumpCardTryingToWinOrAnyLowCardIgnoringPartner(Player pl)
    {
        Card retCard = trumpColorCards[0]; // Assume initial as lowest card

        if (wonCard.suit == Round.curRound.trump)
        {
            foreach (Card tCard in trumpColorCards)
            {
                if (tCard.gameVal > wonCard.gameVal)
                {
                    retCard = tCard;
                }
            }
        }

        if (wonCard.suit == Round.curRound.trump)
        {
            List<Card> higherTrumpCards = trumpColorCards.FindAll(x => x.gameVal > wonCard.gameVal);
            if (higherTrumpCards.Count == 0)
            {
                Card lowCard = GetLowestValueRecommendedCard(pl);
                LogAIMoveAlgo(21001, lowCard, "GetLowestValueRecommendedCard");
                return lowCard;
            }
        }

        List<Card> highSDCTrumpCards = Round.curRound.cards.FindAll(x => x.suit == Round.curRound.trump);
        // If every remaining trump is the player's own, no one can overtrump, so retCard is
        // played.
        if (highSDCTrumpCards.Count == trumpColorCards.Count)
        {
            LogAIMoveAlgo(21011, retCard, "trumpCardWhichCanWin");
            return retCard;
        }

        // EOG-1897 
        // To avoid everone using Q trump, force opponents to use min trumps
        // May be using q of trump may be valid sometimes but when we have q
        // Force to use all low trump card. We can use high value card towards end
        // No else cases identified. Default case should be fine
        List<Card> playedSDCCards = Round.curRound.playedCards.FindAll(x => x.suit == startCard.suit);
        // Case 1: Far away from ending this suit cards, use trump
        if (trumpColorCards.Count >= 3)
        {
            // With three or more own trumps, retCard is always used.
            LogAIMoveAlgo(21021, retCard, "trumpCardWhichCanWin");
            return retCard;
        }
        // Case 2: Some trump cards are left, lets see if important
        if (trumpColorCards.Count <= 2)
        {
            // Case 2.1: Not the closer to end of trump and >2 trump cards but we have only 1/2 cards
            if (playedSDCCards.Count <= 11)
            {
                // With two or fewer own trumps, trumping continues while 11 or fewer lead-suit
                // cards have been played this round.
                LogAIMoveAlgo(21031, retCard, "trumpCardWhichCanWin");
                return retCard;
            }
            // Case 2.2: closer to end of suit cards. If we dont follow we may loose unnecessary tricks
            if (Round.curRound.tricks.Count <= 8)
            {
                // Trumping also continues while the round has 8 or fewer tricks.
                LogAIMoveAlgo(21032, retCard, "trumpCardWhichCanWin");
                return retCard;
            }
            // Case 2.3: see who goes to end first and opponents compete to use their q of trump first    
            // Case 2.3.1: PLAY High Value Trump
            int randVal = UnityEngine.Random.Range(0, 2);
            // Random.Range(0, 2) yields 0 or 1, so trumping and playing low have equal odds.
            if (randVal == 0)
            {
                LogAIMoveAlgo(21041, retCard, "trumpCardWhichCanWin");
                return retCard;
            }
            else
            {
                // Case 2.3.2: Play low trump
                Card lowCard = GetLowestValueRecommendedCard(pl);
                LogAIMoveAlgo(21042, lowCard, "GetLowestValueRecommendedCard");
                return lowCard;
            }
        }
        // Default Case
        {
            Card lowCard = GetLowestValueRecommendedCard(pl);
            LogAIMoveAlgo(21051, lowCard, "GetLowestValueRecommendedCard");
            return lowCard;
        }
    }
    /// <summary>
    /// The partner is winning. A lead-suit holder plays RealHighPointOrLowValueCard, feeding points
    /// in a points game. Otherwise the player plays into a proposed trump under the
    /// suit-first-broken rule, then the playable card with the most points, then the lowest
    /// recommended card.
    /// </summary>
    static Card MatchingOrNonTrumpOrHighPointHonouringPartnerWinning(Player pl)
    {
        Card finalRec;

        if (sameColorCards.Count > 0)
        {
            finalRec = RealHighPointOrLowValueCard(pl);
            // F HP SC
            LogAIMoveAlgo(22001, finalRec, "Play Same Colour Low since my partner is winning" + logMsgSuffixHighPointCard(finalRec));
            return finalRec;
        }

        if(Round.curRound.trump == Suit.Color.None &&
           Game.novaSystem.trmpSel == NovaEnums.TrumpSelection.SUIT_FIRST_BROKEN)
        {
            finalRec = TrumpDeclarationCardForSuitBrokenTrump(pl);
            LogAIMoveAlgo(22091, finalRec, "Trump declaration card X");
            return finalRec;
        }

        if (playablePointCards.Count > 0)
        {
            finalRec = playablePointCards[playablePointCards.Count - 1];
            LogAIMoveAlgo(22002, finalRec, "Play any colour point card to enhance winning" + logMsgSuffixHighPointCard(finalRec));
            return finalRec;
        }

        {
            finalRec = GetLowestValueRecommendedCard(pl);
            LogAIMoveAlgo(22003, finalRec, "Play Non Trump Low since my partner is winning" + logMsgSuffixHighPointCard(finalRec));
            return finalRec;
        }
    }
    /// <summary>
    /// Picks a non-trump suit the player holds only one or two playable cards of while many are
    /// still out, so that suit can be emptied. Suits with 11 or more remaining cards rank above
    /// those with 6 to 10, and holding one card ranks above holding two. A single card enters the
    /// plain 11-plus list only at gameVal 11 or less. The card returned is the suit's last
    /// zero-point card in a points game when one exists, else its last playable card.
    /// </summary>
    static Card RecommendedLowQuantitySuitsCard(Player pl)
    {
        List<Suit.Color> lowPriorHighSafeList = new List<Suit.Color>();
        List<Suit.Color> lowPriorLowrSafeList = new List<Suit.Color>();
        List<Suit.Color> medPriorHighSafeList = new List<Suit.Color>();
        List<Suit.Color> medPriorLowrSafeList = new List<Suit.Color>();

        List<Suit.Color> lowPriorHighSafePntList = new List<Suit.Color>();
        List<Suit.Color> lowPriorLowrSafePntList = new List<Suit.Color>();
        List<Suit.Color> medPriorHighSafePntList = new List<Suit.Color>();
        List<Suit.Color> medPriorLowrSafePntList = new List<Suit.Color>();

        // high_low = i have high situated card left
        // low_high = i have small card left
        // low_low  = i have not cards left
        // myl      = my left cards
        // othl     = left cards who have not played yet
        for (Suit.Color suitLoop = Suit.Color.Clubs; suitLoop <= Suit.Color.Hearts; suitLoop++)
        {
            if (suitLoop != Round.curRound.trump)
            {
                List<Card> othCards = Round.curRound.cards.FindAll(x => x.suit == suitLoop);
                List<Card> myCards = playableCards.FindAll(x => x.suit == suitLoop);

                // The remaining count includes the player's own cards. For the point-aware lists,
                // a lone card is listed when it is worth nothing, and a pair when at least one of
                // the two has points.
                if (othCards.Count >= 11)
                {
                    if (myCards.Count == 1)
                    {
                        if (myCards[0].gameVal <= 11)
                        {
                            medPriorHighSafeList.Add(suitLoop);
                        }

                        if (myCards.Find(x => x.pointsVal == 0) != null)
                        {
                            medPriorHighSafePntList.Add(suitLoop);
                        }
                    }
                    else if (myCards.Count == 2)
                    {
                        lowPriorHighSafeList.Add(suitLoop);

                        if (myCards.Find(x => x.pointsVal > 0) != null)
                        {
                            lowPriorHighSafePntList.Add(suitLoop);
                        }
                    }
                }
                else if (othCards.Count >= 6)
                {
                    if (myCards.Count == 1)
                    {
                        medPriorLowrSafeList.Add(suitLoop);

                        if (myCards.Find(x => x.pointsVal == 0) != null)
                        {
                            medPriorLowrSafePntList.Add(suitLoop);
                        }
                    }
                    else if (myCards.Count == 2)
                    {
                        lowPriorLowrSafeList.Add(suitLoop);


                        if (myCards.Find(x => x.pointsVal > 0) != null)
                        {
                            lowPriorLowrSafePntList.Add(suitLoop);
                        }
                    }
                }

            }
        }

        Suit.Color finalSuitRec = Suit.Color.None;

        // Both passes use the same priority: one card with 11-plus remaining, one card with 6 to
        // 10, two cards with 11-plus, two cards with 6 to 10. A random suit is taken from the
        // first non-empty list, and the plain lists are used only if the point-aware pass chose
        // nothing.
        if (PlayIsForPoints(pl))
        {
            if (medPriorHighSafePntList.Count > 0)
            {
                finalSuitRec = medPriorHighSafePntList[UnityEngine.Random.Range(0, medPriorHighSafePntList.Count)];
            }
            else if (medPriorLowrSafePntList.Count > 0)
            {
                finalSuitRec = medPriorLowrSafePntList[UnityEngine.Random.Range(0, medPriorLowrSafePntList.Count)];
            }
            else if (lowPriorHighSafePntList.Count > 0)
            {
                finalSuitRec = lowPriorHighSafePntList[UnityEngine.Random.Range(0, lowPriorHighSafePntList.Count)];
            }
            else if (lowPriorLowrSafePntList.Count > 0)
            {
                finalSuitRec = lowPriorLowrSafePntList[UnityEngine.Random.Range(0, lowPriorLowrSafePntList.Count)];
            }
        }

        if (finalSuitRec == Suit.Color.None)
        {
            if (medPriorHighSafeList.Count > 0)
            {
                finalSuitRec = medPriorHighSafeList[UnityEngine.Random.Range(0, medPriorHighSafeList.Count)];
            }
            else if (medPriorLowrSafeList.Count > 0)
            {
                finalSuitRec = medPriorLowrSafeList[UnityEngine.Random.Range(0, medPriorLowrSafeList.Count)];
            }
            else if (lowPriorHighSafeList.Count > 0)
            {
                finalSuitRec = lowPriorHighSafeList[UnityEngine.Random.Range(0, lowPriorHighSafeList.Count)];
            }
            else if (lowPriorLowrSafeList.Count > 0)
            {
                finalSuitRec = lowPriorLowrSafeList[UnityEngine.Random.Range(0, lowPriorLowrSafeList.Count)];
            }
        }

        if (finalSuitRec != Suit.Color.None)
        {
            List<Card> finallyRecSUits = playableCards.FindAll(x => x.suit == finalSuitRec);
            if (finallyRecSUits.Count > 0)
            {
                if (PlayIsForPoints(pl))
                {
                    List<Card> noPointCards = finallyRecSUits.FindAll(x => x.pointsVal == 0);

                    if (noPointCards.Count > 0)
                    {
                        LogAICardsBuild(67543, "Found low quantity ZERO point suit and its card");
                        return noPointCards[noPointCards.Count - 1];
                    }
                }

                return finallyRecSUits[finallyRecSUits.Count - 1];
            }
        }

        return null;
    }    
    /// <summary>
    /// HIGH returns the player's highest card of the suit only when no remaining round card of that
    /// suit has a higher gameVal, otherwise null. LOW returns the lowest card with no safety test.
    /// Both read the whole hand, so callers must check playability.
    /// </summary>
    static Card FindSafeCardOfColor(Player pl, Suit.Color mySuit, CardFindType cFindType)
    {
        if (cFindType == CardFindType.HIGH)
        {
            Card myHighestCard = GetHighestValueCard(pl, mySuit);
            if (myHighestCard != null)
            {
                List<Card> othersHighCards = Round.curRound.cards.FindAll(x => x.gameVal > myHighestCard.gameVal
                                                                        && x.suit == mySuit
                                                                        );
                // The player's own cards can never be above his highest card, so only other
                // holders can make it unsafe.
                if (othersHighCards.Count == 0)
                {
                    return myHighestCard;
                }
            }
        }
        else
        {           
            Card myLowCard = GetLowestValueCard(pl, mySuit);
            return myLowCard;
        }

        return null;
    }    
    /// <summary>
    /// Collects at most one card per suit, in the order spades, clubs, diamonds, hearts, and drops
    /// any card the rules do not allow this turn.
    /// </summary>
    static List<Card> GetSafeCardsList(Player pl, CardFindType cFindType)
    {
        List<Card> safeHCards = new List<Card>();
        Card maxS = FindSafeCardOfColor(pl, Suit.Color.Spades, cFindType);
        if (maxS != null && playableCards.Contains(maxS))
        {
            safeHCards.Add(maxS);
        }

        Card maxC = FindSafeCardOfColor(pl, Suit.Color.Clubs, cFindType);
        if (maxC != null && playableCards.Contains(maxC))
        {
            safeHCards.Add(maxC);
        }

        Card maxD = FindSafeCardOfColor(pl, Suit.Color.Diamonds, cFindType);
        if (maxD != null && playableCards.Contains(maxD))
        {
            safeHCards.Add(maxD);
        }

        Card maxH = FindSafeCardOfColor(pl, Suit.Color.Hearts, cFindType);
        if (maxH != null && playableCards.Contains(maxH))
        {
            safeHCards.Add(maxH);
        }

        return safeHCards;
    }
    /// <summary>
    /// Lowest card with two fallbacks: the advanced choice first, then the playable card with the
    /// smallest gameVal, then a random playable card.
    /// </summary>
    static Card GetLowestValueRecommendedCard(Player pl)
    {
        Card recCard = GetLowestValueCardAdvance(pl);
        if (recCard == null)
        {
            recCard = GetLowestValueCardSimple(pl);
            if (recCard == null)
            {
                recCard = playableCards[UnityEngine.Random.Range(0, playableCards.Count)];
            }
        }

        return recCard;
    }
    /// <summary>
    /// Starts from each suit's lowest card that is playable. In a points game it prefers the first
    /// non-trump zero-point card after sorting, otherwise the card with the lowest gameVal even if
    /// it is trump or worth points. Outside points games it takes the first non-trump card, or the
    /// lowest trump when all are trumps. It returns null when no suit's lowest card is playable,
    /// for example when the rules allow only high cards of one suit.
    /// </summary>
    static Card GetLowestValueCardAdvance(Player pl)
    {
        List<Card> safeCardList = GetSafeCardsList(pl, CardFindType.LOW);

        // Sorting based on number of other cards hand for suit
        // Table: Low(lowest value), Safe(least competition for same suit), Non Point(if game is for points)
        // (Low)(Safe)(NPoint)
        // (Low)(Safe)(PPoint)
        // (Low)(NSafe)(NPoint)
        // (Low)(NSafe)(PPoint)
        // (Trump)(Safe)(NPoint)
        // (Trump)(Safe)(PPoint)
        // (Trump)(NSafe)(NPoint)
        // (Trump)(NSafe)(PPoint)
        safeCardList.Sort((x, y) => x.CompareToPointsAndGameVal(y));
        if (safeCardList.Count > 0)
        {
            // Probs: Most safe low cards are point cards of high value and will loose points
            List<Card> safeNonTrumpCardList = safeCardList.FindAll(x => x.suit != Round.curRound.trump);

            if (PlayIsForPoints(pl))
            {
                List<Card> safeNTPCardList = safeCardList.FindAll(x => x.suit != Round.curRound.trump &&
                                                                        x.pointsVal == 0);
                if (safeNTPCardList.Count > 0)
                {
                    Card safeNTP = safeNTPCardList[0];
                    LogAIMoveAlgo(32001, safeNTP, "Play non trump no points card." + logMsgSuffixLowPointCard(safeNTP));
                    return safeNTP;
                }
                else
                {
                    // Fall back to just low trump card
                    // Its needed because we dont want to loose points cards.
                    // Also trump is very low we can make advantage of this opportunity.
                    safeCardList.Sort((x, y) => x.gameVal.CompareTo(y.gameVal));
                    // Re-sorting by gameVal alone makes index 0 the lowest card regardless of suit
                    // or points.
                    Card safe = safeCardList[0];
                    LogAIMoveAlgo(32002, safe, "Play lowest point card even if its trump to avoid point loss" + logMsgSuffixLowPointCard(safe));
                    return safe;
                }
            }
            else
            {
                // Fall back to other suit low with failure approach
                if (safeNonTrumpCardList.Count > 0)
                {
                    Card safe = safeNonTrumpCardList[0];
                    LogAIMoveAlgo(32011, safe, "Play non trump low card.");
                    return safe;
                }
                else
                {
                    // Last fallback to just lowest trump card
                    safeCardList.Sort((x, y) => x.gameVal.CompareTo(y.gameVal));
                    Card safe = safeCardList[0];

                    LogAIMoveAlgo(32012, safe, "All Low cards are trump, Have to Play Trump.");
                    return safe;
                }
            }
        }

        return null;
    }
    /// <summary>
    /// Linear scan for the smallest gameVal; on ties, the earliest card in playableCards stays.
    /// </summary>
    static Card GetLowestValueCardSimple(Player pl)
    {
        if (playableCards.Count > 0)
        {
            Card finalRec = playableCards[0];
            foreach (Card card in playableCards)
            {
                if (card.gameVal < finalRec.gameVal)
                {
                    finalRec = card;
                }
            }
            return finalRec;
        }

        return null;
    }
    /// <summary>
    /// The sort by CompareToPointsAndGameVal only settles ties: the scan then keeps the first card
    /// with the strictly smallest gameVal, so among equal gameVals the sort order decides.
    /// </summary>
    static Card GetLowestValueCard(Player pl, Suit.Color mySuit)
    {
        List<Card> mySameSuitCards = pl.cards.FindAll(x => x.suit == mySuit);
        if (mySameSuitCards.Count > 0)
        {
            mySameSuitCards.Sort((x, y) => x.CompareToPointsAndGameVal(y));
            Card myLowestCard = mySameSuitCards[0];
            foreach (Card myCard in mySameSuitCards)
            {
                if (myCard.gameVal < myLowestCard.gameVal)
                {
                    myLowestCard = myCard;
                }
            }
            return myLowestCard;
        }

        return null;
    }
    /// <summary>
    /// Scans the whole hand for the largest gameVal in the suit; ties keep the first card found.
    /// </summary>
    static Card GetHighestValueCard(Player pl, Suit.Color mySuit)
    {
        List<Card> mySameSuitCards = pl.cards.FindAll(x => x.suit == mySuit);
        if (mySameSuitCards.Count > 0)
        {
            Card myLowestCard = mySameSuitCards[0];
            foreach (Card myCard in mySameSuitCards)
            {
                if (myCard.gameVal > myLowestCard.gameVal)
                {
                    myLowestCard = myCard;
                }
            }
            return myLowestCard;
        }

        return null;
    }
    /// <summary>
    /// For each suit the partner is known to be void in, adds the player's lowest card of that suit
    /// so the partner can trump it. In a points game only zero-point cards qualify. The list is
    /// empty when there is no partner or the partner is known void in trump, and its cards come
    /// from the whole hand without a check against playableCards.
    /// </summary>
    static List<Card> GetLowCardsWherePartnerCanUseTrump(Player pl)
    {
        List<Card> retCards = new List<Card>();
        if (pl.PartnerPlayer() != null &&
            !pl.PartnerPlayer().aiData.DefinitDontHaveSuit(Round.curRound.trump))
        {
            for (Suit.Color suitLoop = Suit.Color.Clubs; suitLoop <= Suit.Color.Hearts; suitLoop++)
            {
                // If Partner definitely does not have this suit, PartnerKOTSafeality must be calculated here
                // Current logic does not have strict definition for safety of this calls, so proceed only if i have low cards
                if (pl.PartnerPlayer().aiData.DefinitDontHaveSuit(suitLoop))
                {
                    Card lowCard = GetLowestValueCard(pl, suitLoop);
                    if (lowCard != null)
                    {
                        if(PlayIsForPoints(pl))
                        {
                            if(lowCard.pointsVal == 0)
                            {
                                retCards.Add(lowCard);
                            }
                        }
                        else
                        {
                            retCards.Add(lowCard);
                        }
                    }
                }
            }
        }

        return retCards;
    }
    #endregion
    #endregion

    #region Third Player
    #region Strategy Base Call
    /// <summary>
    /// Third-seat choice, with two cards down. The order is: own LOOSE strategy, LOOSE partner, the
    /// break-opponents check, and losing opponents who are winning or play next. Then come
    /// partner-winning play, following suit, playing into a proposed trump, trumping, and finally
    /// the lowest advanced card.
    /// </summary>
    static Card AIRecommendedPl3Move(Player pl)
    {
        Card finalRec = null;

        // INSURANCE Optional:
        // At this stage we dont know if player can trump or not.
        // If next player is not trumping, Play 3rd player ins, and win the round.
        // For now based on experimental data not doing anything here.

        if (pl.primStrategy == NovaStrategy.PlayerMove.LOOSE)
        {
            // Algo 3501
            if (sameColorCards.Count == 1)
            {
                finalRec = sameColorCards[0];
                LogAIMoveAlgo(3551, finalRec, "Nil: Play only same colour card");
                return finalRec;
            }

            // Algo 3502
            if (sameColorCards.Count > 0)
            {
                Card maxCard = sameColorCards[sameColorCards.Count - 1];

                if (maxCard.gameVal < wonCard.gameVal)
                {
                    // Almost lost with current move, as much as i can win but no win.
                    // Algo 3503
                    LogAIMoveAlgo(3561, maxCard, "Nil: Play max same colour card since it wont win anyways");
                    return maxCard;
                }
                else
                {
                    // A trump from another suit is winning, so even the highest lead-suit card
                    // cannot take the trick and is shed.
                    if (startCard.suit != wonCard.suit &&
                        wonCard.suit == Round.curRound.trump)
                    {
                        // Algo 3504
                        // Trump is going to win, only 4th player can pass. Play max so that it wont win. 
                        LogAIMoveAlgo(3562, maxCard, "Nil: Play max since trump will win the round");
                        return maxCard;
                    }
                    else
                    {
                        // Get some other low card which still has high chance to loose
                        List<Card> lowerCards = sameColorCards.FindAll(x => x.gameVal < wonCard.gameVal);
                        if (lowerCards.Count > 0)
                        {
                            // Algo 3505
                            finalRec = lowerCards[lowerCards.Count - 1];
                            LogAIMoveAlgo(3591, finalRec, "Nil: Just less than start card");
                            return finalRec;
                        }
                        else
                        {
                            // Algo 3506
                            // Play same colour min card to be safe
                            finalRec = sameColorCards[0];
                            LogAIMoveAlgo(3592, finalRec, "Nil: Dont have lower. Play lowest possible to be safe");
                            return finalRec;
                        }
                    }
                }
            }
            else
            {
                // With no lead-suit card, a player holding trump uses CleanupTrumpOrHighCard;
                // without trump, a high non-trump card is shed.
                if (trumpColorCards.Count > 0)
                {
                    return CleanupTrumpOrHighCard(pl);
                }
                else
                {
                    return HighCardPreferredNonTrumpForLoosePriorityPlayer(pl);
                }
            }
        }


        // Partner wants to loose
        // Both algo based on partner win
        if (Game.IsTeamSetup() && pl.PartnerPlayer().primStrategy == NovaStrategy.PlayerMove.LOOSE)
        {
            // If partner is winning unconditionally win with some low card. This is contradictiing
            // with 2nd player algo.
            if (wonCard.playerRef == pl.PartnerPlayer())
            {
                // Algo 3601
                if (sameColorCards.Count > 0)
                {
                    // A LOOSE partner is winning, so the player tries to take the trick away from
                    // him.
                    LogAIMovePass(3611, "Doing what i can");
                    return UnconditionallySameColourHighCardToWinMarginally(pl);
                }
                else if (trumpColorCards.Count > 0)
                {
                    // Without the lead suit, the lowest trump is played.
                    finalRec = trumpColorCards[0];
                    LogAIMoveAlgo(3612, finalRec, "Partner Nil: Lowest trump which can win and cancel my partner win");
                    return finalRec;
                }
                else
                {
                    LogAIMovePass(3614, "Partner Nil: Can't help partner. Classic fallback");
                }
            }
            else
            {
                // The partner is not winning: PreserveTrumpLowAdvanceCard may play low, and a null
                // passes on to general play.
                finalRec = PreserveTrumpLowAdvanceCard(pl);
                if (finalRec != null)
                {
                    return finalRec;
                }

                LogAIMovePass(3617, "Partner Nil: Partner isn't winning. Classic fallback");
            }
        }
        else if (!ShouldTryToBreakOppLooseHands(pl))
        {
            LogAIMovePass(320, "Focus on your hands instead of breaking opponent KOT if any");
        }
        else if(opntsOnLoosingStrategy.Count > 0)
        {
            // Algo 3101
            if (opntsOnLoosingStrategy.Contains(wonCard.playerRef) || opntsOnLoosingStrategy.Contains(pl.NextPlayer()))
            {
                // Acts when the winner or the next player is an opponent on a LOOSE strategy, by
                // playing low to leave the trick to them. When another suit is winning, a
                // lead-suit holder leaves the choice to general play, while a player out of the
                // lead suit with trump plays low.
                if (wonCard.suit != startCard.suit)
                {
                    if (sameColorCards.Count > 0)
                    {
                        LogAIMovePass(3661, "Opponent winner Nil: Classic fallback since he will loose anyways");
                    }
                    else
                    {
                        if (trumpColorCards.Count > 0)
                        {
                            finalRec = GetLowestValueCardAdvance(pl);
                            LogAIMoveAlgo(3662, finalRec, "Opponent winner Nil: Play low to make opponent win trick");
                            return finalRec;
                        }
                        else
                        {
                            LogAIMovePass(3663, "Opponent winner Nil: Classic fallback since he will loose anyways");
                        }
                    }
                }
                else
                {
                    if (sameColorCards.Count > 0)
                    {
                        // If not winning already, can get a low card which can get this win. Check spl Algos
                        if (sameColorCards[0].gameVal < wonCard.gameVal)
                        {
                            finalRec = GetLowestValueCardAdvance(pl);
                            LogAIMoveAlgo(3671, finalRec, "Opponent winner Nil: Play low to make opponent win trick");
                            return finalRec;
                        }
                        else
                        {
                            LogAIMovePass(3671, "Opponent winner Nil: Classic fallback since we can't do anything");
                        }
                    }
                    else
                    {
                        if (trumpColorCards.Count > 0)
                        {
                            finalRec = GetLowestValueCardAdvance(pl);
                            LogAIMoveAlgo(3672, finalRec, "Opponent winner Nil: Play low to make opponent win trick");
                            return finalRec;
                        }
                        else
                        {
                            LogAIMovePass(3673, "Opponent winner Nil: Classic fallback since he will loose anyways");
                        }
                    }
                }
            }
        }

        if (pl.PartnerPlayer() != null && 
            Trick.curTrick.wonPlayer == pl.PartnerPlayer())
        {
            // Algo 3701
            if (sameColorCards.Count > 0)
            {
                // Counts other players' remaining lead-suit cards above the winner. None means the
                // partner's card holds, and the player can feed it.
                List<Card> morePointAtSuit = Round.curRound.cards.FindAll(x => x.gameVal > wonCard.gameVal && x.suit == startCard.suit && x.playerRef != pl);
                if (morePointAtSuit.Count == 0)
                {
                    return MatchingOrNonTrumpOrHighPointHonouringPartnerWinning(pl);
                }
                else
                {
                    List<Card> suitCards = Round.curRound.cards.FindAll(x => x.suit == startCard.suit);
                    // With 12 or more lead-suit cards remaining and 5 or more own cards of the
                    // suit, the player plays for the trick himself.
                    if (suitCards.Count >= 12 && sameColorCards.Count >= 5)
                    {
                        // Algo 3702
                        finalRec = SameColourWithMaxPointsToWinCardORLowValAndLowPointsIgnoringPartner(pl);
                        LogAIMoveAlgo(3101, finalRec, "Although better cards exists, play high since i have 5+ cards");
                        return finalRec;
                    }
                    else
                    {
                        // Algo 3703
                        LogAIMovePass(3101, "Others have better card . Skip to class algos loop");
                    }
                }
            }
            else
            {
                // At this point we don't have same colour card and my partner is winning
                if (Round.curRound.trump == Suit.Color.None &&
                    Game.novaSystem.trmpSel == NovaEnums.TrumpSelection.SUIT_FIRST_BROKEN)
                {
                    finalRec = TrumpDeclarationCardForSuitBrokenTrump(pl);
                    LogAIMoveAlgo(3891, finalRec, "Trump declaration card 1");
                    return finalRec;
                }

                Card lowQuantityCard = RecommendedLowQuantitySuitsCard(pl);
                // A thin-suit card is used only if its gameVal is below 11.
                if (lowQuantityCard != null && lowQuantityCard.gameVal < 11)
                {
                    LogAIMoveAlgo(3021, lowQuantityCard, "CLear low quantity suit found");
                    return lowQuantityCard;
                }

                finalRec = GetLowestValueCardAdvance(pl);
                LogAIMoveAlgo(3022, finalRec, "I dont have same colour card and my partner is winning. So go low");
                return finalRec;
            }

            LogAIMovePass(3102, "Forward task to Classic flow");
        }
        else
        {
            LogAIMovePass(3103, "Forward task to Classic flow");
        }

        if (sameColorCards.Count > 0)
        {
            return SameColourWithMaxPointsToWinCardORLowValAndLowPointsIgnoringPartner(pl);
        }
        else
        {
            if (Round.curRound.trump == Suit.Color.None &&
                Game.novaSystem.trmpSel == NovaEnums.TrumpSelection.SUIT_FIRST_BROKEN)
            {
                finalRec = TrumpDeclarationCardForSuitBrokenTrump(pl);
                LogAIMoveAlgo(3892, finalRec, "Trump declaration card 2");
                return finalRec;
            }

            if (trumpColorCards.Count > 0)
            {
                // THink of hand generic case - Section-6
                if (!PlayIsForPoints(pl) ||
                    trickContainsPoints ||
                    anyPointCardLeft)
                {
                    // Trump is tried outside points games, or when the trick or the round still
                    // has points.
                    LogAICardsBuild(321, "Play trump since either its a hands game or trick contains points or suit is played enough with pending point cards");
                    return TrumpCardTryingToWinOrAnyLowCardIgnoringPartner(pl);
                }

                // Section-7: Why to trump without points we are not cutting anything
                List<Card> trumpHighPoint = trumpColorCards.FindAll(x => x.pointsVal > 0);
                if (trumpHighPoint.Count > 0)
                {
                    finalRec = trumpHighPoint[0];
                    LogAIMoveAlgo(3351, finalRec, "Play trump card with points to score game points");
                    return finalRec;
                }

                LogAICardsBuild(331, "Don't take trick with trump because trick doesnt have any points");
            }
        }

        {
            // If someone does not have a high quantity and its only for clean purpose
            // Algo: 3999
            finalRec = GetLowestValueCardAdvance(pl);
            LogAIMoveAlgo(3999, finalRec, "No Trump or same colour cards");
            return finalRec;
        }
    }
    #endregion
    #endregion

    #region Fourth Player
    #region Strategy Base Call
    /// <summary>
    /// Fourth-seat choice; this player closes the trick. The order matches the third seat, except
    /// that the losing-opponent check looks only at the current winner and partner-winning play
    /// goes straight to MatchingOrNonTrumpOrHighPointHonouringPartnerWinning.
    /// </summary>
    static Card AIRecommendedPl4Move(Player pl)
    {
        Card finalRec = null;

        if (pl.primStrategy == NovaStrategy.PlayerMove.LOOSE)
        {
            // Algo 4501
            if (sameColorCards.Count == 1)
            {
                finalRec = sameColorCards[0];
                LogAIMoveAlgo(4551, finalRec, "Nil: Play only same colour card");
                return finalRec;
            }

            // Algo 4502
            if (sameColorCards.Count > 0)
            {
                Card maxCard = sameColorCards[sameColorCards.Count - 1];

                if (maxCard.gameVal < wonCard.gameVal)
                {
                    // Almost lost with current move, as much as i can win but no win.
                    // Algo 4503
                    LogAIMoveAlgo(4561, maxCard, "Nil: Play max same colour card since it wont win anyways");
                    return maxCard;
                }
                else
                {
                    if (startCard.suit != wonCard.suit &&
                        wonCard.suit == Round.curRound.trump)
                    {
                        // Algo 4504
                        // Trump is going to win, Play max so that it wont win by our move. 
                        LogAIMoveAlgo(4562, maxCard, "Nil: Play max since trump will win the round");
                        return maxCard;
                    }
                    else
                    {
                        // Get some other low card which still has high chance to loose
                        List<Card> lowerCards = sameColorCards.FindAll(x => x.gameVal < wonCard.gameVal);
                        if (lowerCards.Count > 0)
                        {
                            // Algo 4505
                            finalRec = lowerCards[lowerCards.Count - 1];
                            LogAIMoveAlgo(4591, finalRec, "Nil: Just less than start card");
                            return finalRec;
                        }
                        else
                        {
                            // Algo 4506
                            // Play same colour min card to be safe
                            finalRec = sameColorCards[0];
                            LogAIMoveAlgo(4592, finalRec, "Nil: Dont have lower. Play lowest possible but its still gone case for Nil Bid");
                            return finalRec;
                        }
                    }
                }
            }
            else
            {
                if (trumpColorCards.Count > 0)
                {
                    return CleanupTrumpOrHighCard(pl);
                }
                else
                {
                    return HighCardPreferredNonTrumpForLoosePriorityPlayer(pl);
                }
            }
        }

        // Partner wants to loose
        if (Game.IsTeamSetup() && pl.PartnerPlayer().primStrategy == NovaStrategy.PlayerMove.LOOSE)
        {
            // If partner is winning unconditionally win with some low card. This is contradictiing
            // with 2nd player algo.
            if (wonCard.playerRef == pl.PartnerPlayer())
            {
                // Algo 4601
                if (sameColorCards.Count > 0)
                {
                    LogAIMovePass(4611, "Doing what i can");
                    return UnconditionallySameColourHighCardToWinMarginally(pl);
                }
                else if(trumpColorCards.Count > 0)
                {
                    // A partner winning with trump must be beaten by a higher trump: the first own
                    // trump above it, since the list is ascending. With a lead-suit winner, the
                    // lowest trump is played.
                    if(wonCard.suit == Round.curRound.trump)
                    {
                        List<Card> lowTrumpCards = trumpColorCards.FindAll(x => x.gameVal > wonCard.gameVal);
                        if (lowTrumpCards.Count > 0)
                        {
                            // Algo 4602
                            finalRec = lowTrumpCards[0];
                            LogAIMoveAlgo(4612, finalRec, "Partner Nil: Exceed partner win by Lowest trump which can win");
                            return finalRec;
                        }
                        else
                        {
                            LogAIMovePass(4613, "Partner Nil: Can't help partner. Classic fallback");
                        }
                    }
                    else
                    {
                        // Algo 4603
                        finalRec = trumpColorCards[0];
                        LogAIMoveAlgo(4621, finalRec, "Partner Nil: Lowest trump which can win");
                        return finalRec;
                    }
                }
                else
                {
                    LogAIMovePass(4631, "Partner Nil: Can't help partner. Classic fallback");
                }
            }
            else
            {
                finalRec = PreserveTrumpLowAdvanceCard(pl);
                if (finalRec != null)
                {
                    return finalRec;
                }

                LogAIMovePass(4651, "Partner Nil: Partner isn't winning. Classic fallback");
            }
        }
        else if (!ShouldTryToBreakOppLooseHands(pl))
        {
            LogAIMovePass(320, "Focus on your hands instead of breaking opponent KOT if any");
        }
        else if(opntsOnLoosingStrategy.Count > 0)
        {
            // Algo 5100
            if (opntsOnLoosingStrategy.Contains(wonCard.playerRef))
            {
                // Only the current winner is checked here, because nobody plays after the fourth
                // seat.
                if (wonCard.suit != startCard.suit)
                {
                    if (sameColorCards.Count > 0)
                    {
                        LogAIMovePass(4661, "Opponent winner Nil: Classic fallback since he will loose anyways");
                    }
                    else
                    {
                        if (trumpColorCards.Count > 0)
                        {
                            finalRec = GetLowestValueCardAdvance(pl);
                            LogAIMoveAlgo(4662, finalRec, "Opponent winner Nil: Play low to make opponent win trick");
                            return finalRec;
                        }
                        else
                        {
                            LogAIMovePass(4663, "Opponent winner Nil: Classic fallback since he will loose anyways");
                        }
                    }
                }
                else
                {
                    if (sameColorCards.Count > 0)
                    {
                        // If not winning already, can get a low card which can get this win. Check spl Algos
                        if (sameColorCards[0].gameVal < wonCard.gameVal)
                        {
                            finalRec = GetLowestValueCardAdvance(pl);
                            LogAIMoveAlgo(4671, finalRec, "Opponent winner Nil: Play low to make opponent win trick");
                            return finalRec;
                        }
                        else
                        {
                            LogAIMovePass(4671, "Opponent winner Nil: Classic fallback since we can't do anything");
                        }
                    }
                    else
                    {
                        if (trumpColorCards.Count > 0)
                        {
                            finalRec = GetLowestValueCardAdvance(pl);
                            LogAIMoveAlgo(4672, finalRec, "Opponent winner Nil: Play low to make opponent win trick");
                            return finalRec;
                        }
                        else
                        {
                            LogAIMovePass(4673, "Opponent winner Nil: Classic fallback since he will loose anyways");
                        }
                    }
                }
            }
        }

        // With the partner winning, general partner-feeding play decides the card.
        if (pl.PartnerPlayer() != null &&
            Trick.curTrick.wonPlayer == pl.PartnerPlayer())
        {
            return MatchingOrNonTrumpOrHighPointHonouringPartnerWinning(pl);
        }

        if (sameColorCards.Count > 0)
        {
            return SameColourWithMaxPointsToWinCardORLowValAndLowPointsIgnoringPartner(pl);
        }

        if (Round.curRound.trump == Suit.Color.None &&
                   Game.novaSystem.trmpSel == NovaEnums.TrumpSelection.SUIT_FIRST_BROKEN)
        {
            finalRec = TrumpDeclarationCardForSuitBrokenTrump(pl);
            LogAIMoveAlgo(4891, finalRec, "Trump declaration card 2");
            return finalRec;
        }

        if (trumpColorCards.Count > 0)
        {
            if (!PlayIsForPoints(pl) || trickContainsPoints)
            {
                // When the lead suit is still winning, the lowest trump takes the trick. When a
                // trump is winning, the lowest own trump above it is played, else a low card.
                // Example: a trump 7 winning and own trumps 3, 9, 12 give the 9.
                if (startCard.suit == wonCard.suit)
                {
                    // Algo 4301
                    finalRec = trumpColorCards[0];
                    LogAIMoveAlgo(4331, finalRec, "Lowest Trump since my partner isn't winning and i am last player");
                    return finalRec;
                }
                else
                {
                    List<Card> lowTrumpCards = trumpColorCards.FindAll(x => x.gameVal > wonCard.gameVal);
                    if(lowTrumpCards.Count > 0)
                    {
                        // Algo 4302
                        finalRec = lowTrumpCards[0];
                        LogAIMoveAlgo(4341, finalRec, "Lowest trump which can win");
                        return finalRec;
                    }
                    else
                    {
                        // Algo 4303
                        finalRec = GetLowestValueRecommendedCard(pl);
                        LogAIMoveAlgo(4342, finalRec, "Play Low random non trump. Dont have same colour or trump colour and partner didnt win");
                        return finalRec;
                    }
                }
            }
            else
            {
                // Section-7: Why to trump without points we are not cutting anything
                List<Card> trumpHighPoint = trumpColorCards.FindAll(x => x.pointsVal > 0);
                // With no points at stake, a point-bearing trump is still played: the first such
                // card, which has the lowest gameVal among them.
                if (trumpHighPoint.Count > 0)
                {
                    finalRec = trumpHighPoint[0];
                    LogAIMoveAlgo(4351, finalRec, "Play trump card with points to score game points");
                    return finalRec;
                }

                LogAICardsBuild(431, "Don't take trick with trump because trick doesnt have any points");
            }
        }

        {
            // Low of High and Low
            finalRec = GetLowestValueRecommendedCard(pl);
            // Final choice when no branch above returned a card.
            LogAIMoveAlgo(4999, finalRec, "Play Low random non trump. Dont have same colour or trump colour and partner didnt win");
            return finalRec;
        }
    }
    #endregion
    #endregion

    #region Logging
    static void LogCompMove(Player pl, string msg)
    {
        if (LCDebugSetup.aiMoveLog)
        {
            Debug.Log("Trick " + Round.curRound.tricks.Count + ": " + pl.logName + " : " + msg);
        }
    }
    /// <summary>
    /// All logging is gated on LCDebugSetup.aiMoveLog. The integer is the algorithm code, and
    /// several branches share some codes.
    /// </summary>
    static void LogAIMovePass(int algo, string msg)
    {
        if (LCDebugSetup.aiMoveLog)
        {
            Debug.Log("AI Algo Skip: " + algo + " : " + msg);
        }
    }
    static void LogAICardsBuild(int algo, string msg)
    {
        if (LCDebugSetup.aiMoveLog)
        {
            Debug.Log("AI Cards Build: " + algo + " : " + msg);
        }
    }
    /// <summary>
    /// Reads card.playerRef.logName when logging is on, so the card must be non-null and have an
    /// owner at that point.
    /// </summary>
    static void LogAIMoveAlgo(int algo, Card card, string msg)
    {
        if (LCDebugSetup.aiMoveLog)
        {
            Debug.Log("AI : " + card.playerRef.logName + " : ALGO: " + algo + " : " + msg);
        }
    }
    #endregion
}
