/*
 * Shared helpers for the Firebase layer. They cover a per-session random key, a readable message
 * from a finished task, and guarded access to the auth instance and the current Firebase and
 * Facebook identities. There are also null-tolerant reads from JSONObject and the mapping between
 * seat positions and the one-letter key prefixes used to build database keys. The identity getters
 * catch exceptions and return null when the SDKs are not ready.
 */
using System;
using System.Threading.Tasks;
using Firebase.Analytics;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Messaging;
using Facebook.Unity;

public static class BrateDorUtils
{
    const string category = "FireUtil";
    public static string kFireLocoUserSessionKey;

    public static void CreateFireLocoUserSessionKey()
    {
        // Created once per run; later calls keep the first key.
        if (string.IsNullOrEmpty(kFireLocoUserSessionKey))
        {
            kFireLocoUserSessionKey = LocoUtils.RandomString(4);
            LCLog.Debug("Fire Key Created(): " + kFireLocoUserSessionKey);
        }
    }

    /// <summary>
    /// Returns null only for a task that completed without an exception; any other state yields a
    /// short text.
    /// </summary>
    public static string taskErrorMsg(Task task)
    {
        if (task == null) { return "No Object"; }

        if (task.Exception != null)
        {
            // The first inner exception that has a message decides the result. A message
            // containing "denied", in any letter case, becomes "Access Denied" in place of the raw
            // text.
            foreach (Exception ex in task.Exception.InnerExceptions)
            {
                if (string.IsNullOrEmpty(ex.Message)) { continue; }
                if (ex.Message.ToLower().Contains("denied"))
                {
                    return "Access Denied";
                }
                return ex.Message;
            }
            // Reached when no inner exception has a message; the full exception text is used
            // instead.
            string excStr = task.Exception.ToString();
            if (string.IsNullOrEmpty(excStr)) { return "Exception"; }
            return excStr;
        }
        else if (task.IsCanceled) { return "Cancelled"; }
        else if (task.IsFaulted) { return "Faulted"; }
        else if (task.IsCompleted)
        {
            // Checked after IsCanceled and IsFaulted because both of those also count as
            // completed.
            return null;
        }
        // Reached only while the task has not yet finished.
        return "Failed";
    }
    public static FirebaseAuth authInstance()
    {
        try
        {
            // Returning null here avoids touching DefaultInstance before Firebase is initialised.
            if (LCFirebase.isAlreadyInitialized == false) { return null; }
            return FirebaseAuth.DefaultInstance;
        }
        catch (System.Exception exc)
        {
            // System may be under Garbage Collect Phase
            LCAnalytics.Exception(exc, category, "AuthIns");
        }
        return null;
    }
    public static string fireUserID
    {
        get
        {
            // Ok so in case of disconnection in middle, the UniqueId doesn't change. But we shall revisit this scenario. (Read Authentication section of Firebase doc)
            try
            {
                if (LCFirebase.isAlreadyInitialized == false) { return null; }
                // When impersonation is enabled, the sample ID takes precedence over the signed-in
                // account.
                if (BrateDorImpersonationUtils.isImpersonatingUser) { return BrateDorImpersonationUtils.curFireUserID; }
                FirebaseAuth fireAuth = authInstance();
                // Null when nobody is signed in.
                if (fireAuth != null && fireAuth.CurrentUser != null)
                {
                    return fireAuth.CurrentUser.UserId;
                }
            }
            catch (System.Exception exc)
            {
                // System may be under Garbage Collect Phase
                LCAnalytics.Exception(exc, category, "FireID");
            }
            return null;

        }
    }

    public static string faceUserID
    {
        get
        {
            try
            {
                // Check for FB grants and simultaneously return nil or ID
                if (BrateDorImpersonationUtils.isImpersonatingUser) { return BrateDorImpersonationUtils.curFaceUserID; }
                // Returns the token's user ID only when the SDK is initialised and logged in. A
                // logged-in state without a token is reported and falls through to null.
                if(FB.IsInitialized && FB.IsLoggedIn) {
                    if(AccessToken.CurrentAccessToken != null){ return AccessToken.CurrentAccessToken.UserId; }
                    else { LCAnalytics.ErrorEvnt(category, "FaceID", "NoAccToken"); }
                }
            }
            catch (System.Exception exc)
            {
                // System may be under Garbage Collect Phase
                LCAnalytics.Exception(exc, category, "FaceID");
            }
            return null;
        }
    }

