/*
 * Offers an app update when the version in AppPrefModel is newer than the running version, at most
 * once every 12 hours. ShowIfAvaialable falls back to AdsPage.curInstance when no sender is given.
 * It parses both version strings with System.Version and calls Show only when the running version
 * compares lower. Show checks how long ago the last prompt was stored in PlayerPrefs, records the
 * current time, then instantiates the popup. The popup's buttons either open the store URL or just
 * close it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Globalization;

// prefab should be in	
// Resources/LCGAlerts/AlertUpdate/AlertUpdatePrefab

public class AlertUpdate : LCAlertBase
{
	static string eventAction = "AppUpdate";
	public Text updatetxt;
	#region Lifecycle
	void Start()
	{
		LCAnalytics.Event (LCAnalytics.catPopUp, eventAction, "Start", LCAlerts.startValue ());

		ApplyBaseTheme ();
		updatetxt.text = "Changes:  " +AppPrefModel.curPrefs.version.at + "\n\n" + "Download it to ensure that you have latest features and bug fixes. ";
	}


	public void actCancel()
	{
		LCAnalytics.Event (LCAnalytics.catPopUp, eventAction, "Cancel");
		Destroy(gameObject);
	}

	public void actUpdateNow()
	{
		
		string appUrl = CardApp.TargetStoreUrl ();
		if (appUrl != null) {
			LCAnalytics.Event (LCAnalytics.catPopUp, eventAction, "Update");
			Application.OpenURL (appUrl);
		} else {
			LCAnalytics.ErrorEvnt ("AlertUpdate", "NoURL", null);
		}
		Destroy(gameObject);
	}

	#endregion

	#region Public
	public static void ShowIfAvaialable(MonoBehaviour sender)
	{
		if (sender == null) {
			sender = AdsPage.curInstance;
		}

		// Equal strings skip parsing entirely. System.Version throws on strings that are not
		// dotted numbers.
		if(sender != null &&
			sender.gameObject != null && 
			Application.version != null && 
			AppPrefModel.curPrefs.version != null &&
			AppPrefModel.curPrefs.version.av != null &&
			Application.version != AppPrefModel.curPrefs.version.av){
			
			Version curVersion = new Version(Application.version);
			Version avVersion = new Version(AppPrefModel.curPrefs.version.av);

			// Compares numerically per component, so "1.2" against "1.10" gives a negative result
			// (2 < 10), which a plain string comparison would not.
			int result = curVersion.CompareTo(avVersion);
			Debug.Log("curVersion: " + curVersion + " avVersion: " + avVersion + " result: "+ result);
			if(result < 0){
				Show (sender, sender.transform);
			}
		}
	}

	#endregion


	#region Update Logic

	static void Show(MonoBehaviour sender, Transform parentTransform)
	{
		
		if (!ShouldShowUpdateTimeBased ()) {
			LCLog.Debug ("AlertUpdate: Dont show. Not enough time");
			return;
		}

		// The time is recorded before the prefab load, so even a missing prefab delays the next
		// attempt by 12 hours.
		UpdateLastReqDateToCurrent ();
		GameObject prefab= Resources.Load("LCGAlerts/AlertUpdate/AlertUpdatePrefab") as GameObject;
		if (prefab == null) {
			LCAnalytics.Event (LCAnalytics.catPopUp, eventAction, "Ignore Start", 2);
			return;
		}
		GameObject scrObj = (GameObject)Instantiate(prefab, Vector3.zero, sender.transform.rotation);
		scrObj.transform.SetParent(parentTransform, false);

	}

	public static void UpdateLastReqDateToCurrent ()
	{
		// The "U" pattern with InvariantCulture keeps the stored text independent of device
		// locale; LCStorage.ParseStoredDate reads it back.
		PlayerPrefs.SetString (_lastRequestUpdate, DateTime.UtcNow.ToString ("U", CultureInfo.InvariantCulture));
		PlayerPrefs.Save();
	}

	public static bool ShouldShowUpdateTimeBased(){
		// For example, a prompt stored 13 hours ago gives 13 >= 12, so it shows; one from 11 hours
		// ago does not.
		if (timeSinceLastUpdateShown().TotalHours >= 12) {
			return true;
		}
		return false;
	}

	private static TimeSpan timeSinceLastUpdateShown ()
	{

		string defVal = (DateTime.UtcNow.ToString ("U", CultureInfo.InvariantCulture) );
		string dateStr = PlayerPrefs.GetString(_lastRequestUpdate, defVal);
		// With no stored date, one is written as five days ago so the first check passes the 12
		// hour limit.
		if (!PlayerPrefs.HasKey (_lastRequestUpdate)) {
			PlayerPrefs.SetString (_lastRequestUpdate, DateTime.UtcNow.AddDays (-5d).ToString ("U", CultureInfo.InvariantCulture));
			PlayerPrefs.Save();
			dateStr = PlayerPrefs.GetString(_lastRequestUpdate, defVal);
		}

		DateTime date = LCStorage.ParseStoredDate(dateStr);
		TimeSpan diff = DateTime.UtcNow.Subtract (date);

		LCLog.Debug ("Time Since last update shown: "+ diff.TotalSeconds);
		return diff;
	}
	#endregion
	
	private const string _lastRequestUpdate = "KeyLastReqUpdate";
}
