using UnityEngine;
using System.Collections.Generic;

public static class LCConnection
{
	private static string category = "LCConn";

	private static int serverPort = 9999;



	/// <summary>
	/// Returns true when the reported status indicates the device can reach the network or peers.
	/// Error, undetermined, private-IP and blocked-port results return false.
	/// </summary>
	public static bool TestConnection ()
	{
		ConnectionTesterStatus connectionTestResult = ConnectionTesterStatus.Undetermined;
		bool retVal = false;

		connectionTestResult = Network.TestConnection();
		Debug.Log("Test results: " + connectionTestResult);

		switch (connectionTestResult) {
		case ConnectionTesterStatus.Error: // Problem determining NAT capabilities
			LCLog.Debug("TestConnection: Problem determining NAT capabilities");
			break;
		case ConnectionTesterStatus.Undetermined: // Undetermined NAT capabilities
			LCLog.Debug("TestConnection: Undetermined NAT capabilities");
			break;
		case ConnectionTesterStatus.PrivateIPNoNATPunchthrough: // Cannot connect to private IP address with NAT punchthrough turned off
			break;
		case ConnectionTesterStatus.PrivateIPHasNATPunchThrough: // Cannot connect to private IP address, NAT punchthrough can be turned on
			break;
		case ConnectionTesterStatus.PublicIPIsConnectable: 
			LCLog.Debug("TestConnection: Directly connectable public IP address.");
			retVal = true;
			break;
		case ConnectionTesterStatus.PublicIPPortBlocked: 
			LCLog.Debug("TestConnection: Non-connectable public IP address (port " +
				serverPort + " blocked), running a server is impossible.");
			break;
		case ConnectionTesterStatus.PublicIPNoServerStarted: 
			retVal = true;
			break;
		case ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted: // Limited NAT punchthrough capabilities. Cannot connect to all types of NAT servers.
			retVal = true;
			break;
		case ConnectionTesterStatus.LimitedNATPunchthroughSymmetric:
			retVal = true;
			break;
		case ConnectionTesterStatus.NATpunchthroughAddressRestrictedCone:
			retVal = true;
			break;
		case ConnectionTesterStatus.NATpunchthroughFullCone:
			retVal = true;
			break;
		}


		// Both the status and the resulting true/false verdict are reported to analytics.
		Dictionary<string, object> anaDetails = new Dictionary<string, object>()
			{
				{ "result", connectionTestResult.ToString() },
				{ "havenet", ("" + retVal) }
			};
		LCAnalytics.Event (category, "TestConnection", null, (int)connectionTestResult, anaDetails);

		return retVal;
	}
}
