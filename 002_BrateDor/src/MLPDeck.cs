/*
 * Carries one dealt deck: its card values, round, dealer and master indexes, and the deckIndex
 * that Game uses to take decks in order and discard those already passed.
 */
using System.Collections.Generic;

public class MLPDeck
{
	public List<int> cards;
	public int round;
    public int dealerIndex;
    public int masterIndex;
    public int deckIndex;

	public MLPDeck ( List<int> myCards, int myRound, int dealer , int master, int _deckIndex )
	{
		cards = myCards;
		round = myRound;
        dealerIndex = dealer;
        masterIndex = master;
        deckIndex = _deckIndex;
        LCLog.Debug("MLPDeck Added> Round: " + myRound + " | DeckIndex: " + deckIndex);
    }
}
