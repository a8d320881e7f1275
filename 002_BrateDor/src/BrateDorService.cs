/*
 * Runs a persistent Unity component that works through static queues of Firebase Realtime Database
 * writes and deletes on each frame, and a static helper that turns local game events into
 * multiplayer messages and buffers incoming ones. Update walks queuedMsgs. Within a queue,
 * messages go in order with at most one in flight: a READY message is sent, and its async
 * continuation later sets it to SUCCESS or FAILED, which a later frame reads. A queue leaves the
 * list when its walk ends on a success, or on a failure that may not be retried; a message STARTED
 * for more than 30 seconds of summed frame time is marked FAILED. LCMultiMsging's send methods
 * reach the network only in FirePlay mode, and most of its Recieved methods append to Game.curGame
 * queues instead of acting at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LCFireService : MonoBehaviour
{

    /// <summary>
    /// Shared static list of pending queues. Update visits it in index order every frame, and
    /// RemoveQueue takes queues out of it.
    /// </summary>
    public static List<LCFireQueue> queuedMsgs = new List<LCFireQueue>();
    /// <summary>
    /// RemoveQueue takes a queue out of this list as well as out of queuedMsgs.
    /// </summary>
    public static List<LCFireQueue> processedMsgs = new List<LCFireQueue>();

    /// <summary>
    /// The most recently started instance, which Start uses to detect a second copy of the service.
    /// </summary>
    private static LCFireService curInstance;
    private const string category = "FireServ";
    /// <summary>
    /// Seconds of summed Time.deltaTime a STARTED message may wait before it is marked FAILED; it
    /// is also the bound below which a failed message is retried.
    /// </summary>
    private const float threshSecs = 30f;

    void Start()
    {
        // If an older instance exists and its object is active, that object is destroyed so only
        // one active copy keeps draining the shared static queues. If the older one is inactive,
        // only an analytics event is sent. In both cases this instance becomes current.
        if (curInstance != null)
        {
            if (curInstance.gameObject && curInstance.gameObject.activeSelf)
            {
                LCAnalytics.Event(category, "DupInst1");
                Destroy(curInstance.gameObject);
            }
            else
            {
                LCAnalytics.Event(category, "DupInst2");
            }
        }
        curInstance = this;
    }

    void Awake()
    {
        // Keeps the service alive across scene loads, so queued writes keep moving while scenes
        // change.
        DontDestroyOnLoad(transform.gameObject);
    }

    private void Update()
    {
        if (queuedMsgs.Count > 0)
        {
            for (int i = 0; i < queuedMsgs.Count; i++)
            {
                LCFireQueue fireQueue = queuedMsgs[i];
                // An empty queue is removed and the method returns at once, so the remaining
                // queues wait one frame. For example, with [A (empty), B], A is removed on this
                // frame and B is processed on the next.
                if (fireQueue.msgs.Count == 0)
                {
                    LogFireService("Remove Queue as thr are no msgs in this queue for processing");
                    RemoveQueue(fireQueue);
                    return;
                }
                // Queues marked SUCCESS or FAILED are not processed again. If ProcessQueue removes
                // the current queue, the next one shifts into index i and is reached on the
                // following frame.
                if (fireQueue.status == LCFireMsgQueueStatus.READY || fireQueue.status == LCFireMsgQueueStatus.STARTED)
                {
                    ProcessQueue(fireQueue);
                }
            }
        }
    }

    /// <summary>
    /// Walks the messages in order and stops at the first READY one, which it sends, or the first
    /// STARTED one, which it times. SUCCESS messages are passed over, and a FAILED one ends the
    /// walk unless forceProcessAllMsgs is set. queuStatus ends as the status of the last message
    /// visited, and that status decides whether the queue is removed, retried or kept.
    /// </summary>
    private void ProcessQueue(LCFireQueue queue)
    {
        string action = "ProcsQue";
        try
        {
            // Overwritten by each visited message's status, so the starting value survives only
            // for a queue with no messages, which Update removes before calling here.
            LCFireMsgQueueStatus queuStatus = queue.status;
            // Tracks the last message visited; the retry and access-denied checks below use it.
            LCFireMsg errMess = null;
            List<LCFireMsg> rmvableMsgs = new List<LCFireMsg>();
            foreach (LCFireMsg msg in queue.msgs)
            {
                errMess = msg;
                queuStatus = msg.status;
                if (msg.status == LCFireMsgQueueStatus.READY)
                {
                    // Resetting the timer on every send gives each message its own 30-second
                    // window. At about 60 frames a second, a reply that never comes trips the
                    // timeout after roughly 1800 frames.
                    queue.timeSpent = 0;
                    ProcessMsg(queue, msg);
                    // Only one message per queue is in flight; later messages wait until this one
                    // leaves READY and STARTED.
                    break;
                }
                if (msg.status == LCFireMsgQueueStatus.STARTED)
                {
                    queue.timeSpent += Time.deltaTime;
                    if (queue.timeSpent > threshSecs)
                    {
                        // queuStatus was already set to STARTED for this frame, so the failure is
                        // handled on the next visit. Clearing isReliable means a timed-out message
                        // is never retried.
                        msg.status = LCFireMsgQueueStatus.FAILED;
                        queue.isReliable = false;
                    }

                    break;
                }
                else if (msg.status == LCFireMsgQueueStatus.SUCCESS)
                {
                    //Single msg success doesn't explicity mean that q is done
                    //  it can have more msgs to execute
                }
                else
                {
                    if (msg.status == LCFireMsgQueueStatus.FAILED)
                    {
                        Dictionary<string,object> param = new Dictionary<string,object>();
                        param.Add ("Msg", string.IsNullOrEmpty(msg.msgName) ? "Unknown" : msg.msgName);
                        param.Add ("Queue", string.IsNullOrEmpty(queue.queueName) ? "Unknown" : queue.queueName);
                        
                        LCAnalytics.Event(category, action, "FailedMsg", param);
                        // Without forceProcessAllMsgs, a failure ends the walk, so later messages
                        // are not sent and the queue outcome becomes FAILED. With it, the failed
                        // message is collected for removal and the walk moves on.
                        if (!queue.forceProcessAllMsgs)
                        {
                            break;
                        }
                        else
                        {
                            rmvableMsgs.Add(msg);
                        }
                    }
                }
            }
            // Removal waits until after the foreach, because changing a List while it is being
            // enumerated throws InvalidOperationException.
            for (int r = rmvableMsgs.Count - 1; r >= 0; r--)
            {
                queue.msgs.Remove(rmvableMsgs[r]);
            }

            // Skips the log while a send is in flight, since that case recurs on every frame until
            // the reply arrives.
            if (queuStatus != LCFireMsgQueueStatus.STARTED)
            {
                LogFireService("FireQueue Processed(): " + queue.queueName + " :" + queue.msgs.Count);
            }

            // SUCCESS here means the walk reached the last message and found it succeeded, so
            // nothing is left to send.
            if (queuStatus == LCFireMsgQueueStatus.SUCCESS)
            {
                queue.status = queuStatus;
                RemoveQueue(queue);
            }
            else if (queuStatus == LCFireMsgQueueStatus.FAILED && !errMess.isAccessDenied())
            {
                //retry the same
                if (queue.isReliable && queue.timeSpent < threshSecs)
                {
                    // A retry needs isReliable and a timer under threshSecs; after a timeout
                    // neither holds. Failures reported as access denied skip this block and end in
                    // the final else branch.
                    LogFireService("FireQueue Retry(): " + queue.queueName + " > " + errMess.msgName);
                    // The message goes back to READY, so the next visit sends it again. The queue
                    // stays STARTED and keeps being visited.
                    errMess.status = LCFireMsgQueueStatus.READY;
                    queue.status = LCFireMsgQueueStatus.STARTED;
                }
                else
                {
                    // The failure may not be retried, so the queue is dropped and any messages
                    // after the failed one are never sent.
                    queue.status = queuStatus;
                    RemoveQueue(queue);
                }
            }
            else
            {
                // Reached for READY, STARTED and access-denied FAILED outcomes. The queue keeps
                // that status, so an access-denied queue stays in queuedMsgs but Update no longer
                // processes it.
                queue.status = queuStatus;
            }
        }
        catch (Exception e)
        {
            // The exception is logged and the queue keeps its previous state, so it is visited
            // again on the next frame.
            LCLog.Exception(e);
        }
    }

    /// <summary>
    /// Deletes the data at childPath when pushData is null and otherwise merges pushData into it.
    /// In both cases the continuation records SUCCESS or FAILED on msg, and ProcessQueue acts on
    /// that on a later frame. An empty string from taskErrorMsg counts as success.
    /// </summary>
    private void ProcessMsg(LCFireQueue queue, LCFireMsg msg)
    {
        string action = "ProcMsg";
        string prefix = "ProcessMsg(): ";
        try
        {
            // Set before the async call is issued, so a task that finishes at once is not
            // overwritten by it.
            msg.status = LCFireMsgQueueStatus.STARTED;
            if (msg.pushData == null)
            {
                LogFireService(LogPrefix(prefix, queue, msg) + " : ClearData Start");
                // An empty childPath resolves to the root reference, but the length check below
                // keeps the delete from being issued against it.
                DatabaseReference reference = !string.IsNullOrEmpty(msg.childPath) ? FirebaseDatabase.DefaultInstance.GetReference(msg.childPath) : FirebaseDatabase.DefaultInstance.RootReference;
                // Paths shorter than 6 characters, including empty ones that would point to the
                // root, are never deleted. Such a message is still set to STARTED above and has no
                // continuation, so it can only end through the 30 second timeout.
                if (!string.IsNullOrEmpty(msg.childPath) && msg.childPath.Length >= 6)
                {
                    reference
                        .RemoveValueAsync()
                        .ContinueWith(task =>
                        {
                            try
                            {
                                string errStr = BrateDorUtils.taskErrorMsg(task);
                                if (string.IsNullOrEmpty(errStr))
                                {
                                    msg.status = LCFireMsgQueueStatus.SUCCESS;
                                    LogFireService(LogPrefix(prefix, queue, msg) + " : Success");
                                }
                                else
                                {
                                    msg.erroMsg = errStr;
                                    msg.status = LCFireMsgQueueStatus.FAILED;
                                    // Delete failures also send an analytics event with the error
                                    // text, which update failures do not.
                                    LCAnalytics.Event(category, action, "FailRemove", new Dictionary<string, object>(){{"ErrorMsg", errStr}});
                                    LogFireService(LogPrefix(prefix, queue, msg) + " : Failed: " + errStr + "\n" + msg.childPath);
                                }
                            }
                            catch (Exception e)
                            {
                                msg.erroMsg = "Unknown exception 2";
                                msg.status = LCFireMsgQueueStatus.FAILED;
                                LCAnalytics.Exception(e, category, action + " 3");
                            }

                        });
                }
                else
                {
                    LCAnalytics.Event(category, action, "TooShort");
                    Debug.Log(LogPrefix(prefix, queue, msg) + " : Invalid: Too short for consideration");
                }
            }
            else
            {
                // An empty dictionary is still sent; only the log line differs.
                if (msg.pushData.Count > 0)
                {
                    LogFireService(LogPrefix(prefix, queue, msg) + " : Start");
                }
                else
                {
                    LogFireService(LogPrefix(prefix, queue, msg) + " : Cant Start No Data");
                }
                // Unlike deletes, updates accept an empty childPath and write relative to the
                // database root. UpdateChildrenAsync replaces only the listed children.
                DatabaseReference reference = !string.IsNullOrEmpty(msg.childPath) ? FirebaseDatabase.DefaultInstance.GetReference(msg.childPath) : FirebaseDatabase.DefaultInstance.RootReference;
                reference
                .UpdateChildrenAsync(msg.pushData)
                .ContinueWith(task =>
                {
                    try
                    {
                        string errStr = BrateDorUtils.taskErrorMsg(task);
                        if (string.IsNullOrEmpty(errStr))
                        {
                            msg.status = LCFireMsgQueueStatus.SUCCESS;
                            LogFireService(LogPrefix(prefix, queue, msg) + " : Success");
                        }
                        else
                        {
                            msg.erroMsg = errStr;
                            msg.status = LCFireMsgQueueStatus.FAILED;
                            // The failing payload is logged in readable form to help trace which
                            // write was rejected.
                            LogFireService(LogPrefix(prefix, queue, msg) + " : Failed: " + errStr + "\n" + LocoUtils.PrintFriendlyDictionary(msg.pushData));
                        }
                    }
                    catch (Exception e)
                    {
                        msg.erroMsg = "Unknown exception 2";
                        msg.status = LCFireMsgQueueStatus.FAILED;
                        LCAnalytics.Exception(e, category, action + " 2");
                    }
                });
            }
        }
        catch (Exception e)
        {
            // A synchronous throw marks the message FAILED at once, so ProcessQueue deals with it
            // on the next frame without waiting for the timeout.
            msg.erroMsg = "Unknown exception 1";
            msg.status = LCFireMsgQueueStatus.FAILED;
            LCAnalytics.Exception(e, category, action + " 1");
        }
    }

    private static String LogPrefix(string prefix, LCFireQueue queue, LCFireMsg msg)
    {
        // Reads the statuses at call time, so a line logged inside a continuation after a status
        // change already shows the new status.
        return "ProcessMsg(): " + queue.queueName + " : " + queue.status + " / " + msg.msgName + " : " + msg.status;
    }
    private static void LogFireService(String msg)
    {
        // Logging depends on the LCDebugSetup.fireServiceLog flag.
        if (LCDebugSetup.fireServiceLog)
        {
            Debug.Log(msg);
        }
    }

    public static void RemoveQueue(LCFireQueue msg)
    {
        // A queue that is in neither list is left alone. A continuation already issued for one of
        // its messages still runs and updates that message.
        if (queuedMsgs.Contains(msg))
        {
            queuedMsgs.Remove(msg);
        }
        if (processedMsgs.Contains(msg))
        {
            processedMsgs.Remove(msg);
        }
    }
}

/// <summary>
/// Each send method returns the LCFireQueue produced by LCFireGame, or null when nothing was sent.
/// Most send methods return early while Game.curGame.isExecQueuedMsg is set.
/// </summary>
public static class LCMultiMsging
{
    public static string category = "MPMG";


    public static void SendGameBeat()
    {
        LCLog.Debug("SendGameBeat()");
        // The keep-alive is sent only in FirePlay mode, and only while no game is in progress.
        if (Game.gameMode == Game.GameMode.FirePlay && !Game.gameIsInProgress)
        {
            BrateDor.Multiplayer.LCFireGame.SendGameAlive();
        }
    }

    /// <summary>
    /// Does the same as SendDeckNewRound; that method repeats both the isExecQueuedMsg check and
    /// the HideQuickSetupMode call.
    /// </summary>
    public static LCFireQueue SendDeckRulerSelection(int rndIndex)
    {
        if (Game.curGame.isExecQueuedMsg)
        {
            return null;
        }
        GamePage.HideQuickSetupMode();
        return SendDeckNewRound(rndIndex);
    }


    public static LCFireQueue SendDeckNewRound(int rndIndex)
    {
        if (Game.curGame.isExecQueuedMsg)
        {
            return null;
        }
        GamePage.HideQuickSetupMode();
        if (Game.gameMode == Game.GameMode.GoglPlay)
        {
        }
        else if (Game.gameMode == Game.GameMode.FirePlay)
        {
            List<Card> deck = Round.curRound.cards;
            String deckStr = string.Empty;
            foreach (Card card in deck)
            {
                // Each card adds a dash and its index, so cards 5, 12 and 0 give "-5-12-0", with a
                // leading dash.
                deckStr += ("-" + card.cleanDeckIndex);
            }
            int dealerIndex = Round.curRound.dealer.index;
            // When the round has no master, -1 is sent in its place.
            int masterIndex = (Round.curRound.master == null) ? - 1 : Round.curRound.master.index;
            return BrateDor.Multiplayer.LCFireGame.sendNewRound(deckStr, rndIndex, dealerIndex, masterIndex, Game.curGame.deckUniversalIndex);
        }
        return null;
    }


    public static void RecievedDeck(List<int> deck, int round, int dealerIndex, int masterIndex, int deckIndex)
    {
        LCLog.Debug("queueDeck(): Round:" + round + " Deck:" + deck.Count + " deckIndex:" + deckIndex);
        // Buffered in arrival order in queueDeck rather than applied at once.
        Game.curGame.queueDeck.Add(new MLPDeck(deck, round, dealerIndex, masterIndex, deckIndex));
    }


    /// <summary>
    /// Packs per-player and per-team stats into fixed slots by list position: the first four
    /// players fill p1 to p4 and the first four teams fill t1 to t4. With three players, p4 is left
    /// unset, and any fifth entry is ignored.
    /// </summary>
    public static LCFireQueue SendSummary()
    {
        if (Game.curGame.isExecQueuedMsg)
        {
            return null;
        }
        GamePage.HideQuickSetupMode();
        if (Game.gameMode == Game.GameMode.FirePlay)
        {
            BrateDor.Multiplayer.RndSumFeedModel sumData = new BrateDor.Multiplayer.RndSumFeedModel();
            // The round number sent is the count of rounds so far, so the third round is sent as
            // 3.
            sumData.round = Game.curGame.rounds.Count;

            int index = 0;
            foreach (Player plr in Game.curGame.players)
            {
                var plrStat = Round.curRound.plrStats(index).GenerateFeedModel();
                if (index == 0)
                {
                    sumData.p1 = plrStat;
                }
                if (index == 1)
                {
                    sumData.p2 = plrStat;
                }
                if (index == 2)
                {
                    sumData.p3 = plrStat;
                }
                if (index == 3)
                {
                    sumData.p4 = plrStat;
                }
                index++;
            }

            index = 0;
            foreach (Team team in Game.curGame.teams)
            {
                var plrStat = Round.curRound.TeamStats(team).GenerateFeedModel();
                if (index == 0)
                {
                    sumData.t1 = plrStat;
                }
                if (index == 1)
                {
                    sumData.t2 = plrStat;
                }
                if (index == 2)
                {
                    sumData.t3 = plrStat;
                }
                if (index == 3)
                {
                    sumData.t4 = plrStat;
                }
                index++;
            }

            // JsonUtility serializes only fields that Unity can serialize, so stats must be held
            // in such fields to reach the payload.
            String jsonStr = JsonUtility.ToJson(sumData);
            return BrateDor.Multiplayer.LCFireGame.sendRoundSummary(Game.curGame.rounds.Count, jsonStr);
        }
        return null;
    }

    /// <summary>
    /// Reverses SendSummary. Each slot is applied only when it is non-null and the matching local
    /// player or team exists. The round is marked over even if every slot is null.
    /// </summary>
    public static void LoadSummary(BrateDor.Multiplayer.RndSumFeedModel sumData)
    {
        if (Game.gameMode == Game.GameMode.FirePlay)
        {
            if (sumData.p1 != null && Game.curGame.players.Count > 0)
            {
                Round.curRound.plrStats(0).LoadFeedModel(sumData.p1);
            }
            if (sumData.p2 != null && Game.curGame.players.Count > 1)
            {
                Round.curRound.plrStats(1).LoadFeedModel(sumData.p2);
            }
            if (sumData.p3 != null && Game.curGame.players.Count > 2)
            {
                Round.curRound.plrStats(2).LoadFeedModel(sumData.p3);
            }
            if (sumData.p4 != null && Game.curGame.players.Count > 3)
            {
                Round.curRound.plrStats(3).LoadFeedModel(sumData.p4);
            }

            if (sumData.t1 != null && Game.curGame.teams.Count > 0)
            {
                Round.curRound.TeamStats(Game.curGame.teams[0]).LoadFeedModel(sumData.t1);
            }
            if (sumData.t2 != null && Game.curGame.teams.Count > 1)
            {
                Round.curRound.TeamStats(Game.curGame.teams[1]).LoadFeedModel(sumData.t2);
            }
            if (sumData.t3 != null && Game.curGame.teams.Count > 2)
            {
                Round.curRound.TeamStats(Game.curGame.teams[2]).LoadFeedModel(sumData.t3);
            }
            if (sumData.t4 != null && Game.curGame.teams.Count > 3)
            {
                Round.curRound.TeamStats(Game.curGame.teams[3]).LoadFeedModel(sumData.t4);
            }
            
            Round.curRound.isRoundOver = true;
        }
    }

    public static void RecievedSummary(BrateDor.Multiplayer.RndSumFeedModel sumData)
    {
        if (Game.gameMode == Game.GameMode.FirePlay)
        {
            // Summaries are buffered only in FirePlay mode; in other modes they are dropped.
            Game.curGame.queueRoundSummary.Add(sumData);
        }
    }

    public static LCFireQueue SendMove(Card card)
    {
        if (Game.curGame.isExecQueuedMsg)
        {
            return null;
        }
        GamePage.HideQuickSetupMode();
        if (Game.gameMode == Game.GameMode.GoglPlay)
        {
        }
        else if (Game.gameMode == Game.GameMode.FirePlay)
        {
            // Sends the round count, trick count, card suit and value, and the index of the player
            // who played it, plus whether that player is a bot.
            return BrateDor.Multiplayer.LCFireGame.sendMoveMade(Game.curGame.rounds.Count, Round.curRound.tricks.Count, card.suit, card.gameVal, card.playerRef.index, card.playerRef.isBot());
        }
        return null;
    }
    public static void RecievedMove(int round, int trick, Suit.Color suit, int gameVal)
    {
        // Buffered in arrival order in queueCards, to be applied later.
        Game.curGame.queueCards.Add(new MLPCard(suit, gameVal, trick, round));
    }

    public static void KickPlayer(Player plr)
    {
        if (Game.gameMode == Game.GameMode.FirePlay)
        {
            // Announces the kick with PlayerLeaveMethod.Kicking. The local player list is not
            // changed here.
            BrateDor.Multiplayer.LCFireGame.SendOwlLeft(plr.playID, PlayerLeaveMethod.Kicking);
        }
    }

    public static LCFireQueue SendStartGame()
    {
        if (Game.gameMode == Game.GameMode.GoglPlay)
        {
        }
        else if (Game.gameMode == Game.GameMode.FirePlay)
        {
            // In modes other than FirePlay no start message is sent and null is returned.
            return BrateDor.Multiplayer.LCFireGame.SendGameStart();
        }
        return null;
    }

    public static LCFireQueue SendBid()
    {
        if (Game.curGame.isExecQueuedMsg)
        {
            return null;
        }
        GamePage.HideQuickSetupMode();
        if (Game.gameMode == Game.GameMode.GoglPlay)
        {
        }
        else if (Game.gameMode == Game.GameMode.FirePlay)
        {
            // The bid comes from Game.curGame.biddingPlayer, so that player must be set before
            // this is called.
            return BrateDor.Multiplayer.LCFireGame.sendBid(Game.curGame.rounds.Count, Game.curGame.biddingPlayer.index, Game.curGame.biddingPlayer.bidCurRound.bidNum, Round.curRound.bidCount, Game.curGame.biddingPlayer.bidCurRound.isBidBlind, Game.curGame.deckUniversalIndex, Game.curGame.biddingPlayer.isBot());
        }
        return null;
    }
    public static void RecievedBid(int round, int plrIndex, int bidNum, int bidCount, bool isBlind, int deckIndex)
    {
        Game.curGame.queueBids.Add(new MLPBid(round, plrIndex, bidNum, bidCount, isBlind, deckIndex));
    }

    public static LCFireQueue SendWelcome()
    {
        if (Game.gameMode == Game.GameMode.GoglPlay)
        {
        }
        // Returns null in every mode.
        return null;
    }
    public static void RecievedWelcome(string plNameStr)
    {
        Game.curGame.chatMsgs.Add(new ChatMsg(plNameStr + " Joined"));
        // The toast slot is derived from the map size; for example, a map of 3 entries gives
        // position index 1.
        AlertToast.Position pstn = AlertToast.PositionForIndex(Game.curGame.mapIDToName.Count - 2);//Location of palyer who sent
        AlertToast.Show(GamePage.curInstance, plNameStr + " joined..", GamePage.curInstance.transform, pstn, AlertToast.Duration.Normal);
    }

    public static LCFireQueue SendTrump(Player trumpSelector)
    {
        if (Game.curGame.isExecQueuedMsg)
        {
            return null;
        }
        if (Game.gameMode == Game.GameMode.GoglPlay)
        {
        }
        else if (Game.gameMode == Game.GameMode.FirePlay)
        {
            // The trump suit is sent as its integer value.
            return BrateDor.Multiplayer.LCFireGame.sendTrump(Game.curGame.rounds.Count, (int)Round.curRound.trump, trumpSelector.index, trumpSelector.isBot());
        }
        return null;
    }
    public static void RecievedTrump(int round, Suit.Color suit)
    {
        Game.curGame.queueTrumpSelection.Add(new MLPTrump(round, suit));
    }

    public static LCFireQueue SendChat(string chat)
    {
        if (Game.gameMode == Game.GameMode.GoglPlay)
        {
        }
        else if (Game.gameMode == Game.GameMode.FirePlay)
        {
            return BrateDor.Multiplayer.LCFireGame.sendJab(chat);
        }
        return null;
    }
    public static void RecievedGameStart()
    {
        AlertMLPRealTimeSel.GameStartRecieved();
    }
    public static void RecievedChat(int senderIndex, string msg)
    {
        Player plr = null;
        // An out-of-range sender index is reported to analytics and the chat is dropped without
        // showing anything.
        if (senderIndex >= 0 && Game.curGame.players.Count > senderIndex)
        {
            plr = Game.curGame.players[senderIndex];
        }
        else
        {
            LCAnalytics.ErrorEvnt(category, "ORTMR InvIndx" + senderIndex);
            return;
        }
        Game.curGame.chatMsgs.Add(new ChatMsg(plr.name,msg));
        if (AlertMultiPlayer.curInstance != null && AlertMultiPlayer.curInstance.gameObject.activeSelf)
        {
            // The special toast slot is the sender's uiPosition plus one.
            AlertToast.ShowSpecial(plr.name + " > " + msg, plr.uiPosition + 1);
        }

        GamePage.PlrUIInfoObj(Game.curGame.players[senderIndex]).ShowMsgDef(msg);

        if (AlertChat.curInstance != null && AlertChat.curInstance.gameObject.activeSelf)
        {
            AlertChat.curInstance.PushOnlineMsg(plr.name, msg, true);
        }
    }

    public static LCFireQueue SendPosition(int position, double selTime, System.Action<string> callback)
    {
        if (Game.gameMode == Game.GameMode.GoglPlay)
        {
        }
        else if (Game.gameMode == Game.GameMode.FirePlay)
        {
            // The callback is passed on to takePosition and receives a string from it.
            return BrateDor.Multiplayer.LCFireGame.takePosition(position, callback);
        }
        return null;
    }

    /// <summary>
    /// In FirePlay mode, leaves the table online. Then, in any mode with a current game, every
    /// other human player is turned back into a bot with RestoreBot(false), and the local player
    /// becomes host.
    /// </summary>
    public static void LeaveRoom(PlayerLeaveMethod leaveMethod)
    {
        if (Game.gameMode == Game.GameMode.GoglPlay)
        {
        }
        else if (Game.gameMode == Game.GameMode.FirePlay)
        {
            BrateDor.Multiplayer.LCFireGame.LeaveTable(leaveMethod);
        }

        if (Game.curGame != null && Game.curGame.players != null)
        {
            foreach (Player plr in Game.curGame.players)
            {
                if (plr.isHuman() && plr != Game.curGame.localPlayer)
                {
                    plr.RestoreBot(false);
                }
            }
            Game.curGame.hostPlayer = Game.curGame.localPlayer;
        }
    }
}
