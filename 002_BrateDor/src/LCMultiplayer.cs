/*
 * Keeps the current game's seats in step with online players in the two online modes, FirePlay and
 * GoglPlay. Players are matched to seats by id, and rival claims on one seat are settled by
 * selection time. The host is the first seat in Game.curGame.players with a non-null playID:
 * DecideHost sets it and AmIHost reads that seat. The join and leave handlers update the Player,
 * re-run DecideHost and refresh the UI. In FirePlay the local host then broadcasts either a full
 * update, when the host changed, or one seat's entry. State is shared through Game.curGame,
 * Game.gameMode, BrateDorUtils.fireUserID and mapIDToName.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public static class LCMultiplayer  {

	/// <summary>
	/// Analytics category for every event this class sends.
	/// </summary>
	public static string category = "LCMLP";



	//--------------------------------------------------------------------------------
	// MARK:- Multiplayer Exit
	//--------------------------------------------------------------------------------

	public static void ClearAndLeave(PlayerLeaveMethod leaveMethod, bool revertToLocal) {

		// Only the two online modes have a session to leave; any other mode goes straight to the
		// optional reset.
		if (Game.gameMode == Game.GameMode.GoglPlay) {
			LCGoglMultiplayer.ClearAndLeave();
		} else if (Game.gameMode == Game.GameMode.FirePlay) {
			LCMultiMsging.LeaveRoom(leaveMethod);
		}
		
		// The mode switch follows the leave call, so the branch above is chosen by the mode the
		// player was in.
		if (revertToLocal) {
			Game.gameMode = Game.GameMode.LOCAL;
		}

	}
	


	//--------------------------------------------------------------------------------
	// MARK:- Host
	//--------------------------------------------------------------------------------


	public static string mlGamePlayerID {
		// FirePlay uses the Firebase user id, GoglPlay the cached id from LCPlayerAuth.plPsID, and
		// any other mode gives null.
		get {
			if (Game.gameMode == Game.GameMode.FirePlay) {
				return BrateDorUtils.fireUserID;

			} else if (Game.gameMode == Game.GameMode.GoglPlay) {
				return LCPlayerAuth.plPsID ();

			} else {
				return null;
			}
		}
	}

	/// <summary>
	/// The first filled seat becomes host, and the method returns true only when that changes
	/// hostPlayer. Re-picking the same player logs and returns false, and so does a table with no
	/// filled seat, which leaves hostPlayer as it was. E.g. seats [bot, A, B] with host B: A
	/// becomes host and the method returns true.
	/// </summary>
	public static bool DecideHost() {
		foreach (Player player in Game.curGame.players) {
			if (player.playID != null) {
				Player previousHost = Game.curGame.hostPlayer;
				Game.curGame.hostPlayer = player;

				if (player != previousHost) {
					return true;
				} else {
					LCLog.Debug ("> Host Update: " + player.logName + " : " + player.name);
				}

				break;
			}
		}

		return false;
	}



	/// <summary>
	/// Checks the same first filled seat that DecideHost picks. With no game, or outside FirePlay,
	/// this always returns false, even for the local player.
	/// </summary>
	public static bool AmIHost() {
		if (Game.curGame == null) {
			return false;
		}
		foreach (Player player in Game.curGame.players) {
			if (player.playID != null) {
				
				if (Game.gameMode == Game.GameMode.FirePlay) {
					return player.playID == BrateDorUtils.fireUserID;
				} else {
					return false;
				}

			}
		}

		return false;
	}




	//--------------------------------------------------------------------------------
	// MARK:- Decisions
	//--------------------------------------------------------------------------------




	public static void DisplayCurrentPlayersMapping() {
		
		// Needs a non-null Game.curGame. Keys and values are logged in separate passes, so pairs
		// line up only by dictionary order.
		LCLog.Debug ("DisplayCurrentPlayersMapping(): " + LCMultiplayer.playersCount ());

		foreach (string key in Game.curGame.mapIDToName.Keys) { 
			LCLog.Debug ("Key: " + key);
		}

		foreach (string value in Game.curGame.mapIDToName.Values) {
			LCLog.Debug ("Value: " + value);
		}
	}



	/// <summary>
	/// Joins the seat names for the given ids as "A, B &amp; C"; two ids give "A &amp; B".
	/// </summary>
	public static string playerIDArrayToSingleDisplayStr(string[] arrData) {
		
		LCLog.Debug ("playerIDArrayToSingleDisplayStr: " + arrData.Length);
		// An empty array gives an empty string.
		if (arrData.Length == 0) {
			return string.Empty;

		} else if (arrData.Length == 1) {
			// A single id whose seat is not found logs and gives an empty string.
			Player nameStr = Game.curGame.players.Find(pl => pl.playID == arrData[0]);

			if (nameStr != null) {
				return nameStr.name;
			} else {
				LCLog.Debug ("playerIDArrayToSingleDisplayStr: Error unable to map: " + arrData [0]);
				return string.Empty;
			}

		} else {
			string nameStrF = Game.curGame.players.Find(pl => pl.playID == arrData[0]).name;
			string nameStrL = Game.curGame.players.Find(pl => pl.playID == arrData[arrData.Length -1]).name;

			string middldStr = string.Empty;
			// Indices 1 to Length-2 each add ", name"; with two ids the loop never runs.
			for (int i = 1; i < (arrData.Length - 1); i++) {
				string tempN = Game.curGame.players.Find(pl => pl.playID == arrData[i]).name;
				middldStr += ", " + tempN;
			}

			return nameStrF + middldStr + " & " + nameStrL;
		}
	}


	/// <summary>
	/// Frees the seat holding plid and gives it back its default name; an id with no seat changes
	/// no seat.
	/// </summary>
	public static void CleanPlayerIDPos(string plid)
	{
				
		foreach (Player player in Game.curGame.players) {
			if (player.playID == plid) {

				player.playID = null;
				player.name = player.defaultName ();

							
				// Stops at the first match, so only one seat is cleared.
				break;
			}
		}

		// Only GoglPlay keeps mapIDToName as the roster, which playersCount counts, so only that
		// mode drops the id there.
		if (Game.gameMode == Game.GameMode.GoglPlay) {
			if (Game.curGame.mapIDToName.ContainsKey (plid)) {
				Game.curGame.mapIDToName.Remove (plid);
			}
		}
	}



	/// <summary>
	/// uiAbsPos is 1-based, so UI position 3 maps to index 2. Returns true only when this call
	/// wrote the seat.
	/// </summary>
	public static bool SetUpPlIDToPos(string plid, int uiAbsPos, double timeSelected)
	{
		bool isSuccessUpdate = false;
		int pos =  uiAbsPos - 1;
		// Analytics code sent in GoglPlay: 1 the seat was free, 11 a tie won by the newcomer, 12 a
		// tie kept by the holder, 21 the holder claimed earlier, 31 the newcomer claimed earlier.
		int conflictLogic = 1;

		if (Game.curGame == null){
			LCLog.Error("SetUpPlIDToPos: nil Game");
			return isSuccessUpdate;
		}

		if (Game.curGame.players == null){
			LCLog.Error("SetUpPlIDToPos: nil players");
			return isSuccessUpdate;
		}

		LCLog.Debug("SetUpPlIDToPos: uiAbsPos: " + uiAbsPos + " : indexPos : " + pos);
		Player plAtPos = Game.curGame.players[pos];
		// FirePlay asks the table data who holds the position; the seat is written when it is
		// empty there or held by the local user.
		if (Game.gameMode == Game.GameMode.FirePlay) {
			string filledID = BrateDor.Db.TablesPvt.playerIDAtPos (pos);
			
			// A seat held by another user is left unchanged, and the method returns false.
			if (!string.IsNullOrEmpty (filledID) && filledID != BrateDorUtils.fireUserID) {
				//Do Nothing now.
				
			} else {

				isSuccessUpdate = true;
				SetupPlayerFinal(plAtPos, plid, null, timeSelected);
			}

		} else if (Game.gameMode == Game.GameMode.GoglPlay) {
			// On an occupied seat the smaller selection time wins.
			if (plAtPos.playID != null) {
				LCLog.Debug ("SetUpPlIDToPos: Original Selected: " + plAtPos.mlpPositionSelectTime + 
							"Time Selected: " + timeSelected);

				// Equal times fall back to id order using the default string sort. The newcomer
				// takes the seat only when the holder's id does not sort first: holder "b" and
				// newcomer "a" sort to [a, b], so the newcomer wins (11). The same id on both
				// sides keeps the holder (12).
				if (plAtPos.mlpPositionSelectTime == timeSelected) {
					List<string> plids = new List<string>(2);
					plids.Add(plid);
					plids.Add(plAtPos.playID);
					plids.Sort();

					if (plids[0] != plAtPos.playID) {
						conflictLogic = 11;
						isSuccessUpdate = true;
						SetupPlayerFinal(plAtPos, plid, null, timeSelected);
					} else {
						conflictLogic = 12;
					}
				} else if (plAtPos.mlpPositionSelectTime < timeSelected) {
					LCLog.Debug ("Position selection ignored since it was taken at an earlier time");
					conflictLogic = 21;
				} else {
					isSuccessUpdate = true;
					SetupPlayerFinal(plAtPos, plid, null, timeSelected);
					conflictLogic = 31;
				}
			} else {
				isSuccessUpdate = true;
				SetupPlayerFinal(plAtPos, plid, null, timeSelected);
			}

			// Sent once per GoglPlay call, whatever the outcome.
			LCAnalytics.Event (category, "SetUpPlIDToPos", conflictLogic);
		}

			
		return isSuccessUpdate;
	}


	/// <summary>
	/// A null or empty plid turns the seat back into a free one, with select time 0 and the default
	/// name. Otherwise the seat stores the id, fbID and time, and takes its name from
	/// nameForPlayerID, which is "Default" for an unmapped id. The calls above pass null for fbID,
	/// so facebookID is cleared.
	/// </summary>
	private static void SetupPlayerFinal(Player plAtPos, string plid, string fbID, double timeSelected) {

		if (plid == null || plid.Length == 0) {
			plAtPos.playID = null;
			plAtPos.facebookID = null;
			plAtPos.mlpPositionSelectTime = 0;
			plAtPos.name = plAtPos.defaultName ();
		} else {
			plAtPos.playID = plid;
			plAtPos.facebookID = fbID;
			plAtPos.mlpPositionSelectTime = timeSelected;
			plAtPos.name = nameForPlayerID (plAtPos.playID);
		}
	}


	public static string nameForPlayerID(string playerID) {
		
		// Any exception, such as a missing key or a null game or map, falls through to "Default".
		try {
			return Game.curGame.mapIDToName[playerID];
		} catch (Exception) { 
		}

		return "Default";
	}


	/// <summary>
	/// FirePlay reads the count from the table data and GoglPlay counts mapIDToName entries. Other
	/// modes, or any exception, give 0.
	/// </summary>
	public static int playersCount() {
		try {
			if (Game.gameMode == Game.GameMode.FirePlay) {
				return BrateDor.Db.TablesPvt.playersCount;
			} else if (Game.gameMode == Game.GameMode.GoglPlay) {
				return Game.curGame.mapIDToName.Count;
			}
		} catch (Exception) { 
		}

		return 0;
	}



	private static void LogMultiplayer(string msg) {
		LCLog.Debug ("LCMultiplayer: " + msg);
	}



	//--------------------------------------------------------------------------------
	// MARK:- Player Events
	//--------------------------------------------------------------------------------
	public static void onPlayersJoined(PlayerJoinMethod joinMethod, int plrPos, string name, string playID, string faceID) {
		LCLog.Debug("onPlayersJoined(): " + plrPos + " : " + name + " : " + playID + " : " + faceID);
		
		Player plAtPos = Game.curGame.players[plrPos];
		// Without a playID the handler logs and returns before any other field or the UI changes.
		if (!string.IsNullOrEmpty(playID)) {
			plAtPos.playID = playID;
		} else {
			LCLog.Error("--- onPlayersJoined() Null PlayID ---");
			return;
		}

		// An empty name or face id keeps the seat's earlier value.
		if (!string.IsNullOrEmpty(name)) {
			plAtPos.name = name;
		}

		if (!string.IsNullOrEmpty(faceID)) {
			plAtPos.facebookID = faceID;
		}



		// The local user's own join also places the local player at the index it was given.
		if (plAtPos.playID == BrateDorUtils.fireUserID) {
			BrateDor.Multiplayer.LCFireGame.LoadLocalPlayerAtAllottedIndex (plrPos);
		}



		
		plAtPos.joinTimeKickTracker = 0;

		// Runs after the seat's playID is set, so isNewHost reflects this join.
		bool isNewHost = LCMultiplayer.DecideHost();
		// Mapping only records the seat, Info marks both flags and plays the join effect, and
		// Position marks position only.
		switch (joinMethod) {
		case PlayerJoinMethod.Mapping:
			break;
		case PlayerJoinMethod.Info:
			plAtPos.mlpInfo = true;
			plAtPos.mlpPosition = true;

			AlertMLPRealTimeSel.ShowMagicJoinLeftEffect(plAtPos, true);
			break;
		case PlayerJoinMethod.Position:
			plAtPos.mlpPosition = true;
			break;
		}



		AlertMLPRealTimeSel.PlayersUpdated();
		GamePage.curInstance.UpdatePlayerNamesDisplay ();


		if (Game.gameMode == Game.GameMode.FirePlay) {

			BrateDor.Multiplayer.LCFireGame.MovePubRoomToAppropriateLocation ();

			if ((joinMethod == PlayerJoinMethod.Info) && (Game.gameMode == Game.GameMode.FirePlay)) {
				// Only the local host broadcasts: the full player list if the host just changed,
				// otherwise this seat's entry alone.
				if (Game.curGame.hostPlayer == Game.curGame.localPlayer) {
					
					if (isNewHost) {
						BrateDor.Multiplayer.LCFireGame.SendFullPlayersUpdate ();

					} else {
						BrateDor.Multiplayer.LCFireGame.SendUpdatedPlayersPubList (plAtPos.index, true);
					}

				}
			}
		}
	}


	public static void onPlayersLeft(int plrPos) {
		string tagName = "PlrLeft";
		// A leave with no game or seats loaded is ignored.
		if (Game.curGame == null || Game.curGame.players == null) {
			return;
		}

		Player player = Game.curGame.players[plrPos];
		// Bot seats need no handling.
		if (!player.isHuman ()) {
			LCLog.Debug ("onPlayersLeft(): " + (plrPos + "") + " Ignore. Not human.");
			
		} else {
			Dictionary<string, object> eventDict = new Dictionary<string, object>();
			// Failure part-way is logged, and the event is still sent with whatever entries were
			// added before it.
			try {
				eventDict.Add("Game", LCardsSetup.GenericGamePart(Game.gameType));

				if (Game.curGame != null) {
					eventDict.Add("Humans", Game.curGame.remotePlayersCount().ToString());
					eventDict.Add("Round", Game.curGame.rounds.Count.ToString());

					if (Round.curRound != null) {
						if (Round.curRound.tricks != null) {
							eventDict.Add("Trick", Round.curRound.tricks.Count.ToString());
						} else {
							eventDict.Add("Trick", "NA");
						}

						eventDict.Add("IsRndOvr", Round.curRound.isRoundOver.ToString());
						eventDict.Add("IsGamOvr", Game.curGame.IsGameOver().ToString());
					} else {
						eventDict.Add("Trick", "NA");
						eventDict.Add("IsRndOvr", "NA");
						eventDict.Add("IsGamOvr", "NA");
					}

				}
			} catch (Exception e) {
				LCAnalytics.Exception (e, category, tagName + " AnaSet");
			}


				
			bool isNewHost = false;
			// The departed seat being the local player means this client was kicked.
			if (player == Game.curGame.localPlayer) {
				LCAnalytics.Event (category, "Got Kicked", eventDict);

				// With the real-time selection dialog open, a toast is shown and the dialog's back
				// action runs. Otherwise the client leaves the session, goes back to LOCAL and
				// shows the kicked alert.
				if ((AlertMLPRealTimeSel.curInstance != null) && AlertMLPRealTimeSel.curInstance.gameObject.activeSelf) {
					AlertToast.Show("You were removed from table because of connectivity issue");
					AlertMLPRealTimeSel.curInstance.actBack();

				} else {
					ClearAndLeave(PlayerLeaveMethod.GotKicked, true);				

					AlertKicked.Show (GamePage.curInstance, "Slow game play", tagName);
				}

			} else  {
				LCAnalytics.Event (category, "Plr Left", eventDict);

				// Drops the player's entries from the cached table access and position maps. The
				// position key comes from BrateDorUtils.PlrPosToKeyPrefix.
				if (Game.gameMode == Game.GameMode.FirePlay) {
					string trvKey = BrateDorUtils.PlrPosToKeyPrefix (plrPos);
					if (BrateDor.Db.TablesPvt.curTablePvtData != null) {
						if (BrateDor.Db.TablesPvt.curTablePvtData.owlToAccess.ContainsKey (player.playID)) {
							BrateDor.Db.TablesPvt.curTablePvtData.owlToAccess.Remove (player.playID);
						}

						if (BrateDor.Db.TablesPvt.curTablePvtData.positionToOwl.ContainsKey (trvKey)) {
							BrateDor.Db.TablesPvt.curTablePvtData.positionToOwl.Remove (trvKey);
						}
					}
                }

                GamePage.PlrUIInfoObj(player).kickBtn.gameObject.SetActive(false);
                GamePage.PlrUIInfoObj(player).ShowMsgDef("AI replaced " + player.name + "'s seat");
                
				// The seat goes back to a bot, and the election after it moves the host on if the
				// leaver held that role.
				player.RestoreBot(false);

				isNewHost = DecideHost ();
				AlertMLPRealTimeSel.PlayersUpdated();
				GamePage.curInstance.UpdatePlayerNamesDisplay ();

				if (Game.gameMode == Game.GameMode.FirePlay) {
					BrateDor.Multiplayer.LCFireGame.MovePubRoomToAppropriateLocation ();
				}
			}
			
			// As on a join, only the host of an online table broadcasts seating; a kicked player
			// has gone back to local play.
			if (Game.gameMode == Game.GameMode.FirePlay && Game.curGame.hostPlayer == Game.curGame.localPlayer) {

				if (isNewHost) {
					BrateDor.Multiplayer.LCFireGame.SendFullPlayersUpdate();
				
				} else {
					BrateDor.Multiplayer.LCFireGame.SendUpdatedPlayersPubList (player.index, true);
				}
			}
			
			// Played for both the kicked and the left case.
			AlertMLPRealTimeSel.ShowMagicJoinLeftEffect(player, false);
		}
		
	}


}
