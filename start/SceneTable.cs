// The start example's scene table: what the engine's scenes and prefabs would hold, which are not
// part of the project's code. Each scene lists the project's components on its objects; each
// prefab path (Resources.Load) the component it carries, with the children and project-typed fields
// its code reads. Engine objects left null are filled by the Unity stand-in's inspector wiring.
using System;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Every scene and prefab is built in code as named GameObjects carrying the project's components.
/// Register builds nothing itself; it only hands builder lambdas to StandInEngine.
/// </summary>
public static class SceneTable
{
    /// <summary>
    /// Launch loads this scene through the same constant that Register uses for the splash builder,
    /// so the two names cannot drift apart.
    /// </summary>
    public const string FirstScene = "Splash";

    /// <summary>Registers the scenes, the prefabs, the sprite sheets and the page switching.</summary>
    public static void Register()
    {
        // The splash scene is two root objects with no parent, one carrying LCSplash and one
        // LCFireService.
        StandInEngine.RegisterScene(FirstScene, () => { Obj(null, "LCSplash", typeof(LCSplash)); Obj(null, "LCFireService", typeof(LCFireService)); });
        StandInEngine.RegisterScene("LandingPage", LandingScene);
        StandInEngine.RegisterScene("BrateDorDbEg", DbEgScene);
        // Every animator trigger is routed here, and PageSwitch ignores all triggers except the
        // two page triggers on LCAppMain.
        StandInEngine.OnAnimatorTrigger = PageSwitch;

        // Prefabs loaded by path.
        Prefab<LCMusic>("LCMusic/LCGameMusic", m => m.gameObject.AddComponent<AudioSource>());
        // Each Prefab call registers under the full path and names the root after the last
        // segment, so this root is named LCAudioEffectsPrefab.
        Prefab<LCAudioEffects>("LCAudioEffects/LCAudioEffectsPrefab", a => a.gameObject.AddComponent<AudioSource>());
        Prefab<AlertRules>("LCGAlerts/AlertRulesPrefab");
        Prefab<AlertWelcome>("LCGAlerts/AlertWelcomePrefab");
        // The switches are children named like the fields they fill, so "set soundSwitch on" can
        // find them by name while the pop-up is open.
        Prefab<AlertSettings>("LCGAlerts/Settings/AlertSettingsPrefab", s => { s.soundSwitch = Add<Switch>(s, "soundSwitch"); s.vibrateSwitch = Add<Switch>(s, "vibrateSwitch"); });
        Prefab<AdminTester>("LCGAlerts/AdminTesterPrefab", a => a.autoplaySwitch = Add<Switch>(a, "autoplaySwitch"));
        Prefab<FeatureTester>("LCGAlerts/FeatureTesterPrefab");
        Prefab<LCLoginPopUp>("LCGAlerts/LCLoginPopUpPrefab");
        Prefab<AlertToast>("LCGAlerts/AlertToast/AlertToastPrefab");
        Prefab<AlertUpdate>("LCGAlerts/AlertUpdate/AlertUpdatePrefab");
        Prefab<AlertAcceptInvite>("LCGAlerts/AlertAcceptInvite/AlertAcceptInvitePrefab");
        Prefab<AlertKicked>("LCGAlerts/AlertKickedPrefab");
        Prefab<AlertSelectTrump>("LCGAlerts/AlertSelectTrump/AlertSelectTrumpPrefab");
        Prefab<TrumpBrokenToast>("LCGAlerts/TrumpBrokenToast/TrumpBrokenToast");
        Prefab<SelectGameMain>("LCGAlerts/SelectGamePrefab", m =>
        {
            m.selectGameCellProto = Add<SelectGameCell>(m, "selectGameCellProto");
            // The prototype is switched off at once. Collect skips inactive objects, so press and
            // set only ever reach the copies made from it.
            m.selectGameCellProto.gameObject.SetActive(false);
        });
        // This button has the same label as the landing page's Single Player button. When both are
        // active, press takes whichever comes first in Candidates' order.
        Prefab<AlertNewGame>("LCGAlerts/AlertNewGamePrefab", n => n.btnSinglePlayer = LabelButton(n, "btnSinglePlayer", "Single Player"));
        Prefab<AlertRateUs>("LCGAlerts/AlertRateUsPrefab", r =>
        {
            r.content2 = Add<LCAlertContent>(r, "content2");
            r.storeRateText = Add<Text>(r.content1, "storeRateText");
            // Enumerable.Range(1, 5) gives star1 to star5 under content1. content1 already exists
            // here because AlertRateUs is in WithContent, and Prefab adds content1 before calling
            // this builder.
            r.stars = Enumerable.Range(1, 5).Select(i => Add<Image>(r.content1, "star" + i)).ToArray();
        });
        Prefab<AlertThemeSelector>("LCGAlerts/AlertThemeSelector/AlertThemeSelectorPrefab", t =>
        {
            t.cellProto = Add<ThemePreviewCell>(t, "cellProto");
            t.offerPopUp = Obj(t.transform, "offerPopUp");
            // offerTxt sits under offerPopUp, so hiding the pop-up, as AlertThemeSelector.Start
            // does, also hides the text.
            t.offerTxt = Add<Text>(t.offerPopUp.transform, "offerTxt");
        });
        Prefab<AlertBid>("LCGAlerts/AlertBidPrefab", b =>
        {
            b.content2 = Add<LCAlertContent>(b, "content2");
            b.bidsContainer = Obj(b.content2.transform, "bidsContainer");
            // This makes fourteen buttons, bid0 to bid13. Their labels are empty, and Press drops
            // empty texts when it joins labels, so these buttons can only be pressed by object
            // name, such as "press bid7".
            for (int i = 0; i <= 13; i++) LabelButton(b.bidsContainer.transform, "bid" + i, "");
        });
        Prefab<AlertRoundMoves>("LCGAlerts/AlertRoundMoves/AlertRoundMovesPrefab", m =>
        {
            m.tricksContainer = Obj(m.transform, "tricksContainer");
            Obj(m.tricksContainer.transform, "trickCellSample");
            // This load sits inside the builder and does not run while the builder is registered;
            // Start/RoundTrickCell is registered further down in Register.
            m.prefabRoundTrickCell = Resources.Load<GameObject>("Start/RoundTrickCell");
            m.btnCancel = LabelButton(m, "btnCancel", "Close");
        });
        Prefab<AlertChat>("LCGAlerts/AlertChatPrefab", c =>
        {
            c.enterTxtFieldContainer = Obj(c.transform, "enterTxtFieldContainer", typeof(InputField));
            Add<Text>(c.enterTxtFieldContainer.transform, "placeholder");
            Add<Text>(c.enterTxtFieldContainer.transform, "text");
            // The InputField and its placeholder and text children share one container object, so
            // "set enterTxtFieldContainer hello" types into the field that sendMsgField holds.
            c.sendMsgField = c.enterTxtFieldContainer.GetComponent<InputField>();
            c.prefabQuickCell = Resources.Load<GameObject>("Start/QuickChatCell");
            c.prefabChatCell = Resources.Load<GameObject>("Start/ChatCell");
        });
        Prefab<AlertRoundOver>("LCGAlerts/AlertRoundOver", r =>
        {
            r.headerProto1 = Header(r, "headerProto1"); r.headerProto2 = Header(r, "headerProto2");
            r.headerProto3 = Header(r, "headerProto3"); r.headerProto4 = Header(r, "headerProto4");
            var rows = Obj(r.transform, "rows");
            var cell = r.roundSumCellProto = Add<RoundSumCell>(rows.transform, "roundSumCellProto");
            // Each sub-cell's Text fields whose names contain Data are placed two Image boxes
            // deep.
            cell.rSumSubCellProto1 = Boxes(Add<RoundSumSubCell>(cell, "rSumSubCellProto1"), 2, "Data");
            cell.rSumSubCellProto2 = Boxes(Add<RoundSumSubCell>(cell, "rSumSubCellProto2"), 2, "Data");
            cell.rSumSubCellProto3 = Boxes(Add<RoundSumSubCell>(cell, "rSumSubCellProto3"), 2, "Data");
            cell.rSumSubCellProto4 = Boxes(Add<RoundSumSubCell>(cell, "rSumSubCellProto4"), 2, "Data");
            // The label is the button's child Text. Passing true to GetComponentInChildren also
            // finds it when it is inactive.
            r.nextRoundGameText = LabelButton(r, "btnNext", "Next Round").GetComponentInChildren<Text>(true);
        });
        Prefab<AlertMultiPlayer>("LCGAlerts/AlertMultiPlayer/AlertMultiPlayerPrefab", m =>
        {
            m.primaryAuthLoginView = Add<LCLoginPopUp>(m.content1, "primaryAuthLoginView");
            m.secondaryAuthLoginView = Obj(m.content1.transform, "secondaryAuthLoginView").transform;
            m.loggedInView = Obj(m.content1.transform, "loggedInView").transform;
            m.shortWaitScreen = Obj(m.loggedInView, "shortWaitScreen");
            m.shortWaitText = Add<Text>(m.shortWaitScreen.transform, "shortWaitText");
            m.finalTablesScreen = Obj(m.loggedInView, "finalTablesScreen");
            m.fireTableObj = Obj(m.finalTablesScreen.transform, "fireTableObj");
            m.fireFetchingText = Add<Text>(m.loggedInView, "fireFetchingText");
            m.fireLoaderView = Obj(m.transform, "fireLoaderView");
            m.fireLoaderText = Add<Text>(m.fireLoaderView.transform, "fireLoaderText");
            // The loaded prefab is a GameObject, so the MlpTableCell component is taken from it.
            m.fireTableCellPrefab = Resources.Load<GameObject>("Start/MlpTableCell").GetComponent<MlpTableCell>();
            // The real-time seat picker is its own child named content2, and it is also stored as
            // the pop-up's content2.
            var sel = Add<AlertMLPRealTimeSel>(m, "content2");
            m.content2 = sel;
            sel.btnChat = IconButton(sel, "btnChat", null);
            sel.txtPosition1 = Seat(sel, "txtPosition1"); sel.txtPosition2 = Seat(sel, "txtPosition2");
            sel.txtPosition3 = Seat(sel, "txtPosition3"); sel.txtPosition4 = Seat(sel, "txtPosition4");
        });

        // Prefabs held by fields of scene objects and pop-ups (asset references, not paths the code loads).
        Prefab<Card>("Start/Card", c => { c.gameObject.AddComponent<Image>(); c.gameObject.AddComponent<EventTrigger>(); });
        Prefab<RoundTrickCell>("Start/RoundTrickCell");
        Prefab<MlpTableCell>("Start/MlpTableCell", c => Boxes(c, 1, "textPlr"));
        Prefab<QuickChatCell>("Start/QuickChatCell");
        Prefab<ChatCell>("Start/ChatCell");
        Prefab<BrateDorDbEgRoomCell>("Start/BrateDorDbEgRoomCell");

        // Sprite sheets the code searches by sprite name (Resources.LoadAll).
        foreach (int t in LThemeBuilder.thsBGColors)
        {
            // For a theme numbered 2, each ThemeImgName value gets a sprite "2-" plus the value's
            // name in sheet Theme2, plus 2_game_bg in 2_game_screen and 2_landing_bg in
            // 2_landing_screen.
            foreach (LThemeBuilder.ThemeImgName n in Enum.GetValues(typeof(LThemeBuilder.ThemeImgName))) Sprite("Theme" + t, t + "-" + n);
            Sprite(t + "_game_screen", t + "_game_bg");
            Sprite(t + "_landing_screen", t + "_landing_bg");
            Sprite("ThemePreviews", "ThemePreview" + t);
        }
        // Back 11 goes to sheet CardsBack/CardBack1 and back 12 to CardsBack/CardBack2. The cut is
        // at 11.
        foreach (int b in LThemeBuilder.thsCardsBack) Sprite("CardsBack/CardBack" + (b <= 11 ? 1 : 2), "CardBack" + b);
        foreach (int f in LThemeBuilder.thsCardsFront)
        {
            Sprite("CardsSet/CardSetPreviews", "cardset" + f);
            // Each front gets 4 suits times 13 values, so 52 sprites. For front 1, value 12 of a
            // suit is named "1_" plus Suit.StringValue of the suit plus "_12", in sheet
            // CardsSet/CardsSet1.
            foreach (Suit.Color s in new[] { Suit.Color.Clubs, Suit.Color.Diamonds, Suit.Color.Hearts, Suit.Color.Spades })
                for (int v = 1; v <= 13; v++) Sprite("CardsSet/CardsSet" + f, f + "_" + Suit.StringValue(s) + "_" + v);
        }
    }

