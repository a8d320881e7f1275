// ===============================================================================
// NovaBid.cs
// ===============================================================================
//      Stores Bid Rules

using System.Collections.Generic;

/// <summary>
/// Describes how bidding works in one game. The constructor gives defaults, LoadBidDetail
/// overwrites the core limits, and the two properties derive yes/no answers from the stored rules.
/// </summary>
public class NovaBid {
    // bid Defination
    public enum BidDefination {
        NA,
        POINTS,
        HANDS
    }

    public enum BidIsFor {
        JUSTME,
        TEAM
    }

    public enum BidLocation {
        NA,
        ALL_13
    }

    // 2nd Bidder
    public enum BidSubsequentPlayers {
        NA = 0,
        /// <summary>
        /// NA and NOCHANGE share the value 0, so they compare equal and cannot be told apart once
        /// stored.
        /// </summary>
        NOCHANGE = 0,
        HIGHER = 1,
    }

    // 2nd Bidder
    public enum BidMaxSubsequentPlayers {
        NA = 0,
        /// <summary>
        /// NA and NOCHANGE share the value 0 here as well, so the default argument of LoadBidDetail
        /// is the same as NOCHANGE.
        /// </summary>
        NOCHANGE = 0,
        REDUCE_PARTNER = 1,
    }

    public enum MoreThanBidOutcome {
        BLIND_HEAVY_FINE,
        MINOR_FINE,
        EXTRA_POINTS,
    }

    public BidDefination bidDefines;
    public BidIsFor bidFor;
    public int bidIntOffset;

    public int bidMinFirst;
    public BidSubsequentPlayers bidMinSubsequentPlayers;

    public int bidMaxFirst;
    public BidMaxSubsequentPlayers bidmaxSubsequentPlayers;

    // optional
    public List<MoreThanBidOutcome> exceedBidResults;
    public bool isBlindAllowed;

    /// <summary>
    /// True when exceedBidResults holds either fine outcome. With the constructor's default list
    /// this is true until the list is replaced or emptied.
    /// </summary>
    public bool isZeroBidSuckerGame {
        get {
            // bid game
            if (this.exceedBidResults.Contains(MoreThanBidOutcome.BLIND_HEAVY_FINE) ||
                this.exceedBidResults.Contains(MoreThanBidOutcome.MINOR_FINE)) {

                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// True only for HIGHER. NA and NOCHANGE, both 0, give false.
    /// </summary>
    public bool isZeroPassAvailable {
        get {
            // Hearth Hunt: 1st Person Zero, Others cannot pass just bid 0
            // or negative potential people can say pass on 0

            if (bidMinSubsequentPlayers == BidSubsequentPlayers.HIGHER) {
                return true;
            }

            return false;
        }
    }

    public NovaBid() {
        // defaults
        bidMaxFirst = 13;

        // Both fine outcomes are on the list by default. EXTRA_POINTS is included only if a caller
        // adds it.
        List<MoreThanBidOutcome> tempOutComes = new List<MoreThanBidOutcome>();
        tempOutComes.Add(MoreThanBidOutcome.BLIND_HEAVY_FINE);
        tempOutComes.Add(MoreThanBidOutcome.MINOR_FINE);

        this.exceedBidResults = tempOutComes;
    }

    // ********************** Methods ***********************

    // set the output parameters
    public void LoadBidDetail(BidDefination defination, BidIsFor bidIsFor, int offset, int minStart, BidSubsequentPlayers minSubseqent, int maxStart, BidMaxSubsequentPlayers maxSubsequent = BidMaxSubsequentPlayers.NA) {
        // Overwrites every core limit in one call. It leaves exceedBidResults and isBlindAllowed
        // untouched.
        this.bidDefines = defination;
        this.bidIntOffset = offset;
        this.bidFor = bidIsFor;

        this.bidMinFirst = minStart;
        this.bidMinSubsequentPlayers = minSubseqent;

        // This replaces the constructor's default of 13, so a caller wanting 13 must pass it
        // again.
        this.bidMaxFirst = maxStart;
        this.bidmaxSubsequentPlayers = maxSubsequent;
    }

}
