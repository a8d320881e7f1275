/*
 * Drives the main menu screen. Awake stores the instance in curInstance and sets the upper-cased
 * title. Start records the install date, loads music, may prompt for a rating, activates Play
 * Games and skins the screen. Button handlers share one static click gate that Update opens about
 * 0.2 seconds after load; after that, each handler logs analytics, plays the click sound and opens
 * a dialog or scene. ApplyTheme paints backgrounds, icons and text colours from the theme builder,
 * and ThemeChangedBase lets other code re-run it on the live instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LandingPage : MonoBehaviour {
	/// <summary>
	/// Set in Awake and read by ThemeChangedBase. It is null until a landing page has woken.
	/// </summary>
	public static LandingPage curInstance;
  /// <summary>
  /// Static, so it keeps its value across scene loads, and the shown code only ever sets it to
  /// true. Every handler except actExit returns early while it is false.
  /// </summary>
  static bool isAcceptingClicks = false;
  /// <summary>
  /// Frame time accumulated since this instance loaded, used only to open the click gate.
  /// </summary>
  float timeSinceLoad = 0;
	#region designer fields
	public Image imageBG;
	public Button btnSinglePlayer;
	public Button btnMultiPlayer;
	public Button btnProfile;
	public Button btnFriends;
	public Button btnRemoveAds;
	public Image btnAchievement;
	public Image btnStats;
	public Image btnRules;
	public Image footerInviteFriends;
	public Image btnSettings;
	public Image btnWriteToUs;
	public Image btnRateUs;
	public Image btnExit;
	public Text gameNameText;
	/// <summary>
	/// Every element must be assigned and must have a Text as its second child, because ApplyTheme
	/// recolours that label on each entry.
	/// </summary>
	public Button[] btnsLanding = new Button[9];
	#endregion designer fields

	static string eventCategory = "Landing";
	/// <summary>
	/// Called on both pause and resume, so the last usage date is refreshed either way.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus) {
		LCStorage.UpdateLastUsageDate ();
	}

	private void OnApplicationQuit() {
		LCStorage.UpdateLastUsageDate ();
	}

	// Use this for initialization
	void Start () {
		LCStorage.InstallDate ();
		LCMusic.AutomaticLoad ();
		AlertRateUs.ShowIfQualified (this);
		LCGoglMultiplayer.curInstance.ActivatePlayGames ();
		ApplyTheme (this);
		LocoUtils.ReportAdStatus ();
	}

	//-------------------------------------
	// Init
	//-------------------------------------
	void Awake() {
		// Assigned before Start runs, so ThemeChangedBase can reach this screen as soon as it
		// exists.
		curInstance = this;
    gameNameText.text = (GamesDatabase.shortNameBuild()).ToUpper();
    LCLoginPopUp.EstablishLaunchConnection ();
	}

  // Update is called once per frame
  void Update() {
    // Time.deltaTime is added until the total passes 0.2, and the gate opens on the following
    // frame. At 60 fps that takes about 14 frames.
    if (!isAcceptingClicks) {
      if (timeSinceLoad > 0.2f)
        isAcceptingClicks = true;
      else
        timeSinceLoad += Time.deltaTime;
    }
  }

  public void actFireTester() {
    if (!isAcceptingClicks)
      return;
    SceneManager.LoadScene("BrateDorDbEg");
  }

  public void actProfile() {
    if (!isAcceptingClicks)
      return;
		LCAudioEffects.Play (LCAudioEffects.EffectID.CLIP_BUTTON_1);
    // Plays the click sound and leaves it to the login popup to decide whether to ask.
    LCLoginPopUp.AskLoginIfNeeded(this);
  }

  public void actStore() {
    if (!isAcceptingClicks)
      return;
    LCAnalytics.Event(eventCategory, "Store");
		LCAudioEffects.Play (LCAudioEffects.EffectID.CLIP_BUTTON_1);
		AlertThemeSelector.Show(this, AlertThemeSelector.ThemeEditorType.BASE_AND_COLORS);
  }

  public void actBuyPro() {
    if (!isAcceptingClicks)
      return;
    LCAudioEffects.Play(LCAudioEffects.EffectID.CLIP_BUTTON_1);
  }

  public void actFriends() {
    if (!isAcceptingClicks)
      return;
    LCAudioEffects.Play(LCAudioEffects.EffectID.CLIP_BUTTON_1);
  }

  public void actSinglePlayer() {
    if (!isAcceptingClicks)
      return;
    LCAnalytics.Event(eventCategory, "SinglePlayer");
    LCMicroAnalytics.CustomFullEvent("LandingSinglePlayer", null);
		LCAudioEffects.Play(LCAudioEffects.EffectID.CLIP_BUTTON_1);
    // The mode is set before SelectGameMain.Show, so the selection screen sees it when it opens.
    Game.gameMode = Game.GameMode.LOCAL;
		SelectGameMain.Show(this);
  }

  public void actMultiPlayer() {
    if (!isAcceptingClicks)
      return;
    LCAnalytics.Event(eventCategory, "MultiPlayer");
    LCMicroAnalytics.CustomFullEvent("LandingMultiPlayer", null);
		LCAudioEffects.Play(LCAudioEffects.EffectID.CLIP_BUTTON_1);
    // Multiplayer needs reachability. Without it, the game mode is left unchanged and a toast is
    // shown instead.
    if (CardApp.haveInternet()) {
      Game.gameMode = Game.GameMode.FirePlay;
      SelectGameMain.Show(this);
    } else {
      AlertToast.Show(this, "Please check your internet connection", this.gameObject.transform);
    }
  }

  public void actLeaderboard() {
    if (!isAcceptingClicks)
      return;
    LCAnalytics.Event(eventCategory, "Leaderboard");
    Social.ShowLeaderboardUI();
  }

  public void actAchievements() {
    if (!isAcceptingClicks)
      return;
    LCAnalytics.Event(eventCategory, "Achievements");
    Social.ShowAchievementsUI();
  }

  public void InviteFriends() {
    if (!isAcceptingClicks)
      return;
    LCAnalytics.Event(eventCategory, "Invite Friends");
    LCMicroAnalytics.LogInvite("Landing");
		LCAudioEffects.Play (LCAudioEffects.EffectID.CLIP_BUTTON_1);
    PerformShare();
  }

  /// <summary>
  /// Static, so it can be called without an instance, but it still honours the shared click gate.
  /// The shared link ends with the bundle's game part.
  /// </summary>
  public static void PerformShare() {
    if (!isAcceptingClicks)
      return;
    NativeShare share = new NativeShare();
    share.Share(
      "I am playing this awesome cards game " + GamesDatabase.longNameBuild() + ". Join my table in multiplayer game. Get the game @ ",
      "http://www.cardgames.example/" + LCardsSetup.BundleGamePart,
      "http://www.cardgames.example"
    );
  }

  public void actSettings() {
    if (!isAcceptingClicks)
      return;
    LCAnalytics.Event(eventCategory, "Settings");
		LCAudioEffects.Play (LCAudioEffects.EffectID.CLIP_BUTTON_1);
    AlertSettings.Show(this, transform);
  }

  public void actRules() {
    if (!isAcceptingClicks)
      return;
    LCAnalytics.Event(eventCategory, "Rules");
		LCAudioEffects.Play (LCAudioEffects.EffectID.CLIP_BUTTON_1);
    AlertRules.Show(this);
  }

  public void actWriteToUs() {
    if (!isAcceptingClicks)
      return;
    LCAnalytics.Event(eventCategory, "WriteToUs");

    // Writing a email is fine but we want to track it to analyse.
    LCMicroAnalytics.CustomEvent(LCMicroAnalytics.EventEnum.WriteToUs);

    string email = "support@cardgames.example";
    // Subject and body go through MyEscapeURL because a mailto query needs percent-encoding. The
    // body carries the device model, OS, app version and identifier for support.
    string subject = MyEscapeURL(GamesDatabase.shortNameBuild() + " Game Feedback / Suggestion");
    string body = MyEscapeURL("\n\n\n\n________\nApp Details\n" +
        SystemInfo.deviceModel + " " + SystemInfo.operatingSystem + " " + Application.version + " " + Application.identifier +
        "\n________\n\n");
    Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
  }

  /// <summary>
  /// Not gated, so exit works even during the first 0.2 seconds after load.
  /// </summary>
  public void actExit() {
    LCAnalytics.Event(eventCategory, "Exit");
    Application.Quit();
  }

  public void actRateUs() {
    if (!isAcceptingClicks)
      return;
    LCMicroAnalytics.CustomEvent(LCMicroAnalytics.EventEnum.RateUs);
    // Start calls ShowIfQualified without the second argument; passing true here marks the
    // button-triggered prompt.
    AlertRateUs.ShowIfQualified(this, true);
  }

  string MyEscapeURL (string url) {
    return WWW.EscapeURL(url).Replace("+","%20");
  }

  /// <summary>
  /// Reapplies the theme only if a landing page has woken, and passes sender through to the
  /// background loader.
  /// </summary>
  public static void ThemeChangedBase (MonoBehaviour sender) {
    if (curInstance != null)
      curInstance.ApplyTheme (sender);
  }

  /// <summary>
  /// Each header and footer button gets a shared background sprite on itself and its icon on child
  /// 0, so the prefab must keep that child order. On every pass, the achievement button is hidden
  /// and the exit button is forced visible. Sender is handed to LoadStreamingAssetJPG for the
  /// background image.
  /// </summary>
  void ApplyTheme (MonoBehaviour sender) {
    // BG
    LThemeBuilder.LoadStreamingAssetJPG (sender, imageBG, 
      LThemeBuilder.ThemeResourceContainer.landing_screen, LThemeBuilder.ThemeStreamingImg.landing_bg);

    // main
    LThemeBuilder.LoadSpriteInImage (btnSinglePlayer.GetComponent<Image>(),
      LThemeBuilder.ThemeImgName.btn_single_player);

    LThemeBuilder.LoadSpriteInImage (btnMultiPlayer.GetComponent<Image>(),
      LThemeBuilder.ThemeImgName.btn_multi_player);

    // top header
    LThemeBuilder.LoadSpriteInImage (btnProfile.GetComponent<Image>(),
      LThemeBuilder.ThemeImgName.landing_header_btn_bg);
    LThemeBuilder.LoadSpriteInImage (btnProfile.transform.GetChild (0).GetComponent<Image>(),
      LThemeBuilder.ThemeImgName.icon_profile);

    LThemeBuilder.LoadSpriteInImage (btnFriends.GetComponent<Image>(),
      LThemeBuilder.ThemeImgName.landing_header_btn_bg);
    LThemeBuilder.LoadSpriteInImage (btnFriends.transform.GetChild (0).GetComponent<Image>(),
      LThemeBuilder.ThemeImgName.icon_friends);

    LThemeBuilder.LoadSpriteInImage (btnRemoveAds.GetComponent<Image>(),
      LThemeBuilder.ThemeImgName.landing_header_btn_bg);
    LThemeBuilder.LoadSpriteInImage (btnRemoveAds.transform.GetChild (0).GetComponent<Image>(),
      LThemeBuilder.ThemeImgName.icon_lock);

    // Hidden each time the theme is applied, so re-theming never brings the achievement button
    // back.
    btnAchievement.gameObject.SetActive (false);

    // footer
    LThemeBuilder.LoadSpriteInImage (btnStats.GetComponent<Image>(),
      LThemeBuilder.ThemeImgName.landing_footer_btn_bg);
    LThemeBuilder.LoadSpriteInImage (btnStats.transform.GetChild (0).GetComponent<Image>(),
      LThemeBuilder.ThemeImgName.icon_stats);

    LThemeBuilder.LoadSpriteInImage (footerInviteFriends.GetComponent<Image>(),
      LThemeBuilder.ThemeImgName.landing_footer_btn_bg);
    LThemeBuilder.LoadSpriteInImage (footerInviteFriends.transform.GetChild (0).GetComponent<Image>(),
      LThemeBuilder.ThemeImgName.icon_friends);

    LThemeBuilder.LoadSpriteInImage (btnRules.GetComponent<Image>(),
      LThemeBuilder.ThemeImgName.landing_footer_btn_bg);
    LThemeBuilder.LoadSpriteInImage (btnRules.transform.GetChild (0).GetComponent<Image>(),
      LThemeBuilder.ThemeImgName.icon_help2);

    LThemeBuilder.LoadSpriteInImage (btnSettings.GetComponent<Image>(),
      LThemeBuilder.ThemeImgName.landing_footer_btn_bg);
    LThemeBuilder.LoadSpriteInImage (btnSettings.transform.GetChild (0).GetComponent<Image>(),
      LThemeBuilder.ThemeImgName.icon_setting);

    LThemeBuilder.LoadSpriteInImage (btnWriteToUs.GetComponent<Image>(),
      LThemeBuilder.ThemeImgName.landing_footer_btn_bg);
    LThemeBuilder.LoadSpriteInImage (btnWriteToUs.transform.GetChild (0).GetComponent<Image>(),
      LThemeBuilder.ThemeImgName.icon_email);

    LThemeBuilder.LoadSpriteInImage (btnRateUs.GetComponent<Image>(),
      LThemeBuilder.ThemeImgName.landing_footer_btn_bg);
    LThemeBuilder.LoadSpriteInImage (btnRateUs.transform.GetChild (0).GetComponent<Image>(),
      LThemeBuilder.ThemeImgName.icon_rate);

    LThemeBuilder.LoadSpriteInImage (btnExit.GetComponent<Image>(),
      LThemeBuilder.ThemeImgName.landing_footer_btn_bg);
    LThemeBuilder.LoadSpriteInImage (btnExit.transform.GetChild (0).GetComponent<Image>(),
      LThemeBuilder.ThemeImgName.icon_social2);
    btnExit.gameObject.SetActive (true);

    // Title
    gameNameText.color = LThemeBuilder.ThGameTitleTxtColour();
    // Button labels take the theme's landing icon colour from child 1. A missing child or a
    // missing Text on any entry throws here and stops the loop.
    foreach (Button btn in btnsLanding) {
      btn.transform.GetChild (1).GetComponent<Text>().color = LThemeBuilder.ThIconLandingTxtColour();
    }
  }
}
