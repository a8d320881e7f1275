/*
 * Reports game, level, social, error and ad events to Fabric Answers, and mirrors game and level
 * events through LCAnalytics.Event. Each public method wraps its calls in a try, so a reporting
 * failure is logged through LCLog instead of reaching the game code. The parameter properties are
 * rebuilt from Game.curGame on every read, so the game and level methods need a current game;
 * without one the property throws and the catch logs it.
 */
using UnityEngine;
using Fabric.Answers;
using Fabric;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public static class LCMicroAnalytics
{
    /// <summary>
    /// Passed as the action to LCLog.Exception from the catch blocks in this class.
    /// </summary>
    private const string category = "MicroAnalytics";
    //Sent the Game Start event to the server
    public static void LogGameStart()
    {
        try{
          	// The event name carries the mode, so each mode shows up as its own custom event. The
          	// same name goes to LCAnalytics with a null action, where it becomes the whole event
          	// name.
          	Answers.LogCustom("GameStart"+Game.gameStrMode, gameParams);
			LCAnalytics.Event("GameStart"+Game.gameStrMode, null, null, gameParams);
        }catch(Exception e){
            LCLog.Exception(e, category, "LogAdEvent");
        }
    }

    //Sent the Game finished event to the server
    public static void LogGameFinished()
    {
		try{
            Answers.LogCustom("GameFinished"+Game.gameStrMode, gameParams);
			LCAnalytics.Event("GameFinished"+Game.gameStrMode, null, null, gameParams);
        }catch(Exception e){
            LCLog.Exception(e, category, "LogAdEvent");
        }
    }

    /// <summary>
    /// Each read builds a fresh dictionary, so each service gets its own instance. The rounds value
    /// is the list count plus one, so a list of 2 rounds gives "3".
    /// </summary>
    private static Dictionary<string, object> gameParams
    {
        get{
            Dictionary<string, object> eventParams = new Dictionary <string, object> ();
            eventParams.Add("game", LCardsSetup.GenericGamePart(Game.gameType));
            eventParams.Add("mode", Game.gameStrMode);
            eventParams.Add("rounds", (Game.curGame.rounds.Count+1).ToString());
            return eventParams;
        }
    }

    private static Dictionary<string, object> gameAnaParams
    {
        get{
            Dictionary<string, object> eventParams = new Dictionary <string, object> ();
            eventParams.Add("rounds", (Game.curGame.rounds.Count+1).ToString());
            return eventParams;
        }
    }

    public static void LogLevelStart()
    {
        try{
          	// LCAnalytics runs before Answers here, so the event still goes out if the Answers
          	// call throws. In LogGameStart the order is the other way round.
          	LCAnalytics.Event("LevelStart"+Game.gameStrMode, null, null, levelParams);
			Answers.LogLevelStart(levelStr, levelParams);
        }catch(Exception e){
            LCLog.Exception(e, category, "LogAdEvent");
        }
    }

    public static void LogLevelEnd()
    {
		try{
            LCAnalytics.Event("LevelFinished"+Game.gameStrMode, null, null, levelParams);
            // The score is the local team's point total for the current round, and the level is
            // always marked as succeeded.
            Answers.LogLevelEnd(levelStr, RndStatsUtils.TeamTotalPointsFloat(Round.curRound, Game.curGame.localPlayer.team), true, levelParams);
        }catch(Exception e){
            LCLog.Exception(e, category, "LogAdEvent");
        }
    }

    private static string levelStr
    {
        get{
            // Game part, round number and mode joined by spaces, for example the game part
            // followed by " 3 " and the mode. The same string names both the level start and the
            // level end.
            return LCardsSetup.GenericGamePart(Game.gameType)+" "+(Game.curGame.rounds.Count+1)+" "+Game.gameStrMode;
        }
    }

    private static Dictionary<string, object> levelParams
    {
        get{
            Dictionary<string, object> eventParams = new Dictionary <string, object> ();
            eventParams.Add("game", LCardsSetup.GenericGamePart(Game.gameType));
            eventParams.Add("gamemode", Game.gameStrMode);
			// Mode and round are joined with no separator, for example the mode followed by "3".
			eventParams.Add("moderound", Game.gameStrMode+(Game.curGame.rounds.Count+1));
            eventParams.Add("round", (Game.curGame.rounds.Count+1).ToString());
            return eventParams;
        }
    }

    private static Dictionary<string, object> levelAnaParams
    {
        get{
            Dictionary<string, object> eventParams = new Dictionary <string, object> ();
            eventParams.Add("round", (Game.curGame.rounds.Count+1).ToString());
            return eventParams;
        }
    }

    public static void LogInvite(string eventName, Dictionary<string, object> eventParams = null)
    {
        try{
            Answers.LogInvite(eventName, eventParams);
        }catch(Exception e){
            LCLog.Exception(e, category, "LogAdEvent");
        }
    }

    public static void LogLogin(string method, Dictionary<string, object> eventParams = null)
    {
        try{
            Answers.LogLogin(method, true, eventParams);
        }catch(Exception e){
            LCLog.Exception(e, category, "LogAdEvent");
        }
    }

    public static void LogSignUp(string method, Dictionary<string, object> eventParams = null)
    {
        try{
            Answers.LogSignUp(method, true, eventParams);
        }catch(Exception e){
            LCLog.Exception(e, category, "LogAdEvent");
        }
    }

    public static void LogShare(string source)
    {
        try{
            // Only the share method is sent; the other Answers fields are null.
            Answers.LogShare(source, null, null, null, null);
        }catch(Exception e){
            LCLog.Exception(e, category, "LogAdEvent");
        }
    }

    public static void LogError(Dictionary<string, object> eventParams)
    {
        try{
            Answers.LogCustom("Errr", eventParams);
        }catch(Exception e){
            LCLog.Exception(e, category, "LogAdEvent");
        }
    }

    public static void LogException(Dictionary<string, object> eventParams)
    {
        try{
            Answers.LogCustom("Excpn", eventParams);
        }catch(Exception e){
            LCLog.Exception(e, category, "LogAdEvent");
        }
    }

    public static void CustomEvent(EventEnum eventName, Dictionary<string, object> eventParams = null)
    {
        try{
            // The enum member name becomes the event name, so EventEnum.RateUs sends "RateUs".
            Answers.LogCustom(eventName.ToString(), eventParams);
        }catch(Exception e){
            LCLog.Exception(e, category, "LogAdEvent");
        }
    }

    public static void CustomFullEvent(string evName, Dictionary<string, object> eventParams = null)
    {
        try{
            Answers.LogCustom(evName, eventParams);
        }catch(Exception e){
            LCLog.Exception(e, category, "LogAdEvent");
        }
    }

    public static void LogAdEvent(string sdkName, Dictionary<string, object> eventParams = null)
    {
        try{
            // The SDK name is appended with no separator, so "X" yields "AdSDKX".
            Answers.LogCustom("AdSDK"+sdkName, eventParams);
        }catch(Exception e){
            LCLog.Exception(e, category, "LogAdEvent");
        }
    }

    public static void LogRating(int rating)
    {
        try{
            int numDays = 0;

            TimeSpan sinceInstall = LCStorage.TimeSinceInstall();
            // Days are truncated, so 2.9 days since install gives 2 and the label "Day2".
            numDays = (int)sinceInstall.TotalDays;

            Answers.LogRating(rating, "Day"+numDays, null, null, null);
            Dictionary<string, object> eventParams = new Dictionary <string, object> ();
            eventParams.Add("rating", rating.ToString());
            eventParams.Add("days", numDays.ToString());
            LCAnalytics.Event("Rated", null, eventParams);
        }catch (Exception e){
            // Unlike the other methods, a failure here is also reported as an analytics exception
            // event, not only logged.
            LCAnalytics.Exception (e, "LogRating", null);
        }
    }

    public enum EventEnum
    {
        OfferPopup,
        OfferCantVideo,
        OfferTryAgain,
        OfferStartVideo,
        OfferRewarded,
        PurchaseFailed,
        WriteToUs,
        RateUs

    }
}
