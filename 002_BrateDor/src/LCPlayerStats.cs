/*
 * Reporting hooks for game and round results and for the rules and settings taps. Every method
 * returns at once, because isScoreSubmissionActive is always false.
 */
using UnityEngine;

public class LCPlayerStats 
{

	public LCPlayerStats ()
	{
	}

	/// <summary>
	/// Checked first by every public method; while it returns false those methods return at once.
	/// </summary>
	private static bool isScoreSubmissionActive {
		get {
			return false;
		}
	}

	public static void GameWon() {
		if (!isScoreSubmissionActive) {
			return;
		}
	}
	
	public static void GameLost() {
		if (!isScoreSubmissionActive) {
			return;
		}
	}
	
	public static void RoundWon(int points) {
		if (!isScoreSubmissionActive) {
			return;
		}
	}
	
	public static void RoundLost(int points) {
		if (!isScoreSubmissionActive) {
			return;
		}
	}

	public static void TapRules() {
		if (!isScoreSubmissionActive) {
			return;
		}


	}

	public static void TapSettings() {
		if (!isScoreSubmissionActive) {
			return;
		}

	}

	private static void LogPlayerStats(string msg) {
		LCLog.Debug ("LCPlayerStats: " + msg);
	}
}
