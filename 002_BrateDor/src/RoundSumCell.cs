/*
 * Builds one row of the round-over table, for a single round or for the totals. Each cell carries
 * four sub-cell layouts; the one matching Game.novaSystem.roundOverProto is kept and filled in
 * place, and the other three are destroyed, so a cell ends up with a single sub-cell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoundSumCell : MonoBehaviour
{
    private List<RoundSumSubCell> rSumSubCells;
    public RoundSumSubCell rSumSubCellProto1;
    public RoundSumSubCell rSumSubCellProto2;
    public RoundSumSubCell rSumSubCellProto3;
    public RoundSumSubCell rSumSubCellProto4;
    public Text roundTitle;
    private Round rndRef;

    RoundSumSubCell sumSubCellProto
    {
        get
        {
            if (Game.novaSystem.roundOverProto == 1) 
            { 
                return rSumSubCellProto1;
            }
            if (Game.novaSystem.roundOverProto == 2) { return rSumSubCellProto2; }
            if (Game.novaSystem.roundOverProto == 3) { return rSumSubCellProto3; }
            if (Game.novaSystem.roundOverProto == 4) { return rSumSubCellProto4; }
            // Values outside 1 to 4 fall back to the first layout.
            return rSumSubCellProto1;
        }
    }

    private void RemoveUnusedSubCellProtoType()
    {
        RoundSumSubCell rnd = sumSubCellProto;
        rnd.gameObject.SetActive(true);

        // Each removed field is set to null so later calls skip it, and the kept one stays
        // assigned, so calling this again changes nothing.
        if (rSumSubCellProto1 != null && rnd != rSumSubCellProto1) { Destroy(rSumSubCellProto1.gameObject); rSumSubCellProto1 = null; }
        if (rSumSubCellProto2 != null && rnd != rSumSubCellProto2) { Destroy(rSumSubCellProto2.gameObject); rSumSubCellProto2 = null; }
        if (rSumSubCellProto3 != null && rnd != rSumSubCellProto3) { Destroy(rSumSubCellProto3.gameObject); rSumSubCellProto3 = null; }
        if (rSumSubCellProto4 != null && rnd != rSumSubCellProto4) { Destroy(rSumSubCellProto4.gameObject); rSumSubCellProto4 = null; }
    }

    public void LoadRound(Round round)
    {
        rndRef = round;

        if (roundTitle != null)
        {
            // Round numbers are 1-based positions in the game's round list, so the first round
            // shows "Round 1".
            roundTitle.text = "Round " + (Game.curGame.rounds.IndexOf(round) + 1);
        }

        RemoveUnusedSubCellProtoType();
        RoundSumSubCell subCell = sumSubCellProto;
        rSumSubCells = new List<RoundSumSubCell>();
        rSumSubCells.Add(sumSubCellProto);
        RectTransform myrt = GetComponent<RectTransform>();

        subCell.LoadSingleRowFullRoundColumn(round);
        // Each row is given a fixed height of 50 while keeping its current width.
        myrt.sizeDelta = new Vector2(myrt.rect.width, 50);
    }

    public void LoadTotal()
    {
        RemoveUnusedSubCellProtoType();
        RectTransform myrt = GetComponent<RectTransform>();
        sumSubCellProto.LoadTotalRow();
        myrt.sizeDelta = new Vector2(myrt.rect.width, 50);
    }
}
