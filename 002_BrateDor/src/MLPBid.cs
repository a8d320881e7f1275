/*
 * Records one bid received in multiplayer: its round, player index, bid value, bid count, blind
 * flag and deck index. Each construction is logged, and Game drops old bids by round.
 */
using UnityEngine;

public class MLPBid{
	
	public int round;
	public int playerIndex;
	public int bid;
    public bool isBlindBid;
    public int bidCount;
    public int deckIndex = 0;

    public MLPBid(int rnd, int plrInd , int bidNum , int bidCnt , bool blindBid , int _deckIndex )
    {
        round = rnd;
        playerIndex = plrInd;
        bid = bidNum;
        bidCount = bidCnt;
        isBlindBid = blindBid;
        deckIndex = _deckIndex;
        LCLog.Debug("MLPBid: Added: " + plrInd + " Rounds: " + round + " Bid: " + bidNum + " BidCount: " + bidCount + " BlindBid: " + blindBid + " DeckIndex: " + deckIndex );
	}
}
