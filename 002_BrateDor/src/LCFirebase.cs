/*
 * Wraps Firebase setup, sign-in, database writes, analytics logging and push-message handlers,
 * keeping session state in static flags. initSetup hooks the messaging events. AuthLogin exchanges
 * the current Facebook access token for a Firebase sign-in and, on success, sets
 * isLoggedInSessionEstablished, which DBFetchRemoteDevicesData requires. Device data is written
 * under FBPATH_DATA, then the user ID, then this device's identifier. DBHackProofAndClean ties the
 * device records to the signed-in user, and LogEvent cleans names and values before they reach
 * Firebase Analytics.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

using Firebase;
using Firebase.Analytics;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Extensions;
using Firebase.Messaging;
using Facebook.Unity;


public static class LCFirebase
{
	private const string category = "LCFire";

	public static bool isAlreadyInitialized = false;
	public static bool isLoggedInSessionEstablished = false;
	public static string FBPATH_DATA = "users-pvt";
	
	private static bool didUploadUserData = false;

	//Setup process.:
	public static void initSetup(){
		var eventName = "FireInit";
		try {
			// The flag makes repeated calls no-ops, so the messaging handlers are attached at most
			// once; it is set even when the default app is null.
			if (isAlreadyInitialized == false) {
				LCAnalytics.Event (category, eventName, "Start");
				FirebaseApp app = FirebaseApp.DefaultInstance;
				if (app == null) {
					LCAnalytics.Event (category, eventName, "NullIns");
				} else {
					LCAnalytics.Event (category, eventName, "Sucs");
				}
				isAlreadyInitialized = true;

				FirebaseAnalytics.SetUserProperty ("gamebundle", LCardsSetup.BundleGamePart);

				FirebaseMessaging.TokenReceived += OnTokenReceived;
				FirebaseMessaging.MessageReceived += OnMessageReceived;
				Debug.Log("Fire messaging registered");
			}
		} catch (Exception ex) {
			Debug.Log ("Fire register exception: " + ex.Message);
			LCAnalytics.Exception (ex, category, eventName);
		}
	}

	/// <summary>
	/// Returns the signed-in user's ID, or an empty string when there is no auth instance or
	/// current user, or when the lookup throws.
	/// </summary>
	public static string AuthUserID ()
	{
		try {
			FirebaseAuth auth = BrateDorUtils.authInstance ();
			if(auth != null) {
				var usr = auth.CurrentUser;
				if (usr != null) {
					return usr.UserId;
				}
			}
		} catch { LCAnalytics.Event ("LCFirebase", "AuthUserID", "Exception"); }
		return string.Empty;
	}
	
	/// <summary>
	/// Facebook logout happens in every case; the session flag is cleared only when an auth
	/// instance exists, and the return value reports just that.
	/// </summary>
	public static bool AuthLogOut ()
	{
		Facebook.Unity.FB.LogOut();
		FirebaseAuth auth = BrateDorUtils.authInstance ();
		if (auth != null) { 
			auth.SignOut ();
			isLoggedInSessionEstablished = false;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true once sign-in has started, not when it succeeds. The outcome arrives later in
	/// the main-thread callback, which sets the session flag and fetches device data, or on failure
	/// logs out of both Facebook and Firebase. isReEstablish suppresses the welcome toast and the
	/// login-status refresh.
	/// </summary>
	public static bool AuthLogin (bool isReEstablish)
	{
		var eventName = "AutLogin";
		var faceTok = AccessToken.CurrentAccessToken != null ? AccessToken.CurrentAccessToken.TokenString : null;
		if (string.IsNullOrEmpty (faceTok)) {
			LCAnalytics.Event (category, eventName, "NoFaceTok"); return false;
		}
		FirebaseAuth auth = BrateDorUtils.authInstance ();
		if (auth == null) {
			LCAnalytics.Event (category, eventName, "NoAuth"); return false;
		}
		LCAnalytics.Event (category, eventName, "Start");
		LCMicroAnalytics.LogLogin("Fire", null);

		Credential credential = FacebookAuthProvider.GetCredential(faceTok);
		auth.SignInWithCredentialAsync (credential).ContinueWithOnMainThread(siginintask => {
			LCLog.Debug ("SignInWithCredentialAsync");
			if (siginintask.IsCompleted && !siginintask.IsCanceled && !siginintask.IsFaulted) {
				LCAnalytics.Event (category, eventName, "Sucs");
				if (!isReEstablish) { AlertToast.Show ("Welcome " + auth.CurrentUser.DisplayName + " !"); }
				FirebaseAnalytics.SetUserProperty ("gamelogin", "success");
				isLoggedInSessionEstablished = true;

                DBFetchRemoteDevicesData();
				// The flag lets the Facebook name and ID be written to the user's node only once
				// per run, even across later sign-ins.
				if (!didUploadUserData) {
					didUploadUserData = true;
					var myRef = FirebaseDatabase.DefaultInstance.GetReference (FBPATH_DATA).Child (auth.CurrentUser.UserId);
					myRef.Child ("nb").SetValueAsync (BrateDorUtils.faceUserName); 
					myRef.Child ("ub").SetValueAsync (BrateDorUtils.faceUserID);
				}
			} else {
				LCAnalytics.Event (category, eventName, "Failed");
				AuthLogOut ();
			}
			if (!isReEstablish) { AlertMultiPlayer.UpdateLoginStatus (); }
		});
		return true;
	}

	public static void DBFetchRemoteDevicesData ()
	{
		var eventName = "RemDevFet";
		if (!isLoggedInSessionEstablished) {
			LCLog.Debug ("LCFireBase: DBFetchRemoteDevicesData: Ignore: No session");
			return;
		}
		LCAnalytics.Event (category, eventName, "Start");
		FirebaseAuth auth = BrateDorUtils.authInstance ();
		var fireUser = auth.CurrentUser;
		FirebaseDatabase.DefaultInstance.GetReference (FBPATH_DATA)
			.Child (fireUser.UserId).GetValueAsync ().ContinueWith (datatask =>{
		});
	}

	/// <summary>
	/// Needs an auth instance, a signed-in user and a root reference, and logs and returns without
	/// writing if any is missing. The result arrives through a plain ContinueWith, so that callback
	/// is not returned to the main thread; an empty message from taskErrorMsg counts as success.
	/// </summary>
	public static void DBWriteDeviceData (string data)
	{
		Debug.Log("DBWriteDeviceData");
		var eventName = "WritDevDat";
		FirebaseAuth auth = BrateDorUtils.authInstance ();
		if (auth == null) {
			LCLog.Debug ("LCFireBase: DBWriteDeviceData: No Auth");
			return;
		}
		FirebaseUser fireUser = auth.CurrentUser;
		if (fireUser == null) {
			LCLog.Debug ("LCFireBase: DBWriteDeviceData: No FireUser");
			return;
		}
		DatabaseReference refObj = FirebaseDatabase.DefaultInstance.RootReference;
		if (refObj == null) {
			LCLog.Debug ("LCFireBase: DBWriteDeviceData: No DBRef");
			return;
		}
		LCAnalytics.Event (category, eventName, "Process");
		refObj.Child (FBPATH_DATA).Child (fireUser.UserId).Child (SystemInfo.deviceUniqueIdentifier).SetValueAsync (data).ContinueWith(
			task => {
				var isValidTask = BrateDorUtils.taskErrorMsg (task);
				if (string.IsNullOrEmpty (isValidTask)) {
					LCAnalytics.Event (category, eventName, "Sucs");
				} else {
					LCAnalytics.ErrorEvnt (category, eventName, isValidTask);
				}
			});
	}

	/// <summary>
	/// With no PI stored, adopts the signed-in user's ID in both the current and temporary records.
	/// With a different PI, replaces both with new empty records in memory. Nothing happens when no
	/// user is signed in.
	/// </summary>
	public static void DBHackProofAndClean ()
	{
		// First AuthIntegrity
		FirebaseAuth auth = BrateDorUtils.authInstance ();
		if (auth != null) {
			var cUser = auth.CurrentUser;
			if (cUser != null) {
				if (string.IsNullOrEmpty(DeviceDataModel.curDeviceData.PI)) {
					// First login on this device ; use Firebase managed ID
					DeviceDataModel.curDeviceData.PI = cUser.UserId;
                    DeviceDataModel.LocalTempData.PI = cUser.UserId;
				} else if (DeviceDataModel.curDeviceData.PI != cUser.UserId) {
					// Tampared device or data : Remove currently logged in data !!
                    // Curent device.PI Mismatch with AuthUserID ("users") / Acc Changed or Cheat: Delete it
                    Debug.Log ("Error: User ID mismatch: Force Data Reset");
                    DeviceDataModel.curDeviceData = new DeviceDataModel.DeviceStorage();
                    DeviceDataModel.LocalTempData = new DeviceDataModel.DeviceStorage();
				}
			}
		}
	}
    #region SpecialEvents
    /// <summary>
    /// A null or empty dictionary logs the bare event, and if building the parameters throws, the
    /// bare event is logged instead.
    /// </summary>
    public static void LogEvent (string eName, Dictionary<string,object> eventParams)
    {
        var etName = CleanFirebaseEventName (eName);
        if (eventParams == null || eventParams.Count == 0) {
            Firebase.Analytics.FirebaseAnalytics.LogEvent (etName);
            return;
        }
        try {
            Firebase.Analytics.Parameter[] epArr = new Firebase.Analytics.Parameter[eventParams.Count];
            int cnt = 0;
            // Values are cleaned after conversion, so 12.5 becomes 12 5 because its separator is
            // not alphanumeric.
            foreach (var key in eventParams.Keys) {
                // Each value is logged as its text, so a number is sent as its digits.
                epArr.SetValue(new Firebase.Analytics.Parameter
                        (key, CleanFirebaseParamValue (Convert.ToString (eventParams[key])))
                        , cnt++);
            }
            Firebase.Analytics.FirebaseAnalytics.LogEvent(etName, epArr);
        } catch (Exception ex) {
            LCLog.Exception (ex);
            Firebase.Analytics.FirebaseAnalytics.LogEvent(etName);
        }
    }
    #endregion SpecialEvents

    #region Firebase Extensions
    // Event name must be 40 chars or less - Only alphanumerics and under scores e.g. USER_ACTION
    public static string CleanFirebaseEventName(string str)
    {
        // Each run of characters other than letters and digits becomes one underscore, existing
        // underscores included: Level Up! becomes Level_Up_ and a__b becomes a_b.
        string pat = "[^0-9a-zA-Z]+";
        string repl = @"_";
        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(pat);
        string newStr = regex.Replace(str, repl);
        // Names longer than 40 characters are cut to 40. A 45-character name keeps its first 40
        // characters.
        if(newStr.Length > 40) newStr = newStr.Substring(0,40);
        return newStr;
    }

    // Value must be 100 chars or fewer - Alphanumerics and spaces only
    public static string CleanFirebaseParamValue(string str)
    {
        // Runs of non-alphanumeric characters collapse to one space, so hi-there!! becomes hi
        // there with a trailing space.
        string pat = "[^0-9a-zA-Z]+";
        string repl = @" ";
        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(pat);
        string newStr = regex.Replace(str, repl);
        if(newStr.Length > 50) newStr = newStr.Substring(0,49);
        return newStr;
    }
    #endregion Firebase Extensions

    /// <summary>
    /// Each new registration token subscribes the device to the topic named after the bundle game
    /// part.
    /// </summary>
    public static void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
		Debug.Log("Received Registration Token: " + token.Token);
		Firebase.Messaging.FirebaseMessaging.Subscribe ($"/topics/{LCardsSetup.BundleGamePart}");
    }

    public static void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        Debug.Log("Received a new message");
		if (e.Message.From.Length > 0) { Debug.Log("from: " + e.Message.From); }
		if (e.Message.Data.Count > 0) { 
			Debug.Log("data:");
			foreach (var iter in e.Message.Data) { Debug.Log("  " + iter.Key + ": " + iter.Value); }
		}
        Debug.Log("Received a new message from: " + e.Message.From);
    }
}
