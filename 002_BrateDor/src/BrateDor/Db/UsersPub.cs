/*
 * Keeps the signed-in user's public profile in a static field, stored as JSON in PlayerPrefs, and
 * builds the users-pub paths under the user's Firebase ID. The profile getter loads from storage
 * on first use, and creates and saves an empty profile when none is stored. The push methods send
 * the whole profile, or just tu, with UpdateChildrenAsync. The Insert helpers only add path keys
 * to a caller's multi-path update dictionary. Network results go only to analytics and logs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Database;

namespace BrateDor.Db {
	public class UsersPub {
		private static UsersPub.Root _profilePub;
		private const string category = "UsrPub";
		private const string sKeyUserPub = "sKeyUserPub";

		public const string dbPath = "users-pub";

		public static Root myPubProfile {
			get {
				if (_profilePub == null) {
					reloadPubProfileFromStorage ();
				}
				return _profilePub;
			}
		}
		/// <summary>
		/// Replaces the cached profile, so unsaved changes to the old one, such as gm values set by
		/// TablesPvt, are lost.
		/// </summary>
		public static void reloadPubProfileFromStorage() {
			string jsonString = PlayerPrefs.GetString(UsersPub.sKeyUserPub);
			if (String.IsNullOrEmpty (jsonString)) {
				_profilePub = new Root ();
				savePubProfileInStorage ();
			} else {
				_profilePub = JsonUtility.FromJson<Root> (jsonString);
			}
		}

		public static void savePubProfileInStorage() {
			if (_profilePub == null)
				return;

			string createJSON = JsonUtility.ToJson (_profilePub);

			PlayerPrefs.SetString (sKeyUserPub, createJSON);
			PlayerPrefs.Save ();
		}

		public static string userDbPubPath(string fireID) {
			// For example, fireID "u1" gives "users-pub/u1", while a null ID gives "users-pub/".
			return "users-pub" + "/" + fireID;
		}
		public static string curUserDbPubPath {
			get {
				return userDbPubPath (BrateDorUtils.fireUserID);
			}
		}

		//Users/fireID/gm/
		// gm for game multiplayer 
		public static string curUserDbMultiplayerPath {
			get {
				return curUserDbPubPath + "/gm";
			}
		}

		public static string playerDbTimeActivePath(string fireID) {
			return userDbPubPath (fireID)+"/tu";
		}
		public static string curPlayerDbTimeActivePath {
			get {
				return playerDbTimeActivePath(BrateDorUtils.fireUserID);
			}
		}

		// Data for the app user profile
		public static void fetchUserNode() {
			var fireID = BrateDorUtils.fireUserID;
			if (String.IsNullOrEmpty(fireID)) {
				LCLog.Debug ("fetchUserNode: Failed: No Firebase UserID");
				return;
			}
			fetchUserNode (fireID);
		}
		/// <summary>
		/// Reads users-pub/&lt;id&gt; once; the JSON is logged but not stored into myPubProfile.
		/// </summary>
		public static void fetchUserNode(string userFireID) {
			string action = "FetUsrNod";

			if (String.IsNullOrEmpty(userFireID)) {
				LCLog.Debug ("fetchUserNode: Failed: No Firebase UserID");
				return;
			}

			LCAnalytics.Event (category, action, "Start");

			FirebaseDatabase.DefaultInstance.GetReference (dbPath).Child(userFireID).GetValueAsync().ContinueWith (task => {
				string errorMsg = BrateDorUtils.taskErrorMsg(task);
				if (!String.IsNullOrEmpty(errorMsg)) {
					LCAnalytics.ErrorEvnt(category, action, errorMsg);
				} else {
					DataSnapshot snapshot =  task.Result;
					string json = snapshot.GetRawJsonValue ();
					if (String.IsNullOrEmpty(json)) {
						LCAnalytics.Event (category, action, "DataNA");
					} else {
						LCAnalytics.Event (category, action, "Sucs");
						LCLog.Debug ("fetchUserNode: Completed: " + json);
					}
				}
			});
		}

		// Save profile for the app user profile
		public static void pushNewPubProfile() {
			string action = "PushNwPubPrfl";

			// Refused while ub is null or no Firebase ID is known.
			if (myPubProfile.ub == null) {
				LCLog.Debug ("pushNewPubProfile: Denied: No Facebook ID");
				return;
			}

			var fireID = BrateDorUtils.fireUserID;
			if (String.IsNullOrEmpty(fireID)) {
				LCLog.Debug ("pushNewPubProfile: Denied: No Firebase UserID");
				return;
			}

			LCAnalytics.Event (category, action, "Start");

			// UpdateChildrenAsync merges, so only the fireDic keys nf, ub, tu, gp and gm are
			// replaced under the user's node.
			FirebaseDatabase.DefaultInstance.GetReference (dbPath).Child (fireID).UpdateChildrenAsync (myPubProfile.fireDic()).ContinueWith (task => {
				string errorMsg = BrateDorUtils.taskErrorMsg(task);
				if (String.IsNullOrEmpty(errorMsg)) {
					LCAnalytics.Event (category, action, "Sucs");
				} else {
					LCAnalytics.ErrorEvnt(category, action, errorMsg);
				}
			});
		}

		// Make sure we know if the user disconnects improperly
		public static void pushLastSeen() {
			string action = "PushLstSen";

			var fireID = BrateDorUtils.fireUserID;
			if (String.IsNullOrEmpty(fireID)) {
				LCLog.Debug ("pushLastSeen: Denied: No Firebase UserID");
				return;
			}

			Dictionary<string, object> fireUpdate = new Dictionary<string, object> ();
			// Writes only tu, as server time, and leaves the rest of the node untouched.
			fireUpdate ["tu"] = ServerValue.Timestamp;

			LCAnalytics.Event (category, action, "Start");

			FirebaseDatabase.DefaultInstance.GetReference (dbPath).Child (fireID).UpdateChildrenAsync (fireUpdate).ContinueWith (task => {
				string errorMsg = BrateDorUtils.taskErrorMsg(task);
				if (String.IsNullOrEmpty(errorMsg)) {
					LCAnalytics.Event (category, action, "Sucs");
				} else {
					LCAnalytics.ErrorEvnt(category, action, errorMsg);
				}
			});
		}

		// Use this to tell user about an ongoing game, for reconnect etc
		public static void InsertCurrentGameData (Dictionary<string, object> pushData, GamesDatabase.GameType gameType, string roomID) {
			// ge is stored as its int value; both keys travel with the caller's dictionary when it
			// is sent.
			pushData[curUserDbMultiplayerPath + "/ge"] = (int)gameType;
			pushData[curUserDbMultiplayerPath + "/pi"] = roomID;
		}

		// New way to insert, all requests to this control to ensure things are inserted
		// properly
		public static void InsertUserLastActive (Dictionary<string, object> pushData) {
			pushData[curPlayerDbTimeActivePath] = ServerValue.Timestamp;
		}



		// ************************************************************
		//
		// Primary data structure for the Realtime Database
		//
		// ************************************************************

		[Serializable]
		public class Root {

			//Users/fireID/nf
			public string nf; //user's name on Firebase

			//Users/fireID/ub/
			public string ub; //Username String, login and such

			//users/fireID/gp
			public GameIDModel.Root gp;

			//users/fireID/tu/
			public long tu;

			//users/fireID/gm (Was gp)
			public GameMultiplayer gm;

			/// <summary>
			/// gp and gm are created up front so that fireDic and the TablesPvt setters can use
			/// them on a new profile.
			/// </summary>
			public Root() {
				gp = new GameIDModel.Root ();
				gm = new UsersPub.GameMultiplayer ();

			}

			public Dictionary<string, object> fireDic() {
				Dictionary<string, object> fireDic = new Dictionary<string, object>();

				fireDic["nf"] = nf;
				fireDic["ub"] = ub;
				// Always the server time at write, not the local tu field.
				fireDic["tu"] = ServerValue.Timestamp;
				fireDic["gp"] = gp.fireDic();
				fireDic["gm"] = gm.fireDic();

				return fireDic;
			}
		}

		//users/fireID/gm. Previously called gp
		//Game Multiplayer
		// 	Holds where the player is (ge and pi)
		[Serializable]
		public class GameMultiplayer {
			public GamesDatabase.GameType ge;
			public string pi;

			public Dictionary<string, object> fireDic() {
				Dictionary<string, object> fireDic = new Dictionary<string, object>();
				// Cast so the enum is sent as a plain number.
				fireDic ["ge"] = (int)ge;
				fireDic ["pi"] = pi;
				return fireDic;
			}
		}
	}
}
