/*
 * Keeps the private profile the same way UsersPub keeps the public one: a static Root cached from
 * PlayerPrefs JSON, created and saved when absent, with paths under users-pvt/<fireID>.
 * pushNewPvtProfile sends the profile's fireDic as a merge update once fi and a Firebase ID are
 * present. fetchUserNode only reads and logs. The key constants name the child nodes that fireDic
 * writes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Database;
using Firebase.Auth;
using BrateDor;

namespace BrateDor.Db {
	public class UsersPvt {
		private static UsersPvt.Root _profilePvt;

		private const string category = "UsrPvt";
		/// <summary>
		/// PlayerPrefs key under which the private profile JSON is stored; its value differs from
		/// the key UsersPub uses.
		/// </summary>
		private const string sKeyUserPub = "sKeyUserPvt";

		public const string dbPath = "users-pvt";
		public const string keyAuthPrimary = "a";
		public const string keyDataCurrent = "dc";
		public const string keyDataBackup = "db";
		public const string keyFacebookID = "fi";
		public const string keyGameCenterID = "gci";
		public const string keyGooglePlayID = "gpi";
		public const string keyTimeJoined = "tj";
		public const string keyTimeUpdated = "tu";

		public static Root myPvtProfile {//_____________________________________________Login
			get {
				if (_profilePvt == null) {
					reloadPvtProfileFromStorage ();
				}
				return _profilePvt;
			}
		}
		public static void reloadPvtProfileFromStorage() {
			string jsonString = PlayerPrefs.GetString(UsersPvt.sKeyUserPub);
			if (String.IsNullOrEmpty (jsonString)) {
				_profilePvt = new Root ();
				savePvtProfileInStorage ();
			} else {
				_profilePvt = JsonUtility.FromJson<Root> (jsonString);
			}
		}

		public static void savePvtProfileInStorage() {
			if (_profilePvt == null)
				return;
			string createJSON = JsonUtility.ToJson (_profilePvt);

			PlayerPrefs.SetString (sKeyUserPub, createJSON);
			PlayerPrefs.Save ();
		}

		//User/curUserFireID/a/, dc, db etc....
		public static string curUserDbPvtPath {
			get {
				return "users-pvt" + "/" + BrateDorUtils.fireUserID;
			}
		}

		// Data for the app user profile
		public static void fetchUserNode() {
			var fireID = BrateDorUtils.fireUserID;
			if (String.IsNullOrEmpty(fireID)) {
				LCLog.Debug ("fetchUserNode: Failed: No Firebase UserID");
				return;
			}
			UsersPvt.fetchUserNode (fireID);
		}
		/// <summary>
		/// The public overload resolves the current user's ID first; the fetched JSON is only
		/// logged.
		/// </summary>
		private static void fetchUserNode(string userFireID) {//______________________________Firebase Method
			string action = "FetUsrNod";

			if (String.IsNullOrEmpty(userFireID)) {
				LCLog.Debug ("fetchUserNode: Failed: No Firebase UserID");
				return;
			}

			FirebaseDatabase.DefaultInstance.GetReference (dbPath).Child(userFireID).GetValueAsync().ContinueWith (task => {
				string errorMsg = BrateDorUtils.taskErrorMsg(task);
				if (!String.IsNullOrEmpty(errorMsg)) {
					LCAnalytics.ErrorEvnt(category, action, errorMsg);
				} else {
					DataSnapshot snapshot =  task.Result;
					string json = snapshot.GetRawJsonValue ();
					if (String.IsNullOrEmpty(json)) {
						LCAnalytics.Event(category, action, "DataNA");
					} else {
						LCAnalytics.Event(category, action, "Sucs");
						LCLog.Debug ("fetchUserNode: Completed: " + json);
					}
				}
			});
		}

		// Save profile for the app user profile
		public static void pushNewPvtProfile() {//______________________________Firebase Method
			string action = "PushNwPvtPrfl";

			// Refused when fi is null or no Firebase ID is known.
			if (myPvtProfile == null || myPvtProfile.fi == null) {
				LCLog.Debug ("pushNewPvtProfile: Denied: No Facebook ID");
				return;
			}

			var fireID = BrateDorUtils.fireUserID;
			if (String.IsNullOrEmpty(fireID)) {
				LCLog.Debug ("pushNewPvtProfile: Denied: No Firebase UserID");
				return;
			}

			FirebaseDatabase.DefaultInstance.GetReference (dbPath).Child (fireID).UpdateChildrenAsync (myPvtProfile.fireDic()).ContinueWith (task => {
				string errorMsg = BrateDorUtils.taskErrorMsg(task);
				if (String.IsNullOrEmpty(errorMsg)) {
					LCAnalytics.Event (category, action, "Sucs");
				} else {
					LCAnalytics.ErrorEvnt(category, action, errorMsg);
				}
			});
		}



		// ************************************************************
		//
		// Primary data structure for the Realtime Database
		//
		// ************************************************************

		[Serializable]
		public class Root {

			//Users/fireID/a/
			public BrateDorAuthID.Enum a = BrateDorAuthID.Enum.FACEBOOK;

			public string dc;

			public string db;

			//Users/fireID/fi/
			public string fi;

			//Users/fireID/gci/ Future use for current version
			public string gci;

			//Users/fireID/gpi/ Future use for current version
			public string gpi;

			//Users/fireID/tj/
			public object tj;

			//Users/fireID/tu/
			public object tu;

			public Dictionary<string, object> fireDic() {
				// Forces a to FACEBOOK, and saves the profile locally when it changed, so the
				// value sent is always FACEBOOK.
				if (a != BrateDorAuthID.Enum.FACEBOOK) {
					a = BrateDorAuthID.Enum.FACEBOOK;
					UsersPvt.savePvtProfileInStorage ();
				}

				Dictionary<string, object> fireDic = new Dictionary<string, object>();
				fireDic [keyAuthPrimary] = (int)a;
				fireDic[keyDataCurrent] = dc;
				fireDic[keyDataBackup] = db;
				fireDic[keyFacebookID] = fi;
				fireDic[keyGameCenterID] = gci;
				fireDic[keyGooglePlayID] = gpi;
				// Each push sets both tj and tu to the server time, replacing their earlier stored
				// values.
				fireDic[keyTimeJoined] = ServerValue.Timestamp;
				fireDic[keyTimeUpdated] = ServerValue.Timestamp;
				return fireDic;
			}
		}
	}
}