    /// <summary>Registers the table, loads the first scene and runs frames until the landing page
    /// is up and takes clicks.</summary>
    public static void Launch()
    {
        // Register runs first so that LoadScene finds the splash builder. The quit flag is cleared
        // so that an earlier quit command does not stop the new run.
        Register();
        Commands.QuitRequested = false;
        SceneManager.LoadScene(FirstScene);
        // The loop runs at most 600 frames and stops early on an engine quit or once the landing
        // page is active. A null or destroyed curInstance tests false under Unity's object truth
        // rules. The half second that follows runs whether or not the page came up.
        for (int i = 0; i < 600 && !StandInEngine.QuitRequested && !(LandingPage.curInstance && LandingPage.curInstance.isActiveAndEnabled); i++)
            StandInEngine.RunFrame();
        StandInEngine.RunSeconds(0.5f);
    }

    /// <summary>Objects whose component starts a page or a pop-up in the screen print.</summary>
    public static bool IsPage(Component c)
    {
        // Any LCAlertBase subclass counts as a page, including AlertThemeSelector. Collect starts
        // a new section at each object carrying one of these components.
        return c is LCAlertBase || c is LandingPage || c is GamePage || c is BrateDorDbEg || c is BrateDorDbEgRoot || c is BrateDorDbEgRooms || c is BrateDorDbEgTable;
    }

