/*
 * Computes AI bids from the player's hand. ProposedBid is the entry point. In zero-bid games it
 * may choose a blind KOT when the other bids are already high, or a KOT when ProposedKotBid finds
 * the hand safe and ProposedNormalBid scores it at 2 or less. Otherwise it returns
 * ProposedNormalBid. That method counts likely tricks from imgVal 1, 13 and 12 cards and from
 * trump, adjusts the count for TEAM or JUSTME bidding and caps it at the round's maximum. A KOT is
 * returned as 0, and ProposedKotBid uses -1 to mean no KOT.
 */
using System.Collections.Generic;
using UnityEngine;

public class LCAIBid
{
    public enum BidConfidenceLevel
    {
        VERY_LOW,
        LOW,
        AVERAGE,
        HIGH,
        VERY_HIGH,
    }

    /// <summary>
    /// Returns 0 when every suit passes its length rule and -1 otherwise. Each suit is sorted by
    /// gameVal ascending. For example, a two-card suit {3, 9} passes because its high card above 8
    /// is backed by a card under 4, while {4, 9} fails.
    /// </summary>
    static int ProposedKotBid(Player pl)
    {
        string msg = "ProposedKotBid(): " + pl.logName;
        if (pl.PartnerPlayer().bidCurRound.bidNum == 0)
        {
            LOGBid(msg + " :False :NO KOT because partner declared KOT");
            return -1;
        }
        // Steps through every Suit.Color value from Clubs to Hearts in enum order.
        for (Suit.Color suit = Suit.Color.Clubs; suit <= Suit.Color.Hearts; suit++)
        {
            List<Card> cards = pl.cards.FindAll(x => x.suit == suit);
            if (cards.Count > 0)
            {
                cards.Sort((x, y) => x.gameVal.CompareTo(y.gameVal));
                Card highCard = cards[cards.Count - 1];
                Card lowCard = cards[0];
                if (cards.Count <= 3 && highCard.gameVal > 10)
                {
                    LOGBid(msg + " :False: " + suit + " :A K Q in 1/2/3 cards: ");
                }
                if (cards.Count == 1)
                {
                    if (highCard.gameVal > 9)
                    {
                        LOGBid(msg + " :False1: " + suit + " :single high card: ");
                        return -1;
                    }
                }
                else if (cards.Count == 2)
                {
                    if (highCard.gameVal > 8)
                    {
                        if (lowCard.gameVal >= 4)
                        {
                            LOGBid(msg + " :False2: " + suit + " :1/2 unsupported high card");
                            return -1;
                        }
                    }
                    else
                    {
                        if (lowCard.gameVal >= 6)
                        {
                            LOGBid(msg + " :False2: " + suit + " :medium cards");
                            return -1;
                        }
                    }
                }
                else if (cards.Count == 3)
                {
                    // A three-card suit needs its lowest card at 3 or less and its middle card at
                    // 5 or less, so {2, 5, 12} passes and {2, 6, 12} fails.
                    Card midCard = cards[1];
                    if (lowCard.gameVal > 3 || midCard.gameVal > 5)
                    {
                        LOGBid(msg + " :False3: " + suit + " :Not enough low cards to survive");
                        return -1;
                    }
                }
                else if (cards.Count == 4)
                {
                    Card midCard = cards[1];
                    Card midHighCard = cards[2];
                    if (lowCard.gameVal > 3 || midCard.gameVal > 5 || midHighCard.gameVal > 7)
                    {
                        LOGBid(msg + " :False4: " + suit + " :Not enough low cards to survive");
                        return -1;
                    }
                }
                else
                {
                    // With five or more cards, only the second to fourth lowest are checked,
                    // against 5, 7 and 10; the lowest card and anything above the fourth are not
                    // limited.
                    Card high1Card = cards[3];
                    Card midHighCard = cards[2];
                    Card midCard = cards[1];
                    if (midCard.gameVal > 5 || midHighCard.gameVal > 7 || high1Card.gameVal > 10)
                    {
                        LOGBid(msg + " :False5+: " + suit + " :High mid card survival issue");
                        return -1;
                    }
                }
            }
            // Trump is checked after the length rule. More than two trump cards rules out KOT, and
            // so do two when the higher is above 7 and the lower above 3.
            if (suit == Round.curRound.trump && cards.Count > 0)
            {
                if (cards.Count > 2)
                {
                    LOGBid(msg + " :False5+: " + suit + " :Too many trump cards");
                    return -1;
                }
                else if (cards.Count == 2 && cards[1].gameVal > 7 && cards[0].gameVal > 3)
                {
                    LOGBid(msg + " :False5+: " + suit + " :High trump cards");
                    return -1;
                }
            }
        }
        // After a partner bid of 1, KOT is still allowed, but only with at most one card above
        // gameVal 9 in the whole hand.
        if (pl.PartnerPlayer().bidCurRound.bidNum == 1)
        {
            List<Card> highList = pl.cards.FindAll(x => x.gameVal > 9);
            if (highList.Count > 1)
            {
                LOGBid(msg + " :False Partner: No KOT. Low partner support");
                return -1;
            }
            msg += "\nIgnore Low Partner support";
        }
        LOGBid(msg + " :True:  : <Declare KOT>");
        return 0;
    }

