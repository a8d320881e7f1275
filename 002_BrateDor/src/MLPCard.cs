/*
 * Identifies a played card by suit and gameVal, along with its trick and round. card() looks it up
 * among the current round's cards and yields null once that card has been played or is absent.
 */
using UnityEngine;

public class MLPCard
{
	public int trick;
	public int round;
	public Suit.Color suit;
	public int gameVal;

	public MLPCard (Suit.Color mySuit, int myGameVal, int myTrick, int myRound)
	{
		trick = myTrick;
		round = myRound;
		suit = mySuit;
		gameVal = myGameVal;

		if (LCDebugSetup.mainLog) Debug.Log( "MLPCard: Added: " + mySuit + "-" + myGameVal + " Rounds: " + round +" Trick: " + myTrick);
	}

	public Card card()
	{
		return Round.curRound.cards.Find (myCard => { return myCard.suit == suit && myCard.gameVal == gameVal; });
	}
}
