/*
 * Loads the header of the rounds summary when the object starts. Start calls LoadUIData, which
 * stops when there is no current game or round and otherwise gives each of UI positions 0 to 3 to
 * a player header cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundsSumHeader : MonoBehaviour
{
	public Text mainTitle;

	public RndSumHdrPlr pl1Clm1;
	public RndSumHdrPlr pl2Clm1;
	public RndSumHdrPlr pl3Clm1;
	public RndSumHdrPlr pl4Clm1;

	public RndSumHdrTeam tm1Clm1;
	public RndSumHdrTeam tm1Clm2;

	public RndSumHdrTeam tm2Clm1;
	public RndSumHdrTeam tm2Clm2;

	void Start()
	{
		LoadUIData();
	}

	void LoadUIData()
	{
		if (Game.curGame == null || Round.curRound == null) {
			return;
		}
		PlayerColumn (0).LoadPlayerData (Game.curGame.playerAtAbsoluteUIPosition (0));
		PlayerColumn (1).LoadPlayerData (Game.curGame.playerAtAbsoluteUIPosition (1));
		PlayerColumn (2).LoadPlayerData (Game.curGame.playerAtAbsoluteUIPosition (2));
		PlayerColumn (3).LoadPlayerData (Game.curGame.playerAtAbsoluteUIPosition (3));
	}

	/// <summary>
	/// As in the row cells, partner games swap positions 1 and 2, so position 1 uses pl3Clm1 and
	/// position 2 uses pl2Clm1; any index above 2 maps to pl4Clm1.
	/// </summary>
	private RndSumHdrPlr PlayerColumn(int plIndex) 
	{
		if (plIndex == 0) { // Player 1 or Team P1/P2
			return pl1Clm1;
		} else if (plIndex == 1) { // Player 2 or Team P1/P3
			if (GamesDatabase.isPartnerGame (Game.gameType)) {
				return pl3Clm1;  
			} else {
				return pl2Clm1;
			}
		} else if (plIndex == 2) { // Player 3 or Team P2/P4
			if (GamesDatabase.isPartnerGame (Game.gameType)) {
				return pl2Clm1;
			} else {
				return pl3Clm1;
			}
		} else { // Player 4
			return pl4Clm1;
		}
	}

	/// <summary>
	/// Both team lookups return null for any index other than 0 or 1.
	/// </summary>
	private RndSumHdrTeam Team1Column1(int tmIndex) 
	{
		if (tmIndex == 0) { // Team1
			return tm1Clm1;
		} else if (tmIndex == 1) { // Team2
			return tm2Clm1;
		} else {
			return null;
		}
	}

	private RndSumHdrTeam Team1Column2(int tmIndex) 
	{
		if (tmIndex == 0) { // Team1
			return tm1Clm2;
		} else if (tmIndex == 1) { // Team2
			return tm2Clm2;
		} else {
			return null;
		}
	}
}
