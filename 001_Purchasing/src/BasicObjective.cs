using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-round scoring settings. Enum fields with no initializer default to their first member, such
/// as NA, NONE or PLAYER_TAKES_SCRAP_POINTS.
/// </summary>
public class NovaBasicObjective
{
	public enum ObjectiveToBeAchievedBy
	{
		PLAYER_ONLY,
		TEAM_ONLY,
		PLAY_AND_TEAM_BOTH
	}

	public enum ScrapPointsLostUsage
	{
		PLAYER_TAKES_SCRAP_POINTS,
		TEAM_TAKES_SCRAP_POINTS,
		DISOWN_SCRAP_POINTS
	}

	public enum ScrapPointsWonUsage
	{
		PLAYER_TAKES_SCRAP_POINTS,
		TEAM_TAKES_SCRAP_POINTS
	}

	public enum BasicPointsEarned
	{
		/// <summary>
		/// NA is first, so an unset basicPlayerPointsEarned or basicTeamPointsEarned reads as NA.
		/// </summary>
		NA,
		BID_HANDS,
		NUM_HANDS,
		BID_POINTS,
		NUM_POINTS,
		STATIC_POINTS
	}
	
	public enum BonusPointsEarned
	{
		NA,
		MULTIPLY_EXTRA_WITH_MULTIPLIER,
		STATIC_POINTS,
	}

	public enum PenltyPointsLost
	{
		NA,
		MULTIPLY_EXTRA_HANDS,
		MULTIPLY_BID_NUM,
	}

	public enum OpponentPoints
	{
		NONE,
		SCORED_HANDS
	}

	// Each objective is only for one team, so has to be achieved by a team once and decleared
	// Two teams can not be present in a single objective
	public ObjectiveToBeAchievedBy					toBeAchBy = ObjectiveToBeAchievedBy.TEAM_ONLY;			

	/// <summary>
	/// Created with the object, so objs is never null unless it is reassigned. It can still be
	/// empty.
	/// </summary>
	public List<NovaEnums.RoundObjectives>			objs = new List<NovaEnums.RoundObjectives>();

	/// <summary>
	/// This has no initializer and starts as PLAYER_TAKES_SCRAP_POINTS. The lost usage on the next
	/// line is set to DISOWN_SCRAP_POINTS instead.
	/// </summary>
	public ScrapPointsWonUsage						scrapPtWonUsage;
	public ScrapPointsLostUsage						scrapPtLostUsage = ScrapPointsLostUsage.DISOWN_SCRAP_POINTS;

	public BasicPointsEarned						basicPlayerPointsEarned;
	public float									basicPlayerMultiplier;
	public float									basicPlayerPoints;					// We need to set this max are player's min hands/points, while decleared Min Hands/Points only set it to that level

	public BasicPointsEarned						basicTeamPointsEarned;
	public float									basicTeamMultiplier;
	public float									basicTeamPoints;					// We need to set this max are team's min hands/points, while decleared Min Hands/Points only set it to that level

	public PenltyPointsLost							basicPlayerPenaltyPoints;
	public float									basicPlayerPenaltyMultiplier;
	public PenltyPointsLost							basicTeamPenaltyPoints;
	public float									basicTeamPenaltyMultiplier;

    //if the team scores more points that this,every round it will give a penalty multipled by teampenalty in game score
	public int										roundsBagsPenaltyAt=0;
    /// <summary>
    /// Both values default to zero unless a variant sets them.
    /// </summary>
    public float                                    roundsBagsTeamPenalty = 0;

	//if the opposition scores more points that this, it will give mutiplied point to player.
	public OpponentPoints							opponentPointsIfIWon;
	public OpponentPoints							opponentPointsIfILost;

	public BonusPointsEarned						bonusPlayerPointsEarned;
	public float									bonusPlayerMultiplier;
	public float									plrBonusPoints;						// Points for declaring less than the target

	public BonusPointsEarned						bonusTeamPointsEarned;
	public float									bonusTeamMultiplier;
	public float									teamBonusPoints;					// Points for declaring less than the target

	public PenltyPointsLost							penaltyPlayerPoints;
	public float									plrPenaltyPoints;					// Points lost for declaring less than the target
	public float									penaltyPlayerMultiplier;
	public PenltyPointsLost							penaltyTeamPoints;
	public float									teamPenaltyPoints;					// Points lost for declaring less than the target
	public float									penaltyTeamMultiplier;
}

/// <summary>
/// Per-variant player, deck and target settings. noPlayers stays 4 until LoadPlayersAndDeck
/// replaces it.
/// </summary>
public class NovaPlrVariant
{
	public int 										noPlayers = 4;
	public bool 									playTillEnd = true;

	// Deck of Cards
	public Dictionary <Suit.Color, List<int> > 		deckCards;
	
	// Deck of Points
	public Dictionary <Suit.Color, Dictionary<string, int> > deckPoints;

	// Method For Loading Player and Deck Cards
	public void LoadPlayersAndDeck(int playersCount, Dictionary <Suit.Color, List<int> > cardsDeck, Dictionary <Suit.Color, Dictionary<string, int> > pointsDeck)
	{
		// Both dictionaries are stored by reference, not copied. Later changes the caller makes to
		// cardsDeck or pointsDeck show up here.
		noPlayers		= playersCount;
		deckCards		= cardsDeck;
		deckPoints		= pointsDeck;
	}
	
	// Points To Win Through Out the Game, we may have multiple rounds, which will continue to complete this target
	// therefore i have created two list, just to ease out harcoding and use here where required
	public int 										roundTargetPoints;
	public int 										roundMinPoints;
	public int 										curGameObjPoints;
	/// <summary>
	/// FinalDefaultPrep copies the first entry into curGameObjPoints.
	/// </summary>
	public List<int> 								allGameObjPoints = new List<int>();

	// Number Of Rounds to Win/Loose
	public int 										roundTargetHands;
	public int 										roundMinHands;
	public int 										curGameObjRounds;
	public List<int> 								allGameObjRounds = new List<int>();

	// Method For Loading Round Points and Hands
	public void LoadRoundPointsAndHands(int minPoints, int targetPoints, int minHands, int targetHands)
	{
		// Values are stored as given. Nothing here checks that a minimum is no larger than its
		// target.
		roundMinPoints		= minPoints;
		roundTargetPoints	= targetPoints;
		
		roundMinHands		= minHands;
		roundTargetHands	= targetHands;
	}

	/// <summary>
	/// Call this after filling the lists. An empty list leaves the current value as it was, which
	/// is zero if never set. For example, allGameObjPoints {250, 500} gives curGameObjPoints 250.
	/// </summary>
	public void FinalDefaultPrep()
	{
		if(allGameObjPoints.Count > 0)
		{
			curGameObjPoints	= allGameObjPoints[0];
		}
		
		if(allGameObjRounds.Count > 0)
		{
			curGameObjRounds	= allGameObjRounds[0];
		}
	}
}
