/*
 * Shows a single invite-acceptance popup from Resources, keeps it in the static curInstance, and
 * starts multiplayer once the player is authenticated. Show refuses a second copy and instantiates
 * the prefab under the given parent. If the start state is already valid, Show calls
 * UpdateLoginStatus at once; otherwise it starts authentication on the sender. UpdateLoginStatus
 * hides the waiting view and sets the game mode when the state is valid; otherwise it requests the
 * failed-to-start state and removes the popup. ClearMemoryClaims destroys the popup and clears
 * curInstance so Show can run again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


// prefab should be in
// Resources/LCGAlerts/AlertAcceptInvite/AlertAcceptInvitePrefab

public class AlertAcceptInvite : LCAlertBase
{
    static string eventAction = "AcceptInvite";
   // Use this for initialization
	void Start()
	{
		LCAnalytics.Event (LCAnalytics.catPopUp, eventAction, "Start", LCAlerts.startValue ());

		ApplyBaseTheme();
	}
    
    
    // Define UI components here.
    // Parent Object which houses waiting from sign in
    public Transform waitingLoginView;
    // Parent Object which houses the rest of the buttons
    public Transform loggedInView;

    public Text inviteText;
    
    // Store current instance - remove rootobject when closed
    public static AlertAcceptInvite curInstance;

    #region FB Login Logic
    /// <summary>
    /// Static, so it can be called without a reference to the popup; it does nothing while no popup
    /// is shown.
    /// </summary>
    public static void UpdateLoginStatus()
    {
        if (curInstance != null) {
            // Play Center Login Closed
            if (LCPlayerAuth.IsValidMultiplayerStartState()) {
               curInstance.waitingLoginView.gameObject.SetActive(false);
                Game.gameMode = Game.GameMode.GoglPlay;

            } 
            else {
				GamePage.nextState = Game.State.MultiplayerFailedToStart;
				ClearMemoryClaims ();
            }

        }
    }
    #endregion

    #region Public

    /// <summary>
    /// With a valid start state this sets real-time play and asks for a new game. Otherwise it
    /// retries authentication against GamePage.curInstance, not the sender given to Show, and the
    /// popup stays open.
    /// </summary>
    public void actRealTimeAcceptInvite()
    {
		LCAnalytics.Event (LCAnalytics.catPopUp, eventAction, "Play");
		if (LCPlayerAuth.IsValidMultiplayerStartState()) {
            Game.playMode = Game.PlayMode.REAL_TIME;
			GamePage.nextState = Game.State.NewGame;
        } else {
			LCPlayerAuth.AuthPlayCenter(GamePage.curInstance);

        }

    }

    public static void Show(GamePage sender, Transform parentTransform)
    {
        // Keeps at most one popup alive; the guard is lifted only when ClearMemoryClaims resets
        // curInstance.
        if (curInstance != null) {
            LCLog.Debug("Accept Invite Screen is already visible");
            return;
        }
        GameObject prefab= Resources.Load("LCGAlerts/AlertAcceptInvite/AlertAcceptInvitePrefab") as GameObject;
        if (prefab == null) {
            LCLog.Debug("Error: ShowNewMultiPlayerGame: Prefab not found");
            return;
        }
        Vector3 pos = new Vector3(0, 0);
        GameObject scrObj = (GameObject)Instantiate(prefab, pos, sender.transform.rotation);
        scrObj.transform.SetParent(parentTransform, false);

        // Must be set before the auth check below, because UpdateLoginStatus reads curInstance and
        // does nothing while it is null.
        curInstance = scrObj.GetComponent<AlertAcceptInvite>();

        if (LCPlayerAuth.IsValidMultiplayerStartState()) {
			LCAnalytics.Event (LCAnalytics.catPopUp, eventAction, "Accept ML: Have Auth");
            UpdateLoginStatus();

        } else {
			LCAnalytics.Event (LCAnalytics.catPopUp, eventAction, "Accept ML: Need Auth");
			LCPlayerAuth.AuthPlayCenter(sender);
        }
    }

    public void actCancel()
    {
		LCAnalytics.Event (LCAnalytics.catPopUp, eventAction, "Cancel");
		ClearMemoryClaims ();
    }

	public static void ClearMemoryClaims(){
		// Tolerates a popup that is already gone; curInstance is cleared either way.
		if (curInstance != null && curInstance.gameObject != null) {
			Destroy (curInstance.gameObject);

		}
		curInstance = null;
	}
	#endregion
}
