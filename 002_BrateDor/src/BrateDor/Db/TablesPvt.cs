/*
 * Tracks the one private table this client is in, builds its Realtime Database paths and holds the
 * local copy of its data. Setting curTableID or curGameTypeEnum also writes the value into the
 * public profile's gm record, which keeps the user's game pointer in step with the paths.
 * CreateNewTable picks the game type, generates a new key, builds fresh Root objects and queues
 * four multi-path update steps on LCFireService. LoadExistingTableData and setPlayerIDAtPos later
 * fill the local Root from server data. clearExistingTableData resets the static state, after
 * which isInAnyMlpGame reports false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Firebase.Database;
using Firebase.Auth;

using BrateDor.Db;
using BrateDor.Multiplayer;

// Only allow one table join at a time to avoid conflict and for sanity
namespace BrateDor.Db {
	public class TablesPvt {
		private const string category = "TabPvt";

		// TableID Variable
		private static string _tableIDPvt;
		/// <summary>
		/// Every path below is built from this value, so it must be set before any of them is read;
		/// a null ID gives a path that ends in "/v1/".
		/// </summary>
		public static string curTableID {
			get {
				return _tableIDPvt;
			}
			// Also stores the ID as gm.pi in the cached public profile, which is loaded from
			// PlayerPrefs on first use; the profile isn't saved back to storage here.
			set {
				_tableIDPvt = value;
				UsersPub.myPubProfile.gm.pi = value;
			}
		}

		private static GamesDatabase.GameType _gameTypePvt;
		public static GamesDatabase.GameType curGameTypeEnum {
			get {
				return _gameTypePvt;
			}
			set {
				// The type also goes into gm.ge, and curGameTypePathString, and with it every
				// table path, changes to match.
				_gameTypePvt = value;
				UsersPub.myPubProfile.gm.ge = _gameTypePvt;
			}
		}

		public static string curGameTypePathString {
			get  {
				return BrateDorUtils.GameTypeID (curGameTypeEnum);
			}
		}

		//Table/

		public const string dbPath = "tables-pvt";
		//Table/v1/gameType/
		public static string curGameDbPvtPath {
			get {
				// For example, game type ID "x" and table ID "k1" give "tables-pvt/x/v1/k1"; the
				// sub-node paths below append a two-letter key to this.
				return "tables-pvt/" + curGameTypePathString + "/v1/" + curTableID;
			}
		}

		//Table/v1/gameType/chatID/jz/
		public static string curGameDbChatsPath {
			get {
				return curGameDbPvtPath + "/jz";
			}
		}


		//Table/v1/gameType/chatID/pr/
		public static string curGameDbDataPath {
			get {
				return curGameDbPvtPath + "/pr";
			}
		}

		//Table/v1/gameType/chatID/fm/
		public static string curGameDbFeedPath {
			get {
				return curGameDbPvtPath + "/fm";
			}
		}

		//Table/v1/gameType/chatID/oa/
		public static string curGameDbCurPlayerPath {
			get {
				return curGameDbPlayerPath(BrateDorUtils.fireUserID);
			}
		}
		/// <summary>
		/// Seat node of one user under oa, such as ".../v1/k1/oa/&lt;fireID&gt;", whose value is
		/// that user's access letter.
		/// </summary>
		public static string curGameDbPlayerPath(string fireID) {
			return curGameDbPlayersPath+"/"+fireID;
		}
		public static string curGameDbPlayersPath {
			get {
				return curGameDbPvtPath + "/oa";
			}
		}

		//Table/v1/gameType/chatID/po/
		public static string curGameDbPositionPath {
			get {
				return curGameDbPvtPath + "/po";
			}
		}

		//Table/v1/gameType/chatID/tu/
		public static string curGameDbTimeActivePath {
			get {
				return curGameDbPvtPath + "/tu";
			}
		}

		// Local variables
		public static Root curTablePvtData;
		public static int curPlayerPosition = 0;

		public static int playersCount {
			// Counts the users holding an access letter in owlToAccess; 0 while no table data is
			// loaded.
			get {
				if (curTablePvtData != null)
					return curTablePvtData.owlToAccess.Count;
				return 0;
			}
		}

		// Get table reference for current game
		private static DatabaseReference curGameDBRef() {
			// Same node as curGameDbPvtPath, built as a reference from chained Child calls instead
			// of a string.
			return FirebaseDatabase.DefaultInstance.GetReference (dbPath).Child (TablesPvt.curGameTypePathString).Child("v1").Child(TablesPvt.curTableID);
		}

		// Setup Table for Human UI and Firebase game
		public static LCFireQueue CreateNewTable(GamesDatabase.GameType gameType, out string errorMsg) {
			string action = "CreateNwTab";

			// Both public location markers are set to NEW before the ID checks, so they change
			// even when creation is refused.
			TablesPub.curPubActualLocation = BrateDorPubLocation.NEW;
			TablesPub.curPubDesiredLocation = BrateDorPubLocation.NEW;

			errorMsg = null;

			// A missing Facebook or Firebase user ID returns a null queue with errorMsg set, and
			// no table state is created.
			if (string.IsNullOrEmpty(BrateDorUtils.faceUserID)) {
				LCAnalytics.Event(category, action, "NoFaceID");
				errorMsg = "No Facebook ID";
				return null;
			}

			string fireUserID = BrateDorUtils.fireUserID;
			if (string.IsNullOrEmpty(fireUserID)) {
				LCAnalytics.Event(category, action, "NoFireID");
				errorMsg = "No Firebase ID";
				return null;
			}

			LCAnalytics.Event(category, action, "Start");

			// Must come before the Push below: the game type picks the path segment under which
			// the key is generated, and the setter puts it into gm.ge for Step1.
			curGameTypeEnum = gameType;
			//Get a unique key
			curTableID = FirebaseDatabase.DefaultInstance.GetReference (dbPath).Child (curGameTypePathString).Child("v1").Push().Key;
            //Create new table for Human
			curTablePvtData = new Root ();
			// Push only generates a unique child key and writes nothing; the public record reuses
			// that key as its tableID.
			TablesPub.curTablePubData = new TablesPub.Root ();
            //Local and game ID's are the same
			TablesPub.curTablePubData.tableID = curTableID;

            // Query hosted game updates
			string queueName = "HostGame";
			// Drops any earlier HostGame queue from both the pending and processed lists, so only
			// this one stays under that name.
			LCFireService.queuedMsgs.RemoveAll(x => x.queueName == queueName );
			LCFireService.processedMsgs.RemoveAll(x => x.queueName == queueName );
			LCFireQueue queue = new LCFireQueue(queueName);

			Dictionary<string, object> step1 = new Dictionary<string, object> ();
			// gm already carries the new table ID and game type through the two setters above.
			step1.Add(UsersPub.curUserDbMultiplayerPath, UsersPub.myPubProfile.gm.fireDic()); // pi for Game board
			step1.Add(UsersPub.curPlayerDbTimeActivePath, ServerValue.Timestamp);
			queue.msgs.Add(new LCFireMsg("Step1", step1));

			// setupCreateDefaults runs first here, so payload 1 holds the host's oa entry with
			// letter "Z".
			Dictionary<string, object> step2 = curTablePvtData.firePvtCreatePayload1(curTableID);
			queue.msgs.Add(new LCFireMsg("Step2", step2));

			// Writes the host's fireID into seat po/A and stamps the table's tu with server time.
			Dictionary<string, object> step3 = curTablePvtData.firePvtCreatePayload2();
			queue.msgs.Add(new LCFireMsg("Step3", step3));

			// Changes the host's letter from "Z" to "A" both locally and in oa, so the local Root
			// ends with oa = {host: "A"}; the public table record is written in the same step.
			Dictionary<string, object> step4 = curTablePvtData.firePvtCreatePayload3();
			step4.Add(TablesPub.curGameDbPubPath, TablesPub.curTablePubData.fireTabPubCreateDic(curTableID));
			queue.msgs.Add(new LCFireMsg("Step4", step4));

			// The queue goes onto LCFireService's pending list, and the caller gets the same
			// object back.
			LCFireService.queuedMsgs.Add(queue);
			return queue;
		}

		public static bool isInAnyMlpGame() {
			// True whenever curTablePvtData is set; CreateNewTable sets it and
			// clearExistingTableData clears it.
			if (TablesPvt.curTablePvtData != null) {
				return true;
			}
			return false;
		}

		public static void clearExistingTableData() {
			TablesPvt.curPlayerPosition = 0;
			// Assigning null through the setter also writes null into gm.pi.
			TablesPvt.curTableID = null;
			TablesPvt.curTablePvtData = null;

			TablesPub.clearExistingTableData ();
		}

		public static void kickUser(int userPosition) {
			string action = "KikUsr";
			// Refused when the position is the caller's own seat or when no table ID is set.
			if (userPosition == TablesPvt.curPlayerPosition) {
				LCAnalytics.Event(category, action, "Self Deny");
				return;
			}

			if (String.IsNullOrEmpty(TablesPvt.curTableID)) {
				LCAnalytics.Event(category, action, "NoTab Deny");
				return;
			}

			LCAnalytics.Event(category, action, "Start");
			Dictionary<string, object> updateChildren = new Dictionary<string, object> ();
			// Clears the kicked user's public seat when the table holds more than its host; the
			// user's last-active time is written either way.
			if (TablesPvt.curTablePvtData.owlToAccess.Count > 1) {
				updateChildren [TablesPub.curGameDbPlayerPath(userPosition)] = null;
			}
			// Uses the local user's own tu path, which is built from fireUserID, not the kicked
			// user's.
			UsersPub.InsertUserLastActive (updateChildren);
			// Sent as one multi-path update from the root, so the keys apply together; the outcome
			// only reaches analytics.
			FirebaseDatabase.DefaultInstance.RootReference.UpdateChildrenAsync(updateChildren).ContinueWith (task => {
				string errorMsg = BrateDorUtils.taskErrorMsg(task);
				if (string.IsNullOrEmpty(errorMsg)) {
					LCAnalytics.Event(category, action, "Sucs");
				} else {
					LCAnalytics.ErrorEvnt(category, action, errorMsg);
				}
			});
		}

		// New way to insert, all requests to this control to ensure things are inserted
		// properly
		public static void InsertTableLastActivePvt (Dictionary<string, object> pushData) {
			// Adds the table's tu path with a server timestamp placeholder to the caller's update
			// dictionary; nothing is sent here.
			pushData[TablesPvt.curGameDbTimeActivePath] = ServerValue.Timestamp;
		}

		// Called by: Firebase sent owl info.
		// Called by: setup.boardSetup()
		// Needed to allow for changes in sequence between join and create
		public static bool setPlayerIDAtPos(int pos, string playerID) {
			// Returns false when no table is loaded, or when the position maps to no letter; in
			// both cases nothing changes.
			if (TablesPvt.curTablePvtData == null)
				return false;

			var keyPrefix = BrateDorUtils.PlrPosToKeyPrefix(pos);

			if (!string.IsNullOrEmpty(keyPrefix)) {
				// Records the player both ways: fireID to seat letter, and seat letter to fireID.
				TablesPvt.curTablePvtData.owlToAccess[playerID] = keyPrefix;
				TablesPvt.curTablePvtData.positionToOwl[keyPrefix] = playerID;
				return true;
			}
			return false;
		}

		public static string playerIDAtPos(int pos) {
			if (TablesPvt.curTablePvtData == null)
				return null;

			string str;
				// An unfilled seat leaves str null, which is returned.
				TablesPvt.curTablePvtData.positionToOwl.TryGetValue(BrateDorUtils.PlrPosToKeyPrefix(pos), out str);
			return str;
		}

		public static List<int> existingPositionsForOwl(string fireID) {
			LCLog.Debug (" ---  Check if needed ---");

			List<int> positions = new List<int> ();
			return positions;
		}



		// ************************************************************
		//
		// Primary data structure for the Realtime Database
		//
		// ************************************************************

		public class Root {
			//v1/<gameType>/<chatID> ...........(Replaced with tableID)
			public string tableID;

			// Append Only
			//v1/<gameType>/<tableID> ...........(fm: hMoveNO:class TablesPvt.Root.FeedPost)
			public Dictionary<string, FeedPost> fm = new Dictionary<string, FeedPost>();

			// Append Only
			//v1/<gameType>/<chatID>/oa/ ........(fm: FireID String: Current Player)
			private Dictionary<string, string> oa = new Dictionary<string, string>();
			/// <summary>
			/// Returns the oa dictionary itself, so callers change the table data directly through
			/// it.
			/// </summary>
			public Dictionary<string, string> owlToAccess {
				get {
					return oa;
				}
			}

			// Append Only
			//v1/<gameType>/<chatID>/po/ ........(fm: FireID String: Current Player)
			private Dictionary<string, string> po = new Dictionary<string,string>();
			public Dictionary<string, string> positionToOwl {
				get {
					return po;
				}
			}

			// Append Only
			//v1/<gameType>/<chatID>/tu/ ........(fm: (long)DateTime)
			public long tu;

			/// <summary>
			/// Sets tableID and gives the current user access letter "Z" in oa.
			/// </summary>
			public void setupCreateDefaults (string key) {//_______________________________CreateInTable
				tableID = key;
				owlToAccess [BrateDorUtils.fireUserID] = "Z";
			}

			// Create initial game actionsGrouped for firebase
			public Dictionary<string, object> firePvtCreatePayload1(string key) {//___________________CreateInTable
				setupCreateDefaults (key);

				Dictionary<string, object> firePayload = new Dictionary<string, object> ();

				// On a Root just created by CreateNewTable, oa holds only the host, so this yields
				// a single path key.
				foreach(string key1 in owlToAccess.Keys) {
					firePayload [TablesPvt.curGameDbPvtPath + "/oa/" + key1] = owlToAccess [key1];
				}

				return firePayload;
			}

			// Create initial game actionsGrouped for firebase
			public Dictionary<string, object> firePvtCreatePayload2() {//___________________CreateInTable
				Dictionary<string, object> firePayload = new Dictionary<string, object> ();

				firePayload [TablesPvt.curGameDbPvtPath + "/po/A"] = BrateDorUtils.fireUserID;
				firePayload [TablesPvt.curGameDbPvtPath + "/tu"] = ServerValue.Timestamp;

				return firePayload;
			}

			public Dictionary<string, object> firePvtCreatePayload3() {//___________________CreateInTable
				Dictionary<string, object> firePayload = new Dictionary<string, object> ();

				owlToAccess [BrateDorUtils.fireUserID] = "A";
				firePayload [TablesPvt.curGameDbPvtPath + "/oa/" + BrateDorUtils.fireUserID] = "A";

				return firePayload;
			}

            // Called by: Firebase initial Load.
            // Called by: Firebase.watchTableList()
			public bool LoadExistingTableData(JSONObject tableData, bool overWriteAllowed) {//_____Existing Join
				// Merges fm, oa and tu from a table snapshot into this Root. Each section has its
				// own try block, so a failure in one still lets the others load, and any caught
				// exception makes the result false. po isn't read here.
				string action = "LoadExTabData";
				bool success = true;
				if (tableData == null) {
					LCAnalytics.Event(category, action, "DeniedNull");
					return false;
				}

				LCAnalytics.Event(category, action, "Start");

				try {
					// Existing feed entries are kept unless overWriteAllowed is set. New or
					// overwritten entries are stored only when ed is non-empty. With overwrite,
					// keys missing from the snapshot stay in fm; fm is cleared only when its node
					// is absent or empty.
					if (tableData.HasField ("fm")) {
						LCLog.Debug ("LoadExistingTableData(): fm present");
						JSONObject jsonFeeds = tableData.GetField ("fm");
						if (jsonFeeds != null && jsonFeeds.IsObject && jsonFeeds.Count > 0) {
							LCLog.Debug ("LoadExistingTableData(): fm Entry present");
							foreach (string key in jsonFeeds.keys) {
								LCLog.Debug("LoadExistingTableData(): movekey process: " + key);
								FeedPost existPost = null;
								fm.TryGetValue(key, out existPost);
								if (existPost == null || overWriteAllowed) {
									var feedStrData = jsonFeeds.GetField (key).ToString ();
									// JsonUtility fills only ed and tc, so postKey is set from the
									// snapshot key.
									FeedPost postPld = JsonUtility.FromJson<FeedPost>(feedStrData);
									postPld.postKey = key;
									LCLog.Debug("feedStrData: " + feedStrData + " : Output >" + postPld);
					 				if (!String.IsNullOrEmpty(postPld.ed)) {//____________________ Decrypt and load main board data
										LCLog.Debug("TablesPvt: loadData: actionMain: Load: " + key);
										// ed is passed through LCFireGame.CleanUpString, and the
										// result is parsed as FeedDecData into baseData.
										var feedDecripted = LCFireGame.CleanUpString(postPld.ed);
										postPld.baseData = JsonUtility.FromJson<FeedDecData> (feedDecripted);
										fm [key] = postPld;
				 					} else {
										LCLog.Debug("TablesPvt: loadData: actionMain: ignore 1: " + key);
				 					}
								} else {
									LCLog.Debug("TablesPvt: loadData: actionMain: ignore 2: " + key + " : " + existPost.baseData.fi + " : " + existPost.baseData.ad + " : " + existPost.tc);
								}
							}
						} else if (overWriteAllowed) {
							LCLog.Debug ("TablesPvt: loadData: actionMain: Overwrite: Clear 1");
							fm.Clear ();
						} else {
							LCLog.Debug ("TablesPvt: loadData: actionMain: Ignore: Taken");
						}

					} else if (overWriteAllowed) {
						LCLog.Debug ("TablesPvt: loadData: actionMain: Overwrite: Clear 2");
						fm.Clear ();
					} else {
						LCLog.Debug ("TablesPvt: loadData: actionMain: Ignore: No Key");
					}
				} catch (Exception e) {
					success = false;
					LCAnalytics.Exception (e, category, action + " Feed");
				}

				try {
					if (tableData.HasField ("oa")) {
						JSONObject jsonOwlIDs = tableData.GetField ("oa");
						if (jsonOwlIDs != null) {
							// Sets each listed owl's letter from the node's string; entries absent
							// from the snapshot remain.
							foreach(string key in jsonOwlIDs.keys) {
								owlToAccess[key] = jsonOwlIDs.GetField(key).str;
							}
						} else if (overWriteAllowed) {
							LCLog.Debug ("TablesPvt: loadData: owlIDs: Overwrite: Clear 1");
							owlToAccess.Clear ();
						} else {
							LCLog.Debug ("TablesPvt: loadData: owlIDs: Ignore: taken");
						}
					} else if (overWriteAllowed) {
						LCLog.Debug ("TablesPvt: loadData: owlIDs: Overwrite: Clear 2");
						owlToAccess.Clear ();
					} else {
						LCLog.Debug ("TablesPvt: loadData: owlIDs: Ignore: No Key");
					}
				} catch (Exception e) {
					success = false;
					LCAnalytics.Exception (e, category, action + " Owls");
				}

				try {
					if (tableData.HasField ("tu")) {
						// tu is taken from the integer field of the JSON node.
						tu = tableData.GetField ("tu").i;
					} else {
						LCLog.Debug ("TablesPvt: loadData: timeUpdated: Ignore: No Key");
					}
				} catch (Exception e) {
					success = false;
					LCAnalytics.Exception (e, category, action + " TU");
				}

				return success;
			}

			public int benchAllocatedToPlayer(string playerID) {
				// Returns -1 for an empty ID. Otherwise the player's access letter is converted
				// back to a position; a player missing from oa passes null to the converter.
				if (String.IsNullOrEmpty (playerID)) {
					LCAnalytics.Event(category, "BenAlot NoID");
					LCLog.Debug ("benchAllocatedToPlayer(): No player ID: " + playerID);
					return -1;
				}
				string playerBoard;
				owlToAccess.TryGetValue (playerID, out playerBoard);
				return BrateDorUtils.PlrKeyPrefixToPos (playerBoard);
			}
		}


		// Move history in game, grouped for each move
		[Serializable]
		public class FeedPost {
			// Firebase pushKey
			[NonSerialized]
			public string postKey;
			/// <summary>
			/// ed and tc are the only fields JsonUtility reads or writes; postKey and baseData are
			/// NonSerialized and stay local.
			/// </summary>
			public string ed;
			public long tc;

			[NonSerialized]
			public FeedDecData baseData = new FeedDecData();

			/// <summary>
			/// Fills baseData with the entry type and action data but leaves ed unset, and fireDic
			/// sends whatever ed holds.
			/// </summary>
			public static FeedPost NewInsatnce (FeedEntryType entType, string decData) {
				var feedPost = new FeedPost ();
				feedPost.baseData.ad = decData;
				feedPost.baseData.fi = entType;
				return feedPost;
			}

			public Dictionary<string, object> fireDic () {
				Dictionary<string, object> fireDic = new Dictionary<string, object>();
				fireDic["ed"] = ed;
				// The stored tc is server time at write, not a local clock value.
				fireDic["tc"] = ServerValue.Timestamp;
				return fireDic;
			}
		}

		/// <summary>
		/// Content carried inside a post's ed: the action data, the entry type and uf.
		/// </summary>
		[Serializable]
		public class FeedDecData {
			public string ad; // Action Data:  Action name in other data or group of data
			public FeedEntryType fi;
			public string uf;
		}



		// ************************************************************
		//
		// Listener interfaces
		//
		// ************************************************************

		public delegate void OnFireFinish (bool success);
	}
}
