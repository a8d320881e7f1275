/*
 * Lists open multiplayer tables from Firebase Realtime Database and runs a player's multi-step
 * request to join one. fetchTables reads one of three table lists, parses each entry into a table
 * object and hands the result to a callback. requestTable leaves any current game or pending
 * request, then stores the game type, the chosen table and the approval callback in shared static
 * state. TableRequestAPI2 writes the user's current-game data and then calls TableRequestAPI3,
 * which writes the join request packet. Approval arrives later through SendToTableReqCallBack, and
 * cancelTableRequest clears the shared state and deletes the request.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Extensions;

namespace BrateDor.Multiplayer
{
	/// <summary>
	/// The lazily built Instance carries no state; every member shown here is static and works on
	/// the shared Db state.
	/// </summary>
	public class LCFireMatchMaking  
	{
		#region ///////////// Class-Setup /////////////

		private const string category = "FireMatch";
		private static LCFireMatchMaking _myIns;
		/// <summary>
		/// Approval callback stored by requestTable; SendToTableReqCallBack invokes it at most once
		/// and then sets it to null.
		/// </summary>
		public static System.Action<string, string> tableRequestCallback;
		public LCFireMatchMaking(){}
		public static LCFireMatchMaking Instance {
			get {
				if (_myIns == null) {
					_myIns = new LCFireMatchMaking ();
				}
				return _myIns;
			}
		}
		#endregion ///////////// Class-Setup /////////////



		/// <summary>
		/// Returns an error string only when gameID is NONE. Otherwise it returns null at once, and
		/// the result arrives later on the main thread through callBack, which receives null for an
		/// empty list or a failed query.
		/// </summary>
		public static string fetchTables(GamesDatabase.GameType gameID, BrateDorPubLocation fetchType, System.Action<Dictionary<string, BrateDor.Db.TablesPub.Root>> callBack)
		{
			LCLog.Debug ("fetchTables()");
			if (gameID == GamesDatabase.GameType.NONE) {
				LCAnalytics.ErrorEvnt (category, "FetchTables GT");
				return "Unable to perform your request (#1)";
			}

			// IN_PROGRESS maps to tables-prog and FULL to tables-full; any other fetchType falls
			// back to tables-new.
			string firebaseChild = "tables-new";
			if (fetchType == BrateDorPubLocation.IN_PROGRESS) {
				firebaseChild = "tables-prog";
			} else if (fetchType == BrateDorPubLocation.FULL) {
				firebaseChild = "tables-full";
			}
			// For gameID 3 with IN_PROGRESS the query path is tables-prog/g3/v1. Entries are
			// ordered by their tu field, and LimitToLast(25) keeps the 25 entries with the largest
			// tu values.
			FirebaseDatabase.DefaultInstance
				.GetReference(firebaseChild)
				.Child("g" + (int)gameID)
				.Child("v1")
				.OrderByChild("tu")
				.LimitToLast(25)
				.GetValueAsync().ContinueWithOnMainThread(task => {
				// An empty error message from taskErrorMsg is treated as success.
				string errorMsg = BrateDorUtils.taskErrorMsg(task);
				if (string.IsNullOrEmpty(errorMsg)) {
					DataSnapshot snapshot = task.Result;
					string rawJson = snapshot.GetRawJsonValue();
					if (string.IsNullOrEmpty(rawJson)) {
						LCAnalytics.Event (category, "Empty");
						// The toast shows only while the multiplayer pop-up is open; the callback
						// runs either way.
						if (AlertMultiPlayer.curInstance != null) {
							AlertToast.Show(AlertMultiPlayer.curInstance.sender, "No active tables to join.", AlertMultiPlayer.curInstance.sender.transform);
						}
						if (callBack != null) {
							callBack(null);
						}
					} else {
						JSONObject jsonObject = new JSONObject(rawJson);
						Dictionary<string, BrateDor.Db.TablesPub.Root> rootDic = new Dictionary<string, BrateDor.Db.TablesPub.Root> ();
						// Any entry for which CreateRoomListObjWithJsonObj returns null is
						// dropped. An empty dictionary, not null, is therefore passed on when
						// every entry is rejected.
						foreach(string tableKey in jsonObject.keys) {
							JSONObject tableObj = jsonObject.GetField(tableKey);
							BrateDor.Db.TablesPub.Root table = BrateDor.Db.TablesPub.Root.CreateRoomListObjWithJsonObj(tableObj, tableKey);
							if (table != null) {
								rootDic[tableKey] = table;
							}
						}
						LCAnalytics.Event (category, "Valid", rootDic.Count);
						if (callBack != null) {
							callBack(rootDic);
						}
					}
				} else {
					LCAnalytics.ErrorEvnt (category, "FetchTables", errorMsg);
					if (AlertMultiPlayer.curInstance != null) {
						AlertToast.Show(AlertMultiPlayer.curInstance.sender, "Unable to fetch tables : " + errorMsg, AlertMultiPlayer.curInstance.sender.transform);
					}
					if (callBack != null) {
						callBack(null);
					}
				}
			});
			// Null tells the caller the fetch has started; results come only through callBack.
			return null;
		}





		/// <summary>
		/// Call order matters here. Any running game is left with Cleanup, or else a pending
		/// request is cancelled without clearing profile data. The shared game type, table and
		/// approval callback are set before the chain starts, because TableRequestAPI2 and
		/// TableRequestAPI3 compare their table with curTablePubData.
		/// </summary>
		public static string requestTable(GamesDatabase.GameType gameType, BrateDor.Db.TablesPub.Root table, int posIndex, System.Action<string, string> reqCreatedCallback, System.Action<string, string> reqApprovedCallback, System.Action<string, string> reqClearOldCallback) {
			if (gameType == GamesDatabase.GameType.NONE) {
				LCAnalytics.Event (category, "TableReq1 Invalid");
				return "Unable to perform your request (#2)";
			}
			LCAnalytics.Event (category, "TableReq1 Start");
			if (BrateDor.Db.TablesPvt.isInAnyMlpGame()) {
				LCLog.Debug ("requestTable: Warning. Leaving existing table");
				LCFireGame.LeaveTable(PlayerLeaveMethod.Cleanup);
			} else if (BrateDor.Db.TablesPub.curTablePubData != null) {
				cancelTableRequest (false);
			}
			BrateDor.Db.TablesPvt.curGameTypeEnum = gameType;
			BrateDor.Db.TablesPub.curTablePubData = table;
			tableRequestCallback = reqApprovedCallback;

			LCFireGame.RegisterPlayerRequests();
			TableRequestAPI2 (gameType, table, posIndex, reqCreatedCallback, reqApprovedCallback);
			return null;
		}



		/// <summary>
		/// Stops silently, with no callbacks, when curTablePubData no longer refers to this table,
		/// for example after a cancel or a newer request. On write failure it cancels the request
		/// and reports the error to both callbacks.
		/// </summary>
		public static void TableRequestAPI2(GamesDatabase.GameType gameType, BrateDor.Db.TablesPub.Root table, int posIndex, System.Action<string, string> reqCreatedCallback, System.Action<string, string> reqApprovedCallback) {
			if (table != BrateDor.Db.TablesPub.curTablePubData) {
				LCAnalytics.Event (category, "TableReq2 Invalid");
				return;
			}

			LCAnalytics.Event (category, "TableReq2 Start");
			Dictionary<string, System.Object> inRoomDic = new Dictionary<string, System.Object>();
			// Both entries go into one dictionary, so a single multi-path UpdateChildrenAsync at
			// the root writes them together.
			BrateDor.Db.UsersPub.InsertCurrentGameData(inRoomDic, gameType, table.tableID);
			BrateDor.Db.UsersPub.InsertUserLastActive(inRoomDic);

			FirebaseDatabase.DefaultInstance
				.RootReference
				.UpdateChildrenAsync(inRoomDic)
				.ContinueWithOnMainThread(task => {
					string errorMsg = BrateDorUtils.taskErrorMsg(task);
					if (string.IsNullOrEmpty(errorMsg)) {
						LCAnalytics.Event (category, "TableReq2 Sucs");
						TableRequestAPI3 (gameType, table, posIndex, reqCreatedCallback, reqApprovedCallback);
					} else {
						LCAnalytics.Event (category, "TableReq2 Fail", new Dictionary<string, System.Object> () { {"ErrorMsg", errorMsg} });
						cancelTableRequest(true);
						if (reqCreatedCallback != null) {
							reqCreatedCallback(table.tableID, errorMsg);
						}
						if (reqApprovedCallback != null) {
							reqApprovedCallback(table.tableID, errorMsg);
						}
					}
				});
		}


		/// <summary>
		/// Runs the same stale-table guard as TableRequestAPI2. On success only reqCreatedCallback
		/// fires, with a null error; approval is delivered later through SendToTableReqCallBack.
		/// </summary>
		public static void TableRequestAPI3(GamesDatabase.GameType gameType, BrateDor.Db.TablesPub.Root table, int posIndex, System.Action<string, string> reqCreatedCallback, System.Action<string, string> reqApprovedCallback) {
			if (table != BrateDor.Db.TablesPub.curTablePubData) {
				LCAnalytics.Event (category, "TableReq3 Invalid");
				return;
			}
			LCAnalytics.Event (category, "TableReq3 Start");
			BrateDor.Db.TablesPub.BenchRequestMain packet = new BrateDor.Db.TablesPub.BenchRequestMain ();
			packet.baseData.nf = BrateDorUtils.faceUserFirstName;
			packet.baseData.sv = BrateDorUtils.kFireLocoUserSessionKey;
			packet.baseData.ub = BrateDorUtils.faceUserID;
			packet.baseData.po = posIndex;
			// ed is serialized from baseData, so every baseData field must be set before this
			// line.
			packet.ed = LCFireGame.WrapUpString (JsonUtility.ToJson(packet.baseData));

			Dictionary<string, System.Object> inDicBindDic = new Dictionary<string, System.Object>();
			// The request is stored under the path that tableReqCurUserPath builds from the game
			// type and table ID.
			string setMlpReqKey = BrateDor.Db.TablesPub.tableReqCurUserPath(gameType, table.tableID);
			inDicBindDic[setMlpReqKey] = packet.fireDic();

			FirebaseDatabase.DefaultInstance
				.RootReference
				.UpdateChildrenAsync(inDicBindDic)
				.ContinueWithOnMainThread(task => {
					string errorMsg = BrateDorUtils.taskErrorMsg(task);
					if (string.IsNullOrEmpty(errorMsg)) {
						LCAnalytics.Event (category, "TableReq3 Sucs");
						if (reqCreatedCallback != null) {
							reqCreatedCallback (table.tableID, null);
						}
					} else {
						LCAnalytics.Event (category, "TableReq3 Fail", new Dictionary<string, System.Object> () {{ "ErrorMsg", errorMsg}});
						cancelTableRequest(true);
						if (reqCreatedCallback != null) {
							reqCreatedCallback (table.tableID, errorMsg);
						}
						if (reqApprovedCallback != null) {
							reqApprovedCallback (table.tableID, errorMsg);
						}
					}
				});
		}



		/// <summary>
		/// tableRequestCallback is cleared even when it was never set, so repeated calls do
		/// nothing. A non-empty error also unregisters the player request listeners.
		/// </summary>
		public static void SendToTableReqCallBack(string errorMsg) {
			if (tableRequestCallback != null) {
				LCLog.Debug("SendToTableReqCallBack(): Proceed");
				tableRequestCallback (BrateDor.Db.TablesPub.curTablePubData.tableID, errorMsg);
				if (!string.IsNullOrEmpty(errorMsg)) {
					LCFireGame.UnregisterPlayerRequests(null);
				}
			}
			tableRequestCallback = null;
		}



		/// <summary>
		/// Uses the game type and table held in the shared static state.
		/// </summary>
		public static void cancelTableRequest(bool shouldClearProfileMlpData) {
			cancelTableRequest(BrateDor.Db.TablesPvt.curGameTypeEnum, BrateDor.Db.TablesPub.curTablePubData, shouldClearProfileMlpData);
		}
		/// <summary>
		/// Unregisters listeners before validating anything. With a NONE game type or a null table
		/// it returns without deleting anything.
		/// </summary>
		public static void cancelTableRequest(GamesDatabase.GameType gameType, BrateDor.Db.TablesPub.Root tableObj, bool shouldClearProfileMlpData) {
			LCLog.Debug ("cancelTableRequest()");
			LCFireGame.UnregisterPlayerRequests(null);
			if (gameType == GamesDatabase.GameType.NONE || tableObj == null) {
				LCLog.Debug ("cancelTableRequest: Denied. Invalid Game");
				return;
			}
			// Clearing curTablePubData makes the guards in TableRequestAPI2 and TableRequestAPI3
			// fail, so write continuations still pending stop without callbacks.
			BrateDor.Db.TablesPvt.curGameTypeEnum = GamesDatabase.GameType.NONE;
			BrateDor.Db.TablesPub.curTablePubData = null;

			LCFireGame.UnregisterPlayerRequests(null);
			LCFireGame.DeletePlayerAnyRequest(tableObj.tableID, gameType);
		}

	}
}
