/*
 * Holds one card-game session. Static fields carry settings shared by the whole app: the game
 * mode, the play mode and the rules object in novaSystem. The current session lives in curGame,
 * with its players, teams, rounds and queues of incoming multiplayer messages. NewGame fully
 * clears any previous session before installing a new one, and ClearData resets state according to
 * its clear type. Queued deck messages are taken in rising deckIndex order through
 * deckUniversalIndex, and seat arithmetic maps player indexes to screen positions using
 * plPosOffset and play direction. Several instance methods read curGame rather than this, so they
 * act on the current session whichever instance they are called on.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Facebook.Unity;
using BrateDor.Multiplayer;

public class Game
{
    /// <summary>
    /// Rules object built by SetupNovaSystem. It must be set before playDirection, stpTotalCards,
    /// cardsPerPlayer or IsGameOver are read, because each of them dereferences it.
    /// </summary>
    public static NovaGame novaSystem;
    public static Game.PlayMode playMode = Game.PlayMode.NONE;


    public static bool gameIsInProgress;
    /// <summary>
    /// Sum of pointsVal over the current round's cards, recomputed by EvaluateTotalPointsInCards.
    /// </summary>
    public int totalPointsInCards = 0;
    public MLPDeck curMLPDeck;
    /// <summary>
    /// Deck message last taken by NextDeckObj; a full clear resets it to null.
    /// </summary>
    public MLPDeck curDeckObj;
    public static Game curGame;
    public CardsPlayMode _gamUIMod;
    /// <summary>
    /// Seat rotation added to a player index to give its table position. Player.positionIndex and
    /// playerAbsoluteUIPositionToVirtualIndex both wrap the result into 0..3.
    /// </summary>
    public int plPosOffset;

    public static Game.GameMode gameMode = Game.GameMode.LOCAL; // 0 = local,  1 = Game Play,  2 = FirePlay

    /// <summary>
    /// Values are explicit and grouped by phase, with gaps between the groups.
    /// </summary>
    public enum State
	{
		None = 0,
		// Pre-game
        WelcomePopUp = 1,
        NewGame = 2,
		ExecGeneric = 3,

        // Post-round
        InterRoundSummary = 6,
        RoundSummary = 7,

        //Mlp
        MultiplayerWaitForGameStateToLoad = 11,
        MultiplayerWaitingForGameToStart = 12,
        MultiplayerFailedToStart = 14,
        MultiplayerFailedToConnectRoom = 15,
        AcceptInvitePopup = 24,

        // Internal
		NewRound = 31,
		NewRoundPostAnim = 32,
		InterDeck = 36,
        SelectRuler = 41,
        WaitingRulerSelected = 42,
        InterTrump = 51,
        LocalSelectTrump = 53,
        TrumpSelectedAnim = 54,
        
        
        Distribute = 56,

        Realign = 57,
        RealignPlayerPostMove = 58,
        NewTrick = 61,
        TrickFinishedAnimation = 62,
        NewMove = 71,
        InterMove = 72,
        MakeLocalMove = 74,
        MakeAIMove = 75,
        WaitingLocalMove = 76,
        MakingMoveAnimation = 77,
        ReversingMoveAnimation = 78,
        FlashCardAnimation = 79,
        NewPass = 81,
        InterPass = 82,
        MakeLocalPass = 84,
        MakeAIPass = 85,
        MakingPassAnimation = 86,
        NewBid = 91,
        InterBid = 92,
        MakeLocalBid = 94,
        MakeAIBid = 95,
        MakingBidAnimation = 96,
		ExitNow = 99
	};


    public enum GameMode { LOCAL = 0,  GoglPlay = 1, FirePlay = 2 , AplePlay = 3};
    public enum PlayMode { NONE = 0, LOCAL = 1, REAL_TIME = 2 , TURN_BASED = 3 };

    /// <summary>
    /// Returns a short string for each mode; any value outside the enum yields "Unkn".
    /// </summary>
    public static string GameModeStr(Game.GameMode mode)
    {
        switch(mode)
        {
            case GameMode.LOCAL:
                return "local";
            case GameMode.GoglPlay:
                return "gplay";
            case GameMode.FirePlay:
                return "fire";
            case GameMode.AplePlay:
                return "aple";
            default:
                return "Unkn";
        }
    }


    public Player hostPlayer = null; // Valid in MLP only
    public Player localPlayer = null;

    public Player biddingPlayer = null;
    public Player cardPassingPlayer = null;


    /// <summary>
    /// Builds the rules object for the game type currently configured in LCardsSetup.
    /// </summary>
    public static void SetupNovaSystem()
    {
        novaSystem = NovaGame.NewGame(Game.gameType);
    }

    public static GamesDatabase.GameType gameType
    {
        get
        {
            return LCardsSetup.gameTypePlay;
        }
    }
    /// <summary>
    /// These capacities are only initial sizes; the lists can grow past them.
    /// </summary>
    public List<Round> rounds = new List<Round>(7);
	public List<Player> players = new List<Player>(4);
    public List<Team> teams = new List<Team>(2);
    public static NovaEnums.PlayDirn playDirection
    {
        get
        {
            return novaSystem.playDirection;
        }
    }

    /// <summary>
    /// -1 means not yet computed; cardsPerPlayer fills it on first read.
    /// </summary>
    private int _crdsPerPlr = -1;
    /// <summary>
    /// Backing field for deckUniversalIndex. -1 means no deck message has been taken yet, so a
    /// deckIndex of 0 still counts as new.
    /// </summary>
    public int _dkUnivIndx = -1;

    /// <summary>
    /// Recomputed on every read as the sum of the current variant's four suit lists.
    /// </summary>
    public int stpTotalCards {
        get
        {
            return 
            novaSystem.curVariant.deckCards[Suit.Color.Spades].Count +
            novaSystem.curVariant.deckCards[Suit.Color.Diamonds].Count +
            novaSystem.curVariant.deckCards[Suit.Color.Hearts].Count +
            novaSystem.curVariant.deckCards[Suit.Color.Clubs].Count;

        }
    }
    /// <summary>
    /// Counts the players in curGame whose playID is set, not the players of this instance.
    /// </summary>
    public int remotePlayersCount()
    {
        return curGame.players.FindAll(x => x.playID != null).Count;
    }
    /// <summary>
    /// Cached after the first read, so a later change of variant is not reflected until the setter
    /// stores a new value or -1. Integer division drops any remainder: 52 cards for 4 players gives
    /// 13, and 32 cards for 3 players gives 10.
    /// </summary>
    public int cardsPerPlayer {
		get 
        {
            if (_crdsPerPlr != -1)
            {
                return _crdsPerPlr;
            }
            else
            {
                _crdsPerPlr = stpTotalCards / novaSystem.curVariant.noPlayers;
                return _crdsPerPlr;
            }
		}
        set
        {
            _crdsPerPlr = value;
        }
	}
    public Dictionary<string, string> mapIDToName = new Dictionary<string, string>();

    /// <summary>
    /// Multiplayer messages wait here until the game flow consumes them. Each one carries its round
    /// so that the Clean methods can drop stale entries.
    /// </summary>
    public List<MLPTrump> queueTrumpSelection = new List<MLPTrump>();
    public List<MLPCard> queueCards = new List<MLPCard>();
    public List<ChatMsg> chatMsgs = new List<ChatMsg>();
    public List<MLPDeck> queueDeck = new List<MLPDeck>();
    public List<MLPBid> queueBids = new List<MLPBid>();

    public bool isExecQueuedMsg;
    public List<RndSumFeedModel> queueRoundSummary = new List<RndSumFeedModel>(0);

    public int deckUniversalIndex { get
        {
            return _dkUnivIndx;
        }
        set
        {
            // Logs every change, old value first and then new value.
            LCLog.Debug("deckUniversalIndex Change > " + _dkUnivIndx + ">>" + value);
            _dkUnivIndx = value;
        }
    }
    /// <summary>
    /// Works only in non-local modes. It picks the queued deck for the current round (a message's
    /// round equals rounds.Count) with the highest deckIndex above the last one taken. It stores
    /// that deck in curDeckObj and advances deckUniversalIndex to it. Lower unread decks are
    /// skipped for good: with the index at 2 and decks 3, 4 and 5 queued, deck 5 is taken and decks
    /// 3 and 4 no longer qualify. Returns null in local mode or when nothing qualifies.
    /// </summary>
    public MLPDeck NextDeckObj()
    {
        MLPDeck association = null;
        if (Game.gameMode != GameMode.LOCAL)
        {
            List<MLPDeck> result = curGame.queueDeck.FindAll(x => x.round == curGame.rounds.Count && x.deckIndex > curGame.deckUniversalIndex);
            if (result.Count > 0)
            {
                result.Sort((x, y) => y.deckIndex.CompareTo(x.deckIndex));
                association = result[0];
                curDeckObj = association;
                deckUniversalIndex = association.deckIndex;
            }
        }
        return association;
    }
    
    
    /// <summary>
    /// Uses the same filter as NextDeckObj but consumes nothing. Keep both conditions in step, so
    /// that true here means NextDeckObj will return a deck.
    /// </summary>
    public bool HaveNextDeck()
    {
        MLPDeck association = null;
        if (Game.gameMode != GameMode.LOCAL)
        {
            association = curGame.queueDeck.Find(x => x.round == curGame.rounds.Count && x.deckIndex > curGame.deckUniversalIndex);
            if (association != null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Counts only cards still in the round's list. MoveMadeFinal removes played cards from that
    /// list, so the total shrinks as the round goes on.
    /// </summary>
    public void EvaluateTotalPointsInCards()
    {
        totalPointsInCards = 0;
        foreach (Card card in Round.curRound.cards)
        {
            totalPointsInCards += card.pointsVal;
        }
    }



    public CardsPlayMode gameUIMode { get
        {
            return _gamUIMod;
        }
        set
        {
            _gamUIMod = value;
            LCLog.Debug("IsQuickSetupMode: " + value.ToString());
        }
    }



    /// <summary>
    /// With no session it falls back to the partner setting. Otherwise teams exist when the player
    /// and team counts differ: 4 players in 2 teams gives true, and 4 players in 4 teams gives
    /// false.
    /// </summary>
    public static bool IsTeamSetup()
    {
        if(curGame == null)
        {
            return GamesDatabase.isPartnerGame();
        }
        return curGame.players.Count != curGame.teams.Count;
    }


    public static string gameStrMode
    {
        get
        {
            return GameModeStr(Game.gameMode);
        }
    }


    /// <summary>
    /// Any non-local mode counts as "MPG".
    /// </summary>
    public static string category()
    {
        if (Game.gameMode != Game.GameMode.LOCAL )
        {
            return "MPG";
        }
        return "SPG";
    }

    /// <summary>
    /// Keeps cards from the current round (round equal to rounds.Count) and any later round, and
    /// drops earlier rounds.
    /// </summary>
    public void CleanOldRoundCards()
    {
        queueCards.RemoveAll(x => x.round < curGame.rounds.Count );
    }

    public void CleanOldRoundBids()
    {
        queueBids.RemoveAll(x => x.round < curGame.rounds.Count);
    }

    /// <summary>
    /// Unlike cards and bids, trumps and round summaries from the current round are dropped as
    /// well.
    /// </summary>
    public void CleanOldTrumps()
    {
        queueTrumpSelection.RemoveAll(x => x.round <= curGame.rounds.Count );
    }

    /// <summary>
    /// Drops every deck that NextDeckObj has already taken or skipped past.
    /// </summary>
    public void CleanOldDecks()
    {
        queueDeck.RemoveAll(x => x.deckIndex <= curGame.deckUniversalIndex);
    }

    public void CleanOldRoundSummary()
    {
        queueRoundSummary.RemoveAll(x => x.round <= curGame.rounds.Count);
    }

    /// <summary>
    /// Fully clearing the previous session also sets curGame to null, and then the new instance
    /// replaces it. The new instance starts with empty lists and deckUniversalIndex at -1.
    /// </summary>
    public static Game NewGame()
    {
        LCLog.Debug("NewGame()");
        if (curGame != null)
        {
            LCLog.Debug("NewGame() Previous game found. Clear it");
            curGame.ClearData(GameScreenClearType.Full);
        }
        Game gm = new Game();
        curGame = gm;
        return gm;
    }

    /// <summary>
    /// Every clear type resets players, teams and rounds through their own ClearData methods. Only
    /// Full also empties the queues, drops the lists themselves and detaches curGame. Any exception
    /// is logged to analytics and swallowed, so a failure partway through leaves the rest
    /// uncleared.
    /// </summary>
    public void ClearData(GameScreenClearType clearType)
    {
        try
        {
            if (clearType == GameScreenClearType.Full)
            {
                queueTrumpSelection.Clear();
                queueCards.Clear();
                chatMsgs.Clear();
                queueDeck.Clear();
                queueBids.Clear();
                isExecQueuedMsg = false;
                // Goes through the logging setter; -1 lets the next session accept deckIndex 0.
                deckUniversalIndex = -1;
                curDeckObj = null;
                gameIsInProgress = false;
            }

            if (players != null)
            {
                // Players are cleared before the list is dropped further down. A full clear
                // restores each player to a bot with a default name, and the display update then
                // shows those names.
                foreach (Player player in players)
                {
                    player.ClearData(clearType);
                }
                if (clearType == GameScreenClearType.Full)
                {
                    GamePage.curInstance.UpdatePlayerNamesDisplay();
                }
            }
            if (teams != null)
            {
                foreach (Team team in teams)
                {
                    team.ClearData(clearType);
                }
            }

            if (clearType == GameScreenClearType.Full)
            {
                players.Clear();
                players = null;
            }

            if (rounds != null)
            {
                foreach (Round round in rounds)
                {
                    round.ClearData(clearType);
                }
            }
            if (clearType == GameScreenClearType.Full)
            {
                rounds.Clear();
                rounds = null;
            }

            if (clearType == GameScreenClearType.Full)
            {
                // Detaches the static current session; anything reading Game.curGame afterwards
                // sees null until NewGame runs.
                curGame = null;
            }
            if (clearType == GameScreenClearType.Full)
            {
                mapIDToName = new Dictionary<string, string>();
            }
        }
        catch (Exception e)
        {
            LCAnalytics.Exception(e, "Game", "ClearData");
        }
    }

    public Player playerAtAbsoluteUIPosition(int uiPosition)
    {
        return players[playerAbsoluteUIPositionToVirtualIndex(uiPosition)];
    }

    /// <summary>
    /// Inverse of Player.uiPosition. It swaps positions 1 and 3 when play is clockwise, then
    /// removes the seat offset and wraps into 0..3. Example: clockwise with plPosOffset 1,
    /// uiPosition 3 becomes 1, and 1 minus 1 gives index 0. Checking back, player 0 has position
    /// 0+1=1, which is shown at 3. Adding 4 only once covers differences down to -4, and the
    /// arithmetic assumes four seats.
    /// </summary>
    public int playerAbsoluteUIPositionToVirtualIndex(int uiPosition)
    {
        if(novaSystem.playDirection == NovaEnums.PlayDirn.WITH_CLOCK)
        {
            if(uiPosition == 3)
            {
                uiPosition = 1;
            }
            else  if (uiPosition == 1)
            {
                uiPosition = 3;
            }
        }
        int retVal = uiPosition - plPosOffset;
        if(retVal < 0)
        {
            retVal = retVal + 4;
        }
        retVal = retVal % 4;
        return retVal;
    }


    /// <summary>
    /// Returns null for a null or empty ID. Otherwise it returns the first player in curGame with
    /// that playID, or null if none matches.
    /// </summary>
    public static Player playerObjWithID(string plrID)
    {
        if (string.IsNullOrEmpty(plrID))
        {
            return null;
        }
        foreach (Player player in curGame.players)
        {
            if (player.playID == plrID)
            {
                return player;
            }
        }
        return null;
    }

    /// <summary>
    /// A positive points target takes precedence: the game ends when any team's all-rounds total
    /// reaches it. For example, a target of 100 with totals 95 and 102 ends the game, and the
    /// rounds target is not checked. Otherwise a positive rounds target ends the game once that
    /// many rounds exist. An exception yields false.
    /// </summary>
    public bool IsGameOver()
    {
        try
        {
            if (novaSystem.curVariant.curGameObjPoints > 0)
            {
                foreach (Team team in teams)
                {
                    if (RndStatsUtils.AllRoundsTotalPointsWonFloat(team) >= novaSystem.curVariant.curGameObjPoints)
                    {
                        LCLog.Debug("IsGameOver(): TRUE: Points criterion met");
                        return true;
                    }
                }
                return false;
            }
            if (novaSystem.curVariant.curGameObjRounds > 0)
            {
                if (rounds.Count >= novaSystem.curVariant.curGameObjRounds)
                {
                    LCLog.Debug("IsGameOver(): TRUE: Rounds criterion met");
                    return true;
                }
                return false;
            }
        }
        catch (Exception e)
        {
            LCAnalytics.Exception(e, "IsGameOver", null);
            return false;
        }
        LCLog.Debug("-- ERROR-- IsGameOver(): No target rounds or points");
        return true;
    }
};
