/*
 * Drives one seat's on-screen player panel. It finds the seat's Player by matching its 1-based
 * position to the players' 0-based uiPosition, shows chat messages with a one-shot avatar or
 * assistant animation, and loads a Facebook profile picture into the avatar. curProfilePicID is
 * shared between LoadProfilePicture and the async reply: only the latest requested picture is
 * applied, and a failed load clears the ID so the picture can be loaded again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Firebase.Analytics;
using Firebase.Auth;
using Firebase.Database;
using Facebook.Unity;
using System.IO;


public class PlrInfoDisplay : MonoBehaviour
{
    public bool isAssistant;

    public Text txtName;
    public Text txtBid;
    public Image nameBG;
    public Button kickBtn;

    public int position;

    public Image plrImg;
    public Animator plrImgAnimator;
    public Animator assistantAnimator;
    public LCPlayerProgress progressBar;
    public PlrMsging msgBox;

    private string curProfilePicID;

    /// <summary>
    /// Replaces any animator set in the Inspector with the one on plrImg, hides the kick button
    /// until something else shows it, and gives the progress bar a back-reference to this panel.
    /// </summary>
    void Start()
    {
        if (plrImg != null)
        {
            plrImgAnimator = plrImg.GetComponent<Animator>();
        }

        if (kickBtn != null)
        {
            kickBtn.gameObject.SetActive(false);
        }

        if (progressBar != null)
        {
            progressBar.infoDisplayRevLink = this;
        }
    }

    public void KickPlayer()
    {
        plrObj().KickOut(true);
    }

    /// <summary>
    /// position is 1-based and uiPosition is 0-based, so position 1 finds the player at uiPosition
    /// 0. Returns null when there is no current game or player list, and also when no player
    /// matches.
    /// </summary>
    private Player plrObj()
    {
        if (Game.curGame != null && Game.curGame.players != null)
        {
            return Game.curGame.players.Find(x => x.uiPosition == (position - 1));
        }
        return null;
    }

    public void ApplyTheme()
    {
    }

    public void ShowMsgDef(String msg)
    {
        ShowMsgDef(msg, PlrMsging.ChatMsgDuration.MEDIUM);
    }

    /// <summary>
    /// The animation trigger fires before the message is shown. msgBox must be assigned, because it
    /// is used without a null check.
    /// </summary>
    public void ShowMsgDef(String msg, PlrMsging.ChatMsgDuration duration)
    {
        if (isAssistant)
        {
            if (assistantAnimator != null)
            {
                assistantAnimator.SetTrigger("Basic");
            }
        }
        else
        {
            OneTimePlrImgAnim();
        }

        msgBox.ShowMsgInternal(msg, duration);
    }

    public void OneTimePlrImgAnim()
    {
        if (plrImgAnimator != null)
        {
            plrImgAnimator.SetTrigger("Basic");
        }
    }

    public void HideMsg()
    {
        msgBox.gameObject.SetActive(false);
    }

    /// <summary>
    /// The same-ID check runs first. So a null request while curProfilePicID is already null counts
    /// as the same picture and leaves the sprite as it is. An empty string differs from null and
    /// restores the default sprite.
    /// </summary>
    public void LoadProfilePicture(string plrID)
    {
        try
        {
            if (curProfilePicID == plrID)
            {
                LogPlrProfilePic("Ignore Same Pic: " + plrID);
            }
            else if (string.IsNullOrEmpty(plrID))
            {
                plrImg.sprite = GamePage.curInstance.plrAnnSprite;
                curProfilePicID = null;
                LogPlrProfilePic("Restore defaults");
            }
            else if (LCFirebase.isLoggedInSessionEstablished)
            {
                LogPlrProfilePic("Load User Pic");
                // The ID is recorded before the request is sent, so repeated calls for the same ID
                // while it is in flight are ignored.
                curProfilePicID = plrID;
                // A reply for an ID that the seat no longer shows is dropped.
                FB.API("/" + plrID + "/picture?width=128&height=128", HttpMethod.GET, result => { if (curProfilePicID == plrID) { ProfilePhotoCallback(result); } });
            }
            else
            {
                LogPlrProfilePic("Can't load. No Login");
            }
        }
        catch (Exception e)
        {
            LogPlrProfilePic("Exception thrown 1. Check analytic logs. " + e.Message);
            LCAnalytics.Exception(e, "PlrInfoDisplay", "profilepic");
        }
    }

    void ProfilePhotoCallback(IGraphResult result)
    {
        try
        {
            if (string.IsNullOrEmpty(result.Error) && result.Texture != null)
            {

                LogPlrProfilePic("Loaded....");
                // The sprite covers the whole texture, with its pivot at the bottom-left corner.
                plrImg.sprite = Sprite.Create(result.Texture, new Rect(0, 0, result.Texture.width, result.Texture.height), new Vector2(0, 0));
            }
            else
            {
                LogPlrProfilePic("Null result from FB");
                plrImg.sprite = GamePage.curInstance.plrAnnSprite;
                // Clearing the ID lets a later call with the same ID try the download again
                // instead of being ignored.
                curProfilePicID = null;
            }
        }
        catch (Exception e)
        {
            LogPlrProfilePic("Exception thrown 2. Check analytic logs. " + e.Message);
            LCAnalytics.Exception(e, "PlrInfoDisplay", "setpic");
        }
    }

    private void LogPlrProfilePic(string msg)
    {
        if (LCDebugSetup.plrPicsLog)
        {
            Debug.Log("LoadProfilePicture: " + msg);
        }
    }
}
