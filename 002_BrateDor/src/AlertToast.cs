/*
 * Shows a short message toast that fades its background in and out and destroys itself after a set
 * time. The static Show overloads choose a sender, using the active landing or game page when none
 * is given. They load the prefab at an offset chosen by position and pass the text and duration to
 * ShowMessage. Update advances curTime each frame, derives the background alpha from it, and
 * removes the toast once curTime reaches the duration.
 */
using UnityEngine;
using UnityEngine.UI;

// prefab should be in	
// Resources/LCGAlerts/AlertToast/AlertToastPrefab

public class AlertToast : LCAlertBase
{

	public enum Duration{
		Short,
		Normal,
		Large
	}
	public enum Position{
		Top,
		Middle,
		Bottom
	}
	#region Lifecycle
	public Image bgImage;
	public Text message;

	float curTime = 0;
	Duration totTime = Duration.Normal;

	#endregion

	#region Public
	/// <summary>
	/// Any index outside 0 to 2 falls back to Middle.
	/// </summary>
	public static Position PositionForIndex(int indx){
		switch (indx) {
		case 0 : {return Position.Top;}
		case 1 : {return Position.Middle;}
		case 2 : {return Position.Bottom;}
		};	
		return Position.Middle;

	}
	// Update is called once per frame
	void Update ()
	{
		curTime+=Time.deltaTime;
		Color tempCol = bgImage.color;
		float maxDuration = DurationForState ();
		float timeLeft = maxDuration-curTime;
		// Alpha ramps over the first and last half second. For a 1-second Short toast, curTime
		// 0.25 gives alpha 0.5, and curTime 0.75 leaves 0.25 seconds, which also gives 0.5. Only
		// the background image fades; the text alpha is not touched here.
		if (curTime < 0.5) {
			// fade in
			tempCol.a = curTime/0.5f;
		} else if (timeLeft < 0.5) {
			// fade out
			tempCol.a = (timeLeft)/0.5f;
		}else{
			tempCol.a = 1;
		}
	
		bgImage.color = tempCol;

		if (curTime >= DurationForState()) {
			Destroy (gameObject);
		}
	}
	#endregion
	#region Public

	public void ShowMessage(string msg, Duration animDur){
		curTime=0;
		message.text = msg;
		totTime = animDur;
	}

	/// <summary>
	/// Short lasts 1 second and Large 5.5 seconds; Normal reads CardApp.toastDuration. The trailing
	/// 2 is used only if totTime holds a value outside the enum.
	/// </summary>
	float DurationForState(){
		switch (totTime) {
		case Duration.Short : { return 1;}
		case Duration.Normal : { return CardApp.toastDuration;}
		case Duration.Large : { return 5.5f;}
		};
		return 2f;
	}

	#endregion

	#region Show Screens

	static MonoBehaviour curActiveScr{
		get{
			// The landing page is checked first, so it wins when both pages are active.
			if(LandingPage.curInstance.gameObject.activeSelf){
				return LandingPage.curInstance;
			}

			if(GamePage.curInstance.gameObject.activeSelf){
				return GamePage.curInstance;
			}

			return null;
		}
	}

	public static void ShowSpecial (string msg, int playeruiPos)
	{
		MonoBehaviour sender = curActiveScr;
		if(sender != null){
			// playeruiPos is 1-based: 1 gives Top, 2 Middle, 3 Bottom, and anything else Middle.
			Position pos = PositionForIndex(playeruiPos-1);
			Show (sender, msg, sender.transform, pos, Duration.Large);
		}
	}


	public static void Show(string msg){
		
		MonoBehaviour sender = curActiveScr;
		if(sender != null){
			Show (sender, msg, sender.transform, Position.Middle );
		}
	}

	public static void Show(MonoBehaviour sender, string msg, Transform parentTransform){
		Show(sender, msg,parentTransform, Position.Middle);		
	}

	public static void Show(MonoBehaviour sender, string msg, Transform parentTransform, Position position, Duration duration = Duration.Normal)
	{
		LCLog.Debug ("ShowMsg: " + msg);
		// No toast is made unless an active sender and a parent are both present.
		if (sender == null || !sender.gameObject.activeSelf || parentTransform == null) {
			LCLog.Debug ("ShowMsg: Cant. No screen to display");
			return;
		}

		GameObject prefab = Resources.Load("LCGAlerts/AlertToast/AlertToastPrefab") as GameObject;
		if (prefab == null) {
			LCLog.Debug ("Error: ShowMsg: Prefab not found");
			return;
		}
		// SetParent below uses worldPositionStays false, so this position becomes a local offset;
		// Top sits 200 units above the parent's origin.
		GameObject scrObj = (GameObject)Instantiate (prefab, VectorForPosition (position), sender.transform.rotation);
		if (scrObj == null) {
			LCLog.Debug ("Error: ShowMsg: Instance not created");
			return;
		}
		scrObj.transform.SetParent (parentTransform, false);

		AlertToast scr = scrObj.GetComponent<AlertToast> ();
		if (scr == null) {
			LCLog.Debug ("Error: ShowMsg: Script not found");
			return;
		}
		scr.ShowMessage (msg, duration);

	}

	#endregion


	#region helper
	static Vector3 VectorForPosition(Position position){
		if (position == Position.Top) {
			return new Vector3 (0, 200);
		} else if (position == Position.Bottom) {
			return new Vector3 (0, -200);
		} else {
			return Vector3.zero;
		}

	}
	#endregion
}
