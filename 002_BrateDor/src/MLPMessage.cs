/*
 * Serializes real-time multiplayer messages into byte arrays. Each Compose method starts from
 * DefaultPayload and appends its type-specific fields. DefaultPayload writes the header, a
 * millisecond timestamp, the message type as int and the sender seat. EndMsg closes the writer and
 * returns the written bytes. The order of the writes is the wire format, so a reader must take the
 * fields in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/* MultiPlayer Message Class */
public class MLPMessage
{
	//Update Welcome Message if there is any change.
	public enum RealTimeEnum {
		PositionSelected = 0,

		WelcomeMsg = 11,

		CardsDeck = 21,
		TrumpSelected = 31,
		Move = 41,
		Chat = 51,
	}

	public static double CurrentTime() {
		// Milliseconds since a fixed epoch, returned as a double, with fractions kept.
		TimeSpan elapsed = DateTime.UtcNow.Subtract(new DateTime(2016, 8, 1));
		double retVal = elapsed.TotalMilliseconds;
		
		return retVal;
	}

	private static BinaryWriter DefaultPayload(RealTimeEnum msgType, MemoryStream memStream) {
		// create a binary writer
		BinaryWriter w = new BinaryWriter(memStream);
		
		// write some numbers
		w.Write(LCGoglMultiplayer.Header);
		w.Write(CurrentTime());
		
		// write message type
		w.Write((int)msgType);
		
		// Write Sender Details
		if (Game.curGame.localPlayer != null) {
			// Sender is the local seat index, or -1 when there is no local player; Game.curGame
			// must be set.
			w.Write (Game.curGame.localPlayer.index);
		} else {
			w.Write (-1);
		}

		return w;
	}

	public static byte[] ComposeWelcomeMessage() {
		MemoryStream memoryStream = new MemoryStream();
		BinaryWriter binaryWriter = DefaultPayload (RealTimeEnum.WelcomeMsg, memoryStream);
		
		//Hello, I am <Playername>
		string plName = LCPlayerAuth.plPsName();
		// The int is the character count, while the characters follow in the writer's default
		// UTF-8 with no prefix of their own; "Zoë" writes 3, then 4 bytes.
		binaryWriter.Write(plName.Length);
		binaryWriter.Write(plName.ToCharArray());
		//Hello message
		string welcomeMsg = LCStorage.welcomeMsg().ToString();
		binaryWriter.Write(welcomeMsg.Length);
		binaryWriter.Write(welcomeMsg.ToCharArray());
		
		return EndMsg (memoryStream, binaryWriter);
	}
	
	public static byte[] ComposePositionSelected(int position, double selTime) {
		// create a memory stream
		MemoryStream memoryStream = new MemoryStream();
		BinaryWriter binaryWriter = DefaultPayload (RealTimeEnum.PositionSelected, memoryStream);
		
		// write some data
		binaryWriter.Write(position);
		// Position as int, then the selection time as double.
		binaryWriter.Write(selTime);
		
		return EndMsg (memoryStream, binaryWriter);
	}

	public static byte[] ComposeCardsDeck() {
		MemoryStream memoryStream = new MemoryStream();
		BinaryWriter binaryWriter = DefaultPayload (RealTimeEnum.CardsDeck, memoryStream);
		
		//Additional Game Logic
		binaryWriter.Write (Game.curGame.rounds.Count);
		
		//All
		List<Card> cards = Round.curRound.cards;
		string logAll = "ComposeCardsDeck(): ";
		// Writes each card's cleanDeckIndex in the round's order after the round count; no card
		// count is written.
		foreach (Card card in cards)
		{
			binaryWriter.Write(card.cleanDeckIndex);
			logAll += " " + card.suit + "-" + card.gameVal;
		}
		LCLog.Debug (logAll);
		
		return EndMsg (memoryStream, binaryWriter);
	}
	
	public static byte[] ComposeTrumpSelected(Suit.Color trump) {
		MemoryStream memoryStream = new MemoryStream();
		BinaryWriter binaryWriter = DefaultPayload (RealTimeEnum.TrumpSelected, memoryStream);
		
		//Additional Game Logic
		binaryWriter.Write (Game.curGame.rounds.Count);
		// Round count, then the trump as int.
		binaryWriter.Write((int)trump);
		
		return EndMsg (memoryStream, binaryWriter);
	}
	
	public static byte[] ComposeMakeMove(Card card) {
		MemoryStream memoryStream = new MemoryStream();
		BinaryWriter binaryWriter = DefaultPayload (RealTimeEnum.Move, memoryStream);
		
		//Additional Game Logic To cross check alignment of game objects
		binaryWriter.Write (Game.curGame.rounds.Count);
		binaryWriter.Write (Round.curRound.tricks.Count);

		//Card Info
		binaryWriter.Write((int)card.suit);
		// Suit as int, then gameVal; the log below also needs a current trick.
		binaryWriter.Write(card.gameVal);

		LCLog.Debug ("ComposeMakeMove: " + "" + card.playerRef.identity + " Rounds: " + Game.curGame.rounds.Count 
		             + " Trick: " + Round.curRound.tricks.Count + 
		             " Played Cards: " + Trick.curTrick.playedCards.Count);
		
		return EndMsg (memoryStream, binaryWriter);
	}
	
	public static byte[] ComposeChatMessage(string msg) {
		MemoryStream memoryStream = new MemoryStream();
		BinaryWriter binaryWriter = DefaultPayload (RealTimeEnum.Chat, memoryStream);
		
		//Hello, I am playername
		binaryWriter.Write ((byte)msg.Length);
		binaryWriter.Write (msg.ToCharArray());
		
		return EndMsg (memoryStream, binaryWriter);
	}
	
	public static byte[] EndMsg(MemoryStream memStream, BinaryWriter w) {
		// Closing the writer flushes it and also closes memStream; ToArray still works on a closed
		// MemoryStream.
		w.Close ();
		// ToArray returns only the bytes written, not the stream's whole internal buffer.
		byte[] retVal = memStream.ToArray();
		memStream.Close ();
		
		return retVal;
	}
}
