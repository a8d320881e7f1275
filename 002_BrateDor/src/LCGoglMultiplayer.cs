/*
 * Decodes binary real-time packets and handles room events for multiplayer play. Each packet
 * starts with an Int32 header, a double time, an Int32 message type and an Int32 position,
 * followed by fields specific to the type. The decoded values are passed to LCMultiMsging. Room
 * connection results update GamePage's next state or the ID-to-name map, and peer joins and
 * departures are forwarded to LCMultiplayer.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;





public class LCGoglMultiplayer 


{
	
	
	/// <summary>
	/// Shared instance created eagerly, so it is never null.
	/// </summary>
	public static LCGoglMultiplayer curInstance = new LCGoglMultiplayer();
	public static string category = "LCP";
	/// <summary>
	/// Set to false by ClearAndLeave and the PlayMatch methods. OnPeersConnected ignores joins
	/// while it is true.
	/// </summary>
	public static bool gameIsInProgress = false;
	
	public static bool havePendingGameInvite = false;
	public static bool isPlayStoreActive = false;
	
	/// <summary>
	/// The first Int32 of every packet must equal this value; any other packet is dropped before
	/// more is read.
	/// </summary>
	public static int Header = 1001;
	
	
	
	
	
	private bool showingWaitingRoom = false;
	
	
	
	
	
	
	
	
	
	// Clears previous game (if any) and gets the matchmaker profile out
	public static void ClearAndLeave() {
		// Any exception raised while resetting these values is swallowed, so the caller continues
		// either way.
		try {
			gameIsInProgress 	= false;
			Game.gameMode = Game.GameMode.LOCAL;
		} catch {
			
		}
	}
	
	public void ActivatePlayGames() {
	}
	
	
	
	
	
	
	public void PlayInvitedMatch() {
	}
	
	
	
	
	
	
	
	
	
	
	
	
	
	/// <summary>
	/// Resets both flags and logs the current play mode before a quick match.
	/// </summary>
	public void PlayMatchQuick() {
		LCAnalytics.Event (category, "PlayMatchQuick", Game.playMode.ToString());
		showingWaitingRoom = false;
		gameIsInProgress = false;
	}
	
	
	
	
	
	public void PlayMatchInviteScreen() {
		LCAnalytics.Event (category, "PlayMatchInviteScreen", Game.playMode.ToString());
		showingWaitingRoom = false;
		gameIsInProgress = false;
	}
	
	
	
	
	
	
	public void PlayMatchAcceptInbox() {
		LCAnalytics.Event (category, "PlayMatchAcceptInbox", Game.playMode.ToString());
		showingWaitingRoom = false;
		gameIsInProgress = false;
	}
	
	
	
	
	
	
	
	
	
	
	
	
	
	
	
	
	
	
	
	public void OnRoomSetupProgress(float progress) {
		LCLog.Debug ("OnRoomSetupProgress(" + progress + ")");
	}
	
	
	
	
	
	
	/// <summary>
	/// The new-game alert is dismissed first, whatever the result. Success or failure is acted on
	/// only while GamePage is in MultiplayerWaitingForGameToStart; in any other state it shows a
	/// toast instead.
	/// </summary>
	public void OnRoomConnected(bool success) {
		
		if((AlertNewGame.curInstance != null) && (AlertNewGame.curInstance.gameObject != null))
		{
			LCAnalytics.Event (category, "OnRoomConnected", "Dismiss New Game");
			AlertNewGame.DismissMe();
		}
		
		if (!success) {
			LCAnalytics.Event (category, "OnRoomConnected", "Failed");
			if ((GamePage.curInstance != null) && (GamePage.curInstance.gameObject != null)) {
				if(GamePage.curInstance.curState == Game.State.MultiplayerWaitingForGameToStart)
				{
					GamePage.nextState			= Game.State.MultiplayerFailedToConnectRoom;
				} else {
					LCAnalytics.ErrorEvnt (category, "OnRoomConn InvState1");
					AlertToast.Show ((MonoBehaviour) GamePage.curInstance, "Invalid multiplayer failed connection was ignored", GamePage.curInstance.transform, AlertToast.Position.Top, AlertToast.Duration.Normal);
				}
			} else {
				LCAnalytics.ErrorEvnt (category, "OnRoomConn NullObj1");
			}
		} else {
			LCAnalytics.Event (category, "OnRoomConnected", "Success");
			if ((GamePage.curInstance != null) && (GamePage.curInstance.gameObject != null)) 
			{
				if(GamePage.curInstance.curState == Game.State.MultiplayerWaitingForGameToStart)
				{
						// Adds the local player's ID and name to the map that WelcomeMsg also
						// fills for each remote sender.
						Game.curGame.mapIDToName.Add (LCPlayerAuth.plPsID(), LCPlayerAuth.plPsName());
				} else {
					LCAnalytics.ErrorEvnt (category, "OnRoomConn InvState2");
					AlertToast.Show ((MonoBehaviour) GamePage.curInstance, "Invalid multiplayer success connection was ignored", GamePage.curInstance.transform, AlertToast.Position.Top, AlertToast.Duration.Normal);
				}
			} else {
				LCAnalytics.ErrorEvnt (category, "OnRoomConn NullObj2");
			}
		}
	}
	
	
	/// <summary>
	/// BinaryReader reads in little-endian order and consumes fields strictly in sequence, so the
	/// sender must write them in this exact order. Each case reads only its own payload.
	/// </summary>
	public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data) {
		
		
		// Reading the Packet.
		System.IO.BinaryReader 				binReader 			= new System.IO.BinaryReader(new System.IO.MemoryStream(data));
		
		int ReadHeader				= binReader.ReadInt32();
		if(ReadHeader != Header)
		{
			LCLog.Debug ("LCM: ORTMR: Header Error");
			return;
		}
		LCLog.Debug ("Header Found: " + ReadHeader);
		
		
		double curTime				= binReader.ReadDouble();
		LCLog.Debug ("msgTime: " + curTime);
		
		
		MLPMessage.RealTimeEnum recDataType		= (MLPMessage.RealTimeEnum) binReader.ReadInt32();
		LCLog.Debug ("MLPMessage.RealTimeEnum Found: " + recDataType.ToString());
		
		// The position is read for every message type, but only Chat uses it.
		int curPos					= binReader.ReadInt32();
		
		LCAnalytics.Event (category, "ORTMR", recDataType.ToString());
		
		switch (recDataType) 
		{
		case MLPMessage.RealTimeEnum.WelcomeMsg: {
			// The name and the message are each sent as an Int32 length followed by that many
			// characters; each length is checked before its characters are read.
			int plNameLength 	= binReader.ReadInt32();
			LogMultiplayer("WelcomeMsg: plNameLength: " + plNameLength);
			if (!IsReadableLength(binReader, plNameLength)) {
				LCLog.Debug ("LCM: ORTMR: Invalid name length");
				binReader.Close();
				return;
			}
			string plName 		= new string(binReader.ReadChars(plNameLength));
			try {
				// Any exception from adding the sender is logged, and the name still reaches
				// RecievedWelcome.
				Game.curGame.mapIDToName.Add(senderId, plName);
			} catch {
				LCLog.Debug("OnRealTimeMessageReceived(): WelcomeMsg: Unexpected exception");
			}
			
			int msgLength = binReader.ReadInt32();
			LogMultiplayer("WelcomeMsg: msgLength: " + msgLength);
			if (!IsReadableLength(binReader, msgLength)) {
				LCLog.Debug ("LCM: ORTMR: Invalid message length");
				binReader.Close();
				return;
			}
			string msgStr		= new string(binReader.ReadChars(msgLength));
			LogMultiplayer("WelcomeMsg: msgStr: " + msgStr);
			LCMultiMsging.RecievedWelcome(plName);
			break;
		}
			
		
		case MLPMessage.RealTimeEnum.PositionSelected: {
			LogMultiplayer("PositionSelected: Start");
			break;
		}
		case MLPMessage.RealTimeEnum.CardsDeck: {
			
			LogMultiplayer("ReadFromBytes: CardsDeck");
			int version 				= binReader.ReadInt32();
			List<int> cardsList 		= new List<int>();
			// The packet carries no card count. The reader consumes exactly stpTotalCards Int32
			// values, so both sides must agree on it; 32 cards take 128 bytes.
			for(int i1 = 0; i1 < Game.curGame.stpTotalCards; i1++)
			{
				int curCardType = binReader.ReadInt32();
				cardsList.Add(curCardType);
			}
			
			LCMultiMsging.RecievedDeck(cardsList, version, 0, 0, 0);
			break;
		}
		case MLPMessage.RealTimeEnum.TrumpSelected: {
			LogMultiplayer("ReadFromBytes: TrumpSelected");
			int version 				= binReader.ReadInt32();
			Suit.Color trumpColor 		= (Suit.Color) binReader.ReadInt32();
			LCMultiMsging.RecievedTrump(0, trumpColor);
			break;
		}
		case MLPMessage.RealTimeEnum.Move: {
			// Row, column, color and move check are four Int32 values read in this order.
			int cardRowNo	= binReader.ReadInt32();
			int cardColNo	= binReader.ReadInt32();
			Suit.Color cardColor = (Suit.Color) binReader.ReadInt32();
			int moveCheck 	= binReader.ReadInt32();
			
			LogMultiplayer("ReadFromBytes: Move: " + cardRowNo + "-" + cardColNo + "-" + cardColor + "-" + moveCheck);
			LCMultiMsging.RecievedMove(cardRowNo, cardColNo, cardColor, moveCheck);
			break;
		}
		case MLPMessage.RealTimeEnum.Chat: {
			LogMultiplayer("ReadFromBytes: Chat");
			// The chat length is a single byte, so a message can hold at most 255 characters.
			int messageLength = binReader.ReadByte ();
			if (!IsReadableLength(binReader, messageLength)) {
				LCLog.Debug ("LCM: ORTMR: Invalid chat length");
				binReader.Close();
				return;
			}
			string messageStr = new string(binReader.ReadChars (messageLength));
			LCMultiMsging.RecievedChat (curPos, messageStr);
			break;
		}
		
			
			
		default:
		{
			LogMultiplayer("ReadFromBytes: Unknown Type");
			break;
		}
		}
		binReader.Close();
	}
	
	public void OnLeftRoom() {
		LCAnalytics.Event (category, "OnLeftRoom");
		if ((GamePage.curInstance == null) || (GamePage.curInstance.gameObject == null)) {
			LCAnalytics.ErrorEvnt (category, "OnLeftRoom Null");
		}
	}
	
	
	
	
	/// <summary>
	/// Joins that arrive while a game is in progress are only logged.
	/// </summary>
	public void OnPeersConnected(string[] participantIds) {

		if(gameIsInProgress)
		{
			LCAnalytics.Event(category, "OnPeersConnected", "Ignore");
		} else {
			LCAnalytics.Event(category, "OnPeersConnected", "Proceed");
			LCMultiplayer.onPlayersJoined(PlayerJoinMethod.Position, 0, "plr", "playID", "faceID");
		}
	}
	
	
	/// <summary>
	/// Reports a departure with index 0, whichever participants left.
	/// </summary>
	public void OnPeersDisconnected(string[] participantIds) {

		LCAnalytics.Event(category, "OnPeersDisconnected");
		LCLog.Debug("OnPeersDisconnected(): Start: " + participantIds);

		LCMultiplayer.onPlayersLeft(0);

	}
	
	
	
	
	private void LogMultiplayer(string msg) {
		LCLog.Debug ("LCGoglMulti: " + msg);
	}

	/// <summary>
	/// With Length 40 and Position 30, a length of 12 returns false, 10 returns true and -1 returns
	/// false.
	/// </summary>
	private static bool IsReadableLength(System.IO.BinaryReader reader, int length) {
		return length >= 0 && length <= reader.BaseStream.Length - reader.BaseStream.Position;
	}
	
	
	
}
