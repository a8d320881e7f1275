/*
 * Records the trump suit for one round; Game discards these by round number.
 */
using UnityEngine;

public class MLPTrump{

	public int round;
	public Suit.Color suit;

	public MLPTrump(int rnd , Suit.Color suitColor)
	{
		round = rnd;
		suit = suitColor;
    }
}
