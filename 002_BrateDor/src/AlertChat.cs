/*
 * Runs the in-game chat popup as a single instance, showing preset quick messages and a text
 * transcript of the current game's chat. Start themes the popup, builds one QuickChatCell per
 * preset and rebuilds the transcript from Game.curGame.chatMsgs. actSend is the one send path:
 * QuickChatCell writes its text into the input field and calls actSend through the public
 * curInstance. A sent message goes to the network, to the game's message list, to the player's
 * on-screen bubble and to the transcript, and then the popup closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AlertChat : LCAlertBase
{
    private const string sceneName = "AlertChat";
    private const string eventAction = "Chat";
    /// <summary>
    /// Public so QuickChatCell can reach the open popup; it is null while no chat popup is shown.
    /// </summary>
    static public AlertChat curInstance;
    string[] quickMsgs = {
                           "Please play faster", "Hehehe :)", "Well played", "Lol", "Ouch :P",
                           ":)", "WTH!", "Go go go", "OMG", "Lmao", "Let's start", "Good luck!",
                            "Wassup", "Hi All !!", "Nice going!", "Nice Game", "Oops", "Oh yeah",
                            "Wait for it :)", "Voila", "Be right back", "Ttyl", "C ya.."
                       };

    public Image topBG;
    public Image screenBG;
    public Image footerBG;
    public Text titleTxt;
    public Text quickTitleTxt;
    public Text contentTxt;
    public GameObject enterTxtFieldContainer;
    public ScrollRect myScrollRect;
    public InputField sendMsgField;
    public Image groupIcon;
    public Image imgContentBG;
    public GameObject containerQuick;
    public GameObject containerMsgs;
    public Image quickHeaderBG;
    public Image quickContentBG;
    public GameObject prefabQuickCell;
    public GameObject prefabChatCell;

    static public void Show(MonoBehaviour sentBy)
    {
        if (curInstance != null)
        {
            LCLog.Debug("AlertChat Screen is already visible");
            return;
        }

        var prefab = Resources.Load("LCGAlerts/AlertChatPrefab") as GameObject;
        var instance = GameObject.Instantiate(prefab, sentBy.transform, false);
        curInstance = instance.GetComponent<AlertChat>();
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
        if (curInstance == null)
        {
            curInstance = this;
        }
        ApplyBaseTheme();
        ApplyTheme();

        titleTxt.text = "Multiplayer Game";
        LCAnalytics.Event(LCAnalytics.catPopUp, eventAction, "Start", LCAlerts.startValue());
        LoadQuickMsgs();
        LoadOnlineMsgs();
    }

    void Awake()
    {
        if (Game.curGame != null && Game.curGame.chatMsgs != null)
        {
            // A normalized vertical position of 0 is the bottom of a ScrollRect, so the newest
            // lines are in view.
            myScrollRect.verticalNormalizedPosition = 0;
        }
    }

    /// <summary>
    /// Rebuilds the transcript as one text block, starting with a system welcome line.
    /// </summary>
    void LoadOnlineMsgs()
    {
        foreach (Transform child in containerMsgs.transform)
        {
        }
        LCLog.Debug("LoadOnlineMsgs(): CurGame: " + Game.curGame + " Msgs: " + (Game.curGame != null && Game.curGame.chatMsgs != null ? (Game.curGame.chatMsgs.Count.ToString()) : "NONE"));

        PushOnlineMsg("System", "Welcome !", false);
        if (Game.curGame != null && Game.curGame.chatMsgs != null)
        {
            // Example: messages from A "hi" and then B "yo" give three lines: this welcome line,
            // "A > hi" and "B > yo". When there is no game or no message list, contentTxt keeps
            // whatever text it had.
            String strTotalMsg = "System >  Welcome to multiplayer game!";
            foreach (var cht in Game.curGame.chatMsgs)
            {
                strTotalMsg += "\n" + cht.sender + " > " + cht.msg;
                PushOnlineMsg(cht.sender, cht.msg, false);
            }
            contentTxt.text = strTotalMsg;
        }
        myScrollRect.verticalNormalizedPosition = 0;
    }

    /// <summary>
    /// Scrolls only when resetLocation is true; LoadOnlineMsgs passes false for each line, and
    /// actSend passes true.
    /// </summary>
    public void PushOnlineMsg(String sender, String msg, bool resetLocation)
    {
        if (resetLocation)
        {
            myScrollRect.verticalNormalizedPosition = 0;
        }
    }

    void LoadQuickMsgs()
    {
        // Clears the cells from earlier calls so that loading again does not duplicate the
        // presets.
        foreach (Transform child in containerQuick.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (var item in quickMsgs)
        {
            var cell = GameObject.Instantiate(prefabQuickCell, containerQuick.transform, false);
            var qCell = cell.GetComponent<QuickChatCell>();
            // Only the cell's text is themed here; its icon is themed in the cell's own Start.
            qCell.qMsg.color = LThemeBuilder.ThChatQuickContentColor();
            qCell.qMsg.text = item;
        }
    }

    public void actSend()
    {
        // Local games have no peers, so sending is refused with a toast.
        if (Game.gameMode != Game.GameMode.LOCAL)
        {
            LCAnalytics.Event(LCAnalytics.catPopUp, eventAction, "Send");
            string txt = sendMsgField.text;
            if (!string.IsNullOrEmpty(txt))
            {
                // Longer messages are cut after a toast, e.g. a 200-character text is sent as its
                // first 140 characters.
                if (txt.Length > 140)
                {
                    AlertToast.Show(this, "Message will be shrinked to 140 chars limit", transform);
                    txt = txt.Substring(0, 140);
                }
                // The message is sent over the network first. It is then stored in chatMsgs, so a
                // later LoadOnlineMsgs shows it, and then shown in the player's bubble.
                LCMultiMsging.SendChat(txt);
                // Requires Game.curGame and its chatMsgs list to exist whenever the game is not
                // local.
                Game.curGame.chatMsgs.Add(new ChatMsg(Game.curGame.localPlayer.name, txt));
                GamePage.PlrUIInfoObj(Game.curGame.localPlayer).ShowMsgDef(txt);
                if (sendMsgField != null)
                    sendMsgField.text = String.Empty;

                // Appends the line directly instead of rebuilding the whole transcript.
                contentTxt.text += "\n" + Game.curGame.localPlayer.name + " > " + txt;

                PushOnlineMsg(Game.curGame.localPlayer.name, txt, true);
                sendMsgField.text = String.Empty;

                // Closes after every successful send, so a quick message also closes the popup.
                DismissMe();
            }
            else
            {
                AlertToast.Show(this, "Cant send empty message", transform);
            }
        }
        else
        {
            AlertToast.Show(this, "Play online to use chat", transform);
        }
    }

    public void NormalizePushMsgPos()
    {
        myScrollRect.verticalNormalizedPosition = 0;
    }

    public void actClose()
    {
        LCAnalytics.Event(LCAnalytics.catPopUp, eventAction, "Close");
        DismissMe();
    }

    void ApplyTheme()
    {
        content1.ApplyContentTheme();
        LThemeBuilder.LoadSpriteInImage(groupIcon, LThemeBuilder.ThemeImgName.chat_group_icon);

        LThemeBuilder.LoadSpriteInImage(quickHeaderBG, LThemeBuilder.ThemeImgName.chat_quick_header_bg);
        LThemeBuilder.LoadSpriteInImage(quickContentBG, LThemeBuilder.ThemeImgName.chat_quick_bg);
        titleTxt.color = LThemeBuilder.ThChatMainTitleColor();
        quickTitleTxt.color = LThemeBuilder.ThChatQuickTitleColor();
        contentTxt.color = LThemeBuilder.ThChatMainContentColor();
        topBG.color = LThemeBuilder.ThChatHeaderBGColor();
        screenBG.color = LThemeBuilder.ThChatBackgroundColor();
        footerBG.color = LThemeBuilder.ThChatFooterBGColor();
        // Requires the first two children of enterTxtFieldContainer to carry Text components;
        // otherwise GetComponent yields null and the color assignment throws.
        enterTxtFieldContainer.transform.GetChild(0).GetComponent<Text>().color = LThemeBuilder.ThChatNewColor();
        enterTxtFieldContainer.transform.GetChild(1).GetComponent<Text>().color = LThemeBuilder.ThChatNewColor();
    }
}

/// <summary>
/// Themed cell for one chat line, with sender and message text; the icon and background are themed
/// only when they are assigned.
/// </summary>
public class ChatCell : MonoBehaviour
{
    public Text qSender;
    public Text qMsg;
    public Image plIcon;
    public Image bg;

    public void actTapped()
    {

    }

    // Use this for initialization
    void Start()
    {
        ApplyTheme();
    }

    void ApplyTheme()
    {
        if (plIcon != null)
        {
            plIcon.sprite = LThemeBuilder.ThImageSprite(LThemeBuilder.ThemeImgName.chat_player_icon);
        }
        if (bg != null)
        {
            bg.sprite = LThemeBuilder.ThImageSprite(LThemeBuilder.ThemeImgName.chat_msg1_bg);
        }
    }
}

public class QuickChatCell : MonoBehaviour
{
    public Text qMsg;
    public Image plIcon;

    public void actSend()
    {
        if (AlertChat.curInstance != null)
        {
            // Copies the preset into the open popup's input field and reuses AlertChat.actSend, so
            // the mode, empty and length checks all apply. Nothing happens when no chat popup is
            // open.
            AlertChat.curInstance.sendMsgField.text = qMsg.text;
            AlertChat.curInstance.actSend();
        }
    }

    // Use this for initialization
    void Start()
    {
        ApplyTheme();
    }

    void ApplyTheme()
    {
        // Unlike ChatCell, there is no null check here, so plIcon must be assigned in the prefab.
        plIcon.sprite = LThemeBuilder.ThImageSprite(LThemeBuilder.ThemeImgName.chat_player_icon);
    }
}
