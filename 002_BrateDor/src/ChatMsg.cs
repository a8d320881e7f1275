/*
 * Holds one chat line: a sender name and its message text.
 */
using UnityEngine;

public class ChatMsg {

    public string sender;
    public string msg;

    /// <summary>
    /// A message built without a sender name is attributed to "System".
    /// </summary>
    public ChatMsg(string message)
    {
        sender = "System";
        msg = message;
    }

    public ChatMsg(string senderName, string message)
    {
        sender = senderName;
        msg = message;
    }
}
