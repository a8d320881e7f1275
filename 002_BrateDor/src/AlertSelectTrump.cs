/*
 * A popup with four suit buttons that sets the trump of the current round. Show keeps one instance
 * in the static curInstance and ignores repeated calls. Each button writes its suit to
 * Round.curRound.trump, so a round must exist when a button is pressed. It then calls
 * TrumpSelected, which requests the trump-selected animation state and destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertSelectTrump : LCAlertBase
{
	// prefab should be in
	// Resources/LCGAlerts/AlertSelectTrump/AlertSelectTrumpPrefab
	// Use this for initialization
	static string eventAction = "SelectTrump";
	#region Lifecycle
	void Start()
	{
		LCAnalytics.Event(LCAnalytics.catPopUp, eventAction, "Start", LCAlerts.startValue());
		ApplyBaseTheme();
	}

	public Button btnClubs;
	public Button btnDiamonds;
	public Button btnHearts;
	public Button btnSpades;


	/// <summary>
	/// Holds the root GameObject rather than the component, so the static TrumpSelected can destroy
	/// the whole popup.
	/// </summary>
	private static GameObject curInstance;
	#endregion

	#region Public
	public void actBtnClubs()
	{
		Round.curRound.trump = Suit.Color.Clubs;
		TrumpSelected ();
	}
	public void actBtnDiamonds()
	{
		Round.curRound.trump = Suit.Color.Diamonds;
		TrumpSelected ();
	}
	public void actBtnHearts()
	{
		Round.curRound.trump = Suit.Color.Hearts;
		TrumpSelected ();
	}

	public void actBtnSpades()
	{
		Round.curRound.trump = Suit.Color.Spades;
		TrumpSelected ();
	}

	public static void Show(GamePage sender, Transform parentTransform)
	{
		if(curInstance!=null){
			LCAnalytics.Event (LCAnalytics.catPopUp, eventAction, "Ignore Start", 1);
			return;
		}
		GameObject prefab= Resources.Load("LCGAlerts/AlertSelectTrump/AlertSelectTrumpPrefab") as GameObject;
		if (prefab == null) {
			LCAnalytics.Event (LCAnalytics.catPopUp, eventAction, "Ignore Start", 2);
			return;
		}
		curInstance = (GameObject)Instantiate(prefab, Vector3.zero, sender.transform.rotation);
		curInstance.transform.SetParent(parentTransform, false);
	}

	/// <summary>
	/// The trump is already stored when this runs. Clearing curInstance lets Show open a new popup
	/// for a later round.
	/// </summary>
	public static void TrumpSelected(){
		GamePage.nextState = Game.State.TrumpSelectedAnim;
		Destroy (curInstance);
		curInstance = null;
	}
	#endregion
}
