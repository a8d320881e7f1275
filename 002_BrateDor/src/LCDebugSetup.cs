/*
 * Static debug switches shared across the app. The bool switches start false except
 * isSingleMultiplayerGame. showGamePageDebugBtn is const, so it changes only by editing the
 * source; the others can be set at run time, as AdminTester does for autoPlayGame.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;


public static class LCDebugSetup
{
    public static LCAdType forcedRewardTestAdType;
    public static bool autoPlayGame = false;
    public static bool showOpponentsCard = false;
    public static bool debugLargeCards = false;
    public static bool fastDebug = false;
    public static bool adsOnTestMode = false;
    public static bool fireServiceLog = false;
    public const bool showGamePageDebugBtn = false;
    public static bool mainLog = false;
    public static bool errorLog = false;
    public static bool aiMoveLog = false;
    public static bool aiBidLog = false;
    public static bool aiPlrDataLog = false;
    public static bool trickWinLog = false;
    public static bool analyticsLog = false;
    public static bool plrPicsLog = false;
    public static bool isSingleMultiplayerGame = true;

}
