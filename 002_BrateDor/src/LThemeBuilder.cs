using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.IO;
using System.Linq;
using static GamesDatabase;
using UnityEngine.UI;

public static class LThemeBuilder
{
    /// <summary>
    /// Member names go through ToString into sprite names (for example "6-btn1_bg"), so renaming a
    /// member changes which sprite is looked up; the numeric values play no part in the lookup.
    /// </summary>
    public enum ThemeImgName
    {
        alert_title1_bg = 0,
        alert1_bg,
        btn_close_bg,
        btn1_bg,
        chat_bg,
        chat_group_icon,
        chat_msg1_bg,
        chat_msg2_bg,
        chat_msg3_bg,
        chat_player_icon,
        chat_quick_bg,
        chat_quick_header_bg,
        game_header_btn_bg,
        welcome_exit_bg,
        game_stat_bg,
        btn_single_player,
        btn_multi_player,
        landing_header_btn_bg,
        landing_footer_btn_bg,
        icon_lock,
        icon_profile,
        icon_friends,
        icon_info,
        icon_home,
        icon_setting,
        icon_chat,
        icon_help1,
        icon_cards,
        icon_social1,
        icon_achievement,
        icon_stats,
        icon_help2,
        icon_social2,
        icon_rate,
        icon_email
    }

    /// <summary>
    /// The member name forms the Resources path "&lt;theme&gt;_&lt;container&gt;", for example
    /// "9_game_screen" for theme 9.
    /// </summary>
    public enum ThemeResourceContainer
    {
        game_screen = 0,
        landing_screen
    }

    /// <summary>
    /// The member name forms the sprite name "&lt;theme&gt;_&lt;asset&gt;", for example
    /// "9_game_bg", and also the streaming file name "&lt;theme&gt;_&lt;asset&gt;.&lt;ext&gt;".
    /// </summary>
    public enum ThemeStreamingImg
    {
        game_bg = 0,
        landing_bg
    }

    public static List<int> thsBGColors = new List<int> { 0, 2, 3, 4, 6, 9, 10, 11, 12 };
    /// <summary>
    /// FreeDeckBack returns this list object itself rather than a copy, so a caller that edits the
    /// returned list changes this static list.
    /// </summary>
    public static List<int> thsCardsBack = new List<int> { 0,1,2,3,4,5,6,7,8,9,10,11,12,18,101};
    public static List<int> thsCardsFront = new List<int> { 0, 1,2,8, 9, 14, 15, 18, 25 };
    

    #region TheThemes
    /// <summary>
    /// PlayerPrefs keys for the three saved selections; changing a key makes every existing install
    /// fall back to its defaults on next load.
    /// </summary>
    const string _appBGColorsKey = "LCBGColorsKey";
    const string _appCardsBackKey = "LCCardsBackKey";
    const string _appCardsFrontKey = "LCCardsFrontKey";

    /// <summary>
    /// -1 means "not loaded yet"; the getter below treats any negative value this way and loads all
    /// three selections at once.
    /// </summary>
    static int _themeBGColors = -1;
    /// <summary>
    /// The first read of this or either card property runs ReloadThemeFromPrefs, which fills all
    /// three backing fields, so later reads just return the cached value.
    /// </summary>
    public static int themeBGColors
    {
        get
        {
            if (_themeBGColors < 0) 
            {
                ReloadThemeFromPrefs();
            }
            return _themeBGColors;
        }
    }

    static int _themeCardsBack = -1;
    public static int themeCardsBack
    {
        get
        {
            if (_themeCardsBack < 0)
            {
                ReloadThemeFromPrefs();
            }
            return _themeCardsBack;
        }
    }

    static int _themeCardsFront = -1;
    public static int themeCardsFront
    {
        get
        {
            if (_themeCardsFront < 0)
            {
                ReloadThemeFromPrefs();
            }
            return _themeCardsFront;
        }
    }

