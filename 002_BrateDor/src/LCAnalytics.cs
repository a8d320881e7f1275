/*
 * Sends each analytics event to up to three services, Facebook, Google Analytics and Firebase,
 * each gated by its own on-flag and by its readiness. For Facebook, initSDKs must run first: its
 * callback sets isFBActive, and until then Facebook is skipped. Every Event overload funnels into
 * the five-argument Event, which builds one name from category, action and label and passes the
 * same parameter dictionary to each service. Exception and ErrorEvnt also report to
 * LCMicroAnalytics with a copy of their parameters that carries extra keys. LCLog wraps Unity
 * logging behind LCDebugSetup flags.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using System;
using Facebook.Unity;

using System.Text.RegularExpressions;

public static class LCAnalytics
{
	/// <summary>
	/// Master switches that Event checks on each call; turning one off skips that service but not
	/// the others.
	/// </summary>
	public static bool gaON = true;
	public static bool unityOn = true;
	public static bool faceOn = true;
	
    public static string catPopUp = "PopUp";
    public static string catApi = "Api";
    public static string catPageView = "Screen";

    /// <summary>
    /// Set only by the Facebook init callback; Event sends to Facebook only once this is true.
    /// </summary>
    public static bool isFBActive = false;
    /// <summary>
    /// Firebase readiness is read from LCFirebase on each event rather than stored here.
    /// </summary>
    public static bool fireON
    {
        get
        {
            return LCFirebase.isAlreadyInitialized;
        }
    }

    /// <summary>
    /// Kept in a static field so one delegate instance is created and then reused on later init
    /// calls.
    /// </summary>
    static InitDelegate FBInitDelegate;

    public static void initSDKs()
    {
        // Init is skipped once the callback has marked Facebook active. A call made before the
        // callback arrives still reaches FB.Init again.
        if (!LCAnalytics.isFBActive){
            if (FBInitDelegate == null){
                FBInitDelegate = new InitDelegate(FBInitComplete);
            }
            FB.Init(FBInitDelegate);
        }
    }

    static void FBInitComplete(){
        LCLog.Debug("FB Init completed");

        LCAnalytics.isFBActive = true;
        // Runs after isFBActive is set, so any event it sends through Event can reach Facebook.
        LCLoginPopUp.EstablishLaunchConnection();
    }

    public static void PageViewEvent(string pageName)
    {
        LCAnalytics.Event(LCAnalytics.catPageView, pageName);
    }

    /// <summary>
    /// Joins non-null parts with ": " and stops at the first null: ("Api", "Login", null) gives
    /// "Api: Login". A null action drops the label too, and a null category gives null, which makes
    /// Event drop the event.
    /// </summary>
    private static string EventName(string category, string action, string label)
    {
        if (category != null)
        {
            if (action != null)
            {
                if (label != null){
                    return category + ": " + action + ": " + label;
                }else{

                    return category + ": " + action;
                }
            }else{

                return category;

            }
        }
        return null;
    }

    public static void ApiEvent(string action)
    {
        LCAnalytics.Event(LCAnalytics.catApi, action, null, 0);
    }

    public static void ApiEvent(string action, string label)
    {
        LCAnalytics.Event(LCAnalytics.catApi, action, label, 0);
    }

    public static void ApiEvent(string action, string label, int value)
    {
        LCAnalytics.Event(LCAnalytics.catApi, action, label, value);
    }

    public static void ApiEvent(string action, string label, Dictionary<string, object> eventParams)
    {
        LCAnalytics.Event(LCAnalytics.catApi, action, label, 0, eventParams);
    }

    public static void ApiEvent(string action, string label, int value, Dictionary<string, object> eventParams)
    {
        LCAnalytics.Event(LCAnalytics.catApi, action, label, value, eventParams);
    }

    /// <summary>
    /// The shared parameters carry game mode and type plus the exception's message and source.
    /// Action and label go only into the copy sent to LCMicroAnalytics, because for Event they
    /// already form the event name.
    /// </summary>
    public static void Exception(System.Exception ex, string action, string label = null)
    {
        Dictionary <string, object> eventParams = new Dictionary <string, object> ();
        eventParams.Add ("gamemode", Game.gameStrMode);
        eventParams.Add ("gametype", LCardsSetup.GenericGamePart (Game.gameType));
        // A throw while reading the exception's properties is logged, and reporting continues with
        // whatever was already added.
        try{
            if (ex != null && (!string.IsNullOrEmpty (ex.Message) || !string.IsNullOrEmpty (ex.Source))) {
                if (!string.IsNullOrEmpty (ex.Message)) {
                    eventParams.Add ("Msg", ex.Message);
                }
                if (!string.IsNullOrEmpty (ex.Source)) {
                    eventParams.Add ("Src", ex.Source);
                }
            }
        }
        catch(System.Exception e){
            LCLog.Exception(e);
        }

        // Copying keeps the action and label keys out of eventParams, which Event receives below.
        Dictionary <string, object> specEventParams = new Dictionary <string, object> (eventParams);
        if (!string.IsNullOrEmpty(action)){
            specEventParams.Add ("action", action);
        }
        if (!string.IsNullOrEmpty(label)){
            specEventParams.Add ("label", label);
        }
        LCMicroAnalytics.LogException(specEventParams);

		// LCLog.Exception needs an exception; a null one still sends the event.
		if (ex != null) {
			LCLog.Exception(ex, action, label);
		}
		// With a null action the name is just "Excpn", and the label is then dropped as well.
		LCAnalytics.Event ("Excpn", action, label, 0, eventParams);
    }

    public static void DBErrEvent(string category, string action, string errorMsg)
    {
        if (LCDebugSetup.errorLog){
            UnityEngine.Debug.Log ("DBErrEvent: " + category + " " + action + " " + errorMsg);
        }
        Dictionary <string, object> eventParams = new Dictionary <string, object> ();
        // Null or empty parts become "Unknown", so every key is always present.
        eventParams.Add ("category", string.IsNullOrEmpty (category) ? "Unknown" : category);
        eventParams.Add ("action", string.IsNullOrEmpty (action) ? "Unknown" : action);
        eventParams.Add ("errmsg", string.IsNullOrEmpty (errorMsg) ? "Unknown" : errorMsg);

        // Action is null, so the event name is only "DBErrEvent" and the details travel in the
        // parameters.
        LCAnalytics.Event ("DBErrEvent", null, eventParams);
    }

    public static void ErrorEvnt(string clss, string funcnn, string detail = null)
    {
        Dictionary <string, object> eventParams = new Dictionary <string, object> ();
        eventParams.Add ("gamemode", Game.gameStrMode);
        eventParams.Add ("gametype", LCardsSetup.GenericGamePart (Game.gameType));
        if (!string.IsNullOrEmpty (detail)) {
            eventParams.Add ("detailss", detail);
        }
        
        Dictionary <string, object> specEventParams = new Dictionary <string, object> (eventParams);
        if (!string.IsNullOrEmpty(clss)){
            specEventParams.Add ("clss", clss);
        }
        if (!string.IsNullOrEmpty(funcnn)){
            specEventParams.Add ("funcnn", funcnn);
        }
        LCMicroAnalytics.LogError(specEventParams);

        // clss and funcnn become the action and label of the event name, for example "Error: Deck:
        // Shuffle".
        LCAnalytics.Event ("Error", clss, funcnn, 0, eventParams);
    }

    public static void Event(string category, string action)
    {
        LCAnalytics.Event (category, action, null, 0);
    }

    public static void Event(string category, string action, Dictionary<string, object> eventParams)
    {
        LCAnalytics.Event (category, action, null, 0, eventParams);
    }

    public static void Event(string category, string action, int value)
    {
        LCAnalytics.Event (category, action, null, value);
    }

    public static void Event(string category, string action, string label)
    {
        LCAnalytics.Event (category, action, label, 0);
    }

    public static void Event(string category, string action, string label, int value)
    {
        LCAnalytics.Event (category, action, label, value, null);
    }

    public static void Event(string category, string action, string label, Dictionary<string, object> eventParams)
    {
        LCAnalytics.Event (category, action, label, 0, eventParams);
    }

    /// <summary>
    /// Every overload lands here. The whole fan-out sits in one try, so a throw from one service
    /// skips the services after it.
    /// </summary>
    public static void Event(string category, string action, string label, int value, Dictionary<string, object> eventParams)
    {
        try
        {
            //for facebook event, 'event' should not be null.
            //It should be ideally less than 40 chars and should not contain space, but it's allowed
            string eventName = LCAnalytics.EventName (category, action, label);
            if (eventName == null) {
                return;
            }

            // A non-zero value is added under "parval" as a string. When the caller passed a
            // dictionary, that same dictionary gains the key.
            if (value != 0) {
                if (eventParams == null) {
                    eventParams = new Dictionary <string, object> ();
                }
                // Add throws if "parval" is already present, for example when the same dictionary
                // was passed before. The throw is caught and the earlier value is kept.
                try{
                    eventParams.Add ("parval", value.ToString ());
                }
                catch{
                    LCLog.Debug("-- LCAnalytics - Duplicate null value issue --");
                }
            }

			if (LCDebugSetup.analyticsLog) {
				UnityEngine.Debug.Log ("LCAnalytics > " + eventName + " >> " + LocoUtils.PrintFriendlyDictionary (eventParams));
			}


            if (LCAnalytics.faceOn && LCAnalytics.isFBActive)
            { 
                // Facebook gets the cleaned name and the value as a float, alongside the same
                // parameters.
                FB.LogAppEvent (LCAnalytics.CleanFBEventName(eventName), (float)value, eventParams);
            }

            if (LCAnalytics.gaON && GoogleAnalyticsV4.instance != null)
            {
                // Page views use the action as the screen name. Other events go to Google
                // Analytics as separate category, action, label and value.
                if (category == LCAnalytics.catPageView)
                {
                    GoogleAnalyticsV4.instance.LogScreen(action);
                }else{
                    GoogleAnalyticsV4.instance.LogEvent (category, action, label, value);
                }
            }

            if (LCAnalytics.fireON)
            {
                LCFirebase.LogEvent (eventName, eventParams);
            }
		}
		catch (System.Exception e) {
			LCLog.Exception (e);
		}
    }

    public static void TransactionTest()
    {
    }

    public static void ProfileTest()
    {
    }

    /// <summary>
    /// Collapses each run of non-alphanumeric characters into one space, so "Api: Login" becomes
    /// "Api Login". Names longer than 39 characters are cut to 38.
    /// </summary>
    public static string CleanFBEventName(string str)
    {
        string validString = Regex.Replace(str, "[^0-9a-zA-Z]+", " ");

        if (validString.Length > 39) {
            validString = validString.Substring (0, 38);
        }
        return validString;
    }

}

/// <summary>
/// Each method writes only when its LCDebugSetup flag is set: mainLog for Debug, errorLog for Error
/// and Exception.
/// </summary>
public static class LCLog
{
	public static void Debug(object message) {
		if(LCDebugSetup.mainLog){
			UnityEngine.Debug.Log(message);
		}
	}

	public static void Debug(object message, UnityEngine.Object context) {
		if(LCDebugSetup.mainLog){
			UnityEngine.Debug.Log(message, context);
		}
	}

	public static void Error(object message) {
		if(LCDebugSetup.errorLog){
			UnityEngine.Debug.LogError(message);
		}
	}

	public static void Error(object message, UnityEngine.Object context) {
		if(LCDebugSetup.errorLog){
			UnityEngine.Debug.LogError(message, context);
		}
	}

	public static void Exception(System.Exception exception, string action, string label) {
		if(LCDebugSetup.errorLog){
			// Message and Source are read directly, so the exception must be non-null here;
			// LCAnalytics.Exception checks this before calling.
			UnityEngine.Debug.Log("--- Exception: " + action +" : "+label+ " :Message "+exception.Message+" :Source "+exception.Source+"----");
			UnityEngine.Debug.LogException(exception);
		}
	}

    public static void Exception(System.Exception exception) {
        if(LCDebugSetup.errorLog){
            UnityEngine.Debug.Log("--- Exception: " + exception.Message +" :Source "+exception.Source+"----");
            UnityEngine.Debug.LogException(exception);
        }
    }

	public static void Exception(System.Exception exception, UnityEngine.Object context) {
		if(LCDebugSetup.errorLog){
			UnityEngine.Debug.LogException(exception, context);
		}
	}
}
