/*
 * A lobby popup for a real-time multiplayer table shows four seats and starts the round once the
 * seats are filled or a start is forced. Start and DidShow refresh the seat labels through
 * PlayersUpdated, which then tries StartRoundIfEverythingIsSet without forcing it. Update runs
 * every frame: it forces a start when the game's queueDeck has entries, otherwise it toggles the
 * start button for the local player and sends a heartbeat from the host every 25 seconds. The
 * static curInstance lets static entry points such as join or leave effects and a received start
 * reach the popup, and DismissMe clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Firebase.Database;
using BrateDor.Multiplayer;


public class AlertMLPRealTimeSel : LCAlertContent {

	const string category = "MLPPosSel";
	/// <summary>
	/// Set in Start and cleared in DismissMe; the static methods that touch the UI return early
	/// while it is null.
	/// </summary>
	public static AlertMLPRealTimeSel curInstance;

	[HeaderAttribute("Themes & Items")]
	public Button btnChat;
	public Text txtPosition1;
	public Text txtPosition2;
	public Text txtPosition3;
	public Text txtPosition4;

	/// <summary>
	/// Seconds of frame time since the last heartbeat check; DidShow and each 25-second send reset
	/// it to zero.
	/// </summary>
	float heartBeatMsnger=0f;
	/// <summary>
	/// Seconds since the popup was shown; after 15 it lets a player who is not the host start the
	/// game.
	/// </summary>
	float heartBeatStart=0f;
	static string eventAction="MLPPosSel";

	[HeaderAttribute("Click Buttons")]
	public Button btnPosition1;
	public Button btnPosition2;
	public Button btnPosition3;
	public Button btnPosition4;
	public Button btnStartGame;
	public Text helpText;
	public Button btnCancel;

	void Start() {

		curInstance=this;

		LCAnalytics.Event(LCAnalytics.catPopUp, eventAction, "Start", LCAlerts.startValue());

		((Image)btnChat.transform.GetChild(1).GetComponent<Image>()).sprite = LThemeBuilder.ThImageSprite(LThemeBuilder.ThemeImgName.icon_chat);
		((Image)btnChat.transform.GetChild(0).GetComponent<Image>()).sprite = LThemeBuilder.ThImageSprite(LThemeBuilder.ThemeImgName.game_header_btn_bg);
		PlayersUpdated();
		ApplyContentTheme();
	}

	public static void DidShow() {

		if(null != curInstance) {
			curInstance.heartBeatMsnger=0f;
			curInstance.heartBeatStart=0f;
			PlayersUpdated();
		}
	}


	void Update() {

		if(null== Game.curGame) return;

		heartBeatMsnger+=Time.deltaTime;
		heartBeatStart+=Time.deltaTime;


		if(0<Game.curGame.queueDeck.Count) {				// Why we need this here? Because we have empty player instance and if it is a non-bot it won't start the game. And that is not good, this way we can override is anyways with this code.
 			StartRoundIfEverythingIsSet(true);				//  And we check all players anyways: StartRoundIfEverythingIsSet() -> anyBot?
 		} else {
			// Only the first human in seat order decides the button, because the loop breaks after
			// it; if that human is the local player, the local player is treated as host.
			foreach (Player plr in Game.curGame.players) {
				if(plr.isHuman()) {
					if(plr==Game.curGame.localPlayer) {
		 				btnStartGame.gameObject.SetActive(true);
						this.helpText.text="You are the host. Game will start automatically when 4 players will join. You can also start it manually and empty seats will be taken by AI.";
					} else {
						// allow banking play after 15seconds for Real-Time Multiplayer Game
						// to make sure host has enough time to match 4 players
						if(15f<heartBeatStart) {
 							btnStartGame.gameObject.SetActive(true);
 							this.helpText.text="You can start the game or Game will start automatically if 4 players joined";
 						} else {
 							btnStartGame.gameObject.SetActive(false);
 							this.helpText.text="Waiting for host to start the game. Game will start automatically if 4 players joined.";
						}
					}
 	 				break;
 	 			}
	 		}
 		}


		// At 60 frames per second this fires about every 1500 frames, but only the host sends a
		// beat and only while no game is in progress.
		if(25f<=heartBeatMsnger) {
			heartBeatMsnger=0f;
			if(Game.curGame.localPlayer==Game.curGame.hostPlayer && !Game.gameIsInProgress) {
				LCMultiMsging.SendGameBeat();
			}
		}
	}


	/// <summary>
	/// Maps seats 0 to 3 to their labels and returns null for any other index, including the -1
	/// that IndexOf gives for a missing player.
	/// </summary>
	public Text txtForPos(int pos) {
		if(0==pos) return curInstance.txtPosition1;
		if(1==pos) return curInstance.txtPosition2;
		if(2==pos) return curInstance.txtPosition3;
		if(3==pos) return curInstance.txtPosition4;
		return null;
	}

	static public void ShowMagicJoinLeftEffect(Player plr, bool isJoined) {

		if(isJoined) LCAudioEffects.Play(LCAudioEffects.EffectID.CLIP_PLAYER_JOINED);
		else LCAudioEffects.Play(LCAudioEffects.EffectID.CLIP_PLAYER_LEFT);


		if(null != curInstance && curInstance.gameObject.activeSelf) {
			int pos=Game.curGame.players.IndexOf(plr);
			Text txtFor=curInstance.txtForPos(pos);
			if(null!=txtFor) {
				// The seat label's parent holds the join effect at child 1 and the leave effect at
				// child 2.
				GameObject magicEff=((txtFor.transform.parent.GetChild(isJoined ? 1: 2)).gameObject);
				curInstance.StartCoroutine(curInstance.MagicJoinedAndLeftEffect(magicEff));
			}
		}
	}


	/// <summary>
	/// The effect stays on for two seconds and is hidden only if the popup is still active and the
	/// effect is still on.
	/// </summary>
	IEnumerator MagicJoinedAndLeftEffect(GameObject magicEff) {

		LCLog.Debug("MagicJoinedAndLeftEffect(): Start");
		magicEff.gameObject.SetActive(true);
		yield return new WaitForSeconds(2f);

		if(null != curInstance && curInstance.gameObject.activeSelf && magicEff.gameObject.activeSelf) {
			magicEff.gameObject.SetActive(false);
		}

		yield return null;
	}

	public void actStartGame() {
		// A manual start is only allowed in FirePlay mode.
		if(Game.gameMode == Game.GameMode.FirePlay)
		{
			StartRoundIfEverythingIsSet (true);
		}
		else
		{
			Debug.Log("Start game is not available for this game mode");
		}
	}

	public void actSelPosition(int position) {
	}

	static bool ButRT_Predicate(Player plr) { return plr.isBot(); }

	public static void PlayersUpdated() {

		string funcNameObserver="PlrUpdated";
		try {

			if(null == curInstance || !curInstance.gameObject.activeSelf) {
				return;
			}
			if(null == Game.curGame) return;


			int ind=0;
			// A seat with a null playID shows ":Waiting:" on white, and a filled seat shows the
			// player's name on light grey; any exception here goes to analytics.
			foreach (Player plr in Game.curGame.players) {
				string plID=plr.playID;
				if(null!=plID) {
					LCLog.Debug("Player ID is not null: " + ind + " - " + plID);
					curInstance.txtForPos(ind).text=plr.name;
					curInstance.txtForPos(ind).transform.parent.GetComponent<Image>().color=new Color(0.85f, 0.85f, 0.85f, 1f);
				} else {
					curInstance.txtForPos(ind).text=":Waiting:";
					curInstance.txtForPos(ind).transform.parent.GetComponent<Image>().color=Color.white;
				}
				ind++;
			}
			curInstance.StartRoundIfEverythingIsSet(false);

		} catch(Exception ex) {
			LCAnalytics.Exception(ex, eventAction, funcNameObserver);
		}

	}

	public static void GameStartRecieved() {

		if(null!=curInstance && null!=curInstance.gameObject && curInstance.gameObject.activeSelf) {
			curInstance.StartRoundIfEverythingIsSet(true);
			LCAnalytics.Event(category, "GamStartRec");
		}
	}

	/// <summary>
	/// A forced start ignores bots; otherwise a single bot blocks the start and it is logged as
	/// StartRound 0. Setting gameIsInProgress also stops the host heartbeat in Update.
	/// </summary>
	void StartRoundIfEverythingIsSet(bool forceStart) {
		bool anyBot= null != Game.curGame.players.Find(ButRT_Predicate);
		LCLog.Debug("StartRoundIfEverythingIsSet(): anyBot?: " + anyBot + " Plrs Count: " + LCMultiplayer.playersCount());
		if(!anyBot || forceStart) {
			Game.gameIsInProgress=true;

			LCMultiplayer.DecideHost();
			LCAnalytics.Event(category, "StartRound", 1);

			foreach (Player plr in Game.curGame.players) {
				if(null!=LCMultiplayer.mlGamePlayerID && plr.playID==LCMultiplayer.mlGamePlayerID) {
					// Rotates the seats so the local player is at zero; for example, a player at
					// index 2 gives an offset of -2.
					Game.curGame.plPosOffset = -plr.index;
			 		AlertMultiPlayer.DismissAll();

			 		LCMultiMsging.SendStartGame();
			 		GamePage.nextState=Game.State.NewRound;
			 		break;
			 	}
			}

		} else {
			LCAnalytics.Event(category, "StartRound", 0);
		}
	}


	/// <summary>
	/// After this the static entry points find no instance and do nothing.
	/// </summary>
	public static void DismissMe() {
		LCLog.Debug("AlertMLPRealTimeSel: DismissMe()");
		curInstance=null;		// we cannot do this in OnDestroy()
	}

	public void actChat() {
		GamePage.curInstance.actChat();
	}

	public void actInviteFriends() {
		LCAnalytics.Event(category, "Invite Friends");
		LCMicroAnalytics.LogInvite(category, null);

		LCAudioEffects.Play(LCAudioEffects.EffectID.CLIP_BUTTON_1);
		LandingPage.PerformShare();
	}

	/// <summary>
	/// Leaves the match, clears the game and the local seat, then sends the multiplayer alert back
	/// to its table list and fetches tables again.
	/// </summary>
	public void actBack() {

		// behavior copied from AlertTablescupExit
		LCMultiplayer.ClearAndLeave(PlayerLeaveMethod.BySelf, false);
		Game.curGame.ClearData(GameScreenClearType.Full);

		LCFireGame.ClearLocalPlayerAndItsPos();

		GamePage.nextState=Game.State.NewGame;

		AlertMultiPlayer.curInstance.content1.gameObject.SetActive(true);
		AlertMultiPlayer.curInstance.content2.gameObject.SetActive(false);
		AlertMultiPlayer.curInstance.RestartFetchingTables();
	}


}
