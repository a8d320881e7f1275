/*
 * Applies the current theme to an alert panel when it starts: button backgrounds, close and title
 * images, title and close text colours and the panel background sprite. Each reference is optional
 * and is skipped when unset. alertBackground chooses the background: WELCOME loads one sprite,
 * CHAT and ROUNDSUMMARY share another, and NOCHANGE leaves the panel as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class LCAlertContent : MonoBehaviour
{


    public Image imgClose;
    public Image imgTitle;
    public Text txtTitle;
    public Text txtClose;
    public Image[] btns1 = { };

    public AlertBackgroundType alertBackground = AlertBackgroundType.WELCOME;
    public enum AlertBackgroundType
    {
        NOCHANGE,
        WELCOME,
        CHAT,
        ROUNDSUMMARY

    }

    /// <summary>
    /// Calls GetComponent on every access; it is null when the object has no Image.
    /// </summary>
    public Image contentBG { get { return GetComponent<Image>(); } }

    void Start()
    {
        ApplyContentTheme();
    }

    public void ApplyContentTheme()
    {
        Sprite btnSp = LThemeBuilder.ThImageSprite(LThemeBuilder.ThemeImgName.btn1_bg);
        // Buttons keep their current look when the theme has no btn1_bg sprite.
        if (btnSp != null)
        {
            foreach (Image btn in btns1)
            {
                LThemeBuilder.ApplyBtnTheme(btn, btnSp);
            }
        }
        if (imgClose != null)
        {
            LThemeBuilder.LoadSpriteInImage(imgClose, LThemeBuilder.ThemeImgName.btn_close_bg);
        }
        if (imgTitle != null)
        {
            LThemeBuilder.LoadSpriteInImage(imgTitle, LThemeBuilder.ThemeImgName.alert_title1_bg);
        }
        if (txtTitle != null)
        {
            txtTitle.color = LThemeBuilder.ThTitleTxtColour();
        }
        if (txtClose != null)
        {
            // The close label auto-sizes between 10 and 40 points and always shows a fixed X.
            txtClose.resizeTextForBestFit = true;
            txtClose.resizeTextMinSize = 10;
            txtClose.resizeTextMaxSize = 40;
            txtClose.horizontalOverflow = HorizontalWrapMode.Wrap;
            txtClose.verticalOverflow = VerticalWrapMode.Truncate;
            txtClose.color = LThemeBuilder.ThCloseTxtColour();
            txtClose.text = "X";
        }

        if (contentBG != null)
        {
            if (alertBackground == AlertBackgroundType.WELCOME)
            {
                LThemeBuilder.LoadSpriteInImage(contentBG, LThemeBuilder.ThemeImgName.alert1_bg);
                contentBG.color = Color.white;
            }
            else if (alertBackground == AlertBackgroundType.ROUNDSUMMARY || alertBackground == AlertBackgroundType.CHAT)
            {
                LThemeBuilder.LoadSpriteInImage(contentBG, LThemeBuilder.ThemeImgName.chat_bg);
                contentBG.color = Color.white;
            }
        }


    }

    

}
