/*
 * Fills a player's header in the round-over table: the name plus up to four column titles taken
 * from Game.novaSystem.rndOvrPlClms. LoadPlayerData shows one column per configured entry and
 * hides the rest, and LoadTitleText maps each column kind to its title and is shared with the team
 * header.
 */
using UnityEngine;
using UnityEngine.UI;

public class RndSumHdrPlr : MonoBehaviour
{
    public Image plIcon;
    public Text plName;
    public Text plCl1Txt;
    public Text plCl2Txt;
    public Text plCl3Txt;
    public Text plCl4Txt;

    public void LoadPlayerData(Player pl)
    {
        plName.text = pl.name;

        // Columns beyond the list length are hidden; with two entries, columns 0 and 1 get titles
        // and columns 2 and 3 are hidden.
        for (int i = 0; i <= 3; i++)
        {
            if (Game.novaSystem.rndOvrPlClms.Count > i)
            {
                LoadPlayerStyle(i);
            }
            else
            {
                HidePlayerStyle(i);
            }
        }
    }

    void LoadPlayerStyle(int clmIndex)
    {
        Text txtClm = TxtColumn(clmIndex);
        if (txtClm == null) { return; }

        if (!txtClm.gameObject.activeSelf)
        {
            txtClm.gameObject.SetActive(true);
        }
        // Hiding works on the parent, so a shown column makes its container active again.
        txtClm.transform.parent.gameObject.SetActive(true);

        NovaEnums.RoundOverCell style = Game.novaSystem.rndOvrPlClms[clmIndex];
        LoadTitleText(txtClm, style);
    }

    public static void LoadTitleText(Text txtClm, NovaEnums.RoundOverCell style)
    {
        if (txtClm == null)
        {
            return;
        }

        // Kinds without a case show "TBD"; POINTS_SCRAP and PointsNegaReset share the "Points"
        // title.
        switch(style)
        {
            case NovaEnums.RoundOverCell.PlayerBid: txtClm.text = "Bid"; break;
            case NovaEnums.RoundOverCell.BID_HANDS: txtClm.text = "Hands / Bid"; break;
            case NovaEnums.RoundOverCell.BID_POINTS: txtClm.text = "Points / Bid"; break;
            case NovaEnums.RoundOverCell.HANDS: txtClm.text = "Hands"; break;
            case NovaEnums.RoundOverCell.POINTS_TOTAL: txtClm.text = "Total Points"; break;
            case NovaEnums.RoundOverCell.POINTS_SCRAP: txtClm.text = "Points"; break;
            case NovaEnums.RoundOverCell.PointsNegaReset: txtClm.text = "Points"; break;
            case NovaEnums.RoundOverCell.Bags: txtClm.text = "Bags"; break;
            case NovaEnums.RoundOverCell.BONUS: txtClm.text = "Bonus"; break;
            case NovaEnums.RoundOverCell.TotalAllPenaltyPoints: txtClm.text = "Penalty"; break;
            case NovaEnums.RoundOverCell.BONUS_PENALTY: txtClm.text = "Bonus / Penalty"; break;
            // The title includes the penalty threshold; with roundsBagsPenaltyAt 10 it reads "Bags
            // / 10 bags penalty".
            case NovaEnums.RoundOverCell.BAGS_BAGSPENALTY: txtClm.text = "Bags / " + Game.novaSystem.basicObjective.roundsBagsPenaltyAt + " bags penalty"; break;
            default: txtClm.text = "TBD"; break;
        }
    }

    private void HidePlayerStyle(int clm)
    {
        Text txtClm = TxtColumn(clm);
        if (txtClm != null)
        {
            // Hides the column's container rather than the text, matching LoadPlayerStyle, which
            // reactivates that container.
            txtClm.transform.parent.gameObject.SetActive(false);
        }
    }

    Text TxtColumn(int clm)
    {
        if (clm == 0) { return plCl1Txt; }
        if (clm == 1) { return plCl2Txt; }
        if (clm == 2) { return plCl3Txt; }
        if (clm == 3) { return plCl4Txt; }
        // Indexes outside 0 to 3 give null, which the callers skip.
        return null;
    }
}
