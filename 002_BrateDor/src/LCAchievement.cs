/*
 * Supplies achievement identifiers for two platforms, one pair of methods per achievement. The
 * gameCenter identifiers are mostly built at call time from a prefix holding
 * LCardsSetup.PlayingGamePart, so they follow whichever game part is active. The playCenter
 * identifiers are fixed strings.
 */
using UnityEngine;

public class LCAchievement 
{

	public LCAchievement ()
	{
	}



	/// <summary>
	/// Rebuilt on every read, so a change of game part takes effect at once; a part P gives
	/// "grp.locomotion.P.ach.".
	/// </summary>
	private static string achPrefixGame {
		get {
			return ("grp.locomotion." + LCardsSetup.PlayingGamePart + ".ach.");
		}
	}

	private static string achPrefixAI {
		get {
			return (achPrefixGame + "ai.");
		}
	}

	private static string achPrefixMultiplayer {
		get {
			return (achPrefixGame + "ml.");
		}
	}


	//AI Player
	public static string gameCenterGameWonAI() {
		return (achPrefixAI + "game.won.1");
	}

	public static string playCenterGameWonAI() {
		return ("CgkImdHL4fYYEAIQAQ");
	}



	public static string gameCenterGameLostAI() {
		return (achPrefixAI + "game.lost.1");
	}


	public static string playCenterGameLostAI() {
		return ("CgkImdHL4fYYEAIQAw");
	}

	public static string gameCenterRoundWonAI() {
		return (achPrefixAI + "round.won.1");
	}

	public static string playCenterRoundWonAI() {
		return ("CgkImdHL4fYYEAIQAg");
	}

	public static string gameCenterRoundLostAI() {
		return (achPrefixAI + "round.lost.1");
	}

	public static string playCenterRoundLostAI() {
		return ("CgkImdHL4fYYEAIQBA");
	}

	/// <summary>
	/// Built from the game prefix, not the "ai." one, so the AI suffix in the name does not reach
	/// the identifier.
	/// </summary>
	public static string gameCenterTwoPointerAI() {
		return (achPrefixGame + "sc.points.2");
	}

	public static string playCenterTwoPointerAI() {
		return ("CgkImdHL4fYYEAIQBQ");
	}

	public static string gameCenterThreePointerAI() {
		return (achPrefixGame + "sc.points.3");
	}

	public static string playCenterThreePointerAI() {
		return ("CgkImdHL4fYYEAIQBg");
	}

	public static string gameCenterDigRules() {
		return (achPrefixGame + "ot.rules.1");
	}

	public static string playCenterDigRules() {
		return ("CgkImdHL4fYYEAIQBw");
	}

	/// <summary>
	/// Fixed string, the same for every game part.
	/// </summary>
	public static string gameCenterDigSettings() {
		return ("grp.locomotion.cards.ach.ot.settings.1");
	}

	public static string playCenterDigSettings() {
		return ("CgkImdHL4fYYEAIQCA");
	}
}
