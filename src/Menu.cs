/*
 * Drives the game's front-end menus from one Unity component: every button press arrives as a
 * string in RunFunction, whose switch shows and hides numbered entries of Screens, spends or
 * grants the coin balance saved under "Coins", and starts ad, purchase, restore and daily-reward
 * flows through MassPack and MassPackCorridor. Screen changes happen in two steps: CloseMenu or
 * ClosePopup stores the target ids, sets Animating and tells the closing screen's AnimateMenu to
 * disable, then EndCloseMenu or EndClosePopup acts on those stored ids. Popups 14, 15, 16 and 22
 * carry one-shot callbacks held in private events, which lets asynchronous results chain one popup
 * after another. The Animating and Ads flags gate input, and the background fade, tint blend and
 * second-chance countdown all run on InvokeRepeating timers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every inspector array is indexed directly with no bounds check, so each must cover the highest
/// index used here: Screens needs at least 24 entries (up to 23), SpecialButtons 8, SpecialText 7,
/// SpecialTextLines 3, ScrollMenus 7, SpecialSprites 2 and MoreRationsButts 4. Paginations needs
/// entry 0, which tracks the selected hero page. An undersized array throws only when the path that
/// reads the missing index runs, so the failure can appear far from the setup mistake.
/// </summary>
public class Menu : MonoBehaviour
{
    /// <summary>
    /// Popup kinds. They are used both as switch labels and as direct indices into Screens, so each
    /// value must be the slot of a popup object that has an AnimateMenu component, because
    /// ClosePopup calls it. OpenPopup fills the title, description and button labels only for 14,
    /// 15 and 16. Popup 22 gets its content from WatchRewardsPopup.GenerateRewards in
    /// CheckCompanionAppBonus instead.
    /// </summary>
    public const int POPUP_WINDOW_NO_BUTTONS = 14;
    public const int POPUP_WINDOW_ONE_BUTTON = 15;
    public const int POPUP_WINDOW_TWO_BUTTONS = 16;
    public const int POPUP_WINDOW_ONE_BUTTON_APPLE_WATCH_REWARDS = 22;

    /// <summary>
    /// Text ids for the shared button labels. Several popup-specific constants below are defined as
    /// equal to these, so editing the text at one of these indices changes the label in every popup
    /// that aliases it.
    /// </summary>
    public const int POPUP_WINDOW_ONE_BUTTON_STANDARD_BUTTON_ID = 72;
    public const int POPUP_WINDOW_TWO_BUTTONS_STANDARD_BUTTON_LEFT_ID = 73;
    public const int POPUP_WINDOW_TWO_BUTTONS_STANDARD_BUTTON_RIGHT_ID = 74;

    /// <summary>
    /// Each text id indexes LocText.Menu[LocText.LangId].Texts in OpenPopup, so every language's
    /// array must reach the largest id in use, or opening that popup throws. Ids are not unique
    /// across constants: the skins and daily-reward loading descriptions reuse 76, and the
    /// daily-reward no-internet description reuses 95.
    /// </summary>
    public const int POPUP_WINDOW_TEXT_ID_FREE_COINS_LOADING_TITLE = 75;
    public const int POPUP_WINDOW_TEXT_ID_FREE_COINS_LOADING_DESCRIPTION = 76;

    public const int POPUP_WINDOW_TEXT_ID_FREE_COINS_NO_ADS_TITLE = 77;

    public const int POPUP_WINDOW_TEXT_ID_FREE_COINS_NO_ADS_DESCRIPTION = 78;

    /// <summary>
    /// Chosen instead of the no-ads description when MassPack.IsInternetConnection reports no
    /// connection. This happens in both ad error paths, ShowFreeCoinsMovieErrorShowPopup and
    /// ShowFreeCoinsMovieSummaryErrorShowPopup.
    /// </summary>
    public const int POPUP_WINDOW_TEXT_ID_FREE_COINS_NO_INTERNET_DESCRIPTION = 95;

    public const int POPUP_WINDOW_TEXT_ID_FREE_COINS_NO_ADS_BUTTON = POPUP_WINDOW_ONE_BUTTON_STANDARD_BUTTON_ID;

    /// <summary>
    /// At 135 this is the highest text id among these constants, so the text array must reach it
    /// before ShowSkinRentMovie can open its loading popup.
    /// </summary>
    public const int POPUP_WINDOW_TEXT_ID_SKINS_LOADING_TITLE = 135;
    public const int POPUP_WINDOW_TEXT_ID_SKINS_LOADING_DESCRIPTION = POPUP_WINDOW_TEXT_ID_FREE_COINS_LOADING_DESCRIPTION;

    public const int POPUP_WINDOW_TEXT_ID_BUY_IAP_LOADING_TITLE = 79;
    public const int POPUP_WINDOW_TEXT_ID_BUY_IAP_LOADING_DESCRIPTION = 80;

    public const int POPUP_WINDOW_TEXT_ID_VERIFY_IAP_LOADING_TITLE = 81;
    public const int POPUP_WINDOW_TEXT_ID_VERIFY_IAP_LOADING_DESCRIPTION = 82;

    /// <summary>
    /// Shown by VerivyIapErrorShowPopup after server verification of a purchase fails. Its two
    /// labels alias the standard two-button labels 73 and 74. The left button retries verification
    /// and the right one just closes the popup.
    /// </summary>
    public const int POPUP_WINDOW_TEXT_ID_VERIFY_IAP_TITLE = 83;
    public const int POPUP_WINDOW_TEXT_ID_VERIFY_IAP_DESCRIPTION = 84;
    public const int POPUP_WINDOW_TEXT_ID_VERIFY_IAP_BUTTON_LEFT = POPUP_WINDOW_TWO_BUTTONS_STANDARD_BUTTON_LEFT_ID;
    public const int POPUP_WINDOW_TEXT_ID_VERIFY_IAP_BUTTON_RIGHT = POPUP_WINDOW_TWO_BUTTONS_STANDARD_BUTTON_RIGHT_ID;

    public const int POPUP_WINDOW_TEXT_ID_RESTORE_IAP_LOADING_TITLE = 87;
    public const int POPUP_WINDOW_TEXT_ID_RESTORE_IAP_LOADING_DESCRIPTION = 88;

    public const int POPUP_WINDOW_TEXT_ID_RESTORE_VERIFY_IAP_LOADING_TITLE = 89;
    public const int POPUP_WINDOW_TEXT_ID_RESTORE_VERIFY_IAP_LOADING_DESCRIPTION = 90;

    public const int POPUP_WINDOW_TEXT_ID_RESTORE_VERIFY_IAP_TITLE = 91;
    public const int POPUP_WINDOW_TEXT_ID_RESTORE_VERIFY_IAP_DESCRIPTION = 92;
    /// <summary>
    /// The restore verification popup has its own label ids, unlike the purchase one. Its left
    /// button retries the same restored product and its right button moves on to the next one
    /// (RestoreVerivyIapErrorPressRepeat and RestoreVerivyIapErrorPressNext).
    /// </summary>
    public const int POPUP_WINDOW_TEXT_ID_RESTORE_VERIFY_IAP_BUTTON_LEFT = 93;
    public const int POPUP_WINDOW_TEXT_ID_RESTORE_VERIFY_IAP_BUTTON_RIGHT = 94;

    /// <summary>
    /// Used by EventMassPackGameCenterShowAchievementsError for both the achievements and the
    /// leaderboards calls. The description text is expected to contain the "$score_platform$"
    /// placeholder, which that method replaces after opening the popup.
    /// </summary>
    public const int POPUP_WINDOW_TEXT_ID_GAME_CENTER_ERROR_TITLE = 85;
    public const int POPUP_WINDOW_TEXT_ID_GAME_CENTER_ERROR_DESCRIPTION = 86;
    public const int POPUP_WINDOW_TEXT_ID_GAME_CENTER_ERROR_BUTTON = POPUP_WINDOW_ONE_BUTTON_STANDARD_BUTTON_ID;

    public const int POPUP_WINDOW_TEXT_ID_COLLECT_DAILY_REWARD_LOADING_TITLE = 102;
    public const int POPUP_WINDOW_TEXT_ID_COLLECT_DAILY_REWARD_LOADING_DESCRIPTION = POPUP_WINDOW_TEXT_ID_FREE_COINS_LOADING_DESCRIPTION;

    /// <summary>
    /// The loading title and the no-internet title for the daily reward both resolve to 102, so the
    /// two popups show the same title text.
    /// </summary>
    public const int POPUP_WINDOW_TEXT_ID_COLLECT_DAILY_REWARD_NO_INTERNET_TITLE = 102;
    public const int POPUP_WINDOW_TEXT_ID_COLLECT_DAILY_REWARD_NO_INTERNET_DESCRIPTION = POPUP_WINDOW_TEXT_ID_FREE_COINS_NO_INTERNET_DESCRIPTION;
    public const int POPUP_WINDOW_TEXT_ID_COLLECT_DAILY_REWARD_NO_INTERNET_BUTTON = POPUP_WINDOW_ONE_BUTTON_STANDARD_BUTTON_ID;

    public const int POPUP_WINDOW_TEXT_ID_COMPANION_APP_BONUS_TITLE = 110;
    public const int POPUP_WINDOW_TEXT_ID_COMPANION_APP_BONUS__DESCRIPTION = 111;
    public const int POPUP_WINDOW_TEXT_ID_COMPANION_APP_BONUS_BUTTON = POPUP_WINDOW_ONE_BUTTON_STANDARD_BUTTON_ID;

    /// <summary>
    /// These repeat 110 and 111 from the companion bonus constants above, so both sets point at the
    /// same texts.
    /// </summary>
    public const int POPUP_WINDOW_TEXT_ID_NOTIFICATION_BONUS_TITLE = 110;
    public const int POPUP_WINDOW_TEXT_ID_NOTIFICATION_BONUS__DESCRIPTION = 111;
    public const int POPUP_WINDOW_TEXT_ID_NOTIFICATION_BONUS_BUTTON = POPUP_WINDOW_ONE_BUTTON_STANDARD_BUTTON_ID;

    /// <summary>
    /// Routes input. MoveSwipe and FreeSwipe pick a ScrollMenus entry from it, and
    /// SwipeLeft/SwipeRight act on ScrollablePerks2, Skins and DiaryPage. OpenMenu sets it from the
    /// screen id: 3 gives ScrollablePerks1, 7 ScrollablePerks2, 6 ScrollablePerks3, 12
    /// ScrollableLocker, 13 DiaryPage, 23 Skins. Screen ids without a case there leave the previous
    /// state in place.
    /// </summary>
    public enum MenuState { Normal, ScrollablePerks1, Popup1, Popup2, Achivements, Settings, ScrollablePerks2, ScrollablePerks3, ScrollableLocker, DiaryPage, About, Skins };

    public MenuState State;
    /// <summary>
    /// Set while a close animation is pending. CloseMenu, ClosePopup and many RunFunction cases set
    /// it; EndCloseMenu, EndClosePopup and the Invoke*Play helpers clear it. While it is true,
    /// RunFunction drops presses (unless the settings intro is showing) and SwipeLeft/SwipeRight
    /// ignore input. A path that sets it without a matching clear therefore leaves the menu
    /// unresponsive.
    /// </summary>
    public bool Animating;

    public bool ReloadSkins = false;

    public Config Konfig;

    public PlayerBeh Player;
    public PlayerData Data;

    public Hud HUD;
    public LevelBeh Level;

    public SoundManager SFXManager;
    public MusicManager MusicMgr;

    /// <summary>
    /// The fill shown is 1 - SeccoundTimer / Konfig.SeccoundChanceWait, so it rises from 0 to 1 as
    /// the second-chance countdown runs out.
    /// </summary>
    public SecondChanceFillButton SecChFillButt;

    // Menu Text
    public TextConfig LocText;
    /// <summary>
    /// ShowText picks the message on screen 11 after each OpenMenu(11): 0 when equipped perks cost
    /// more than the balance, 1 for a second chance, 2 for gun upgrades and store kits, 3 for class
    /// perks, and 4 for skipping a task.
    /// </summary>
    public TextWhenObjectActive PopupNoCoinsText;

    /// <summary>
    /// Index of the hero shown on screen 1. HeroPrev/HeroNext, the HeroPage cases and the swipes
    /// keep it within 0..2. OnEnable reloads it from the "SelectedPlayer" pref each time the menu
    /// activates.
    /// </summary>
    public int PlayerId;
    /// <summary>
    /// Screen the store returns to when PerksDone runs outside the summary. Values: 0 for the
    /// second-chance screen, 1 and 10 for the hero screens, -10 when the store was opened from the
    /// summary, and -1 once InMainMenu runs. EndCloseMenu and PopupNoCoinsClose restart the
    /// second-chance countdown when it is 0.
    /// </summary>
    public int LastMenuId;

    // Gui
    public GUILayer OverLay;

    /// <summary>
    /// Kept as the inverse of HUD.HUDCamera.enabled at every place that toggles that camera, so the
    /// effect shows only while the HUD camera is off.
    /// </summary>
    public GameObject ScreenFx;

    /// <summary>
    /// Indexed by menu id. OpenMenu, CloseMenu, EndCloseMenu and the popup methods switch entries
    /// by number, and OnDisable deactivates every entry, so no slot may be left unassigned.
    /// </summary>
    public GameObject[] Screens;

    /// <summary>
    /// SeccoundTimer counts down from Konfig.SeccoundChanceWait in fixed 0.02 steps, one per
    /// CountSeccoundText call. ReadySeccoundTime marks that the countdown has been initialised.
    /// While it is false, the next tick reloads the full wait.
    /// </summary>
    public TextMesh SeccoundTimeText;

    public float SeccoundTimer;

    private bool ReadySeccoundTime;

    /// <summary>
    /// Index 2 is the hero action button that is hidden or shown per hero, 5 is the daily reward
    /// button, and 6 and 7 carry MenuButton components that are force-freed when the settings intro
    /// closes.
    /// </summary>
    public GameObject[] SpecialButtons;

    /// <summary>
    /// Sprite 0 with text "Standard" and sprite 1 with "Inversed" show the control scheme through
    /// SpecialRenderers[0] and SpecialText[0].
    /// </summary>
    public Sprite[] SpecialSprites;
    public SpriteRenderer[] SpecialRenderers;
    /// <summary>
    /// Popup text slots used by OpenPopup. Text 1 is the title of popup 14; texts 2 and 3 are the
    /// title and button of popup 15; texts 4, 5 and 6 are the title and right and left buttons of
    /// popup 16. SpecialTextLines 0, 1 and 2 hold the descriptions of popups 14, 15 and 16.
    /// </summary>
    public TextMesh[] SpecialText;
    public TextLines[] SpecialTextLines;

    /// <summary>
    /// Entry per state: 0 ScrollablePerks1, 1 Achivements, 2 ScrollablePerks3, 3 ScrollableLocker,
    /// 4 DiaryPage, 5 About, 6 Settings. MoveSwipe and FreeSwipe must use the same mapping.
    /// </summary>
    public ScrollableMenu[] ScrollMenus;

    public SettingsBeh Settings;

    public Pagination[] Paginations;

    public GunsList GunsStore;
    public GenerateStorePage PerksStore;
    public GenerateStorePage PerksClassStore;
    public GenerateSkinsPage SkinStore;

    /// <summary>
    /// Coin counters. Entry 3 shows the balance minus the price of all equipped perks through
    /// AnimateToDiference, while the others show the plain balance. RefreshCurrentRations and
    /// UpdateRationsButts both special-case index 3.
    /// </summary>
    public MoreRations[] MoreRationsButts;

    public MapBeh MenuMap;

    public int DiaryId;

    public GenerateLocker Locker;
    public Statistics Stats;

    public HeroHint HeroHintPopup;
    public CharacterSelect CharacterSelectMenu;

    public MenuSettingsIntro SettingsIntro;

    public AddCoinsAnim MenuAddCoinsAnim;

    /// <summary>
    /// The pending transition between CloseMenu and EndCloseMenu. NextMenuId is the screen to open
    /// afterwards, or a negative action code. NextMenuPrevId is the screen being closed, and
    /// NextOverlay is the overlay flag for the next OpenMenu. A second CloseMenu before
    /// EndCloseMenu overwrites all three.
    /// </summary>
    private int NextMenuId;
    private int NextMenuPrevId;
    private bool NextOverlay;

    private float NextMenuTimer;

    // When click any button
    public string ButStartFunc;

    /// <summary>
    /// Set by SummaryFadeOut (false) and SummaryFadeOutPlay and RewardDiaryRead, and read by
    /// SummaryNext 0.25 s later. When true, the player returns to the character room instead of the
    /// main menu.
    /// </summary>
    private bool ReturnToMenuAfterSummary;
    /// <summary>
    /// When set, EndClosePopup's default branch answers the closing of popup 11 by opening store
    /// screen 6 over the summary instead of hiding the menu.
    /// </summary>
    private bool ClickedSummaryCoins;
    /// <summary>
    /// Popups whose close animation has started. EndClosePopup handles every queued id in one pass
    /// and then replaces the list.
    /// </summary>
    private List<int> ClosePopupId = new List<int>();

    // Bg stuff
    public SpriteRenderer MenuBg;
    /// <summary>
    /// Fade progress moves by 0.04 per InvokeBg tick toward 1 (fading in) or toward 0 (fading out).
    /// MenuBgOn gives the direction. MenuBgIgnoreMap keeps SetBg's ignoreMap flag so the end of a
    /// fade-out knows whether to move the map back under the HUD camera.
    /// </summary>
    private float MenuBgLerp;
    private bool MenuBgOn;
    private bool MenuBgIgnoreMap;
    // Ads
    public bool Ads;

    /// <summary>
    /// Target colour of the next SetTint. Its alpha is ignored because InvokeTint keeps the
    /// background's current alpha. OpenMenu sets it for screens 12 and 23, and EndCloseMenu resets
    /// it to white.
    /// </summary>
    public Color MenuBgTint;

    /// <summary>
    /// The endpoints and progress of the colour blend that InvokeTint runs. SetTint sets all three
    /// at once.
    /// </summary>
    private Color MenuBgTint1;
    private Color MenuBgTint2;
    private float TintLerp;

    /// <summary>
    /// The unscaled frame time, clamped in LateUpdate. PrewRealTime is only stamped in OnEnable.
    /// </summary>
    public float RealDeltaTime;
    public float PrewRealTime;

    /// <summary>
    /// These flags are static, so they are shared by every instance and survive scene reloads
    /// within the process. Only the first OnDisable (FirstRun) and the first Start (FirstRun2) skip
    /// flushing saved prefs.
    /// </summary>
    private static bool FirstRun = true;
    private static bool FirstRun2 = true;

    public AtentionMenuLocker AtenMenuLocker;

    /// <summary>
    /// Records whether the ad shown for a second chance finished.
    /// EventMassPackFreeCoinsSummaryShowClose and CloseSummaryErrorPopup both end in
    /// CloseSummaryPopupClose, which reads it to pick success or failure.
    /// </summary>
    private bool SummaryMovieSuccess;
    /// <summary>
    /// Index passed to MassPack.SetActiveIAPRestore during a restore. StartRestoreIap resets it to
    /// 0. It is incremented after each verified product and when the user skips a failed one.
    /// </summary>
    private int restoreProductId_;
    /// <summary>
    /// The coin amount of the bonus found by CheckCompanionAppBonus. It is read when the popup's
    /// button is pressed to start the coin animation.
    /// </summary>
    private int companionAppBonusRations_;

    /// <summary>
    /// One-shot callbacks. Each Open*WithDelegates method stores its button callbacks and clears
    /// the closed callback. Each press or close handler invokes its callback once and then sets it
    /// to null.
    /// </summary>
    private event System.Action eventsPopupWindowOneButtonPress_;
    private event System.Action eventsPopupWindowOneButtonAppleWatchRewardsPress_;
    private event System.Action eventsPopupWindowTwoButtonPressLeft_;
    private event System.Action eventsPopupWindowTwoButtonPressRight_;
    private event System.Action<int> eventsPopupWindowClosed_;

    private void Start()
    {
        // Both initialisations run first, because SetMainMenuDailyButtonVisibility at the end of
        // Start queries MassPackCorridor.
        MassPack.Initialization();
        MassPackCorridor.Initialization();

        // The background starts fully transparent so that the first SetBg fades it in from zero.
        MenuBg.color = new Color(1, 1, 1, 0);

        // A missing "InverseControls" key reads as 1, so new players get standard swipes; 0 means
        // inverted. The SettingsControlsStand and SettingsControlsInv cases write the same
        // mapping.
        if (PreviewLabs.PlayerPrefs.GetInt("InverseControls", 1) == 1)
        {
            SpecialRenderers[0].sprite = SpecialSprites[0];
            SpecialText[0].text = "Standard";
            HUD.InvertSwipes = false;
        }
        else
        {
            SpecialRenderers[0].sprite = SpecialSprites[1];
            SpecialText[0].text = "Inversed";
            HUD.InvertSwipes = true;
        }

        // Called after the control sprite and text are set, so the settings screen reflects the
        // loaded scheme.
        Settings.UpdateSettings();

        State = MenuState.Normal;
        OverLay.enabled = false;
        camera.enabled = true;

        // Deactivating here runs OnDisable at once, which hides every screen and enables the HUD
        // overlay. The menu stays hidden until OpenMenu or OpenPopup activates it, and the rest of
        // Start still runs.
        gameObject.SetActive(false);

        // Only the first Start in the process skips the flush. A later Start, for example after
        // the scene reloads, flushes saved prefs.
        if (FirstRun2)
        {
            FirstRun2 = false;
        }
        else
        {
            PreviewLabs.PlayerPrefs.Flush();
        }

        SetMainMenuDailyButtonVisibility();
    }

    void LateUpdate()
    {
        // Unscaled time keeps advancing while Time.timeScale is 0, as during a second-chance ad.
        // The 0.05 cap means a long frame, for example a 0.3 s hitch, counts as only 0.05 s.
        RealDeltaTime = Time.unscaledDeltaTime;
        if (RealDeltaTime > 0.05f)
        {
            RealDeltaTime = 0.05f;
        }
    }
    public void RunFunction(string func)
    {
        // While the intro video screen is open, any call closes it whatever func names, and the
        // requested function does not run. This also undoes the intro's muted music, restores time
        // scale 1 and force-frees SpecialButtons 6 and 7.
        if (SettingsIntro.gameObject.activeSelf)
        {
            PlayMovieCorridor.StopMovie();
            SettingsIntro.gameObject.SetActive(false);
            SpecialButtons[6].GetComponent<MenuButton>().ForceFree();
            SpecialButtons[7].GetComponent<MenuButton>().ForceFree();
            Time.timeScale = 1;
            MusicMgr.UpdateVolume(1);
        }
        else
        {
            // Every other case is dropped while a close animation or an ad flow is in progress.
            // Callbacks that re-enter here therefore clear Ads or Animating first, as
            // CloseSummaryPopupClose and the Invoke*Play helpers do.
            if (Animating || Ads)
            {
                return;
            }
            switch (func)
            {
                case "SettingsIntro":
                    // The intro plays with music volume 0. Closing it, here or through the branch
                    // above, restores volume 1.
                    MusicMgr.UpdateVolume(0);
                    SettingsIntro.gameObject.SetActive(true);
                    PlayMovieCorridor.PlayIntroMovie();
                    break;

                case "SettingsIntroClose":
                    PlayMovieCorridor.StopMovie();
                    SettingsIntro.gameObject.SetActive(false);
                    MusicMgr.UpdateVolume(1);
                    break;

                case "SecoundChanceAnimMovie":
                    // Pauses the game at time scale 0 while the rewarded ad plays. The flow ends
                    // in CloseSummaryPopupClose, which clears Ads and re-enters with
                    // SecondChanceMovieSuccess or SecondChanceMovieFail.
                    LastMenuId = 0;
                    StopSecoundChanceCounter();
                    Time.timeScale = 0;
                    Debug.Log("Watch Movie");
                    Ads = true;
                    ShowFreeCoinsMovieSummary();
                    break;

                case "SecondChanceMovieSuccess":
                    Debug.Log("success!!!");
                    // Restores time scale and then grants the second chance through the same path
                    // a paid one takes, with no coin charge.
                    Ads = false;
                    UnityEngine.Time.timeScale = 1;
                    RunFunction("SecoundChanceSuccess");
                    break;

                case "SecondChanceMovieFail":
                    Debug.Log("fail!!!");
                    // Restarts the countdown rather than resuming it. SecoundChanceAnimMovie
                    // stopped it, leaving ReadySeccoundTime false, so the first CountSeccoundText
                    // tick reloads the full wait.
                    Ads = false;
                    UnityEngine.Time.timeScale = 1;
                    InvokeRepeating("CountSeccoundText", 0.02f, 0.02f);
                    break;

                case "SecoundChanceAnim":
                    // The price tier comes from "SecondChanceCount": count 0 uses
                    // SecondChancePrices.x, 1 uses y and 2 uses z. Any owned second chance skips
                    // the price check. For example, with count 1, 15 coins, y = 20 and none owned,
                    // popup 11 opens with message 1; with one owned, that one is consumed instead.
                    // A count outside 0..2 matches no price check and no charge.
                    Time.timeScale = 1;
                    if (PreviewLabs.PlayerPrefs.GetInt("Coins", 0) < Konfig.SecondChancePrices.x && PreviewLabs.PlayerPrefs.GetInt("SecondChanceCount", 0) == 0 && PreviewLabs.PlayerPrefs.GetInt("SecondChanceOwned", 0) <= 0)
                    {
                        Debug.Log("no coins");
                        OpenMenu(11, false);
                        PopupNoCoinsText.ShowText(1);
                        StopSecoundChanceCounter();
                    }
                    else if (PreviewLabs.PlayerPrefs.GetInt("Coins", 0) < Konfig.SecondChancePrices.y && PreviewLabs.PlayerPrefs.GetInt("SecondChanceCount", 0) == 1 && PreviewLabs.PlayerPrefs.GetInt("SecondChanceOwned", 0) <= 0)
                    {
                        Debug.Log("no coins");
                        OpenMenu(11, false);
                        PopupNoCoinsText.ShowText(1);
                        StopSecoundChanceCounter();

                    }
                    else if (PreviewLabs.PlayerPrefs.GetInt("Coins", 0) < Konfig.SecondChancePrices.z && PreviewLabs.PlayerPrefs.GetInt("SecondChanceCount", 0) == 2 && PreviewLabs.PlayerPrefs.GetInt("SecondChanceOwned", 0) <= 0)
                    {
                        Debug.Log("no coins");
                        OpenMenu(11, false);
                        PopupNoCoinsText.ShowText(1);
                        StopSecoundChanceCounter();
                    }
                    else
                    {
                        // Owned second chances, bought through store kits, are always used before
                        // coins.
                        if (PreviewLabs.PlayerPrefs.GetInt("SecondChanceOwned", 0) > 0)
                        {
                            PreviewLabs.PlayerPrefs.SetInt("SecondChanceOwned", PreviewLabs.PlayerPrefs.GetInt("SecondChanceOwned", 0) - 1);
                        }
                        else if (PreviewLabs.PlayerPrefs.GetInt("SecondChanceCount", 0) == 0)
                        {
                            Player.Data.AddCoins(-(int)Konfig.SecondChancePrices.x);
                        }
                        else if (PreviewLabs.PlayerPrefs.GetInt("SecondChanceCount", 0) == 1)
                        {
                            Player.Data.AddCoins(-(int)Konfig.SecondChancePrices.y);
                        }
                        else if (PreviewLabs.PlayerPrefs.GetInt("SecondChanceCount", 0) == 2)
                        {
                            Player.Data.AddCoins(-(int)Konfig.SecondChancePrices.z);
                        }

                        RunFunction("SecoundChanceSuccess");
                    }
                    // Persists the count and the balance whichever branch ran, including the
                    // no-coins branch, which changes nothing.
                    PreviewLabs.PlayerPrefs.Flush();
                    break;

                case "SecoundChanceSuccess":
                    // The global "SecondChanceCount" caps the feature. OpenMenu(0) refuses the
                    // screen once it reaches 3, and CountSeccoundText cancels its repeat at 3.
                    Player.SeccoundChanceBlockGame = true;
                    HUD.Stats.Secound();
                    Screens[0].GetComponent<SecoundChanceMenu>().Rations.AnimateToCurrent();
                    PreviewLabs.PlayerPrefs.SetInt("SecondChanceCount", PreviewLabs.PlayerPrefs.GetInt("SecondChanceCount", 0) + 1);
                    // Also counts uses per hero under a key built from StoryConfig.GameSave, the
                    // selected hero's name and "_SecondChanceUsed".
                    PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[Player.SelPlayer] + "_SecondChanceUsed", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[Player.SelPlayer] + "_SecondChanceUsed", 0) + 1);
                    CancelInvoke("CountSeccoundText");
                    Screens[0].GetComponent<SecoundChanceMenu>().SelectBat();
                    SetBg(false, true);
                    MenuMap.ChangeMapPos(2, true, true);
                    // The array has three slots, so Player.Persuits may have at most three
                    // entries. A slot is true when that enemy exists and still has HP; PlayBatHit
                    // receives the array.
                    bool[] armedEnemies = new bool[3];
                    for (int i = 0; i < Player.Persuits.Length; ++i)
                    {
                        if (Player.enemies[i] && Player.Persuits[i].PersuitBeh.EnemyHP > 0)
                            armedEnemies[i] = true;
                        else
                            armedEnemies[i] = false;
                    }
                    SFXManager.PlayBatHit(armedEnemies);
                    break;

                case "SecoundChance":
                    // Cancels the countdown and clears ReadySeccoundTime so a later second chance
                    // starts with a full wait. It also lifts the black overlay and turns the HUD
                    // camera back on before the player is revived.
                    CancelInvoke("CountSeccoundText");
                    ReadySeccoundTime = false;
                    HUD.BlacknessTexture.color = new Color(0, 0, 0, 0);
                    HUD.HUDCamera.enabled = true;
                    ScreenFx.SetActive(!HUD.HUDCamera.enabled);
                    Player.ElementsToShowWhenStart[0].SetActive(true);
                    Player.GiveSecoundChance();
                    break;

                case "Skip":
                    // Each press takes one second off the countdown, which equals 50 ticks of
                    // 0.02. CountSeccoundText ends the countdown once the timer reaches 0.
                    SeccoundTimer -= 1;
                    break;
                // Change hero
                case "HeroPrev":
                    // PlayerId stays within 0..2. The camera stop is PlayerId + 1 because stop 0
                    // is where the room-exit cases send the camera.
                    if (PlayerId > 0)
                    {
                        PlayerId--;
                        Player.ChangeCharacter(PlayerId, false);
                    }
                    HUD.RomCamPosBeh.MoveTo(PlayerId + 1, 0);
                    break;
                case "HeroNext":
                    if (PlayerId < 2)
                    {
                        PlayerId++;
                        Player.ChangeCharacter(PlayerId, false);
                    }
                    HUD.RomCamPosBeh.MoveTo(PlayerId + 1, 0);
                    break;
                // SetClassPlayers receives the old id before PlayerId changes, and
                // SetClassPlayersLate receives the new one afterwards. The swipe handlers use the
                // same order.
                case "HeroPage1":
                    Player.SFXManager.PlayMenu(4, 0);
                    if (PlayerId != 0)
                    {
                        Player.SFXManager.PlayMenu(4, 0);
                        MenuMap.SetClassPlayers(PlayerId);
                        PlayerId = 0;
                        HUD.RomCamPosBeh.MoveTo(1, 0);
                        Paginations[0].ChangePage(PlayerId);
                        MenuMap.SetClassPlayersLate(PlayerId);
                        HeroHintPopup.ChangeHint(PlayerId);
                        HUD.CharactersRoomCtrl.ShowName(PlayerId);

                        // SpecialButtons[2] visibility: in event mode it is hidden only for the
                        // hero whose index equals "GameEvent1IsSick". Otherwise it is hidden when
                        // this hero has completed its story and fewer than three heroes have. For
                        // example, with this hero done and AllHeroComplited() returning 2 it is
                        // hidden; once it returns 3 it is shown again.
                        if (Data.Event1)
                        {
                            if (PreviewLabs.PlayerPrefs.GetInt("GameEvent1IsSick", 0) == 0)
                            {
                                SpecialButtons[2].SetActive(false);
                            }
                            else
                            {
                                SpecialButtons[2].SetActive(true);
                            }
                        }
                        else
                        {
                            if (MenuMap.HeroComplited(0) && MenuMap.Story.AllHeroComplited() < 3)
                            {
                                SpecialButtons[2].SetActive(false);
                            }
                            else
                            {
                                SpecialButtons[2].SetActive(true);
                            }
                        }
                    }
                    break;
                case "HeroPage2":
                    if (PlayerId != 1)
                    {
                        Player.SFXManager.PlayMenu(4, 0);
                        MenuMap.SetClassPlayers(PlayerId);
                        PlayerId = 1;
                        HUD.RomCamPosBeh.MoveTo(2, 0);
                        Paginations[0].ChangePage(PlayerId);
                        MenuMap.SetClassPlayersLate(PlayerId);
                        HeroHintPopup.ChangeHint(PlayerId);
                        HUD.CharactersRoomCtrl.ShowName(PlayerId);

                        if (Data.Event1)
                        {
                            if (PreviewLabs.PlayerPrefs.GetInt("GameEvent1IsSick", 0) == 1)
                            {
                                SpecialButtons[2].SetActive(false);
                            }
                            else
                            {
                                SpecialButtons[2].SetActive(true);
                            }
                        }
                        else
                        {
                            if (MenuMap.HeroComplited(PlayerId) && MenuMap.Story.AllHeroComplited() < 3)
                            {
                                SpecialButtons[2].SetActive(false);
                            }
                            else
                            {
                                SpecialButtons[2].SetActive(true);
                            }
                        }
                    }
                    break;
                case "HeroPage3":
                    if (PlayerId != 2)
                    {
                        Player.SFXManager.PlayMenu(4, 0);
                        MenuMap.SetClassPlayers(PlayerId);
                        PlayerId = 2;
                        HUD.RomCamPosBeh.MoveTo(3, 0);
                        Paginations[0].ChangePage(PlayerId);
                        MenuMap.SetClassPlayersLate(PlayerId);
                        HeroHintPopup.ChangeHint(PlayerId);
                        HUD.CharactersRoomCtrl.ShowName(PlayerId);

                        if (Data.Event1)
                        {
                            if (PreviewLabs.PlayerPrefs.GetInt("GameEvent1IsSick", 0) == 2)
                            {
                                SpecialButtons[2].SetActive(false);
                            }
                            else
                            {
                                SpecialButtons[2].SetActive(true);
                            }
                        }
                        else
                        {
                            if (MenuMap.HeroComplited(PlayerId) && MenuMap.Story.AllHeroComplited() < 3)
                            {
                                SpecialButtons[2].SetActive(false);
                            }
                            else
                            {
                                SpecialButtons[2].SetActive(true);
                            }
                        }
                    }
                    break;
                // Character rooster
                case "HeroReturn":
                    // Leaves the character room: the HUD exits and loads assets without starting
                    // play, this menu hides, and the camera goes to stop 0. HeroPerkExitMenu below
                    // repeats exactly these steps.
                    HUD.CharactersRoomCtrl.Exit = true;
                    HUD.LoadingAssets = true;
                    HUD.InRooster = false;
                    HUD.PlayAfterReturn = false;
                    gameObject.SetActive(false);
                    HUD.RomCamPosBeh.MoveTo(0, 0);
                    Player.SFXManager.PlayMenu(3, 0);
                    MenuMap.ChangeMapPos(2, false, false);
                    SetBg(false);
                    PreviewLabs.PlayerPrefs.Flush();
                    break;
                case "HeroSelect":
                    // Moves from screen 1 to screen 10. EndCloseMenu then opens 10 and checks
                    // whether the balance still covers the equipped perks.
                    CloseMenu(10, 1);
                    MenuMap.ChangeMapPos(2, false, false);
                    SetBg(true);
                    break;
                case "HeroPerkExit":
                    // Setting transform.parent keeps the world position, so the local position is
                    // saved and restored to keep the same local offset under the HUD camera. The
                    // map runs InvokedMap with id 5 after 0.55 s.
                    Vector3 perkMapSavePos = MenuMap.transform.localPosition;
                    MenuMap.transform.parent = HUD.HUDCamera.transform;
                    MenuMap.transform.localPosition = perkMapSavePos;
                    SetBg(false, true);
                    MenuMap.InvokedId = 5;
                    MenuMap.Invoke("InvokedMap", 0.55f);
                    CloseMenu(1, 10);
                    break;
                case "HeroPerkExitMenu":
                    HUD.CharactersRoomCtrl.Exit = true;
                    HUD.LoadingAssets = true;
                    HUD.InRooster = false;
                    HUD.PlayAfterReturn = false;
                    gameObject.SetActive(false);
                    HUD.RomCamPosBeh.MoveTo(0, 0);
                    Player.SFXManager.PlayMenu(3, 0);
                    MenuMap.ChangeMapPos(2, false, false);
                    SetBg(false);
                    PreviewLabs.PlayerPrefs.Flush();
                    break;
                case "HeroPerkSelect":
                    // CancelInvoke with no name stops every pending Invoke on this component,
                    // including any countdown, fade or tint. The SetBg call right after starts a
                    // fresh fade-out. CloseMenu(-5, 10) makes EndCloseMenu run HeroPerkSelectEnded
                    // when the animation ends.
                    CancelInvoke();
                    SetBg(false, true);
                    HUD.CharactersRoomCtrl.Exit = true;
                    HUD.LoadingAssets = true;
                    HUD.PlayAfterReturn = true;
                    HUD.RomCamPosBeh.MoveTo(0, 0);
                    HUD.OverLay.enabled = true;
                    Player.SFXManager.PlayMenu(3, 0);
                    CloseMenu(-5, 10);
                    break;
                case "HeroPerkSelectEnded":
                    HUD.InRooster = false;
                    HUD.PlayAfterReturn = true;
                    gameObject.SetActive(false);
                    PreviewLabs.PlayerPrefs.Flush();
                    break;
                // Settings
                case "SettingsSave":
                    // CloseMenu(-1, 2) makes EndCloseMenu deactivate this object afterwards.
                    // Cancel runs the same close steps but skips the light restart, the state
                    // reset and the flush.
                    CloseMenu(-1, 2);
                    HUD.InMenu = false;
                    HUD.Player.ChangeCamPos(1);
                    Animating = true;
                    SetBg(false);
                    HUD.LightRandom.Restart();
                    State = MenuState.Normal;
                    PreviewLabs.PlayerPrefs.Flush();
                    break;
                case "SettingsCancel":
                    CloseMenu(-1, 2);
                    HUD.InMenu = false;
                    HUD.Player.ChangeCamPos(1);
                    Animating = true;
                    SetBg(false);
                    break;
                // Saving 1 means standard swipes, matching Start.
                case "SettingsControlsStand":
                    // The settings screen is refreshed after the flag, sprite and label change, so
                    // it reads the new value.
                    PreviewLabs.PlayerPrefs.SetInt("InverseControls", 1);
                    PreviewLabs.PlayerPrefs.Flush();
                    SpecialRenderers[0].sprite = SpecialSprites[0];
                    SpecialText[0].text = "Standard";
                    HUD.InvertSwipes = false;
                    Settings.UpdateSettings();
                    break;
                case "SettingsControlsInv":
                    PreviewLabs.PlayerPrefs.SetInt("InverseControls", 0);
                    PreviewLabs.PlayerPrefs.Flush();
                    SpecialRenderers[0].sprite = SpecialSprites[1];
                    SpecialText[0].text = "Inversed";
                    HUD.InvertSwipes = true;
                    Settings.UpdateSettings();
                    break;
                // Coins
                case "StoreCoins":
                    // Closes screen 10 into store screen 6 only when 10 is showing. The background
                    // fades in either way.
                    if (Screens[10].activeInHierarchy)
                    {
                        CloseMenu(6, 10);
                    }
                    SetBg();
                    break;
                case "PopupNoCoinsMore":
                    // Over the summary, the store opens only after popup 11's close animation,
                    // through EndClosePopup and ClickedSummaryCoins. Otherwise the first active
                    // screen, checked in the order 0, 7, 3, 17, 10, 23, is closed into screen 6
                    // and the popup closes alongside it.
                    if (HUD.Summary.gameObject.activeSelf)
                    {
                        ClickedSummaryCoins = true;
                        ClosePopup(11);
                        SetBg(true, true);
                        HUD.Summary.MenuLock.SetActive(true);
                    }
                    else
                    {
                        if (Screens[0].activeInHierarchy)
                        {
                            CloseMenu(6, 0);
                        }
                        else if (Screens[7].activeInHierarchy)
                        {
                            CloseMenu(6, 7);
                        }
                        else if (Screens[3].activeInHierarchy)
                        {
                            CloseMenu(6, 3);
                        }
                        else if (Screens[17].activeInHierarchy)
                        {
                            CloseMenu(6, 17);
                        }
                        else if (Screens[10].activeInHierarchy)
                        {
                            CloseMenu(6, 10);
                        }
                        else if (Screens[23].activeInHierarchy)
                        {
                            CloseMenu(6, 23);
                        }
                        ClosePopup(11);
                        SetBg();
                    }
                    break;
                case "SummaryMoreCoins":
                    // The repeated Skip and SkipRevardPopup calls fast-forward the summary before
                    // the store opens. LastMenuId -10 later routes PerksDone through its -10
                    // branch.
                    HUD.Summary.ShowRateUs = false;
                    HUD.Summary.Skip();
                    HUD.Summary.Skip();
                    HUD.Summary.Skip();
                    HUD.Summary.Skip();
                    HUD.Summary.Skip();
                    HUD.Summary.Skip();
                    HUD.Summary.Skip();
                    HUD.Summary.Skip();
                    HUD.Summary.SkipRevardPopup();
                    HUD.Summary.SkipRevardPopup();
                    HUD.Summary.SkipRevardPopup();
                    HUD.Summary.SkipRevardPopup();
                    LastMenuId = -10;
                    OpenMenu(6);
                    SetBg(true, true);
                    break;
                case "SummaryRateUs":
                    LastMenuId = -10;
                    OpenMenu(19);
                    SetBg(true, true);
                    // "RateUsAsked" counts how many times the prompt was opened, whatever the
                    // answer.
                    PreviewLabs.PlayerPrefs.SetInt("RateUsAsked", PreviewLabs.PlayerPrefs.GetInt("RateUsAsked", 0) + 1);
                    PreviewLabs.PlayerPrefs.Flush();
                    break;
                case "SummaryRateUsNo":
                    ClosePopup(19);
                    SetBg(false, true);
                    break;
                case "SummaryRateUsYes":
                    ClosePopup(19);
                    SetBg(false, true);
                    // Stores the done flag together with the current app version and then opens
                    // the rating URL from Konfig.
                    PreviewLabs.PlayerPrefs.SetInt("RateUsDone", 1);
                    PreviewLabs.PlayerPrefs.SetString("RateUsVersion", HUD.Stats.AppVersion);
                    PreviewLabs.PlayerPrefs.Flush();
                    Application.OpenURL(Konfig.AndroidRateUrl);
                    break;
                case "SummaryEventComplited":
                    LastMenuId = -10;
                    OpenMenu(20);
                    SetBg(true, true);
                    break;
                case "SummaryEventComplitedOk":
                    ClosePopup(20);
                    SetBg(false, true);
                    break;
                case "SecoundMoreRations":
                    // LastMenuId 0 makes PerksDone return to screen 0. EndCloseMenu then restarts
                    // the countdown because both LastMenuId and NextMenuId are 0.
                    LastMenuId = 0;
                    StopSecoundChanceCounter();
                    CloseMenu(6, 0);
                    SetBg(true, true);
                    break;
                case "SecoundFreeCoins":
                    LastMenuId = 0;
                    StopSecoundChanceCounter();
                    CloseMenu(17, 0);
                    SetBg(true, true);
                    break;
                case "PerksPerks":
                    // Tab switch among store screens 3, 6, 7, 17 and 23; the other tab cases below
                    // follow the same pattern. The first active screen found is closed into the
                    // target. If none is active, a fixed screen is closed anyway, because
                    // CloseMenu still needs a source for EndCloseMenu to hide.
                    if (!Screens[3].activeInHierarchy)
                    {
                        if (Screens[6].activeInHierarchy)
                        {
                            CloseMenu(3, 6);
                        }
                        else if (Screens[7].activeInHierarchy)
                        {
                            CloseMenu(3, 7);
                        }
                        else if (Screens[17].activeInHierarchy)
                        {
                            CloseMenu(3, 17);
                        }
                        else if (Screens[23].activeInHierarchy)
                        {
                            CloseMenu(3, 23);
                        }
                        else
                        {
                            Debug.LogWarning("no other menu enabled");
                            CloseMenu(3, 7);
                        }
                        HUD.InMenu = true;
                        Animating = true;
                        SetBg(true, true);
                    }
                    break;
                case "PerksFreeCoins":
                    if (!Screens[17].activeInHierarchy)
                    {
                        if (Screens[3].activeInHierarchy)
                        {
                            CloseMenu(17, 3);
                        }
                        else if (Screens[6].activeInHierarchy)
                        {
                            CloseMenu(17, 6);
                        }

                        else if (Screens[7].activeInHierarchy)
                        {
                            CloseMenu(17, 7);
                        }
                        else if (Screens[23].activeInHierarchy)
                        {
                            CloseMenu(17, 23);
                        }
                        else
                        {
                            Debug.LogWarning("no other menu enabled");
                            CloseMenu(17, 7);
                        }
                        HUD.InMenu = true;
                        Animating = true;
                        SetBg(true, true);
                    }
                    break;
                case "FreeCoinsTitle":
                    {
                        Debug.Log("button free coins");

                        // Over the summary, screen 17 opens directly after the summary is
                        // fast-forwarded. Otherwise the first active screen of 0, 7, 3 and 10 is
                        // closed into 17, and if none of them is active the press does nothing.
                        if (HUD.Summary.gameObject.activeSelf)
                        {
                            HUD.Summary.ShowRateUs = false;
                            HUD.Summary.Skip();
                            HUD.Summary.Skip();
                            HUD.Summary.Skip();
                            HUD.Summary.Skip();
                            HUD.Summary.Skip();
                            HUD.Summary.Skip();
                            HUD.Summary.Skip();
                            HUD.Summary.Skip();
                            HUD.Summary.SkipRevardPopup();
                            HUD.Summary.SkipRevardPopup();
                            HUD.Summary.SkipRevardPopup();
                            HUD.Summary.SkipRevardPopup();
                            LastMenuId = -10;
                            OpenMenu(17);
                            SetBg(true, true);
                        }
                        else
                        {
                            if (Screens[0].activeInHierarchy)
                            {
                                CloseMenu(17, 0);
                            }
                            else if (Screens[7].activeInHierarchy)
                            {
                                CloseMenu(17, 7);
                            }
                            else if (Screens[3].activeInHierarchy)
                            {
                                CloseMenu(17, 3);
                            }
                            else if (Screens[10].activeInHierarchy)
                            {
                                CloseMenu(17, 10);
                            }
                        }

                    }
                    break;
                case "PerksCoins":
                    if (!Screens[6].activeInHierarchy)
                    {
                        if (Screens[3].activeInHierarchy)
                        {
                            CloseMenu(6, 3);
                        }
                        else if (Screens[7].activeInHierarchy)
                        {
                            CloseMenu(6, 7);
                        }
                        else if (Screens[17].activeInHierarchy)
                        {
                            CloseMenu(6, 17);
                        }
                        else if (Screens[23].activeInHierarchy)
                        {
                            CloseMenu(6, 23);
                        }
                        else
                        {
                            Debug.LogWarning("no other menu enabled");
                            CloseMenu(6, 7);
                        }
                        HUD.InMenu = true;
                        Animating = true;
                        SetBg(true, true);
                    }
                    break;
                case "PerksGuns":
                    if (!Screens[7].activeInHierarchy)
                    {
                        if (Screens[3].activeInHierarchy)
                        {
                            CloseMenu(7, 3);
                        }
                        else if (Screens[6].activeInHierarchy)
                        {
                            CloseMenu(7, 6);
                        }
                        else if (Screens[17].activeInHierarchy)
                        {
                            CloseMenu(7, 17);
                        }
                        else if (Screens[23].activeInHierarchy)
                        {
                            CloseMenu(7, 23);
                        }
                        else
                        {
                            Debug.LogWarning("no other menu enabled");
                            CloseMenu(7, 6);
                        }
                        HUD.InMenu = true;
                        Animating = true;
                        SetBg(true, true);
                    }
                    break;
                case "PerksSkins":
                    if (!Screens[23].activeInHierarchy)
                    {
                        if (Screens[3].activeInHierarchy)
                        {
                            CloseMenu(23, 3);
                        }
                        else if (Screens[6].activeInHierarchy)
                        {
                            CloseMenu(23, 6);
                        }
                        else if (Screens[7].activeInHierarchy)
                        {
                            CloseMenu(23, 7);
                        }
                        else if (Screens[17].activeInHierarchy)
                        {
                            CloseMenu(23, 17);
                        }
                        else
                        {
                            Debug.LogWarning("no other menu enabled");
                            CloseMenu(23, 6);
                        }
                        HUD.InMenu = true;
                        Animating = true;
                        SetBg(true, true);
                    }
                    break;
                case "PerksDone":
                    // Over the summary, CloseMenu(-2, …) makes EndCloseMenu hide this menu and the
                    // summary lock, and the summary's coin counter refreshes. Otherwise the active
                    // store screen closes back to LastMenuId, and the follow-up below depends on
                    // where the store was opened from.
                    if (HUD.Summary.gameObject.activeSelf)
                    {
                        if (Screens[3].activeInHierarchy)
                        {
                            CloseMenu(-2, 3);
                        }
                        else if (Screens[6].activeInHierarchy)
                        {
                            CloseMenu(-2, 6);
                        }
                        else if (Screens[7].activeInHierarchy)
                        {
                            CloseMenu(-2, 7);
                        }
                        else if (Screens[17].activeInHierarchy)
                        {
                            CloseMenu(-2, 17);
                        }
                        else if (Screens[23].activeInHierarchy)
                        {
                            CloseMenu(-2, 23);
                        }
                        HUD.InMenu = false;
                        SetBg(false, true);
                        HUD.Summary.RationsCounter.UpdateCoins();
                    }
                    else
                    {
                        if (Screens[3].activeInHierarchy)
                        {
                            CloseMenu(LastMenuId, 3);
                        }
                        else if (Screens[6].activeInHierarchy)
                        {
                            CloseMenu(LastMenuId, 6);
                        }
                        else if (Screens[7].activeInHierarchy)
                        {
                            CloseMenu(LastMenuId, 7);
                        }
                        else if (Screens[17].activeInHierarchy)
                        {
                            CloseMenu(LastMenuId, 17);
                        }
                        else if (Screens[23].activeInHierarchy)
                        {
                            CloseMenu(LastMenuId, 23);
                        }
                        // Screens 10 and 0 only need the animation flag. Screen 1 also hands the
                        // map to the HUD camera, keeping its local offset, and schedules
                        // InvokedMap with id 5. The value -10 returns to the summary without
                        // moving the map, and any other value goes back to gameplay camera
                        // position 1 with the map.
                        if (LastMenuId == 10)
                        {
                            Animating = true;
                        }
                        else if (LastMenuId == 1)
                        {
                            Animating = true;
                            perkMapSavePos = MenuMap.transform.localPosition;
                            MenuMap.transform.parent = HUD.HUDCamera.transform;
                            MenuMap.transform.localPosition = perkMapSavePos;
                            SetBg(false, true);
                            MenuMap.InvokedId = 5;
                            MenuMap.Invoke("InvokedMap", 0.55f);
                        }
                        else if (LastMenuId == 0)
                        {
                            Animating = true;
                        }
                        else if (LastMenuId == -10)
                        {
                            HUD.InMenu = false;
                            Animating = true;
                            SetBg(false, true);
                        }
                        else
                        {
                            HUD.InMenu = false;
                            HUD.Player.ChangeCamPos(1);
                            Animating = true;
                            SetBg(false);
                        }
                        HUD.LightRandom.Restart();
                    }
                    break;
                case "AchivementsDone":
                    CloseMenu(-1, 4);
                    HUD.InMenu = false;
                    HUD.Player.ChangeCamPos(1);
                    Animating = true;
                    SetBg(false);
                    HUD.LightRandom.Restart();
                    break;
                case "LockerDone":
                    // The attention marker is updated before the locker closes, so it reflects
                    // pages read during this visit.
                    AtenMenuLocker.UpdateAtention();
                    CloseMenu(-1, 12);
                    HUD.InMenu = false;
                    HUD.Player.ChangeCamPos(1);
                    Animating = true;
                    SetBg(false);
                    State = MenuState.Normal;
                    HUD.LightRandom.Restart();
                    break;
                case "SettingsAbout":
                    // Settings (2) and About (5) swap with each other; AboutReturn below does the
                    // reverse.
                    CloseMenu(5, 2);
                    HUD.InMenu = true;
                    Animating = true;
                    SetBg();
                    break;
                case "AboutReturn":
                    CloseMenu(2, 5);
                    HUD.InMenu = true;
                    Animating = true;
                    SetBg();
                    break;
                // Buy perk
                case "BuyPerk1":
                    // Case BuyPerkN buys perk index N - 1. The list and counters refresh even when
                    // BuyPerk makes no purchase.
                    Player.Data.BuyPerk(0, false);
                    PerksStore.UpdatePerkList();
                    UpdateRationsButts();
                    break;
                case "BuyPerk2":
                    Player.Data.BuyPerk(1, false);
                    PerksStore.UpdatePerkList();
                    UpdateRationsButts();
                    break;
                case "BuyPerk3":
                    Player.Data.BuyPerk(2, false);
                    PerksStore.UpdatePerkList();
                    UpdateRationsButts();
                    break;
                case "BuyPerk4":
                    Player.Data.BuyPerk(3, false);
                    PerksStore.UpdatePerkList();
                    UpdateRationsButts();
                    break;
                case "BuyPerk5":
                    Player.Data.BuyPerk(4, false);
                    PerksStore.UpdatePerkList();
                    UpdateRationsButts();
                    break;
                case "BuyPerk6":
                    Player.Data.BuyPerk(5, false);
                    PerksStore.UpdatePerkList();
                    UpdateRationsButts();
                    break;
                // Buy class perk
                case "BuyPerkClass1":
                    // An EquipPerk result of 1 opens popup 11 with message 3; results 2 and 3 need
                    // no action here. Counter 3 is refreshed to the balance minus all equipped
                    // perk prices after any result.
                    switch (Player.Data.EquipPerk(0, false))
                    {
                        case 1:
                            OpenMenu(11, false);
                            PopupNoCoinsText.ShowText(3);
                            break;
                        case 2:
                            break;
                        case 3:
                            break;
                    }
                    MoreRationsButts[3].AnimateToDiference(-Player.Data.PriceOfAllEquipedPerks(), false);
                    PerksClassStore.UpdatePerkList();
                    break;
                case "BuyPerkClass2":
                    switch (Player.Data.EquipPerk(1, false))
                    {
                        case 1:
                            OpenMenu(11, false);
                            PopupNoCoinsText.ShowText(3);
                            break;
                        case 2:
                            break;
                        case 3:
                            break;
                    }
                    MoreRationsButts[3].AnimateToDiference(-Player.Data.PriceOfAllEquipedPerks(), false);
                    PerksClassStore.UpdatePerkList();
                    break;
                case "BuyPerkClass3":
                    switch (Player.Data.EquipPerk(2, false))
                    {
                        case 1:
                            OpenMenu(11, false);
                            PopupNoCoinsText.ShowText(3);
                            break;
                        case 2:
                            break;
                        case 3:
                            break;
                    }
                    MoreRationsButts[3].AnimateToDiference(-Player.Data.PriceOfAllEquipedPerks(), false);
                    PerksClassStore.UpdatePerkList();
                    break;
                case "BuyPerkClass4":
                    switch (Player.Data.EquipPerk(3, false))
                    {
                        case 1:
                            OpenMenu(11, false);
                            PopupNoCoinsText.ShowText(3);
                            break;
                        case 2:
                            break;
                        case 3:
                            break;
                    }
                    MoreRationsButts[3].AnimateToDiference(-Player.Data.PriceOfAllEquipedPerks(), false);
                    PerksClassStore.UpdatePerkList();
                    break;
                case "BuyPerkClass5":
                    switch (Player.Data.EquipPerk(4, false))
                    {
                        case 1:
                            OpenMenu(11, false);
                            PopupNoCoinsText.ShowText(3);
                            break;
                        case 2:
                            break;
                        case 3:
                            break;
                    }
                    MoreRationsButts[3].AnimateToDiference(-Player.Data.PriceOfAllEquipedPerks(), false);
                    PerksClassStore.UpdatePerkList();
                    break;
                case "BuyPerkClass6":
                    switch (Player.Data.EquipPerk(5, false))
                    {
                        case 1:
                            OpenMenu(11, false);
                            PopupNoCoinsText.ShowText(3);
                            break;
                        case 2:
                            break;
                        case 3:
                            break;
                    }
                    MoreRationsButts[3].AnimateToDiference(-Player.Data.PriceOfAllEquipedPerks(), false);
                    PerksClassStore.UpdatePerkList();
                    break;
                // Buy coins
                case "BuyCoins":
                    // Adds 100 coins directly, with no purchase or verification flow.
                    Player.Data.AddCoins(100);
                    UpdateRationsButts();
                    PreviewLabs.PlayerPrefs.Flush();
                    break;
                case "BuyCoins01":
                    // These product names must match the ids PurchaseIap switches on, or a
                    // verified purchase grants nothing.
                    BuyProduct("Small Ration Pack");
                    break;
                case "BuyCoins02":
                    BuyProduct("Medium Ration Pack");
                    break;
                case "BuyCoins03":
                    BuyProduct("Big Ration Pack");
                    break;
                case "BuyCoins04":
                    BuyProduct("Large Ration Pack");
                    break;
                case "BuyCoins05":
                    BuyProduct("Epic Ration Pack");
                    break;
                // Store first page
                case "StoreBuyKit0":
                    // The number is an index into Konfig.StoreKitData_. StoreBuyKit ignores
                    // indices at or beyond its length.
                    StoreBuyKit(0);
                    break;
                case "StoreBuyKit1":
                    StoreBuyKit(1);
                    break;
                case "StoreBuyKit2":
                    StoreBuyKit(2);
                    break;
                case "StoreBuyKit3":
                    StoreBuyKit(3);
                    break;
                case "StoreBuyKit4":
                    StoreBuyKit(4);
                    break;

                case "StoreBuyKit5":
                    StoreBuyKit(5);
                    break;

                case "StoreBuyKit6":
                    StoreBuyKit(6);
                    break;
                // Logic : Store second page
                case "StoreGun1":
                    // Gun buttons pass an absolute page together with true. Previous and Next pass
                    // a step of -1 or 1 together with false.
                    GunsStore.ChangeGunPage(0, true);
                    break;
                case "StoreGun2":
                    GunsStore.ChangeGunPage(1, true);
                    break;
                case "StoreGun3":
                    GunsStore.ChangeGunPage(2, true);
                    break;
                case "StoreGun4":
                    GunsStore.ChangeGunPage(3, true);
                    break;
                case "StoreGun5":
                    GunsStore.ChangeGunPage(4, true);
                    break;

                case "StoreGun6":
                    GunsStore.ChangeGunPage(5, true);
                    break;
                case "StoreGunPrevious":
                    GunsStore.ChangeGunPage(-1, false);
                    break;
                case "StoreGunNext":
                    GunsStore.ChangeGunPage(1, false);
                    break;
                // Menu map
                case "MenuMap":
                    MenuMap.BeginTouch();
                    break;
                case "MenuMapRel":
                    MenuMap.EndTouch();
                    break;
                // DEBUG
                case "Debug_next":
                    // Moves all three heroes up one class, gated only on hero 0's class being
                    // below the last index of Klasy. For example, with four classes nothing
                    // happens once hero 0 is at class 3. Steps reset to 0, diary progress is
                    // wiped, and unlocks are forced for hero 0's new class.
                    if (PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[0] + "_class", 0) < MenuMap.Story.Story1.Klasy.Length - 1)
                    {
                        MenuMap.Story.ClearAllSaves(0);
                        MenuMap.Story.ClearAllSaves(1);
                        MenuMap.Story.ClearAllSaves(2);

                        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[0] + "_class", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[0] + "_class", 0) + 1);
                        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[0] + "_step", 0);
                        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[1] + "_class", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[1] + "_class", 0) + 1);
                        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[1] + "_step", 0);
                        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[2] + "_class", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[2] + "_class", 0) + 1);
                        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[2] + "_step", 0);
                        MenuMap.SetPlayers(false, false);
                        Level.UpdateClass();

                        // Diary pages are keyed "DiaryPage_" plus an index from 0 to
                        // Locker.PagesResource.Length - 1; 0 means not collected.
                        for (int i = 0; i < Locker.PagesResource.Length; ++i)
                        {
                            PreviewLabs.PlayerPrefs.SetInt("DiaryPage_" + i, 0);
                        }
                        PreviewLabs.PlayerPrefs.SetInt("DiaryPagesCollectedIngame", 0);
                        MenuMap.Story.ForceAllUnlocksForClass(PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[0] + "_class", 0));
                        PreviewLabs.PlayerPrefs.Flush();
                        MenuMap.SetClassPlayers(-1);
                        MenuMap.SetClassPlayersLate(PlayerId);
                        CharacterSelectMenu.UpdateData();
                        HeroHintPopup.ChangeHint(PlayerId);
                    }
                    break;
                case "Debug_Previous":
                    // Mirror of Debug_next, gated on hero 0's class being above 0.
                    if (PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[0] + "_class", 0) > 0)
                    {
                        MenuMap.Story.ClearAllSaves(0);
                        MenuMap.Story.ClearAllSaves(1);
                        MenuMap.Story.ClearAllSaves(2);

                        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[0] + "_class", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[0] + "_class", 0) - 1);
                        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[0] + "_step", 0);
                        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[1] + "_class", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[1] + "_class", 0) - 1);
                        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[1] + "_step", 0);
                        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[2] + "_class", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[2] + "_class", 0) - 1);
                        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[2] + "_step", 0);
                        MenuMap.SetPlayers(false, false);
                        Level.UpdateClass();

                        for (int i = 0; i < Locker.PagesResource.Length; ++i)
                        {
                            PreviewLabs.PlayerPrefs.SetInt("DiaryPage_" + i, 0);
                        }
                        PreviewLabs.PlayerPrefs.SetInt("DiaryPagesCollectedIngame", 0);
                        MenuMap.Story.ForceAllUnlocksForClass(PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[0] + "_class", 0));
                        PreviewLabs.PlayerPrefs.Flush();
                        MenuMap.SetClassPlayers(-1);
                        MenuMap.SetClassPlayersLate(PlayerId);

                        CharacterSelectMenu.UpdateData();
                        HeroHintPopup.ChangeHint(PlayerId);
                    }
                    break;
                case "Debug_TaskNext":
                    // Steps for the shown hero are bounded by the step count of hero 0's class.
                    // Because the check is < before adding one, the step can reach Steps.Length
                    // itself.
                    if (PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[PlayerId] + "_step", 0) < MenuMap.Story.Story1.Klasy[PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[0] + "_class", 0)].Steps.Length)
                    {
                        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[PlayerId] + "_step", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[PlayerId] + "_step", 0) + 1);
                        MenuMap.SetPlayers(false, false);
                        PreviewLabs.PlayerPrefs.Flush();
                    }
                    MenuMap.SetClassPlayers(-1);
                    MenuMap.SetClassPlayersLate(PlayerId);
                    HeroHintPopup.ChangeHint(PlayerId);
                    break;
                case "Debug_TaskPrev":
                    if (PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[PlayerId] + "_step", 0) > 0)
                    {
                        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[PlayerId] + "_step", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[PlayerId] + "_step", 0) - 1);
                        MenuMap.SetPlayers(false, false);
                        PreviewLabs.PlayerPrefs.Flush();
                    }
                    MenuMap.SetClassPlayers(-1);
                    MenuMap.SetClassPlayersLate(PlayerId);
                    HeroHintPopup.ChangeHint(PlayerId);
                    break;
                case "Debug_clean":
                    // Resets story progress, guns, perks, coins, diary and stats. Heroes 1 and 2
                    // restart at step 1 and hero 0 at step 0.
                    MenuMap.Story.ClearAllSaves(0);
                    MenuMap.Story.ClearAllSaves(1);
                    MenuMap.Story.ClearAllSaves(2);

                    PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[0] + "_class", 0);
                    PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[0] + "_step", 0);
                    PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[1] + "_class", 0);
                    PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[1] + "_step", 1);
                    PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[2] + "_class", 0);
                    PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[2] + "_step", 1);
                    PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[0] + "_CollectDiary", 0);
                    PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[1] + "_CollectDiary", 0);
                    PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[2] + "_CollectDiary", 0);
                    PreviewLabs.PlayerPrefs.SetFloat("Kalories0", 0);
                    PreviewLabs.PlayerPrefs.SetFloat("Kalories1", 0);
                    PreviewLabs.PlayerPrefs.SetFloat("Kalories2", 0);
                    PreviewLabs.PlayerPrefs.SetInt("Gun_Desert", 0);
                    PreviewLabs.PlayerPrefs.SetInt("Gun_Revolver", 0);
                    PreviewLabs.PlayerPrefs.SetInt("Gun_Pump", 0);
                    PreviewLabs.PlayerPrefs.SetInt("Gun_Obrzyn", 0);
                    PreviewLabs.PlayerPrefs.SetInt("Gun_SMG", 0);
                    PreviewLabs.PlayerPrefs.SetInt("Perk_Headstart", 0);
                    PreviewLabs.PlayerPrefs.SetInt("Perk_Precision", 0);
                    PreviewLabs.PlayerPrefs.SetInt("Perk_Ammo", 0);
                    PreviewLabs.PlayerPrefs.SetInt("Perk_Laser", 0);
                    PreviewLabs.PlayerPrefs.SetInt("Perk_StartGun", 0);
                    for (int i = 0; i < Konfig.Perks.Length; ++i)
                    {
                        PreviewLabs.PlayerPrefs.SetInt(Konfig.Perks[i].Save + "_equip", 0);
                    }
                    PreviewLabs.PlayerPrefs.SetInt("Coins", 0);
                    MenuMap.SetPlayers(false, false);
                    Level.UpdateClass();

                    MenuMap.Story.UnlockBeginValues();
                    PreviewLabs.PlayerPrefs.SetInt("GunLevel" + 0, 0);
                    PreviewLabs.PlayerPrefs.SetInt("GunLevel" + 1, 0);
                    PreviewLabs.PlayerPrefs.SetInt("GunLevel" + 2, 0);
                    PreviewLabs.PlayerPrefs.SetInt("GunLevel" + 3, 0);
                    PreviewLabs.PlayerPrefs.SetInt("GunLevel" + 4, 0);
                    PreviewLabs.PlayerPrefs.SetInt("GunLevel" + 5, 0);
                    for (int i = 0; i < Locker.PagesResource.Length; ++i)
                    {
                        PreviewLabs.PlayerPrefs.SetInt("DiaryPage_" + i, 0);
                    }
                    PreviewLabs.PlayerPrefs.SetInt("DiaryPagesCollectedIngame", 0);
                    PreviewLabs.PlayerPrefs.SetInt("TutorialFinishedTimes", 0);
                    PreviewLabs.PlayerPrefs.SetInt("GameStart", 0);
                    Stats.ClearAllStats();
                    PreviewLabs.PlayerPrefs.Flush();
                    MenuMap.SetClassPlayers(-1);
                    MenuMap.SetClassPlayersLate(PlayerId);
                    CharacterSelectMenu.UpdateData();
                    HeroHintPopup.ChangeHint(PlayerId);
                    break;
                case "Debug_FullDiary":
                    // Marks every uncollected diary page as 1 without flushing, so the change
                    // persists only when a later flush runs.
                    for (int i = 0; i < Locker.PagesResource.Length; ++i)
                    {
                        if (PreviewLabs.PlayerPrefs.GetInt("DiaryPage_" + i, 0) == 0)
                        {
                            PreviewLabs.PlayerPrefs.SetInt("DiaryPage_" + i, 1);
                        }
                    }
                    break;
                case "SummaryFadeOut":
                    // Ignored while store screen 6, 7, 3 or 17 is open over the summary. The fade
                    // runs first, and InvokeSummaryEnd calls SummaryNext 0.25 s later to leave the
                    // summary for the main menu.
                    if (Screens[6].activeSelf || Screens[7].activeSelf || Screens[3].activeSelf || Screens[17].activeSelf)
                    {
                        return;
                    }
                    MassPackCorridorActions.StartSummaryMenu(!(HUD.Summary.Story.IsBeginingOfGame()));
                    HUD.Summary.SummaryButtons.SetActive(false);
                    HUD.FastFadeInOut();
                    ReturnToMenuAfterSummary = false;
                    Invoke("InvokeSummaryEnd", 0.25f);
                    break;
                case "SummaryFadeOutPlay":
                    // Same as SummaryFadeOut, but SummaryNext will send the player to the
                    // character room instead of the main menu.
                    if (Screens[6].activeSelf || Screens[7].activeSelf || Screens[3].activeSelf || Screens[17].activeSelf)
                    {
                        return;
                    }
                    MassPackCorridorActions.StartSummaryMenu(!(HUD.Summary.Story.IsBeginingOfGame()));
                    HUD.Summary.SummaryButtons.SetActive(false);
                    HUD.FastFadeInOut();
                    ReturnToMenuAfterSummary = true;
                    Invoke("InvokeSummaryEnd", 0.25f);
                    break;
                case "SummaryNext":
                    MenuMap.Story.MissNotyShown = false;
                    SFXManager.StopAllGameplaySounds();
                    // A "ClearData" value of 1 wipes the selected hero's saves once and resets the
                    // flag. Otherwise only the temporary run save is discarded.
                    if (PreviewLabs.PlayerPrefs.GetInt("ClearData", 0) == 1)
                    {
                        PreviewLabs.PlayerPrefs.SetInt("ClearData", 0);
                        MenuMap.Story.ClearAllSaves(Player.SelPlayer);
                    }
                    else
                    {
                        MenuMap.Story.ClearTempSave();
                    }
                    if (ReturnToMenuAfterSummary)
                    {
                        Player.ReturnToMenu();
                        Player.ChangeCamPos(5);
                        HUD.SurvovorsElements.SetActive(true);
                        HUD.InMenu = true;
                        HUD.InRooster = true;
                        MenuMap.ChangeMapPos(2, false, false);
                    }
                    else
                    {
                        Player.ReturnToMenu();
                        if (!HUD.IsInMainMenu)
                        {
                            HUD.IsInMainMenu = true;
                            InMainMenu();
                        }
                    }
                    // Fades back in only when the HUD is not already running FadingInOut and the
                    // black overlay is still visible, so it does not start a second fade.
                    if (!HUD.IsInvoking("FadingInOut"))
                    {
                        if (HUD.BlacknessTexture.color.a > 0)
                            HUD.FastFadeInOut(0.5f);
                    }
                    break;
                // Pause
                case "PauseResume":
                    // Closing screen 9 makes EndCloseMenu resume the music and effects paused by
                    // OpenMenu(9).
                    HUD.Pause = false;
                    CloseMenu(-1, 9);
                    SetBg(false);
                    MenuMap.ChangeMapPos(2, false, true);
                    break;
                case "PauseReturnFadeOut":
                    // MenuFadeOut is added at runtime and told to call back "PauseReturn" after
                    // 0.5, roughly matching the 0.7 fade started just before.
                    CloseMenu(-2, 9);
                    OverLay.enabled = true;
                    HUD.FastFadeInOut(0.7f);
                    gameObject.AddComponent<MenuFadeOut>();
                    gameObject.GetComponent<MenuFadeOut>().MenuBeh = this;
                    gameObject.GetComponent<MenuFadeOut>().function = "PauseReturn";
                    gameObject.GetComponent<MenuFadeOut>().Count = 0.5f;
                    break;
                case "PauseReturn":
                    // CancelInvoke stops every pending Invoke here, including fades and
                    // countdowns, before the run is abandoned. The run's temporary save is dropped
                    // and the saved totals are reloaded.
                    CancelInvoke();
                    Vector3 pauseMapSavePos = MenuMap.transform.localPosition;
                    MenuMap.transform.parent = HUD.HUDCamera.transform;
                    MenuMap.transform.localPosition = pauseMapSavePos;
                    HUD.Pause = false;
                    HUD.HUDCamera.enabled = true;
                    ScreenFx.SetActive(!HUD.HUDCamera.enabled);
                    gameObject.SetActive(false);
                    HUD.BlacknessTexture.color = new Color(0, 0, 0, 1);
                    MenuMap.Story.ClearTempSave();
                    MenuMap.Story.LoadSavedTotalData();
                    MenuMap.Story.MissNotyShown = false;
                    // InMainMenu returns early while this object is active or Animating, so the
                    // deactivation above must come first.
                    InMainMenu();
                    Player.ForceRemoveTutorial();
                    Player.ReturnToMenu();
                    break;
                case "UpgradeGun":
                    // The price comes from the gun's next upgrade level. On success the coin
                    // counter animates, the level rises and the page redraws. The attention marker
                    // is updated whether or not the upgrade went through.
                    if (PreviewLabs.PlayerPrefs.GetInt("Coins", 0) < Konfig.NextUpgradePrice(GunsStore.SelectedConfigGun))
                    {
                        Debug.Log("no coins");
                        OpenMenu(11, false);
                        PopupNoCoinsText.ShowText(2);
                    }
                    else
                    {
                        Data.AddCoins(-Konfig.NextUpgradePrice(GunsStore.SelectedConfigGun));
                        Player.SFXManager.PlayMenu(5, 0);
                        MoreRationsButts[1].AnimateToCurrent();
                        Konfig.AddGunLevel(GunsStore.SelectedConfigGun);
                        GunsStore.ChangeGunPage(GunsStore.SelectedGun, true);
                    }
                    GunsStore.AtentionUpgrade.UpdateAtention();
                    break;
                case "BuyGunGolden":
                    // Maps the selected gun's config name to a store type and looks up its gold
                    // upgrade. The purchase starts only when an IAP id was found, so unknown names
                    // or a missing upgrade leave the press with no effect.
                    string goldenGunIapId = string.Empty;
                    MassPackCorridor.StoreGunType storeGunType = GetStoreGunTypeFromMenuString(Konfig.Guns[GunsStore.SelectedConfigGun].Name);
                    QuaneRen.Log("NAME: " + Konfig.Guns[GunsStore.SelectedConfigGun].Name);
                    MassPackCorridor.StoreGunUpgrade storeGunUpgradeGold = MassPackCorridor.GetStoreGunUpgrade(storeGunType, MassPackCorridor.StoreGunUpgradeType.UPGRADE_GOLD);
                    if (storeGunUpgradeGold != null)
                    {
                        goldenGunIapId = storeGunUpgradeGold.iapId_;
                        QuaneRen.Log("_goldenGunIapId: " + goldenGunIapId);
                    }
                    if(!string.IsNullOrEmpty(goldenGunIapId))
                    {
                        BuyProduct(goldenGunIapId);
                    }
                    GunsStore.AtentionUpgrade.UpdateAtention();
                    break;
                case "PopupNoCoinsClose":
                    // ShowFreeCoinsMovieSuccess runs this case after every rewarded ad, so the
                    // guard makes that call a no-op when popup 11 is not up. Over the summary the
                    // popup just closes. Otherwise, coming from the second-chance screen restarts
                    // its countdown.
                    if (!Screens[11].activeSelf)
                    {
                        return;
                    }
                    if (HUD.Summary.gameObject.activeSelf)
                    {
                        ClickedSummaryCoins = false;
                        ClosePopup(11);
                        SetBg(false, true);
                    }
                    else
                    {
                        ClosePopup(11);
                        if (LastMenuId == 0)
                        {
                            InvokeRepeating("CountSeccoundText", 0.02f, 0.02f);
                        }
                    }
                    break;
                // Event again 1
                case "Event1Ok":
                    // EndCloseMenu returns right after hiding screen 21, so the -1 here never
                    // deactivates the menu.
                    HUD.VinieteSwitch.ChangeBlack(1);
                    CloseMenu(-1, 21);
                    break;
                // Play level
                case "Play_Armory":
                    // Fades to white and closes whichever store screen is open. 0.02 s later
                    // InvokeArmoryPlay clears Animating and runs Play_ArmoryFinish to enter the
                    // character room. The achievements and diary variants below follow the same
                    // pattern.
                    HUD.FastFadeInOutWhite(0);
                    OverLay.enabled = true;
                    Invoke("InvokeArmoryPlay", 0.02f);
                    if (Screens[3].activeInHierarchy)
                    {
                        CloseMenu(-1, 3);
                    }
                    else if (Screens[6].activeInHierarchy)
                    {
                        CloseMenu(-1, 6);
                    }
                    else if (Screens[7].activeInHierarchy)
                    {
                        CloseMenu(-1, 7);
                    }
                    else if (Screens[17].activeInHierarchy)
                    {
                        CloseMenu(-1, 17);
                    }
                    else if (Screens[23].activeInHierarchy)
                    {
                        CloseMenu(-1, 23);
                    }
                    else
                    {
                        Debug.LogWarning("no menu active!");
                    }
                    HUD.InMenu = false;
                    Animating = true;
                    SetBg(false);
                    break;
                case "Play_ArmoryFinish":
                    Player.ChangeCamPos(5);
                    HUD.SurvovorsElements.SetActive(true);
                    HUD.InMenu = true;
                    HUD.InRooster = true;
                    break;
                case "Play_Achivements":
                    HUD.FastFadeInOutWhite(0);
                    OverLay.enabled = true;
                    Invoke("InvokeAchivementsPlay", 0.02f);
                    CloseMenu(-1, 4);
                    HUD.InMenu = false;
                    Animating = true;
                    SetBg(false);
                    break;
                case "Play_AchivementsFinish":
                    Player.ChangeCamPos(5);
                    HUD.SurvovorsElements.SetActive(true);
                    HUD.InMenu = true;
                    HUD.InRooster = true;
                    break;
                case "Play_Diary":
                    HUD.FastFadeInOutWhite(0);
                    OverLay.enabled = true;
                    Invoke("InvokeDiaryPlay", 0.02f);
                    CloseMenu(-1, 12);
                    HUD.InMenu = false;
                    Animating = true;
                    SetBg(false);
                    State = MenuState.Normal;
                    break;
                case "Play_DiaryFinish":
                    Player.ChangeCamPos(5);
                    HUD.SurvovorsElements.SetActive(true);
                    HUD.InMenu = true;
                    HUD.InRooster = true;
                    break;
                case "DiaryPage":
                    OpenMenu(13);
                    break;
                case "DiaryClose":
                    // Stops the diary reader and records read pages before screen 13 closes back
                    // to the locker, screen 12.
                    Locker.DiaryReader.StopAll();
                    Locker.UpdateReadedPages();
                    CloseMenu(12, 13);
                    break;
                case "SummarySkipMission":
                    break;
                case "RewardClaim":
                    HUD.Summary.SkipRevardPopup();
                    break;
                case "RewardDiaryRead":
                    // Fast-forwards the summary and, 0.25 s later, InvokeRevardRead runs
                    // RewardDiaryReadEnd, which returns to the menu and opens the locker on the
                    // diary.
                    HUD.Summary.SkipRevardPopup();
                    HUD.Summary.SkipAll();
                    HUD.Summary.SummaryButtons.SetActive(false);
                    HUD.FastFadeInOut();
                    ReturnToMenuAfterSummary = false;
                    Invoke("InvokeRevardRead", 0.25f);
                    break;
                case "RewardDiaryReadEnd":
                    // Like SummaryNext, but this branch flushes the cleared "ClearData" flag right
                    // away. DiaryPage state is set after HUD.ButtonFunction opens the locker.
                    if (PreviewLabs.PlayerPrefs.GetInt("ClearData", 0) == 1)
                    {
                        PreviewLabs.PlayerPrefs.SetInt("ClearData", 0);
                        PreviewLabs.PlayerPrefs.Flush();
                        MenuMap.Story.ClearAllSaves(Player.SelPlayer);
                    }
                    else
                    {
                        MenuMap.Story.ClearTempSave();
                    }
                    Player.ReturnToMenu();
                    Locker.ReadPageAtStart = true;
                    HUD.ButtonFunction("Locker");
                    State = MenuState.DiaryPage;
                    break;
                case "SummarySkipTask":
                    // Ignored while the summary is shown over the menu. The price comes from the
                    // story, falls back to Konfig.SkipTaskPrice when that is 0 or less, and is
                    // replaced by SkipEventTaskPrice in event mode. For example, a story price of
                    // 0 with a Konfig price of 30 charges 30 outside the event.
                    if (HUD.Summary.gameObject.activeSelf && HUD.InMenu)
                    {
                        return;
                    }
                    HUD.Summary.Skip();
                    HUD.Summary.Skip();
                    HUD.Summary.Skip();
                    HUD.Summary.SkipRevardPopup();
                    HUD.Summary.SkipAll();
                    int taskPrice = MenuMap.Story.SkipTaskPrice();
                    if (taskPrice <= 0)
                    {
                        taskPrice = Konfig.SkipTaskPrice;
                    }
                    if (Data.Event1)
                    {
                        taskPrice = Konfig.SkipEventTaskPrice;
                    }

                    if (PreviewLabs.PlayerPrefs.GetInt("Coins", 0) < taskPrice)
                    {
                        OpenMenu(11, false);
                        PopupNoCoinsText.ShowText(4);
                        HUD.Summary.MenuLock.SetActive(true);
                    }
                    else
                    {
                        Debug.Log("Skip task");
                        HUD.Summary.SkipTaskBtn.SetActive(false);
                        Data.AddCoins(-taskPrice);
                        MenuMap.SkipTask(Player.SelPlayer);
                        HUD.Summary.RationsCounter.AnimateToCurrent();
                        HUD.Summary.MenuLock.SetActive(false);
                        HUD.Summary.RationsCounter.AnimateToCurrent();
                    }
                    break;
                case "WatchMovie":
                    {
                        Debug.Log("Show free coins movie");
                        HUD.Stats.ShowFreeCoinsMovie();
                    }
                    break;
                case "WatchMovieTapjoy":
                    {
                        Debug.Log("Show free coins movie tapjoy");
                        HUD.Stats.ShowFreeCoinsMovieTapjoy();
                    }
                    break;
                case "CharactersHintClose":
                    HeroHintPopup.HideHint(PlayerId);
                    break;
                case "ShowInfoHint0":
                    HeroHintPopup.ShowHint(PlayerId);
                    break;
                case "SettingsTestMode":
                    GetComponent<TestModeControler>().ChangeTestMode();
                    break;
                // score button
                case "Gamecenter":
                    ShowGameCenterAchievements();
                    break;
                case "GamecenterLeaderboards":
                    ShowGameCenterLeaderboards();
                    break;
                // popup
                case "PopupOneButton":
                    // Each popup button forwards to its one-shot callback, registered by the
                    // Open*WithDelegates method that opened the popup.
                    PopupWindowOneButtonPress();
                    break;
                case "PopupOneButtonAppleWatchRewards":
                    PopupWindowOneButtonAppleWatchRewardsPress();
                    break;
                case "PopupTwoButtonRight":
                    PopupWindowTwoButtonPressRight();
                    break;
                case "PopupTwoButtonLeft":
                    PopupWindowTwoButtonPressLeft();
                    break;
                // iap buy coins
                case "RestorePurchases":
                    StartRestoreIap();
                    break;
                case "FacebookLogin":
                    // Ignored while the summary is shown over the menu. Otherwise the summary is
                    // fast-forwarded before the login call, and the logout and invite cases repeat
                    // this sequence.
                    if (HUD.Summary.gameObject.activeSelf && HUD.InMenu)
                    {
                        return;
                    }
                    HUD.Summary.ShowRateUs = false;
                    HUD.Summary.Skip();
                    HUD.Summary.Skip();
                    HUD.Summary.Skip();
                    HUD.Summary.Skip();
                    HUD.Summary.Skip();
                    HUD.Summary.SkipRevardPopup();
                    HUD.Summary.SkipRevardPopup();
                    HUD.Summary.SkipRevardPopup();
                    HUD.Summary.SkipRevardPopup();
                    MassPack.FacebookLogin(EventMassPackFacebookLoginSuccess, EventMassPackFacebookLoginError);
                    break;
                case "FacebookLogout":
                    if (HUD.Summary.gameObject.activeSelf && HUD.InMenu)
                    {
                        return;
                    }
                    HUD.Summary.ShowRateUs = false;
                    HUD.Summary.Skip();
                    HUD.Summary.Skip();
                    HUD.Summary.Skip();
                    HUD.Summary.Skip();
                    HUD.Summary.Skip();
                    HUD.Summary.SkipRevardPopup();
                    HUD.Summary.SkipRevardPopup();
                    HUD.Summary.SkipRevardPopup();
                    HUD.Summary.SkipRevardPopup();
                    MassPack.FacebookLogout(EventMassPackFacebookLogoutSuccess);
                    break;
                case "FacebookInvite":
                    if (HUD.Summary.gameObject.activeSelf && HUD.InMenu)
                    {
                        return;
                    }
                    HUD.Summary.ShowRateUs = false;
                    HUD.Summary.Skip();
                    HUD.Summary.Skip();
                    HUD.Summary.Skip();
                    HUD.Summary.Skip();
                    HUD.Summary.Skip();
                    HUD.Summary.SkipRevardPopup();
                    HUD.Summary.SkipRevardPopup();
                    HUD.Summary.SkipRevardPopup();
                    HUD.Summary.SkipRevardPopup();
                    MassPack.FacebookInvite(MassPack.GetFacebookInviteTitle(), MassPack.GetFacebookInviteMessage(), null, null);
                    break;
                // quality
                case "Quality0":
                    Data.ChangeQuality(0);
                    break;
                case "Quality1":
                    Data.ChangeQuality(1);
                    break;
                case "Quality2":
                    Data.ChangeQuality(2);
                    break;
                // music sfx
                case "MusicOff":
                    // Turning music off touches only the "Music" pref. Turning it on also forces
                    // the global "Sound" pref and AudioListener volume to 1 and turns the HUD
                    // speaker on. The SFX cases below do the same.
                    PreviewLabs.PlayerPrefs.SetFloat("Music", 0);
                    PreviewLabs.PlayerPrefs.Flush();
                    Settings.UpdateMusicSelected(false);
                    Player.Music.UpdateVolume(1);
                    break;
                case "MusicOn":
                    PreviewLabs.PlayerPrefs.SetFloat("Music", 1);
                    PreviewLabs.PlayerPrefs.Flush();
                    Settings.UpdateMusicSelected(true);
                    Player.Music.UpdateVolume(1);
                    PreviewLabs.PlayerPrefs.SetInt("Sound", 1);
                    AudioListener.volume = 1;
                    HUD.Speaker.Turn(true);
                    Player.SFXManager.UpdateVolume();
                    Player.Music.UpdateVolume(1);
                    break;
                case "SfxOff":
                    PreviewLabs.PlayerPrefs.SetFloat("SFX", 0);
                    PreviewLabs.PlayerPrefs.Flush();
                    Settings.UpdateSfxSelected(false);
                    Player.SFXManager.UpdateVolume();
                    break;
                case "SfxOn":
                    PreviewLabs.PlayerPrefs.SetFloat("SFX", 1);
                    PreviewLabs.PlayerPrefs.Flush();
                    Settings.UpdateSfxSelected(true);
                    PreviewLabs.PlayerPrefs.SetInt("Sound", 1);
                    AudioListener.volume = 1;
                    HUD.Speaker.Turn(true);
                    Player.SFXManager.UpdateVolume();
                    Player.Music.UpdateVolume(1);
                    break;
                // daily collect
                case "DailyCollect":
                    DailyCollectRationsStart();
                    break;
                // app bonus
                case "FacebookLike":
                    // Fast-forwards the summary before opening the page in the system browser.
                    HUD.Summary.ShowRateUs = false;
                    HUD.Summary.Skip();
                    HUD.Summary.Skip();
                    HUD.Summary.Skip();
                    HUD.Summary.Skip();
                    HUD.Summary.Skip();
                    HUD.Summary.SkipRevardPopup();
                    HUD.Summary.SkipRevardPopup();
                    HUD.Summary.SkipRevardPopup();
                    HUD.Summary.SkipRevardPopup();
                    Application.OpenURL("https://facebook.com/ExampleGamePage/");
                    break;
                // Skin store
                case "SkinStoreStopRot":
                    SkinStore.EndTouch();
                    break;
                case "SkinStoreRot":
                    SkinStore.BeginTouch();
                    break;
                case "StoreSkinPrevious":
                    // Skin paging passes a step of -1 or 1; the swipe handlers call the same
                    // method.
                    SkinStore.ChangePage(-1, false, false);
                    break;
                case "StoreSkinNext":
                    SkinStore.ChangePage(1, false, false);
                    break;
                case "ClassSkins":
                    // Stores -1 in "PlaysAfterSkinSelect" and makes the shown hero the selected
                    // one before moving from screen 1 to skins screen 23.
                    PreviewLabs.PlayerPrefs.SetInt("PlaysAfterSkinSelect", -1);
                    Player.SelPlayer = PlayerId;
                    if (Screens[1].activeInHierarchy)
                    {
                        CloseMenu(23, 1);
                    }
                    SetBg();
                    break;
            }
        }
    }
    
    private MassPackCorridor.StoreGunType GetStoreGunTypeFromMenuString(string _name)
    {
        // Names must match the Konfig gun names exactly, including case and spelling such as "Pump
        // Shootgun". Any other name returns UNKNOWN, which the gold purchase and the full-upgrade
        // loops treat as no match.
        switch(_name)
        {
            case "Glock":
                return MassPackCorridor.StoreGunType.GLOCK;
            case "Desert Eagle":
                return MassPackCorridor.StoreGunType.DESERT_EAGLE;
            case "Revolver":
                return MassPackCorridor.StoreGunType.REVOLVER;
            case "Pump Shootgun":
                return MassPackCorridor.StoreGunType.PUMP_SHOTGUN;
            case "Obrzyn":
                return MassPackCorridor.StoreGunType.SAW_OFF;
            case "SMG":
                return MassPackCorridor.StoreGunType.SMG;
        }
        return MassPackCorridor.StoreGunType.UNKNOWN;
    }
    
    //
    // Popup Windows
    //

    // Open Close
    private void OpenPopupNoButtonWithDelegates(int _titleId, int _titleDescription)
    {
        // Popup 14 has no buttons, so OpenPopup ignores the two label ids passed here. Clearing
        // the closed callback keeps a stale one from firing when this popup closes.
        eventsPopupWindowClosed_ = null;
        OpenPopup(POPUP_WINDOW_NO_BUTTONS, _titleId, _titleDescription, POPUP_WINDOW_TWO_BUTTONS_STANDARD_BUTTON_LEFT_ID, POPUP_WINDOW_TWO_BUTTONS_STANDARD_BUTTON_RIGHT_ID);
    }
    
    /// <summary>
    /// The callback fires from EndClosePopup once the close animation ends, which lets a flow chain
    /// the next step, such as StartVerifyIAP after the purchase loading popup. If popup 14 is not
    /// active, ClosePopup returns at once and the callback stays stored without firing.
    /// </summary>
    private void ClosePopupNoButtonWithDelegates(System.Action<int> _PopupWindowClosed)
    {
        eventsPopupWindowClosed_ = _PopupWindowClosed;
        ClosePopup(POPUP_WINDOW_NO_BUTTONS);
    }
    
    /// <summary>
    /// The press callback runs when the popup's single button is pressed. Callers usually pass one
    /// that closes the popup, such as StandardPopupWindowOneButtonPress.
    /// </summary>
    private void OpenPopupOneButtonWithDelegates(int _titleId, int _titleDescription, int _buttonId, System.Action _PopupWindowOneButtonPress)
    {
        eventsPopupWindowClosed_ = null;
        eventsPopupWindowOneButtonPress_ = _PopupWindowOneButtonPress;
        OpenPopup(POPUP_WINDOW_ONE_BUTTON, _titleId, _titleDescription, _buttonId, POPUP_WINDOW_TWO_BUTTONS_STANDARD_BUTTON_RIGHT_ID);
    }
    
    private void ClosePopupOneButtonWithDelegates(System.Action<int> _PopupWindowClosed)
    {
        eventsPopupWindowClosed_ = _PopupWindowClosed;
        ClosePopup(POPUP_WINDOW_ONE_BUTTON);
    }


    /// <summary>
    /// Same as the one-button version, but for popup 22, whose content is generated separately, so
    /// OpenPopup sets no text for it.
    /// </summary>
    private void OpenPopupOneButtonAppleWatchRewardsWithDelegates(int _titleId, int _titleDescription, int _buttonId, System.Action _PopupWindowOneButtonPress)
    {
        eventsPopupWindowClosed_ = null;
        eventsPopupWindowOneButtonAppleWatchRewardsPress_ = _PopupWindowOneButtonPress;
        OpenPopup(POPUP_WINDOW_ONE_BUTTON_APPLE_WATCH_REWARDS, _titleId, _titleDescription, _buttonId, POPUP_WINDOW_TWO_BUTTONS_STANDARD_BUTTON_RIGHT_ID);
    }
    
    private void ClosePopupOneButtonAppleWatchRewardsWithDelegates(System.Action<int> _PopupWindowClosed)
    {
        eventsPopupWindowClosed_ = _PopupWindowClosed;
        ClosePopup(POPUP_WINDOW_ONE_BUTTON_APPLE_WATCH_REWARDS);
    }
    
    /// <summary>
    /// The right label id goes into OpenPopup's ButtonRight and the left one into ButtonLeft, so
    /// SpecialText[5] shows the right label and SpecialText[6] the left one.
    /// </summary>
    private void OpenPopupTwoButtonsWithDelegates(int _titleId, int _titleDescription, int _buttonLeftId, int _buttonRightId, System.Action _PopupWindowTwoButtonPressLeft, System.Action _PopupWindowTwoButtonPressRight)
    {
        eventsPopupWindowClosed_ = null;
        eventsPopupWindowTwoButtonPressLeft_ = _PopupWindowTwoButtonPressLeft;
        eventsPopupWindowTwoButtonPressRight_ = _PopupWindowTwoButtonPressRight;
        OpenPopup(POPUP_WINDOW_TWO_BUTTONS, _titleId, _titleDescription, _buttonRightId, _buttonLeftId);
    }
    
    private void  ClosePopupTwoButtonsWithDelegates(System.Action<int> _PopupWindowClosed)
    {
        eventsPopupWindowClosed_ = _PopupWindowClosed;
        ClosePopup(POPUP_WINDOW_TWO_BUTTONS);
    }

    // One Button
    private void PopupWindowOneButtonPress()
    {
        // The callback runs before the field is cleared. A callback that registered a new press
        // callback for this same button would have it erased; the handlers in this class only set
        // the closed callback.
        if (eventsPopupWindowOneButtonPress_ != null)
        {
            eventsPopupWindowOneButtonPress_();
        }
        eventsPopupWindowOneButtonPress_ = null;
    }

    // One Button Apple Watch Rewards
    private void PopupWindowOneButtonAppleWatchRewardsPress()
    {
        if (eventsPopupWindowOneButtonAppleWatchRewardsPress_ != null)
        {
            eventsPopupWindowOneButtonAppleWatchRewardsPress_();
        }
        eventsPopupWindowOneButtonAppleWatchRewardsPress_ = null;
    }

    // Two Buttons
    private void PopupWindowTwoButtonPressLeft()
    {
        if (eventsPopupWindowTwoButtonPressLeft_ != null)
        {
            eventsPopupWindowTwoButtonPressLeft_();
        }
        eventsPopupWindowTwoButtonPressLeft_ = null;
    }
    
    /// <summary>
    /// Same pattern for the right button; the left-button handler above behaves the same.
    /// </summary>
    private void PopupWindowTwoButtonPressRight()
    {
        if (eventsPopupWindowTwoButtonPressRight_ != null)
        {
            eventsPopupWindowTwoButtonPressRight_();
        }
        eventsPopupWindowTwoButtonPressRight_ = null;
    }
    
    // Closed
    private void PopupWindowClosed(int _id)
    {
        // Anything the callback stores in eventsPopupWindowClosed_, for example through a
        // Close*WithDelegates call, is wiped by the assignment after it returns. Opening a new
        // popup from the callback is unaffected because Open* clears this field anyway.
        if (eventsPopupWindowClosed_ != null)
        {
            eventsPopupWindowClosed_(_id);
        }
        eventsPopupWindowClosed_ = null;
    }
    
    /// <summary>
    /// A ready-made press callback that closes popup 15 with no follow-up.
    /// </summary>
    private void StandardPopupWindowOneButtonPress()
    {
        ClosePopupOneButtonWithDelegates(null);
    }
    
    private void StandardPopupWindowTwoButtonsPress()
    {
        ClosePopupTwoButtonsWithDelegates(null);
    }
    
    //
    // Mass Pack
    //
    // Show free coins movie
    
    public void ShowFreeCoinsMovie()
    {
        // Opens the loading popup and sets Ads, which blocks buttons and swipes until a callback
        // clears it. "MovieAdsShowed" counts attempts, not completed views. Success adds coins, an
        // error shows a one-button popup, and closing the ad dismisses the loading popup.
        OpenPopupNoButtonWithDelegates(POPUP_WINDOW_TEXT_ID_FREE_COINS_LOADING_TITLE, POPUP_WINDOW_TEXT_ID_FREE_COINS_LOADING_DESCRIPTION);
        Ads = true;
        Debug.LogWarning("Show ads");
        PreviewLabs.PlayerPrefs.SetInt("MovieAdsShowed", PreviewLabs.PlayerPrefs.GetInt("MovieAdsShowed", 0) + 1);
        MassPack.FreeCoinsShow(ShowFreeCoinsMovieSuccess, ShowFreeCoinsMovieError, EventMassPackFreeCoinsShowClose);
    }

    public void ShowFreeCoinsMovieTapjoy()
    {
        OpenPopupNoButtonWithDelegates(POPUP_WINDOW_TEXT_ID_FREE_COINS_LOADING_TITLE, POPUP_WINDOW_TEXT_ID_FREE_COINS_LOADING_DESCRIPTION);
        Ads = true;
        Debug.LogWarning("Show ads");
        PreviewLabs.PlayerPrefs.SetInt("MovieAdsShowed", PreviewLabs.PlayerPrefs.GetInt("MovieAdsShowed", 0) + 1);
        MassPack.FreeCoinsShowTapjoy(ShowFreeCoinsMovieSuccess, ShowFreeCoinsMovieError, EventMassPackFreeCoinsShowClose);
    }

    public void ShowFreeCoinsMovieSummary()
    {
        // Reset first so the result of a previous ad cannot leak into this one. The success
        // callback only records the result, and the close callback decides what happens.
        SummaryMovieSuccess = false;
        OpenPopupNoButtonWithDelegates(POPUP_WINDOW_TEXT_ID_FREE_COINS_LOADING_TITLE, POPUP_WINDOW_TEXT_ID_FREE_COINS_LOADING_DESCRIPTION);
        Ads = true;
        Debug.LogWarning("Show ads");
        PreviewLabs.PlayerPrefs.SetInt("MovieAdsShowed", PreviewLabs.PlayerPrefs.GetInt("MovieAdsShowed", 0) + 1);
        MassPack.FreeCoinsShow(ShowFreeCoinsMovieSummarySuccess, ShowFreeCoinsMovieSummaryError, EventMassPackFreeCoinsSummaryShowClose);
    }
    
    private void ShowFreeCoinsMovieSuccess(int _coinsAdded = 0)
    {
        // Ads is cleared before re-entering RunFunction, whose guard would otherwise drop
        // PopupNoCoinsClose. That case does nothing unless popup 11 is showing.
        Ads = false;
        Player.Data.AddCoins(_coinsAdded);
        RefreshCurrentRations();
        RunFunction("PopupNoCoinsClose");
    }
    
    private void ShowFreeCoinsMovieError(int _errorCode)
    {
        Ads = false;
        Debug.LogError("error");
        // Waits for the loading popup to finish closing before opening the error popup, because
        // both use popup slots and animations.
        ClosePopupNoButtonWithDelegates(ShowFreeCoinsMovieErrorShowPopup);
    }
    
    private void ShowFreeCoinsMovieErrorShowPopup(int _id)
    {
        // Chooses between the no-ads and no-internet descriptions depending on the connection; the
        // title and button stay the same.
        if (MassPack.IsInternetConnection())
        {
            OpenPopupOneButtonWithDelegates(POPUP_WINDOW_TEXT_ID_FREE_COINS_NO_ADS_TITLE, POPUP_WINDOW_TEXT_ID_FREE_COINS_NO_ADS_DESCRIPTION, POPUP_WINDOW_TEXT_ID_FREE_COINS_NO_ADS_BUTTON, StandardPopupWindowOneButtonPress);
        }
        else
        {
            OpenPopupOneButtonWithDelegates(POPUP_WINDOW_TEXT_ID_FREE_COINS_NO_ADS_TITLE, POPUP_WINDOW_TEXT_ID_FREE_COINS_NO_INTERNET_DESCRIPTION, POPUP_WINDOW_TEXT_ID_FREE_COINS_NO_ADS_BUTTON, StandardPopupWindowOneButtonPress);
        }
    }

    public void ShowSkinRentMovie()
    {
        // Shares the free-coin error and close handlers. Only success differs: it forwards
        // "RentSuccess" to the skin store instead of adding coins.
        OpenPopupNoButtonWithDelegates(POPUP_WINDOW_TEXT_ID_SKINS_LOADING_TITLE, POPUP_WINDOW_TEXT_ID_SKINS_LOADING_DESCRIPTION);
        Ads = true;
        Debug.LogWarning("Show ads");
        PreviewLabs.PlayerPrefs.SetInt("MovieAdsShowed", PreviewLabs.PlayerPrefs.GetInt("MovieAdsShowed", 0) + 1);
        MassPack.FreeCoinsShow(ShowSkinRentMovieSuccess, ShowFreeCoinsMovieError, EventMassPackFreeCoinsShowClose);
    }

    private void ShowSkinRentMovieSuccess(int _coinsAdded = 0)
    {
        Ads = false;
        SkinStore.RunFunction("RentSuccess");
    }

    private void EventMassPackFreeCoinsShowClose(int _closeCode)
    {
        // Runs when the ad closes, after success or not, and dismisses the loading popup.
        Ads = false;
        ClosePopupNoButtonWithDelegates(null);
    }
    
    private void ShowFreeCoinsMovieSummarySuccess(int _coinsAdded = 0)
    {
        Debug.Log("Movie success");
        SummaryMovieSuccess = true;
    }
    
    private void ShowFreeCoinsMovieSummaryError(int _errorCode)
    {
        // Marks failure so that CloseSummaryPopupClose, reached through the error popup's button,
        // runs SecondChanceMovieFail.
        Ads = false;
        SummaryMovieSuccess = false;
        Debug.LogError("error");
        ClosePopupNoButtonWithDelegates(ShowFreeCoinsMovieSummaryErrorShowPopup);
    }
    
    private void ShowFreeCoinsMovieSummaryErrorShowPopup(int _id)
    {
        Ads = false;
        if (MassPack.IsInternetConnection())
        {
            // The button's callback, CloseSummaryErrorPopup, closes this popup and then reports
            // the second-chance result.
            OpenPopupOneButtonWithDelegates(POPUP_WINDOW_TEXT_ID_FREE_COINS_NO_ADS_TITLE, POPUP_WINDOW_TEXT_ID_FREE_COINS_NO_ADS_DESCRIPTION, POPUP_WINDOW_TEXT_ID_FREE_COINS_NO_ADS_BUTTON, CloseSummaryErrorPopup);
        }
        else
        {
            OpenPopupOneButtonWithDelegates(POPUP_WINDOW_TEXT_ID_FREE_COINS_NO_ADS_TITLE, POPUP_WINDOW_TEXT_ID_FREE_COINS_NO_INTERNET_DESCRIPTION, POPUP_WINDOW_TEXT_ID_FREE_COINS_NO_ADS_BUTTON, CloseSummaryErrorPopup);
        }
    }

    private void EventMassPackFreeCoinsSummaryShowClose(int _closeCode)
    {
        Debug.Log("Movie close");
        Ads = false;
        // Both the normal close and the error popup end in CloseSummaryPopupClose, so the
        // second-chance result is reported exactly once per path.
        ClosePopupNoButtonWithDelegates(CloseSummaryPopupClose);
    }
    
    private void CloseSummaryErrorPopup()
    {
        Ads = false;
        Debug.Log("Movie popup error");
        ClosePopupOneButtonWithDelegates(CloseSummaryPopupClose);
    }
    
    private void CloseSummaryPopupClose(int id = 0)
    {
        // Clears Ads before calling RunFunction so its guard lets the success or fail case
        // through.
        Ads = false;

        Debug.Log("Movie popup close");
        if (SummaryMovieSuccess)
        {
            RunFunction("SecondChanceMovieSuccess");
        }
        else
        {
            RunFunction("SecondChanceMovieFail");
        }
    }
    
    // Buy ration pack IAP
    private void BuyProduct(string _id)
    {
        // Purchase chain: loading popup → store purchase → on success the popup closes and
        // StartVerifyIAP opens a verification popup → server verification → PurchaseIap grants the
        // product. A store error just closes the loading popup.
        OpenPopupNoButtonWithDelegates(POPUP_WINDOW_TEXT_ID_BUY_IAP_LOADING_TITLE, POPUP_WINDOW_TEXT_ID_BUY_IAP_LOADING_DESCRIPTION);
        MassPack.IAPBuyProduct(_id, EventMassPackIAPBuyProductSuccess, EventMassPackIAPBuyProductError);
    }

    private void EventMassPackIAPBuyProductSuccess(string _id)
    {
        QuaneRen.Log("EventMassPackIAPBuyProductSuccess _id: " + _id);
        ClosePopupNoButtonWithDelegates(StartVerifyIAP);
    }
    
    private void EventMassPackIAPBuyProductError(string _id, int _errorCode)
    {
        QuaneRen.Log("EventMassPackIAPBuyProductError _id: " + _id + " _errorCode: " + _errorCode);
        ClosePopupNoButtonWithDelegates(null);
    }

    /// <summary>
    /// Also the retry target: VerivyIapErrorPressRepeat passes it as the closed callback, so a
    /// retry runs the whole verification again after the error popup closes.
    /// </summary>
    private void StartVerifyIAP(int _menuId)
    {
        OpenPopupNoButtonWithDelegates(POPUP_WINDOW_TEXT_ID_VERIFY_IAP_LOADING_TITLE, POPUP_WINDOW_TEXT_ID_VERIFY_IAP_LOADING_DESCRIPTION);
        MassPackCorridor.ServerVerifyIapPurchase(EventMassPackVerifyIapPurchaseSuccess, EventMassPackVerifyIapPurchaseError);
    }

    private void EventMassPackVerifyIapPurchaseSuccess(string _id)
    {
        // The product is granted before the popup closes, so counters are already updated when the
        // menu becomes usable again.
        QuaneRen.Log("MassPackTest EventMassPackVerifyIapPurchaseSuccess _id: " + _id);
        PurchaseIap(_id);
        ClosePopupNoButtonWithDelegates(null);
    }
    
    private void EventMassPackVerifyIapPurchaseError(string _id, int _errorCode, string _errorText)
    {
        QuaneRen.Log("MassPackTest EventMassPackVerifyIapPurchaseError _id: " + _id + " _errorCode: " + _errorCode + " _errorText: " + _errorText);
        ClosePopupNoButtonWithDelegates(VerivyIapErrorShowPopup);
    }
    
    private void VerivyIapErrorShowPopup(int _menuId)
    {
        // The left button retries verification and the right one only closes the popup, leaving
        // the purchase unverified and ungranted.
        OpenPopupTwoButtonsWithDelegates(POPUP_WINDOW_TEXT_ID_VERIFY_IAP_TITLE, POPUP_WINDOW_TEXT_ID_VERIFY_IAP_DESCRIPTION, POPUP_WINDOW_TEXT_ID_VERIFY_IAP_BUTTON_LEFT, POPUP_WINDOW_TEXT_ID_VERIFY_IAP_BUTTON_RIGHT, VerivyIapErrorPressRepeat, StandardPopupWindowTwoButtonsPress);
    }
    
    private void VerivyIapErrorPressRepeat()
    {
        ClosePopupTwoButtonsWithDelegates(StartVerifyIAP);
    }

    private void PurchaseIap(string _id)
    {
        // Products unknown to MassPack are ignored. For known ids, the amounts come from
        // MassPackCorridor store data, not from this class.
        MassPack.MassPackIAPProduct iapProduct = MassPack.GetIAPProduct(_id);

        if(iapProduct == null)
        {
            return;
        }

        switch(iapProduct.id_)
        {
            // Ration packs
            case "Small Ration Pack":
                // Ration packs add the pack's configured coin amount and flush. A pack missing
                // from the store data grants nothing.
                MassPackCorridor.StoreRationPack smallRationPack = MassPackCorridor.GetStoreRationPack("Small Ration Pack");
                if(smallRationPack != null)
                {
                    int rations = smallRationPack.rations_;
                    Player.Data.AddCoins(rations);
                    UpdateRationsButts();
                    PreviewLabs.PlayerPrefs.Flush();
                }
                break;
            case "Medium Ration Pack":
                MassPackCorridor.StoreRationPack mediumRationPack = MassPackCorridor.GetStoreRationPack("Medium Ration Pack");
                if(mediumRationPack != null)
                {
                    int rations = mediumRationPack.rations_;
                    Player.Data.AddCoins(rations);
                    UpdateRationsButts();
                    PreviewLabs.PlayerPrefs.Flush();
                }
                break;
            case "Big Ration Pack":
                MassPackCorridor.StoreRationPack bigRationPack = MassPackCorridor.GetStoreRationPack("Big Ration Pack");
                if(bigRationPack != null)
                {
                    int rations = bigRationPack.rations_;
                    Player.Data.AddCoins(rations);
                    UpdateRationsButts();
                    PreviewLabs.PlayerPrefs.Flush();
                }
                break;
            case "Large Ration Pack":
                MassPackCorridor.StoreRationPack largeRationPack = MassPackCorridor.GetStoreRationPack("Large Ration Pack");
                if(largeRationPack != null)
                {
                    int rations = largeRationPack.rations_;
                    Player.Data.AddCoins(rations);
                    UpdateRationsButts();
                    PreviewLabs.PlayerPrefs.Flush();
                }
                break;
            case "Epic Ration Pack":
                MassPackCorridor.StoreRationPack epicRationPack = MassPackCorridor.GetStoreRationPack("Epic Ration Pack");
                if(epicRationPack != null)
                {
                    int rations = epicRationPack.rations_;
                    Player.Data.AddCoins(rations);
                    UpdateRationsButts();
                    PreviewLabs.PlayerPrefs.Flush();
                }
                break;
            // Gun upgrades
            case "Glock Full Upgrade":
                // Finds the first configured gun whose name maps to this type and raises its level
                // until MaxGunLevel reports true, which relies on AddGunLevel eventually reaching
                // that maximum. The gun page redraws only when the store is visible. The other
                // full-upgrade cases repeat this with their own types.
                for(int gun = 0; gun < Konfig.Guns.Length; ++gun)
                {
                    MassPackCorridor.StoreGunType storeGunType = GetStoreGunTypeFromMenuString(Konfig.Guns[gun].Name);
                    if(storeGunType == MassPackCorridor.StoreGunType.GLOCK)
                    {
                        // Unlock all upgrades to max level
                        while(Konfig.MaxGunLevel(gun) == false)
                        {
                            Konfig.AddGunLevel(gun);
                        }
                        Player.SFXManager.PlayMenu(5, 0);
                        if(GunsStore.gameObject.activeInHierarchy)
                        {
                            GunsStore.ChangeGunPage(GunsStore.SelectedGun, true);
                        }
                        break;
                    }
                }
                break;
            case "Pump Shotgun Full Upgrade":
                for(int gun = 0; gun < Konfig.Guns.Length; ++gun)
                {
                    MassPackCorridor.StoreGunType storeGunType = GetStoreGunTypeFromMenuString(Konfig.Guns[gun].Name);
                    if(storeGunType == MassPackCorridor.StoreGunType.PUMP_SHOTGUN)
                    {
                        // Unlock all upgrades to max level
                        while(Konfig.MaxGunLevel(gun) == false)
                        {
                            Konfig.AddGunLevel(gun);
                        }
                        Player.SFXManager.PlayMenu(5, 0);
                        if(GunsStore.gameObject.activeInHierarchy)
                        {
                            GunsStore.ChangeGunPage(GunsStore.SelectedGun, true);
                        }
                        break;
                    }
                }
                break;
            case "Smg Full Upgrade":
                for(int gun = 0; gun < Konfig.Guns.Length; ++gun)
                {
                    MassPackCorridor.StoreGunType storeGunType = GetStoreGunTypeFromMenuString(Konfig.Guns[gun].Name);
                    if(storeGunType == MassPackCorridor.StoreGunType.SMG)
                    {
                        // Unlock all upgrades to max level
                        while(Konfig.MaxGunLevel(gun) == false)
                        {
                            Konfig.AddGunLevel(gun);
                        }
                        Player.SFXManager.PlayMenu(5, 0);
                        if(GunsStore.gameObject.activeInHierarchy)
                        {
                            GunsStore.ChangeGunPage(GunsStore.SelectedGun, true);
                        }
                        break;
                    }
                }
                break;
            case "Revolver Full Upgrade":
                for(int gun = 0; gun < Konfig.Guns.Length; ++gun)
                {
                    MassPackCorridor.StoreGunType storeGunType = GetStoreGunTypeFromMenuString(Konfig.Guns[gun].Name);
                    if(storeGunType == MassPackCorridor.StoreGunType.REVOLVER)
                    {
                        // Unlock all upgrades to max level
                        while(Konfig.MaxGunLevel(gun) == false)
                        {
                            Konfig.AddGunLevel(gun);
                        }
                        Player.SFXManager.PlayMenu(5, 0);
                        if(GunsStore.gameObject.activeInHierarchy)
                        {
                            GunsStore.ChangeGunPage(GunsStore.SelectedGun, true);
                        }
                        break;
                    }
                }
                break;
            case "Desert Eagle Full Upgrade":
                for(int gun = 0; gun < Konfig.Guns.Length; ++gun)
                {
                    MassPackCorridor.StoreGunType storeGunType = GetStoreGunTypeFromMenuString(Konfig.Guns[gun].Name);
                    if(storeGunType == MassPackCorridor.StoreGunType.DESERT_EAGLE)
                    {
                        // Unlock all upgrades to max level
                        while(Konfig.MaxGunLevel(gun) == false)
                        {
                            Konfig.AddGunLevel(gun);
                        }
                        Player.SFXManager.PlayMenu(5, 0);
                        if(GunsStore.gameObject.activeInHierarchy)
                        {
                            GunsStore.ChangeGunPage(GunsStore.SelectedGun, true);
                        }
                        break;
                    }
                }
                break;
            case "Saw Off Full Upgrade":
                for(int gun = 0; gun < Konfig.Guns.Length; ++gun)
                {
                    MassPackCorridor.StoreGunType storeGunType = GetStoreGunTypeFromMenuString(Konfig.Guns[gun].Name);
                    if(storeGunType == MassPackCorridor.StoreGunType.SAW_OFF)
                    {
                        // Unlock all upgrades to max level
                        while(Konfig.MaxGunLevel(gun) == false)
                        {
                            Konfig.AddGunLevel(gun);
                        }
                        Player.SFXManager.PlayMenu(5, 0);
                        if(GunsStore.gameObject.activeInHierarchy)
                        {
                            GunsStore.ChangeGunPage(GunsStore.SelectedGun, true);
                        }
                        break;
                    }
                }
                break;

            // Store bundles
            case "Hot Deal":
            case "Ad Free":
            case "Double Rations":
                // Find where the bundle is
                for(int j = 0; j < Konfig.StoreKitData_.Length; ++j)
                {
                    // The kit whose iapId_ matches the product id is granted through
                    // StoreBuyKitSuccessful, the same path a kit bought with coins takes.
                    if(iapProduct.id_.Equals(Konfig.StoreKitData_[j].iapId_))
                    {
                        StoreBuyKitSuccessful(j);
                        break;
                    }
                }
                break;
        }
    }
    
    // Restore IAP
    private void StartRestoreIap()
    {
        // Restore chain: restore with the store, close the loading popup, then verify products one
        // by one from index 0, granting each verified product and advancing. For example, with two
        // restorable products, indices 0 and 1 are granted and index 2 returns no data, which
        // closes the popup.
        restoreProductId_ = 0;
        OpenPopupNoButtonWithDelegates(POPUP_WINDOW_TEXT_ID_RESTORE_IAP_LOADING_TITLE, POPUP_WINDOW_TEXT_ID_RESTORE_IAP_LOADING_DESCRIPTION);
        MassPack.IAPRestoreProducts(EventMassPackIAPRestoreProductSuccess, EventMassPackIAPRestoreProductError);
    }
    
    private void EventMassPackIAPRestoreProductSuccess()
    {
        QuaneRen.Log("EventMassPackIAPRestoreProductSuccess");
        // Verification starts only after the loading popup has finished closing, through the
        // closed callback.
        ClosePopupNoButtonWithDelegates(StartVerifyIAPRestore);
    }
    
    private void EventMassPackIAPRestoreProductError(int _errorCode)
    {
        QuaneRen.Log("EventMassPackIAPRestoreProductError _errorCode: " + _errorCode);
        ClosePopupNoButtonWithDelegates(null);
    }
    
    private void StartVerifyIAPRestore(int _menuId)
    {
        // When MassPack has no product at the current index, the chain stops here without opening
        // a popup; the loading popup is already closed at this point.
        bool getData = MassPack.SetActiveIAPRestore(restoreProductId_);
        if(getData == false)
        {
            return;
        }
        OpenPopupNoButtonWithDelegates(POPUP_WINDOW_TEXT_ID_RESTORE_VERIFY_IAP_LOADING_TITLE, POPUP_WINDOW_TEXT_ID_RESTORE_VERIFY_IAP_LOADING_DESCRIPTION);
        MassPackCorridor.ServerVerifyIapPurchase(EventMassPackRestoreVerifyIapPurchaseSuccess, EventMassPackRestoreVerifyIapPurchaseError);
    }
    
    private void EventMassPackRestoreVerifyIapPurchaseSuccess(string _id)
    {
        QuaneRen.Log("MassPackTest EventMassPackRestoreVerifyIapPurchaseSuccess _id: " + _id);
        // Grants the product and immediately verifies the next index under the same verification
        // popup. It closes that popup only when no data is left.
        PurchaseIap(_id);
        restoreProductId_ = restoreProductId_ + 1;
        bool getData = MassPack.SetActiveIAPRestore(restoreProductId_);
        if(getData == false)
        {
            ClosePopupNoButtonWithDelegates(null);
            return;
        }
        else
        {
            MassPackCorridor.ServerVerifyIapPurchase(EventMassPackRestoreVerifyIapPurchaseSuccess, EventMassPackRestoreVerifyIapPurchaseError);
        }
    }
    
    private void EventMassPackRestoreVerifyIapPurchaseError(string _id, int _errorCode, string _errorText)
    {
        QuaneRen.Log("MassPackTest EventMassPackRestoreVerifyIapPurchaseError _id: " + _id + " _errorCode: " + _errorCode + " _errorText: " + _errorText);
        // After the popup closes, the user chooses between retrying this index and skipping to the
        // next.
        ClosePopupNoButtonWithDelegates(RestoreVerivyIapErrorShowPopup);
    }
    
    private void RestoreVerivyIapErrorShowPopup(int _menuId)
    {
        OpenPopupTwoButtonsWithDelegates(POPUP_WINDOW_TEXT_ID_RESTORE_VERIFY_IAP_TITLE, POPUP_WINDOW_TEXT_ID_RESTORE_VERIFY_IAP_DESCRIPTION, POPUP_WINDOW_TEXT_ID_RESTORE_VERIFY_IAP_BUTTON_LEFT, POPUP_WINDOW_TEXT_ID_RESTORE_VERIFY_IAP_BUTTON_RIGHT, RestoreVerivyIapErrorPressRepeat, RestoreVerivyIapErrorPressNext);
    }
    
    private void RestoreVerivyIapErrorPressRepeat()
    {
        ClosePopupTwoButtonsWithDelegates(StartVerifyIAPRestore);
    }
    
    private void RestoreVerivyIapErrorPressNext()
    {
        // Skips the failed product by advancing the index before StartVerifyIAPRestore runs again.
        restoreProductId_ = restoreProductId_ + 1;
        ClosePopupTwoButtonsWithDelegates(StartVerifyIAPRestore);
    }
    
    // Game Center
    private void ShowGameCenterAchievements()
    {
        // The achievements and leaderboards calls share one error handler, so both show the same
        // error popup.
        MassPack.GameCenterShowAchievements(EventMassPackGameCenterShowAchievementsSuccess, EventMassPackGameCenterShowAchievementsError);
    }

    // Leaderboards
    private void ShowGameCenterLeaderboards()
    {
        MassPack.GameCenterShowLeaderboards(EventMassPackGameCenterShowLeaderboardsSuccess, EventMassPackGameCenterShowAchievementsError);
    }

    private void EventMassPackGameCenterShowAchievementsSuccess()
    {
        
    }
    
    // Leaderboards
    private void EventMassPackGameCenterShowLeaderboardsSuccess(string info)
    {

    }

    private void EventMassPackGameCenterShowAchievementsError(int _errorCode)
    {
        // OpenPopup writes the raw texts first, so the "$score_platform$" placeholder is replaced
        // afterwards in the title and description. Text 60 is the default platform name, and two
        // MassPack platform checks pick 108 or 107 instead.
        OpenPopupOneButtonWithDelegates(POPUP_WINDOW_TEXT_ID_GAME_CENTER_ERROR_TITLE, POPUP_WINDOW_TEXT_ID_GAME_CENTER_ERROR_DESCRIPTION, POPUP_WINDOW_TEXT_ID_GAME_CENTER_ERROR_BUTTON, StandardPopupWindowOneButtonPress);
        string platform = LocText.Menu[LocText.LangId].Texts[60];
        if(MassPack.IsDevicePlatformAmazon())
        {
            platform = LocText.Menu[LocText.LangId].Texts[108];
        }
        else if(MassPack.IsDevicePlatformAndroid())
        {
            platform = LocText.Menu[LocText.LangId].Texts[107];
        }
        SpecialText[2].text = SpecialText[2].text.Replace("$score_platform$", platform);
        SpecialTextLines[1].String = SpecialTextLines[1].String.Replace("$score_platform$", platform);
        SpecialTextLines[1].UpdateText();
    }
    
    private void RefreshCurrentRations()
    {
        // Only counters that exist and are visible animate. Counter 3 shows the balance minus all
        // equipped perk prices, with true as the second argument, unlike UpdateRationsButts, which
        // passes false and also updates hidden counters.
        for(int i = 0; i < MoreRationsButts.Length; ++i)
        {
            if(MoreRationsButts[i] != null)
            {
                if(MoreRationsButts[i].gameObject != null)
                {
                    if(MoreRationsButts[i].gameObject.activeInHierarchy)
                    {
                        if(i == 3)
                        {
                            MoreRationsButts[3].AnimateToDiference(-Player.Data.PriceOfAllEquipedPerks(), true);
                        }
                        else
                        {
                            MoreRationsButts[i].AnimateToCurrent();
                        }
                    }
                }
            }
        }
    }
    
    private void StoreBuyKit(int _kitId)
    {
        QuaneRen.Log("StoreBuyKit: " + _kitId);
        // Kit types, in the order checked: a kit whose first element is RESTORE starts a restore;
        // a coin price above 0 is paid from the balance; otherwise a non-empty IAP id starts a
        // purchase. A kit with none of these does nothing. For example, with a price of 200 and
        // 150 coins, popup 11 opens with message 2; with 250 coins, 50 remain and the kit is
        // granted.
        if(_kitId >= Konfig.StoreKitData_.Length)
        {
            return;
        }
        bool isRestore = false;
        int ratioonPrice = Konfig.StoreKitData_[_kitId].rationsPrice_;

        if(Konfig.StoreKitData_[_kitId].elementData_.Length > 0 
            && Konfig.StoreKitData_[_kitId].elementData_[0].type_ == MassPackCorridor.StoreItemType.RESTORE)
        {
            isRestore = true;
        }

        if(isRestore)
        {
            StartRestoreIap();
        }
        else if(ratioonPrice > 0)
        {
            if(PreviewLabs.PlayerPrefs.GetInt("Coins", 0) < ratioonPrice)
            {
                Debug.Log("no coins");
                OpenMenu(11, false);
                PopupNoCoinsText.ShowText(2);
            }
            else
            {
                Data.AddCoins(-ratioonPrice);
                Player.SFXManager.PlayMenu(5, 0);
                RefreshCurrentRations();
                StoreBuyKitSuccessful(_kitId);
            }
        }
        else if(string.IsNullOrEmpty(Konfig.StoreKitData_[_kitId].iapId_) == false)
        {
            OpenPopupNoButtonWithDelegates(POPUP_WINDOW_TEXT_ID_BUY_IAP_LOADING_TITLE, POPUP_WINDOW_TEXT_ID_BUY_IAP_LOADING_DESCRIPTION);
            MassPack.IAPBuyProduct(Konfig.StoreKitData_[_kitId].iapId_, EventMassPackIAPBuyProductSuccess, EventMassPackIAPBuyProductError);
        }
    }
    
    private void StoreBuyKitSuccessful(int _kitId)
    {
        // Each element with a positive amount is granted according to its type, and elements with
        // an amount of 0 or less are skipped. For example, RATIONS 500, SECOND_CHANCE 2 and
        // AD_FREE 0 add 500 coins and two owned second chances and leave ad-free off. One flush at
        // the end persists all of it.
        if(_kitId >= Konfig.StoreKitData_.Length)
        {
            return;
        }

        int amount = 0;
        for(int i = 0; i < Konfig.StoreKitData_[_kitId].elementData_.Length; ++i)
        {
            amount = Konfig.StoreKitData_[_kitId].elementData_[i].amount_;

            if(amount <= 0)
            {
                continue;
            }
            switch(Konfig.StoreKitData_[_kitId].elementData_[i].type_)
            {
                case MassPackCorridor.StoreItemType.RATIONS:
                    StoreBuyRations(amount);
                    break;
                case MassPackCorridor.StoreItemType.SECOND_CHANCE:
                    StoreBuySecondChance(amount);
                    break;
                case MassPackCorridor.StoreItemType.PERK_START_WITH_GUN:
                    StoreBuyPerkStartWithGun(amount);
                    break;
                case MassPackCorridor.StoreItemType.PERK_LASER_TRIP_MINE:
                    StoreBuyPerkLaserTripMine(amount);
                    break;
                case MassPackCorridor.StoreItemType.PERK_MORE_BULLETS:
                    StoreBuyPerkMoreBullets(amount);
                    break;
                case MassPackCorridor.StoreItemType.PERK_HEADSTART:
                    StoreBuyPerkHeadstart(amount);
                    break;
                case MassPackCorridor.StoreItemType.PERK_PRECISION:
                    StoreBuyPerkPrecision(amount);
                    break;
                case MassPackCorridor.StoreItemType.AD_FREE:
                    StoreBuyAdFree(amount);
                    break;
                case MassPackCorridor.StoreItemType.DOUBLE_RATIONS:
                    StoreBuyDoubleRations(amount);
                    break;
            }
        }
        PreviewLabs.PlayerPrefs.Flush();
    }
    
    /// <summary>
    /// Adds coins and refreshes visible counters. It is also used for daily rewards.
    /// </summary>
    public void StoreBuyRations(int _amount)
    {
        Data.AddCoins(_amount);
        RefreshCurrentRations();
    }
    
    public void StoreBuySecondChance(int _amount)
    {
        // SecoundChanceAnim consumes these owned chances before charging coins.
        PreviewLabs.PlayerPrefs.SetInt("SecondChanceOwned", PreviewLabs.PlayerPrefs.GetInt("SecondChanceOwned", 0) + _amount);
    }
    
    public void StoreBuyPerkStartWithGun(int _amount)
    {
        // The perk helpers only add to counters and do not flush. StoreBuyKitSuccessful flushes
        // after granting a whole kit.
        PreviewLabs.PlayerPrefs.SetInt("PerkStartGun", PreviewLabs.PlayerPrefs.GetInt("PerkStartGun", 0) + _amount);
    }
    
    public void StoreBuyPerkLaserTripMine(int _amount)
    {
        PreviewLabs.PlayerPrefs.SetInt("PerkLaserTrip", PreviewLabs.PlayerPrefs.GetInt("PerkLaserTrip", 0) + _amount);
    }
    
    public void StoreBuyPerkMoreBullets(int _amount)
    {
        PreviewLabs.PlayerPrefs.SetInt("PerkMoreBullets", PreviewLabs.PlayerPrefs.GetInt("PerkMoreBullets", 0) + _amount);
    }
    
    public void StoreBuyPerkHeadstart(int _amount)
    {
        PreviewLabs.PlayerPrefs.SetInt("PerkHeadStart", PreviewLabs.PlayerPrefs.GetInt("PerkHeadStart", 0) + _amount);
    }
    
    public void StoreBuyPerkPrecision(int _amount)
    {
        PreviewLabs.PlayerPrefs.SetInt("PerkPrecision", PreviewLabs.PlayerPrefs.GetInt("PerkPrecision", 0) + _amount);
    }
    
    public void StoreBuyAdFree(int _amount)
    {
        // The amount is ignored because the flag is simply set to 1. StoreBuyKitSuccessful calls
        // this only when the amount is positive.
        PreviewLabs.PlayerPrefs.SetInt("AdFree", 1);
        MassPackCorridorActions.EventPlayerBuyAdFree();
    }
    
    public void StoreBuyDoubleRations(int _amount)
    {
        PreviewLabs.PlayerPrefs.SetInt("DoubleRations", 1);
        PreviewLabs.PlayerPrefs.Flush();
        MassPackCorridorActions.EventPlayerBuyDoubleRations();
    }
    
    public static bool IsAdFree()
    {
        // Any positive stored value counts, so the flag works whether it was written as 1 or as a
        // larger count.
        return (PreviewLabs.PlayerPrefs.GetInt("AdFree", 0) > 0);
    }
    
    public static bool IsDoubleRations()
    {
        return (PreviewLabs.PlayerPrefs.GetInt("DoubleRations", 0) > 0);
    }
    
    
    // Facebook
    private void EventMassPackFacebookLoginSuccess()
    {
        // Facebook results are forwarded unchanged to MassPackCorridorActions.
        MassPackCorridorActions.EventMassPackFacebookLoginSuccess();
    }
    
    private void EventMassPackFacebookLoginError(int _errorCode)
    {
        MassPackCorridorActions.EventMassPackFacebookLoginError(_errorCode);
    }
    
    private void EventMassPackFacebookLogoutSuccess()
    {
        MassPackCorridorActions.EventMassPackFacebookLogoutSuccess();
    }

    public void ShowCollectDailyReward()
    {
        // Offline, a one-button popup opens and its button closes the daily menu. Online, the
        // request is sent and the daily menu closes right away without waiting for the server. The
        // coins arrive later in the success callback.
        if(MassPack.IsInternetConnection() == false)
        {
            OpenPopupOneButtonWithDelegates(POPUP_WINDOW_TEXT_ID_COLLECT_DAILY_REWARD_NO_INTERNET_TITLE, POPUP_WINDOW_TEXT_ID_COLLECT_DAILY_REWARD_NO_INTERNET_DESCRIPTION, POPUP_WINDOW_TEXT_ID_COLLECT_DAILY_REWARD_NO_INTERNET_BUTTON, ShowCollectDailyRewardNoInternetClick);
        }
        else
        {
            MassPackCorridor.ServerCollectDailyReward(EventMassPackCorridorServerCollectDailyRewardSuccess, EventMassPackCorridorServerCollectDailyRewardError);
            SetMainMenuDailyButtonVisibility();
            CloseDailyCollectRationsMenu();
        }
    }
    
    private void EventMassPackCorridorServerCollectDailyRewardSuccess(int _coinsAdded)
    {
        // The balance is read before adding so that the coin animation counts up from the old
        // value.
        int rationsBeforeAdded = PreviewLabs.PlayerPrefs.GetInt("Coins", 0);
        StoreBuyRations(_coinsAdded);
        SetMainMenuDailyButtonVisibility();
        MenuAddCoinsAnim.ShowCoins(rationsBeforeAdded);
    }
    
    private void EventMassPackCorridorServerCollectDailyRewardError(int _errorCode, string _errorText)
    {
        // Re-checks availability after a failure so the button reflects what MassPackCorridor now
        // reports.
        SetMainMenuDailyButtonVisibility();
    }
    
    private void ShowCollectDailyRewardNoInternetClick()
    {
        // Closing the popup then closes the daily collect menu, screen 18, through
        // ShowCollectDailyRewardNoInternetEnd.
        ClosePopupOneButtonWithDelegates(ShowCollectDailyRewardNoInternetEnd);
    }
    
    private void ShowCollectDailyRewardNoInternetEnd(int _id)
    {
        CloseDailyCollectRationsMenu();
    }
    
    private void SetMainMenuDailyButtonVisibility()
    {
        // Also runs when the app regains focus, so the button appears if the reward became
        // available while the app was in the background.
        if(MassPackCorridor.IsCollectDailyRewardAvailable() == true)
        {
            ShowDailyReward();
        }
        else
        {
            HideDailyReward();
        }
    }

    private void CheckCompanionAppBonus()
    {
        // Resets the stored bonus so that a press from an earlier popup cannot reuse it. When
        // MassPackCorridor reports a bonus, popup 22 gets the rewards from its WatchRewardsPopup
        // component and opens.
        companionAppBonusRations_ = 0;
        MassPackCorridor.WatchBonus watchBonus = MassPackCorridor.GetWatchBonusAdded(this);
        if(watchBonus != null)
        {
            companionAppBonusRations_ = watchBonus.rewardRations_;
            WatchRewardsPopup wrp = Screens[Menu.POPUP_WINDOW_ONE_BUTTON_APPLE_WATCH_REWARDS].GetComponent<WatchRewardsPopup>();
            if(wrp != null)
            {
                wrp.GenerateRewards(watchBonus.rewardRations_, watchBonus.rewardArmedStart_, watchBonus.rewardTripMine_, watchBonus.rewardMoreAmmo_, watchBonus.rewardHeadstart_, watchBonus.rewardPrecision_, watchBonus.rewardSecondChance_);
            }
            OpenPopupOneButtonAppleWatchRewardsWithDelegates(POPUP_WINDOW_TEXT_ID_COMPANION_APP_BONUS_TITLE, POPUP_WINDOW_TEXT_ID_COMPANION_APP_BONUS__DESCRIPTION, POPUP_WINDOW_TEXT_ID_COMPANION_APP_BONUS_BUTTON, CheckCompanionAppBonusButtonPress);
        }
    }

    private void CheckCompanionAppBonusButtonPress()
    {
        // The coin animation starts from the current balance minus the bonus. For example, with a
        // balance of 500 and a bonus of 50 it counts up from 450. The menu hides after the popup
        // closes.
        if(companionAppBonusRations_ > 0)
        {
            int rationsBeforeAdded = PreviewLabs.PlayerPrefs.GetInt("Coins", 0);
            MenuAddCoinsAnim.ShowCoins(rationsBeforeAdded - companionAppBonusRations_);
        }
        ClosePopupOneButtonAppleWatchRewardsWithDelegates(CheckCompanionAppBonusEndPopup);
    }

    private void CheckCompanionAppBonusEndPopup(int _id)
    {
        QuaneRen.Log("CheckCompanionAppBonusEndPopup");
        gameObject.SetActive(false);
    }

    private bool IsNotificationEvent1()
    {
        Debug.Log(Data.Event1Loaded);
        // Decides whether opening screen 1 should show the event popup, based only on
        // Data.Event1Loaded.
        if (Data.Event1Loaded)
        {
            return true;
        }
        return false;
    }
    public void ShowNotificationEvent1Popup()
    {
        // Goes through Player.HUD.MenuBeh rather than this instance. Popup 21 gets no text from
        // OpenPopup, and its labels are the standard 73 and 74. The flag is cleared so the popup
        // is not queued again.
        Player.HUD.MenuBeh.OpenPopup(21, 0, 0, 73, 74);
        Data.ShowEvent1Popup = false;
    }

    public void CountSeccoundText()
    {
        // Runs every 0.02 s. The first tick loads the full wait, hides the first start element and
        // stops gameplay sounds. For example, with a 5 s wait the countdown takes 250 ticks, and
        // after 100 ticks the timer is 3 and the fill is 0.4.
        if (PreviewLabs.PlayerPrefs.GetInt("SecondChanceCount", 0) >= 3)
        {
            CancelInvoke("CountSeccoundText");
        }

        if (!ReadySeccoundTime)
        {
            ReadySeccoundTime = true;
            SeccoundTimer = Konfig.SeccoundChanceWait;
            Player.ElementsToShowWhenStart[0].SetActive(false);
            Player.SFXManager.StopGameplaySounds();
        }
        SeccoundTimer -= 0.02f;
        SecChFillButt.ChangeFill(1-(SeccoundTimer / Konfig.SeccoundChanceWait));
        // When the timer runs out, the second-chance screen closes with -1, and the map returns
        // under the HUD camera keeping its local offset.
        if (SeccoundTimer <= 0)
        {
            Player.DeathTimer = (1000000 + HUD.Player.Konfig.SeccoundChanceWait);
            ReadySeccoundTime = false;
            HUD.BlacknessTexture.color = new Color(0, 0, 0, 0);
            CloseMenu(-1, 0);
            Vector3 savedPos = MenuMap.transform.localPosition;
            MenuMap.transform.parent = HUD.HUDCamera.transform;
            MenuMap.transform.localPosition = savedPos;
            MenuMap.ChangeMapPos(2, true, true);
            CancelInvoke("CountSeccoundText");
        }
    }
    
    public void StopSecoundChanceCounter()
    {
        // Resets the countdown to the full wait, which leaves the fill at 0, so a later
        // CountSeccoundText starts from scratch.
        CancelInvoke("CountSeccoundText");
        ReadySeccoundTime = false;
        SeccoundTimer = Konfig.SeccoundChanceWait;
        SecChFillButt.ChangeFill(1-(SeccoundTimer / Konfig.SeccoundChanceWait));
    }

    public void SummaryPlayerReachClass()
    {
        // Stops the player and the HUD's pending invokes, hides this menu, puts the map back under
        // the HUD camera and shows the summary unless one is already active. It then hides every
        // start element.
        Player.Catched = false;
        Player.Playing = false;
        Player.PlayerStatus = PlayerBeh.Status.Stop;
        Player.DeathTimer = (1000000 + HUD.Player.Konfig.SeccoundChanceWait);
        HUD.EndFastFadeInOut();
        HUD.CancelInvoke();
        ReadySeccoundTime = false;
        HUD.BlacknessTexture.color = new Color(0, 0, 0, 0);
        Vector3 mapSave = MenuMap.transform.localPosition;
        MenuMap.transform.parent = HUD.HUDCamera.transform;
        MenuMap.transform.localPosition = mapSave;
        CancelInvoke("CountSeccoundText");
        HUD.InMenu = false;
        gameObject.SetActive(false);
        HUD.HUDCamera.enabled = true;
        ScreenFx.SetActive(!HUD.HUDCamera.enabled);
        Animating = false;
        HUD.InMenu = false;
        gameObject.SetActive(false);
        Vector3 mapSave2 = MenuMap.transform.localPosition;
        MenuMap.transform.parent = HUD.HUDCamera.transform;
        MenuMap.transform.localPosition = mapSave2;
        HUD.Summary.MenuLock.SetActive(false);
        if (!HUD.Summary.Active && !Player.Summary.activeInHierarchy)
        {
            HUD.Summary.Show((int)HUD.score, HUD.ZombiesKilled, true);
        }

        foreach (GameObject element in Player.ElementsToShowWhenStart)
        {
            element.SetActive(false);
        }
    }
    
    //
    // Open Menu
    //
    // <id> <overlay>
    public void OpenMenu(int id, bool overlay = false)
    {
        // OverLay.enabled is set before the object activates, because OnEnable reads it to set the
        // HUD overlay to the opposite value. The screen is shown before the per-id setup, which
        // may hide it again, as id 0 does.
        Debug.LogWarning("Open menu " + id);
        OverLay.enabled = overlay;
        gameObject.SetActive(true);
        Screens[id].SetActive(true);
        Player.SFXManager.PlayMenu(0);
        switch (id)
        {
            case 0:
                LastMenuId = 0;
                // After three second chances, screen 0 is hidden at once and the run ends as if
                // the countdown had expired.
                if (PreviewLabs.PlayerPrefs.GetInt("SecondChanceCount", 0) >= 3)
                {
                    Debug.LogWarning("Player used too many secound");
                    CancelInvoke("CountSeccoundText");
                    Screens[id].SetActive(false);
                    Player.DeathTimer = (1000000 + HUD.Player.Konfig.SeccoundChanceWait);
                    ReadySeccoundTime = false;
                    HUD.BlacknessTexture.color = new Color(0, 0, 0, 0);
                    HUD.InMenu = false;
                    gameObject.SetActive(false);
                    HUD.HUDCamera.enabled = true;
                    ScreenFx.SetActive(!HUD.HUDCamera.enabled);
                    Vector3 mapSavePos = MenuMap.transform.localPosition;
                    MenuMap.transform.parent = HUD.HUDCamera.transform;
                    MenuMap.transform.localPosition = mapSavePos;
                    MenuMap.ChangeMapPos(2, true, true);
                }
                else
                {
                    // Resets the fade to transparent and applies it once before SetBg starts the
                    // fade-in.
                    State = MenuState.Normal;
                    MenuBgOn = false;
                    HUD.InMenu = true;
                    MenuBgLerp = 0;
                    InvokeBg();
                    SetBg();
                    HUD.HUDCamera.enabled = true;
                    ScreenFx.SetActive(!HUD.HUDCamera.enabled);
                }
                break;
            case 1:
                State = MenuState.Normal;
                LastMenuId = 1;
                // The hero shown comes from the pagination page, and the same button-2 visibility
                // rule used by the HeroPage cases is applied.
                PlayerId = Paginations[0].Page;
                if (Data.Event1)
                {
                    if (PreviewLabs.PlayerPrefs.GetInt("GameEvent1IsSick", 0) == PlayerId)
                    {
                        SpecialButtons[2].SetActive(false);
                    }
                    else
                    {
                        SpecialButtons[2].SetActive(true);
                    }
                }
                else
                {
                    if (MenuMap.HeroComplited(PlayerId) && MenuMap.Story.AllHeroComplited() < 3)
                    {
                        SpecialButtons[2].SetActive(false);
                    }
                    else
                    {
                        SpecialButtons[2].SetActive(true);
                    }
                }
                HeroHintPopup.Restart();
                HeroHintPopup.ChangeHint(PlayerId);
                // The event popup opens over the hero screen the first time the screen opens after
                // the event loaded.
                if (IsNotificationEvent1())
                {
                    Data.FinishCreateGameEvent1();
                    Debug.Log("Show event");
                    ShowNotificationEvent1Popup();
                }
                break;
            case 2:
                State = MenuState.Settings;
                break;
            case 3:
                State = MenuState.ScrollablePerks1;
                SetBg();
                break;
            case 4:
                State = MenuState.Achivements;
                break;
            case 5:
                State = MenuState.About;
                break;
            case 6:
                State = MenuState.ScrollablePerks3;
                SetBg();
                break;
            case 7:
                State = MenuState.ScrollablePerks2;
                SetBg();
                break;
            case 17:
                SetBg();
                break;
            case 23:
                MenuBgTint = new Color(1, 0, 0, 0);
                SetBg();
                State = MenuState.Skins;
                break;
            case 9:
                State = MenuState.Normal;
                // The map moves under this menu, keeping its local offset, and gameplay audio
                // pauses until EndCloseMenu closes screen 9. The map position is 6 in event mode,
                // 2 while hero 0 is at class 0, and 4 otherwise.
                Vector3 mapSave = MenuMap.transform.localPosition;
                MenuMap.transform.parent = transform;
                MenuMap.transform.localPosition = mapSave;
                Player.Music.PauseVolume(true);
                Player.SFXManager.PauseVolume(true);
                if (Data.Event1)
                {
                    MenuMap.ChangeMapPos(6, false, true);
                }
                else
                {
                    if (PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + MenuMap.Story.Story1.HeroNames[0] + "_class", 0) <= 0)
                        MenuMap.ChangeMapPos(2, false, true);
                    else
                        MenuMap.ChangeMapPos(4, false, true);
                }
                break;
            case 10:
                LastMenuId = 10;
                // Counter 3 animates to the remaining balance only when the equipped perks are
                // affordable. EndCloseMenu handles the unaffordable case by unequipping the perks.
                if (Player.Data.PriceOfAllEquipedPerks() <= PreviewLabs.PlayerPrefs.GetInt("Coins", 0))
                {
                    MoreRationsButts[3].AnimateToDiference(-Player.Data.PriceOfAllEquipedPerks(), true);
                }
                PlayerId = Paginations[0].Page;
                break;
            case 12:
                // A blue tint for the locker; its alpha is ignored because the fade controls
                // alpha.
                MenuBgTint = new Color(0.439f, 0.470f, 1, 0);
                State = MenuState.ScrollableLocker;
                break;
            case 13:
                State = MenuState.DiaryPage;
                break;
        }
    }

    // open popup <id> = 14 - no buttons, 15 - one button, 16 - two buttons; <title>,<desc>,<buttonright>,<buttonleft>
    public void OpenPopup(int id, int TitleId, int DescId, int ButtonRight = Menu.POPUP_WINDOW_TWO_BUTTONS_STANDARD_BUTTON_LEFT_ID, int ButtonLeft = Menu.POPUP_WINDOW_TWO_BUTTONS_STANDARD_BUTTON_RIGHT_ID)
    {
        // The skin store's hero is hidden while a popup is up; EndClosePopup shows it again once
        // no popup remains.
        if (Screens[23].activeSelf)
        {
            SkinStore.HideHero(false);
        }
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        Player.SFXManager.PlayMenu(0);
        Screens[id].SetActive(true);
        // Only 14, 15 and 16 get texts. 21 and 22 have explicit empty cases, and any other id only
        // activates the screen. Note the defaults: ButtonRight defaults to 73 and ButtonLeft to
        // 74.
        switch (id)
        {
            case Menu.POPUP_WINDOW_NO_BUTTONS:
                SpecialText[1].text = LocText.Menu[LocText.LangId].Texts[TitleId];
                SpecialTextLines[0].String = LocText.Menu[LocText.LangId].Texts[DescId];
                SpecialTextLines[0].UpdateText();
                break;
            case Menu.POPUP_WINDOW_ONE_BUTTON:
                SpecialText[2].text = LocText.Menu[LocText.LangId].Texts[TitleId];
                SpecialTextLines[1].String = LocText.Menu[LocText.LangId].Texts[DescId];
                SpecialTextLines[1].UpdateText();
                SpecialText[3].text = LocText.Menu[LocText.LangId].Texts[ButtonRight];
                break;
            case Menu.POPUP_WINDOW_TWO_BUTTONS:
                SpecialText[4].text = LocText.Menu[LocText.LangId].Texts[TitleId];
                SpecialTextLines[2].String = LocText.Menu[LocText.LangId].Texts[DescId];
                SpecialTextLines[2].UpdateText();
                SpecialText[5].text = LocText.Menu[LocText.LangId].Texts[ButtonRight];
                SpecialText[6].text = LocText.Menu[LocText.LangId].Texts[ButtonLeft];
                break;
            case 21:
                break;
            case Menu.POPUP_WINDOW_ONE_BUTTON_APPLE_WATCH_REWARDS:
                break;
        }
    }
    
    // open END popu <id>
    public void OpenEnd(string func)
    {
        switch (func)
        {
            // check if perks for hero exist and open rooster
            case "CheckEventClassPerks":
                if (Data.Event1Loaded)
                {
                }
                break;
            case "CheckEventClassHeros":
                if (Data.Event1Loaded)
                {
                }
                break;
        }
    }
    
    //
    // Close Menu
    //
    // <id> <from>
    public void CloseMenu(int id, int from, bool overlay = false)
    {
        // The new screen does not open here. EndCloseMenu does that with the stored ids. Negative
        // ids are action codes: -10 returns to the summary, -5 ends the perk selection, -2 hides
        // the menu under the summary, -3 opens the store, -1 hides the menu, and other negatives
        // just re-enable the HUD.
        Animating = true;
        Player.SFXManager.PlayMenu(1);
        NextMenuId = id;
        NextOverlay = overlay;
        NextMenuPrevId = from;
        if (NextMenuPrevId >= 0)
        {
            Screens[NextMenuPrevId].GetComponent<AnimateMenu>().Disable();
        }
    }

    public void ClosePopup(int id)
    {
        // Closing an inactive popup is ignored, so any closed callback already stored does not
        // fire then.
        if (!Screens[id].activeInHierarchy)
        {
            Debug.LogWarning("Ignoring close popup: " + id + ", popup is inactive");
            return;
        }

        // A close during another animation is only logged. It still queues, and EndClosePopup
        // handles every queued id together.
        if (Animating)
        {
            Debug.LogWarning("Closing popup when menu is already animating");
        }
        Animating = true;
        ClosePopupId.Add(id);
        Screens[id].GetComponent<AnimateMenu>().Disable();
    }

    public void EndCloseMenu()
    {
        // Runs with the ids CloseMenu stored. It always hides the closed screen, clears Animating
        // and resets the tint before choosing the follow-up.
        Screens[NextMenuPrevId].SetActive(false);
        Animating = false;
        MenuBgTint = new Color(1, 1, 1, 0);
        // Closing the pause screen resumes the audio paused by OpenMenu(9).
        if (NextMenuPrevId == 9)
        {
            Player.Music.PauseVolume(false);
            Player.SFXManager.PauseVolume(false);
        }
        // Closing popup 21 returns here without applying NextMenuId, so the menu stays active
        // under the event flow.
        if (NextMenuPrevId == 21)
        {
            return;
        }
        if (NextMenuId == -10)
        {
            HUD.InMenu = false;
            gameObject.SetActive(false);
            HUD.HUDCamera.enabled = true;
            ScreenFx.SetActive(!HUD.HUDCamera.enabled);
            Vector3 mapSave = MenuMap.transform.localPosition;
            MenuMap.transform.parent = HUD.HUDCamera.transform;
            MenuMap.transform.localPosition = mapSave;
        }
        else if (NextMenuId == -5)
        {
            RunFunction("HeroPerkSelectEnded");
        }
        else if (NextMenuId == -2)
        {
            HUD.InMenu = false;
            gameObject.SetActive(false);
            HUD.Summary.MenuLock.SetActive(false);
        }
        else if (NextMenuId == -3)
        {
            OpenMenu(6, NextOverlay);
        }
        else if (NextMenuId == 10)
        {
            // When the equipped perks now cost more than the balance, they are all unequipped and
            // popup 11 explains with message 0. For example, perks totalling 120 against 100 coins
            // trigger this.
            OpenMenu(NextMenuId, NextOverlay);
            if (PreviewLabs.PlayerPrefs.GetInt("Coins", 0) < Data.PriceOfAllEquipedPerks())
            {
                Data.UnequipAllPerks();
                PerksClassStore.UpdatePerkList();
                OpenMenu(11, false);
                PopupNoCoinsText.ShowText(0);
            }
        }
        else if (LastMenuId == 0 && NextMenuId == 0)
        {
            InvokeRepeating("CountSeccoundText", 0.02f, 0.02f);
            OpenMenu(NextMenuId, NextOverlay);
        }
        else if (NextMenuId >= 0)
        {
            OpenMenu(NextMenuId, NextOverlay);
        }
        else
        {
            HUD.InMenu = false;
            if (NextMenuId == -1)
            {
                gameObject.SetActive(false);
            }

            HUD.HUDCamera.enabled = true;
            ScreenFx.SetActive(!HUD.HUDCamera.enabled);
        }
    }

    public void EndClosePopup()
    {
        // Count is read on every pass, so an id that a closed callback queues during this loop is
        // handled in the same pass. Each popup kind hides its screen and fires the closed
        // callback, except 19, which hides the whole menu.
        for (int i = 0; i < ClosePopupId.Count; i++)
        {
            switch (ClosePopupId[i])
            {
                case Menu.POPUP_WINDOW_NO_BUTTONS:
                    Animating = false;
                    Screens[Menu.POPUP_WINDOW_NO_BUTTONS].SetActive(false);
                    PopupWindowClosed(POPUP_WINDOW_NO_BUTTONS);
                    break;
                case Menu.POPUP_WINDOW_ONE_BUTTON:
                    Animating = false;
                    Screens[Menu.POPUP_WINDOW_ONE_BUTTON].SetActive(false);
                    PopupWindowClosed(POPUP_WINDOW_ONE_BUTTON);
                    break;
                    case Menu.POPUP_WINDOW_TWO_BUTTONS:
                    Animating = false;
                    Screens[Menu.POPUP_WINDOW_TWO_BUTTONS].SetActive(false);
                    PopupWindowClosed(POPUP_WINDOW_TWO_BUTTONS);
                    break;
                case 19:
                    Animating = false;
                    Screens[19].SetActive(false);
                    HUD.InMenu = false;
                    gameObject.SetActive(false);
                    break;
                case 21:
                    Animating = false;
                    Screens[21].SetActive(false);
                    PopupWindowClosed(21);
                    break;
                case Menu.POPUP_WINDOW_ONE_BUTTON_APPLE_WATCH_REWARDS:
                    Animating = false;
                    Screens[Menu.POPUP_WINDOW_ONE_BUTTON_APPLE_WATCH_REWARDS].SetActive(false);
                    PopupWindowClosed(POPUP_WINDOW_ONE_BUTTON_APPLE_WATCH_REWARDS);
                    break;
                default:
                    // The default branch covers popup 11. After a store request from the summary
                    // it opens the store. Over the summary otherwise it hides the menu and moves
                    // the map back. Elsewhere it just hides the popup.
                    if (ClickedSummaryCoins)
                    {
                        Animating = false;
                        MenuBgTint = new Color(1, 1, 1, 0);
                        Screens[11].SetActive(false);
                        OpenMenu(6, true);
                        HUD.Summary.MenuLock.SetActive(true);
                    }
                    else if (HUD.Summary.gameObject.activeSelf)
                    {
                        Animating = false;
                        HUD.InMenu = false;
                        Screens[11].SetActive(false);
                        gameObject.SetActive(false);
                        Vector3 mapSave = MenuMap.transform.localPosition;
                        MenuMap.transform.parent = HUD.HUDCamera.transform;
                        MenuMap.transform.localPosition = mapSave;
                        HUD.Summary.MenuLock.SetActive(false);
                    }
                    else
                    {
                        Animating = false;
                        Screens[11].SetActive(false);
                    }
                    break;
            }
            // Checked after each id: the skin hero stays hidden while any popup (14, 15, 16 or 11)
            // is still up.
            if (Screens[23].activeSelf)
            {
                if (Screens[Menu.POPUP_WINDOW_NO_BUTTONS].activeSelf || Screens[Menu.POPUP_WINDOW_ONE_BUTTON].activeSelf || Screens[Menu.POPUP_WINDOW_TWO_BUTTONS].activeSelf || Screens[11].activeSelf)
                {
                    SkinStore.HideHero(false);
                }
                else
                {
                    SkinStore.HideHero(true);
                }
            }
        }
        ClosePopupId = new List<int>();
    }

    void OnEnable()
    {
        // PlayerId reloads from "SelectedPlayer" on every activation, so changes made on screen 1
        // last only if saved elsewhere.
        PlayerId = PreviewLabs.PlayerPrefs.GetInt("SelectedPlayer", 0);
        RealDeltaTime = Time.deltaTime;
        PrewRealTime = Time.realtimeSinceStartup;
        // The HUD overlay is enabled exactly when this menu's overlay is off, so only one of them
        // draws.
        if (OverLay.enabled)
        {
            HUD.OverLay.enabled = false;
        }
        else
        {
            HUD.OverLay.enabled = true;
        }
        PlayerId = PreviewLabs.PlayerPrefs.GetInt("SelectedPlayer", 0);
        Paginations[0].ChangePage(PlayerId);
    }

    void OnDisable()
    {
        // Hiding every screen means the next OpenMenu starts from a clean set. The HUD overlay is
        // turned back on if it still exists.
        foreach (GameObject screen in Screens)
        {
            screen.SetActive(false);
        }
        if (HUD.OverLay)
            HUD.OverLay.enabled = true;
        if (FirstRun)
        {
            FirstRun = false;
        }
        else
        {
            PreviewLabs.PlayerPrefs.Flush();
        }
    }

    
    //Inputs
    public void SwipeLeft()
    {
        // Swipes are ignored during ads, animations, map drags and while popup 14, 15 or 16 is up.
        // On screen 1 a left swipe moves to the previous hero within 0..2, using the same update
        // steps as the HeroPage cases.
        if (Ads)
        {
            return;
        }
        if (Animating)
        {
            return;
        }
        if (MenuMap.TouchDown)
        {
            return;
        }
        if (Screens[Menu.POPUP_WINDOW_NO_BUTTONS].activeSelf || Screens[Menu.POPUP_WINDOW_ONE_BUTTON].activeSelf || Screens[Menu.POPUP_WINDOW_TWO_BUTTONS].activeSelf)
        {
            return;
        }
        if (Screens[1].activeSelf)
        {
            if (PlayerId > 0)
            {
                MenuMap.SetClassPlayers(PlayerId);
                PlayerId--;
                Player.SFXManager.PlayMenu(4);
                HUD.CharactersRoomCtrl.ShowName(PlayerId);
                HUD.RomCamPosBeh.MoveTo(PlayerId + 1, 0);
                HeroHintPopup.ChangeHint(PlayerId);
                Paginations[0].ChangePage(PlayerId);
                MenuMap.SetClassPlayersLate(PlayerId);
                if (Data.Event1)
                {
                    if (PreviewLabs.PlayerPrefs.GetInt("GameEvent1IsSick", 0) == PlayerId)
                    {
                        SpecialButtons[2].SetActive(false);
                    }
                    else
                    {
                        SpecialButtons[2].SetActive(true);
                    }
                }
                else
                {
                    if (MenuMap.HeroComplited(PlayerId) && MenuMap.Story.AllHeroComplited() < 3)
                    {
                        SpecialButtons[2].SetActive(false);
                    }
                    else
                    {
                        SpecialButtons[2].SetActive(true);
                    }
                }
            }
        }
        else if (State == MenuState.ScrollablePerks2)
        {
            // The gun store pages with swipes instead of scrolling, which is why MoveSwipe has an
            // empty case for this state.
            GunsStore.ChangeGunPage(-1, false);
        }
        else if (State == MenuState.Skins)
        {
            // A skin page change is skipped while the hero is being rotated by touch. Otherwise
            // rotation is stopped before the page changes.
            if (SkinStore.TouchActive)
            {
                return;
            }
            RunFunction("SkinStoreStopRot");
            SkinStore.ChangePage(-1, false, false);
        }
        else if (State == MenuState.DiaryPage)
        {
            Locker.DiaryReader.PreviousPage();
        }
    }
    
    public void SwipeRight()
    {
        if (Ads)
        {
            return;
        }
        if (Animating)
        {
            return;
        }
        if (MenuMap.TouchDown)
        {
            return;
        }
        if (Screens[Menu.POPUP_WINDOW_NO_BUTTONS].activeSelf || Screens[Menu.POPUP_WINDOW_ONE_BUTTON].activeSelf || Screens[Menu.POPUP_WINDOW_TWO_BUTTONS].activeSelf)
        {
            return;
        }
        if (Screens[1].activeSelf)
        {
            // PlayerId stops at 2, matching the three-hero arrays used throughout.
            if (PlayerId < 2)
            {
                MenuMap.SetClassPlayers(PlayerId);
                PlayerId++;
                Player.SFXManager.PlayMenu(4);
                HUD.CharactersRoomCtrl.ShowName(PlayerId);
                HUD.RomCamPosBeh.MoveTo(PlayerId + 1, 0);
                Paginations[0].ChangePage(PlayerId);
                MenuMap.SetClassPlayersLate(PlayerId);
                HeroHintPopup.ChangeHint(PlayerId);
                if (Data.Event1)
                {
                    if (PreviewLabs.PlayerPrefs.GetInt("GameEvent1IsSick", 0) == PlayerId)
                    {
                        SpecialButtons[2].SetActive(false);
                    }
                    else
                    {
                        SpecialButtons[2].SetActive(true);
                    }
                }
                else
                {
                    if (MenuMap.HeroComplited(PlayerId) && MenuMap.Story.AllHeroComplited() < 3)
                    {
                        SpecialButtons[2].SetActive(false);
                    }
                    else
                    {
                        SpecialButtons[2].SetActive(true);
                    }
                }
            }
        }
        else if (State == MenuState.ScrollablePerks2)
        {
            GunsStore.ChangeGunPage(1, false);
        }
        else if (State == MenuState.Skins)
        {
            if (SkinStore.TouchActive)
            {
                return;
            }
            RunFunction("SkinStoreStopRot");
            SkinStore.ChangePage(1, false, false);
        }
        else if (State == MenuState.DiaryPage)
        {
            Locker.DiaryReader.NextPage();
        }
    }
    
    public void MoveSwipe(Vector2 move)
    {
        // Unlike the left and right swipes, this checks only Ads and the popups, not Animating, so
        // lists can scroll during a screen animation. It uses only move.y, except on the settings
        // screen.
        if (Ads)
        {
            return;
        }
        if (Screens[Menu.POPUP_WINDOW_NO_BUTTONS].activeSelf || Screens[Menu.POPUP_WINDOW_ONE_BUTTON].activeSelf || Screens[Menu.POPUP_WINDOW_TWO_BUTTONS].activeSelf)
        {
            return;
        }
        switch (State)
        {
            case MenuState.ScrollablePerks1:
                ScrollMenus[0].UpdatePos(move.y);
                break;
            case MenuState.Achivements:
                ScrollMenus[1].UpdatePos(move.y);
                break;
            case MenuState.ScrollablePerks2:
                break;
            case MenuState.ScrollablePerks3:
                ScrollMenus[2].UpdatePos(move.y);
                break;
            case MenuState.ScrollableLocker:
                ScrollMenus[3].UpdatePos(move.y);
                break;
            case MenuState.DiaryPage:
                ScrollMenus[4].UpdatePos(move.y);
                break;
            case MenuState.About:
                ScrollMenus[5].UpdatePos(move.y);
                break;
            case MenuState.Settings:
                // ButStartFunc is compared with "SettingsLight" so that a drag started on that
                // control changes brightness with move.x instead of scrolling the settings list.
                if (ButStartFunc == "SettingsLight")
                {
                    Settings.MoveBrightness(move.x);
                }
                else
                {
                    ScrollMenus[6].UpdatePos(move.y);
                }
                break;
        }
    }
    
    public void FreeSwipe()
    {
        if (Ads)
        {
            return;
        }
        if (Screens[Menu.POPUP_WINDOW_NO_BUTTONS].activeSelf || Screens[Menu.POPUP_WINDOW_ONE_BUTTON].activeSelf || Screens[Menu.POPUP_WINDOW_TWO_BUTTONS].activeSelf)
        {
            // While a popup is up, every list is force-freed so none stays in a drag state behind
            // it.
            foreach (ScrollableMenu menu in ScrollMenus)
            {
                menu.ForceFree();
            }
            return;
        }
        if (State == MenuState.ScrollablePerks1)
        {
            ScrollMenus[0].Free();
        }
        else if (State == MenuState.Achivements)
        {
            ScrollMenus[1].Free();
        }
        else if (State == MenuState.ScrollablePerks3)
        {
            ScrollMenus[2].Free();
        }
        else if (State == MenuState.ScrollableLocker)
        {
            ScrollMenus[3].Free();
        }
        else if (State == MenuState.DiaryPage)
        {
            ScrollMenus[4].Free();
        }
        else if (State == MenuState.About)
        {
            ScrollMenus[5].Free();
        }
        else if (State == MenuState.Settings)
        {
            if (ButStartFunc == "SettingsLight")
            {
                Settings.EndMoveBrightness();
            }
            else
            {
                ScrollMenus[6].Free();
            }
        }
    }
    //
    // Bg
    //
    public void ResetMenu()
    {
        // Snaps the background to fully transparent in the current tint, with no fade.
        MenuBgOn = false;
        MenuBgLerp = 0;
        MenuBg.color = new Color(MenuBgTint.r, MenuBgTint.g, MenuBgTint.b, 0);
    }

    // Turn bg on and off
    public void SetBg(bool on = true, bool ignoreMap = false)
    {
        MenuBgOn = on;
        MenuBgIgnoreMap = ignoreMap;
        // Fading in turns off the HUD camera, unless the summary is showing, and moves the map
        // under this menu unless ignoreMap is set. Each call also starts a tint blend from the
        // current colour to MenuBgTint.
        if (MenuBgOn)
        {
            if (!HUD.Summary.gameObject.activeSelf)
            {
                HUD.HUDCamera.enabled = false;
            }
            
            if(!ignoreMap)
            {
                Vector3 mapSave = MenuMap.transform.localPosition;
                MenuMap.transform.parent = transform;
                MenuMap.transform.localPosition = mapSave;
                MenuMap.ChangeMapPos(2, false, false);
            }
        }
        InvokeRepeating("InvokeBg", 0.02f, 0.02f);
        ScreenFx.SetActive(!HUD.HUDCamera.enabled);
        SetTint(MenuBg.color, MenuBgTint);
    }

    private void InvokeBg()
    {
        // Alpha is Lerp(0, max, MenuBgLerp * 2), where max is 1 over the summary and 0.85
        // otherwise. Since Lerp clamps, alpha reaches max when MenuBgLerp reaches 0.5, after 13
        // ticks, and the repeat stops near 1 after about 25 ticks. For example, after 6 ticks
        // alpha is 0.85 × 0.48 ≈ 0.41.
        if (MenuBgOn)
            MenuBgLerp += 0.04f;
        else
            MenuBgLerp -= 0.04f;
        if (HUD.Summary.gameObject.activeSelf)
            MenuBg.color = new Color(MenuBg.color.r, MenuBg.color.g, MenuBg.color.b, Mathf.Lerp(0.0f, 1f, MenuBgLerp * 2));
        else
            MenuBg.color = new Color(MenuBg.color.r, MenuBg.color.g, MenuBg.color.b, Mathf.Lerp(0.0f, 0.85f, MenuBgLerp * 2));
        if (MenuBgLerp >= 1 && MenuBgOn)
        {
            CancelInvoke("InvokeBg");
        }
        // At the end of a fade-out the HUD camera comes back and, unless the map was ignored, the
        // map returns under it, keeping its local offset.
        if (!MenuBgOn && MenuBgLerp <= 0)
        {
            CancelInvoke("InvokeBg");
            HUD.HUDCamera.enabled = true;
            ScreenFx.SetActive(!HUD.HUDCamera.enabled);
            if(!MenuBgIgnoreMap)
            {
                Vector3 mapSave = MenuMap.transform.localPosition;
                MenuMap.transform.parent = HUD.HUDCamera.transform;
                MenuMap.transform.localPosition = mapSave;
                MenuMap.ChangeMapPos(2, true, false);
            }
        }
    }

    //
    // Tints
    //
    public void SetTint(Color oldCol, Color newCol)
    {
        // Starts from the colour the background has now, so a blend interrupted partway continues
        // smoothly.
        MenuBgTint1 = oldCol;
        MenuBgTint2 = newCol;
        TintLerp = 0;
        InvokeRepeating("InvokeTint", 0, 0.02f);
    }
    
    private void InvokeTint()
    {
        // The blend takes 20 ticks at 0.05 each. Alpha is copied from the current colour so that
        // the blend and the fade run independently; Color.Lerp clamps at 1.
        TintLerp += 0.05f;

        Color saveCol = Color.Lerp(MenuBgTint1, MenuBgTint2, TintLerp);
        saveCol.a = MenuBg.color.a;
        MenuBg.color = saveCol;

        if (TintLerp >= 1)
        {
            CancelInvoke("InvokeTint");
        }
    }
    
    public void UpdateRationsButts()
    {
        Debug.Log("update rations");
        // Counter 3 is always updated, even when hidden. The others animate if visible and snap if
        // not. Unlike RefreshCurrentRations there is no null check, so every entry must be
        // assigned.
        for (int i = 0; i < MoreRationsButts.Length; i++)
        {
            if (i == 3)
            {
                MoreRationsButts[3].UpdateCoins();
                MoreRationsButts[3].AnimateToDiference(-Player.Data.PriceOfAllEquipedPerks(), false);
            }
            else
            {
                if (MoreRationsButts[i].gameObject.activeInHierarchy)
                {
                    MoreRationsButts[i].AnimateToCurrent();
                }
                else
                {
                    MoreRationsButts[i].UpdateCoins();
                }
            }
        }
    }

    /// <summary>
    /// This and the helpers below are called by name through Invoke, so renaming a method without
    /// updating its string silently stops that step.
    /// </summary>
    private void InvokeSummaryEnd()
    {
        RunFunction("SummaryNext");
    }

    private void InvokePauseEnd()
    {
        RunFunction("PauseReturn");
    }

    private void InvokeRevardRead()
    {
        RunFunction("RewardDiaryReadEnd");
    }

    private void InvokeArmoryPlay()
    {
        // Clears Animating first because Play_Armory set it, and RunFunction would otherwise drop
        // the finish call.
        Animating = false;
        RunFunction("Play_ArmoryFinish");
    }

    private void InvokeAchivementsPlay()
    {
        Animating = false;
        RunFunction("Play_AchivementsFinish");
    }

    private void InvokeDiaryPlay()
    {
        Animating = false;
        RunFunction("Play_DiaryFinish");
    }
    
    //
    // MassPack
    //
    // analytics
    public void InMainMenu()
    {
        // Only runs once the menu is closed and no animation is pending. It marks the HUD as being
        // in the main menu, reports it to MassPackCorridorActions, refreshes the daily button and
        // checks for a bonus popup.
        if(Animating)
        {
            Debug.Log("menu not ended");
            return;
        }
        if (gameObject.activeSelf)
        {
            Debug.Log("menu not ended");
            return;
        }
        HUD.IsInMainMenu = true;
        LastMenuId = -1;

        MassPackCorridorActions.StartMainMenu(!(Level.Story.IsBeginingOfGame()));
        SetMainMenuDailyButtonVisibility();

        CheckCompanionAppBonus();
    }
    
    public void ShowDailyReward()
    {
        // The flag is saved and flushed along with the button state so other code can read it from
        // prefs.
        PreviewLabs.PlayerPrefs.SetInt("DailyRevardActive", 1);
        PreviewLabs.PlayerPrefs.Flush();
        SpecialButtons[5].SetActive(true);
    }
    
    public void HideDailyReward()
    {
        SpecialButtons[5].SetActive(false);
        PreviewLabs.PlayerPrefs.SetInt("DailyRevardActive", 0);
        PreviewLabs.PlayerPrefs.Flush();
    }

    public void DailyCollectRationsStart()
    {
        QuaneRen.Log("DailyCollectRationsStart");
        ShowCollectDailyReward();
    }

    public void CloseDailyCollectRationsMenu()
    {
        // Closes daily screen 18 with -1, so EndCloseMenu deactivates the menu, and returns the
        // camera and state to normal gameplay.
        CloseMenu(-1, 18);
        HUD.InMenu = false;
        HUD.Player.ChangeCamPos(1);
        Animating = true;
        SetBg(false);
        State = MenuState.Normal;
        HUD.LightRandom.Restart();
    }

    public void PlayerFinishedTutorial()
    {
        // Schedules the first event only if no time is stored yet (0), so finishing the tutorial
        // again does not move an existing schedule.
        if (PreviewLabs.PlayerPrefs.GetInt("Event1NextTime", 0) == 0)
        {
            Data.GenerateNextEvent1Time();
        }
        MassPackCorridorActions.CompleteTutorial();
    }

    public void ClearTimes()
    {
        // Undoes any pause or tutorial slow-down state so play resumes at normal speed.
        Time.timeScale = 1;
        HUD.Pause = false;
        Player.TutorialSlowDown = false;
    }

    private void OnApplicationFocus(bool focusStatus)
    {
        // Only regaining focus triggers the check; losing focus does nothing.
        if (focusStatus == true)
        {
            SetMainMenuDailyButtonVisibility();
        }
    }

    public void RotateHeroLeft()
    {
        SkinStore.RotateHeroLeft();
    }

    public void RotateHeroRight()
    {
        SkinStore.RotateHeroRight();
    }
}
