/*
 * Supplies leaderboard identifiers for two platforms. gameCenter names depend on
 * LCardsSetup.gameTypeBundle, and playCenterGameScoreAI returns null.
 */
using UnityEngine;

public class LCLeaderBoard 
{
	private const string leaderPrefix = "locomotion.lb.";


	public LCLeaderBoard ()
	{
	}



	//Super Special Case
	public static string gameCenterGameScoreAI() {

		// HOKM uses fixed names; any other bundle builds from the current part, e.g. part P gives
		// "locomotion.lb.P.gamescore".
		if (LCardsSetup.gameTypeBundle == GamesDatabase.GameType.HOKM) {
			return ("hokm.lb.gamescore");
		} else {
			return (leaderPrefix + LCardsSetup.PlayingGamePart + ".gamescore");
		}
	}

	public static string playCenterGameScoreAI() {
		return (null);
	}


	//Super Special Case
	public static string gameCenterRoundScoreAI() {

		if (LCardsSetup.gameTypeBundle == GamesDatabase.GameType.HOKM) {
			return ("hokm.lb.roundscore");
		} else {
			return (leaderPrefix + LCardsSetup.PlayingGamePart + ".roundscore");
		}
	}

	public static string playCenterRoundScoreAI() {
		return ("CgkImdHL4fYYEAIQCQ");
	}

}
