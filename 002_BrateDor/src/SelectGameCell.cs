/*
 * One entry in the game picker: loadData stores a game type and shows its short name and icon.
 * actStartGame makes that type the game to play, sets up the system, closes the picker and opens
 * the game screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectGameCell : MonoBehaviour
{
	public Image icon;
	public Text nameTxt;
    public GamesDatabase.GameType gameType;

    public void loadData(GamesDatabase.GameType type)
	{
        gameType = type;
        nameTxt.text = GamesDatabase.shortName(gameType);
        Sprite gameLogo = GamesDatabase.appIcon(gameType);
        // Without a logo the current sprite is kept.
        if (gameLogo != null)
        {
            icon.sprite = gameLogo;
        }
	}

	public void actStartGame()
	{
        LCardsSetup.gameTypePlay = gameType;
		Debug.Log ("Start Game: " + GamesDatabase.shortName (gameType));
		Game.SetupNovaSystem();	

        SelectGameMain.DismissMe();
        LCAppMain.ShowGameScreen();
    }
}
