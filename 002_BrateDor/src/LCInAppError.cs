/*
 * Holds an in-app purchase error code and message, and shows it as a toast, using a generic text
 * when the message is empty.
 */
using UnityEngine;

public class LCInAppError {
	
	public int errorCode;
	public string errorMsg;
	public LCInAppError(int code, string msg) {
		errorCode = code;
		errorMsg = msg;
	}
	
	public static void ShowErrorMsgIfAny(MonoBehaviour sender, LCInAppError error) {
		if (error != null && sender != null && sender.gameObject != null) {
			if (!string.IsNullOrEmpty(error.errorMsg)) {
				AlertToast.Show(sender, error.errorMsg, sender.transform);
			}
			else {
				AlertToast.Show(sender, "Unknown error during In App purchase", sender.transform);
			}
		}
	}
}