    /// <summary>
    /// Returns 0 for a KOT, also setting isBidBlind when the KOT is blind; otherwise it returns the
    /// normal bid.
    /// </summary>
    public static int ProposedBid(Player pl, BidConfidenceLevel bidConfLevel)
    {
        string msg = "ProposedBid(): " + pl.logName;
        int finalBid = -1;
        if (Game.novaSystem.bidding.isZeroBidSuckerGame)
        {
            // Only players whose bidNum is 0 or more are counted, so exsitingBidsNum is the number
            // of those players and gameTotalCurBid is the sum of their bids.
            int gameTotalCurBid = 0;
            int exsitingBidsNum = 0;
            foreach (Player player in Game.curGame.players)
            {
                if (player.bidCurRound.bidNum >= 0)
                {
                    exsitingBidsNum++;
                    gameTotalCurBid += player.bidCurRound.bidNum;
                }
            }
            // For example, with two bids of 5 and 6 (total 11) and the partner on 5, the player
            // bids a blind 0. With three bids, the total must be 13 or more.
            if (exsitingBidsNum == 2 && gameTotalCurBid > 10 && pl.PartnerPlayer().bidCurRound.bidNum > 3)
            {
                LOGBid(msg + " :True:  : <Declare KOT BLIND NIL>");
                pl.bidCurRound.isBidBlind = true;
                return 0;
            }
            if (exsitingBidsNum == 3 && gameTotalCurBid >= 13 && pl.PartnerPlayer().bidCurRound.bidNum > 3)
            {
                LOGBid(msg + " :True:  : <Declare KOT BLIND NIL>");
                pl.bidCurRound.isBidBlind = true;
                return 0;
            }

            // A KOT-safe hand still bids normally if ProposedNormalBid scores it at 3 or more;
            // finalBid then already holds that value and is not computed again below.
            if (ProposedKotBid(pl) == 0)
            {
                finalBid = ProposedNormalBid(pl);
                if (finalBid <= 2)
                {
                    msg += " KOT Accept X > Accept KOT";
                    return 0;
                }
                msg += " KOT Reject X > Don't bid KOT because cards seems to be scoring by ProposedNormalBid";
            }
        }
        if (finalBid < 0)
        {
            finalBid = ProposedNormalBid(pl);
        }
        LOGBid(msg);
        return finalBid;
    }

