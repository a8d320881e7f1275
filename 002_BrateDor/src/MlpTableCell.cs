/*
 * Shows one public multiplayer table as a list row: four seat labels, how long ago the table was
 * last active, and its round and trick counts. setupData stores the table and game type and
 * renders at once when the object is active; otherwise Start renders it on first activation. A
 * seat tap is forwarded with its index to the open AlertMultiPlayer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MlpTableCell : MonoBehaviour
{
    public Text tableLastActive;
    public Text tableRound;

    public Text textPlr1;
    public Text textPlr2;
    public Text textPlr3;
    public Text textPlr4;

    public BrateDor.Db.TablesPub.Root roomRef;
    GamesDatabase.GameType mGameType;

    private void Start()
    {
        setupInternal();
    }

    public void setupData(BrateDor.Db.TablesPub.Root roomDetail, GamesDatabase.GameType gameType)
    {
        roomRef = roomDetail;
        mGameType = gameType;

        if (!gameObject.activeSelf)
            return;

        setupInternal();
    }

    private void setupInternal()
    {
        if (roomRef == null) {
            return;
        }

        LoadDisplayNameForPlayer(roomRef.benches.player1, textPlr1);
        LoadDisplayNameForPlayer(roomRef.benches.player2, textPlr2);
        LoadDisplayNameForPlayer(roomRef.benches.player3, textPlr3);
        LoadDisplayNameForPlayer(roomRef.benches.player4, textPlr4);

		//http://stackoverflow.com/questions/9994578/converting-milliseconds-to-date-in-c-sharp
		DateTime start = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		long timeNow = (long)(DateTime.UtcNow - start).TotalMilliseconds;
		// timePartieUpdated is compared as milliseconds since the Unix epoch; dividing by 1000
		// gives whole seconds ago.
		long secAgoDelta = (timeNow - roomRef.timePartieUpdated) / 1000;

		string sDelta = string.Empty;

		long temp = 0;
		// An update more than two minutes in the future is treated as clock skew and shown as
		// unknown; up to two minutes ahead counts as a few seconds back.
		if (secAgoDelta < -120)
		{
			sDelta = "Unknown";
		}
		else if (secAgoDelta >= -120 && secAgoDelta < 0)
		{
			temp = secAgoDelta;
			sDelta = "few seconds back";
		}
		else if(secAgoDelta < 60)
		{
			temp = secAgoDelta;
			sDelta = temp + " second"+TimebackSuffix(temp);
		}
		else if (secAgoDelta < 3600)
		{
			// Each branch truncates to whole units: 185 seconds gives 185 / 60 = 3, shown as "3
			// mins back", and 90000 seconds gives "1 day back". The last branch starts at 2592000
			// seconds, which is 30 days.
			temp = secAgoDelta / 60;
			sDelta = temp + " min"+ TimebackSuffix(temp);
		}
		else if (secAgoDelta < 86400)
		{
			temp = secAgoDelta / 3600;
			sDelta = temp + " hour"+ TimebackSuffix(temp);
		}
		else if (secAgoDelta < 2592000)
		{
			temp = secAgoDelta / 86400;
			sDelta = temp + " day"+ TimebackSuffix(temp);
		}
		else
		{
			sDelta = "long time back";
		}

        tableLastActive.text = "Active> " + sDelta;
        // A table with no rounds played shows as new instead of round and trick counts.
        if (roomRef.digestRounds == 0)
        {
            tableRound.text = "Round> New";
        }
        else {
            tableRound.text = "Round> " + roomRef.digestRounds + "  Trick> " + roomRef.digestActions;
        }
    }

    static void LoadDisplayNameForPlayer(BrateDor.Db.TablesPub.BenchPlayer benchPlr, Text plrText)
    {
        // A seat counts as taken only if its name holds at least one non-space character; a name
        // of only spaces shows Join.
        if (benchPlr != null && !string.IsNullOrEmpty(benchPlr.nf))
        {
            string[] names = benchPlr.nf.Split(new char[] { ' ' });
            foreach (string splt in names)
            {
                if (splt.Length > 0)
                {
                    plrText.text = benchPlr.nf;
                    // Taken seats get a light grey background on the parent Image; free seats are
                    // set back to white so a repeated setupData shows a freed seat.
                    plrText.transform.parent.GetComponent<Image>().color = new Color(0.85f, 0.85f, 0.85f, 1);
                    return;
                }
            }
        }

        plrText.text = "Join";
        plrText.transform.parent.GetComponent<Image>().color = Color.white;
    }

    static string TimebackSuffix(long num)
    {
        // Only exactly 1 is singular; 0 gives "0 seconds back".
        if (num == 1) { return " back"; }

        return "s back";
    }

    public void actJoin(int posIndex)
    {
        // Needs an open AlertMultiPlayer; posIndex is the chosen seat.
        AlertMultiPlayer.curInstance.actRequestTable(this, mGameType, posIndex);
    }
}
