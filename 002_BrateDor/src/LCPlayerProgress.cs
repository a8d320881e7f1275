/*
 * Drives a timed progress bar beside a player's info display. ShowAndStart picks one of three bar
 * objects and a duration, and Update then fills li01Child1 over that duration in the two timed
 * styles, invoking the callback stored by TimerFinished on each wrap. While the bar is shown,
 * Update also fires the player image animation every 1.5 seconds. HideAndDeactivate drops the
 * callback, so TimerFinished must be called again after each hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class LCPlayerProgress : MonoBehaviour
{

    /// <summary>
    /// Only TOTAL_SECS_1 and UNLIMITED_ONEWAY advance a fill in Update; the other two styles just
    /// show their own bar object.
    /// </summary>
    public enum PlProgBarStyle { TOTAL_SECS_1 = 0x01, UNLIMITED_ONEWAY = 0x0B, UNLIMITED_BACK_AND_FORTH = 0x15, TRUMP_SELECTION = 0x33 }

    public PlrInfoDisplay infoDisplayRevLink;
    public GameObject li01, li21, li51;
    public Image li01Child1;
    System.Action timeFinishedCallback;
    public float startTime;
    private int shownCount;
    const float plrImgAnimFreq = 1.5f;       // The Freq by Sec. when the Anim of the PlrImg is fired

    PlProgBarStyle curProgStyle = PlProgBarStyle.TOTAL_SECS_1;
    [SerializeField]
    float currentAmount;
    float totalDisplayTime;
    /// <summary>
    /// Seconds per fill cycle, overwritten by LoadProgBarDuration on every ShowAndStart.
    /// </summary>
    private float totalDuration = 40f;

    public void TimerFinished(System.Action callback)
    {
        timeFinishedCallback = callback;
    }

    void Update()
    {
        // Ignore if we're not active yet
        if (!gameObject.activeSelf)
            return;

        totalDisplayTime += Time.deltaTime;
        // For adding the Anim trigger at a fixed freq. on the plrUiHolder:
        if (infoDisplayRevLink != null && totalDisplayTime >= (plrImgAnimFreq * shownCount))
        {
            shownCount++;
            infoDisplayRevLink.OneTimePlrImgAnim();
        }

        switch (curProgStyle)
        {

            case PlProgBarStyle.TOTAL_SECS_1:
                currentAmount += Time.deltaTime;
                // Example with 40 seconds: at 20 seconds the fill is 0.5; once past 40 the amount
                // restarts at 0, the callback runs, and the same frame shows an empty bar.
                if (currentAmount > totalDuration)
                {
                    currentAmount = 0;
                    if (timeFinishedCallback != null)
                        timeFinishedCallback();
                }

                float realPercenta = currentAmount / totalDuration;
                this.li01Child1.fillAmount = realPercenta;

                break;

            case PlProgBarStyle.UNLIMITED_BACK_AND_FORTH:
                // These two styles only keep their bar object visible; totalDuration is zero for
                // them, so skipping the fill here avoids dividing by it.
                break;

            case PlProgBarStyle.TRUMP_SELECTION:

                break;

            case PlProgBarStyle.UNLIMITED_ONEWAY:

                // As above, the callback runs once per wrap, while the bar keeps cycling over 20
                // seconds by default.
                currentAmount += Time.deltaTime;
                if (currentAmount > totalDuration)
                {
                    currentAmount = 0;
                    if (timeFinishedCallback != null)
                        timeFinishedCallback();
                }

                float realPercenta3 = currentAmount / totalDuration;
                this.li01Child1.fillAmount = realPercenta3;

                break;
        }
    }

    public LCPlayerProgress ShowAndStart() { return ShowAndStart(PlProgBarStyle.TOTAL_SECS_1); }

    public LCPlayerProgress ShowAndStart(PlProgBarStyle progStl)
    {
        return ShowAndStart(progStl, DefDuration(progStl));
    }

    public LCPlayerProgress ShowAndStart(PlProgBarStyle progStl, float duration)
    {
        LoadProgBarDuration(progStl, duration);
        ActivateProgressBar(progStl);
        // Resetting the display clock and counter makes the player image animation fire on the
        // next Update.
        totalDisplayTime = 0;
        shownCount = 0;
        gameObject.SetActive(true);
        return this;
    }

    public void HideAndDeactivate()
    {
        // The callback is dropped, so a later ShowAndStart runs without one until TimerFinished is
        // called again.
        timeFinishedCallback = null;
        totalDisplayTime = 0;
        shownCount = 0;
        gameObject.SetActive(false);
    }

    private void LoadProgBarDuration(PlProgBarStyle progStl, float proposedDur)
    {
        if (progStl == PlProgBarStyle.UNLIMITED_BACK_AND_FORTH)
        {
            totalDuration = 0;
        }
        else
        {
            totalDuration = proposedDur;
        }
        currentAmount = 0;
    }

    private void ActivateProgressBar(PlProgBarStyle progStl)
    {
        curProgStyle = progStl;

        // All three bar objects are hidden first so at most one stays visible; li01 is shared by
        // both timed styles.
        li01.SetActive(false);
        li21.SetActive(false);
        li51.SetActive(false);

        switch (progStl)
        {
            case PlProgBarStyle.TOTAL_SECS_1:
                li01.SetActive(true);
                break;
            case PlProgBarStyle.UNLIMITED_ONEWAY:
                li01.SetActive(true);
                break;
            case PlProgBarStyle.UNLIMITED_BACK_AND_FORTH:
                li21.SetActive(true);
                break;
            case PlProgBarStyle.TRUMP_SELECTION:
                li51.SetActive(true);
                break;
        }
    }

    private static float DefDuration(PlProgBarStyle progStl)
    {
        switch (progStl)
        {
            case PlProgBarStyle.TOTAL_SECS_1: return 40;
            case PlProgBarStyle.UNLIMITED_ONEWAY: return 20;
            case PlProgBarStyle.UNLIMITED_BACK_AND_FORTH: return 0;
            case PlProgBarStyle.TRUMP_SELECTION: return 0;
            // Reached only for values outside the declared enum members.
            default: return 60;
        }
    }
}
