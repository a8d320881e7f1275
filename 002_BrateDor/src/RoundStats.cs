/*
 * Holds one player's or one team's figures for a round and derives a net total and a bid label
 * from them. It also copies its stored fields to and from a multiplayer feed model.
 */
using UnityEngine;

public class RoundStats
{
    /// <summary>
    /// -1 marks a bid not yet made, distinct from a bid of 0.
    /// </summary>
    public int bidNum = -1;
    public bool isBidBlind = false;
    public bool reachedTarget = false;

    public int handsNum;
    public EndRoundUtils.ObjectiveKotStatus objKotStatus;

    public int scrapPoints;
    public float basicPoints;
    public float bonusPoints;
    public float penaltyPoints;
    public float bagsPenalty;

    public float totalPoints
    {
        get
        {
            // Bonus adds and both penalties subtract: 10 basic, 2 bonus, 3 penalty and 1 bags
            // penalty give 8.
            return basicPoints + bonusPoints - penaltyPoints - bagsPenalty;
        }
    }

    public string roundSumBidTxt
    {
        get
        {
            // Zero-pass rules take precedence over blind, so a blind 0 under them reads "Pass";
            // otherwise a blind 0 reads "00" and an unset bid reads "-1".
            if (Game.novaSystem.bidding.isZeroPassAvailable)
            {
                return bidNum != 0 ? "" + bidNum : "Pass";
            }
            else if (isBidBlind)
            {
                return bidNum != 0 ? "" + bidNum : "00";
            }
            else
            {
                return "" + bidNum;
            }
        }
    }

    #region Web & Emu
    public BrateDor.Multiplayer.PlrTeamSumFeedModel GenerateFeedModel()
    {
        // totalPoints is derived, so only the stored fields travel. A field added here must also
        // be read in LoadFeedModel.
        BrateDor.Multiplayer.PlrTeamSumFeedModel feedModel = new BrateDor.Multiplayer.PlrTeamSumFeedModel();

        feedModel.bidNum = bidNum;
        feedModel.isBlind = isBidBlind;
        feedModel.reachedTarget = reachedTarget;

        feedModel.handsNum = handsNum;
        feedModel.objKotStatus = objKotStatus;

        feedModel.scrapPoints = scrapPoints;
        feedModel.basicPoints = basicPoints;
        feedModel.bonusPoints = bonusPoints;
        feedModel.penaltyPoints = penaltyPoints;
        feedModel.bagsPenalty = bagsPenalty;

        return feedModel;
    }

    public void LoadFeedModel(BrateDor.Multiplayer.PlrTeamSumFeedModel retVal)
    {
        bidNum = retVal.bidNum;
        isBidBlind = retVal.isBlind;
        reachedTarget = retVal.reachedTarget;

        handsNum = retVal.handsNum;
        objKotStatus = retVal.objKotStatus;

        scrapPoints = retVal.scrapPoints;
        basicPoints = retVal.basicPoints;
        bonusPoints = retVal.bonusPoints;
        penaltyPoints = retVal.penaltyPoints;
        bagsPenalty = retVal.bagsPenalty;
    }
    #endregion
}
