/*
 * Shows the bidding popup as a single instance under the caller, labels a row of bid buttons from
 * the round's minimum bid up to the local player's maximum, and records the chosen bid on the
 * bidding player. Show creates the popup and DismissMe tears it down. Start picks the panel to
 * show and fills in the buttons. Every bid path ends in PostBidCommonOps, which queues the bid
 * animation state and closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AlertBid : LCAlertBase
{
    private const string sceneName = "AlertBid";
    private const string eventAction = "Bid";
    /// <summary>
    /// Allows only one popup at a time: Show refuses to open another while this is set, and
    /// DismissMe clears it.
    /// </summary>
    static AlertBid curInstance;
    public GameObject bidsContainer;
    public LCProgressBar progressBar;

    static public void Show(MonoBehaviour sentBy)
    {
        if (curInstance != null)
        {
            LCLog.Debug("AlertBid Screen is already visible");
            return;
        }

        var prefab = Resources.Load("LCGAlerts/AlertBidPrefab") as GameObject;
        // Passing false keeps the prefab's local layout under the caller's transform.
        var instance = GameObject.Instantiate(prefab, sentBy.transform, false);
        curInstance = instance.GetComponent<AlertBid>();
        curInstance.sender = sentBy;
    }

    static public void DismissMe()
    {
        if (curInstance != null)
        {
            curInstance.DismissMeBasics();
            curInstance = null;
        }
    }

    // Use this for initialization
    void Start()
    {
        LCAnalytics.Event(LCAnalytics.catPopUp, eventAction, "Start", LCAlerts.startValue());
        // Covers an instance that was created without Show, so DismissMe can still find it.
        if (curInstance == null)
        {
            curInstance = this;
        }
        ApplyBaseTheme();

        // content1 is the panel shown before the cards are revealed; actSeeCards later swaps it
        // for content2.
        content1.gameObject.SetActive(Game.novaSystem.bidding.isBlindAllowed);
        content2.gameObject.SetActive(!Game.novaSystem.bidding.isBlindAllowed);

        UpdateAvailableBids();
        UpdateScreenDetails();
    }

    void UpdateAvailableBids()
    {
        // Worked example: with minimum 0, maximum 3 and zero pass allowed, the labels are Pass, 1,
        // 2, 3. After that curNum is 4, which exceeds 3 and becomes -1, so every later button is
        // hidden. Without zero pass, but with the nil game, the same range gives Nil, 1, 2, 3.
        int startNum = Round.curMinBid();
        int endNum = Round.curMaxBid(Game.curGame.localPlayer);
        int curNum = 0;
        for (int idx = 0; idx < bidsContainer.transform.childCount; idx++)
        {
            var bidBtn = bidsContainer.transform.GetChild(idx).GetComponent<Button>();
            // Each button passes itself to actBidSelected, so the bid is read back from its own
            // label.
            bidBtn.onClick.AddListener(() => { actBidSelected(bidBtn); });
            var btnTxt = bidBtn.transform.GetChild(0).GetComponent<Text>();
            if (idx == 0)
            {
                if (Game.novaSystem.bidding.isZeroPassAvailable)
                {
                    btnTxt.text = "Pass";
                    bidBtn.gameObject.SetActive(true);
                    curNum = startNum;
                    // Pass stands for zero, so the numbered bids start from one.
                    if (startNum == 0)
                    {
                        curNum++;
                    }
                }
                else
                {
                    curNum = startNum;
                    if (Game.novaSystem.bidding.isZeroBidSuckerGame && curNum == 0)
                    {
                        btnTxt.text = "Nil";
                    }
                    else
                    {
                        btnTxt.text = curNum.ToString();
                    }
                    curNum++;
                }
            }
            else if (curNum > 0)
            {
                btnTxt.text = curNum.ToString();
                curNum++;
            }
            else
            {
                bidBtn.gameObject.SetActive(false);
            }

            // -1 marks the range as used up, so the curNum > 0 test fails for every remaining
            // button.
            if (curNum > endNum)
            {
                curNum = -1;
            }
        }
    }

    void UpdateScreenDetails()
    {

    }

    public void actBlindNil()
    {
        // Blind nil is a zero bid made before the cards are seen, so the cards are revealed only
        // after it is recorded.
        Game.curGame.biddingPlayer.bidCurRound.isBidBlind = true;
        Game.curGame.biddingPlayer.bidCurRound.bidNum = 0;
        Game.curGame.localPlayer.ShowMyCards();
        PostBidCommonOps();
    }

    private void PostBidCommonOps()
    {
        // Queues the bid animation state for the game page before the popup closes.
        GamePage.nextState = Game.State.MakingBidAnimation;
        DismissMe();
    }

    public void actSeeCards()
    {
        content1.gameObject.SetActive(false);
        content2.gameObject.SetActive(true);
        Game.curGame.localPlayer.ShowMyCards();
    }

    public void actBidSelected(Button sender)
    {
        int myBid = 0;

        var btnTxt = sender.gameObject.transform.GetChild(0).GetComponent<Text>();
        // "Pass" and "Nil" do not parse, which leaves myBid at 0, so both record a zero bid.
        Int32.TryParse(btnTxt.text, out myBid);

        Game.curGame.biddingPlayer.bidCurRound.isBidBlind = false;
        Game.curGame.biddingPlayer.bidCurRound.bidNum = myBid;
        PostBidCommonOps();
    }

    public void actCancel1()
    {
        DismissMe();
    }

    public void actCancel2()
    {
        DismissMe();
    }
}