    // ---- scenes ----
    static void LandingScene()
    {
        // The root carries the Animator, so page triggers on it reach PageSwitch, and both pages
        // are its children for GetComponentInChildren.
        var app = Obj(null, "LCAppMain", typeof(LCAppMain), typeof(Animator));
        var lp = Add<LandingPage>(app.transform, "LandingPage");
        lp.btnSinglePlayer = LabelButton(lp, "btnSinglePlayer", "Single Player");
        lp.btnMultiPlayer = LabelButton(lp, "btnMultiPlayer", "Multi Player");
        lp.btnProfile = IconButton(lp, "btnProfile", "Profile");
        lp.btnFriends = IconButton(lp, "btnFriends", "Friends");
        lp.btnRemoveAds = IconButton(lp, "btnRemoveAds", "Remove Ads");
        lp.btnAchievement = Img(IconButton(lp, "btnAchievement", "Achievements"));
        lp.btnStats = Img(IconButton(lp, "btnStats", "Stats"));
        lp.btnRules = Img(IconButton(lp, "btnRules", "Rules"));
        lp.footerInviteFriends = Img(IconButton(lp, "footerInviteFriends", "Invite"));
        lp.btnSettings = Img(IconButton(lp, "btnSettings", "Settings"));
        lp.btnWriteToUs = Img(IconButton(lp, "btnWriteToUs", "Write to us"));
        lp.btnRateUs = Img(IconButton(lp, "btnRateUs", "Rate us"));
        lp.btnExit = Img(IconButton(lp, "btnExit", "Exit"));
        // This array holds nine buttons: three kept as Buttons and six read back from their
        // Images. btnAchievement and btnExit are not included.
        lp.btnsLanding = new[] { lp.btnProfile, lp.btnFriends, lp.btnRemoveAds }
            .Concat(new[] { lp.btnStats, lp.footerInviteFriends, lp.btnRules, lp.btnSettings, lp.btnWriteToUs, lp.btnRateUs }.Select(i => i.GetComponent<Button>())).ToArray();

        var gp = Add<GamePage>(app.transform, "GamePage");
        // The game page starts hidden; the LaunchGamePage trigger shows it.
        gp.gameObject.SetActive(false);
        gp.plr1 = Plr(gp, "plr1", 1); gp.plr2 = Plr(gp, "plr2", 2); gp.plr3 = Plr(gp, "plr3", 3); gp.plr4 = Plr(gp, "plr4", 4);
        // The four seats get positions 1 to 4, and the system, connecting and trick-point displays
        // all get 0.
        gp.plrSystem = Plr(gp, "plrSystem", 0); gp.mlpConnecting = Plr(gp, "mlpConnecting", 0); gp.trickPointScore = Plr(gp, "trickPointScore", 0);
        gp.scoreDisplay = Add<Image>(gp, "scoreDisplay", typeof(Animator));
        gp.animatorTrumpIcon = Add<Animator>(gp, "animatorTrumpIcon", typeof(Image));
        gp.cardPrefab = Resources.Load<GameObject>("Start/Card");
        // Seven header buttons are made. btnTrump and btnShare exist only in this array and have
        // no field of their own.
        gp.headerBtns = new[] { gp.btnHome = IconButton(gp, "btnHome", null), gp.btnCards = IconButton(gp, "btnCards", null),
            gp.btnChat = IconButton(gp, "btnChat", null), gp.btnSetting = IconButton(gp, "btnSetting", null),
            gp.btnHelp = IconButton(gp, "btnHelp", null), IconButton(gp, "btnTrump", null), IconButton(gp, "btnShare", null) };

        var ads = Add<AdsPage>(app.transform, "AdsPage");
        // Chartboost is a child of AdsPage and is held in cbSDK.
        ads.cbSDK = Add<Chartboost>(ads, "Chartboost");
    }

