/*
 * Runs the end-of-run summary screen. Show saves the run's distance, kills and score, credits
 * rations and boss bonuses, decides whether the hero advanced, and builds the endTimer schedule.
 * Update then moves one shared timer forward each frame: it fades sprites, slides rows in, counts
 * the numbers up, and fires reward popups and map animations as the timer passes each endTimer
 * boundary. Skip, SkipAll and SkipRevardPopup jump the timer to those boundaries, and
 * RevindToRevards rebuilds the schedule from 3 seconds. Show must run before Update does anything,
 * because Show sets Active and allocates EtapFinished and endTimer.
 */
using UnityEngine;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class ShowSummary : MonoBehaviour
{
    public Camera HudCamera;
    public PlayerBeh Player;
    public Menu MenuBeh;
    public StoryConfig Story;
    public PlayerStatistics Stats;
    /// <summary>
    /// Seconds since Show started the summary; it drives every fade, slide, count-up and stage. It
    /// stops while a boss popup is open, jumps 0.6 s when the run had no kills, and is moved
    /// forward by the skip methods.
    /// </summary>
    public float timer;
    /// <summary>
    /// Five stage boundaries in seconds: 0 ends the map advance animation, 1 starts boss and unlock
    /// rewards, 2 rations, 3 diary, and 4 the end where the buttons appear. Show and
    /// RevindToRevards build them so that each value is at least the one before it.
    /// </summary>
    public float[] endTimer;
    /// <summary>
    /// Width of the screen in HUD-camera world units, measured in SetUp and used to scale bars, the
    /// splat and the background.
    /// </summary>
    float ScreenSize;
    public bool Active;
    public Transform Left;
    public Transform[] Right;
    public Transform[] Center;
    public GameObject NewBest;
    /// <summary>
    /// Set by Show when this run's score beat the saved best; Update reads it once after 3 s to pop
    /// the badge, then clears it.
    /// </summary>
    bool NewIsBest = false;
    public GameObject DoubleRationsIcon;
    public SummaryQuake Quake;
    public GameObject RunAgainTutorialAtention;
    public SpriteRenderer[] IngameSprites;
    public SpriteRenderer[] SummarySprites;
    public Transform Splat;
    public Transform BG;
    public Transform[] Bars;
    public Transform[] Rows;
    /// <summary>
    /// Index 0 is distance, 1 is kills, 2 is the score shown while counting up, 3 is rations earned
    /// from score, and 4 is rations from collectables. Indexes 3 and 4 are already doubled in Show
    /// when double rations is on.
    /// </summary>
    private float[] Values = new float[5];

    /// <summary>
    /// One-shot flags for timed events in Update. Index 0 is the distance sound, 1 the kills stage,
    /// 2 the rations count-up, 3 the best-score text and 4 the map move. Show replaces the array,
    /// so each event can fire once per summary.
    /// </summary>
    private bool[] EtapFinished;
    /// <summary>
    /// Counts through the three quake-and-sound hits at 0.4, 0.6 and 0.8 s, then reaches 4 after
    /// 3.5 s. The skips set it to 4 directly so the remaining hits are dropped.
    /// </summary>
    private int SoundCounter = 0;

    public TextMesh[] Texts;

    public GameObject SummaryButtons;
    public GameObject MenuLock;
    /// <summary>
    /// Each one latches the first frame of its count-up so the rations counter animation starts
    /// only once; Show clears both flags.
    /// </summary>
    bool AnimateKillsCoins = false;
    bool AnimateDistansCoins = false;

    public bool ShowRateUs;
    public bool PlayerComplitedMission;
    public bool NoAdvance;
    public bool StandardAdvance;
    public bool ClassAdvance;
    public bool AllPlayersClassAdvance;
    public bool RevardUnlock;
    public bool RevardRations;
    public bool RevardRationsCounted;
    public bool RevardDiary;
    public int RevardDiaryCount;
    public bool PlayerComplitedForTask;
    public string UnlockName;
    public Sprite UnlockSprite;
    public bool UnlockIsPerk;
    public Sprite RationsSprite;
    /// <summary>
    /// Rations granted by the rations reward. Show resets it to 0. The counter animations subtract
    /// it from the saved coin total so the counter shows the value before that reward.
    /// </summary>
    public int RevardNumer;
    public Reward Revard;
    public Reward RevardDiaryPopup;
    public Reward RevardBossPopup;
    public MoreRations RationsCounter;
    /// <summary>
    /// Coin total after this run's own rations but without the boss bonus. Skip forces the rations
    /// counter to this value while passing the early stages.
    /// </summary>
    int CoinsBeforeRevards = 0;

    public AudioSource MovingHero;
    public AudioSource HeroMissionComplited;
    public AudioSource HeroClassComplited;
    public AudioSource AllStagesComplited;
    public AudioSource RevardSfx;
    public AudioSource RationsSfx;

    public GameObject SkipTaskBtn;
    bool ShowSkipTask = false;
    public TextMesh SkipTaskPrice;

    /// <summary>
    /// Boss popups still to show. Update counts it down by one for each popup it opens.
    /// </summary>
    int RevardBosses = 0;
    /// <summary>
    /// True while a boss popup is open; Update stops the timer during that time.
    /// </summary>
    bool RevardBossActive = false;
    /// <summary>
    /// Sum of all boss bonuses for this run. Show adds it to the coins at once, so the counter
    /// animations subtract it until the popups replay it.
    /// </summary>
    int RevardBossPrice = 0;
    /// <summary>
    /// Running bonus totals per popup. Entry r holds the bonuses for the bosses whose popups have
    /// been shown once RevardBosses has dropped to r.
    /// </summary>
    int[] RevardBossPrices;
    public Sprite[] BossIcon;

    public bool ClassEntrySummary;
    public bool OutroSummary;

    void Update()
    {
        // Nothing runs until Show sets Active. The final stage clears it, which stops all further
        // updates.
        if (!Active)
            return;

        // A frozen timer also holds every timed stage below, so the summary waits on the boss
        // popup.
        if (!RevardBossActive)
            timer += Time.deltaTime;

        // In-game sprites fade out over the first third of a second, because timer * 3 reaches 1
        // at about 0.33 s and SmoothStep clamps after that.
        foreach (SpriteRenderer sr in IngameSprites)
            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, Mathf.SmoothStep(1f, 0f, (timer * 3f)));

        // The outro only fades the first summary sprite in, over a full second.
        if (OutroSummary)
        {
            SummarySprites[0].color = new Color(SummarySprites[0].color.r,
                                                SummarySprites[0].color.g,
                                                SummarySprites[0].color.b,
                                                Mathf.SmoothStep(0f, 1f, (timer * 1f)));
        }else
        if (ClassEntrySummary)
        {
            // A class-entry summary fades to 0.8 alpha in about 0.33 s and holds from 3.5 to 4.1
            // s. It then rises to full over about 1.43 s, since (timer - 4.1) * 0.7 reaches 1 at
            // about 5.53 s.
            if (timer <= 3.5f)
            {
                SummarySprites[0].color = new Color(SummarySprites[0].color.r,
                                                    SummarySprites[0].color.g,
                                                    SummarySprites[0].color.b,
                                                    Mathf.SmoothStep(0f, 0.8f, (timer * 3f)));
            }
            else
            if (timer > 4.1f)
            {
                SummarySprites[0].color = new Color(SummarySprites[0].color.r,
                                                    SummarySprites[0].color.g,
                                                    SummarySprites[0].color.b,
                                                    Mathf.SmoothStep(0.8f, 1f, (timer - 4.1f) * 0.7f));
            }
        }
        else
        {
            // A normal summary fades every summary sprite in over about 0.33 s.
            foreach (SpriteRenderer sr in SummarySprites)
                sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, Mathf.SmoothStep(0f, 1f, (timer * 3f)));

            // The splat starts growing 0.2 s in and reaches ScreenSize / 5.4. For example, a
            // 10.8-unit-wide screen gives a final scale of 2.
            Splat.localScale = Vector3.one * ScreenSize / 5.4f * Mathf.SmoothStep(0f, 1f, ((timer - 0.2f) * 3f));
        }

        // Each row slides from x = -10 to 0 in about 0.33 s. Starts are staggered at 0, 0.3, 0.6
        // and 0.8 s.
        Rows[0].localPosition = Vector3.right * Mathf.SmoothStep(-10f, 0f, timer * 3f);
        Rows[1].localPosition = Vector3.right * Mathf.SmoothStep(-10f, 0f, (timer - 0.3f) * 3f);
        Rows[2].localPosition = Vector3.right * Mathf.SmoothStep(-10f, 0f, (timer - 0.6f) * 3f);
        Rows[3].localPosition = Vector3.right * Mathf.SmoothStep(-10f, 0f, (timer - 0.8f) * 3f);

        // Distance counts up from 1 s and kills from 2 s, each over half a second. SmoothStep
        // clamps t, so both read 0 before their start, and the int cast keeps the text whole.
        float distanceShow = (int)Mathf.SmoothStep(0f, Values[0], (timer - 1f) * 2f);
        float killsShow = (int)Mathf.SmoothStep(0f, Values[1], (timer - 2f) * 2f);

        if ((timer - 1f) * 2f > 0f && !EtapFinished[0])
        {
            Player.SFXManager.PlayCollectPoint(1f);
            EtapFinished[0] = true;
        }

        // With no kills, the kills stage is skipped by moving the timer 0.6 s ahead, and no sound
        // plays.
        if ((timer - 2f) * 2f > 0f && Values[1] <= 0f && !EtapFinished[1])
        {
            timer += 0.6f;
            EtapFinished[1] = true;
        }
        else
            if ((timer - 2f) * 2f > 0f && Values[1] > 0f && !EtapFinished[1])
        {
            Player.SFXManager.PlayCollectPoint(1f);
            EtapFinished[1] = true;
        }

        // The first frame of the distance stage animates the counter by the distance share of
        // rations. It starts where the collectables animation at 0.8 s ended. Example: 1000 coins,
        // Values[3] 50, no rewards and a distance share of 30 gives 950 to 980.
        if ((timer - 1f) * 2f > 0f)
        {
            Texts[0].text = "" + (int)distanceShow;
            if (!AnimateDistansCoins)
            {
                AnimateDistansCoins = true;
                int newTotalCost = (int)(Values[0] * Player.Konfig.SummaryDistanceToScore * Player.Konfig.SummaryScoreToRations);
                if (Menu.IsDoubleRations())
                    newTotalCost *= 2;
                RationsCounter.AnimateToValue(PlayerPrefs.GetInt("Coins", 0) - (int)Values[3] - RevardNumer - RevardBossPrice, PlayerPrefs.GetInt("Coins", 0) - (int)Values[3] - RevardNumer + newTotalCost - RevardBossPrice);
            }
        }

        // The kills stage animates up to the saved total minus pending rewards. Values[3] is about
        // the distance share plus the kills share, so this continues from where the distance stage
        // stopped; rounding can differ by a unit.
        if ((timer - 2f) * 2f > 0f)
        {
            Texts[1].text = "" + (int)killsShow;
            if (!AnimateKillsCoins)
            {
                AnimateKillsCoins = true;
                int newTotalCost = (int)(Values[1] * Player.Konfig.SummaryKillsToScore * Player.Konfig.SummaryScoreToRations);
                if (Menu.IsDoubleRations())
                    newTotalCost *= 2;
                RationsCounter.AnimateToValue(PlayerPrefs.GetInt("Coins", 0) - newTotalCost - RevardNumer - RevardBossPrice, PlayerPrefs.GetInt("Coins", 0) - RevardNumer - RevardBossPrice);
            }
        }

        // The score is rebuilt each frame from the counting values so that it rises with them.
        // Each term is truncated separately, as in Show.
        Values[2] = (int)(distanceShow * Player.Konfig.SummaryDistanceToScore) + (int)(killsShow * Player.Konfig.SummaryKillsToScore);
        Texts[2].text = "" + (int)Values[2];

        // At 3 s the new-best badge appears once. It is placed 0.26 units further left for each
        // digit of the score text, so it sits beside the number.
        if ((timer > 3f) && (NewIsBest))
        {
            NewIsBest = false;
            NewBest.transform.localPosition = new Vector3(-0.62f, 1.643f, 5.177f) + Vector3.left * 0.26f * Texts[2].text.Length;
            NewBest.SetActive(true);
            Quake.Invoke("Quake", 0.15f);
        }

        // Score rations are truncated, then doubled, then collectable rations are added. Values[4]
        // was already doubled in Show.
        if (Menu.IsDoubleRations())
            Texts[3].text = "+" + ((int)(Values[2] * Player.Konfig.SummaryScoreToRations) * 2 + Values[4]);
        else
            Texts[3].text = "+" + ((int)(Values[2] * Player.Konfig.SummaryScoreToRations) + Values[4]);

        // At 3 s, when the score earns rations, the counter is set to the saved total minus
        // pending rewards. The from and to values are the same, so it jumps rather than animates.
        if ((timer - 3f) * 3f > 0f && !EtapFinished[2] && (int)(Values[2] * Player.Konfig.SummaryScoreToRations) > 0)
        {
            EtapFinished[2] = true;
            RationsCounter.AnimateToValue(PlayerPrefs.GetInt("Coins", 0) - RevardNumer - RevardBossPrice, PlayerPrefs.GetInt("Coins", 0) - RevardNumer - RevardBossPrice);

        }

        // At 2.5 s the best-score text shows this score if it matches or beats the saved best.
        // Show has already saved a new best, so equality covers that case.
        if (timer > 2.5f && !EtapFinished[3])
        {
            
            if (Values[2] >= (int)PlayerPrefs.GetFloat("BestScore", 0f))
            {
                Texts[4].text = "" + (int)Values[2];
            }
            EtapFinished[3] = true;
        }


        // Half a second in, the menu map is moved once.
        if (timer > 0.5f && !EtapFinished[4])
        {
            MenuBeh.MenuMap.ChangeMapPos(3, false, true);
            EtapFinished[4] = true;
        }

        // The else-if chain lets only one hit fire per frame, in order. The third hit also
        // animates the counter through the collectable rations.
        if (SoundCounter == 0 && timer > 0.4f)
        {
            Quake.Quake();
            SoundCounter++;
            Player.SFXManager.PlayMenu(7, 0f);
        }
        else
            if (SoundCounter == 1 && timer > 0.6f)
        {
            Quake.Quake();
            SoundCounter++;
            Player.SFXManager.PlayMenu(8, 0f);
        }
        else
            if (SoundCounter == 2 && timer > 0.8f)
        {
            Quake.Invoke("Quake", 0.1f);
            SoundCounter++;
            Player.SFXManager.PlayMenu(9, 0f);
            RationsCounter.AnimateToValue(PlayerPrefs.GetInt("Coins", 0) - (int)Values[4] - (int)Values[3] - RevardNumer - RevardBossPrice, PlayerPrefs.GetInt("Coins", 0) - (int)Values[3] - RevardNumer - RevardBossPrice);
        } else
            if (SoundCounter == 3 && timer > 3.5f)
        {
            SoundCounter++;
        }

        // Only the first matching branch runs each frame, so the order here is the priority.
        // Branches that pin the timer hold the summary at a boundary until a popup closes or is
        // claimed.
        if ((timer >= endTimer[1]) && (RevardBossActive || RevardBossPopup.Active))
        {
            timer = endTimer[1];
        }
        else
        if ((timer >= endTimer[2]) && (Revard.Active) && (!Revard.RevardClaimed))
        {
            timer = endTimer[2];
        }
        else
            if ((timer >= endTimer[1]) && (Revard.Active) && (!Revard.RevardClaimed))
        {
            timer = endTimer[1];
        }
        else
            if ((timer >= endTimer[3]) && (RevardDiaryPopup.Active) && (!RevardDiaryPopup.RevardClaimed))
        {
            timer = endTimer[3];
        }
        else
        if ((timer >= endTimer[1]) && (RevardBosses > 0))
        {
            timer = endTimer[1];
            // While the previous boss popup is still open, the timer is only pinned and the next
            // popup waits.
            if (RevardBossPopup.Active)
            {
                return;
            }
            RevardSfx.volume = 1f * PlayerPrefs.GetFloat("SFX", 1f);
            RevardSfx.Play();
            Player.SFXManager.PlayMenu(12, 0f);
            RevardBossActive = true;
            RevardBosses--;
            int bosstoshow = Player.HUD.AllBossKilled.Count - 1 - RevardBosses;
            int revardtoshow = Player.Konfig.BossKillBonus3;
            if (bosstoshow == 0)
                revardtoshow = Player.Konfig.BossKillBonus1;
            if (bosstoshow == 1)
                revardtoshow = Player.Konfig.BossKillBonus2;
            // BossIcon is indexed by the boss value stored in AllBossKilled, not by popup order.
            RevardBossPopup.ShowRevardBoss(Player.HUD.AllBossKilled[bosstoshow], revardtoshow, BossIcon[Player.HUD.AllBossKilled[bosstoshow]]);
        }
        else
        if ((timer >= endTimer[4]) && (Active))
        {
            MassPackCorridorActions.ShowSummaryFinishShow();
            Active = false;
            if (MenuBeh.Data.Event1Finished)
            {
                MenuBeh.RunFunction("SummaryEventComplited");
                RevardSfx.volume = 1f * PlayerPrefs.GetFloat("SFX", 1f);
                RevardSfx.Play();
                Player.SFXManager.PlayMenu(12, 0f);
            }
            else
            if (ShowRateUs)
            {
                MenuBeh.RunFunction("SummaryRateUs");
                Player.SFXManager.PlayMenu(12, 0f);
            }
            SummaryButtons.SetActive(true);
            if (ShowSkipTask)
                SkipTaskBtn.SetActive(true);
            if (PlayerComplitedForTask)
                Story.ClearAllSaves(Player.SelPlayer);
            else
                Story.ClearTempSave();

            MenuBeh.MenuMap.SetPlayers(true, PlayerComplitedForTask);
        }
        else
        if ((timer >= endTimer[3]) && (RevardDiary))
        {
            Revard.ForceEnd();
            RevardDiary = false;
            RationsSfx.volume = 1f * PlayerPrefs.GetFloat("SFX", 1f);
            RationsSfx.Play();

            if (RevardDiaryCount >= 2)
                RevardDiaryPopup.ShowRevardPage(MenuBeh.Locker.SearchLastUnlockedPage(), MenuBeh.Locker.SearchLastUnlockedPage() + 1);
            else
                RevardDiaryPopup.ShowRevardPage(MenuBeh.Locker.SearchLastUnlockedPage() + 1, 0);
            Player.SFXManager.PlayMenu(12, 0f);
            Player.SFXManager.PlayMenu(15, 0.7f);
        }
        else
        if ((timer >= endTimer[3] - 0.5f) && (RevardRationsCounted))
        {
            RevardRationsCounted = false;
            RationsCounter.AnimateToCurrent();
        }
        else
        if ((timer >= endTimer[2]) && (RevardRations))
        {
            Revard.ForceEnd();
            RevardRations = false;
            RationsSfx.volume = 1f * PlayerPrefs.GetFloat("SFX", 1f);
            RationsSfx.Play();
            Revard.ShowRevardRations(RevardNumer, RationsSprite);
            Player.SFXManager.PlayMenu(12, 0f);
        }
        else
        if ((timer >= endTimer[1]) && (RevardUnlock))
        {
            RevardUnlock = false;
            RevardSfx.volume = 1f * PlayerPrefs.GetFloat("SFX", 1f);
            RevardSfx.Play();
            Revard.ShowRevardItem(UnlockName, UnlockSprite, UnlockIsPerk);
            Player.SFXManager.PlayMenu(12, 0f);
            Player.SFXManager.PlayMenu(5, 0.7f);
        }
        else
        if ((timer >= endTimer[0]) && (AllPlayersClassAdvance))
        {
            AllPlayersClassAdvance = false;
            AllStagesComplited.volume = 1f * PlayerPrefs.GetFloat("SFX", 1f);
            AllStagesComplited.Play();
            MenuBeh.MenuMap.CleanMapAnims();
            MenuBeh.MenuMap.InvokeRepeating("AnimateMissionComplited", 0.016f, 0.016f);
        }
        else
        if ((timer >= endTimer[0]) && (ClassAdvance))
        {
            ClassAdvance = false;
            MenuBeh.MenuMap.CleanMapAnims();
            MenuBeh.MenuMap.InvokeRepeating("AnimateMissionComplited", 0.016f, 0.016f);
        }
        else
        if ((timer >= endTimer[0]) && (StandardAdvance))
        {
            StandardAdvance = false;
            MenuBeh.MenuMap.CleanMapAnims();
            MenuBeh.MenuMap.InvokeRepeating("AnimateMissionComplited", 0.016f, 0.016f);
        }
        else
        if ((timer >= endTimer[0]) && (NoAdvance))
        {
            NoAdvance = false;
            MenuBeh.MenuMap.CleanMapAnims();
            MenuBeh.MenuMap.InvokeRepeating("AnimMissionNotComplited", 0.016f, 0.016f);
        }
    }

    /// <summary>
    /// Starts the summary for a run that just ended, given its distance and kills. With FinishClass
    /// true, the chasers and hero animation are not reset, no death is counted, and class-entry
    /// fades are used. It then saves stats, credits rewards and sets up the timeline for Update.
    /// </summary>
    public void Show(int distance = 0, int kills = 0, bool FinishClass = false)
    {
        MassPack.MopubInitializeInterstitialAds("Summary", null, null);
        if (Story.IsFirstCLass())
        {
            RunAgainTutorialAtention.SetActive(true);
            MenuBeh.PlayerFinishedTutorial();
        }
        else
        {
            RunAgainTutorialAtention.SetActive(false);

            // The next event time is generated only when none is stored and the stored play count
            // has reached the config threshold.
            if ((PlayerPrefs.GetInt("Event1NextTime", 0) == 0) && (PlayerPrefs.GetFloat("Doorsopen", 0f) >= Player.Konfig.Event1AfterPlays))
                Player.Data.GenerateNextEvent1Time();
        }

        int s = PlayerPrefs.GetInt("HeroSkin" + Player.SelPlayer, 0);
        // The selected skin goes back to 0 when that skin's stored state is below 2.
        if (s != 0 && PlayerPrefs.GetInt("HeroSkin" + Player.SelPlayer + "State_" + s, 0) < 2)
        {
            PlayerPrefs.SetInt("HeroSkin" + MenuBeh.Player.SelPlayer, 0);
            PlayerPrefs.Flush();
        }
        MassPackCorridorActions.SendStatistics(Stats);

        Stats.SendStatistics();

        MenuBeh.MenuMap.PlayerDied();

        MenuBeh.ResetMenu();

        Player.SFXManager.StopAllGameplaySounds();

        MenuBeh.HUD.ZombiesKilled = 0;
        MenuBeh.HUD.score = 0;
        Player.RunnedDistance = 0;
        Player.TutorialRunnedDistanceOffset = 0;
        RevardNumer = 0;
        RevardRationsCounted = false;
        AnimateDistansCoins = false;
        AnimateKillsCoins = false;
        RevardDiaryCount = 0;

        Debug.Log("Show summary");

        ClassEntrySummary = FinishClass;
        if (Story.IsLastClass() && (ClassEntrySummary))
        {
            OutroSummary = true;
        }
        SkipTaskBtn.SetActive(false);
        NewBest.SetActive(false);
        ShowSkipTask = false;

        RationsCounter.UpdateCoins();
        // Calories are 25 per 100 distance; for example, 400 distance adds 100.
        Player.AddCalories(distance / 100f * 25);
        DoubleRationsIcon.SetActive(Menu.IsDoubleRations());

        // Rate-us shows once the plays since the last ask reach ShowRateUsFirst + ShowRateUsNext ×
        // times asked. Example: 5 + 10 × 1 = 15 plays. It is suppressed for good once RateUsDone
        // is 1.
        if (PlayerPrefs.GetInt("RateUsDone", 0) == 1)
        {
            ShowRateUs = false;
        }
        else
            if (((int)PlayerPrefs.GetFloat("Doorsopen", 0f)) - PlayerPrefs.GetInt("RateUsLatestDoorOpen", 0) >= (Player.Konfig.ShowRateUsFirst + Player.Konfig.ShowRateUsNext * PlayerPrefs.GetInt("RateUsAsked", 0)))
        {
            ShowRateUs = true;
        }
        else
        ShowRateUs = false;

        // Chasers and the hero animation reset only after a normal run end, not after a class
        // finish.
        if (!FinishClass)
        {
            Player.Persuits[0].PersuitBeh.Restart();
            Player.Persuits[1].PersuitBeh.Restart();
            Player.Persuits[2].PersuitBeh.Restart();

            Player.PlayerAnimator.Play("Start", 0);
            Player.PlayerAnimator.gameObject.SetActive(false);
            Player.EyesFX.Stop();
        }
        Story.CleanSavedTotalData();

        string HeroName = Story.Story1.HeroNames[Player.SelPlayer];

        Active = true;
        SummaryButtons.SetActive(false);
        gameObject.SetActive(true);

        // SetUp zeroes the timer and lays out the screen; fresh one-shot flags and sound steps
        // follow.
        SetUp();
        EtapFinished = new bool[5];
        SoundCounter = 0;

        // Example: distance 500 and kills 20 with factors 1 and 10 give 500 + 200 = 700. Each term
        // is truncated before adding.
        int score = (int)(distance * Player.Konfig.SummaryDistanceToScore) + (int)(kills * Player.Konfig.SummaryKillsToScore);

        Values[0] = distance;
        Values[1] = kills;
        Values[2] = 0;
        Values[3] = (int)(score * Player.Konfig.SummaryScoreToRations);
        if (Menu.IsDoubleRations())
            Values[3] *= 2;
        // Collectable rations are the number of collectables picked up in this run times
        // RationsInCollectable.
        Values[4] = PlayerPrefs.GetInt(StoryConfig.GameSave + HeroName + "_CollectRationsInOne", 0) * Player.Konfig.RationsInCollectable;
        if (Menu.IsDoubleRations())
            Values[4] *= 2;

        Texts[4].text = "" + (int)PlayerPrefs.GetFloat("BestScore", 0f);

        timer = 0f;

        // The placeholder 100 at the last slot is overwritten once the schedule is built below.
        endTimer = new float[5];
        endTimer[endTimer.Length - 1] = 100f;

        Texts[0].text = "";
        Texts[1].text = "";

        // A diary page collected in the run unlocks the next page and queues the diary popup. The
        // counter is cleared so the page is not granted again.
        if (PlayerPrefs.GetInt(StoryConfig.GameSave + HeroName + "_CollectDiary", 0) > 0)
        {
            MenuBeh.Locker.UnlockNextPage();
            RevardDiary = true;
            RevardDiaryCount++;
            if (!Player.Level.DiaryMission)
                PlayerPrefs.SetInt("DiaryPagesCollectedIngame", PlayerPrefs.GetInt("DiaryPagesCollectedIngame", 0) + 1);
            PlayerPrefs.SetInt(StoryConfig.GameSave + HeroName + "_CollectDiary", 0);
        }
        else
            RevardDiary = false;

        // Bonus totals are built from the last index down. With three bosses, [2] = Bonus1, [1] =
        // Bonus1 + Bonus2, [0] = all three. That makes [0] the full price and [r] the total after
        // each popup.
        if (Player.HUD.AllBossKilled.Count > 0)
        {
            RevardBossActive = false;
            RevardBosses = Player.HUD.AllBossKilled.Count;
            RevardBossPrices = new int[RevardBosses];

            int tt5 = 0;
            for (int tt4 = RevardBossPrices.Length - 1; tt4 >= 0; tt4--)
            {
                if (tt5 == 0)
                    RevardBossPrices[tt4] = Player.Konfig.BossKillBonus1;
                else
                    if (tt5 == 1)
                    RevardBossPrices[tt4] = Player.Konfig.BossKillBonus2;
                else
                    RevardBossPrices[tt4] = Player.Konfig.BossKillBonus3;

                if (tt4 < RevardBossPrices.Length - 1)
                    RevardBossPrices[tt4] += RevardBossPrices[tt4 + 1];
                tt5++;
            }

            RevardBossPrice = RevardBossPrices[0];
            // The whole boss bonus is credited now; the popups only replay it on the counter.
            Player.Data.AddCoins(RevardBossPrice);
        }
        else
            RevardBossPrice = 0;


        // The stored coins are read before this run's rations are added, so the run's rations are
        // added here by hand and the boss bonus is taken off.
        CoinsBeforeRevards = PlayerPrefs.GetInt("Coins", 0) - RevardBossPrice + (int)Values[3] + (int)Values[4];
        Player.Data.AddCoins((int)Values[3] + (int)Values[4]);

            // Saved best values only ever rise. A higher score also arms the new-best badge for
            // Update.
            if (PlayerPrefs.GetFloat("BestDistance", 0f) < distance) PlayerPrefs.SetFloat("BestDistance", distance);
            if (PlayerPrefs.GetFloat("BestKills", 0f) < kills) PlayerPrefs.SetFloat("BestKills", kills);
            if (PlayerPrefs.GetFloat("BestScore", 0f) < score)
            {
                PlayerPrefs.SetFloat("BestScore", score);
                NewIsBest = true;
            }

            PlayerPrefs.SetFloat("TotalKills", PlayerPrefs.GetFloat("TotalKills", 0f) + kills);
            PlayerPrefs.SetFloat("TotalDistance", PlayerPrefs.GetFloat("TotalDistance", 0f) + distance);

            // A death is counted only for a normal run end.
            if (!FinishClass) PlayerPrefs.SetFloat("Deaths", PlayerPrefs.GetFloat("Deaths", 0f) + 1);

        // Start of the fade: in-game sprites fully visible, summary sprites hidden and rows off
        // screen at x = -10, which also overrides SetUp's -8.
        foreach (SpriteRenderer sr in IngameSprites)
            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 1f);
        foreach (SpriteRenderer sr in SummarySprites)
            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0f);

        Rows[0].localPosition = Vector3.right * -10f;
        Rows[1].localPosition = Vector3.right * -10f;
        Rows[2].localPosition = Vector3.right * -10f;
        Rows[3].localPosition = Vector3.right * -10f;

            // "InOne" keys are overwritten each run, while "InTotal" keys add this run to the
            // stored sum.
            PlayerPrefs.SetInt(StoryConfig.GameSave + HeroName + "_RunnedDistanceInOne", distance);
            PlayerPrefs.SetInt(StoryConfig.GameSave + HeroName + "_RunnedDistanceInTotal", distance + PlayerPrefs.GetInt(StoryConfig.GameSave + HeroName + "_RunnedDistanceInTotal", 0));

            PlayerPrefs.SetInt(StoryConfig.GameSave + HeroName + "_KillsInOne", kills);
            PlayerPrefs.SetInt(StoryConfig.GameSave + HeroName + "_KillsInTotal", kills + PlayerPrefs.GetInt(StoryConfig.GameSave + HeroName + "_KillsInTotal", 0));

            // Calories here come from the HUD score at 25 per 100 × 0.3.
            PlayerPrefs.SetInt(StoryConfig.GameSave + HeroName + "_KaloriesInOne", (int)(PlayerPrefs.GetInt(StoryConfig.GameSave + HeroName + "_KaloriesInOne", 0) + Player.HUD.score / 100f * 25f * 0.3f));
            PlayerPrefs.SetInt(StoryConfig.GameSave + HeroName + "_KaloriesInTotal", (int)(PlayerPrefs.GetInt(StoryConfig.GameSave + HeroName + "_KaloriesInTotal", 0) + Player.HUD.score / 100f * 25f * 0.3f));

        Player.HUD.ZombiesKilled = 0;
        Player.HUD.score = 0;
        PlayerPrefs.Flush();

        // The returned value only selects which log message is written here.
        if (Story.CheckProgress())
        {
            Debug.LogWarning("Summary: Mission complited!");
        }
        else
        {
            Debug.LogWarning("Summary: Mission is not complited!");
        }


        // When three or more heroes have completed, all players advance to a new class. An active
        // story event cancels the advance animation flag.
        if (Story.AllHeroComplited() >= 3)
        {
            Story.AdvancePlayersToNewClass();
            AllPlayersClassAdvance = true;
        }

        if (Story.Data.Event1)
            AllPlayersClassAdvance = false;

        // All stages start where the map advance animation ends; the branches below add the time
        // each outcome needs.
        endTimer[0] = MenuBeh.MenuMap.AnimatePlayerAdvance(AllPlayersClassAdvance);
        endTimer[1] = endTimer[0];
        endTimer[2] = endTimer[0];
        endTimer[3] = endTimer[0];
        endTimer[4] = endTimer[0];

        // An advance adds 2.6 s (5.6 - 3) before rewards, marks the task completed and resets this
        // hero's loss counter.
        if (AllPlayersClassAdvance)
        {
            MenuBeh.MenuMap.SetMapBeforeAnim(2);
            endTimer[1] += 5.6f - 3f;
            endTimer[2] = endTimer[1];
            endTimer[3] = endTimer[1];
            endTimer[4] = endTimer[1];
            PlayerComplitedForTask = true;
            PlayerPrefs.SetInt(StoryConfig.GameSave + HeroName + "_GameLostForSkip", 0);
        }
        else
            if ((StandardAdvance) || (ClassAdvance))
        {
            MenuBeh.MenuMap.SetMapBeforeAnim(1);
            endTimer[1] += 5.6f - 3f;
            endTimer[2] = endTimer[1];
            endTimer[3] = endTimer[1];
            endTimer[4] = endTimer[1];
            PlayerComplitedForTask = true;
            PlayerPrefs.SetInt(StoryConfig.GameSave + HeroName + "_GameLostForSkip", 0);
        }
        else
            if (Story.IsOnceMission())
        {
            MenuBeh.MenuMap.SetMapBeforeAnim(-1);
            NoAdvance = true;
            endTimer[1] += 2.8f;
            endTimer[2] = endTimer[1];
            endTimer[3] = endTimer[1];
            endTimer[4] = endTimer[1];
            PlayerComplitedForTask = false;
            PlayerPrefs.SetInt(StoryConfig.GameSave + HeroName + "_GameLostForSkip", PlayerPrefs.GetInt(StoryConfig.GameSave + HeroName + "_GameLostForSkip", 0) + 1);
            if (Story.SkipTaskPrice() > 0)
            {
                if (PlayerPrefs.GetInt(StoryConfig.GameSave + HeroName + "_GameLostForSkip", 0) >= Story.SkipTaskCount())
                {
                    SkipTaskPrice.text = "" + Story.SkipTaskPrice() + "";
                    ShowSkipTask = true;
                }
                else
                    ShowSkipTask = false;
            }
            else
            {
                if (PlayerPrefs.GetInt(StoryConfig.GameSave + HeroName + "_GameLostForSkip", 0) >= Player.Konfig.SkipTaskCount)
                {
                    SkipTaskPrice.text = "" + Player.Konfig.SkipTaskPrice + "";
                    ShowSkipTask = true;
                }
                else
                    ShowSkipTask = false;
            }
        }
        else
        {
            // Any other loss adds 2 s. During an event, losses are counted on a shared event
            // counter; otherwise they use the per-hero counter with the same story-or-config
            // threshold rule.
            MenuBeh.MenuMap.SetMapBeforeAnim(0);
            NoAdvance = true;
            endTimer[1] += 2f;
            endTimer[2] = endTimer[1];
            endTimer[3] = endTimer[1];
            endTimer[4] = endTimer[1];
            PlayerComplitedForTask = false;
            if (Player.Data.Event1)
            {
                PlayerPrefs.SetInt("Event1_GameLostForSkip", PlayerPrefs.GetInt("Event1_GameLostForSkip", 0) + 1);
                if (PlayerPrefs.GetInt("Event1_GameLostForSkip", 0) >= Player.Konfig.SkipEventTaskCount)
                {
                    SkipTaskPrice.text = "" + Player.Konfig.SkipEventTaskPrice + "";
                    ShowSkipTask = true;
                }
                else
                    ShowSkipTask = false;
            }
            else
            {
                PlayerPrefs.SetInt(StoryConfig.GameSave + HeroName + "_GameLostForSkip", PlayerPrefs.GetInt(StoryConfig.GameSave + HeroName + "_GameLostForSkip", 0) + 1);
                if (Story.SkipTaskPrice() > 0)
                {
                    if (PlayerPrefs.GetInt(StoryConfig.GameSave + HeroName + "_GameLostForSkip", 0) >= Story.SkipTaskCount())
                    {
                        SkipTaskPrice.text = "" + Story.SkipTaskPrice() + "";
                        ShowSkipTask = true;
                    }
                    else
                        ShowSkipTask = false;
                }
                else
                {
                    if (PlayerPrefs.GetInt(StoryConfig.GameSave + HeroName + "_GameLostForSkip", 0) >= Player.Konfig.SkipTaskCount)
                    {
                        SkipTaskPrice.text = "" + Player.Konfig.SkipTaskPrice + "";
                        ShowSkipTask = true;
                    }
                    else
                        ShowSkipTask = false;
                }
            }
        }

        // Endless classes never offer a task skip.
        if (Story.IsEndlessClass())
            ShowSkipTask = false;

        // The reward slots are appended in order. Example with endTimer[0] = 4, an advance, an
        // unlock and rations but no diary: [1] = 6.6, [2] = 27.1, [3] = 47.8 + 0.2 = 48.0, [4] =
        // 48.0.
        if (RevardUnlock)
        {
            endTimer[2] += 20.5f;
            endTimer[3] = endTimer[2];
            endTimer[4] = endTimer[2];
        }

        if (RevardRations)
        {
            endTimer[3] += 20.7f;
            endTimer[4] = endTimer[3];
            RevardRationsCounted = true;
        }
        else
        {
            endTimer[2] += 0.2f;
            endTimer[3] = endTimer[2];
            endTimer[4] = endTimer[2];
        }

        // A diary adds 20.7 s before the end; otherwise the diary slot only gets 0.2 s.
        if (RevardDiary)
        {
            endTimer[4] += 20.7f;
        }
            else
        {
            endTimer[3] += 0.2f;
            endTimer[4] = endTimer[3];
        }

        if (AllPlayersClassAdvance)
        {
            MenuBeh.MenuMap.ShowPreviousClass();
        }

        Story.ClearTempSave();
        PlayerPrefs.Flush();
    }

    /// <summary>
    /// Advances the timer to the next stage boundary only. It does nothing before Show has built
    /// endTimer or while any popup is open. The first two stages also force the counter to
    /// CoinsBeforeRevards and drop the remaining sound hits.
    /// </summary>
    public void Skip()
    {
        if (endTimer == null)
            return;

        if (endTimer.Length < 4)
            return;

        if ((Revard.Active) || (RevardDiaryPopup.Active) || (RevardBossPopup.Active))
            return;

        if (timer < endTimer[0])
        {
            RationsCounter.UpdateForceCoins(CoinsBeforeRevards);
            timer = endTimer[0];
            SoundCounter = 4;
        }
        else
        if (timer < endTimer[1])
        {
            MenuBeh.MenuMap.ForceEndMissionComplited();
            MenuBeh.SFXManager.PlayCounter(false);
            timer = endTimer[1];
            RationsCounter.UpdateForceCoins(CoinsBeforeRevards);
            SoundCounter = 4;
        }
        else 
            if (timer < endTimer[2])
        {
            MenuBeh.MenuMap.ForceEndMissionComplited();
            timer = endTimer[2];
            MenuBeh.SFXManager.PlayCounter(false);
            RationsCounter.UpdateCoins();
        }
        else
            if (timer < endTimer[3])
        {
            MenuBeh.MenuMap.ForceEndMissionComplited();
            timer = endTimer[3];
            MenuBeh.SFXManager.PlayCounter(false);
            RationsCounter.UpdateCoins();
        }
        else
            if (timer < endTimer[4])
        {
            MenuBeh.MenuMap.ForceEndMissionComplited();
            timer = endTimer[4];
            MenuBeh.SFXManager.PlayCounter(false);
            RationsCounter.UpdateCoins();
            Revard.ForceEnd();
        }
    }

    /// <summary>
    /// Unlike Skip, both checks run in one call, so the timer reaches endTimer[1]. The reward
    /// stages still play after that.
    /// </summary>
    public void SkipAll()
    {
        if (endTimer == null)
            return;

        if (endTimer.Length < 4)
            return;

        if (timer < endTimer[0])
        {
            RationsCounter.UpdateForceCoins(CoinsBeforeRevards);
            timer = endTimer[0];
            SoundCounter = 4;
        }

        if (timer < endTimer[1])
        {
            MenuBeh.MenuMap.ForceEndMissionComplited();
            MenuBeh.SFXManager.PlayCounter(false);
            timer = endTimer[1];
            RationsCounter.UpdateForceCoins(CoinsBeforeRevards);
            SoundCounter = 4;
        }
    }

    /// <summary>
    /// Closes whichever popup is open. Boss: the counter animates from the previous bonus total to
    /// the current one, for example 0 to Bonus1 for the first popup. Other popups: the timer jumps
    /// to 0.5 s before the next boundary.
    /// </summary>
    public void SkipRevardPopup()
    {
        float st = 0.5f;
        if (RevardBossPopup.Active)
        {
            RevardBossPopup.Skip();
            int oldb = 0;
            int newb = 0;
            Debug.Log(RevardBosses + ", " + RevardBossPrices[RevardBosses]);
            // When no popup came before this one (r = Count - 1), the earlier total is 0.
            // Otherwise it is the entry for the popup before, at r + 1.
            if (RevardBosses >= Player.HUD.AllBossKilled.Count - 1)
            {
                oldb = 0;
                newb = RevardBossPrices[RevardBosses];
            }
            else
            {
                oldb = RevardBossPrices[RevardBosses + 1];
                newb = RevardBossPrices[RevardBosses];
            }
            RationsCounter.AnimateToValue(PlayerPrefs.GetInt("Coins", 0) - RevardNumer - RevardBossPrice + oldb, PlayerPrefs.GetInt("Coins", 0) - RevardNumer - RevardBossPrice + newb);
            RevardBossActive = false;
            // Clearing the active flag and pinning the timer at the reward boundary lets Update
            // open the next boss popup, if any remain.
            timer = endTimer[1];
        }
        else
        if (Revard.Active)
        {
            // With the timer before the rations boundary, the popup is treated as the unlock
            // reward; past it, as the rations reward, which also syncs the counter.
            if (timer < endTimer[2] - st)
            {
                Revard.Skip();
                timer = endTimer[2] - st;
            }
            else
                if (timer < endTimer[3] - st)
            {
                Revard.Skip();
                timer = endTimer[3] - st;
                RevardRationsCounted = false;
                RationsCounter.AnimateToCurrent();
            }
        }
        else
            if ((RevardDiaryPopup.Active) && (timer < endTimer[4] - st))
        {
            RevardDiaryPopup.Skip();
            timer = endTimer[4] - st;
            RationsCounter.UpdateCoins();
        }
    }

    /// <summary>
    /// Replays the reward stages from 3 s, using the same slot rules as Show. It clears every
    /// advance flag and the skip button so map animations and task skipping do not repeat, then
    /// resumes Update at the reward boundary.
    /// </summary>
    public void RevindToRevards()
    {
        endTimer[1] = 3f;
        endTimer[2] = endTimer[1];
        endTimer[3] = endTimer[1];
        endTimer[4] = endTimer[1];

        if (RevardUnlock)
        {
            endTimer[2] += 20.5f;
            endTimer[3] = endTimer[2];
            endTimer[4] = endTimer[2];
        }

        if (RevardRations)
        {
            endTimer[3] += 20.7f;
            endTimer[4] = endTimer[3];
            RevardRationsCounted = true;
        }
        else
        {
            endTimer[2] += 0.2f;
            endTimer[3] = endTimer[2];
            endTimer[4] = endTimer[2];
        }



        if (RevardDiary)
        {
            endTimer[4] += 20.7f;
        }
        else
        {
            endTimer[3] += 0.2f;
            endTimer[4] = endTimer[3];
        }


        AllPlayersClassAdvance = false;
        ClassAdvance = false;
        NoAdvance = false;
        StandardAdvance = false;
        ShowSkipTask = false;

        SkipTaskBtn.SetActive(false);

        timer = endTimer[1];
        Active = true;
    }

    /// <summary>
    /// Hides the summary and restores in-game sprite alpha. It also clears the temporary story save
    /// and resets the map's players, which HideFirst does not do.
    /// </summary>
    public void Hide()
    {
        Story.ClearTempSave();
        MenuBeh.MenuMap.SetPlayers(false, false);
        foreach (SpriteRenderer sr in IngameSprites)
            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 1f);
        foreach (SpriteRenderer sr in SummarySprites)
            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0f);
        Active = false;
        gameObject.SetActive(false);
    }

    public void HideFirst()
    {
        foreach (SpriteRenderer sr in IngameSprites)
            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 1f);
        foreach (SpriteRenderer sr in SummarySprites)
            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0f);
        Active = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Lays out the summary for the current screen width. Example: a screen 10.8 units wide gives
    /// bars scaled to 2, Center at Left + 5.4, Right at Left + 10.8 and a background width of about
    /// 2.51.
    /// </summary>
    private void SetUp()
    {
        timer = 0f;

        // The difference between the world x of the right and left screen edges is the visible
        // width in world units.
        ScreenSize = HudCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0f, 0f)).x - HudCamera.ScreenToWorldPoint(new Vector3(0f, 0f, 0f)).x;

        Left.position = new Vector3(HudCamera.ScreenToWorldPoint(new Vector3(0f, 0f, 0f)).x,
                                       Left.position.y,
                                       Left.position.z);

        foreach (SpriteRenderer sr in SummarySprites)
            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0f);

        foreach (Transform tr in Bars)
            tr.localScale = new Vector3(ScreenSize / 5.4f, 1f, 1f);

        Splat.localScale = Vector3.zero;

        foreach (Transform tr in Center)
            tr.position = Left.position + Vector3.right * ScreenSize / 2f;

        foreach (Transform tr in Right)
            tr.position = Left.position + Vector3.right * ScreenSize;

        Rows[0].localPosition = Vector3.right * -8f;
        Rows[1].localPosition = Vector3.right * -8f;
        BG.localScale = new Vector3(ScreenSize / 5.12f + 0.4f, 2.17f, 1f);



        // Clearing every text means nothing from a previous summary shows before the count-up.
        foreach (TextMesh tm in Texts)
            tm.text = "";
    }
}
