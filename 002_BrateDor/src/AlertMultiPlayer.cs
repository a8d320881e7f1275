/*
 * Multiplayer popup that checks login state, lists open and in-progress tables for the current
 * game type from the Firebase Realtime Database, and lets the player host a table or ask for a
 * seat on one. Show creates the one open instance and stores it in curInstance. When the player is
 * in a valid multiplayer state, RestartFetchingTables subscribes to child events on two filtered
 * queries, and their handlers create, update or destroy MlpTableCell rows kept in two dictionaries
 * keyed by table ID. Hosting and joining go through LCFireGame and LCFireMatchMaking callbacks and
 * two LCFireQueue fields that Update polls each frame. ClearMemoryClaims releases curInstance,
 * unsubscribes and dismisses the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Firebase.Database;
using Firebase.Extensions;
using Firebase.Auth;
using BrateDor;
using BrateDor.Db;
using BrateDor.Multiplayer;

/// <summary>
/// The class is not partial, so content1, content2, sender and DismissMeBasics, which are used here
/// but not declared, come from LCAlertBase.
/// </summary>
public class AlertMultiPlayer : LCAlertBase
{
    /// <summary>
    /// UpdateLoginInternal keeps at most one of these three views active: primary login, secondary
    /// auth, or the table listing.
    /// </summary>
    public LCLoginPopUp primaryAuthLoginView;
    public Transform secondaryAuthLoginView;
    public Transform loggedInView;

    /// <summary>
    /// Set by actHostTable and polled in Update. Success, failure and cancel all set it back to
    /// null so its result is handled only once.
    /// </summary>
    LCFireQueue queueHostTable;
    /// <summary>
    /// Set by ShowPositionSelector. Update only reaches it after queueHostTable has gone back to
    /// null.
    /// </summary>
    LCFireQueue queueFMJoined;
    /// <summary>
    /// Copied from Game.gameType in Start and used for hosting and joining. The table listing reads
    /// Game.gameType directly instead.
    /// </summary>
    GamesDatabase.GameType gameType;
    
    /// <summary>
    /// Seconds since StartFetchTimer, advanced by Time.deltaTime in UpdateFetchText while
    /// isFetchTimerOn is true.
    /// </summary>
    float fetchTimeSoFar = 0;
    bool isFetchTimerOn = false;
    public GameObject shortWaitScreen;
    public GameObject finalTablesScreen;
    public Text shortWaitText;

    /// <summary>
    /// The open popup, or null. Show refuses to open a second one while this is set, and every
    /// asynchronous callback checks it so results that arrive after dismissal are dropped.
    /// </summary>
    public static AlertMultiPlayer curInstance;

    public Button btnTurnBasedQuick;
    public Button btnTurnBasedInvite;
    public Button btnTurnBasedInbox;

    static string eventAction = "MLPChooseGame";
    static string baseTimerText = "Fetching tables (Version 1) ";
    static string baseShortWaitTimerText = "Preparing ";

    /// <summary>
    /// Passed to TableJoined once hosting succeeds; its first argument is the error. With no error
    /// and the popup still active it moves on to ShowPositionSelector. On an error, a missing or
    /// inactive popup, or an exception, it falls through and hides the loader.
    /// </summary>
    Action<String, String> reqHostedAction = delegate (string errorMsg, string tableIDPassed)
    {
        try
        {
            LCLog.Debug("reqHostedAction: " + errorMsg);
            if (curInstance != null && curInstance.gameObject.activeSelf && String.IsNullOrEmpty(errorMsg))
            {
                curInstance.ShowPositionSelector();
                return;
            }
        }
        catch (Exception e)
        {
            LCAnalytics.Exception(e, "AMLP", "HostTabFin");
        }
        // Reached only when the success branch above did not return.
        if (curInstance != null)
        {
            curInstance.hideRoomsLoader();
        }
    };

    /// <summary>
    /// Rows for the NEW listing, keyed by database child key, which is used as the table ID.
    /// ShowHideFetchingUI tests this map and fireInProgTableCells for emptiness.
    /// </summary>
    Dictionary <String, MlpTableCell> fireNewTableCells;
    Dictionary<String, MlpTableCell> fireInProgTableCells;
    public MlpTableCell fireTableCellPrefab;
    public GameObject fireTableObj;
    public GameObject fireLoaderView;
    public Text fireFetchingText;
    public Text fireLoaderText;

    static BrateDor.Multiplayer.PlayerStatus plStatus;

    /// <summary>
    /// These flags stop StartFetchTables from attaching handlers twice. The callers that stop the
    /// queries reset them.
    /// </summary>
    bool isFetchingInProg = false;
    bool isFetchingNew = false;
    bool isFetchingFull = false;
    /// <summary>
    /// The query objects the handlers were attached to, kept so StopFetchingTables can detach from
    /// the same instances.
    /// </summary>
    Query queryNew, queryInProg;

    public AlertMultiPlayer()
    {
        fireNewTableCells = new Dictionary<String, MlpTableCell>();
        fireInProgTableCells = new Dictionary<String, MlpTableCell>();
    }

    /// <summary>
    /// Static entry point for login changes. It does nothing when no popup is open.
    /// </summary>
    public static void UpdateLoginStatus()
    {
        if (curInstance != null)
        {
            curInstance.UpdateLoginInternal();
        }
    }

    public static void FBLoginFailed()
    {
        if (curInstance != null && curInstance.gameObject.activeSelf)
        {
        }
    }

    /// <summary>
    /// Picks the view from two checks. If the Facebook SDK is not logged in, the primary login view
    /// is shown. If it is logged in but not in a valid multiplayer state, the secondary auth view
    /// is shown. If both checks pass, the table view is shown. In FirePlay mode every call that
    /// reaches the table view restarts the listing, which clears the rows already shown.
    /// </summary>
    private void UpdateLoginInternal()
    {
        LCLog.Debug("AlertMultiplayer: UpdateLoginInternal(): Start");
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            if (LCPlayerAuth.IsValidMultiplayerStartState())
            {
                secondaryAuthLoginView.gameObject.SetActive(false);
                primaryAuthLoginView.gameObject.SetActive(false);
                if (!loggedInView.gameObject.activeSelf)
                {
                    LCLog.Debug("AlertMultiplayer: UpdateLoginInternal(): Tables");
                    loggedInView.gameObject.SetActive(true);
                }

                if (Game.gameMode == Game.GameMode.FirePlay)
                {
                    LCLog.Debug("AlertMultiPlayer: Start: FirePlay");
                    RestartFetchingTables();
                }
            }
            else
            {
                LCLog.Debug("AlertMultiplayer: UpdateLoginInternal(): Secondary Auth");
                primaryAuthLoginView.gameObject.SetActive(false);
                secondaryAuthLoginView.gameObject.SetActive(true);
                loggedInView.gameObject.SetActive(false);
            }
            
        }
        else
        {
            LCLog.Debug("AlertMultiplayer: UpdateLoginInternal(): Primary Auth");
            primaryAuthLoginView.gameObject.SetActive(true);
            secondaryAuthLoginView.gameObject.SetActive(false);
            loggedInView.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reads both listings once with GetValueAsync instead of subscribing to child events.
    /// </summary>
    private void QuickFetchTables1()
    {
        LCLog.Debug("QuickFetchTables1()");
        QuickFetchTables2(Game.gameType, BrateDorPubLocation.NEW, "actionNew");
        QuickFetchTables2(Game.gameType, BrateDorPubLocation.IN_PROGRESS, "actionInProg");
        return;
    }

    /// <summary>
    /// anaDic carries the game and fetch type into each analytics event. The query result is a JSON
    /// object whose top-level keys are table IDs. Each value is serialized back to a string and
    /// passed to ProcessTableAddedChanged2 one table at a time.
    /// </summary>
    private void QuickFetchTables2(GamesDatabase.GameType gameID, BrateDorPubLocation fetchType, String action)
    {
        LCLog.Debug("QuickFetchTables2()");
        Dictionary<String, object> anaDic = new Dictionary<string, object>();
        anaDic.Add("GameType", gameID.ToString());
        anaDic.Add("FetchType", fetchType.ToString());
        FetchQuery(gameID, fetchType)
        .GetValueAsync().ContinueWithOnMainThread(task => {
            // The continuation runs on the main thread, possibly after the popup was dismissed,
            // and then curInstance is null.
            if (curInstance == null)
            {
                return;
            }
            try
            {
                String errorMsg = BrateDorUtils.taskErrorMsg(task);
                if (String.IsNullOrEmpty(errorMsg))
                {
                    DataSnapshot snapshot = task.Result;
                    String jsonPackedLocs = snapshot.GetRawJsonValue();
                    // An empty raw value means the query matched no children, so there is nothing
                    // to list.
                    if (String.IsNullOrEmpty(jsonPackedLocs))
                    {
                        LCAnalytics.Event(eventAction, action, "Err1 Empty", anaDic);
                        return;
                    }
                    var jsonDictionaryTableData = new JSONObject(jsonPackedLocs);
                    if (jsonDictionaryTableData.isContainer && jsonDictionaryTableData != null && jsonDictionaryTableData.IsObject && jsonDictionaryTableData.Count > 0)
                    {
                        foreach (string key in jsonDictionaryTableData.keys)
                        {
                            LCLog.Debug("QuickFetchTables2(): TableID process: " + key);
                            String jsonTableData = jsonDictionaryTableData.GetField(key).ToString();
                            ProcessTableAddedChanged2(fireNewTableCells, key, jsonTableData);
                        }
                    }
                    return;
                }
                else
                {
                    // Copied so the error key is not added to the shared anaDic.
                    Dictionary<String, object> anaClone = new Dictionary<string, object>(anaDic);
                    anaClone.Add("ErrorMsg", errorMsg);
                    LCAnalytics.Event(eventAction, action, "Err1", anaClone);
                    return;
                }
            }
            catch (Exception e)
            {
                LCAnalytics.Exception(e, action, "Main");
            }
        });
    }

    /// <summary>
    /// Starts a fresh listing: clears both row maps and destroys every row object before
    /// subscribing again, so stale rows from an earlier session never stay on screen. A listing
    /// already subscribed is unsubscribed first, so the new subscription lists its tables again.
    /// </summary>
    public void RestartFetchingTables()
    {
        LCLog.Debug("RestartFetchingTables()");
        // The timer starts first so the short wait screen is up while the old rows are destroyed.
        StartFetchTimer();
        fireFetchingText.gameObject.SetActive(true);
        fireNewTableCells.Clear();
        fireInProgTableCells.Clear();
        foreach (Transform child in fireTableObj.transform)
        {
            Destroy(child.gameObject);
        }
        StopFetchingTables(Game.gameType, BrateDorPubLocation.NEW);
        StopFetchingTables(Game.gameType, BrateDorPubLocation.IN_PROGRESS);
        // The flags are reset after stopping because StartFetchTables returns early while they are
        // true.
        isFetchingNew = false;
        isFetchingInProg = false;
        StartFetchTables(Game.gameType, BrateDorPubLocation.NEW);
        StartFetchTables(Game.gameType, BrateDorPubLocation.IN_PROGRESS);

        BrateDorMaintenance.FetchAndClearOldTable();
    }

    /// <summary>
    /// Same teardown as RestartFetchingTables but without subscribing again. It also clears
    /// isFetchingFull and stops the timer. It runs when a join succeeds and when the popup is
    /// dismissed.
    /// </summary>
    private void StopFetchingAndClear()
    {
        fireFetchingText.gameObject.SetActive(false);
        fireNewTableCells.Clear();
        fireInProgTableCells.Clear();
        foreach (Transform child in fireTableObj.transform)
        {
            Destroy(child.gameObject);
        }
        StopFetchingTables(Game.gameType, BrateDorPubLocation.NEW);
        StopFetchingTables(Game.gameType, BrateDorPubLocation.IN_PROGRESS);
        isFetchingNew = false;
        isFetchingInProg = false;
        isFetchingFull = false;
        StopFetchTimer();
    }

    /// <summary>
    /// Shows the short wait screen, hides the tables screen and restarts the count from 0.
    /// </summary>
    void StartFetchTimer()
    {
        isFetchTimerOn = true;
        shortWaitScreen.SetActive(true);
        finalTablesScreen.SetActive(false);
        fetchTimeSoFar = 0;
    }

    void StopFetchTimer()
    {
        isFetchTimerOn = false;
        fetchTimeSoFar = 0;
    }

    /// <summary>
    /// Runs every frame from Update. At fetchTimeSoFar 3.4 the casts truncate, giving "Fetching
    /// tables (Version 1) 11.." and "Preparing 3..". At 15 seconds the timer stops and the tip text
    /// replaces the countdown. Any frame past 7 seconds swaps the short wait screen for the tables
    /// screen.
    /// </summary>
    void UpdateFetchText()
    {
        if (isFetchTimerOn)
        {
            fetchTimeSoFar += Time.deltaTime;
            if (fetchTimeSoFar < 15)
            {
                fireFetchingText.text = baseTimerText + ((int)(15 - fetchTimeSoFar)) + "..";
                shortWaitText.text = baseShortWaitTimerText + ((int)(7 - fetchTimeSoFar)) + "..";
            }
            else
            {
                // StopFetchTimer sets fetchTimeSoFar back to 0, so the check below is false on
                // this frame. The swap has normally happened on an earlier frame.
                StopFetchTimer();
                fireFetchingText.text = baseTimerText + "..\n\n(Tip: We are still trying to find a table with available seats. You can always host a game yourself too)";
            }
            if (fetchTimeSoFar > 7)
            {
                if (shortWaitScreen.activeSelf)
                {
                    shortWaitScreen.SetActive(false);
                }
                if(!finalTablesScreen.activeSelf)
                {
                    finalTablesScreen.SetActive(true);
                }
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // The local player, its seat and the session key are reset before any login or listing
        // work starts.
        LCAnalytics.Event(LCAnalytics.catPopUp, eventAction, "Start", LCAlerts.startValue());
        BrateDor.Multiplayer.LCFireGame.ClearLocalPlayerAndItsPos();
        BrateDorUtils.CreateFireLocoUserSessionKey();
        hideRoomsLoader();
        fireFetchingText.gameObject.SetActive(false);

        ApplyBaseTheme();

        // content1 holds the listing and login views. content2 is shown only after a join succeeds
        // in Update.
        if (!content1.gameObject.activeSelf)
        {
            content1.gameObject.SetActive(true);
        }
        if (content2.gameObject.activeSelf)
        {
            content2.gameObject.SetActive(false);
        }

        if (Facebook.Unity.FB.IsInitialized)
        {
            if (Facebook.Unity.FB.IsLoggedIn)
            {
                // curInstance is already set here because Show assigns it right after Instantiate,
                // before Unity calls Start. On this path the table view is not shown; that happens
                // only when UpdateLoginInternal runs again, for example through UpdateLoginStatus.
                curInstance.secondaryAuthLoginView.gameObject.SetActive(true);
                LCFirebase.AuthLogin(false);
            }
            else
            {
                UpdateLoginInternal();
            }
        } 
        else
        {
            UpdateLoginInternal();
        }

        // Captured after the login branch, so later hosting and joining use the game type current
        // when the popup opened.
        gameType = Game.gameType;
        content1.txtTitle.text = GamesDatabase.shortName(gameType) + " Multiplayer";
    }

    // Update is called once per frame
    void Update()
    {
        UpdateFetchText();

        // At most one queue is handled per frame. While a hosting queue exists, Update returns
        // before checking queueFMJoined, whether or not hosting has finished.
        if(queueHostTable != null)
        {
            if(queueHostTable.status == LCFireMsgQueueStatus.SUCCESS)
            {
                LCLog.Debug("AlertMultiplayer: Host: Success");
                showRoomsLoader("Hosting table 2 ..");
                // Hosting continues by joining the newly published table. reqHostedAction then
                // calls ShowPositionSelector, which sets queueFMJoined for a later frame.
                BrateDor.Multiplayer.LCFireGame.TableJoined(BrateDor.Db.TablesPub.curTablePubData, gameType, reqHostedAction);
                queueHostTable = null;
            }
            else if (queueHostTable.status == LCFireMsgQueueStatus.FAILED)
            {
                LCLog.Debug("AlertMultiplayer: Host: Failed");
                queueHostTable = null;
                hideRoomsLoader();
                AlertToast.Show("Unable to Host Table (#3)");
            }
            return;
        }

        if(queueFMJoined != null)
        {
            // A confirmed join swaps content1 for content2, stops the listing and hands over to
            // the real-time selection alert.
            if (queueFMJoined.status == LCFireMsgQueueStatus.SUCCESS)
            {
                queueHostTable = null;
                content1.gameObject.SetActive(false);
                content2.gameObject.SetActive(true);
                StopFetchingAndClear();
                queueFMJoined = null;
                hideRoomsLoader();
                AlertMLPRealTimeSel.DidShow();
            }
            else if (queueFMJoined.status == LCFireMsgQueueStatus.FAILED)
            {
                queueHostTable = null;
                queueFMJoined = null;
                AlertToast.Show("Unable to start game (#4)");
                hideRoomsLoader();
            }
            return;
        }
    }

    public void actHelp()
    {
        Application.OpenURL("http://www.cardgames.example/" + LCardsSetup.BundleGamePart);
    }

    /// <summary>
    /// Static way to dismiss the popup from elsewhere. It does nothing if none is open.
    /// </summary>
    public static void DismissAll()
    {
        if(curInstance != null)
        {
            curInstance.ClearMemoryClaims();
        }
    }

    /// <summary>
    /// curInstance is cleared first, so any callback that arrives later sees no instance and
    /// returns. Then the selection alert is dismissed, the listing is unsubscribed and cleared, and
    /// the popup itself is dismissed.
    /// </summary>
    public void ClearMemoryClaims()
    {
        curInstance = null;
        AlertMLPRealTimeSel.DismissMe();
        StopFetchingAndClear();
        this.DismissMeBasics();
    }

    /// <summary>
    /// Returns null without creating anything when a popup is already open or there is no internet.
    /// Otherwise it loads the prefab from Resources and parents it without keeping world position.
    /// It registers the new component as curInstance and records who opened it.
    /// </summary>
    public static AlertMultiPlayer Show(MonoBehaviour sentBy,Transform parentTransform)
    {
        if (AlertMultiPlayer.curInstance != null)
        {
            LCAnalytics.Event(LCAnalytics.catPopUp, eventAction, "Ignore Start", 1);
            return null;
        }
        if (!CardApp.haveInternet())
        {
            LCAnalytics.Event(LCAnalytics.catPopUp, eventAction, "No Net");
            AlertToast.Show("Internet connection seems to be offline");
            return null;
        }
        GameObject objBalls = (GameObject)Resources.Load("LCGAlerts/AlertMultiPlayer/AlertMultiPlayerPrefab");
        Vector3 spawnPos = new Vector3(0, 0);
        GameObject sentObj = (GameObject)Instantiate(objBalls, spawnPos, parentTransform.rotation);
        sentObj.transform.SetParent(parentTransform, false);
        AlertMultiPlayer.curInstance = sentObj.GetComponent<AlertMultiPlayer>();
        AlertMultiPlayer.curInstance.sender = sentBy;
        return AlertMultiPlayer.curInstance;
    }

    /// <summary>
    /// Besides closing the popup, this sets the next game state to exit.
    /// </summary>
    public void actCancel()
    {
        LCAnalytics.Event(LCAnalytics.catPopUp, eventAction, "Cancel");
        GamePage.nextState = Game.State.ExitNow;
        ClearMemoryClaims();
    }

    /// <summary>
    /// The text is set even when the loader view is missing; only the activation is guarded.
    /// </summary>
    void showRoomsLoader(String msg)
    {
        fireLoaderText.text = msg;
        if (fireLoaderView && fireLoaderView.gameObject)
        {
            fireLoaderView.SetActive(true);
        }
    }

    void hideRoomsLoader()
    {
        if (fireLoaderView && fireLoaderView.gameObject)
        {
            fireLoaderView.SetActive(false);
        }
    }

    /// <summary>
    /// Dropping both queues makes Update ignore any result that arrives later. If a table was
    /// chosen, its pending request is deleted, the room is left and the local seat is cleared.
    /// Otherwise only the loader is hidden.
    /// </summary>
    public void actCancelHostingOrJoining()
    {
        String ana = "CanHosJoin";
        hideRoomsLoader();
        queueHostTable = null;
        queueFMJoined = null;
        if (BrateDor.Db.TablesPub.curTablePubData == null)
        {
            LCAnalytics.Event(eventAction, ana, "NA");
            return;
        }
        LCAnalytics.Event(eventAction, ana, "Start");
        BrateDor.Multiplayer.LCFireGame.DeletePlayerAnyRequest(BrateDor.Db.TablesPub.curTablePubData.tableID, gameType);
        LCMultiMsging.LeaveRoom(PlayerLeaveMethod.BySelf);
        BrateDor.Db.TablesPub.curTablePubData = null;
        BrateDor.Multiplayer.LCFireGame.ClearLocalPlayerAndItsPos();
    }

    /// <summary>
    /// HostNewTable returns the queue and reports failure through errorAction. A non-empty
    /// errorAction discards the queue, so Update never polls it.
    /// </summary>
    public void actHostTable()
    {
        LCLog.Debug("actHostTable()");
        showRoomsLoader("Hosting table 1 ..");
        String errorAction;
        queueHostTable = BrateDor.Multiplayer.LCFireGame.HostNewTable(Game.gameType, out errorAction);
        if (!String.IsNullOrEmpty(errorAction))
        {
            queueHostTable = null;
            hideRoomsLoader();
            AlertToast.Show(sender, "Unable to host table (#1)", sender.transform);
        }
    }

    /// <summary>
    /// Runs a callback chain. requestTable receives reqCreatedAction, joinTableAction and
    /// clearOldReqAction, and the loader text moves through steps 1 to 4. A successful join calls
    /// TableJoined with tableReadyAction, and that calls ShowPositionSelector on success. Each
    /// callback ignores calls for another table ID or after the popup is gone. Argument order
    /// differs: reqCreatedAction and joinTableAction take (tableID, error), while clearOldReqAction
    /// and tableReadyAction take (error, tableID).
    /// </summary>
    public void actRequestTable(MlpTableCell cellSender,GamesDatabase.GameType gameType,int posIndex)
    {
        BrateDor.Db.TablesPub.Root tableObj = cellSender.roomRef;
        BrateDor.Multiplayer.LCFireGame.ClearLocalPlayerAndItsPos();
        showRoomsLoader("Requesting table 1 ...");
        // Captured by the callbacks below. It becomes true once the join callback arrives, so a
        // request-created callback that comes later does not overwrite the loader text with step
        // 3.
        bool didCallbackJoin = false;
        Action<String, String> clearOldReqAction = delegate (string oldReqError, string tableIDPassed)
        {
            try
            {
                if (tableObj.tableID != tableIDPassed)
                {
                    LCLog.Debug("clearOldReqAction(): Invalid Table");
                    return;
                }
                if (curInstance == null || curInstance.gameObject == null || !curInstance.gameObject.activeSelf)
                {
                    LCLog.Debug("clearOldReqAction(): No Instance");
                    return;
                }
                showRoomsLoader("Requesting table 2 ...");
            }
            catch (Exception e)
            {
                LCAnalytics.Exception(e, "AMLP", "AMLP TabClearAct");
            }
        };
        Action<String, String> tableReadyAction = delegate (string readyError, string tableIDPassed)
        {
            try
            {
                if (tableObj.tableID != tableIDPassed)
                {
                    LCLog.Debug("tableReadyAction(): Invalid Table");
                    return;
                }
                if (curInstance == null || curInstance.gameObject == null || !curInstance.gameObject.activeSelf)
                {
                    LCLog.Debug("tableReadyAction(): No Instance");
                    return;
                }
                if (String.IsNullOrEmpty(readyError))
                {
                    LCLog.Debug("tableReadyAction(): Success");
                    ShowPositionSelector();
                }
                else
                {
                    LCLog.Debug("tableReadyAction(): Error: " + readyError);
                    hideRoomsLoader();
                    AlertToast.Show("Unable to Host table (#4)");
                }
            }
            catch (Exception e)
            {
                LCAnalytics.Exception(e, "AMLP", "AMLP TabRdyAct");
            }
        };

        Action<String, String> reqCreatedAction = delegate (string tableIDPassed, string errorMsg)
        {
            try
            {
                if (tableObj.tableID != tableIDPassed)
                {
                    LCLog.Debug("reqCreatedAction(): Invalid Table");
                    return;
                }
                if (curInstance == null || curInstance.gameObject == null || !curInstance.gameObject.activeSelf)
                {
                    LCLog.Debug("reqCreatedAction(): No Instance");
                    return;
                }
                if (!String.IsNullOrEmpty(errorMsg))
                {
                    LCLog.Debug("reqCreatedAction(): Failed: " + tableIDPassed + " Error Msg: " + errorMsg);
                    AlertToast.Show("Error Joining Table : " + errorMsg + " (#11)");
                    return;
                }
                LCLog.Debug("reqCreatedAction(): Success: " + tableIDPassed);
                if(!didCallbackJoin)
                {
                    showRoomsLoader("Requesting table 3 ...");
                }
            }
            catch (Exception e)
            {
                LCAnalytics.Exception(e, "AMLP", "AMLP ReqCreAct");
            }
        };

        Action<String, String> joinTableAction = delegate (string tableIDPassed, string errorMsg)
        {
            try
            {
                if (tableObj.tableID != tableIDPassed)
                {
                    LCLog.Debug("joinTableAction(): Invalid Table");
                    return;
                }
                if (curInstance == null || curInstance.gameObject == null || !curInstance.gameObject.activeSelf)
                {
                    LCLog.Debug("joinTableAction(): No Instance");
                    return;
                }
                LCLog.Debug("joinTableAction(): " + tableIDPassed + " Error Msg: " + errorMsg);
                // Set before the error check, so even a failed join stops reqCreatedAction from
                // showing the loader again.
                didCallbackJoin = true;
                hideRoomsLoader();
                if (!String.IsNullOrEmpty(errorMsg))
                {
                    LCLog.Debug("joinTableAction(): Failed: " + errorMsg);
                    AlertToast.Show(errorMsg + " (#13)");
                    return;
                }
                LCLog.Debug("joinTableAction(): Success");
                showRoomsLoader("Requesting table 4 ...");
                BrateDor.Multiplayer.LCFireGame.TableJoined(tableObj, gameType, tableReadyAction);
            }
            catch (Exception e)
            {
                LCAnalytics.Exception(e, "AMLP", "AMLP JoinTabAct");
            }
        };
        
        // Set before the request so the publication code targets the requests location for this
        // table.
        BrateDor.Db.TablesPub.curPubDesiredLocation = BrateDorPubLocation.REQUESTS;
        BrateDor.Multiplayer.LCFireMatchMaking.requestTable(gameType, tableObj, posIndex, reqCreatedAction, joinTableAction, clearOldReqAction);
    }

    /// <summary>
    /// Deletes any pending request for the current table and sends the joined message with the
    /// local player's index. Update then polls the returned queue. A null queue, or an exception
    /// such as a missing curTablePubData or local player, ends in the toast and hides the loader.
    /// </summary>
    void ShowPositionSelector()
    {
        try
        {
            BrateDor.Multiplayer.LCFireGame.DeletePlayerAnyRequest(BrateDor.Db.TablesPub.curTablePubData.tableID, gameType);
            queueFMJoined = BrateDor.Multiplayer.LCFireGame.sendOwlJoined(Game.curGame.localPlayer.index);
            if (queueFMJoined != null)
            {
                showRoomsLoader("Just 1 step away ...");
                return;
            }
        }
        catch (Exception e)
        {
            LCAnalytics.Exception(e, "AMLP", "PosSel Act");
        }
        AlertToast.Show("Unable to process table (#5)");
        hideRoomsLoader();
    }


    /// <summary>
    /// Orders children by the "tu" field and keeps those at or after now minus 60000 ms, limited to
    /// the last 10. For example, at now = 1,000,000 ms the start point is 940,000, and of the
    /// children with "tu" at or above that, the 10 with the largest values are kept. The start
    /// point is fixed when the query is built, so it stays the same until RestartFetchingTables
    /// builds a new query.
    /// </summary>
    Query FetchQuery(GamesDatabase.GameType gameID, BrateDorPubLocation fetchType)
    {
        int maxTablesToFetch = 10;
        double twoMinAge = LCStorage.UnixTimeStamp().TotalMilliseconds - 60000;
        return FetchPath(gameID, fetchType).OrderByChild("tu").StartAt(twoMinAge).LimitToLast(maxTablesToFetch);
    }

    /// <summary>
    /// Maps the location to a top-level node: IN_PROGRESS, REQUESTS and FULL have their own
    /// prefixes, and NEW or any other value uses "tables-new". The result looks like
    /// "tables-prog/&lt;game type id&gt;/v1".
    /// </summary>
    DatabaseReference FetchPath(GamesDatabase.GameType gameID,BrateDorPubLocation fetchType)
    {
        string pathPrefix = "tables-new";
        if (fetchType == BrateDorPubLocation.IN_PROGRESS)
        {
            pathPrefix = "tables-prog";
        }
        else if (fetchType == BrateDorPubLocation.REQUESTS)
        {
            pathPrefix = "tables-reqs";
        }
        else if (fetchType == BrateDorPubLocation.FULL)
        {
            pathPrefix = "tables-full";
        }
        return FirebaseDatabase.DefaultInstance.GetReference(pathPrefix + "/" + BrateDorUtils.GameTypeID(gameID) + "/v1");
    }

    /// <summary>
    /// FULL only sets its flag and subscribes to nothing. For NEW and IN_PROGRESS, ChildAdded and
    /// ChildChanged share one handler because both create or refresh a row.
    /// </summary>
    void StartFetchTables(GamesDatabase.GameType gameID, BrateDorPubLocation fetchType)
    {
        if (fetchType == BrateDorPubLocation.IN_PROGRESS)
        {
            if (isFetchingInProg)
            {
                return;
            }
            isFetchingInProg = true;
            Query queryLast5 = queryInProg = FetchQuery(gameID, fetchType);
            queryLast5.ChildAdded += FireEvInProgTableAddedChanged;
            queryLast5.ChildChanged += FireEvInProgTableAddedChanged;
            queryLast5.ChildRemoved += FireEvInProgTableDeleted;
        }
        else if (fetchType == BrateDorPubLocation.FULL)
        {
            if (isFetchingFull)
            {
                return;
            }
            isFetchingFull = true;
        }
        else if (fetchType == BrateDorPubLocation.NEW)
        {
            if(isFetchingNew)
            {
                return;
            }
            isFetchingNew = true;
            Query queryLast5 = queryNew = FetchQuery(gameID, fetchType);
            queryLast5.ChildAdded += FireEvNewTableAddedChanged;
            queryLast5.ChildChanged += FireEvNewTableAddedChanged;
            queryLast5.ChildRemoved += FireEvNewTableDeleted;
        }
        LCLog.Debug("StartFetchTables: " + fetchType);
    }

    void StopFetchingTables(GamesDatabase.GameType gameID, BrateDorPubLocation fetchType)
    {
        LCLog.Debug("StopFetchingTables: " + fetchType);
        // Handlers are removed from the filtered query they were added to in StartFetchTables.
        Query fireRefPubNumWatchUnder = fetchType == BrateDorPubLocation.NEW ? queryNew : queryInProg;
        // Null until StartFetchTables has run for this listing. The query fields are not cleared
        // afterwards, so a second stop simply removes handlers that are no longer attached.
        if (fireRefPubNumWatchUnder == null)
        {
            return;
        }
        // Any location other than NEW reads queryInProg above, but only IN_PROGRESS detaches
        // anything.
        if (fetchType == BrateDorPubLocation.NEW)
        {
            fireRefPubNumWatchUnder.ChildAdded -= FireEvNewTableAddedChanged;
            fireRefPubNumWatchUnder.ChildChanged -= FireEvNewTableAddedChanged;
            fireRefPubNumWatchUnder.ChildRemoved -= FireEvNewTableDeleted;
        }
        else if (fetchType == BrateDorPubLocation.IN_PROGRESS)
        {
            fireRefPubNumWatchUnder.ChildAdded -= FireEvInProgTableAddedChanged;
            fireRefPubNumWatchUnder.ChildChanged -= FireEvInProgTableAddedChanged;
            fireRefPubNumWatchUnder.ChildRemoved -= FireEvInProgTableDeleted;
        }
    }

    /// <summary>
    /// Sends the change to the NEW row map. The handler below does the same for in-progress rows.
    /// </summary>
    void FireEvNewTableAddedChanged(object sender, ChildChangedEventArgs args)
    {
        string ana = "FirEvAddChng";
        ProcessTableAddedChanged1(fireNewTableCells,args,ana);
    }

    void FireEvInProgTableAddedChanged(object sender, ChildChangedEventArgs args)
    {
        string ana = "FirEvAddChng";
        ProcessTableAddedChanged1(fireInProgTableCells, args, ana);
    }

    /// <summary>
    /// Database errors go to analytics and no row is touched. Otherwise the snapshot key and raw
    /// JSON are handed on in the same form that QuickFetchTables2 uses.
    /// </summary>
    void ProcessTableAddedChanged1(Dictionary<String, MlpTableCell> tableCellsDic, ChildChangedEventArgs args, String action)
    {
        if (args.DatabaseError != null)
        {
            LCAnalytics.DBErrEvent(eventAction, action, args.DatabaseError.Message);
            return;
        }
        if (args.Snapshot == null)
        {
            LCLog.Debug("FireEvTableAddedChanged: Null");
            return;
        }
        ProcessTableAddedChanged2(tableCellsDic, args.Snapshot.Key, args.Snapshot.GetRawJsonValue());
    }

    /// <summary>
    /// tableID is overwritten with the child key after parsing, because the key is what identifies
    /// the table. A known key refreshes its existing row in place. An unknown key instantiates a
    /// new row under fireTableObj.
    /// </summary>
    void ProcessTableAddedChanged2(Dictionary<String, MlpTableCell> tableCellsDic, String dataKey, String dataValue)
    {
        LCLog.Debug("ProcessTableDeleted(): " + dataKey);
        BrateDor.Db.TablesPub.Root tableEntry = JsonUtility.FromJson<BrateDor.Db.TablesPub.Root>(dataValue);
        tableEntry.tableID = dataKey;
        double unixTime = LCStorage.UnixTimeStamp().TotalMilliseconds;
        if (tableCellsDic.ContainsKey(dataKey))
        {
            MlpTableCell tableCell = tableCellsDic[dataKey];
            LCLog.Debug("FireEvTableAddedChanged: " + tableEntry.tableID + " : Update");
            if (tableCell && tableCell.gameObject && tableCell.gameObject.activeSelf)
            {
                tableCell.setupData(tableEntry, Game.gameType);
                DestroyAllPlayersNull(tableCellsDic, tableEntry, tableCell);
            }
        }
        else
        {
            // The template is activated only around Instantiate so the clone starts active, then
            // hidden again so the template never shows in the list.
            fireTableCellPrefab.gameObject.SetActive(true);
            MlpTableCell tableCell = Instantiate(fireTableCellPrefab, fireTableObj.transform, false);
            if (tableCell != null)
            {
                LCLog.Debug("FireEvTableAddedChanged: " + tableEntry.tableID + " : New");
                if (tableCell && tableCell.gameObject && tableCell.gameObject.activeSelf)
                {
                    tableCell.setupData(tableEntry, Game.gameType);
                    // The row is recorded only if the clone is active. An inactive clone stays in
                    // the hierarchy without a map entry.
                    tableCellsDic[dataKey] = tableCell;
                    DestroyAllPlayersNull(tableCellsDic, tableEntry, tableCell);
                }
            }
            fireTableCellPrefab.gameObject.SetActive(false);
        }
        ShowHideFetchingUI();
    }

    void DestroyAllPlayersNull(Dictionary<String, MlpTableCell> tableCellsDic, BrateDor.Db.TablesPub.Root tableEntry, MlpTableCell tableCell)
    {
    }

    /// <summary>
    /// Errors are only logged. A removal is applied to the NEW map here, and the handler below
    /// applies it to the in-progress map.
    /// </summary>
    void FireEvNewTableDeleted(object sender, ChildChangedEventArgs args)
    {
        string ana = "FirEvTabDel";
        if (args.DatabaseError != null)
        {
            LCAnalytics.DBErrEvent(eventAction, ana, args.DatabaseError.Message);
            return;
        }
        ProcessTableDeleted(args, fireNewTableCells);
    }

    void FireEvInProgTableDeleted(object sender, ChildChangedEventArgs args)
    {
        string ana = "FirEvTabDel";
        if (args.DatabaseError != null)
        {
            LCAnalytics.DBErrEvent(eventAction, ana, args.DatabaseError.Message);
            return;
        }
        ProcessTableDeleted(args, fireInProgTableCells);
    }

    /// <summary>
    /// The entry is removed from the map before its object is destroyed. Keys with no row are
    /// ignored, and the fetching UI is updated in either case.
    /// </summary>
    void ProcessTableDeleted(ChildChangedEventArgs args, Dictionary<String, MlpTableCell> tableCellsDic)
    {
        string childKey = args.Snapshot.Key;
        LCLog.Debug("ProcessTableDeleted(): " + childKey);
        if (tableCellsDic.ContainsKey(childKey))
        {
            MlpTableCell tableCell = tableCellsDic[childKey];
            tableCellsDic.Remove(childKey);
            Destroy(tableCell.gameObject);
        }
        ShowHideFetchingUI();
    }

    /// <summary>
    /// With no rows in either map, the "fetching" text is shown again. Once any row exists, the
    /// tables screen is forced on, even before the 7 second swap in UpdateFetchText, and the text
    /// is hidden.
    /// </summary>
    void ShowHideFetchingUI()
    {
        if (fireNewTableCells.Count == 0 && fireInProgTableCells.Count == 0)
        {
            fireFetchingText.gameObject.SetActive(true);
        }
        else
        {
            if (shortWaitScreen.activeSelf)
            {
                shortWaitScreen.SetActive(false);
            }
            if (!finalTablesScreen.activeSelf)
            {
                finalTablesScreen.SetActive(true);
            }
            fireFetchingText.gameObject.SetActive(false);
        }
    }
}