    /// <summary>
    /// Loads each selection in turn: a missing key (read as -1) gets the per-game default, which is
    /// saved at once. A stored index is kept only while IxvenexData reports the matching product as
    /// held, permanently or temporarily; otherwise it is replaced by the default. Returns true only
    /// when a stored selection was reset for ownership; first-time defaults leave it false.
    /// </summary>
    public static bool ReloadThemeFromPrefs()
    {
        bool ret = false;
        _themeBGColors = PlayerPrefs.GetInt(_appBGColorsKey, -1);
        if (_themeBGColors == -1)
        {
            //1st Time
            _themeBGColors = DefaultBaseTheme();
            // callReload is false here and in the other resets, so saving from inside the reload
            // does not start a nested reload.
            SaveAppTheme(_themeBGColors, false);
        } else {
            // The base theme is always checked against ownership, with no null test on the product
            // id, unlike the card back and front below.
            string colorsProd = InAppCons.PID_BASETHEME(_themeBGColors);
            if (!IxvenexData.haveItem(colorsProd) && !IxvenexData.haveTempraryItem(colorsProd)) {
                Debug.Log("ReloadThemeFromPrefs: Reset Theme. Not owned");
                _themeBGColors = DefaultBaseTheme();
                SaveAppTheme(_themeBGColors, false);
                ret = true;
            }
        }

        _themeCardsBack = PlayerPrefs.GetInt(_appCardsBackKey, -1);
        if (_themeCardsBack == -1)
        {
            _themeCardsBack = DefaultDeckBack();
            SaveThemeCardsBack(_themeCardsBack, false);
        } else {
            string backProd = InAppCons.PID_DECKBACK(_themeCardsBack);
            // A null product id skips the ownership check, so such a card-back index is kept as
            // stored.
            if (backProd != null) {
                if (!IxvenexData.haveItem(backProd) && !IxvenexData.haveTempraryItem(backProd)) {
                    Debug.Log("ReloadThemeFromPrefs: Reset Cards Back. Not owned");
                    _themeCardsBack = DefaultDeckBack();
                    SaveThemeCardsBack(_themeCardsBack, false);
                    ret = true;
                }
            }
        }

        _themeCardsFront = PlayerPrefs.GetInt(_appCardsFrontKey, -1);
        if (_themeCardsFront == -1)
        {
            _themeCardsFront = DefaultDeckFront();
            SaveThemeCardsFront(_themeCardsFront, false);
        } else {
            string frontProd = InAppCons.PID_DECKFRONT(_themeCardsFront);
            // As with the back, a null product id keeps the stored front index without checking
            // ownership.
            if (frontProd != null) {
                if (!IxvenexData.haveItem(frontProd) && !IxvenexData.haveTempraryItem(frontProd)) {
                    Debug.Log("ReloadThemeFromPrefs: Reset Cards Front.Not owned");
                    _themeCardsFront = DefaultDeckFront();
                    SaveThemeCardsFront(_themeCardsFront, false);
                    ret = true;
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// PlayerPrefs.Save writes to disk at once. With callReload true, the reload rechecks ownership
    /// straight away, so an index whose product IxvenexData reports as not held is swapped for the
    /// default before this returns.
    /// </summary>
    public static void SaveAppTheme(int thIndex, bool callReload)
    {
        PlayerPrefs.SetInt(_appBGColorsKey, thIndex);
        PlayerPrefs.Save();
        if (callReload) 
        {
            ReloadThemeFromPrefs();
        }
    }

    public static void SaveThemeCardsBack(int thIndex, bool callReload)
    {
        PlayerPrefs.SetInt(_appCardsBackKey, thIndex);
        PlayerPrefs.Save();
        if (callReload)
        {
            ReloadThemeFromPrefs();
        }
    }

    public static void SaveThemeCardsFront(int thIndex, bool callReload)
    {
        PlayerPrefs.SetInt(_appCardsFrontKey, thIndex);
        PlayerPrefs.Save();
        if (callReload)
        {
            ReloadThemeFromPrefs();
        }
    }


    /// <summary>
    /// A missing Image or sprite is only logged; the Image keeps whatever sprite it had.
    /// </summary>
    public static void LoadSpriteInImage(Image imgObj, ThemeImgName imgEnum)
    {
        if (imgObj == null)
        {
            Debug.Log("No Image : " + imgEnum);
            return;
        }
        Sprite newSprt = ThImageSprite(imgEnum);
        if (newSprt != null)
        {
            imgObj.sprite = newSprt;
        } else {
            Debug.Log("No Sprite : " + imgEnum);
        }
    }

    /// <summary>
    /// The PNG and JPG entry points both fill the Image from Resources through LoadNonStrmngAsset,
    /// not from the streaming-assets folder.
    /// </summary>
    public static void LoadStreamingAssetPNG(MonoBehaviour sender, Image imageObj, ThemeResourceContainer resContainer, ThemeStreamingImg assetEnum)
    {
        LoadNonStrmngAsset(imageObj, resContainer, assetEnum);
    }

    public static void LoadStreamingAssetJPG(MonoBehaviour sender, Image imageObj, ThemeResourceContainer resContainer, ThemeStreamingImg assetEnum)
    {
        LoadNonStrmngAsset(imageObj, resContainer, assetEnum);
    }

    /// <summary>
    /// For theme 9, game_screen and game_bg, this loads every sprite in "9_game_screen" and picks
    /// the one named "9_game_bg". When nothing matches, First throws; the exception goes to
    /// LCAnalytics and the Image keeps its old sprite.
    /// </summary>
    private static void LoadNonStrmngAsset(Image imageObj, ThemeResourceContainer resContainer, ThemeStreamingImg assetEnum)
    {
        int thType = LThemeBuilder.resolvedBaseTheme;
        try
        {
            Sprite[] spritesList = Resources.LoadAll<Sprite>(thType + "_" + resContainer);
            imageObj.sprite = spritesList.Where(t => t.name == (thType + "_" + assetEnum)).First();
        }
        catch (System.Exception ex)
        {
            LCAnalytics.Exception(ex, assetEnum.ToString(), thType.ToString());
        }
    }


    /// <summary>
    /// Coroutine that reads
    /// "&lt;streamingAssetsPath&gt;/LCThemes/&lt;theme&gt;/&lt;theme&gt;_&lt;asset&gt;.&lt;ext&gt;",
    /// for example ".../LCThemes/6/6_game_bg.jpg", and makes a sprite with a bottom-left pivot from
    /// the whole texture.
    /// </summary>
    private static IEnumerator LoadStrmngAsset(Image imageObj, ThemeStreamingImg assetEnum, string extnsn)
    { 
        if (imageObj == null)
        {
            Debug.Log("LoadStrmngAsset(): Invalid Image");
        }

        string basePath = Application.streamingAssetsPath + "/LCThemes/" + resolvedBaseTheme;
        string fileName = resolvedBaseTheme + "_" + assetEnum + "." + extnsn;
        string filePath = Path.Combine(basePath, fileName);

        // A path containing "://" is a URL, as streamingAssetsPath is on platforms where those
        // files can't be opened directly, so it must be fetched with WWW; other paths are read
        // from disk.
        if (filePath.Contains("://"))
        {
            WWW www = new WWW(filePath);
            // Yielding the WWW suspends the coroutine until the download finishes, so the texture
            // is ready when this resumes.
            yield return www;
            try
            {
                if (www != null)
                {
                    if (www.texture != null)
                    {
                        imageObj.sprite = Sprite.Create(www.texture,
                            new Rect(0, 0, www.texture.width, www.texture.height),
                            Vector2.zero);
                    }
                    else
                    {
                        Debug.Log( "LoadStrmngAsset(): Error: Texture: " + filePath);
                    }
                }
                else
                {
                    Debug.Log("LoadStrmngAsset(): Error: WWW: " + filePath);
                }
            }
            catch (System.Exception ex)
            {
                LCAnalytics.Exception(ex, "StrmngAsset1");
            }

        }
        else
        {
            try
            {
                byte[] imageBytes = File.ReadAllBytes(filePath);
                
                if (imageBytes.Length > 0)
                {
                    // The 1x1 size is a placeholder; LoadImage resizes the texture to the decoded
                    // image's own dimensions.
                    Texture2D tex2D = new Texture2D(1, 1);
                    tex2D.LoadImage(imageBytes);

                    imageObj.sprite = Sprite.Create(tex2D,
                        new Rect(0, 0, tex2D.width, tex2D.height),
                        Vector2.zero);
                }
                else
                {
                    Debug.Log("LoadStrmngAsset(): Error: No Bytes: " + filePath);
                }
            }
            catch (System.Exception ex)
            {
                LCAnalytics.Exception(ex, "StrmngAsset2");
            }
        }

        yield return null;
    }


    #region cardsBack

    public static Sprite ThCardsBackSprite()
    {
        return CardsBackSprite(resolvedDeckBack);
    }

    /// <summary>
    /// Indices 0 to 11 live in the sheet CardBack1; every other index, including 18 or 101, is
    /// looked for in CardBack2. Example: index 5 loads "CardsBack/CardBack1" and returns the sprite
    /// "CardBack5". With no match, First throws to the caller, since nothing here catches it.
    /// </summary>
    public static Sprite CardsBackSprite(int cardsBackIndex)
    {
        int cb = (cardsBackIndex >= 0 && cardsBackIndex <= 11) ? 1 : 2;
        Sprite[] spritesCBList = Resources.LoadAll<Sprite>("CardsBack/CardBack" + cb);
        return spritesCBList.Where(t => t.name == "CardBack" + cardsBackIndex).First();
    }

    #endregion


    #region cardsFront

    /// <summary>
    /// Loads every sprite in "CardsSet/CardsSet&lt;resolvedDeckFront&gt;", the same sheet
    /// GnCardsFront searches when asked for the resolved deck front.
    /// </summary>
    public static void PreloadCardsFront()
    {
        Sprite[] spritesCFList = Resources.LoadAll<Sprite>("CardsSet/CardsSet" + resolvedDeckFront);
    }

    public static Sprite ThCardsFront(Suit.Color suit, int imgVal)
    {
        return GnCardsFront(suit, imgVal, resolvedDeckFront);
    }

    /// <summary>
    /// Looks up the sprite "&lt;themeIndex&gt;_&lt;suit string&gt;_&lt;imgVal&gt;" in sheet
    /// CardsSet&lt;themeIndex&gt;; for example, theme 9 and imgVal 12 give "9_&lt;suit&gt;_12". A
    /// missing sheet or sprite is reported to LCAnalytics and yields null.
    /// </summary>
    public static Sprite GnCardsFront(Suit.Color suit, int imgVal, int themeIndex)
    {
        try
        {
            string suitStr = Suit.StringValue(suit);

            Sprite[] spritesCFList = Resources.LoadAll<Sprite>("CardsSet/CardsSet" + themeIndex);
            return spritesCFList.Where(t => t.name == (themeIndex + "_" + suitStr + "_" + imgVal)).First();
        }
        catch (System.Exception ex)
        {
            LCAnalytics.Exception(ex, "CardsFront", "Theme" + themeIndex);
        }
        return null;
    }

    #endregion


    /// <summary>
    /// Unlike the card lookups, nothing is caught here: an index with no
    /// "ThemePreview&lt;index&gt;" sprite makes First throw to the caller.
    /// </summary>
    public static Sprite ThemePreviewSprite(int themeIndex)
    {
        Sprite[] spritesTPList = Resources.LoadAll<Sprite>("ThemePreviews");
        return spritesTPList.Where(t => t.name == ("ThemePreview" + themeIndex)).First();
    }

    /// <summary>
    /// Same pattern, in the sheet CardsSet/CardSetPreviews with names "cardset&lt;index&gt;"; a
    /// missing name throws from First.
    /// </summary>
    public static Sprite CardsSetPreviewSprite(int themeIndex)
    {
        Sprite[] spritesCSPList = Resources.LoadAll<Sprite>("CardsSet/CardSetPreviews");
        return spritesCSPList.Where(t => t.name == ("cardset" + themeIndex)).First();
    }

    public static Sprite ThImageSprite(ThemeImgName imgName) 
    {
        return ImageSprite(imgName, resolvedBaseTheme);
    }

    /// <summary>
    /// For theme 6 and btn1_bg, this searches resource "Theme6" for the sprite "6-btn1_bg"; note
    /// the hyphen. On any failure it reports to LCAnalytics and returns null, which callers such as
    /// LoadSpriteInImage handle.
    /// </summary>
    public static Sprite ImageSprite(ThemeImgName imgName, int thType)
    {
        try
        {
            Sprite[] spritesList = Resources.LoadAll<Sprite>("Theme" + thType);
            return spritesList.Where(t => t.name == (thType + "-" + imgName)).First();
        }
        catch (System.Exception ex)
        {
            LCAnalytics.Exception(ex, imgName.ToString(), thType.ToString());
            return null;
        }
    }

    /// <summary>
    /// Searches the same "Theme&lt;theme&gt;" sheet but for "&lt;theme&gt;_&lt;imgName&gt;" with an
    /// underscore, for example "3_icon_home", and lets a failed First throw to the caller.
    /// </summary>
    public static Sprite ThImagePath(ThemeImgName imgName)
    {
        string resource = "Theme" + resolvedBaseTheme;
        Sprite[] spritesList = Resources.LoadAll<Sprite>(resource);
        return spritesList.Where(t => t.name == (resolvedBaseTheme + "_" + imgName)).First();
    }
    #endregion

    
    public static Color ThTitleTxtColour() 
    {
        return GnTitleTxtColor(resolvedBaseTheme);
    }
    /// <summary>
    /// Any index outside 0 to 12 falls to black.
    /// </summary>
    public static Color GnTitleTxtColor(int theme)
    {
        switch (theme)
        {
            case 0:     return NewColour(228, 156, 79); //Legacy Wood
            case 1:     return NewColour(120, 45, 35);   //Red Diamond
            case 2:     return NewColour(251, 251, 251);   //Yellow Classic
            case 3:     return NewColour(228, 156, 79);  //Classic Wood
            case 4:     return NewColour(48, 76, 76);   // Premium
            case 5:     return NewColour(254, 254, 254);   // Purple Premium
            case 6:     return NewColour(24, 108, 134);   // Fresh Blue
            case 7:     return NewColour(20, 45, 71);  // Blue Premium
            case 8:     return NewColour(240, 206, 117);  //Diamond Blue
            case 9:     return NewColour(158, 100, 55);  //Old School
                // LifeIxvenex
            case 10:    return NewColour(220, 220, 220);  //Classic White
            case 11:    return NewColour(20, 45, 71);  //Nature
            case 12:    return Color.white;  //Red

            default:    return Color.black;
        }
    }

    public static Color ThGameTitleTxtColour()
    {
        return GnGameTitleTxtColor(resolvedBaseTheme);
    }

    /// <summary>
    /// Themes 4 and 11 have their own colour. Other themes take the title colour of
    /// resolvedBaseTheme, the same value ThGameTitleTxtColour passes in.
    /// </summary>
    static Color GnGameTitleTxtColor(int theme) 
    {
        if(theme == 4){ //Premium
            return NewColour(125, 188, 139);
        } else if (theme == 11) { //Nature
            return NewColour(190, 255, 190);
        }
        return ThTitleTxtColour();
    }

    public static Color ThIconLandingTxtColour()
    {
        return GnIconLaningTxtColor(resolvedBaseTheme);
    }

    /// <summary>
    /// Themes 0, 4 and 11 are overridden; the rest reuse the title colour of resolvedBaseTheme.
    /// </summary>
    static Color GnIconLaningTxtColor(int theme)
    {
        if (theme == 0) { //Legacy Wood
            return Color.white;
        }
        else if (theme == 4)
        { //Premium
            return NewColour(125, 188, 139);
        }
        else if (theme == 11)
        { //Nature
            return NewColour(190, 255, 190);
        }
        return ThTitleTxtColour();
    }

    public static Color ThExitTxtColour()
    {
        return GnExitTxtColor(resolvedBaseTheme);
    }

    /// <summary>
    /// Only theme 7 differs from the title colour of the given theme.
    /// </summary>
    static Color GnExitTxtColor(int theme)
    {
        if (theme == 7) //Blue Premium 
        {
            return Color.white;
        }
        return GnTitleTxtColor(theme);
    }

    public static Color ThBtnTxtColour() 
    {
        return GnBtnTxtColor(resolvedBaseTheme);
    }

    /// <summary>
    /// As in the title table, indices outside 0 to 12 give black.
    /// </summary>
    public static Color GnBtnTxtColor(int theme) {
        switch (theme)
        {
            case 0:     return NewColour(16, 105, 120);
            case 1:     return NewColour(255, 203, 62); // Red Diamond
            case 2:     return NewColour(255, 255, 255); //Yellow Theme
            case 3:     return NewColour(16, 105, 120);  //Classic Wood
            case 4:     return NewColour(231, 198, 127);    //Premium
            case 5:     return Color.white;    //Premium Purple
            case 6:     return Color.white;   //Fresh Blue
            case 7:     return Color.white;   //Blue Premium
            case 8:     return NewColour(255, 205, 62); // Diamond Blue
            case 9:     return NewColour(155, 102, 45);  //Old School
                // LifeIxvenex
            case 10:    return Color.white;  //Clasic White 
            case 11:    return Color.white;  //Nature
            case 12:    return Color.white;  //Red

            default:    return Color.black;
        }
    }

    /// <summary>
    /// This and the close and chat colours use the saved themeBGColors, not resolvedBaseTheme, so a
    /// temporary tempBaseTheme does not change them.
    /// </summary>
    public static Color ThPlNameTxtColor() 
    {
        return GnPlNameTxtColor(themeBGColors);
    }

    /// <summary>
    /// Unlike the title and button tables, unknown indices default to white.
    /// </summary>
    public static Color GnPlNameTxtColor(int theme) 
    {
        switch (theme)
        {
            case 0:     return NewColour(45, 129, 110);
            case 1:     return NewColour(190, 47, 23);  //Red Diamond
            case 2:     return Color.white; //Yellow Theme
            case 3:     return NewColour(45, 129, 110);//Classic Wood
            case 4:     return NewColour(62, 71, 78);   //Premium
            case 5:     return NewColour(85, 35, 53);   //Purple Premium
            case 6:     return Color.white;   //Fresh Blue
            case 7:     return NewColour(46, 52, 50);  //Blue Premium
            case 8:     return NewColour(248, 200, 125); // Diamond Blue
            case 9:     return NewColour(255, 249, 222);  //Solitaire Green
                // LifeIxvenex
            case 10:    return NewColour(240, 240, 240);  //Clasic White 
            case 11:    return NewColour(20, 45, 71);   //Nature
            case 12:    return NewColour(214, 58, 62);   //Red

            default:    return Color.white;
        }
    }

    public static Color ThCloseTxtColour()
    {
        return GnCloseTxtColor(themeBGColors);
    }

    /// <summary>
    /// Themes 1, 4, 9, 10 and 11 reuse the title colour; theme 6 has its own. Themes 5, 7, 8, 12
    /// and any unknown index fall to white.
    /// </summary>
    public static Color GnCloseTxtColor(int theme)
    {
        switch (theme)
        {
            case 0: return Color.white;
            case 1: return GnTitleTxtColor(theme); //Red
            case 2: return Color.white; //Yellow Theme
            case 3: return Color.white;
            case 4: return GnTitleTxtColor(theme);
            case 6: return NewColour(26, 104, 133); //Fresh blue
            case 9: return GnTitleTxtColor(theme); //Old School
            case 10: return GnTitleTxtColor(theme);
            case 11: return GnTitleTxtColor(theme);
            default: return Color.white;
        }
    }


    #region ChatScreen

    public static Color ThChatBackgroundColor() 
    {
        return GnChatBackgroundColor(themeBGColors);
    }

    /// <summary>
    /// Theme 0 is remapped to 3 before the switch, so theme 0 gets the theme 3 colour,
    /// (19,128,129).
    /// </summary>
    static Color GnChatBackgroundColor(int theme) {
        if (theme == 0) //Old woods looks bad on chat
        {
            theme = 3;
        }
        switch (theme)
        {
            case 1: return NewColour(164, 16, 23); //Red Diamond
            case 2: return NewColour(37, 42, 44); //Yellow Theme
            case 3: return NewColour(19, 128, 129); //Classic Wood
            case 4: return NewColour(54, 70, 88); //Premium
            case 5: return NewColour(39, 32, 69); //Purple Premium
            case 6: return NewColour(23, 104, 129); //Fresh Blue
            case 7: return NewColour(41, 82, 118); //Blue Premium
            case 8: return NewColour(123, 46, 48); //Diamond Blue
            case 9: return NewColour(184, 132, 47); //Solitaire
                // LifeIxvenex
            case 10: return NewColour(200, 55, 58); //Red 
            case 11: return NewColour(44, 104, 82); //Nature
            case 12: return NewColour(250, 152, 38); //Orange

            default: return Color.white;
        }
    }

    public static Color ThChatHeaderBGColor() 
    {
        return GnChatHeaderBGColor(themeBGColors);
    }

    /// <summary>
    /// Theme 0 is remapped to 3 here too, so it returns (9,97,98).
    /// </summary>
    static Color GnChatHeaderBGColor(int theme)
    {
        if (theme == 0)
        {
            theme = 3;
        }
        switch (theme)
        {
            case 1: return NewColour(120, 3, 8); //Red Diamond
            case 2: return NewColour(49, 53, 55); //Yellow Theme
            case 3: return NewColour(9, 97, 98); //Classic Wood
            case 4: return NewColour(35, 51, 72); // Premium
            case 5: return NewColour(249, 43, 91); //Purple Premium
            case 6: return NewColour(35, 131, 160); //Fresh Blue
            case 7: return NewColour(111, 147, 177); //Blue Premium
            case 8: return NewColour(207, 50, 58); //Diamond Blue
            case 9: return NewColour(196, 151, 67); //Solitaire Green
                // LifeIxvenex
            case 10: return NewColour(120, 3, 8); //Red
            case 11: return NewColour(63, 166, 121); //Nature
            case 12: return NewColour(253, 118, 34); //Orange

            default: return Color.white;
        }
    }

    public static Color ThChatFooterBGColor() 
    {
        return GnChatFooterBGColor(themeBGColors);
    }

    /// <summary>
    /// Themes 1 and 10 get a fixed red footer; every other theme matches its header, including the
    /// 0-to-3 remap done inside GnChatHeaderBGColor.
    /// </summary>
    static Color GnChatFooterBGColor(int theme)
    {
        if (theme == 1 || theme == 10)
        {
            return NewColour(232, 32, 44);
        }
        return GnChatHeaderBGColor(theme); ;
    }

    public static Color ThChatMainTitleColor() 
    {
        return GnChatMainTitleColor(themeBGColors); 
    }

    public static Color GnChatMainTitleColor(int theme) 
    {
        if (theme == 0) //Old woods looks bad on chat
        {
            theme = 3;
        }
        switch (theme)
        {
            case 1: return NewColour(255, 239, 58); //Red Diamond
            case 2: return NewColour(255, 255, 255); //Yellow Theme
            case 3: return NewColour(245, 212, 125);   //Legacy Wood or Klassic Wood
            case 4: return NewColour(237, 209, 135); //Premium
            case 5: return NewColour(46, 29, 67); //Purple Premium
            case 6: return NewColour(255, 255, 255); //Fresh Blue
            case 7: return NewColour(39, 32, 69); //Blue Premium
            case 8: return NewColour(241, 207, 117); //Diamond Blue
            case 9: return NewColour(255, 255, 255);//Solitaire
                // LifeIxvenex
            case 10: return NewColour(255, 255, 255); //Red
            case 11: return NewColour(255, 255, 255); //Nature
            case 12: return NewColour(255, 255, 255); //Orange

            default: return Color.white;
        }
    }

    public static Color ThChatQuickTitleColor() 
    {
        return GnChatQuickTitleColor(themeBGColors);
    }

    public static Color GnChatQuickTitleColor(int theme) 
    {
        if (theme == 0) //Old woods looks bad on chat
        {
            theme = 3;
        }
        switch (theme)
        {
            case 1: return NewColour(246, 181, 50);
            case 2: return NewColour(255, 255, 255); //Yellow Theme
            case 3: return NewColour(245, 212, 125);   //Classic Wood
            case 4: return NewColour(237, 209, 135);    //Premium
            case 5: return NewColour(255, 255, 255); //Purple Premium
            case 6: return NewColour(255, 255, 255); //Fresh Blue
            case 7: return NewColour(255, 255, 255); //Blue Premium;
            case 8: return NewColour(241, 207, 117);
            case 9: return NewColour(255, 255, 255);//Solitaire
                // LifeIxvenex
            case 10: return NewColour(255, 255, 255); //Red
            case 11: return NewColour(255, 255, 255); //Nature
            case 12: return NewColour(255, 255, 255); //Orange

            default: return Color.white;
        }
    }

    public static Color ThChatMainContentColor()
    {
        return GnChatMainContentColor(themeBGColors);
    }

    /// <summary>
    /// Chat body text uses exactly the main title colour, with theme 0 again treated as 3.
    /// </summary>
    static Color GnChatMainContentColor(int theme)
    {
        return GnChatMainTitleColor(theme);
    }

    public static Color ThChatQuickContentColor() 
    {
        return GnChatQuickContentColor(themeBGColors);
    }

    /// <summary>
    /// Themes 1, 2 and 6 have their own content colour; the rest reuse the quick-title colour,
    /// which remaps 0 to 3.
    /// </summary>
    static Color GnChatQuickContentColor(int theme) 
    {
        if (theme == 1)
        {
            return NewColour(112, 11, 4);
        }
        else if (theme == 2)
        {
            return NewColour(54, 52, 53);
        }
        else if (theme == 6) //FreshBlue
        {
            return NewColour(23, 104, 129);
        }
        else
        {
            return GnChatQuickTitleColor(theme);
        }
    }

    public static Color ThChatNewColor() 
    {
        return GnChatNewColor(themeBGColors);
    }

    /// <summary>
    /// Only theme 6 turns white; theme 1, for example, falls through to the quick-content value
    /// (112,11,4).
    /// </summary>
    static Color GnChatNewColor(int theme) 
    {
        if (theme == 6) //FreshBlue
        {
            return Color.white;
        }
        return GnChatQuickContentColor(theme);
    }

    #endregion

    private static float maxClr = 255f;
    /// <summary>
    /// Scales 0 to 255 channel values into Unity's 0 to 1 range, with alpha left at 1. Example:
    /// (228,156,79) gives about (0.894, 0.612, 0.310).
    /// </summary>
    public static Color NewColour(float r, float g, float b) 
    {
        return new Color(r / maxClr, g / maxClr, b / maxClr);
    }

    /// <summary>
    /// A null sprite keeps the button's current image, but the text is still recoloured. The
    /// foreach over the transform visits only direct children, so Text deeper down keeps its
    /// colour.
    /// </summary>
    public static void ApplyBtnTheme(Image btnRoot, Sprite sprite)
    {
        if (btnRoot == null) 
        {
            return;
        }

        if(sprite != null) 
        {
            btnRoot.sprite = sprite;

        }

        foreach (Transform eachChild in btnRoot.transform)
        {
            Text eachTxt = eachChild.GetComponent<Text>();
            if (eachTxt != null)
            {
                eachTxt.color = ThBtnTxtColour();
            }
        }
    }

    public static void ApplyBtnTheme(Image btnRoot)
    {
        if (btnRoot == null)
        {
            return;
        }

        // When ImageSprite yields null, the overload below keeps the old image and only applies
        // the button text colour.
        Sprite sprite = LThemeBuilder.ThImageSprite(LThemeBuilder.ThemeImgName.btn1_bg);

        LThemeBuilder.ApplyBtnTheme(btnRoot, sprite);
    }

    //Overriden when purchasing
    public static int tempBaseTheme = -1;
    /// <summary>
    /// A non-negative tempBaseTheme takes precedence over the saved theme; setting it back to -1
    /// returns to themeBGColors.
    /// </summary>
    public static int resolvedBaseTheme
    {
        get
        {
            return (tempBaseTheme >= 0) ? tempBaseTheme : themeBGColors;
        }
    }

    /// <summary>
    /// Builds a new list each call: 0 always, then 9 for Solitaire or 6 for CRIBBAGE, then 4 for
    /// the pro version. For example, a pro Solitaire build gets {0, 9, 4}.
    /// </summary>
    public static List<int> FreeBaseThemes()
    {
        List<int> ret = new List<int> { 0 };

        switch(LCardsSetup.gameTypeBundle) {
            case GameType.Solitaire: ret.Add(9);break;
            case GameType.CRIBBAGE: ret.Add(6);break;
        }

        if (LCardsSetup.isProVersion)
        {
            ret.Add(4);
        }

        return ret;
    }

    /// <summary>
    /// Used when no saved theme exists or a saved one is not owned. The defaults match the
    /// bundle-specific free themes in FreeBaseThemes.
    /// </summary>
    public static int DefaultBaseTheme()
    {
        switch (LCardsSetup.gameTypeBundle)
        {
            case GameType.Solitaire: return 9; // green new theme
            case GameType.CRIBBAGE: return 6; // cribbage blue
            default: return 0; //legacy wood
        }
    }

    public static int tempDeckFront = -1;
    /// <summary>
    /// A non-negative tempDeckFront takes precedence over the saved front, the same rule as
    /// resolvedBaseTheme.
    /// </summary>
    public static int resolvedDeckFront
    {
        get
        {
            return (tempDeckFront >= 0) ? tempDeckFront : themeCardsFront;
        }
    }

    /// <summary>
    /// {0} normally, or {0, 9} in the pro version; a new list each call.
    /// </summary>
    public static List<int> FreeDeckFront()
    {
        List<int> ret = new List<int> { 0 };

        if (LCardsSetup.isProVersion)
        {
            ret.Add(9);
        }

        return ret;
    }
    public static int DefaultDeckFront()
    {
        return 0;
    }

    
    public static int tempDeckBack = -1;
    /// <summary>
    /// A non-negative tempDeckBack takes precedence over the saved back index.
    /// </summary>
    public static int resolvedDeckBack
    {
        get
        {
            return (tempDeckBack >= 0) ? tempDeckBack : themeCardsBack;
        }
    }

    public static List<int> FreeDeckBack()
    {
        return thsCardsBack;
    }

    /// <summary>
    /// Solitaire gets back 11 and CRIBBAGE back 10; both fall in 0 to 11, so CardsBackSprite looks
    /// for them in sheet CardBack1.
    /// </summary>
    public static int DefaultDeckBack()
    {
        switch (LCardsSetup.gameTypeBundle)
        {
            case GameType.Solitaire: return 11; //green back
            case GameType.CRIBBAGE: return 10; //blue back
            default: return 0; // old wood one
        }
    }
}
