/*
 * Holds one round's state and the rules that pick its dealer and master, check bidding, and reset
 * cards and tricks. NewRound clears the previous round and appends a fresh Round to
 * Game.curGame.rounds. It also appends one RoundStats to every player and team, which keeps each
 * stats list in step with the rounds list. plrStats and TeamStats rely on this, indexing by the
 * round's position in that list. ProcessDelaer and ProcessMaster read the previous round as
 * rounds[Count - 2], because the current round is already appended. Setting master also resets
 * dealer, so the order of those two calls decides which dealer remains.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Round
{
    public static Round curRound;

    /// <summary>
    /// Backing field for master. Writes go through the setter so that dealer is kept in step.
    /// </summary>
    private Player _rulr;
    public Player master
    {
        get
        {
            return _rulr;
        }
        set
        {
            _rulr = value;

            // A null master leaves dealer as it was. Any other value overwrites whatever dealer
            // was chosen earlier, including one set by ProcessDelaer.
            if (_rulr != null)
            {
                dealer = _rulr.PrevPlayer();
            }
        }
    }

    public Player dealer;
    public Player trumpPlayer;

    public bool isRoundOver = false;

    public Suit.Color trump;
    public bool isTrumpBroken;

    /// <summary>
    /// Set by CheckAndStoreKotDeclaration, which does not reset it when no player qualifies.
    /// </summary>
    public Player kotPlayer;
    public int bidCount;

    public List<Card> cards;
    public List<Card> playedCards;

    public List<Card> distCardsForward;
    public List<Card> distCardsTemp;
    public List<Trick> tricks;
    public Team winTeam;


    /// <summary>
    /// Checks the and store KOT declaration.
    /// </summary>
    public void CheckAndStoreKotDeclaration()
    {
        LCLog.Debug("CheckAndStoreKotDeclaration()");
        // Players are checked in list order, and the first whose bid equals all the hands
        // (cardsPerPlayer) or all the points (totalPointsInCards) is stored. The bid type must
        // match the KOT condition, so an ALL_HANDS objective with point bids never declares.
        foreach (Player pl in Game.curGame.players)
        {
            if (Game.novaSystem.kotObjective.kotIs == NovaKotObjective.KotCondition.ALL_HANDS)
            {
                if (Game.novaSystem.bidding.bidDefines == NovaBid.BidDefination.HANDS)
                {
                    if (pl.bidCurRound.bidNum == Game.curGame.cardsPerPlayer)
                    {
                        kotPlayer = pl;
                        LCLog.Debug("--> KOT Decalred 1 By " + pl.logName);
                        return;
                    }
                }
            }
            else if (Game.novaSystem.kotObjective.kotIs == NovaKotObjective.KotCondition.ALL_POINTS)
            {
                if (Game.novaSystem.bidding.bidDefines == NovaBid.BidDefination.POINTS)
                {
                    if (pl.bidCurRound.bidNum == Game.curGame.totalPointsInCards)
                    {
                        kotPlayer = pl;
                        LCLog.Debug("--> KOT Decalred 2 By " + pl.logName);
                        return;
                    }
                }
            }
        }


        LCLog.Debug("--> KOT Not Decalred");
        return;
    }

    /// <summary>
    /// With HIGHER the minimum is one above the highest bid at or over the first minimum.
    /// Example: first min 7, highest bid 8 gives 9.
    /// </summary>
    public static int curMinBid()
    {
        int minBid = Game.novaSystem.bidding.bidMinFirst;
        if (Game.novaSystem.bidding.bidMinSubsequentPlayers == NovaBid.BidSubsequentPlayers.HIGHER)
        {
            // The loop ends one above the highest qualifying bid whatever the order. From a first
            // minimum of 7, bids 9 then 8 give 10, and bids 8 then 9 give 9 and then 10.
            foreach (Player pl in Game.curGame.players)
            {
                if (pl.bidCurRound.bidNum >= minBid)
                {
                    minBid = pl.bidCurRound.bidNum + 1;
                }
            }
        }
        return minBid;
    }

    /// <summary>
    /// With REDUCE_PARTNER and a partner who has bid, the cap is the first maximum minus the
    /// partner's bid: 13 and a partner bid of 5 give 8. A partner bid of 0 or the unset -1 leaves
    /// the full first maximum.
    /// </summary>
    public static int curMaxBid(Player pl)
    {
        if (Game.novaSystem.bidding.bidmaxSubsequentPlayers == NovaBid.BidMaxSubsequentPlayers.REDUCE_PARTNER)
        {
            int partBid = pl.PartnerPlayer().bidCurRound.bidNum;
            if (partBid > 0)
            {
                int plBid = Game.novaSystem.bidding.bidMaxFirst - partBid;
                return plBid;
            }
        }
        return Game.novaSystem.bidding.bidMaxFirst;
    }


    /// <summary>
    /// Clears the previous round and creates a new round with fresh stats
    /// for every player and team.
    /// </summary>
    public static void NewRound()
    {
        if (Game.curGame != null)
        {
            Game.curGame.ClearData(GameScreenClearType.PreviousRound);
        }
        else
        {
            LCAnalytics.ErrorEvnt("Round", "NewRound NullGame");
        }

        Round nr = new Round();
        // Clearing with NewRound gives the new round empty tricks, cards and playedCards lists
        // before it is registered.
        nr.ClearData(GameScreenClearType.NewRound);
        curRound = nr;
        Game.curGame.rounds.Add(nr);

        foreach (Player plr in Game.curGame.players)
        {
            plr.plRoundStats.Add(new RoundStats());
        }
        foreach (Team tm in Game.curGame.teams)
        {
            tm.tmRoundStats.Add(new RoundStats());
        }


        LCLog.Debug("NewRound(): Created");
    }

    /// <summary>
    /// Selects the dealer
    /// </summary>
    public void ProcessDelaer(MLPDeck deckObj)
    {
        try
        {
            // A supplied deck object overrides the rules and picks the dealer by index into the
            // players list.
            if (deckObj != null)
            {
                // Writes through Round.curRound rather than this, so this branch affects the round
                // being processed only when the two are the same round.
                Round.curRound.dealer = Game.curGame.players[deckObj.dealerIndex];
            }
            else if (Game.curGame.rounds.Count > 1)
            {
                Round lastRound = Game.curGame.rounds[Game.curGame.rounds.Count - 2];
                if (Game.novaSystem.dealerMaster.chngRndDelr == NovaEnums.RoundDealerChange.SAME)
                {
                    this.dealer = lastRound.dealer;
                }
                else if (Game.novaSystem.dealerMaster.chngRndDelr == NovaEnums.RoundDealerChange.NEXT_PLAYER_ALWAYS)
                {
                    this.dealer = lastRound.dealer.NextPlayer();
                }
                else if (Game.novaSystem.dealerMaster.chngRndDelr == NovaEnums.RoundDealerChange.NEXT_PLAYER_IF_WINNER_TEAM_CHANGE)
                {
                    // NEXT_PLAYER_IF_WINNER_TEAM_CHANGE keeps the dealer when last round's master was on the winning
                    // team, else it rotates; needs winTeam set.
                    if (lastRound.winTeam.players.Contains(lastRound.master))
                    {
                        this.dealer = lastRound.dealer;
                    }
                    else
                    {
                        this.dealer = lastRound.dealer.NextPlayer();
                    }
                }
            }
            else
            {
                // On the first round a dealer already set is kept. Otherwise a boot-dealer rule or
                // a RANDOM first dealer picks at random, and MASTER_PREV derives the dealer from a
                // master that must already be set.
                if (this.dealer != null)
                {
                    LCLog.Debug("ProcessDelaer(): Do not reselect first round dealer");
                    return;
                }
                else if (dealer == null && Game.novaSystem.dealerMaster.bootDelr != NovaEnums.BootDealer.NONE)
                {
                    AutoSelectDealer();
                }
                else if (Game.novaSystem.dealerMaster.firstRndDelr == NovaEnums.FirstDealer.RANDOM)
                {
                    AutoSelectDealer();
                }
                else if (Game.novaSystem.dealerMaster.firstRndDelr == NovaEnums.FirstDealer.MASTER_PREV)
                {
                    Round.curRound.dealer = Round.curRound.master.PrevPlayer();
                }
                else
                {
                    LCLog.Debug("Dealer wont be selected during NewRound()");
                }
            }
        }
        catch (Exception e)
        {
            LCAnalytics.Exception(e, "Round", "ProcsDealer");
            if (Game.gameMode == Game.GameMode.FirePlay)
            {
                GamePage.curInstance.SwitchToLocalGameDueToError("RndDealer", "Game Setup Tech Error #11");
            }
        }
    }

    /// <summary>
    /// Selects the master.
    /// </summary>
    public void ProcessMaster(MLPDeck deckObj)
    {
        try
        {
            if (deckObj != null)
            {
                // A negative masterIndex leaves the master unchanged.
                int masterPos = deckObj.masterIndex;
                if (masterPos >= 0)
                {
                    Round.curRound.master = Game.curGame.players[masterPos];
                }
            }
            else if (Game.curGame.rounds.Count > 1)
            {
                Round lastRound = Game.curGame.rounds[Game.curGame.rounds.Count - 2];
                if (Game.novaSystem.dealerMaster.chngRndMstr == NovaEnums.RoundMasterChange.SAME)
                {
                    Round.curRound.master = lastRound.master;
                }
                else if (Game.novaSystem.dealerMaster.chngRndMstr == NovaEnums.RoundMasterChange.NEXT_PLAYER_ALWAYS)
                {
                    Round.curRound.master = lastRound.master.NextPlayer();
                }
                else if (Game.novaSystem.dealerMaster.chngRndMstr == NovaEnums.RoundMasterChange.NEXT_PLAYER_IF_WINNER_TEAM_CHANGE)
                {
                    if (lastRound.winTeam.players.Contains(lastRound.master))
                    {
                        Round.curRound.master = lastRound.master;
                    }
                    else
                    {
                        Round.curRound.master = lastRound.master.NextPlayer();
                    }
                }
            }
            else
            {
                // On the first round an existing master is kept. DEALER_NEXT needs a dealer
                // already chosen, so ProcessDelaer must run first for that rule.
                if (Round.curRound.master != null)
                {
                    LCLog.Debug("ProcessMaster(): Do not reselect first round master");
                    return;
                }
                else if (Game.novaSystem.dealerMaster.firstRndMstr == NovaEnums.FirstMaster.DEALER_NEXT)
                {
                    Round.curRound.master = Round.curRound.dealer.NextPlayer();
                }
                else
                {
                    LCLog.Debug("Master wont be selected automaticaly");
                }
            }
        }
        catch (Exception e)
        {
            LCAnalytics.Exception(e, "Round", "ProcsMaster");
            if (Game.gameMode == Game.GameMode.FirePlay)
            {
                GamePage.curInstance.SwitchToLocalGameDueToError("RndMaster", "Game Setup Tech Error #12");
            }
        }
    }

    /// <summary>
    /// Resolves the seat to a player, then picks that player's stats for this round by the round's
    /// index in the rounds list. A round missing from the list gives -1, and the lookup throws.
    /// </summary>
    public RoundStats plrStats(int uiPos)
    {
        return Game.curGame.playerAtAbsoluteUIPosition(uiPos).plRoundStats[Game.curGame.rounds.IndexOf(this)];
    }

    public RoundStats plrStats(Player plr) {
        return plr.plRoundStats[Game.curGame.rounds.IndexOf(this)];
    }

    public RoundStats TeamStats(Team team)
    {
        return team.tmRoundStats[Game.curGame.rounds.IndexOf(this)];
    }

    #region Maintenance functions
  
    /// <summary>
    /// Picks only when no dealer is set. Random.Range with int bounds excludes the upper bound, so
    /// any index from 0 to Count - 1 can be chosen.
    /// </summary>
    public void AutoSelectDealer()
    {
        LCLog.Debug("AutoSelectDealer()");

        if (dealer == null)
        {
            int dealerRandomPlayer = UnityEngine.Random.Range(0, Game.curGame.players.Count);
            Player randomPlayer = Game.curGame.players[dealerRandomPlayer];
            dealer = randomPlayer;
        }
    }

    /// <summary>
    /// Returns the first of seats 0 to 2, in seat order, whose bid is above zero. Otherwise it
    /// returns seat 3, even if that seat has not bid.
    /// </summary>
    public Player BiddingHostPlayer()
    {
        Player pl = null;
        if (plrStats(0).bidNum > 0)
        {
            pl = Game.curGame.playerAtAbsoluteUIPosition(0);
        }
        else if (plrStats(1).bidNum > 0)
        {
            pl = Game.curGame.playerAtAbsoluteUIPosition(1);
        }
        else if (plrStats(2).bidNum > 0)
        {
            pl = Game.curGame.playerAtAbsoluteUIPosition(2);
        }
        else
        {
            pl = Game.curGame.playerAtAbsoluteUIPosition(3);
        }
        return pl;
    }

    /// <summary>
    /// Trick and card lists are rebuilt only for NewRound and ReDeal; any other clear type leaves
    /// tricks, cards and playedCards null. The distribution lists and trump are reset in every
    /// case.
    /// </summary>
    public void ClearData(GameScreenClearType clearType)
    {
        try
        {
            isTrumpBroken = false;

            // Clear Tricks
            if (tricks != null)
            {
                foreach (Trick t in tricks)
                {
                    t.ClearData();
                }

                tricks.Clear();
                tricks = null;
            }

            if (clearType == GameScreenClearType.NewRound || clearType == GameScreenClearType.ReDeal)
            {
                // 13 is only an initial capacity; the list grows if more tricks are added.
                tricks = new List<Trick>(13);
            }


            // Clear played cards
            playedCards = CleanupCardsArray(playedCards, clearType);

            cards = CleanupCardsArray(cards, clearType);

            if (distCardsForward != null)
            {
                distCardsForward.Clear();
                distCardsForward = null;
            }

            if (distCardsTemp != null)
            {
                distCardsTemp.Clear();
                distCardsTemp = null;
            }

            trump = Suit.Color.None;

        }
        catch (Exception e)
        {
            LCAnalytics.Exception(e, "Round", "ClearData");
        }

    }

    /// <summary>
    /// Clears each card and destroys its GameObject before dropping the list. For NewRound and
    /// ReDeal it returns a new list sized to the game's total card count, otherwise null. If an
    /// exception interrupts the work, the list reference held at that point is returned.
    /// </summary>
    private List<Card> CleanupCardsArray(List<Card> myCards, GameScreenClearType clearType)
    {
        try
        {
            if (myCards != null)
            {
                foreach (Card card in myCards)
                {

                    card.ClearData(clearType);
                    if (card.gameObject != null)
                    {
                        UnityEngine.Object.Destroy(card.gameObject);
                    }
                }

                myCards.Clear();
                myCards = null;
            }

            if (clearType == GameScreenClearType.NewRound || clearType == GameScreenClearType.ReDeal)
            {
                myCards = new List<Card>(Game.curGame.stpTotalCards);
            }
        }
        catch (Exception e)
        {
            LCAnalytics.Exception(e, "Round", "CleanupCardsArray");
        }


        return myCards;
    }
    #endregion

    public bool isBiddingComplete()
    {
        // Only the four absolute UI seats 0 to 3 are checked.
        Player p1 = Game.curGame.playerAtAbsoluteUIPosition(0);
        Player p2 = Game.curGame.playerAtAbsoluteUIPosition(1);
        Player p3 = Game.curGame.playerAtAbsoluteUIPosition(2);
        Player p4 = Game.curGame.playerAtAbsoluteUIPosition(3);

        if (Game.gameType == GamesDatabase.GameType.CALL_BREAK)
        {
            // CALL_BREAK needs a bid of at least 1 from all four; -1 means not yet bid.
            if (p1.bidCurRound.bidNum >= 1 && p2.bidCurRound.bidNum >= 1 && p3.bidCurRound.bidNum >= 1 && p4.bidCurRound.bidNum >= 1)
            {
                return true;
            }
        }
        else if (Game.gameType == GamesDatabase.GameType.SPADES)
        {
            // SPADES accepts a bid of 0, so bidding is complete once every seat has a bid of 0 or
            // more.
            if (p1.bidCurRound.bidNum >= 0 && p2.bidCurRound.bidNum >= 0 && p3.bidCurRound.bidNum >= 0 && p4.bidCurRound.bidNum >= 0)
                return true;
        }
        else if (Game.gameType == GamesDatabase.GameType.TARNEEB || Game.gameType == GamesDatabase.GameType.TWENTY_NINE)
        {
            // Bids 0, 0, 0, 7 give three passes and one bid, so bidding is complete. Bids 0, 0, 7
            // and an unset -1 give only two passes, so it is not. A negative bid counts as neither
            // a pass nor a bid.
            int passCount = 0, bidCount = 0;
            if (p1.bidCurRound.bidNum == 0)
            {
                passCount++;
            }
            else if (p1.bidCurRound.bidNum > 0)
            {
                bidCount++;
            }

            if (p2.bidCurRound.bidNum == 0)
            {
                passCount++;
            }
            else if (p2.bidCurRound.bidNum > 0)
            {
                bidCount++;
            }

            if (p3.bidCurRound.bidNum == 0)
            {
                passCount++;
            }
            else if (p3.bidCurRound.bidNum > 0)
            {
                bidCount++;
            }

            if (p4.bidCurRound.bidNum == 0)
            {
                passCount++;
            }
            else if (p4.bidCurRound.bidNum > 0)
            {
                bidCount++;
            }

            // TARNEEB and TWENTY_NINE end bidding when exactly one player bid and the other three
            // passed.
            if (passCount == 3 && bidCount == 1)
            {
                return true;
            }
        }
        else

            return true;

        return false;
    }

    /// <summary>
    /// Debug dump of the round's and each player's card lists. Failures are only reported.
    /// </summary>
    private void PrintAllData()
    {
        LCLog.Debug("-- PrintAllData --");
        try
        {
            if (cards != null)
            {
                foreach (Card card in cards)
                {
                    LCLog.Debug("Card:" + card.gameObject);
                }
            }

            if (playedCards != null)
            {
                foreach (Card card in playedCards)
                {
                    LCLog.Debug("playedCards:" + card.gameObject);
                }
            }

            foreach (Player player in Game.curGame.players)
            {
                LCLog.Debug("Player " + player.index);
                if (player.cards != null)
                {
                    foreach (Card card in player.cards)
                    {
                        LCLog.Debug("Card:" + card.gameObject);
                    }
                }

                if (player.playedCards != null)
                {
                    foreach (Card card in player.playedCards)
                    {
                        LCLog.Debug("playedCards:" + card.gameObject);
                    }
                }
            }

        }
        catch (Exception e)
        {
            LCAnalytics.Exception(e, "Round", "PrintAllData");
        }
    }
}
