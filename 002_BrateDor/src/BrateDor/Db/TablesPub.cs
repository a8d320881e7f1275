/*
 * Builds Firebase Realtime Database paths for public game tables and keeps the current table's
 * public data. A table sits in one of four lists, at <list>/<game type ID>/v1/<table ID>, with
 * children such as bz for seats, pr for join requests and tu for the last update time. Most path
 * members read curTablePubData and TablesPvt's current game type, so curTablePubData must be set
 * before they are used. MovePubRoomTable moves a table between lists when the host changes its
 * state. The nested classes turn table data into dictionaries for UpdateChildrenAsync.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Firebase.Database;
using Firebase.Extensions;

namespace BrateDor.Db
{
    public class TablesPub
    {
        private const String category = "TabPub";
        
        /// <summary>
        /// Root names of the four lists; every table path starts with one of them.
        /// </summary>
        public const string dbPathNew = "tables-new";
        public const string dbPathInProgress = "tables-prog";
        public const string dbPathFull = "tables-full";
        public const string dbPathRequests = "tables-reqs";
        
        /// <summary>
        /// Tracks the list the table is actually in. The desired location below decides which list
        /// the path members use.
        /// </summary>
        private static BrateDorPubLocation _currentPublicActLoc;
        public static BrateDorPubLocation curPubActualLocation
        {
            get { return _currentPublicActLoc; }
            set {
                // Analytics fires only on an actual change, so setting the same value again is
                // silent. MovePubRoomTable also compares against this value to skip a move to the
                // current list.
                if (_currentPublicActLoc != value)
                {
                    _currentPublicActLoc = value;
                    LCAnalytics.Event(category, "LocChangeActual " + (int) _currentPublicActLoc);
                }
            }
        }
        
        private static BrateDorPubLocation _currentPublicDesLoc;
        public static BrateDorPubLocation curPubDesiredLocation
        {
            get { return _currentPublicDesLoc; }
            set {
                // Unlike the actual location, every set is logged, even when the value is
                // unchanged.
                _currentPublicDesLoc = value;
                LCAnalytics.Event(category, "LocChangeDesired " + (int) _currentPublicDesLoc);
            }
        }

        /// <summary>
        /// Any value other than IN_PROGRESS, FULL or REQUESTS falls through to the last branch, so
        /// NEW and any unlisted value both map to tables-new.
        /// </summary>
        public static string dbPathLocation(BrateDorPubLocation location)
        {
            if (location == BrateDorPubLocation.IN_PROGRESS)
            {
                return dbPathInProgress;
            }
            else if (location == BrateDorPubLocation.FULL)
            {
                return dbPathFull;
            }
            else if (location == BrateDorPubLocation.REQUESTS)
            {
                return dbPathRequests;
            }
            else
            {
                return dbPathNew;
            }
        }
        
        /// <summary>
        /// Uses the same mapping as dbPathLocation but is driven by the desired location. Every
        /// path built from it follows curPubDesiredLocation, not the list the table is actually in.
        /// </summary>
        public static string dbPathCurrent
        {
            get
            {
                if (curPubDesiredLocation == BrateDorPubLocation.IN_PROGRESS)
                {
                    return dbPathInProgress;
                }
                else if (curPubDesiredLocation == BrateDorPubLocation.FULL)
                {
                    return dbPathFull;
                }
                else if (curPubDesiredLocation == BrateDorPubLocation.REQUESTS)
                {
                    return dbPathRequests;
                }
                else
                {
                    return dbPathNew;
                }
            }
        }
        
        /// <summary>
        /// Current table's public data; it stays null until assigned and is reset by
        /// clearExistingTableData.
        /// </summary>
        public static Root curTablePubData;
        /// <summary>
        /// Once this is cleared, every member that reads curTablePubData.tableID throws
        /// NullReferenceException until a new Root is assigned.
        /// </summary>
        public static void clearExistingTableData()
        {
            curTablePubData = null;
        }
        
        /// <summary>
        /// These three paths take the table ID from TablesPvt.curTableID and repeat the list names
        /// as literals. The tablePath members use curTablePubData.tableID and the constants
        /// instead, so MovePubRoomTable writes where the others read only while both hold the same
        /// table ID.
        /// </summary>
        public static string curTablePathNew
        {
            get 
            {
                return "tables-new/" 
                    + TablesPvt.curGameTypePathString
                    + "/v1/" + TablesPvt.curTableID;
            }
        }
  
        public static string curTablePathInProgress
        {
            get { return "tables-prog/"
                        + TablesPvt.curGameTypePathString
                        + "/v1/" + TablesPvt.curTableID;
            }
        }
        
        public static string curTablePathFull
        {
            get { return "tables-full/"
                        + TablesPvt.curGameTypePathString
                        + "/v1/" + TablesPvt.curTableID;
            }
        }
        
        /// <summary>
        /// Both digest paths are built on tablePathCurrent, so they sit under the desired list and
        /// need curTablePubData set.
        /// </summary>
        public static string curGameDigestActionsPath
        {
            get { return tablePathCurrent  + "/da"; }
        }
       
        public static string curGameDigestRoundsPath
        {
            get { return tablePathCurrent + "/dr"; }
        }
        
        #region Path Component Methods

        /// <summary>
        /// For example, location REQUESTS, game type ID G and table T1 give tables-reqs/G/v1/T1/pr.
        /// </summary>
        public static string tableReqRootPath(BrateDorPubLocation location, GamesDatabase.GameType gameType, string tableID)
        {
            return tablePath(location, gameType, tableID) + "/pr";
        }
        
        /// <summary>
        /// Without a location argument, the request root is always in the requests list, not in the
        /// desired one.
        /// </summary>
        public static string tableReqRootPath(GamesDatabase.GameType gameType, string tableID)
        {
            return tablePath(BrateDorPubLocation.REQUESTS, gameType, tableID) + "/pr";
        }
        
        public static string tableReqUserPath(BrateDorPubLocation location, GamesDatabase.GameType gameType, String tableID, String userID)
        {
            return tableReqRootPath(location, gameType, tableID) + "/" + userID;
        }
        
        public static string tableReqUserPath(GamesDatabase.GameType gameType, String tableID, String userID)
        {
            return tableReqRootPath(gameType, tableID) + "/" + userID;
        }
        
        /// <summary>
        /// Appends the signed-in user's fire ID as the last path segment.
        /// </summary>
        public static string tableReqCurUserPath(GamesDatabase.GameType gameType, String tableID)
        {
            return tableReqUserPath(gameType, tableID, BrateDorUtils.fireUserID);
        }
        
        public static string tableReqCurUserPath(BrateDorPubLocation location, GamesDatabase.GameType gameType, String tableID)
        {
            return tableReqUserPath(location, gameType, tableID, BrateDorUtils.fireUserID);
        }
        
        public static string tablePath(BrateDorPubLocation location, GamesDatabase.GameType gameType, String tableID)
        {
            return dbPathLocation(location)
                   + "/" + BrateDorUtils.GameTypeID(gameType)
                   + "/v1/" + tableID; 
        }
        
        /// <summary>
        /// Uses dbPathCurrent, so the list comes from curPubDesiredLocation.
        /// </summary>
        public static string tablePath(GamesDatabase.GameType gameType, String tableID)
        {
            return dbPathCurrent
                   + "/" + BrateDorUtils.GameTypeID(gameType)
                   + "/v1/" + tableID; 
        }
        
        /// <summary>
        /// Needs curTablePubData to be non-null; the game type comes from
        /// TablesPvt.curGameTypeEnum.
        /// </summary>
        public static string tablePathCurrent
        {
            get
            {
                return tablePath(TablesPvt.curGameTypeEnum, curTablePubData.tableID);
            }
        }
        
        /// <summary>
        /// Goes through the tableReqRootPath overload without a location, so this user's request
        /// path is under tables-reqs whatever the desired location is.
        /// </summary>
        public static string curGameTableReqUserPath(string userID)
        {
            return tableReqRootPath(TablesPvt.curGameTypeEnum, curTablePubData.tableID) + "/" + userID;
        }

        public static string curGameDbTableReqPath
        {
            get
            {
                return tableReqRootPath(BrateDorPubLocation.REQUESTS, TablesPvt.curGameTypeEnum, curTablePubData.tableID);
            }
        }
        
        public static string curGameDbPubPath
        {
            get
            {
                return tablePath(TablesPvt.curGameTypeEnum, curTablePubData.tableID);
            }
        }
        
        public static string curGameDbPlayersPath
        {
            get
            {
                return curGameDbPubPath + "/bz"; 
            }
        }

        /// <summary>
        /// Turns a 0-based seat index into the b1 to b4 child names that Benches uses. For example,
        /// index 2 gives .../bz/b3. The index is not checked here, and Benches defines only b1 to
        /// b4.
        /// </summary>
        public static string curGameDbPlayerPath(int index)
        {
            return curGameDbPlayersPath + "/b" + (index + 1); 
        }
        
        public static string curGameDbPlayerPath(BrateDorPubLocation location, int index)
        {
            return tablePath(location, TablesPvt.curGameTypeEnum, curTablePubData.tableID)
                + "/bz/b" + (index + 1); 
        }
        
        public static string curGameDbCurPlayerPath
        {
            get
            {
                // Seats are 0-based: the creator's 0 becomes b1.
                return curGameDbPlayerPath(TablesPvt.curPlayerPosition); 
            }
        }
        
        /// <summary>
        /// Location-specific form of the time path; the property below uses the desired list
        /// instead.
        /// </summary>
        public static string CurGameDbTimeActivePath(BrateDorPubLocation location)
        {
            return tablePath(location, TablesPvt.curGameTypeEnum, curTablePubData.tableID)
                            + "/tu"; 
        }
        
        public static string curGameDbTimeActivePath
        {
            get
            {
                return curGameDbPubPath + "/tu"; 
            }
        }
        #endregion

        #region Move Table Management
        
        /// <summary>
        /// Moves the current table's public record to another list. A non-host only records the new
        /// location locally. The host writes the record to the target path and removes it from the
        /// other two lists, counting the three results. The actual location is set before the
        /// writes and put back if any of them fails.
        /// </summary>
        public static void MovePubRoomTable(BrateDorPubLocation newLocation)
        {
            const string action = "MovePubRoom";
            
            string logState = ((int)curPubActualLocation) + " TO " + ((int)newLocation);
            
            if (curTablePubData == null)
            {
                LCAnalytics.Event(category, action, "NoTable");
                return;
            }

            if (newLocation == curPubActualLocation)
            {
                LCLog.Debug("MovePubRoomTable(): Ignore same state: " + logState);
                return;
            }

            // Only the host writes to the database. Other clients just follow the new location,
            // and the setter logs that change.
            if (!LCMultiplayer.AmIHost())
            {
                curPubActualLocation = newLocation;
                return;
            }
            
            LCAnalytics.Event(category, action, logState + " Start");

            string newDBPath = String.Empty;
            // Candidate paths to delete. The target is taken out after the switch, leaving the two
            // lists the table must leave.
            List<String> removeDBPath = new List<string>()
            {
                TablesPub.curTablePathNew,
                TablesPub.curTablePathInProgress,
                TablesPub.curTablePathFull
            };
            // Used for log labels only. A label is looked up by its path's index in removeDBPath,
            // so after both removals the two lists must still line up. That holds when each list's
            // enum integer equals its position here.
            List<int> removeDBLogStates = new List<int>()
            {
                0,
                1,
                2
            };

            // Target for the Create
            Dictionary<String, object> pushData = curTablePubData.fireTabPubDic();
            // A table is moved only between the three lists; REQUESTS is not one of them.
            switch (newLocation)
            {
                // pushData above is built before any write, so it holds the seat names from
                // Game.curGame at this moment and a server timestamp for tu.
                case BrateDorPubLocation.NEW:
                    newDBPath = TablesPub.curTablePathNew;
                    break;

                case BrateDorPubLocation.IN_PROGRESS:
                    newDBPath = TablesPub.curTablePathInProgress;
                    break;

                case BrateDorPubLocation.FULL:
                    newDBPath = TablesPub.curTablePathFull;
                    break;

                // REQUESTS and any other value end here, before the actual location changes or
                // anything is written.
                default:
                    LCAnalytics.Event(category, action, logState + " Invalid");
                    return;
            }

            // Remove those paths which will not be deleted
            removeDBPath.Remove(newDBPath);
            // List.Remove above deleted the first equal string, which is the target path, and its
            // label is dropped here. For example, a move to FULL leaves the new and in-progress
            // paths to delete.
            removeDBLogStates.Remove((int)newLocation);
            
            // Three operations report into these counters: one update and two removals. Each
            // callback adds to one counter, and the callback that brings the sum to 3 decides the
            // outcome.
            int success = 0;
            int failed = 0;

            BrateDorPubLocation restoreFailedLocation = curPubActualLocation; // In case it failed, revert back here
            // Set before any write so callers see the new list at once.
            curPubActualLocation = newLocation;
            // UpdateChildrenAsync at the target path writes dr, da, bz and tu and leaves any other
            // children there in place.
            FirebaseDatabase.DefaultInstance
                .GetReference(newDBPath)
                .UpdateChildrenAsync(pushData)
                .ContinueWithOnMainThread(task =>
                {
                    String err = BrateDorUtils.taskErrorMsg(task);
                    if (String.IsNullOrEmpty(err))
                    {
                        LCAnalytics.Event(category, "Insert Sucs " + ((int)newLocation));
                        
                        // The counters are shared by the callbacks, which all run on the main
                        // thread.
                        success += 1;
                    }
                    else
                    {
                        Dictionary<string, object> logData = new Dictionary<string, object>() {{"ErrorMsg", err}};
                        
                        LCAnalytics.Event(category, "Insert Fail " + ((int) newLocation), logData);

                        failed += 1;
                    }
                    
                    // check for completion
                    if ((success + failed) == 3)
                    {
                        // Either the insert or a removal may finish last, and only that callback
                        // finds the sum at 3. So for each move, exactly one of the two completion
                        // blocks acts, and Fail1 or Sucs1 means the insert finished last.
                        if (failed > 0)
                        {
                            //Someting er, revert back to the old state
                            curPubActualLocation = restoreFailedLocation;
                            LCAnalytics.Event(category, action, "Fail1");
                        }
                        else
                        {
                            LCAnalytics.Event(category, action, "Sucs1");
                        }
                   }
                });

            // Delete All requests paths, except the input
            foreach (string remPath in removeDBPath)
            {
                // Read before the callback is created, so each closure captures its own path's
                // label.
                int logState2 = removeDBLogStates[removeDBPath.IndexOf(remPath)];
                
                // RemoveValueAsync deletes the whole table node in that list, including all its
                // children.
                FirebaseDatabase.DefaultInstance
                    .GetReference(remPath)
                    .RemoveValueAsync()
                    .ContinueWithOnMainThread(task =>
                    {
                        String err = BrateDorUtils.taskErrorMsg(task);
                        if (String.IsNullOrEmpty(err))
                        {
                            LCAnalytics.Event(category, action, "Remove Sucs " + logState2);

                            LCLog.Debug("MovePubRoomTable: Remove: Success: " + remPath);

                            success += 1;
                        }
                        else
                        {
                            Dictionary<string, object> logData = new Dictionary<string, object>() {{"ErrorMsg", err}};
                            LCAnalytics.Event(category, action, "Remove Err " + logState2, logData);

                            LCLog.Debug("MovePubRoomTable: Remove: Error: " + remPath + " : " + err);

                            failed += 1;
                        }
                        
                        
                        // check for completion
                        if ((success + failed) == 3)
                        {
                        // Mirrors the insert's check; Fail2 or Sucs2 means a removal finished
                        // last.
                        if (failed > 0)
                        {
                            //Someting er, revert back to the old state
                            LCAnalytics.Event(category, action, "Fail2");
                            curPubActualLocation = restoreFailedLocation;
                        }
                        else
                        {
                            LCAnalytics.Event(category, action, "Sucs2");
                        }
                        }
                    });
            }
        }
        
        #endregion -- Move Table Management
        
        
        #region Push Data Mgr

        /// <summary>
        /// Adds one multi-path entry. The key is the full path to tu in the given list, and
        /// ServerValue.Timestamp makes the server fill in its own time when the update is written.
        /// </summary>
        public static void InsertTableLastActivePub(Dictionary<string, object> pushData, BrateDorPubLocation location)
        {
            pushData[CurGameDbTimeActivePath(location)] = ServerValue.Timestamp;
        }
        
        public static void InsertTableLastActivePub(Dictionary<string, object> pushData)
        {
            // Same entry, for the list chosen by curPubDesiredLocation.
            pushData[curGameDbTimeActivePath] = ServerValue.Timestamp; 
        }
        #endregion -- Push Data Mgr
        
        #region Root Defs
        /// <summary>
        /// Public table record. JsonUtility reads tableID and the [SerializeField] private fields,
        /// but it does not handle Dictionary, so pr is not filled from the JSON.
        /// </summary>
        [System.Serializable]
        public class Root
        {
            public String tableID;
            
            [SerializeField]
            private int da; // digestActions

            [SerializeField]
            private int dr; //digestRounds
            
            [SerializeField]     
            private long tu; //timePartieUpdated
            
            [SerializeField]     
            private Benches bz = new Benches(); //players

            private Dictionary<String, BenchRequestMain> _tableReq = new Dictionary<string, BenchRequestMain>();

            /// <summary>
            /// Refuses null and logs it, so bz stays usable by fireTabPubDic.
            /// </summary>
            public Benches benches
            {
                get
                {
                    return this.bz;
                }
                set
                {
                    if (value != null)
                    {
                        this.bz = value;
                    }
                    else
                    {
                        LCAnalytics.Event(category, "Bz Null Denied");
                    }
                }
            }
            
            public int digestActions
            {
                get
                {
                    return this.da;
                }
                set
                {
                    this.da = value;
                }
            }
            public int digestRounds
            {
                get
                {
                    return this.dr;
                }
                set
                {
                    this.dr = value;
                }
            }   
            /// <summary>
            /// Holds the value read back. fireTabPubDic sends the server timestamp instead of this
            /// field.
            /// </summary>
            public long timePartieUpdated
            {
                get
                {
                    return tu;
                }
                set
                {
                    tu = value;
                }
            }

            public Dictionary<String, BenchRequestMain> pr 
            {
                get
                {
                    return _tableReq;
                }
                set
                {
                    if (value != null)
                    {
                        this._tableReq = value;
                    }
                    else
                    {
                        LCAnalytics.Event(category, "Tr Null Denied");
                    }
                }
            }

            #region NEW
            /// <summary>
            /// Takes the creator as seat b1, position 0.
            /// </summary>
            public void setupRoomCreateDefaults(string key)
            {
                tableID = key;
                // Puts the local player's name in seat 1. fireBzDic replaces it when Game.curGame
                // has players.
                benches.player1.nf = LCPlayerAuth.plName();

                TablesPvt.curPlayerPosition = 0;
            }
            
            /// <summary>
            /// Returns null for a null object or key. The node key becomes tableID, overriding any
            /// tableID in the JSON, because the table ID is the node's name in the path.
            /// </summary>
            public static Root CreateRoomListObjWithJsonObj(JSONObject roomObj, string key)
            {
                if ((roomObj == null) || (key == null))
                {
                    return null;
                }
                
                Root room = JsonUtility.FromJson<Root>(roomObj.ToString());
                if (room != null)
                {
                    room.tableID = key;
                }

                return room;
            }
            
            public Dictionary<string, object> fireTabPubCreateDic(string key)
            {
                // Setup runs first so tableID, the seat 1 name and the player position are in
                // place before the dictionary is built.
                setupRoomCreateDefaults(key);
                return fireTabPubDic();
            }
            
            /// <summary>
            /// Contains only dr, da, bz and tu. tableID is the node key in the path and pr lives
            /// under its own child, so neither is written. tu is always ServerValue.Timestamp, not
            /// the stored value.
            /// </summary>
            public Dictionary<string, object> fireTabPubDic()
            {
                Dictionary<string, object> rtnDic = new Dictionary<string, object>();

                rtnDic ["dr"] = digestRounds;
                rtnDic ["da"] = digestActions;
                rtnDic ["bz"] = bz.fireBzDic();

                rtnDic  ["tu"] = ServerValue.Timestamp;
                return rtnDic; 
            }
            #endregion

        }        
        #endregion
        
        #region Benches Defs
        /// <summary>
        /// Holds four seats, b1 to b4, named as they are in the database. Each getter replaces a
        /// null field with a new empty seat, so player1 to player4 never return null.
        /// </summary>
        [System.Serializable]
        public class Benches
        {
            [SerializeField]
            private BenchPlayer b1 = new BenchPlayer();
            [SerializeField]    
            private BenchPlayer b2 = new BenchPlayer();

            [SerializeField]    
            private BenchPlayer b3 = new BenchPlayer();

            [SerializeField]    
            private BenchPlayer b4 = new BenchPlayer();

            #region Object Lifecycle
            
            public BenchPlayer player1
            {
                get
                {
                    if (this.b1 == null)
                    {
                        this.b1 = new BenchPlayer();
                    }
                    return this.b1;
                }
                set
                {
                    // Null assignments are refused and logged, and the seat keeps its current
                    // value; seats 2 to 4 behave the same.
                    if (value != null)
                    {
                        this.b1 = value;
                    }
                    else
                    {
                        LCAnalytics.Event(category, "B1 Null Denied");
                    }
                }
            }

            public BenchPlayer player2
            {
                get
                {
                    if (this.b2 == null)
                    {
                        this.b2 = new BenchPlayer();
                    }
                    return this.b2;
                }
                set
                {
                    if (value != null)
                    {
                        this.b2 = value;
                    }
                    else
                    {
                        LCAnalytics.Event(category, "B2 Null Denied");
                    }
                }
            }
            
            public BenchPlayer player3
            {
                get
                {
                    if (this.b3 == null)
                    {
                        this.b3 = new BenchPlayer();
                    }
                    return this.b3;
                }
                set
                {
                    if (value != null)
                    {
                        this.b3 = value;
                    }
                    else
                    {
                        LCAnalytics.Event(category, "B3 Null Denied");
                    }
                }
            }
            
            public BenchPlayer player4
            {
                get
                {
                    if (this.b4 == null)
                    {
                        this.b4 = new BenchPlayer();
                    }
                    return this.b4;
                }
                set
                {
                    if (value != null)
                    {
                        this.b4 = value;
                    }
                    else
                    {
                        LCAnalytics.Event(category, "B4 Null Denied");
                    }
                }
            }
            
            /// <summary>
            /// Maps 0-based positions to seats. For example, 0 gives player1 and 3 gives player4,
            /// while anything else, such as -1 or 4, gives null.
            /// </summary>
            public BenchPlayer PlayerAt(int index)
            {
                if (index == 0)       { return player1; }
                else if (index == 1)  { return player2; }
                else if (index == 2)  { return player3; }
                else if (index == 3)  { return player4; }
                else { return null; }
            }
            #endregion
            
            /// <summary>
            /// Refreshes each seat's name from Game.curGame, then returns b1 to b4, each as its own
            /// fireDic map.
            /// </summary>
            public Dictionary<string, object> fireBzDic()
            {
                Dictionary<string, object> rtnDic = new Dictionary<string, object>();
                
                // The game and its players can be null, if for example when the table is just created
                if (Game.curGame != null && Game.curGame.players != null && Game.curGame.players.Count > 0)
                {
                    // Once any player exists, indexes 0 to 3 are all read, so the list must then
                    // hold at least four entries.
                    Player player = Game.curGame.players[0];
                    if (player.FullyJoined())
                    {
                        player1.nf = player.name;
                    }
                    else
                    {
                        // A seat whose player has not fully joined gets a null name. In a Firebase
                        // update, a null value removes that child.
                        player1.nf = null;
                    }

                    player = Game.curGame.players[1];
                    if (player.FullyJoined())
                    {
                        player2.nf = player.name;
                    }
                    else
                    {
                        player2.nf = null;
                    }
                
                    player = Game.curGame.players[2];
                    if (player.FullyJoined())
                    {
                        player3.nf = player.name;
                    }
                    else
                    {
                        player3.nf = null;
                    }
                
                    player = Game.curGame.players[3];
                    if (player.FullyJoined())
                    {
                        player4.nf = player.name;
                    }
                    else
                    {
                        player4.nf = null;
                    }
                }

                // Each seat is written as a nested map, for example b1 = { nf: name }.
                rtnDic["b1"] = player1.fireDic();
                rtnDic ["b2"] = player2.fireDic();
                rtnDic ["b3"] = player3.fireDic();
                rtnDic ["b4"] = player4.fireDic(); 
    
                return rtnDic; 
            }            
        }
        #endregion
        
        #region Player Defs
        [System.Serializable]
        public class BenchPlayer
        {
            public string nf; // network id
            
            public Dictionary<string, object> fireDic()
            {
                Dictionary<string, object> rtnDic = new Dictionary<string, object>();
                
                rtnDic ["nf"] = nf; //network id 
  
                return rtnDic; 
            }        
        }

        #endregion

        #region Benches Defs
        /// <summary>
        /// Join request stored under a table's pr map. [NonSerialized] makes JsonUtility skip
        /// baseData, so only ed and tu come from the JSON.
        /// </summary>
        [System.Serializable]
        public class BenchRequestMain
        {
            public String ed;   // encrypted Data

            [NonSerialized]
            public BenchRequestEncrypto baseData = new BenchRequestEncrypto();

            /// <summary>
            /// Holds the value read back. fireDic sends the server timestamp instead of this field.
            /// </summary>
            public long tu;
            public Dictionary<string, object> fireDic()
            {
                Dictionary<string, object> rtnDic = new Dictionary<string, object>();
                
                rtnDic [ "ed" ] = ed; // encrypted data 
                rtnDic [ "tu" ] = ServerValue.Timestamp; // set the update time each time we write this request
  
                return rtnDic; 
            }        
        }
        
        /// <summary>
        /// BenchRequestEncrypto.fireDic writes vs as this integer, so these numbers are stored
        /// values. Renumbering them would misread requests already in the database.
        /// </summary>
        public enum RequestStatus
        {
            CREATED = 0,
            
            SUCCESS = 1,
            
            // Error states, usually the client will update
            CHALLENGE = 11,
            HANDSHAKE = 12,
            
            FULL = 21,
            DENIED = 22,
            ERROR = 23
        }
        
        /// <summary>
        /// Request details that fireDic writes as one flat map, with one key per field.
        /// </summary>
        [System.Serializable]
        public class BenchRequestEncrypto
        {
            public String ub;   //facebook id
           
            public String nf;   //   name
            public String sv; // Skin ID
            public String sc; // Boat Sail Card SKin ID
            public String sh; // Boat Hull SKin ID
        
            public int po;  // Player Join Order Position
            
            public RequestStatus vs;   // validation status
            
            public Dictionary<string, object> fireDic()
            {
                Dictionary<string, object> rtnDic = new Dictionary<string, object>();
                
                rtnDic [ "ub" ] = ub;  //facebook id
                
                rtnDic [ "nf" ] = nf; //network id
                rtnDic [ "sv" ] = sv; //skin v
                rtnDic [ "sc" ] = sc; //skin t
                rtnDic [ "sh" ] = sh; //skin hull
                
                rtnDic [ "po" ] = po; //player positon
                
                // Cast to int so the database holds the RequestStatus number; for example, DENIED
                // is stored as 22.
                rtnDic [ "vs" ] = (int)vs;
 
                return rtnDic; 
            }        
        }

        #endregion
    }
}
