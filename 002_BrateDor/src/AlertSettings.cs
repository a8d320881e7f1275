using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// prefab should be in
// Resources/LCGAlerts/Settings/AlertSettingsPrefab
public class AlertSettings : LCAlertBase
{
	#region Lifecycle
	public Button btnCancel;
	public Button btnApply;
	public Slider speedSlider;
	public Switch soundSwitch;
	public Switch vibrateSwitch;

	#endregion

	#region Public
	static string eventAction = "Settings";
	// Use this for initialization
	void Start()
	{
		LCAnalytics.Event (LCAnalytics.catPopUp, eventAction, "Start");
		ApplyBaseTheme ();

		soundSwitch.isOn = LCStorage.soundState () == LCStorage.SwitchStateEnum.ON;
		vibrateSwitch.isOn = LCStorage.vibrateState == LCStorage.SwitchStateEnum.ON;

		// Speed range is 0.1 to 1; the speed saved by Apply shows again here.
		speedSlider.minValue = 0.1f;
		speedSlider.maxValue = 1f;
		speedSlider.value = LCStorage.gameSpeed ();
		btnApply.onClick.AddListener (applyChanges);

		LCPlayerStats.TapSettings ();

	}

	public void actCancel()
	{
		LCAnalytics.Event (LCAnalytics.catPopUp, eventAction, "Cancel");
		DismissMe ();
	}

	public void actChangeBGColors()
	{
		// Each theme button opens the selector on the same sender, then closes settings, which
		// still saves sound, vibration and speed.
		AlertThemeSelector.Show(sender, AlertThemeSelector.ThemeEditorType.BASE_AND_COLORS);
		DismissMe ();
	}
	public void actChangeCardsBack()
	{
		AlertThemeSelector.Show(sender, AlertThemeSelector.ThemeEditorType.CARDS_BACK);
		DismissMe ();
	}
	public void actChangeCardsFront()
	{
		AlertThemeSelector.Show(sender, AlertThemeSelector.ThemeEditorType.CARDS_FRONT);
		DismissMe ();
	}
	private void applyChanges()
	{
		// Send Analytics

		Dictionary<string, object> atts = new Dictionary<string, object>
		{
			{ "sound", ""+soundSwitch.isOn },
			{ "volume", ""+speedSlider.value}
		};
		LCAnalytics.Event(LCAnalytics.catPopUp, eventAction, "Apply", atts);


		// Saved here and again in DismissMe; both writes store the same switch states. The speed
		// is saved by DismissMe.
		SaveSoundPrefs();
		SaveVibratePrefs ();

		DismissMe ();
	}

	void SaveSoundPrefs(){
		LCStorage.SwitchStateEnum soundState = (soundSwitch.isOn) ? LCStorage.SwitchStateEnum.ON : LCStorage.SwitchStateEnum.OFF;
		LCStorage.setSoundState(soundState);
		LCMusic.AutomaticLoad();
	}

	void SaveVibratePrefs(){
		LCStorage.SwitchStateEnum vibrateState = (vibrateSwitch.isOn) ? LCStorage.SwitchStateEnum.ON : LCStorage.SwitchStateEnum.OFF;
		LCStorage.vibrateState = vibrateState;
	}

	public static void Show(MonoBehaviour sender, Transform parentTransform)
	{
		GameObject prefab= Resources.Load("LCGAlerts/Settings/AlertSettingsPrefab") as GameObject;
		if (prefab == null) {
			LCAnalytics.Event (LCAnalytics.catPopUp, eventAction, "Ignore Start", 2);
			return;
		}
		GameObject scrObj = (GameObject)Instantiate(prefab, Vector3.zero, sender.transform.rotation);
		scrObj.transform.SetParent(parentTransform, false);
			AlertSettings scr = scrObj.GetComponent<AlertSettings>();
		// Sender is set right after creation, before Start, for the theme buttons to use.
		scr.sender = sender;
	}

	#endregion

	/// <summary>
	/// Every exit, Cancel included, saves the switch states and the speed, so cancelling does not
	/// undo changes.
	/// </summary>
	void DismissMe(){
		SaveSoundPrefs();
		SaveVibratePrefs ();
		LCStorage.setGameSpeed (speedSlider.value);
		Destroy(gameObject);
	}
}
