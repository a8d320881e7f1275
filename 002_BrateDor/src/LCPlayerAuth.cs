/*
 * Tracks player sign-in and caches each platform's player name and id. Social.localUser
 * authentication fills the Game Center cache, and StorePlayCenterData fills the Play one. Both
 * caches are static strings backed by PlayerPrefs, so they survive restarts and are reloaded
 * lazily on first read. plID and plName merge these sources with the Firebase values from
 * BrateDorUtils into one current identity. Authenticate calls the empty AuthPlayCenter, then
 * activates Play Games through LCGoglMultiplayer.curInstance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using System;

using Facebook.Unity;


public class LCPlayerAuth 
{
	/// <summary>
	/// Analytics category for the events sent here.
	/// </summary>
	private static string category = "LCPAuth";

	/// <summary>
	/// True while a Social authentication callback is pending; cleared inside that callback.
	/// </summary>
	public static bool isGameCenterLoginInProgress;
	/// <summary>
	/// Result of the last completed Social authentication.
	/// </summary>
	public static bool haveGameCenterSessionPlayer;


	public static bool isPlayCenterLoginInProgress;
	public static bool havePlayCenterSessionPlayer;



	//Store Player
	private static String _LcPsNameKey = "LcPsNameKey";
	private static String _LcPsIdKey = "LcPsIdKey";
	/// <summary>
	/// Caches start empty and are filled from PlayerPrefs on first read; the Store methods write
	/// both together.
	/// </summary>
	private static string _LcPsNameVal = string.Empty;
	private static string _LcPsIdVal = string.Empty;

	private static string _LcGcNameKey = "LcGcNameKey";
	private static string _LcGcIdKey = "LcGcIdKey";
	private static string _LcGcNameVal = string.Empty;
	private static string _LcGcIdVal = string.Empty;



	public LCPlayerAuth ()
	{
	}


	/// <summary>
	/// True only in FirePlay with a non-null Firebase user id.
	/// </summary>
	public static bool IsValidMultiplayerStartState() {

		if (Game.gameMode == Game.GameMode.FirePlay 
		    && BrateDorUtils.fireUserID != null) {
			return true;

		} else {
			return false;
		}
	}




	public static void EasyReauthenticateIfAlreadyLoggedIn(MonoBehaviour sender) {
	}
	
	private static MonoBehaviour ActiveScreen {
		get {
			// The landing page wins when both pages are active; with neither active the value is
			// null.
			if (LandingPage.curInstance != null && LandingPage.curInstance.gameObject.activeSelf) {
				return LandingPage.curInstance;
			} else if (GamePage.curInstance != null && GamePage.curInstance.gameObject.activeSelf) {
				return GamePage.curInstance;
			}

			return null;
		}
	}
	


	/// <summary>
	/// AuthPlayCenter does nothing, so the visible effect is activating Play Games;
	/// LCGoglMultiplayer.curInstance must exist.
	/// </summary>
	public static void Authenticate(MonoBehaviour sender) {
		AuthPlayCenter(sender);
        
        LCGoglMultiplayer.curInstance.ActivatePlayGames();
	}



	//--------------------------------------------------------------------------------
	// MARK:- GameCenter
	//--------------------------------------------------------------------------------
	public static void AuthGameCenter(MonoBehaviour sender) {
		string action = "AuthPC";

		//Is this a duplicate call?
		if ((Social.localUser == null) || Social.localUser.authenticated) {
			return;
		}

		// The guard above returns with no local user or one already authenticated, so a repeat
		// call after success sends no events.
		LCAnalytics.Event (category, action, "Start");
		isGameCenterLoginInProgress = true;
		// The in-progress flag clears first, whatever the result. On success the name and id are
		// saved to PlayerPrefs and the completion banner is turned on.
		Social.localUser.Authenticate (success => {
			isGameCenterLoginInProgress = false;
			haveGameCenterSessionPlayer = success;

			if (success) {
				LCAnalytics.Event (category, action, "Success");
				StoreGameCenterData(Social.localUser.userName, Social.localUser.id);

				string msg = "Username: " + Social.localUser.userName +
					"\nUser ID: " + Social.localUser.id +
						"\nIsUnderage: " + Social.localUser.underage;
				LogPlayerStats(msg);
				GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
			} else {
				LCAnalytics.Event (category, action, "Failed");
			}
		});
	}





	//--------------------------------------------------------------------------------
	// MARK:- PlayCenter
	//--------------------------------------------------------------------------------
	public static void AuthPlayCenter(MonoBehaviour sender) {
	
	}




	/// <summary>
	/// Each mode checks only its own source, with no fallback across modes. LOCAL with no Firebase
	/// id returns null even when a Play id is cached, and any mode not listed returns null.
	/// </summary>
	public static string plID()
	{
		//First Firebase, 1st Choice
		if ((Game.gameMode == Game.GameMode.FirePlay) || (Game.gameMode == Game.GameMode.LOCAL)) {
			string fireUsrID = BrateDorUtils.fireUserID;
			if (!string.IsNullOrEmpty (fireUsrID)) {
				return fireUsrID;
			}
		}

		//Second GoogleFire, 2nd Choice
		if (Game.gameMode == Game.GameMode.GoglPlay) {
			string plID = LCPlayerAuth.plPsID ();
			if (plID != null && plID.Length > 0) {
				return plID;
			}
		}
		
		
		//Third GameCenter, 3rd Choice
		if (Game.gameMode == Game.GameMode.AplePlay) {
			string plID = LCPlayerAuth.plGcID ();
			if (plID != null && plID.Length > 0) {
				return plID;
			}
		}

		return null;
	}

	/// <summary>
	/// Ignores the mode and returns the first non-empty value of the Firebase first name, the Play
	/// name, then the Game Center name, else null.
	/// </summary>
	public static string plName() {

		//First Firebase, 1st Choice
		string fireUsrID = BrateDorUtils.faceUserFirstName;
		if (!string.IsNullOrEmpty (fireUsrID)) {
			return fireUsrID;
		}

		//Second GoogleFire, 2nd Choice
		string plName = LCPlayerAuth.plPsName ();
		if (plName != null && plName.Length > 0) {
			return plName;
		}

		//Third GameCenter, 3rd Choice
		plName = LCPlayerAuth.plGcName ();
		if (plName != null && plName.Length > 0) {
			return plName;
		}

		return null;
	}


	
	/// <summary>
	/// True only for a non-null, non-empty cached or stored Play id.
	/// </summary>
	public static bool HaveValidPsId() {
		string plID = LCPlayerAuth.plPsID ();
		return (plID != null && plID.Length > 0);
	}


	public static string plPsID() {
		// A null or empty cache rereads PlayerPrefs on each call; a key never stored yields the
		// null default.
		if (_LcPsIdVal == null || _LcPsIdVal.Length == 0) {
			_LcPsIdVal = PlayerPrefs.GetString (LCPlayerAuth._LcPsIdKey, null);
		}

		return LCPlayerAuth._LcPsIdVal;
	}
	
	public static string plPsName() {
		if (_LcPsNameVal == null || _LcPsNameVal.Length == 0) {
			_LcPsNameVal = PlayerPrefs.GetString (LCPlayerAuth._LcPsNameKey, null);
		}

		return LCPlayerAuth._LcPsNameVal;
	}
	
	/// <summary>
	/// Saves to disk at once, then updates the cache so later reads skip PlayerPrefs.
	/// </summary>
	public static void StorePlayCenterData (string plName, string plId) {
		PlayerPrefs.SetString (_LcPsNameKey, plName);
		PlayerPrefs.SetString (_LcPsIdKey, plId);
		
		PlayerPrefs.Save ();
		
		_LcPsNameVal = plName;
		_LcPsIdVal = plId;
	}

	public static bool HaveValidGcId() {
		string plID = LCPlayerAuth.plGcID ();
		return (plID != null && plID.Length > 0);
	}


	public static string plGcID() {
		if (_LcGcIdVal == null || _LcGcIdVal.Length == 0) {
			_LcGcIdVal = PlayerPrefs.GetString (LCPlayerAuth._LcGcIdKey, null);
		}
		
		return LCPlayerAuth._LcGcIdVal;
	}
	
	public static string plGcName() {
		if (_LcGcNameVal == null || _LcGcNameVal.Length == 0) {
			_LcGcNameVal = PlayerPrefs.GetString (LCPlayerAuth._LcGcNameKey, null);
		}
		
		return LCPlayerAuth._LcGcNameVal;
	}
	
	/// <summary>
	/// Called from the authentication callback on success.
	/// </summary>
	public static void StoreGameCenterData (string plName, string plId) {
		PlayerPrefs.SetString (_LcGcNameKey, plName);
		PlayerPrefs.SetString (_LcGcIdKey, plId);
		
		PlayerPrefs.Save ();
		
		_LcGcNameVal = plName;
		_LcGcIdVal = plId;
	}

	private static void LogPlayerStats(string msg) {
		LCLog.Debug ("LCPlayerStats: " + msg);
	}
}
