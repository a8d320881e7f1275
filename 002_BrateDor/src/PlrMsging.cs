/*
 * Shows a chat bubble for a set time: ShowMsgInternal fills both texts, activates the object and
 * fires the bubble animation, and Update hides it again once the chosen duration has passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlrMsging : MonoBehaviour
{
    public enum ChatMsgDuration { VERY_LOW = 0x01, LOW = 0x02, MEDIUM = 0x03, SEMI_MEDIUM = 0x04, HIGH = 0x05 }


    public Text txtMsgSizing;
    public Text txtMsgVisible;

    private float curVisibleDuration;
    /// <summary>
    /// Kept between messages; the private ShowMsgInternal overload reuses whichever duration was
    /// last set, starting at 2 seconds.
    /// </summary>
    private float maxVisibleDuration = 2;
    public Animator animator;

    static float MsgDurationFloat(ChatMsgDuration duration)
    {
        switch (duration)
        {
            case ChatMsgDuration.VERY_LOW: return 1.2f;
            case ChatMsgDuration.LOW: return 2;
            case ChatMsgDuration.MEDIUM: return 3;
            case ChatMsgDuration.SEMI_MEDIUM: return 4;
            case ChatMsgDuration.HIGH: return 5;
            // Only values outside the declared members get 2.5 seconds.
            default: return 2.5f;
        }
    }

    // Use this for initialization
    void Start()
    {
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (gameObject.activeSelf)
        {
            curVisibleDuration += Time.deltaTime;
            if (curVisibleDuration >= maxVisibleDuration)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void ShowMsgInternal(string msg, ChatMsgDuration duration)
    {
        this.maxVisibleDuration = MsgDurationFloat(duration);
        ShowMsgInternal(msg);
    }

    void ShowMsgInternal(string msg)
    {
        // Resetting the clock lets a new message restart the full display time even while a bubble
        // is already showing.
        curVisibleDuration = 0;
        txtMsgSizing.text = msg;
        txtMsgVisible.text = msg;
        gameObject.SetActive(true);
        animator.SetTrigger("ShowMsgBubble");
    }

}
