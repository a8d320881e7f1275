/*
 * Shows a single-instance new-game pop-up under the caller's transform and turns button presses
 * into a requested page state. Show loads the prefab and records the sender; Start wires the
 * local-player button, sets the title and exit-button look, and hides the local-player choice
 * outside local mode. Each action either sets GamePage.nextState or opens another alert, then
 * DismissMe clears curInstance so the next Show can build a fresh pop-up.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertNewGame : LCAlertBase
{
	public static AlertNewGame curInstance;

	private const string sceneName = "AlertNewGame";
	private static string eventAction = "NewGame";

	public Button btnSinglePlayer;
	public Button btnGoglMultiPlayer;
	public Button btnFireMultiPlayer;
	public Image imgExitBtn;
	public Text txtExitBtn;

	//Static method to launch this alert from anywhere 
	public static void Show(MonoBehaviour sentBy)
	{
		// Only one copy may exist; a second Show while curInstance is set only logs.
		if (curInstance != null)
		{
			LCLog.Debug("AlertNewGame Screen is already visible");
		}
		else
		{
			GameObject prefab = Resources.Load("LCGAlerts/AlertNewGamePrefab") as GameObject;
			GameObject go = GameObject.Instantiate(prefab, sentBy.transform, false);
			curInstance = go.GetComponent<AlertNewGame>();
			curInstance.sender = sentBy;
		}
	}
	public static void DismissMe()
	{
		if (curInstance != null)
		{
			curInstance.DismissMeBasics();
			curInstance = null;
		}
	}
	private void Start()
	{
		LCAnalytics.Event(LCAnalytics.catPopUp, eventAction, "Start", LCAlerts.startValue());

		curInstance = this;

		LoadUIBasics();
		ApplyTheme();

		content1.txtTitle.text = GamesDatabase.shortName(Game.gameType);

		if (imgExitBtn != null)
		{
			LThemeBuilder.LoadSpriteInImage(imgExitBtn, LThemeBuilder.ThemeImgName.welcome_exit_bg);
		}
		if (txtExitBtn != null)
		{
			txtExitBtn.color = LThemeBuilder.ThExitTxtColour();
		}

		// Single player is offered only when the game is already in local mode.
		if (Game.gameMode != Game.GameMode.LOCAL)
		{
			btnSinglePlayer.gameObject.SetActive(false);
		}
	}


	private void LoadUIBasics()
	{
		//Local Player
		btnSinglePlayer.onClick.AddListener(() =>
		{
			Game.gameMode = Game.GameMode.LOCAL;
			// Leaves any multiplayer session before a new local game is requested.
			LCMultiplayer.ClearAndLeave(PlayerLeaveMethod.BySelf, true);
			LThemeBuilder.PreloadCardsFront();

			GamePage.nextState = Game.State.NewGame;
			DismissMe();
		});
	}

	public void actCancel()
	{
		DismissMe();
	}

	public void actChangeTheme()
	{
		AlertThemeSelector.Show(sender, AlertThemeSelector.ThemeEditorType.BASE_AND_COLORS);
		DismissMe();
	}

	public void actExit()
	{
		GamePage.nextState = Game.State.ExitNow;
		DismissMe();
	}

	void ApplyTheme()
	{

	}
}
