// ===============================================================================
// NovaEnums.cs
// ===============================================================================
//      Rule settings that NovaGame sets and the engine reads

/// <summary>
/// Values are named as NovaGame, NovaDealerAndMaster and NovaBasicObjective set them; a value no
/// config sets keeps the name its reader uses. The first value is what an unset field reads as.
/// </summary>
public class NovaEnums {

    /// <summary>
    /// ANTI_CLOCKWISE is 0 and WITH_CLOCK is 1, because C# numbers values from 0 in declaration
    /// order. Putting a new value above an existing one shifts the numbers of every value after it,
    /// so anything kept as a number would then read as a different rule.
    /// </summary>
    public enum PlayDirn {
        ANTI_CLOCKWISE,
        WITH_CLOCK
    }

    public enum PrimaryObjective {
        HANDS,
        POINTS
    }

    public enum GameOnScoreDisPlay {
        PLAYER,
        TEAM
    }

    public enum BootDealer {
        NONE,
        RANDOM
    }

    public enum FirstDealer {
        RANDOM,
        MASTER_PREV
    }

    public enum FirstMaster {
        DEALER_NEXT,
        HIGH_A,
        /// <summary>
        /// BIDDER_HIGHEST is 2 here and also 2 in RoundMasterChange, but 4 in TrumpSelection. Each
        /// enum is its own type, so matching names do not make the values interchangeable without a
        /// cast.
        /// </summary>
        BIDDER_HIGHEST
    }

    public enum RoundDealerChange {
        NEXT_PLAYER_ALWAYS,
        NEXT_PLAYER_IF_WINNER_TEAM_CHANGE,
        /// <summary>
        /// SAME is 2 here but 3 in RoundMasterChange, so turning one of these enums into the other
        /// by number would not pair SAME with SAME.
        /// </summary>
        SAME
    }

    public enum RoundMasterChange {
        NEXT_PLAYER_ALWAYS,
        NEXT_PLAYER_IF_WINNER_TEAM_CHANGE,
        BIDDER_HIGHEST,
        SAME
    }

    public enum TrumpSelection {
        RULER_ALL_CARDS,
        RULER_5_CARDS,
        RULER_4_CARDS,
        SUIT_FIRST_BROKEN,
        BIDDER_HIGHEST,
        PREDEFINED_SUIT,
        NONE,
        CheatSheet,
        SelectTwoPass,
        /// <summary>
        /// The values run from 0 to 9, with CheatSheet 7, SelectTwoPass 8 and DehlaByOne 9. NONE is
        /// 6, not 0, so an unset field reads as RULER_ALL_CARDS, not NONE.
        /// </summary>
        DehlaByOne
    }

    public enum CardsDistStyle {
        EACH_1,
        CDS_544,
        CDS_44,
        BOUNDED_5_Prop_335
    }

    public enum CardsDistBreaks {
        NONSTOP,
        PLAYER_BREAK
    }

    public enum FollowCardRestriction {
        SAME_COLOUR_ANY,
        SAME_COLOUR_HIGH_WIN,
        TRUMP_COLOUR_HIGH_WIN
    }

    public enum StartCardRestriction {
        TRUMP_BROKEN,
        HEARTS_BROKEN
    }

    public enum RoundObjectives {
        ATLEAST_TARGET_HANDS,
        ATLEAST_TARGET_POINTS,
        AVOID_POINTS,
        EXACT_TARGET_HANDS,
        MIN_POINTS_AND_TARGET_HANDS,
        PlrPointsOverPlrHands,
        KillOpponent
    }

    /// <summary>
    /// There are thirteen values, numbered 0 to 12; PointsNegaReset is 12.
    /// </summary>
    public enum RoundOverCell {
        HANDS,
        POINTS_TOTAL,
        POINTS_SCRAP,
        BONUS,
        BID_HANDS,
        BID_POINTS,
        BONUS_PENALTY,
        BAGS_BAGSPENALTY,
        PlayerBid,
        Bags,
        TotalAllPenaltyPoints,
        TotalBasicPoints,
        PointsNegaReset
    }
}
