/*
 * Builds a popup that lists every trick of the current round, one cell per trick with up to four
 * card images. Show loads the prefab, parents it and wires the cancel button to destroy it. Start
 * fills the list later from Round.curRound, after removing the sample cell that the prefab's
 * container holds as its first child. No static instance is kept, so each call to Show opens
 * another popup.
 */
using UnityEngine;
using UnityEngine.UI;

// prefab should be in
// Resources/LCGAlerts/AlertRoundMoves/AlertRoundMovesPrefab

public class AlertRoundMoves : LCAlertBase
{

	static string eventAction = "RoundMoves";
	public Sprite defaultCardImage;

	public Button btnCancel;

	public GameObject prefabRoundTrickCell;
	public GameObject tricksContainer;


	#region Lifecycle

	// Use this for initialization
	void Start ()
	{
		LCAnalytics.Event (LCAnalytics.catPopUp, eventAction, "Start", LCAlerts.startValue ());

		ApplyBaseTheme ();

		
		// Each missing piece logs a message and leaves the list without cells. The container is
		// expected to hold the sample cell, because GetChild(0) needs at least one child.
		if (tricksContainer != null) {
			// Remove the sample GO
			Destroy (tricksContainer.transform.GetChild (0).gameObject);

			if (prefabRoundTrickCell != null) {

				// Add new GO's
				if (Round.curRound != null && Round.curRound.tricks != null) {
					// Titles count from 1, so the third trick in the list is titled "Trick 3".
					int index = 1;
					foreach (Trick aTrick in Round.curRound.tricks) {
						GameObject aCell = (GameObject)Instantiate (prefabRoundTrickCell, Vector3.zero, transform.rotation);
						if (aCell != null) {

							aCell.transform.SetParent (tricksContainer.transform, false);

							RoundTrickCell scr = aCell.GetComponent<RoundTrickCell> ();
							// The four slots map to player indices 0 to 3 in that order. For
							// example, card1 always shows player 0's card, whatever order the
							// cards were played in.
							if (scr != null) {
								scr.title.text = "Trick " + index;
								//GET CARD IMAGE
								AllotCardImageToCellImage(0,aTrick, scr.card1);
								AllotCardImageToCellImage(1,aTrick, scr.card2);
								AllotCardImageToCellImage(2,aTrick, scr.card3);
								AllotCardImageToCellImage(3,aTrick, scr.card4);
							}
						} else {
							LCLog.Debug ("Error: AlertRoundMoves: unable to initialize trickCell");
						}

						index++;
					}
				} else {
					LCLog.Debug ("Warning: AlertRoundMoves: Round doesnt exist");
				}
			} else {
				LCLog.Debug ("Warning: AlertRoundMoves: prefabRoundTrickCell doesnt exist");
			}
		} else {
			LCLog.Debug ("Error: AlertRoundMoves: Trick container not found");
		}
		
	}

	/// <summary>
	/// Takes the first card in the trick whose player index matches. A player who has not played in
	/// this trick gets a null sprite, which clears whatever the prefab's slot held.
	/// </summary>
	private void AllotCardImageToCellImage(int plIndex, Trick trick, Image cardImage){

		Card aCard = trick.playedCards.Find(x => x.playerRef.index == plIndex);
		if(aCard!=null){
			// Card played
			cardImage.sprite = aCard.imageSprite;
		}else{
			// Card not played
			cardImage.sprite = null;
		}
	}

	#endregion
	#region Public
	public static void Show(MonoBehaviour sender, Transform parentTransform)
	{

		LCLog.Debug("ShowTricksForCurrentRound()");
		GameObject prefab= Resources.Load("LCGAlerts/AlertRoundMoves/AlertRoundMovesPrefab") as GameObject;
		if (prefab == null) {
			LCAnalytics.Event (LCAnalytics.catPopUp, eventAction, "Ignore Start", 2);
			return;
		}
		GameObject scrObj = (GameObject)Instantiate(prefab, Vector3.zero, sender.transform.rotation);
		if (prefab != null) {

			if (scrObj != null) {
				scrObj.transform.SetParent(parentTransform, false);
				AlertRoundMoves scr = scrObj.GetComponent<AlertRoundMoves>();
				if (scr != null) {

					// The delegate captures this popup's own scrObj, so each cancel button
					// destroys only its own popup.
					scr.btnCancel.onClick.AddListener (delegate {
						Destroy(scrObj);
					});
				} else {
					LCLog.Debug ("Error: Associated script not found");
				}
			} else {
				LCLog.Debug ("Error: AlertRoundMoves Unable to initiate prefab");
			}
		} else {
			LCLog.Debug ("Error: AlertRoundMoves Prefab not found");
		}
		

	}

	#endregion
}
