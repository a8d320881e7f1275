/*
 * Asks for and runs a Facebook login and then starts Firebase sign-in, using one static popup
 * instance and the object that opened it. AskLoginIfNeeded starts Firebase auth when Facebook is
 * already logged in, and otherwise opens the popup through Show. If the Facebook SDK is not yet
 * initialized, it only stores the parent, and OnHideUnity retries with that stored parent. The
 * login button runs StartLogin, and FBAuthCallback then either dismisses the popup and signs in to
 * Firebase, or logs the failure details. OnDestroy clears curInstance and parentObj, so the
 * welcome toast is shown only while parentObj is still set.
 */
using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using Firebase.Auth;
using System;

public class LCLoginPopUp : LCAlertBase {

	// CONSTANTS
	//
	public static string evName = "Login";

	// INSTANCE SINGLETON
	//
	private static LCLoginPopUp curInstance;
	/// <summary>
	/// The object the popup is opened under. AskLoginIfNeeded stores it before the SDK is ready,
	/// and OnHideUnity reads it back.
	/// </summary>
	private static MonoBehaviour parentObj;
	/// <summary>
	/// Set only after AuthLogin(true) returns true, so a failed launch attempt can be retried on a
	/// later call.
	/// </summary>
	private static bool didStartedEstablishingLaunConn;


	// Facebook
	//
	private List<string> perms = new List<string>() {
		"public_profile", "email", "user_friends"};

	// MARK: - Public Methods
	//
	public static bool IsLoggedIn() {
		// Returns true only when the SDK is initialized and also logged in.
		return FB.IsInitialized && FB.IsLoggedIn;
	}

	public static void EstablishLaunchConnection() {
		if (didStartedEstablishingLaunConn) return;
		if (FB.IsLoggedIn) {
			LCAnalytics.Event("LaunchLogin", "FBAlreadyLoggedIn"); // to monitor on GA
			if (LCFirebase.AuthLogin (true)) {
				didStartedEstablishingLaunConn = true;
			}
		} else {
			LCAnalytics.Event("LaunchLogin", "FBNotLoggedIn"); // to monitor on GA
		}
	}
		
	public static void AskLoginIfNeeded(MonoBehaviour parent) {
		MonoBehaviour sender = parent;
		if (FB.IsInitialized) {
			if (FB.IsLoggedIn) {
				// The user property is set only when Firebase is already initialized, but
				// AuthLogin runs either way.
				if (LCFirebase.isAlreadyInitialized) {
					FirebaseAnalytics.SetUserProperty ("gamelogin", "success");
				}
				LCFirebase.AuthLogin (false);
			} else {
				LCLog.Debug ("AskLoginIfNeeded(): PopUp");
				FirebaseAnalytics.SetUserProperty ("gamelogin", "showed");
				Show (sender);
			}
		} else {
			parentObj = sender;
		}
	}

	private static void OnHideUnity(bool isGameShown) {
		LCLog.Debug ("FB: OnHideUnity()");

		AskLoginIfNeeded (parentObj);
	}

	// MARK: - Private Methods
	//

	private static void ShowWelcome() {
		string displayName = string.Empty;

		try { // Don;t know why this fails sometimes randomly
			Firebase.Auth.FirebaseAuth auth = BrateDorUtils.authInstance ();
			if (auth != null) {
				// Any exception while reading CurrentUser is caught below, and the toast then
				// falls back to "Welcome " with no name.
				displayName = auth.CurrentUser.DisplayName;
			}
		}
		catch {
			displayName = string.Empty;
		}

		if (parentObj != null) {
			AlertToast.Show (parentObj, "Welcome " + displayName, parentObj.transform, AlertToast.Position.Bottom, AlertToast.Duration.Normal);
		}
	}


	// MARK: - Static Methods
	//

	public static LCLoginPopUp Show(MonoBehaviour parent)
	{
		LCAnalytics.Event (evName, "Show");

		// An open popup blocks a new one, so Show returns null. Because Destroy is deferred, this
		// also happens until OnDestroy clears curInstance.
		if (curInstance != null) {
			LCAnalytics.ErrorEvnt ("LCLoginPopUp", "LCLPUAlrPrnt");
			return null; // Dont try to create a new one
		}

		// New Instance
		GameObject hadbandaPopUp = Resources.Load ("LCGAlerts/LCLoginPopUpPrefab") as GameObject;

		Vector3 randomPos = new Vector3 (0, 0);
		GameObject hadbandaMask = Instantiate(hadbandaPopUp, randomPos, parent.transform.rotation);

		// The object is instantiated at the origin with the parent's rotation. SetParent with
		// false turns those values into the local position and rotation under the parent.
		hadbandaMask.transform.SetParent(parent.transform, false);

		curInstance = hadbandaMask.GetComponent<LCLoginPopUp>();
		parentObj = parent;
		return curInstance;
	}


	// MARK: IB Actions
	//

	public void actStartSinging() {
		DismissMe ();
	}

	public void actLogin () {
		LCAudioEffects.Play (LCAudioEffects.EffectID.CLIP_BUTTON_1);
		StartLogin ();
	}

	public void StartLogin() {
		LCAnalytics.Event (evName, "FBStart");

		if (LCFirebase.isAlreadyInitialized) {
			FirebaseAnalytics.SetUserProperty ("gamelogin", "tryto");
		}
		FB.LogInWithReadPermissions (perms, FBAuthCallback);
	}

	private void FBAuthCallback(ILoginResult result) {
		// Runs for both outcomes, before the login result is checked.
		AlertMultiPlayer.UpdateLoginStatus ();

		if (FB.IsLoggedIn) {
			LCAnalytics.Event (evName, "FBAuthCallback", "Success");

			DismissMe ();
			LCFirebase.AuthLogin (false);
		} else {
			// Analytics
			Dictionary<string, object> param = new Dictionary<string, object>(); 
			param.Add("Error", !string.IsNullOrEmpty(result.Error) ? result.Error : "UnkError");
			param.Add("IsCancel", !result.Cancelled ? "No" : "Yes");
			try { //For some reason result doesn't respond to Keys() property randomly, but works for long time most players causes crashes
				// The dictionary's Add throws on a duplicate key, for example if the result
				// already contains "Error". The catch then logs the exception, and any keys that
				// were copied before it remain in the event.
				foreach (string key in result.ResultDictionary.Keys) {
					param.Add ((string)key, result.ResultDictionary [key]);
				}
			}
			catch (Exception e) {
				LCAnalytics.Exception (e, evName, "FBAuthCallback");
			}
			LCAnalytics.Event (evName, "FBAuthCallback", "Failed", param);

			AlertToast.Show ("Login Failed. Please retry!");
			AlertMultiPlayer.FBLoginFailed ();
		}
	}

	private static void FBAPICallback(IGraphResult result) {
		LCAnalytics.Event (evName, "FBAPICallback");
		LCLog.Debug (result.RawResult);
	}

	public void actCancel () {
		LCAudioEffects.Play (LCAudioEffects.EffectID.CLIP_BUTTON_1);
		DismissMe ();
	}

	public static void DismissMe () {
		// Destroy is deferred, so curInstance is only cleared when OnDestroy runs.
		if (curInstance != null && curInstance.gameObject != null) {
			Destroy (curInstance.gameObject);
		}
	}

	void OnDestroy() {
		curInstance = null;
		parentObj = null;
	}
}