    /// <summary>
    /// minBid and maxBid come from Round. Trump is the round's trump or, when none is set, the
    /// trump the AI would propose.
    /// </summary>
    static int ProposedNormalBid(Player pl)
    {
        int minBid = Round.curMinBid();
        int maxBid = Round.curMaxBid(pl);
        Suit.Color trump = Round.curRound.trump != Suit.Color.None ? Round.curRound.trump : LCAITrump.ProposedAITrump(pl);
        int finalBidNum = 0;
        string msg = "ProposedNormalBid(): " + pl.logName;
        int extra1SuitBids = 0;
        // In non-trump suits, an imgVal 1 card counts a trick if the suit has at most 8 cards, and
        // an imgVal 13 card counts one if the suit has 2 to 6 cards. An imgVal 12 card in a 3- or
        // 4-card suit is only tallied in extra1SuitBids for the mode rules below.
        for (Suit.Color suit = Suit.Color.Clubs; suit <= Suit.Color.Hearts; suit++)
        {
            if (suit != trump)
            {
                List<Card> cards = pl.cards.FindAll(x => x.suit == suit);
                Card AImgVal = cards.Find(x => x.imgVal == 1);
                Card QimgVal = cards.Find(x => x.imgVal == 13);
                Card JimgVal = cards.Find(x => x.imgVal == 12);
                if (AImgVal != null && cards.Count <= 8)
                {
                    msg += " " + suit.ToString() + "-14";
                    finalBidNum++;
                }
                if (QimgVal != null && cards.Count >= 2 && cards.Count <= 6)
                {
                    msg += " " + suit.ToString() + "-13";
                    finalBidNum++;
                }

                if (JimgVal != null && cards.Count >= 3 && cards.Count <= 4)
                {
                    extra1SuitBids++;
                }

            }
        }
        // TEAM mode adds every tallied suit, so two qualifying imgVal 12 suits add 2.
        if (Game.novaSystem.bidding.bidFor == NovaBid.BidIsFor.TEAM)
        {
            if (extra1SuitBids > 0)
            {
                msg += " +Qs(" + extra1SuitBids + ")";
                finalBidNum += extra1SuitBids;
            }
            else
            {
                // With no such suit, more than one imgVal 12 card anywhere counts one trick. In
                // JUSTME mode, three are needed.
                List<Card> qSuitCards = pl.cards.FindAll(x => x.imgVal == 12);
                if (qSuitCards.Count > 1)
                {
                    msg += " ANY-12-2";
                    finalBidNum++;
                }
            }
        }
        else if (Game.novaSystem.bidding.bidFor == NovaBid.BidIsFor.JUSTME)
        {
            // JUSTME adds one trick when at least two suits were tallied.
            if (extra1SuitBids > 1)
            {
                msg += " ANY-12-1";
                finalBidNum++;
            }
            else
            {
                List<Card> qSuitCards = pl.cards.FindAll(x => x.imgVal == 12);
                if (qSuitCards.Count > 2)
                {
                    msg += " ANY-12-2";
                    finalBidNum++;
                }
            }
        }

        // Trump cards are checked lowest first. A card counts if no other player's trump in
        // Round.curRound.cards beats it, if the higher ones number no more than the lower trump
        // held, or once three trump tricks are already counted. The count is then raised to at
        // least half the trump held, rounded down, so five trump counting 1 becomes 2.
        if (trump != Suit.Color.None)
        {
            msg += " Trump> " + trump.ToString();
            List<Card> trumpCards = pl.cards.FindAll(x => x.suit == trump);
            trumpCards.Sort((x, y) => x.gameVal.CompareTo(y.gameVal));
            int trumpBids = 0;
            foreach (Card trumpCard in trumpCards)
            {
                List<Card> higherTrumpCardsInOpponents = Round.curRound.cards.FindAll(x => x.gameVal > trumpCard.gameVal && x.suit == trump && x.playerRef != pl);
                List<Card> lowerTrumpCardsInHand = trumpCards.FindAll(x => x.gameVal < trumpCard.gameVal);
                if (higherTrumpCardsInOpponents.Count == 0)
                {
                    msg += " -" + trumpCard.gameVal;
                    trumpBids++;
                }
                else if (higherTrumpCardsInOpponents.Count <= lowerTrumpCardsInHand.Count)
                {
                    msg += " -" + trumpCard.gameVal;
                    trumpBids++;
                }
                else if (trumpBids >= 3)
                {
                    msg += " -" + trumpCard.gameVal;
                    trumpBids++;
                }
            }
            if (trumpBids < trumpCards.Count / 2)
            {
                trumpBids = trumpCards.Count / 2;
                msg += " -TRUMPSUIT+" + trumpBids;
            }
            finalBidNum += trumpBids;
        }

        msg += " TOTAL> " + finalBidNum;
        // curPlayer ends as the last player in players order, other than the bidding player, whose
        // bid reaches minBid.
        if (Game.novaSystem.bidding.bidFor == NovaBid.BidIsFor.TEAM)
        {
            Player curPlayer = null;
            foreach (Player pla in Game.curGame.players)
            {
                if (pla != Game.curGame.biddingPlayer)
                {
                    if (pla.bidCurRound.bidNum >= minBid)
                    {
                        curPlayer = pla;
                    }
                }
            }
            // A count of 9 or more drops by one, either to take the partner's standing bid when
            // minBid is one below the count, or whenever minBid is lower still. For example, 10
            // with minBid 7 becomes 9.
            if (finalBidNum >= 9)
            {
                msg += " ADD> NA";
                if (minBid == finalBidNum - 1 && pl.PartnerPlayer() == curPlayer)
                {
                    msg += " Take Partner Bid> -1";
                    finalBidNum--;
                }
                else if (minBid < finalBidNum - 1)
                {
                    msg += " Reduce Risk> -1";
                    finalBidNum--;
                }
            }
            else if (finalBidNum >= 6)
            {
                finalBidNum++;
                if (curPlayer != null && curPlayer.bidCurRound.bidNum == finalBidNum && !curPlayer.team.players.Contains(pl))
                {
                    finalBidNum++;
                    msg += " Opponent Compete> +1+1";
                }
                else
                {
                    msg += " Biddable Faith> +1";
                }
            }
            else if (finalBidNum == 5)
            {
                finalBidNum += 2;
                msg += " Min Bid Match> +2";
            }
            msg += " AFTER Adding Team Bid> " + finalBidNum;
            LCLog.Debug("minBid: " + minBid);
            if (Game.novaSystem.bidding.bidMinSubsequentPlayers == NovaBid.BidSubsequentPlayers.HIGHER)
            {
                // Under HIGHER, a bid below the minimum becomes 0, meaning a pass.
                if (finalBidNum < minBid)
                {
                    finalBidNum = 0;
                }
                msg += " MODIF2> " + finalBidNum;
            }
        }
        else if (Game.novaSystem.bidding.bidFor == NovaBid.BidIsFor.JUSTME)
        {
            // In JUSTME mode, strong hands shade down by 2 or 1, then the result is raised to at
            // least minBid.
            if (finalBidNum >= 9)
            {
                finalBidNum -= 2;
                msg += " MODIF1> " + finalBidNum;
            }
            else if (finalBidNum >= 5)
            {
                finalBidNum--;
                msg += " MODIF1> " + finalBidNum;
            }
            if (finalBidNum < minBid)
            {
                finalBidNum = minBid;
            }
        }


        // The cap comes last, so every mode's result, including one raised to minBid, stays at or
        // below Round.curMaxBid.
        if (finalBidNum > maxBid)
        {
            finalBidNum = maxBid;
        }
        LOGBid(msg);
        return finalBidNum;
    }

    static void LOGBid(string msg)
    {
    }

}