    static void DbEgScene()
    {
        // The database example scene is one root carrying BrateDorDbEg, with three children for
        // its root, rooms and table views.
        var eg = Obj(null, "BrateDorDbEg", typeof(BrateDorDbEg)).GetComponent<BrateDorDbEg>();
        eg.insRoot = Add<BrateDorDbEgRoot>(eg, "insRoot");
        eg.insRooms = Add<BrateDorDbEgRooms>(eg, "insRooms");
        eg.insRooms.cellPrefab = Resources.Load<GameObject>("Start/BrateDorDbEgRoomCell");
        eg.insTable = Add<BrateDorDbEgTable>(eg, "insTable");
    }

    /// <summary>The LandingPage scene's animation: its two triggers show one page and hide the other.</summary>
    static void PageSwitch(Animator a, string trigger)
    {
        // The method returns early unless the animator sits on LCAppMain and the trigger is
        // LaunchGamePage or LaunchLandingPage.
        if (a.GetComponent<LCAppMain>() == null || (trigger != "LaunchGamePage" && trigger != "LaunchLandingPage")) return;
        bool game = trigger == "LaunchGamePage";
        // Passing true finds the page even while it is hidden; one of the two pages is always
        // inactive here.
        a.GetComponentInChildren<LandingPage>(true).gameObject.SetActive(!game);
        a.GetComponentInChildren<GamePage>(true).gameObject.SetActive(game);
    }

