/*
 * Models one seat at the table: its hand, its played, playable and won cards, its per-round stats,
 * its AI strategy and its multiplayer identity. CreatePlayers builds the seats once per session
 * and links each to its team; later calls only clear round data. Seat and screen positions derive
 * from index plus Game.curGame.plPosOffset and the play direction. MoveMadeFinal moves a card from
 * the hand into the round and trick lists and updates the trick's winning card. bidText and
 * UpdateCurrentStrategy read the last entry of plRoundStats as the current round.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Player
{
    public int lastReliableMsgTime = 0;

	public enum Identity { UNKNOWN, PL1, PL2, PL3, PL4};

	/// <summary>
	/// In non-local modes a non-empty value marks a seat held by a person. RestoreBot sets it back
	/// to null.
	/// </summary>
	public string playID = null;
	public string facebookID;
	public double mlpPositionSelectTime;

    public int index;
    public string name = null;
    public int id;
	public Identity identity;

	public bool mlpPosition;
	public bool mlpInfo;

    public float joinTimeKickTracker;

    public Team team;
	public List<Card> cards;

	public List<Card> playedCards;
	public List<Card> playableCards;
    public List<Card> wonPointCards;

	/// <summary>
	/// One entry per round; the last entry is the current round, as read by bidCurRound.
	/// </summary>
	public List<RoundStats> plRoundStats;


    public LCAIPlrData aiData;

    public NovaStrategy.PlayerMove primStrategy = NovaStrategy.PlayerMove.PlayHighestCardValue;
    public NovaStrategy.PlayerMove secStrategy = NovaStrategy.PlayerMove.PlayHighestCardValue;

    /// <summary>
    /// One-based seat position, so realPosition 0 gives "PL1".
    /// </summary>
    public string logName
    {
        get
        {
            return "PL" + (realPosition+1);
        }
    }

    /// <summary>
    /// In local mode only the local player counts as human. Otherwise any seat with a playID does,
    /// including remote seats.
    /// </summary>
    public  bool isHuman()
    {
        if (Game.gameMode == Game.GameMode.LOCAL)
        {
            if (Game.curGame.localPlayer == this)
            {
                return true;
            }
            return false;
        }
        else
        {
            return (!string.IsNullOrEmpty(playID));
        } 
    }
    public bool isBot()
    {
        return (!isHuman());
    }

    /// <summary>
    /// The local player is always joined. Any other seat needs both a playID and mlpInfo.
    /// </summary>
    public bool FullyJoined()
    {
        if (Game.curGame.localPlayer == this)
        {
            return true;
        }
        else
        {
            if (!string.IsNullOrEmpty(playID) && mlpInfo)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the seat to bot control by clearing its identity fields. The default name depends on
    /// the seat's place in curGame.players, and a player missing from that list would get "Player
    /// 0".
    /// </summary>
    public void RestoreBot(bool updateGamePage = false)
    {
        mlpInfo = false;
        mlpPosition = false;
        name = defaultName();
        facebookID = null;
        playID = null;
        joinTimeKickTracker = 0.0f;
        if (updateGamePage)
        {
            GamePage.curInstance.UpdatePlayerNamesDisplay();
        }
    }

    /// <summary>
    /// Takes the seat position and swaps 1 and 3 when play is clockwise. Example: index 0 with
    /// offset 1 gives position 1, shown at 3. Game.playerAbsoluteUIPositionToVirtualIndex reverses
    /// this mapping.
    /// </summary>
    public int uiPosition
    {
        get
        {
            int retVal = positionIndex();
            if (Game.novaSystem.playDirection == NovaEnums.PlayDirn.WITH_CLOCK)
            {
                if (retVal == 1)
                {
                    retVal = 3;
                }
                else if (retVal == 3)
                {
                    retVal = 1;
                }
            }
            return retVal;
        }
    }

    public int realPosition
    {
        get
        {
            int retVal = positionIndex();
            return retVal;
        }
    }

    public string positionChar
    {
        get
        {
            return BrateDorUtils.PlrPosToKeyPrefix(index);
        }
    }

    /// <summary>
    /// Wraps index plus offset into 0..3; for example, index 3 with offset 2 gives 5 % 4 = 1.
    /// Adding 4 once handles sums down to -4.
    /// </summary>
    int positionIndex()
    {
        int retVal = index + Game.curGame.plPosOffset;

        if (retVal < 0)
        {
            retVal = retVal + 4;
        }
        retVal = retVal % 4;
        return retVal;
    }

    /// <summary>
    /// Returns the position unchanged for anticlockwise play. For any other direction it swaps 1
    /// and 3, the same way uiPosition does for clockwise play.
    /// </summary>
    public int positionPlayDrnIndex()
    {
        int retVal = positionIndex();
        if (Game.playDirection == NovaEnums.PlayDirn.ANTI_CLOCKWISE)
        {
            return retVal;
        }
        if (retVal == 1)
        {
            return 3;
        }
        else if (retVal == 3)
        {
            return 1;
        }
        return retVal;
    }



    /// <summary>
    /// Returns null before any round stats exist, otherwise the latest entry.
    /// </summary>
    public RoundStats bidCurRound
    {
        get
        {
            if (plRoundStats == null || plRoundStats.Count == 0)
            {
                return null;
            }
            return plRoundStats[plRoundStats.Count - 1];
        }
    }

    /// <summary>
    /// Bots cannot be kicked and only trigger an optional toast; human seats are handed to the
    /// multiplayer layer.
    /// </summary>
    public void KickOut(bool showError)
    {
        if (!isHuman())
        {
            if (showError)
            {
                AlertToast.Show("Unable to remove this player !");
            }
            return;
        }
        LCMultiMsging.KickPlayer(this);
    }

    /// <summary>
    /// Once bidding is complete, the text is the win count, followed by " / " and the team bid or
    /// the player's bid. A team bid of 0 shows only the win count when zero pass is allowed. While
    /// bidding is still open, the text is "Bid: " plus BidString, or empty if the seat has neither
    /// held nor played cards. Games without bidding show only the win count. Example: 3 hands won
    /// against a team bid of 5 gives "3 / 5".
    /// </summary>
    public string bidText()
    {
        if (Game.novaSystem.bidding.bidDefines != NovaBid.BidDefination.NA)
        {
            RoundStats stats = bidCurRound;

            if (stats == null)
            {
                return string.Empty;
            }
            if (Round.curRound.isBiddingComplete())
            {
                if(RndStatsUtils.TeamBid(Round.curRound, team) == 0
                    && Game.novaSystem.bidding.isZeroPassAvailable)
                {
                    return WinTextPart1();
                }
                else
                if (Game.novaSystem.bidding.bidFor == NovaBid.BidIsFor.TEAM)
                {
                    return WinTextPart1() + " / " + RndStatsUtils.TeamBid(Round.curRound, team);
                }
                else
                {
                    return WinTextPart1() + " / " + BidString();
                }
            }
            else
            {
                if (cards.Count == 0 && playedCards.Count == 0 )
                {
                    return string.Empty;
                }
                return "Bid: " + BidString();
            }
        }
        else
        {
            return WinTextPart1();
        }
    }

    /// <summary>
    /// Shows hands won or scrap points, for the player or for the team depending on the display
    /// setting. Any other objective gives "UNK".
    /// </summary>
    string WinTextPart1()
    {
        if(Game.novaSystem.primObjective == NovaEnums.PrimaryObjective.HANDS)
        {
            if (Game.novaSystem.scorePlayerGamePage == NovaEnums.GameOnScoreDisPlay.PLAYER)
            {
                return Round.curRound.plrStats(this).handsNum + "";
            }
            else
            {
                return RndStatsUtils.TeamHands(Round.curRound, team) + "";
            }
        }
        else if (Game.novaSystem.primObjective == NovaEnums.PrimaryObjective.POINTS)
        {
            if (Game.novaSystem.scorePlayerGamePage == NovaEnums.GameOnScoreDisPlay.PLAYER)
            {
                return Round.curRound.plrStats(this).scrapPoints + "";
            }
            else
            {
                return RndStatsUtils.TeamScrapPointsString(Round.curRound, team);
            }
        }
        return "UNK";
    }

    /// <summary>
    /// Requires a current stats entry; bidText checks for that before calling. A negative bid shows
    /// "?", a blind bid shows "00", and anything else shows the number.
    /// </summary>
    string BidString()
    {
        RoundStats stats = bidCurRound;
        string bidString = string.Empty;
        if (stats.bidNum < 0)
        {
            bidString = "?";
        }
        else if (stats.isBidBlind)
        {
            bidString = "00";
        }
        else
        {
            bidString = stats.bidNum + "";
        }
        return bidString;
    }

    /// <summary>
    /// Counts only tricks this player won in the current round, not the partner's.
    /// </summary>
    public int WonHandsJustMe()
    {

		return Round.curRound.tricks.FindAll (x => x.wonPlayer == this).Count;
    }

    public void ChangeCardsColorToDeactivate()
    {
        foreach (Card card in cards)
        {
            card.ReduceCardTransparency();
        }
    }

    /// <summary>
    /// Dims every card not in playableCards and restores the others.
    /// </summary>
    public void ChangeNonUsableCardVisibilityToDeactivate()
    {
        foreach (Card card in cards)
        {
            if (IsValidHumanMove(card))
            {
                card.RestoreCardTransparency();
            }
            else
            {
                card.ReduceCardTransparency();
            }
        }
    }

    /// <summary>
    /// If players already exist, it only clears their round data. The new player is added to the
    /// list before UpdateNameToDefault because defaultName uses its position in that list. Identity
    /// i+1 maps seat 0 to PL1. The final ClearData call creates the empty card lists, since they
    /// start out null.
    /// </summary>
    public static void CreatePlayers()
    {
        LCLog.Debug("CreatePlayers()");
        if (Game.curGame.players.Count > 0)
        {
            LCLog.Debug("CreatePlayers(): Game already has players. Just clean the data");
            foreach (Player player in Game.curGame.players)
            {
                player.ClearData(GameScreenClearType.NewRound);
            }
            return;
        }
        LCLog.Debug("CreatePlayers(): Creating players for first time");
		for( int i = 0 ; i < GamesDatabase.PlayersCount ; i++ ){
            LCLog.Debug("Creating Player: " + i);
            Team plrTeam = Team.teamForPlayerIndex(i);

			Player plr = new Player();
            Game.curGame.players.Add(plr);
            plr.identity = (Player.Identity)(i + 1);
            plr.index = i;
            plr.UpdateNameToDefault();
            plr.team = plrTeam;
            plrTeam.players.Add(plr);
			plr.plRoundStats = new List<RoundStats> ();

            plr.ClearData(GameScreenClearType.NewRound);
		}
	}

    public string defaultName()
    {
        return "Player " + (Game.curGame.players.IndexOf(this) + 1);
    }

    /// <summary>
    /// In a partner game the partner sits two steps back around the table; otherwise this returns
    /// null.
    /// </summary>
    public Player PartnerPlayer()
    {
        if (!GamesDatabase.isPartnerGame())
        {
            return null;
        }
        return PrevPlayer().PrevPlayer();
    }

    /// <summary>
    /// Returns everyone except this player and the partner. With no partner, PartnerPlayer is null,
    /// so every other player is returned.
    /// </summary>
    public List<Player> OpponentPlayers()
    {
        return Game.curGame.players.FindAll(x => x != PartnerPlayer() && x != this);
    }

    public void UpdateNameToDefault()
    {
        name = defaultName();
    }

	/// <summary>
	/// A move is valid only if the card is in playableCards; a null list allows nothing.
	/// </summary>
	public  bool IsValidHumanMove(Card card)
    {
        if (playableCards == null || (!playableCards.Contains(card)))
        {
            return false;
        }
        return true;
    }

	/// <summary>
	/// The first card played leads and wins so far. A card of the winning card's suit with a higher
	/// gameVal takes over, and so does a trump played on a non-trump winner. Example with spades as
	/// trump: hearts 10 leads, a higher heart takes over, then spades 2 wins, then spades 5 beats
	/// it through the suit comparison. An off-suit card that is not trump never wins.
	/// </summary>
	public  void MoveMadeFinal(Card card)
	{
		LCLog.Debug ("MoveMadeFinal: " + playedCards.Count);
		Round.curRound.playedCards.Add (card);
		Round.curRound.cards.Remove (card);
		playedCards.Add (card);
		cards.Remove (card);
		Trick.curTrick.playedCards.Add (card);

		if (Trick.curTrick.playedCards.Count == 1) {
			Trick.curTrick.wonCard = card;
		} else if (card.suit == Trick.curTrick.wonCard.suit) {
			if (card.gameVal > Trick.curTrick.wonCard.gameVal) {
				Trick.curTrick.wonCard = card;
			}
		} else if (card.suit == Round.curRound.trump) {
			Trick.curTrick.wonCard = card;
		}

		LogCompMove (card.suit + "-" + card.gameVal);
	}

	public Card GetComputerMove()
    { 
       Card card = LCAIMove.AIRecommendedMove(this);
        return card;
	}

    public static void BuildPlayersStrategy()
    {
        foreach (Player player in Game.curGame.players)
        {
            player.UpdateCurrentStrategy();
        }
    }

    /// <summary>
    /// Changes only primStrategy. With KillOpponent and a kill condition other than RoundBid, the
    /// existing strategy is left alone. In the zero-bid branches bidCurRound must exist. A zero
    /// bidder switches to playing high once it has taken scrap points or hands.
    /// </summary>
    public void UpdateCurrentStrategy()
    {
        if (Game.novaSystem.primObjective == NovaEnums.PrimaryObjective.POINTS)
        {
            if (Game.novaSystem.bidding.bidDefines == NovaBid.BidDefination.NA)
            {
                if (Game.novaSystem.basicObjective.objs.Contains(NovaEnums.RoundObjectives.KillOpponent))
                {
                    if (Game.novaSystem.kotObjective.kotIs == NovaKotObjective.KotCondition.RoundBid)
                    {
                        bool isKotKillerTrick = true;

                        if (isKotKillerTrick)
                        {
                            primStrategy = NovaStrategy.PlayerMove.PlayHighestPoint;
                        }
                        else
                        {
                            primStrategy = NovaStrategy.PlayerMove.PlayLowestPoint;
                        }
                    }
                }
                else
                {
                    primStrategy = NovaStrategy.PlayerMove.PlayLowestPoint;
                }
            }
            else if (Game.novaSystem.bidding.bidDefines == NovaBid.BidDefination.HANDS)
            {
                if (Game.novaSystem.bidding.isZeroBidSuckerGame && bidCurRound.bidNum == 0)
                {
                    if (bidCurRound.scrapPoints > 0)
                    {
                        primStrategy = NovaStrategy.PlayerMove.PlayHighestPoint;
                    }
                    else
                    {
                        primStrategy = NovaStrategy.PlayerMove.PlayLowestPoint;
                    }
                }
                else
                {
                    primStrategy = NovaStrategy.PlayerMove.PlayHighestPoint;
                }
            }
            else
            {
                primStrategy = NovaStrategy.PlayerMove.PlayHighestPoint;
            }
        }
        else if (Game.novaSystem.primObjective == NovaEnums.PrimaryObjective.HANDS)
        {
            if (Game.novaSystem.bidding.bidDefines == NovaBid.BidDefination.HANDS
                && Game.novaSystem.bidding.isZeroBidSuckerGame && bidCurRound.bidNum == 0)
            {
                if (bidCurRound.handsNum > 0)
                {
                    primStrategy = NovaStrategy.PlayerMove.PlayHighestCardValue;
                }
                else
                {
                    primStrategy = NovaStrategy.PlayerMove.PlayLowestCardValue;
                }
            }
            else
            {
                primStrategy = NovaStrategy.PlayerMove.PlayHighestCardValue;
            }
        }
    }

	public Player PrevPlayer()
	{
		return PlayerUtils.PrevPlayer (this);
	}

	public Player NextPlayer()
	{
		return PlayerUtils.NextPlayer (this);
	}

	void LogCompMove( string msg )
	{
		int localIndex = index + 1;
		LCLog.Debug( "Trick " + Round.curRound.tricks.Count + ": Player " + localIndex + ":" + msg );
	}

	public void ShowMyCards()
	{
		foreach (Card card in cards ) {
			card.ChangeCardVisibility (Card.Visibility.FRONT);
		}
	}

    /// <summary>
    /// Card lists are emptied in place, so other holders of the same lists see them empty. aiData
    /// is replaced on every clear. Full also resets stats and identity, and ReDeal swaps the
    /// current round's stats for a fresh entry.
    /// </summary>
    public  void ClearData(GameScreenClearType clearType)
    {
        cards = CleanupCardsArray(cards, clearType);
        playedCards = CleanupCardsArray(playedCards, clearType);
        playableCards = CleanupCardsArray(playableCards, clearType);
        wonPointCards = CleanupCardsArray(wonPointCards, clearType);

        aiData = new LCAIPlrData();
        if (clearType == GameScreenClearType.Full)
        {
            plRoundStats.Clear();
            plRoundStats = new List<RoundStats>();
            RestoreBot(false);
            mlpInfo = false;
            mlpPosition = false;
        }
        if (clearType == GameScreenClearType.ReDeal)
        {
            plRoundStats.Remove(bidCurRound);
            plRoundStats.Add(new RoundStats());
            LCLog.Debug("New RoundStats created");
        }
    }

    /// <summary>
    /// Clears an existing list in place, or creates one when it is null.
    /// </summary>
    List<Card> CleanupCardsArray(List<Card> myCards, GameScreenClearType clearType)
    {
        if (myCards != null)
        {
            myCards.Clear();
        }
        else
        {
            myCards = new List<Card>();
        }
        return myCards;
    }

}
