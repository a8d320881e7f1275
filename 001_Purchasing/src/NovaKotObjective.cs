using UnityEngine;

/// <summary>
/// Plain data holder. Fields start at their type defaults: enums at NA or NONE, numbers at zero,
/// strings null.
/// </summary>
public class NovaKotObjective
{
	public enum KotCondition
	{
		/// <summary>
		/// NA is first, so a kotIs that is never assigned reads as NA.
		/// </summary>
		NA,
		ALL_HANDS,
		ALL_POINTS,
		TARGET_HANDS_AND_NO_OPPONENT_HANDS,
		TARGET_POINTS_AND_NO_OPPONENT_POINTS,
		BID_NONE_AND_SCORE_NONE,
		RoundBid
	};

	public enum OpponentLostKotBonus
	{
		/// <summary>
		/// NONE is first, so both lost-bonus type fields default to it. Their paired float values
		/// then start at zero.
		/// </summary>
		NONE,
		WIN_MULTIPLIER,
		WIN_ADDITION
	};

	public KotCondition					kotIs;
	
	// There are 2 options
	// 1. Either KOT has to be achieved by the same team
	// 2. Kot only has to be achieved by one of the players but at the end of the round
	public bool							assistPartnerPriority;
	
	public string						kotStringMaster;
	public string						kotStringNotMaster;

	public int							plrBonusPreDecMaster;
	public int							plrBonusNonDecMaster;
	public int							plrBonusPreDecNonMaster;
	public int							plrBonusNonDecNonMaster;
	
	public int							teamBonusPreDecMaster;
	public int							teamBonusNonDecMaster;
	public int							teamBonusPreDecNonMaster;
	public int							teamBonusNonDecNonMaster;

	public int							teamPenaltyLostKotPreBid;
	public int							plrPenaltyLostKotPreBid;
	
	public int							oppPlrPenaltyNonDecMaster;
	public int							oppPlrPenaltyNonDecNonMaster;

	public int							plrBonusPreDecBlind;
	public int							plrBonusPreDecNonBlind;

	public int							plrPenaltyPreDecBlind;
	public int							plrPenaltyPreDecNonBlind;

	// Points gained if opponent team lost the Kot Round
	public OpponentLostKotBonus			oppTeamLostKotBonusType;
	public float						oppTeamBonusLostKotBid;
	public OpponentLostKotBonus			oppPlrLostKotBonusType;
	public float						oppPlrBonusLostKotBid;
}