    // ---- parts ----
    static PlrInfoDisplay Plr(Component parent, string name, int position)
    {
        var p = Add<PlrInfoDisplay>(parent, name);
        p.position = position;
        p.msgBox = Add<PlrMsging>(p, "msgBox");
        p.msgBox.txtMsgSizing = Add<Text>(p.msgBox, "txtMsgSizing");
        // The alpha is 0, so the text sizes the bubble without being seen.
        p.msgBox.txtMsgSizing.color = new Color(0, 0, 0, 0); // sizes the bubble, unseen
        p.progressBar = Add<LCPlayerProgress>(p, "progressBar");
        return p;
    }

    static RoundsSumHeader Header(Component parent, string name)
    {
        var h = Add<RoundsSumHeader>(parent, name);
        h.pl1Clm1 = Boxes(Add<RndSumHdrPlr>(h, "pl1Clm1"), 1, "Txt"); h.pl2Clm1 = Boxes(Add<RndSumHdrPlr>(h, "pl2Clm1"), 1, "Txt");
        h.pl3Clm1 = Boxes(Add<RndSumHdrPlr>(h, "pl3Clm1"), 1, "Txt"); h.pl4Clm1 = Boxes(Add<RndSumHdrPlr>(h, "pl4Clm1"), 1, "Txt");
        h.tm1Clm1 = Boxes(Add<RndSumHdrTeam>(h, "tm1Clm1"), 1, "Txt"); h.tm1Clm2 = Boxes(Add<RndSumHdrTeam>(h, "tm1Clm2"), 1, "Txt");
        h.tm2Clm1 = Boxes(Add<RndSumHdrTeam>(h, "tm2Clm1"), 1, "Txt"); h.tm2Clm2 = Boxes(Add<RndSumHdrTeam>(h, "tm2Clm2"), 1, "Txt");
        return h;
    }

