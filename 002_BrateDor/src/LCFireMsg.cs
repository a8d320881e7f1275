/*
 * Holds one database write: a name, a child path, a data payload, and a status and error text set
 * while it is processed.
 */
using UnityEngine;
using System.Collections.Generic;

public class LCFireMsg
{
	public string msgName;
	public string erroMsg;
	public string childPath;
	public LCFireMsgQueueStatus status;

	public Dictionary<string, object> pushData = new Dictionary<string, object>();

	/// <summary>
	/// pushData is replaced by the data argument, which may be null, as the maintenance deletions
	/// pass.
	/// </summary>
	public LCFireMsg(string name, string path, Dictionary<string, object> data) {
		msgName = name;
		childPath = path;
		pushData = data;
	}

	public LCFireMsg(string name, Dictionary<string, object> data) {
		msgName = name;
		pushData = data;
	}

	public LCFireMsg(Dictionary<string, object> data) {
		msgName = "Default";
		pushData = data;
	}

	/// <summary>
	/// Case-insensitive match on both words, in any position: "Access is denied" returns true,
	/// while "Permission denied" returns false.
	/// </summary>
	public bool isAccessDenied(){
		if(!string.IsNullOrEmpty(erroMsg))
		{
			string elower = erroMsg.ToLower();
			if(elower.Contains("access") && elower.Contains("denied"))
			{
				return true;
			}
		}
		return false;
	}
}
