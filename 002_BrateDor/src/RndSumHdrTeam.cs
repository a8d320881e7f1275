/*
 * Fills a team header in the round-over table when it starts, showing one column title per entry
 * in rndOvrTmClms up to four and hiding the rest, with the same show and hide scheme and title
 * mapping as the player header.
 */
using UnityEngine;
using UnityEngine.UI;

public class RndSumHdrTeam : MonoBehaviour
{
    public Text mainText;
    public Text tmCl1Txt;
    public Text tmCl2Txt;
    public Text tmCl3Txt;
    public Text tmCl4Txt;

    void Start()
    {
        LoadPTeamData();
    }

    public void LoadPTeamData()
    {
        for (int i = 0; i <= 3; i++)
        {
            // With three team entries, columns 0 to 2 are titled and column 3 is hidden.
            if (Game.novaSystem.rndOvrTmClms.Count > i)
            {
                LoadTeamStyle(i);
            }
            else
            {
                HideTeamStyle(i);
            }
        }
    }

    void LoadTeamStyle(int clmIndex)
    {
        Text txtClm = TxtColumn(clmIndex);
        if (txtClm == null) { return; }

        if (!txtClm.gameObject.activeSelf)
        {
            txtClm.gameObject.SetActive(true);
        }
        // The container is reactivated because hiding deactivates it, not the text.
        txtClm.transform.parent.gameObject.SetActive(true);

        NovaEnums.RoundOverCell style = Game.novaSystem.rndOvrTmClms[clmIndex];
        RndSumHdrPlr.LoadTitleText(txtClm, style);
    }

    private void HideTeamStyle(int clm)
    {
        Text txtClm = TxtColumn(clm);
        if (txtClm != null)
        {
            txtClm.transform.parent.gameObject.SetActive(false);
        }
    }

    Text TxtColumn(int clm)
    {
        if (clm == 0) { return tmCl1Txt; }
        if (clm == 1) { return tmCl2Txt; }
        if (clm == 2) { return tmCl3Txt; }
        if (clm == 3) { return tmCl4Txt; }
        return null;
    }

}
