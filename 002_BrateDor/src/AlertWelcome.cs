/*
 * A welcome popup with login and cancel actions, plus a PlayerPrefs flag that records whether the
 * welcome has been seen. Both actions end in ClearMemoryClaims, which clears the static sender and
 * instance and destroys the popup. Login first starts authentication on the stored sender.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertWelcome : LCAlertBase
{
	static string eventAction = "Welcome";
	void Start()
	{
		LCAnalytics.Event (LCAnalytics.catPopUp, eventAction, "Start");
		ApplyBaseTheme ();
	}


    #region Public
	public void actHelp(){
    }

    static MonoBehaviour _sender;

    public static GameObject curInstance;


    // Dismiss Alert Page
    void ClearMemoryClaims()
    {

        _sender = null;
        curInstance = null;
        Destroy(gameObject);
    }

	public void actGoogleLogin()
	{
		LCAnalytics.Event (LCAnalytics.catPopUp, eventAction, "Login");
        // _sender is read here, before ClearMemoryClaims sets it to null.
        LCPlayerAuth.AuthPlayCenter(_sender);
        ClearMemoryClaims();
    }
 
    public void actCancel()
    {
		LCAnalytics.Event (LCAnalytics.catPopUp, eventAction, "Cancel");
        ClearMemoryClaims();
    }


    #endregion


    #region Welcome screen logic

    private static string _showWelcomeKey = "ShowWelcomeKey";
    public static bool Show(MonoBehaviour sender, Transform parentTransform)
    {
        LCLog.Debug("ShowWelcome()");

		return false;
    }

    /// <summary>
    /// The first call finds 0, stores 1 and returns false; once that 1 is saved, calls return true.
    /// </summary>
    public static bool HaveShownWelcome()
    {
        int willShowWelcome = PlayerPrefs.GetInt(_showWelcomeKey, 0);
        if (willShowWelcome == 0) {
            // Dont show
            PlayerPrefs.SetInt(_showWelcomeKey, 1);
            PlayerPrefs.Save();
            LCLog.Debug("Welcome Msg Shown Set");

        }
        return (willShowWelcome == 1);
    }

    #endregion
}
