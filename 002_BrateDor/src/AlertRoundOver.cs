/*
 * Shows the score table between rounds or at game over and moves the game page on when it closes.
 * Show replaces any visible copy and sets the static isIntermediateReview flag, which Start reads
 * before the new copy's first frame. Start keeps one header layout, sets the won or lost screen
 * type, writes the tip text, records a win or loss at game over, and adds one row per finished
 * round plus a total row. Outside local mode a running game closes itself after five seconds
 * through Update. Every close goes through DismissMe, whose MoveNext turns the RoundSummary state
 * into NewRound or ExitNow unless the screen is only a review.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AlertRoundOver : LCAlertBase
{
    private static AlertRoundOver curInstance;

    private const string eventAction = "RoundOver";
    private const string sceneName = "AlertRoundOver";

    public ScreenDetails screenType = ScreenDetails.GameWonSingle;

    public enum ScreenDetails
    {
        GameWonTeam,
        GameWonSingle,
        GameLostTeam,
        GameLostSingle
    }

    //Static method to launch this alert from anywhere
    public static void Show(MonoBehaviour sentBy, bool intermediateReview)
    {
        if (curInstance != null)
        {
            // Replacing a visible copy runs its MoveNext first, with the flag value of the copy
            // being replaced, since the new flag is assigned only afterwards.
            AlertRoundOver.DismissMe();
            LCLog.Debug("AlertRoundOver Screen is already visible");
        }

        GameObject prefab = Resources.Load("LCGAlerts/AlertRoundOver") as GameObject;
        GameObject go = GameObject.Instantiate(prefab, sentBy.transform, false);
        curInstance = go.GetComponent<AlertRoundOver>();
        curInstance.sender = sentBy;
        // Set after Instantiate because Start runs later, before the new copy's first frame, so it
        // already sees this value.
        isIntermediateReview = intermediateReview;
    }
    public static void DismissMe()
    {
        if (curInstance != null)
        {
            curInstance.MoveNext();
            curInstance.DismissMeBasics();
            curInstance = null;
        }
    }

    public Text autoNextRoundText;

    private float visibleTime = 0;
    private bool autoStartNextRound = false;

    RoundsSumHeader headerRow
    {
        get
        {
            if (Game.novaSystem.roundOverProto == 1) { return headerProto1; }
            if (Game.novaSystem.roundOverProto == 2) { return headerProto2; }
            if (Game.novaSystem.roundOverProto == 3) { return headerProto3; }
            if (Game.novaSystem.roundOverProto == 4) { return headerProto4; }
            // Any roundOverProto outside 1 to 4 falls back to the first header.
            return headerProto1;
        }
    }

    private void RemoveUnusedHeader()
    {
        RoundsSumHeader header = headerRow;
        header.gameObject.SetActive(true);

        // Destroys each header but the selected one and nulls its field; headerRow keeps returning
        // the survivor because the selected field is not cleared.
        if (headerProto1 != null && header != headerProto1) { Destroy(headerProto1.gameObject); headerProto1 = null; }
        if (headerProto2 != null && header != headerProto2) { Destroy(headerProto2.gameObject); headerProto2 = null; }
        if (headerProto3 != null && header != headerProto3) { Destroy(headerProto3.gameObject); headerProto3 = null; }
        if (headerProto4 != null && header != headerProto4) { Destroy(headerProto4.gameObject); headerProto4 = null; }
    }

    public RoundsSumHeader headerProto1;
    public RoundsSumHeader headerProto2;
    public RoundsSumHeader headerProto3;
    public RoundsSumHeader headerProto4;

    public ScrollRect myScrollRect;
    public Text tipText;

    public RoundSumCell roundSumCellProto;
    private List<RoundSumCell> roundSumCells;

    public Text nextRoundGameText;

    private const float kNextRndAutoStartTime = 5.0f;
    private static bool isIntermediateReview = false;

    private void Start()
    {
        LCAnalytics.Event(LCAnalytics.catPopUp, eventAction, "Start", LCAlerts.startValue());

        curInstance = this;
        RemoveUnusedHeader();

        // LoadBasics sets screenType, which UpdateScreenDetails reads when counting a win or loss,
        // so this order matters.
        LoadBasics();
        ApplyBaseTheme();
        UpdateScreenDetails();
        LoadDataInUI();

        if (isIntermediateReview)
        {
            HideNextAndShowCloseButton();
            autoNextRoundText.text = string.Empty;
            return;
        }

        if (Game.curGame != null &&
            Round.curRound != null &&
            GamePage.curInstance != null &&
            !Game.curGame.IsGameOver())
        {
            // Outside local mode the next round starts itself after the countdown; in local mode
            // the player presses Next.
            if (Game.gameMode != Game.GameMode.LOCAL)
            {
                autoStartNextRound = true;
                HideNextBtn();
            }
            else
            {
                autoNextRoundText.text = string.Empty;
            }
        }
        else
        {
            autoNextRoundText.text = string.Empty;
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (autoStartNextRound)
        {
            visibleTime += Time.deltaTime;
            // At visibleTime 1.3 this is 3.7 and shows (3) after truncation; once visibleTime
            // passes 5 the alert closes through DismissMe.
            float secRemaining = (kNextRndAutoStartTime - visibleTime);
            if (secRemaining >= 0)
            {
                autoNextRoundText.text = "Next Round In (" + ((int)secRemaining) + ")";
            }
            else
            {
                DismissMe();
            }
        }
    }

    void LoadDataInUI()
    {
        if (Game.curGame != null && Round.curRound != null)
        {
            roundSumCells = new List<RoundSumCell>();
            // Rounds are read in order and the loop stops at the first unfinished one, so only
            // completed rounds get a row.
            foreach (Round rnd in Game.curGame.rounds)
            {
                if (!rnd.isRoundOver)
                {
                    break;
                }
                RoundSumCell rc = Instantiate(roundSumCellProto, roundSumCellProto.transform.parent, false) as RoundSumCell;
                rc.LoadRound(rnd);
                roundSumCells.Add(rc);
            }

            // The total row is added last, below the round rows.
            RoundSumCell total = Instantiate(roundSumCellProto, roundSumCellProto.transform.parent, false) as RoundSumCell;
            total.LoadTotal();
        }

        // The prototype is hidden only after cloning so the clones stay active; a normalized
        // position of 0 scrolls to the bottom, where the total row sits.
        roundSumCellProto.gameObject.SetActive(false);
        myScrollRect.verticalNormalizedPosition = 0;
    }

    void UpdateScreenDetails()
    {
        if (Game.curGame == null || Round.curRound == null)
        {
            tipText.text = "Game / Round has not started yet!";
            return;
        }

        if (Game.curGame.IsGameOver())
        {
            HideNextAndShowCloseButton();
            tipText.text = "GAME OVER !!!";
        }
        else
        {
            nextRoundGameText.text = "Next Round";
            string s = GamesDatabase.isPartnerGame(Game.gameType) ? "Team" : "Player";
            // A points target takes precedence over a rounds target; 500 points in a partner game
            // reads "- Team to reach 500 points will win the game".
            if (Game.novaSystem.curVariant.curGameObjPoints > 0)
            {
                tipText.text = "- " + s + " to reach " + Game.novaSystem.curVariant.curGameObjPoints + " points will win the game";
            }
            else if (Game.novaSystem.curVariant.curGameObjRounds > 0)
            {
                tipText.text = "- " + s + " with max points at the end of " + Game.novaSystem.curVariant.curGameObjRounds + " rounds will win the game";
            }
            else
            {
                tipText.text = "Winning target is not set!";
            }
        }
        // Win/loss stats are counted once a game, on the real round-over screen at game over, not
        // on reviews.
        if (!isIntermediateReview && Game.curGame.IsGameOver())
        {
            if ((screenType == ScreenDetails.GameWonSingle) || (screenType == ScreenDetails.GameWonTeam))
            {
                LCPlayerStats.GameWon();
            }
            else
            {
                LCPlayerStats.GameLost();
            }
        }
    }

    void LoadBasics()
    {
        if (Game.curGame == null ||
            Round.curRound == null ||
            GamePage.curInstance == null)
        {
            HideNextAndShowCloseButton();
            return;
        }

        if (Round.curRound.isRoundOver)
        {
            // The round counts as won when the local player's team scored more than 0 points in
            // the current round; 0 or less counts as lost.
            bool wonRound = (RndStatsUtils.TeamTotalPointsFloat(Round.curRound, Game.curGame.localPlayer.team) > 0);
            if (wonRound)
            {
                screenType = ScreenDetails.GameWonTeam;
                LCAudioEffects.Play(LCAudioEffects.EffectID.CLIP_GAME_WON);
            }
            else
            {
                screenType = ScreenDetails.GameLostTeam;
                LCAudioEffects.Play(LCAudioEffects.EffectID.CLIP_GAME_LOST);
            }
        }
    }

    private void HideNextAndShowCloseButton()
    {
        HideNextBtn();
        content1.imgClose.gameObject.SetActive(true);
    }

    private void HideNextBtn()
    {
        // Hides the whole Next button by deactivating the text's parent.
        Transform parent = nextRoundGameText.transform.parent;
        parent.gameObject.SetActive(false);
    }

    public void actCancel()
    {
        AlertRoundOver.DismissMe();
    }
    public void actNext()
    {
        // Next and Cancel close the same way; whether the game advances is decided in MoveNext.
        AlertRoundOver.DismissMe();
    }

    private void MoveNext()
    {
        LCLog.Debug("AlertRoundOver: Dismiss()");

        if (!isIntermediateReview)
        {
            // Moves on only from RoundSummary of a game on the game page; any other state is left
            // untouched.
            if (GamePage.curInstance != null && Game.curGame != null && GamePage.curInstance.curState == Game.State.RoundSummary)
            {
                // At game over closing leaves the game page; otherwise it starts the next round.
                if (Game.curGame.IsGameOver())
                {
                    GamePage.nextState = Game.State.ExitNow;
                }
                else
                {
                    GamePage.nextState = Game.State.NewRound;
                }
            }
            else
            {
                LCLog.Debug("AlertRoundOver: No State change on close since state is not none");
            }
        }
    }
}
