/*
 * Fills one row of a round-summary table with either one round's figures or the all-rounds totals.
 * The values go into fixed Text fields: three columns for each of four player slots and four
 * columns for each of two team slots. Which statistic a column shows is read from
 * Game.novaSystem.rndOvrPlClms and rndOvrTmClms, indexed by column. Both public loaders find a
 * slot and column's Text through PlayerColumnTxt or TeamColumnTxt, then write text, hide the
 * Text's parent or deactivate its grandparent. Cells are only ever switched off here, so loading
 * the same row again leaves cells hidden earlier still hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundSumSubCell : MonoBehaviour
{
	public Text mainTitle;
	
	/// <summary>
	/// Player cells are named by slot (pl1 to pl4) and column (Cl1 to Cl3), and PlayerColumnTxt
	/// picks among them.
	/// </summary>
	public Text pl1Cl1Data;
	public Text pl2Cl1Data;
	public Text pl3Cl1Data;
	public Text pl4Cl1Data;

	public Text pl1Cl2Data;
	public Text pl2Cl2Data;
	public Text pl3Cl2Data;
	public Text pl4Cl2Data;

	public Text pl1Cl3Data;
	public Text pl2Cl3Data;
	public Text pl3Cl3Data;
	public Text pl4Cl3Data;

	/// <summary>
	/// Team cells are named by team slot (tm1, tm2) and column (Clm1 to Clm4).
	/// </summary>
	public Text tm1Clm1Data;
	public Text tm1Clm2Data;
	public Text tm1Clm3Data;
	public Text tm1Clm4Data;

	public Text tm2Clm1Data;
	public Text tm2Clm2Data;
	public Text tm2Clm3Data;
	public Text tm2Clm4Data;

	public void LoadSingleRowFullRoundColumn(Round round)
	{
		// The number is the round's 1-based position in Game.curGame.rounds; a round not in that
		// list gets IndexOf -1 and shows "Round 0".
		mainTitle.text = "Round " + (Game.curGame.rounds.IndexOf(round) + 1);

		for (int i = 0; i < Game.curGame.players.Count; i++) 
		{
			// Only three player columns exist, and a column past the end of rndOvrPlClms is
			// deactivated: with two configured columns, j = 0 and 1 are filled and j = 2 is
			// switched off.
			for (int j = 0; j <= 2; j++) {
				if (Game.novaSystem.rndOvrPlClms.Count > j) {
					LoadPlayerStyle (round, i, j);
				} else 
				{
					DeactivateDataCellOfPlayerColumnText(i, j);
				}
			}
		}
		// Team index i is resolved as the team of the player at UI position i. Only indices 0 and
		// 1 have Text fields, so further teams change nothing.
		for (int i = 0; i < Game.curGame.teams.Count; i++) 
		{
			for (int j = 0; j <= 3; j++) {
				if (Game.novaSystem.rndOvrTmClms.Count > j) {
					LoadTeamStyle (round, i, j);
				} else {
					DeactivateDataCellOfTeamText(i, j);
				}
			}
		}
	}

	public void LoadTotalRow()
	{
		mainTitle.text = "Total";

		for (int i = 0; i < Game.curGame.players.Count; i++) 
		{
			 Player player = Game.curGame.playerAtAbsoluteUIPosition(i);
			// IndexOf returns -1 when POINTS_TOTAL isn't a configured column; then no j matches
			// the first two branches and all three cells are deactivated.
			int totalIndx = Game.novaSystem.rndOvrPlClms.IndexOf (NovaEnums.RoundOverCell.POINTS_TOTAL);
			for (int j = 0; j <= 2; j++) 
			{
				// Columns before the total are hidden by disabling only the Text's parent, while
				// columns after it lose their grandparent too. With totalIndx 1, j = 0 is hidden,
				// j = 1 shows the total and j = 2 is deactivated.
				if (j < totalIndx) {
					HideDataCellOfPlayerColumnText(i, j);
				} else if (totalIndx == j) 
				{
					// The player's column shows the all-rounds total of the player's team, not a
					// per-player figure.
					LoadDataCellOfPlayerColumnText(i, j, RndStatsUtils.AllRoundsTotalPointsWonString(player.team));
				}
				else {
					DeactivateDataCellOfPlayerColumnText(i, j);
				}
			}
		}
		for (int i = 0; i < Game.curGame.teams.Count; i++) 
		{
			Team team = Game.curGame.playerAtAbsoluteUIPosition (i).team;
			int totalIndx = Game.novaSystem.rndOvrTmClms.IndexOf (NovaEnums.RoundOverCell.POINTS_TOTAL);
			for (int j = 0; j <= 3; j++) 
			{
				// A team with a single player gets every team column deactivated, whatever the
				// total column is.
				if (team.players.Count == 1) {
					DeactivateDataCellOfTeamText (i, j);
				} else if (j < totalIndx) {
					HideDataCellOfTeamColumnText (i, j);
				} else if (totalIndx == j) {
					LoadDataCellOfTeamColumnText (i, j, RndStatsUtils.AllRoundsTotalPointsWonString (team));
				} else {
					DeactivateDataCellOfTeamText (i, j);
				}
			}
		}
	}

	private void LoadPlayerStyle(Round round, int plIndex, int clmIndex) 
	{
		// The caller checks that clmIndex is within rndOvrPlClms, so this lookup stays in range.
		NovaEnums.RoundOverCell sumCell = Game.novaSystem.rndOvrPlClms [clmIndex];

		Text playerSumCellDataCell = PlayerColumnTxt(plIndex, clmIndex);
		if (playerSumCellDataCell == null) {
			return; // Cell not in UI
		}
		Player player = Game.curGame.playerAtAbsoluteUIPosition(plIndex);
		// Stats come from the round by the same UI position index used to resolve the player.
		RoundStats playerStats = round.plrStats(plIndex);
		// There is no default case, so a cell type not listed leaves the Text unchanged.
		switch (sumCell) 
		{
		case NovaEnums.RoundOverCell.PlayerBid:
			playerSumCellDataCell.text = playerStats.roundSumBidTxt;
			break;
		case NovaEnums.RoundOverCell.BID_HANDS:
			// Shown as "hands / bid text": handsNum 3 with bid text "4" gives "3 / 4".
			playerSumCellDataCell.text = playerStats.handsNum + " / " + playerStats.roundSumBidTxt;
			break;
		case NovaEnums.RoundOverCell.BID_POINTS:
			playerSumCellDataCell.text = playerStats.basicPoints + " / " + playerStats.roundSumBidTxt;
			break;
		case NovaEnums.RoundOverCell.HANDS:
			playerSumCellDataCell.text = playerStats.handsNum.ToString ();
			break;
		case NovaEnums.RoundOverCell.Bags:
			playerSumCellDataCell.text = "BAGS TBD";
			break;
		case NovaEnums.RoundOverCell.BAGS_BAGSPENALTY:
			playerSumCellDataCell.text = "NA Player";
			break;
		case NovaEnums.RoundOverCell.POINTS_SCRAP:
			playerSumCellDataCell.text = RndStatsUtils.PlayerScrapPointsString(round, player);
			break;
		case NovaEnums.RoundOverCell.TotalBasicPoints:
			playerSumCellDataCell.text = RndStatsUtils.PlayerBasicPointsString(round, player);
			break;
		case NovaEnums.RoundOverCell.POINTS_TOTAL:
			// When Game.IsTeamSetup() is true the player's own round total is shown; otherwise the
			// team's round total is shown.
			if (Game.IsTeamSetup ()) {
				playerSumCellDataCell.text = RndStatsUtils.PlayerTotalPointsString (round, player);
			} else {
				playerSumCellDataCell.text = RndStatsUtils.TeamTotalPointsString (round, player.team);
			}
			break;
		case NovaEnums.RoundOverCell.BONUS:
			playerSumCellDataCell.text = RndStatsUtils.PlayerBonusPointsString(round, player);
			break;
		case NovaEnums.RoundOverCell.TotalAllPenaltyPoints:
			playerSumCellDataCell.text = RndStatsUtils.PlayerPenaltyPointsString(round, player);
			break;
		case NovaEnums.RoundOverCell.BONUS_PENALTY:
			// This player column shows team-level bonus and penalty figures joined as "bonus /
			// penalty".
			playerSumCellDataCell.text = RndStatsUtils.TeamBonusPointsString(round, player.team) + " / " + RndStatsUtils.TeamPenaltyPointsString(round, player.team);
			break;
		}
	}

	private void LoadTeamStyle(Round round, int tmIndex, int clmIndex) 
	{
		NovaEnums.RoundOverCell sumCell = Game.novaSystem.rndOvrTmClms [clmIndex];

		Text teamSumCellDataCell = TeamColumnTxt(tmIndex, clmIndex);
		// Team slot tmIndex is taken as the team of the player at UI position tmIndex.
		Team team = Game.curGame.playerAtAbsoluteUIPosition (tmIndex).team;
		if (teamSumCellDataCell == null) {
			return; // Cell not in UI
		}
		switch (sumCell) 
		{
		case NovaEnums.RoundOverCell.PlayerBid:
			teamSumCellDataCell.text = RndStatsUtils.RoundSumTeamBidTxt(round, team);
			break;
		case NovaEnums.RoundOverCell.BID_HANDS:
			teamSumCellDataCell.text = RndStatsUtils.TeamHands (round, team) + " / " + RndStatsUtils.RoundSumTeamBidTxt (round, team);
			break;
		case NovaEnums.RoundOverCell.BID_POINTS:
			teamSumCellDataCell.text = RndStatsUtils.TeamBasicPointsString(round, team) + " / " + RndStatsUtils.RoundSumTeamBidTxt (round, team);
			break;
		case NovaEnums.RoundOverCell.HANDS:
			teamSumCellDataCell.text = RndStatsUtils.TeamHands(round, team).ToString ();
			break;
		case NovaEnums.RoundOverCell.Bags:
			teamSumCellDataCell.text = "BAGS TBD";
			break;
		case NovaEnums.RoundOverCell.BAGS_BAGSPENALTY:
			teamSumCellDataCell.text = RndStatsUtils.TeamBagsString(round, team) + " / " + RndStatsUtils.TeamBagsPenaltyPointsString (round, team);
			break;
		case NovaEnums.RoundOverCell.POINTS_SCRAP:
			teamSumCellDataCell.text = RndStatsUtils.TeamScrapPointsString(round, team);
			break;
		case NovaEnums.RoundOverCell.TotalBasicPoints:
			teamSumCellDataCell.text = RndStatsUtils.TeamBasicPointsString(round, team);
			break;
		case NovaEnums.RoundOverCell.POINTS_TOTAL:
			teamSumCellDataCell.text = RndStatsUtils.TeamTotalPointsString(round, team);
			break;
		case NovaEnums.RoundOverCell.BONUS:
			teamSumCellDataCell.text = RndStatsUtils.TeamBonusPointsString(round, team);
			break;
		case NovaEnums.RoundOverCell.TotalAllPenaltyPoints:
			teamSumCellDataCell.text = RndStatsUtils.TeamPenaltyPointsString(round, team);
			break;
		case NovaEnums.RoundOverCell.BONUS_PENALTY:
			teamSumCellDataCell.text = RndStatsUtils.TeamBonusPointsString(round, team) + " / " + RndStatsUtils.TeamPenaltyPointsString(round, team);
			break;
		// Any cell type not listed falls back to the text "TBD".
		default:
			teamSumCellDataCell.text = "TBD";
			break;
		}
	}

	/// <summary>
	/// Maps a UI player position and a column (0 to 2) to its Text field, and returns null when the
	/// column is outside 0 to 2. In partner games positions 1 and 2 swap fields, so position 1
	/// fills pl3 cells and position 2 fills pl2 cells.
	/// </summary>
	private Text PlayerColumnTxt(int plNum, int clmNum)
	{
		if (plNum == 0) { // Player 1 or Team P1/P2
			if (clmNum == 0) {
				return pl1Cl1Data;
			} else if (clmNum == 1) {
				return pl1Cl2Data;
			}  else if (clmNum == 2) {
				return pl1Cl3Data;
			}
		} else if (plNum == 1) { // Player 2 or Team P1/P3
			if (GamesDatabase.isPartnerGame (Game.gameType)) {
				if (clmNum == 0) {
					return pl3Cl1Data;
				} else if (clmNum == 1) {
					return pl3Cl2Data;
				} else if (clmNum == 2) {
					return pl3Cl3Data;
				}
			} else {
				if (clmNum == 0) {
					return pl2Cl1Data;
				} else if (clmNum == 1) {
					return pl2Cl2Data;
				} else if (clmNum == 2) {
					return pl2Cl3Data;
				}
			}
		} else if (plNum == 2) { // Player 3 or Team P2/P4
			if (GamesDatabase.isPartnerGame (Game.gameType)) {
				if (clmNum == 0) {
					return pl2Cl1Data;
				} else if (clmNum == 1) {
					return pl2Cl2Data;
				} else if (clmNum == 2) {
					return pl2Cl3Data;
				}
			} else {
				if (clmNum == 0) {
					return pl3Cl1Data;
				} else if (clmNum == 1) {
					return pl3Cl2Data;
				} else if (clmNum == 2) {
					return pl3Cl3Data;
				}
			}
		} else { // Player 4
			if (clmNum == 0) {
				return pl4Cl1Data;
			} else if (clmNum == 1) {
				return pl4Cl2Data;
			} else if (clmNum == 2) {
				return pl4Cl3Data;
			}
		}

		return null;
	}

	/// <summary>
	/// Writes the text only when a field exists; the first argument is a player UI position, as
	/// passed from LoadTotalRow.
	/// </summary>
	private void LoadDataCellOfPlayerColumnText(int tmIndex, int clmIndex, string txt) 
	{
		Text figure = PlayerColumnTxt (tmIndex, clmIndex);

		if (figure != null) {
			figure.text = txt;
		}
	}

	/// <summary>
	/// Disables only the Text's direct parent and leaves the enclosing box active, unlike the
	/// grandparent that the Deactivate methods turn off.
	/// </summary>
	private void HideDataCellOfPlayerColumnText(int tmIndex, int clmIndex) 
	{
		Text figure = PlayerColumnTxt(tmIndex, clmIndex);

		if (figure != null) {
			Transform outerBox = figure.transform.parent;
			outerBox.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Disables the Text's grandparent, which also switches off everything beneath it.
	/// </summary>
	private void DeactivateDataCellOfPlayerColumnText(int tmIndex, int clmIndex) 
	{
		Text figure = PlayerColumnTxt(tmIndex, clmIndex);

		if (figure != null) {
			Transform outerBox = figure.transform.parent;
			Transform outerBoxEmbdBox = outerBox.parent;
			outerBoxEmbdBox.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Returns null for a team slot other than 0 or 1 or for a column outside 0 to 3, so callers
	/// skip those cells.
	/// </summary>
	private Text TeamColumnTxt(int tmIndex, int clmIndex)
	{
		if (clmIndex == 0) {
			if (tmIndex == 0) {
				return tm1Clm1Data;
			} else if (tmIndex == 1) {
				return tm2Clm1Data;
			} 
		} else if (clmIndex == 1) {
			if (tmIndex == 0) {
				return tm1Clm2Data;
			} else if (tmIndex == 1) {
				return tm2Clm2Data;
			} 
		} else if (clmIndex == 2) {
			if (tmIndex == 0) {
				return tm1Clm3Data;
			} else if (tmIndex == 1) {
				return tm2Clm3Data;
			} 
		} else if (clmIndex == 3) {
			if (tmIndex == 0) {
				return tm1Clm4Data;
			} else if (tmIndex == 1) {
				return tm2Clm4Data;
			} 
		}

		return null;
	}

	private void LoadDataCellOfTeamColumnText(int tmIndex, int clmIndex, string txt) 
	{
		Text figure = TeamColumnTxt (tmIndex, clmIndex);

		if (figure != null) {
			figure.text = txt;
		}
	}

	/// <summary>
	/// Hides only the parent, the same way as for player cells.
	/// </summary>
	private void HideDataCellOfTeamColumnText(int tmIndex, int clmIndex) 
	{
		Text figure = TeamColumnTxt(tmIndex, clmIndex);

		if (figure != null) {
			Transform outerBox = figure.transform.parent;
			outerBox.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Deactivates the grandparent, the same way as for player cells.
	/// </summary>
	private void DeactivateDataCellOfTeamText(int tmIndex, int clmIndex) 
	{
		Text figure = TeamColumnTxt(tmIndex, clmIndex);

		if (figure != null) {
			Transform outerBox = figure.transform.parent;
			Transform outerBoxEmbdBox = outerBox.parent;
			outerBoxEmbdBox.gameObject.SetActive (false);
		}
	}
}
