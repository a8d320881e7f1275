/*
 * Keeps player settings and timestamps in PlayerPrefs, caching vibration, sound and the welcome
 * message in static fields after the first read. NONE marks a setting that has not been loaded
 * yet. The first read loads the stored value and, when none exists, saves ON as the default.
 * Setters write through to PlayerPrefs and save at once. Dates are stored as "U"-format strings in
 * the invariant culture and read back by ParseStoredDate, which feeds the install and last-usage
 * spans.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

public static class LCStorage {
    private static string _welcomeMsg;
    private static string KeyWelcomeMsg = "LCWelcomeMsg";

    private static string _installDateKey = "installDateKey";
    private static string _lastUsageDateKey = "lastUsageDateKey";

    public enum SwitchStateEnum
    {
        NONE = -1,
        OFF = 0,
        ON = 1
    }

    /// <summary>
    /// NONE means not yet read, and it is also what the -1 default from PlayerPrefs gives for a
    /// missing key.
    /// </summary>
    private static SwitchStateEnum _vibState = SwitchStateEnum.NONE;
    public static SwitchStateEnum vibrateState{
        get{
            if (_vibState == SwitchStateEnum.NONE){
                _vibState = (SwitchStateEnum)PlayerPrefs.GetInt("LCVibrateState", -1);
                if (_vibState == SwitchStateEnum.NONE){
                    // Goes through the setter so the default ON is also written to PlayerPrefs.
                    vibrateState = SwitchStateEnum.ON;
                    LCLog.Debug("Vibrate State: Default Loaded");
                }else{
                    LCLog.Debug("Vibrate State: Player pref loaded "+_vibState);
                }
            }
            return _vibState;
        }
        set{
            // Only ON (1) and OFF (0) are accepted. NONE or any other number is logged and leaves
            // the cache unchanged.
            if (value == SwitchStateEnum.ON || (int)value==0 ){
                PlayerPrefs.SetInt ("LCVibrateState", (int)value);
                _vibState = value;
                PlayerPrefs.Save ();
                LCLog.Debug ("Vibrate State: New Saved " + (int)value);
            } else {
                LCLog.Debug ("Vibrate State: Invalid " + (int)value);
            }
        }
    }

    private static SwitchStateEnum _soundState = SwitchStateEnum.NONE;
    public static SwitchStateEnum soundState(){
        if (_soundState == SwitchStateEnum.NONE){
            // Once a value is loaded, the cached value is returned and PlayerPrefs is not read
            // again, so all changes must go through setSoundState.
            _soundState = (SwitchStateEnum)PlayerPrefs.GetInt("LCSoundState", -1);
            if (_soundState == SwitchStateEnum.NONE){
                setSoundState(SwitchStateEnum.ON);
                LCLog.Debug("Sound State: Default Loaded");
            }else{
                LCLog.Debug("Sound State: Player pref loaded "+_soundState);
            }
        }
        return _soundState;
    }

    public static void setSoundState(SwitchStateEnum newState)
    {
        if (newState == SwitchStateEnum.ON || (int)newState==0 ){
            PlayerPrefs.SetInt ("LCSoundState", (int)newState);
            _soundState = newState;
            PlayerPrefs.Save ();
            LCLog.Debug ("Sound State: New Saved " + (int)newState);
        } else {
            LCLog.Debug ("Sound State: Invalid " + (int)newState);
        }
    }

    /// <summary>
    /// Returns 7 for quick setup and 15 for super setup. Otherwise it returns 5 when fastDebug is
    /// set, and in all other cases the speed saved from the settings slider (0 until one is saved).
    /// The UI modes take priority over the debug flag.
    /// </summary>
    public static float gameSpeed(){
        if (Game.curGame != null && Game.curGame.gameUIMode == CardsPlayMode.QUICK_SETUP){
            return 7f;
        }else if (Game.curGame != null && Game.curGame.gameUIMode == CardsPlayMode.SUPER_SETUP){
            return 15f;
        }else if (LCDebugSetup.fastDebug){
            return 5f;
        }else{
            return PlayerPrefs.GetFloat("LCSpeedState", 0f);
        }
    }

    public static void setGameSpeed(float newSpeed){
        PlayerPrefs.SetFloat ("LCSpeedState", newSpeed);
        PlayerPrefs.Save ();
    }
    
    //-- Welcome message necessary to show to first time players
    public static string welcomeMsg() {
        if (_welcomeMsg == null) {
            _welcomeMsg = PlayerPrefs.GetString (KeyWelcomeMsg, string.Empty);

            // A stored empty string counts as missing and is replaced by the default.
            if (_welcomeMsg.Length == 0) {
                setWelcomeMsg ("Hey buddy. Lets start the game!");
                LCLog.Debug ("Welcome Msg: Default Loaded");
            } else {
                LCLog.Debug ("Welcome Msg: Player pref loaded " + _welcomeMsg);
            }
        }
        return _welcomeMsg;
    }

    public static void setWelcomeMsg(string newMsg){
        // Null or empty text is rejected, which keeps the empty-means-missing rule that welcomeMsg
        // relies on.
        if (newMsg != null && newMsg.Length > 0) {
            PlayerPrefs.SetString (KeyWelcomeMsg, newMsg);
            _welcomeMsg = newMsg;
            PlayerPrefs.Save ();
            LCLog.Debug ("Welcome Msg: New Saved " + newMsg);
        } else {
            LCLog.Debug ("Welcome Msg: Invalid ");
        }
    }

    public static DateTime InstallDate()
    {
        // The first call ever stores the current time, so later calls measure from the first
        // launch that asked for it.
        string dateStr = PlayerPrefs.GetString(_installDateKey, null);
        if (dateStr == null || dateStr.Length <= 0){
            // This uses the "U" format, the full pattern in universal time, written in the
            // invariant culture so a change of device culture does not stop it from parsing.
            dateStr = DateTime.UtcNow.ToString ("U", CultureInfo.InvariantCulture);
            PlayerPrefs.SetString (_installDateKey, dateStr);
            PlayerPrefs.Save ();
            LCLog.Debug ("Install Date Set");
        }
        return ParseStoredDate(dateStr);
    }

    /// <summary>
    /// Reads a date stored in the "U" format: written in the invariant culture, or, if stored
    /// earlier, in the device's culture.
    /// </summary>
    public static DateTime ParseStoredDate(string dateStr)
    {
        DateTime date;
        if (DateTime.TryParse(dateStr, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)) {
            return date;
        }
        // Falls back to the device culture; if neither culture parses the string, DateTime.Parse
        // throws FormatException.
        return DateTime.Parse(dateStr);
    }

    public static TimeSpan TimeSinceInstall()
    {
        DateTime installDate = InstallDate();
        // The stored time keeps whole seconds only, so right after install this span is a fraction
        // of a second rather than zero.
        TimeSpan sinceInstall = DateTime.UtcNow.Subtract(installDate);
        LCLog.Debug ("Time Since Install: "+sinceInstall.TotalSeconds);

        return sinceInstall;
    }

    public static TimeSpan UnixTimeStamp()
    {
        // The TotalSeconds of this span is the current Unix time.
        return DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1));
    }

    public static TimeSpan UpdateLastUsageDate()
    {
        DateTime now = DateTime.UtcNow;
        string nowStr = now.ToString ("U", CultureInfo.InvariantCulture);
        // The stored value defaults to now, so the first call returns about zero. The new time is
        // saved before the span is returned, so each call measures from the previous one.
        string strLastUsage = PlayerPrefs.GetString(_lastUsageDateKey, nowStr);
        DateTime lastUsage = ParseStoredDate(strLastUsage);

        PlayerPrefs.SetString (_lastUsageDateKey, nowStr);
        PlayerPrefs.Save ();

        TimeSpan sinceLastUsage = DateTime.UtcNow.Subtract(lastUsage);
        return sinceLastUsage;
    }
}
