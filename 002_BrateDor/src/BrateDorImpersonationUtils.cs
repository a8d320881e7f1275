/*
 * Maps a selected sample user number to fixed Firebase and Facebook IDs, a display name and a
 * friend list, so several test accounts can be simulated from one device. The number is a settable
 * static, and every getter reads it on each call.
 */
using System.Collections.Generic;

public static class BrateDorImpersonationUtils
{
    const string userFireID1 = "SampleFireUserID1";
    const string userFireID2 = "SampleFireUserID2";
    const string userFireID3 = "SampleFireUserID3";
    const string userFireID4 = "SampleFireUserID4";
    const string userFireID5 = "SampleFireUserID5";
    const string userFaceID1 = "SampleFaceUserID1";
    const string userFaceID2 = "SampleFaceUserID2";
    const string userFaceID3 = "SampleFaceUserID3";
    const string userFaceID4 = "SampleFaceUserID4";
    const string userFaceID5 = "SampleFaceUserID5";
    const string userFaceID6 = "SampleFaceUserID6";
    const string userFaceID7 = "SampleFaceUserID7";
    const string userFaceID8 = "SampleFaceUserID8";
    const string userFaceID9 = "SampleFaceUserID9";
    const string userFaceID10 = "SampleFaceUserID10";
    const string userName1 = "UserN 1";
    const string userName2 = "UserN 2";
    const string userName3 = "UserN 3";
    const string userName4 = "UserN 4";
    const string userName5 = "UserN 5";
    /// <summary>
    /// Valid values are 1 to 5; any other value reads as user 1 in every getter.
    /// </summary>
    public static int user = 1;

    // From where we take the database rules?
    public static bool isImpersonatingUser => false;

    public static string curFaceUserID
    {
        get
        {
            if (user == 2) { return userFaceID2; }
            if (user == 3) { return userFaceID3; }
            if (user == 4) { return userFaceID4; }
            if (user == 5) { return userFaceID5; }
            return userFaceID1;
        }
    }

    public static string curFireUserID
    {
        get
        {
            if (user == 2) { return userFireID2; }
            if (user == 3) { return userFireID3; }
            if (user == 4) { return userFireID4; }
            if (user == 5) { return userFireID5; }
            return userFireID1;
        }
    }

    public static string curUserName
    {
        get
        {
            if (user == 2) { return userName2; }
            if (user == 3) { return userName3; }
            if (user == 4) { return userName4; }
            if (user == 5) { return userName5; }
            return userName1;
        }
    }

    /// <summary>
    /// Friends are Facebook IDs chosen by the current Firebase ID. Each call builds a new list, so
    /// callers may change it freely. For example, user 3 gives face IDs 1, 2 and 4.
    /// </summary>
    public static List<string> curUserFriends
    {
        get
        {
            List<string> friendsList = new List<string>();
            // Because the comparison goes through curFireUserID, an out-of-range user number also
            // gets user 1's four friends.
            if (curFireUserID == userFireID1)
            {
                friendsList.Add(userFaceID2);
                friendsList.Add(userFaceID3);
                friendsList.Add(userFaceID4);
                friendsList.Add(userFaceID5);
            }
            else if (curFireUserID == userFireID2)
            {
                friendsList.Add(userFaceID1);
                friendsList.Add(userFaceID3);
            }
            else if (curFireUserID == userFireID3)
            {
                friendsList.Add(userFaceID1);
                friendsList.Add(userFaceID2);
                friendsList.Add(userFaceID4);
            }
            else if (curFireUserID == userFireID4)
            {
                friendsList.Add(userFaceID1);
                friendsList.Add(userFaceID3);
            }
            else if (curFireUserID == userFireID5)
            {
                friendsList.Add(userFaceID1);
            }
            return friendsList;
        }
    }
}
