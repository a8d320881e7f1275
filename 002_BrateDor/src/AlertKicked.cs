/*
 * Tells the player they were removed from an online game and offers to continue offline or quit
 * and reload to rejoin. Show stores the reason in a static field, reports it to two analytics
 * services and instantiates the prefab; Start then reads that field into the text. curInstance is
 * set in Start and cleared in DismissMe, and Show returns early while it is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AlertKicked : LCAlertBase
{
    static string eventAction = "AlertKicked";
    static string kickReason = "Default";
    static AlertKicked curInstance;

    public Text kickText;

    void Start()
    {
        curInstance = this;
        ApplyBaseTheme();

        kickText.text = "Reason: " + kickReason + "\n\nYou can...\n- Rejoin if a spot is still available by quit and reload\n- Continue as an offline game.";
    }

    public void actContinueLocal()
    {
        LCAnalytics.Event(LCAnalytics.catPopUp, eventAction, "ContLocal");
        GamePage.curInstance.UpdatePlayerNamesDisplay();
        DismissMe();
    }

    public void actRejoin()
    {
        LCAnalytics.Event(LCAnalytics.catPopUp, eventAction, "Rejoin");
        DismissMe();
        // The popup is dismissed first, then ExitNow is queued so the game page exits.
        GamePage.nextState = Game.State.ExitNow;
    }

    static public void Show(MonoBehaviour sender, string reason, string source)
    {
        if (curInstance != null)
        {
            return;
        }

        // A null or empty reason is shown and logged as "Unknown".
        kickReason = !String.IsNullOrEmpty(reason) ? reason : "Unknown";
        var fbParams = new Dictionary<string, object> { { "reason", LCAnalytics.CleanFBEventName(kickReason) }, { "net", CardApp.haveInternet().ToString() }, { "source", LCAnalytics.CleanFBEventName(source) } };
        LCAnalytics.Event(LCAnalytics.catPopUp, eventAction, null, fbParams);
        LCMicroAnalytics.CustomFullEvent("PopupKicked", fbParams);

        var prefab = Resources.Load("LCGAlerts/AlertKickedPrefab") as GameObject;
        if (prefab != null)
        {
            // The popup is created at the origin and reparented with worldPositionStays false, so
            // these values become its local position and rotation under the sender.
            var Instance = GameObject.Instantiate(prefab, Vector3.zero, sender.transform.rotation);
            Instance.transform.SetParent(sender.transform, false);
        }
        else
        {
            // When the prefab is missing, only an event with value 2 is logged and no popup
            // appears.
            LCAnalytics.Event(LCAnalytics.catPopUp, eventAction, "Ignore Start", 2);
        }
    }

    void DismissMe()
    {
        curInstance = null;
        Destroy(gameObject);
    }
}
