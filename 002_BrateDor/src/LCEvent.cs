/*
 * Supplies score-event identifiers per platform; the gameCenter multiplayer one returns null.
 */
using UnityEngine;

public class LCEvent 
{

	public LCEvent ()
	{
	}


	public static string gameCenterTotalScoreAI() {

		return ("hokm.lite.localwin");
	}

	public static string playCenterTotalScoreAI() {
		return ("CgkImdHL4fYYEAIQCg");
	}




	public static string gameCenterTotalScoreMLP() {
		return (null);
	}

	public static string playCenterTotalScoreMLP() {
		return ("CgkImdHL4fYYEAIQCw");
	}

}