    public static string faceUserName
    {
        get
        {
            try
            {
                // Check for FB grants and simultaneously return nil or ID
                if (LCFirebase.isAlreadyInitialized == false) { return null; }
                if (BrateDorImpersonationUtils.isImpersonatingUser) { return BrateDorImpersonationUtils.curUserName; }
                if(FB.IsInitialized && FB.IsLoggedIn) {
                    // The name comes from the Firebase account's display name, read only while
                    // Facebook is logged in; an empty name is reported and replaced by NoName.
                    string retVal = FirebaseAuth.DefaultInstance.CurrentUser.DisplayName;
                    if(string.IsNullOrEmpty(retVal)) {
                        LCAnalytics.Event(category, "FaceName NA"); return "NoName";
                    }
                    return retVal;
                }
            }
            catch (System.Exception exc)
            {
                // System may be under Garbage Collect Phase
                LCAnalytics.Exception(exc, category, "FaceName");
            }
            return null;
        }
    }
    public static string faceUserFirstName
        {
            get
            {
            // Returns the first non-empty part of the name split on spaces. For example, "  Ann
            // Lee" splits into "", "", "Ann" and "Lee" and yields "Ann". A null or empty name is
            // passed through unchanged.
            string detailName = faceUserName;
            if (string.IsNullOrEmpty(detailName)) { return detailName; }
            string[] nameParts = detailName.Split(' ');
            foreach(string ns in nameParts) {
                if(ns.Length > 0) {
                    return ns;
                }
            }
            return detailName;
        }
    }


    /// <summary>
    /// Returns true with the field's integer when the key exists with a non-null value; otherwise
    /// returns false with 0.
    /// </summary>
    public static bool TryParseInt(JSONObject jsObj, string key, out int outInt)
    {
        if (jsObj != null && jsObj.HasField(key))
        {
            JSONObject obj = jsObj.GetField(key);
            if (obj == null) { }
            else
            {
                outInt = (int)obj.i;
                return true;
            }
        }
        outInt = 0;
        return false;
    }

    /// <summary>
    /// Follows the same rule as TryParseInt, yielding null instead of 0 when the field is absent.
    /// </summary>
    public static bool TryParseString(JSONObject jsObj, string key, out string outStr)
    {
        if (jsObj != null && jsObj.HasField(key))
        {
            JSONObject obj = jsObj.GetField(key);
            if (obj == null) { }
            else
            {
                outStr = obj.str;
                return true;
            }
        }
        outStr = null;
        return false;
    }

    /// <summary>
    /// Builds the game's database ID from the enum's numeric value; for example, value 3 gives g3.
    /// </summary>
    public static string GameTypeID(GamesDatabase.GameType gameType)
    {
        return "g" + ((int)gameType);
    }

    /// <summary>
    /// Seats 0 to 3 map to A to D; any other seat falls back to its digits, so seat 5 gives "5".
    /// </summary>
    public static string PlrPosToKeyPrefix(int pos)
    {
        switch(pos) {
            case 0 : return "A";
            case 1 : return "B";
            case 2 : return "C";
            case 3 : return "D";
        }
        return pos.ToString();
    }

    public static string BotSuffix(bool isSenderBot)
    {
        // Keys sent by a bot end in X; other keys get no suffix.
        return isSenderBot == true ? "X" : string.Empty;
    }

    /// <summary>
    /// Reads only the first character, so a key built by DbKey such as AB2X maps back to seat 0.
    /// Keys from seats above 3 give -1, because their digit prefix is not a letter.
    /// </summary>
    public static int PlrKeyToPos (string prefix)
    {
        if(string.IsNullOrEmpty(prefix)) { return -1; }
        return PlrKeyPrefixToPos(prefix.Substring(0, 1));
    }

    public static int PlrKeyPrefixToPos (string prefix)
    {
        switch(prefix) {
            case "A" : return 0;
            case "B" : return 1;
            case "C" : return 2;
            case "D" : return 3;
        }
        return -1;
    }
}