    /// <summary>A seat of the seat picker: a box (Image) holding the name, then the joined and left effects.</summary>
    static Text Seat(Component parent, string name)
    {
        // For "txtPosition1" this makes an Image box "txtPosition1Box" holding the Text
        // txtPosition1 and two inactive effect objects.
        var box = Obj(parent.transform, name + "Box", typeof(Image));
        var txt = Add<Text>(box.transform, name);
        Obj(box.transform, "joinedEffect").SetActive(false);
        Obj(box.transform, "leftEffect").SetActive(false);
        return txt;
    }

    /// <summary>Sets each Text field whose name contains <paramref name="part"/> to a Text nested
    /// <paramref name="depth"/> boxes deep, for code that hides a cell through the Text's parents.</summary>
    static T Boxes<T>(T c, int depth, string part) where T : Component
    {
        // Only public instance fields of type Text whose names contain part are set. With depth 2,
        // a field F gets box FBox2, then FBox1 inside it, then Text F inside that.
        foreach (var f in typeof(T).GetFields().Where(f => f.FieldType == typeof(Text) && f.Name.Contains(part)))
        {
            Transform box = c.transform;
            for (int i = depth; i > 0; i--) box = Obj(box, f.Name + "Box" + i, typeof(Image)).transform;
            f.SetValue(c, Add<Text>(box, f.Name));
        }
        return c;
    }

    /// <summary>A button with its label as child 0.</summary>
    static Button LabelButton(Component parent, string name, string label)
    {
        // The Image is added with the Button, and the label Text becomes child 0.
        var b = Add<Button>(parent, name, typeof(Image));
        Add<Text>(b, "label").text = label;
        return b;
    }

    /// <summary>A button with an icon Image as child 0 and (with a label) a Text as child 1; without
    /// a label, a background Image as child 0 and the icon as child 1.</summary>
    static Button IconButton(Component parent, string name, string label)
    {
        var b = Add<Button>(parent, name, typeof(Image));
        // A labelled button gets icon as child 0 and its Text as child 1. An unlabelled one gets
        // bg as child 0 and icon as child 1.
        Add<Image>(b, label == null ? "bg" : "icon");
        if (label == null) Add<Image>(b, "icon"); else Add<Text>(b, "label").text = label;
        return b;
    }

    // ---- helpers ----
    /// <summary>Pop-ups whose code reads their content panel (content1).</summary>
    static readonly Type[] WithContent = { typeof(AlertBid), typeof(AlertChat), typeof(AlertMultiPlayer), typeof(AlertNewGame),
        typeof(AlertRateUs), typeof(AlertRoundOver), typeof(TrumpBrokenToast) };

    /// <summary>
    /// The LandingPage fields filled through Img hold each button's Image, not the Button.
    /// </summary>
    static Image Img(Button b) { return b.GetComponent<Image>(); }

    static void Prefab<T>(string path, Action<T> build = null) where T : Component
    {
        StandInEngine.RegisterResource(path, () =>
        {
            // The root has no parent and takes the path's last segment as its name, so
            // "LCGAlerts/AlertRulesPrefab" becomes AlertRulesPrefab.
            var c = Obj(null, path.Substring(path.LastIndexOf('/') + 1), typeof(T)).GetComponent<T>();
            // content1 is added before the builder runs, so builders can parent objects under it.
            if (WithContent.Contains(typeof(T))) ((LCAlertBase)(Component)c).content1 = Add<LCAlertContent>(c, "content1");
            build?.Invoke(c);
            return c.gameObject;
        });
    }

    static void Sprite(string sheet, string name)
    {
        // Each sprite is registered under "sheet/name" and carries that name.
        StandInEngine.RegisterResource(sheet + "/" + name, () => new Sprite { name = name });
    }

    static GameObject Obj(Transform parent, string name, params Type[] components)
    {
        var g = new GameObject(name, components);
        // Passing false keeps the new object's local transform values, without adjusting them to
        // keep its old world position.
        if (parent != null) g.transform.SetParent(parent, false);
        return g;
    }

    static T Add<T>(Component parent, string name, params Type[] more) where T : Component
    {
        // T comes first in the component list, so GetComponent(typeof(T)) returns it. The extra
        // types in more are added to the same object after T.
        return (T)Obj(parent.transform, name, new[] { typeof(T) }.Concat(more).ToArray()).GetComponent(typeof(T));
    }
}
