/*
 * Game-selection popup tracked through one static instance. Show returns if the popup is already
 * open. When LCDebugSetup.isSingleMultiplayerGame is set and the mode isn't LOCAL, it skips the
 * picker and starts the first primary game; otherwise it instantiates the prefab under the
 * sender's transform. Start fills the grid with cells for primary games, then secondary games.
 * DismissMe closes the popup and clears the instance so Show can open it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectGameMain : LCAlertBase
{
	static string sceneName = "SelectGame";
    private static SelectGameMain curInstance;

    public Text infoText;
    public GameObject selectGameGrid;
    public SelectGameCell selectGameCellProto;

    public static void Show(MonoBehaviour sentBy)
    {
        if (curInstance != null)
        {
            LCLog.Debug(sceneName + " Screen is already visible");
            return;
        }

        NovaGame.LoadNovaStatics(); 

        if (LCDebugSetup.isSingleMultiplayerGame && Game.gameMode != Game.GameMode.LOCAL)
        {
            LCardsSetup.gameTypePlay = NovaGame.PrimaryGames[0];
            Game.SetupNovaSystem();	
            LCAppMain.ShowGameScreen();
            return;
        }

        GameObject popupPrefab = Resources.Load("LCGAlerts/SelectGamePrefab") as GameObject;
        GameObject inst = (GameObject)Instantiate(popupPrefab, sentBy.transform, false);
        // Assigned here as well as in Start, so a second Show before Start has run already sees an
        // open popup.
        curInstance = inst.GetComponent<SelectGameMain>();
        curInstance.sender = sentBy;
    }

    void Start()
	{
        curInstance = this;
		setupAvailableGames ();
		infoText.color = LThemeBuilder.ThBtnTxtColour ();
		infoText.text = "Info : - We are adding 3-5 new games every month";
	}

	public void actClose()
	{
		DismissMe();
	}

	public static void DismissMe()
	{
		if (curInstance != null)
		{
		    curInstance.DismissMeBasics();
		    curInstance = null;
		}
	}

    public static void PreloadPrefab()
    {
        // Loads the same resource path without keeping the result.
        Resources.Load("LCGAlerts/SelectGamePrefab");
    }

	void setupAvailableGames()
	{
		foreach (Transform child in selectGameGrid.transform)
		{
			Destroy(child.gameObject);     
		}

		foreach (GamesDatabase.GameType game in NovaGame.PrimaryGames) 
		{
			createAndAddNewAvailableGame (game);
		}
		foreach (GamesDatabase.GameType game in NovaGame.SecondaryGames)
		{
			createAndAddNewAvailableGame (game);
		}
	}

	void createAndAddNewAvailableGame(GamesDatabase.GameType gameType)
	{
		SelectGameCell availableGameCell = Instantiate (selectGameCellProto, selectGameGrid.transform, false);
		// Each clone is activated explicitly, so an inactive prototype still yields visible cells.
		availableGameCell.gameObject.SetActive (true);
		availableGameCell.loadData (gameType);
	}
}
