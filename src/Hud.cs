/*
 * Runs the runner's on-screen layer: it turns raw touches into taps, holds and swipes, sends them
 * to obstacle, turn, pickup and weapon handlers on PlayerBeh, and runs named menu actions through
 * ButtonFunction. Each frame Update retries buffered gun shots, refreshes the distance and kill
 * texts and calls TouchControler, while LateUpdate eases Time.timeScale toward 0 or 1 using
 * unscaled real time, so pausing keeps moving even when scaled time is stopped. Shared fields such
 * as HudFingerID, GUIID, WeaponTimer, BuforGun and InMenu tie these paths together: one finger
 * owns HUD input at a time, and weapon code fires only once WeaponTimer has run out. Two
 * coroutines swap between the gameplay scene and the character room by destroying and
 * re-instantiating enemies, sounds and lightmaps, and they hold LoadingAssets true so most button
 * actions are refused meanwhile. Progress counters go to the aliased PlayerPrefs under keys built
 * from StoryConfig.GameSave plus the selected hero's name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using YamlDotNet.RepresentationModel;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

/// <summary>
/// Reference fields below are dereferenced without null checks by Awake, Update, the swipe handlers
/// and the coroutines, so Player, MenuBeh, the cameras and the text arrays must be assigned before
/// the component runs.
/// </summary>
public class Hud : MonoBehaviour
{
    /// <summary>
    /// Cleared by the Play, Survivors, Locker, Tools, Leaderboards and Perks cases of
    /// ButtonFunction. Update lets Escape quit the application only while this is true, no back
    /// button is visible and the menu is not animating.
    /// </summary>
    public bool IsInMainMenu;

    /// <summary>
    /// While true, TouchControler returns at once and ButtonFunction refuses every action except
    /// Pause and Autoplay. No code in this class sets it to false.
    /// </summary>
    public bool IgnoreInputAtStart = true;

    public Camera MenuCamera; //menu camera
    public Camera GameplayCamera; //Camera for 3d enviroment
    public Camera HUDCamera; //Camera for hud elements like menu, pause, player health

    /// <summary>
    /// -1 means no finger owns HUD input. Otherwise it holds the fingerId of the touch that began
    /// on a gameplay button, and only that finger's moves and release are handled until the value
    /// goes back to -1.
    /// </summary>
    public int HudFingerID = -1; //finger ID for hud controll
    /// <summary>
    /// -1 when idle, 0 when the owned finger started on a touchpad button (swipe and hold
    /// detection), 1 when it started on a plain press button. InputWorkingEvent acts only on 0.
    /// </summary>
    public int GUIID = -1; //GUI target ID for, used in Swipe settings

    public GameObject Menu; //Main menu object
    public Menu MenuBeh; //Main menu code Menu.cs

    public PlayerBeh Player; //Player require game start

    public MenuButton[] HUDButtons; //Buttons in game hud Buttonsglow
    public GameplayButton[] GPButtons; //Buttons in game hud Buttonsglow
    /// <summary>
    /// Button hit when the owned finger went down. When that finger ends or is cancelled, the
    /// button is released with Press(false) and this field is cleared.
    /// </summary>
    public GameplayButton LastGpButt;

    public BlacknessSwitch VinieteSwitch;

    public LayerMask mask;

	public Collected ColledtedCoinsFx;
	public Collected ColledtedCoinsRightFx;
    public Collected ColledtedDiaryFx;
    public Collected ColledtedEvent1Fx;
    public Collected ColledtedGunFx;

    public Texture2D LightmapDefault;

    public Collected HeadshootLeft;
    public Collected HeadshootCenter;
    public Collected HeadshootRight;

    /// <summary>
    /// Filled only by BossKilled, which appends ids as they come.
    /// </summary>
    public List<int> AllBossKilled = new List<int>();
    public BossKilledNotify BossKilledPopup;

    public PlayerStatistics Stats;
    public MissionInfoBar MissionInfo;
    public BossHpBar BossHp;

    /// <summary>
    /// Screen position where the touchpad finger went down. Swipe length and direction are both
    /// measured from this point.
    /// </summary>
    Vector2 TouchpadTouchStart;
    public TextMesh[] Texts;
    /// <summary>
    /// Shown distance: twice the run distance past the tutorial offset, cut to one decimal in
    /// Update. The HUD text shows only its whole part.
    /// </summary>
    public float score; //distance
    /// <summary>
    /// Increased by GetCoins when a coin is tapped directly: 1, 5 or 20 depending on the coin type.
    /// </summary>
    public float Coins; //coins
    /// <summary>
    /// Written to Texts[1] in Update only when its value differs from the cached previous value.
    /// </summary>
    public int ZombiesKilled; //Zombies killed

    public Transform TargetShootgun; // Target for shooting gun

    /// <summary>
    /// Loaded in Awake from InverseControls, where a missing key means inverted. When set and the
    /// player is in Standard status, InputWorkingEvent negates the swipe vector before it is
    /// classified.
    /// </summary>
    public bool InvertSwipes;
    /// <summary>
    /// Set when a shot was asked for but could not fire yet. Update keeps retrying it until a shot
    /// lands or BuforGunCount runs out, and every swipe handler clears it.
    /// </summary>
    public bool BuforGun;
    /// <summary>
    /// Retries left for a buffered shot. Each failed retry in Update takes one off, and a failure
    /// at 0 drops the request.
    /// </summary>
    int BuforGunCount;

    /// <summary>
    /// Cooldown in scaled seconds before the next shot. Update counts it down, and every firing
    /// path waits until it is 0 or below.
    /// </summary>
    public float WeaponTimer;

    public GameObject[] Tutorials;

    /// <summary>
    /// A new HUD finger is accepted only while this is 0 or less. No code in this class changes it.
    /// </summary>
    public float CulldownCounter;
    /// <summary>
    /// Recomputed in each Update. It is false only from 1 to 2 seconds after the level's
    /// TurnStartTimer while the level is turning.
    /// </summary>
    public bool IsNotInTurn;
    /// <summary>
    /// Counts down from 0.12 s while the touchpad finger moves or stays still. Together with
    /// TouchDistance it decides when a touch becomes a hold.
    /// </summary>
    private float touchHoldTimer;
    public bool TouchHold;
    /// <summary>
    /// Pixels the owned finger has moved since it went down, summed from deltaPosition each frame.
    /// A hold needs less than 8.
    /// </summary>
    private float TouchDistance;

    /// <summary>
    /// While set, gameplay buttons that open screens refuse to run again, and horizontal touchpad
    /// swipes page the menu instead of acting on obstacles.
    /// </summary>
    public bool InMenu; //inside/outside menu
    /// <summary>
    /// While set, Update plays the selected hero's voice lines at random times.
    /// </summary>
    public bool InRooster; //inside character rooster

    public GameObject SurvovorsElements;
    public GameObject PerksElements;
    public GameObject ToolsElements;
    public GameObject LeaderElements;

    public ShowSummary Summary;

    public StartingLightRandom LightRandom;
    /// <summary>
    /// Taps left before the lamp takes a full hit. It is drawn from Random.Range(5,10); the int
    /// overload leaves out the upper bound, so the value is 5 to 9.
    /// </summary>
    int LightHited;

    public TextMesh[] MenuTexts; //Texts in starting screen
    public GameObject StartingScreen;

    public GameObject HudFx;

    public SimpleAnimations Doors;

    float SoundID;
    /// <summary>
    /// Index into the obstacle sound tables for the obstacle just cleared. WaitForSound reads it.
    /// </summary>
    int ObstacleSoundID;
    /// <summary>
    /// Obstacle whose clearing animation WaitForSound is watching. Each successful obstacle swipe
    /// replaces it.
    /// </summary>
    ObstacleCtrl SoundObstacle;

    public GameObject SoundEnvironmentObj;
    public AssetGPULoader Preload1;
    public GUITexture RoomGlowTexture;
    public WhiteAdditiveGlow RoomGlowFx;

    public GameObject LoadingCamera;

    public Camera RoomCamera;
    public GenerateCharactersRoom CharactersRoomManger;
    public CharactersRoom CharactersRoomCtrl;
    /// <summary>
    /// When set, LoadSelectedCharacters restores the mission flags and presses Play by itself once
    /// loading ends.
    /// </summary>
    public bool PlayAfterReturn;

    public GUITexture BlacknessTexture;

    /// <summary>
    /// Target pause state. LateUpdate moves PauseLerp toward 1 while this is true and toward 0
    /// while it is false.
    /// </summary>
    public bool Pause = false;
    /// <summary>
    /// 0 means running and 1 means fully paused. Time.timeScale follows SmoothStep of its
    /// complement, except while the tutorial slowdown controls the time scale.
    /// </summary>
    public float PauseLerp = 0f;
    /// <summary>
    /// Unscaled frame time taken from realtimeSinceStartup, so the pause easing keeps moving while
    /// timeScale is 0.
    /// </summary>
    public float RealDeltaTime = 0f;
    public float PrewRealTime = 0f;

    public StartLampAnim StartLamp;
    public SpeakerLed Speaker;

    /// <summary>
    /// Seconds until the next roster voice line. A negative value fires the check in the next
    /// Update.
    /// </summary>
    private float VoiceTimer;

    public RoomCamPivot RomCamPosBeh;

    public GUILayer OverLay;

    /// <summary>
    /// Shared progress value for both the black fade and the white glow fade. Both paths read and
    /// advance this one field.
    /// </summary>
    private float FadeTimer = 0f;

    /// <summary>
    /// True for the whole of either room coroutine. ButtonFunction refuses most actions while it is
    /// set.
    /// </summary>
    public bool LoadingAssets;
    /// <summary>
    /// Checked in array order when Escape is pressed. The first one active in the hierarchy has its
    /// Function run.
    /// </summary>
    public MenuButton[] BackButtons;

    private void Awake()
    {
        // Starts the real-time clock here so the first LateUpdate delta is measured from Awake.
        PrewRealTime = Time.realtimeSinceStartup;
        Application.targetFrameRate = 60;
        SetCameras();
		LightHited = Random.Range(5,10);
		// Any stored value other than 1 turns inversion off. A missing key reads as 1, so inverted
		// swipes are the default.
		if(PlayerPrefs.GetInt ("InverseControls",1) == 1)
		{
			InvertSwipes = true;
		}
		else
		{
		InvertSwipes = false;
		}
    }

    private void Start()
    {
        // Dynamic mode makes the listener update its audio velocity in the per-frame loop rather
        // than the fixed-step loop.
        GameplayCamera.GetComponent<AudioListener>().velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
    }

    /// <summary>
    /// Applies the stored Sound setting (missing key means on) to the global listener volume and
    /// the speaker prop, then starts the music. With Sound at 0 the music still starts, but nothing
    /// is heard at volume 0.
    /// </summary>
    public void LoadSoundVolume()
    {
        if(PlayerPrefs.GetInt("Sound",1) == 0)
        {
            Speaker.Turn(false);
            AudioListener.volume = 0;
        }
        else
        {
            AudioListener.volume = 1;
        }

        Player.Music.Start();
    }

    /// <summary>
    /// Sets only the target; LateUpdate does the easing. PrewRealTime is reset first so the first
    /// eased step is measured from this call, not from an older frame.
    /// </summary>
    public void PauseGame(bool on = true)
    {
            PrewRealTime = Time.realtimeSinceStartup;
        Pause = on;
    }

    /// <summary>
    /// Fixed-step form of the easing. In the pause branch each call adds 0.02 to PauseLerp, so 50
    /// calls go from running to paused, and at 1 it cancels its own repeating invoke.
    /// </summary>
    private void Pausing()
    {
        if(Pause && PauseLerp < 1f)
        {
            PauseLerp += 0.02f;

            if(PauseLerp >= 1f)
            {
                PauseLerp = 1;
                CancelInvoke("Pausing");
            }

            // During the tutorial slowdown the time scale is left to the tutorial code, so only
            // PauseLerp moves.
            if (!Player.TutorialSlowDown)
            {
                Time.timeScale = (1 - PauseLerp);
            }
        }
        else if(!Pause && PauseLerp > 0f)
        {
            PauseLerp -= 0.02f;

            if (PauseLerp >= 1f)
            {
                PauseLerp = 1;
                CancelInvoke("Pausing");
            }

            if (!Player.TutorialSlowDown)
            {
                Time.timeScale = (1 - PauseLerp);
            }
        }
    }

    /// <summary>
    /// Order within the frame: Escape handling, weapon cooldown, roster voice lines, buffered-shot
    /// retries, the turn window flag, touch input, then the HUD counters. The retries read
    /// WeaponTimer after this frame's countdown.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            bool found = false;
            // Only the first active back button runs, so when several screens are open the one
            // earliest in the array wins.
            for(int i = 0; i < BackButtons.Length; i++)
            {
                if(BackButtons[i].gameObject.activeInHierarchy)
                {
                    MenuBeh.RunFunction(BackButtons[i].Function);

                    found = true;

                    break;
                }
            }

            // Quitting needs no visible back button, the start screen showing and no menu
            // animation in progress.
            if(!found && IsInMainMenu && !MenuBeh.Animating)
            {
                Debug.Log("exit app");

                Application.Quit();
            }
        }

        if (WeaponTimer > 0)
        {
            WeaponTimer -= Time.deltaTime;
        }

        if(InRooster)
        {
            // Voice lines stop while either of these two menu screens is active; the timer neither
            // runs down nor fires then.
            if(!MenuBeh.Screens[10].activeSelf && !MenuBeh.Screens[23].activeSelf)
            {
                if(VoiceTimer < 0f)
                {
                    // For a hero whose story is complete, or the hero marked sick during Event1,
                    // nothing is played and the check repeats every 0.8 s.
                    if (MenuBeh.MenuMap.Story.HeroComplited(MenuBeh.PlayerId))
                    {
                        VoiceTimer = 0.8f;
                    }
                    else if(Player.Data.Event1 && PlayerPrefs.GetInt("GameEvent1IsSick", 0) == MenuBeh.PlayerId)
                    {
                        VoiceTimer = 0.8f;
                    }
                    else
                    {
                        // Otherwise the hero speaks and the next line is 6 to 10 seconds away; the
                        // float overload of Random.Range can return either end.
                        VoiceTimer = Random.Range(6f, 10f);
                        Player.SFXManager.PlayerSound(0);
                    }
                }
                else
                {
                    VoiceTimer -= Time.deltaTime;
                }
            }
        }

        // Buffered-shot retry. Only one weapon is tried per frame, in the order gun, shotgun, SMG,
        // and only once WeaponTimer has run out.
        if(BuforGun)
        {
            if (Player.HaveGun)
            {
                if (WeaponTimer <= 0)
                {

                    if (Player.ShootPowerGun())
                    {
                        WeaponTimer = GunSpeed();
                        BuforGun = false;
                        BuforGunCount = 0;
                    }
                    else
                    {
                        // Example: a failed gun tap buffers a count of 3. The retries then run
                        // with counts 3, 2, 1 and 0, 0.02 s apart, and a failure at 0 gives up, so
                        // there are at most four more tries.
                        if(BuforGunCount <= 0)
                        {
                            BuforGunCount = 0;
                            BuforGun = false;
                            WeaponTimer = 0;
                        }
                        else
                        {
                            WeaponTimer = 0.02f;
                            BuforGunCount--;
                            BuforGun = true;
                            Player.RemoveTutorial();
                        }
                    }
                }
            }
            else if (Player.HaveShootGun)
            {
                if (WeaponTimer <= 0)
                {

                    if (Player.ShootPowerShootGun())
                    {
                        WeaponTimer = GunSpeed();
                        BuforGun = false;
                        BuforGunCount = 0;
                    }
                    else
                    {
                        if (BuforGunCount <= 0)
                        {
                            BuforGunCount = 0;
                            BuforGun = false;
                            WeaponTimer = 0;
                        }
                        else
                        {
                            WeaponTimer = 0.05f;
                            BuforGunCount--;
                            BuforGun = true;
                        }
                    }
                }
            }
            else if (Player.HaveSMG)
            {
                if (WeaponTimer <= 0)
                {

                    if (Player.ShootPowerSMG())
                    {
                        WeaponTimer = GunSpeed();
                        BuforGun = false;
                        BuforGunCount = 0;
                    }
                    else
                    {
                        if (BuforGunCount <= 0)
                        {
                            BuforGunCount = 0;
                            BuforGun = false;
                            WeaponTimer = 0;
                        }
                        else
                        {
                            // Between retries the SMG waits half its fire interval instead of a
                            // fixed short step.
                            WeaponTimer = GunSpeed()/2;
                            BuforGunCount--;
                            BuforGun = true;
                        }
                    }
                }
            }
        }

        // Example: with TurnStartTimer 10, IsNotInTurn is false from level time 11 to 12 inclusive
        // and true at all other times.
        if (Player.Level.IsInTurning && Player.Level.TurnStartTimer + 1f <= Time.timeSinceLevelLoad && Player.Level.TurnStartTimer + 2f >= Time.timeSinceLevelLoad)
        {
            IsNotInTurn = false;
        }
        else
        {
            IsNotInTurn = true;
        }

        TouchControler();

        // Example: RunnedDistance 12.34 with no tutorial offset gives 24.68, then 246.8, cut to
        // 246, then 24.6. The HUD text below shows 24 m.
        score = (Player.RunnedDistance - Player.TutorialRunnedDistanceOffset) * 2f;
        score *= 10;
        score = (int)score;
        score /= 10;

        // Texts are rebuilt only when the whole-number value changes, using the caches declared
        // near ButtonFunction, so the strings are not created again every frame.
        if(Player.Playing)
        {
        int tmpScore = ((int)score);
        if (hudPreviousScore_ != tmpScore)
        {
            hudPreviousScore_ = tmpScore;
            Texts[0].text = QuaneRen.CreateString(tmpScore, "m");
        }
        if (hudPreviousZombiesKilled_ != ZombiesKilled)
        {
            hudPreviousZombiesKilled_ = ZombiesKilled;
            Texts[1].text = QuaneRen.CreateString(ZombiesKilled);
        }
    }
    }

    /// <summary>
    /// Sets RealDeltaTime to zero so the time spent disabled does not feed into the pause easing
    /// when the component is enabled again.
    /// </summary>
    private void OnEnable()
    {
        PrewRealTime = Time.realtimeSinceStartup;
        RealDeltaTime = Time.realtimeSinceStartup - PrewRealTime;
    }

    /// <summary>
    /// Eases pausing on unscaled time. Pausing is fast: at 3 units per real second PauseLerp goes
    /// from 0 to 1 in about 0.33 s. Resuming at 0.7 units per second takes about 1.43 s.
    /// </summary>
    private void LateUpdate()
    {
        if(Pause && PauseLerp < 1f)
        {
            RealDeltaTime = Time.realtimeSinceStartup - PrewRealTime;
            PrewRealTime = Time.realtimeSinceStartup;

            PauseLerp += RealDeltaTime * 3f;

            if (PauseLerp > 1f)
            {
                PauseLerp = 1f;
            }

            if (!Player.TutorialSlowDown)
            {
                // Example: PauseLerp 0.25 gives SmoothStep(0,1,0.75) = 0.84375 and PauseLerp 0.5
                // gives 0.5, so the slowdown begins and ends gently.
                Time.timeScale = Mathf.SmoothStep(0f, 1f, 1f - PauseLerp);
            }
        }
        else if(!Pause && PauseLerp > 0f)
        {
            RealDeltaTime = Time.realtimeSinceStartup - PrewRealTime;
            PrewRealTime = Time.realtimeSinceStartup;

            PauseLerp -= RealDeltaTime * 0.7f;

            if (PauseLerp < 0f)
            {
                PauseLerp = 0f;
            }

            if (!Player.TutorialSlowDown)
            {
                Time.timeScale = Mathf.SmoothStep(0f, 1f, 1f - PauseLerp);
            }
        }
        else if(Pause)
        {
            // Once settled, the clock still moves forward every frame, so the next transition
            // starts with a normal one-frame delta.
            RealDeltaTime = Time.realtimeSinceStartup - PrewRealTime;
            PrewRealTime = Time.realtimeSinceStartup;
        }
        else
        {
            RealDeltaTime = Time.realtimeSinceStartup - PrewRealTime;
            PrewRealTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Two passes per frame. The first claims a finger that has just gone down on a coin or
    /// gameplay button. The second follows only that claimed finger through its moves and its
    /// release.
    /// </summary>
    private void TouchControler() //function holdling mobile touch inputs
    {
        if (IgnoreInputAtStart)
        {
            return;
        }

        // A new finger is claimed only when none is owned, the cooldown is over, the pursuer is
        // below 1 and no menu is open.
        if (Input.touchCount > 0 && HudFingerID == -1 && CulldownCounter <= 0 && Player.persuitClose < 1f && !InMenu) //finger recognition for game distionary - only one instance at the same time
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    Ray ray = GameplayCamera.ScreenPointToRay(touch.position);
                    RaycastHit hit;

                    // The ray reaches 15 units and hits only layers in mask. A coin tap is
                    // collected on touch-down and ends the scan for this frame.
                    if (Physics.Raycast(ray, out hit, 15f, mask))
                    {
                        if (hit.collider.gameObject.tag == "coin")
                        {
                            GetCoins(hit.collider.gameObject);
                            break;
                        }

                        // Only Button-tagged colliders claim the finger. They must carry a
                        // GameplayButton, since it is used right away.
                        if (hit.collider.gameObject.tag == "Button")
                        {
                            HudFingerID = touch.fingerId;

                            LastGpButt = hit.collider.gameObject.GetComponent<GameplayButton>();

                            // A touchpad button records the start point and arms hold detection
                            // (0.12 s, zero distance). Any other button shows its pressed state
                            // until release.
                            if (LastGpButt.IsTouchpad)
                            {
                                InputStartEvent(touch.position);
                                GUIID = 0;
                                touchHoldTimer = 0.12f;
                                TouchDistance = 0;
                            }
                            else
                            {
                                GUIID = 1;
                                LastGpButt.Press(true);
                            }
                        }
                    }
                }
            }
        }

        if (Input.touchCount > 0 && HudFingerID > -1 && GUIID > -1) //finger functions for game distionary - only one instance at the same time
        {
            foreach (Touch touch in Input.touches)
            {
                if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && touch.fingerId == HudFingerID)
                {
                    TouchHold = false;

                    Ray ray = GameplayCamera.ScreenPointToRay(touch.position);
                    Ray ray2 = Menu.camera.ScreenPointToRay(touch.position);
                    Ray ray3 = HUDCamera.ScreenPointToRay(touch.position);

                    RaycastHit hit;
                    // A release over a Pause-tagged collider seen by the menu or HUD camera only
                    // frees the finger and unpresses the button. The pause itself is not triggered
                    // from here.
                    if (Physics.Raycast(ray2, out hit, 15f, mask) || Physics.Raycast(ray3, out hit, 15f, mask))
                    {
                        if (hit.collider.gameObject.tag == "Pause")
                        {
                            if(LastGpButt)
                            {
                                LastGpButt.Press(false);
                                LastGpButt = null;
                            }

                            HudFingerID = -1;
                            GUIID = -1;
                            Debug.Log("Pause");
                            return;
                        }
                    }

                    // Released over the same button: a touchpad release counts as a tap and goes
                    // to InputFinishEvent, and a normal button runs its Function. Released over
                    // anything else: the button is unpressed and InputFinishEvent still runs.
                    if (Physics.Raycast(ray, out hit, 15f, mask))
                    {
                        if (LastGpButt)
                        {
                            if (hit.collider.gameObject == LastGpButt.gameObject)
                            {
                                if (LastGpButt.IsTouchpad)
                                {
                                    InputFinishEvent();
                                }
                                else
                                {
                                    ButtonFunction(LastGpButt.Function);
                                    LastGpButt.Press(false);
                                }
                                LastGpButt = null;

                                HudFingerID = -1;
                                GUIID = -1;
                            }
                            else
                            {
                                LastGpButt.Press(false);
                                LastGpButt = null;
                                InputFinishEvent();

                                HudFingerID = -1;
                                GUIID = -1;
                            }
                        }
                        else
                        {
                            InputFinishEvent();
                            HudFingerID = -1;
                            GUIID = -1;
                        }
                    }
                    else
                    {
                        if (LastGpButt)
                        {
                            LastGpButt.Press(false);
                            LastGpButt = null;
                            InputFinishEvent();

                            HudFingerID = -1;
                            GUIID = -1;
                        }
                    }
                }

                // Until a hold is recognised, every frame goes to swipe detection. A hold needs
                // the 0.12 s timer run out and less than 8 px of total movement; after that,
                // frames go to TouchHoldEvent instead.
                if ((touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) && touch.fingerId == HudFingerID)
                {
                    if (TouchHold)
                    {
                        TouchHoldEvent();
                    }
                    else
                    {
                        InputWorkingEvent(GUIID, touch.position);

                        touchHoldTimer -= Time.deltaTime;

                        if (touchHoldTimer <= 0 && !TouchHold && TouchDistance < 8)
                        {
                            TouchHold = true;
                        }
                    }

                    // Distance is added after the hold test, so this frame's movement counts only
                    // from the next frame on.
                    TouchDistance += touch.deltaPosition.magnitude;
                }
            }
        }
    }

    private void MouseControler() //function for mouse input
    {
    }

	private void InputStartEvent(Vector2 pos = new Vector2())
	{
        TouchpadTouchStart = pos;
	}

	/// <summary>
	/// Continuous SMG fire while the touchpad finger is held. After a cutscene it drops the finger
	/// and the hold state instead of firing.
	/// </summary>
	private void TouchHoldEvent()
	{
        if(Player.CutsceneAfter)
        {
            TouchHold = false;
            HudFingerID = -1;
            GUIID = -1;

            return;
        }

		if(WeaponTimer <= 0 && Player.HaveSMG) //function handles smg shooting on touch hold
		{
			if (WeaponTimer <= 0)
			{
				if (Player.ShootPowerSMG())
				{
					// The first shot before the animator's HaveGun bool is set also waits for the
					// draw time from GunAnimTime.
					if (!Player.PlayerAnimator.GetBool("HaveGun"))
					{
						WeaponTimer = GunSpeed() + GunAnimTime();
					}
					else
					{
						WeaponTimer = GunSpeed();
					}
					BuforGun = false;
				}
			}
		}
	}

    /// <summary>
    /// Touch-up action for the touchpad, checked in priority order: cutscene release, camera
    /// moving, a tutorial that is not expecting a shot, headstart, a tap obstacle or gun pickup,
    /// and only after all of those, firing the held weapon.
    /// </summary>
    public void InputFinishEvent()
    {
        //Touch collider SHOOTING event
        if(Player.CutsceneAfter)
        {
            TouchHold = false;
            HudFingerID = -1;
            GUIID = -1;

            return;
        }

        // Taps are ignored while the camera target is past position 1 or the camera is moving.
        if (Player.NextCamPos > 1 || Player.CamMove)
        {
            return ;
        }

        if (Player.TutorialSlowDown && !Player.TutorialShoot)
        {
            return ;
        }

        if (Player.Headstart)
        {
            return;
        }

        // Tap obstacle: slows the pursuer by 0.35, plays the jump from its start and sets Defense,
        // which makes SwipeTop and SwipeDown ignore input.
        if (Player.CurrentObstacle && !Player.CurrentObstacle.Used && !Player.CanGetGun && !Player.CanGetShootGun && !Player.CanGetSMG)
        {
            if (Player.CurrentObstacle.Tap)
            {
                Player.PersuitSlowDown(0.35f);
                Player.CurrentObstacle.Used = true;
                Player.PlayerAnimator.Play("jump1",0,0.0f);
                Player.Defense = true;
                Player.StopReload();
                return;
            }
        }
        else if (Player.CanGetGun)
        {
            if (Player.CurrentObstacle.Tap && !Player.CurrentObstacle.Used)
            {
                Player.CurrentObstacle.Used = true;
                Player.CollectGun();
                Player.StopReload();
                return;
            }
        }
        else if (Player.CanGetShootGun)
        {
            if (Player.CurrentObstacle.Tap && !Player.CurrentObstacle.Used)
            {
                Player.CurrentObstacle.Used = true;
                Player.CollectShootGun();
                Player.StopReload();
                return;
            }
        }

        // Shooting needs a player who is not caught, not defending, in Standard status and not in
        // the middle of a good turn.
        if(!Player.Catched && !Player.Defense && Player.PlayerStatus == PlayerBeh.Status.Standard  && !Player.TurnedGood)
        {
            if (Player.HaveGun) //function handles gun shooting on touch up
            {
                if (WeaponTimer <= 0 && !BuforGun)
                {

                    if (Player.ShootPowerGun())
                    {
                        // Extra draw time is added when the Aim blend is under 0.5 and gunTimer is
                        // still positive. Example: GunSpeed 0.5 with animator speed 1 gives a
                        // cooldown of 0.7 s.
                        if (Player.PlayerAnimator.GetFloat("Aim") < 0.5f && Player.gunTimer > 0f)
                        {
                            WeaponTimer = GunSpeed() + GunAnimTime();
                        }
                        else
                        {
                            WeaponTimer = GunSpeed();
                        }
                        BuforGun = false;
                        Player.GunTutorial = false;
						Player.TutorialShoot = false;
						// The stored TutorialShoot count goes down only while it is positive, so
						// it stops at 0.
						if(PlayerPrefs.GetInt("TutorialShoot",0) > 0)
						{
							PlayerPrefs.SetInt("TutorialShoot",PlayerPrefs.GetInt("TutorialShoot",0)-1);
						}
                        Player.RemoveTutorial();
                    }
                    else
                    {
                        // A failed gun shot still starts the full cooldown and buffers 3 retries;
                        // Update takes over from here.
                        WeaponTimer = GunSpeed();
                        BuforGun = true;
                        BuforGunCount = 3;
                        Player.GunTutorial = false;
                        Player.RemoveTutorial();
                    }
                }
                else if(Player.HaveGun && !BuforGun && WeaponTimer > 0f)
                {
                    // A tap during cooldown queues the shot rather than dropping it.
                    BuforGun = true;
                    BuforGunCount = 3;
                    Player.GunTutorial = false;
                    Player.RemoveTutorial();
                }
            }

            if(Player.HaveShootGun)
            {
                if (WeaponTimer <= 0 && !BuforGun)
                {
                    if (Player.ShootPowerShootGun())
                    {
                        if (!Player.PlayerAnimator.GetBool("HaveGun"))
                        {
                            WeaponTimer = GunSpeed() + GunAnimTime();
                        }
                        else
                        {
                            WeaponTimer = GunSpeed();
                        }
                        BuforGun = false;
                    }
                    else
                    {
							// A failed shotgun shot buffers 15 retries, which Update spaces 0.05 s
							// apart.
							WeaponTimer = 0.05f;
							BuforGun = true;

							BuforGunCount = 15;
                    }
                }
                else if(Player.HaveShootGun && !BuforGun && WeaponTimer > 0f)
                {
                    // A shotgun tap during cooldown buffers 13 retries instead of 15.
                    BuforGun = true;
                    BuforGunCount = 13;
                    Player.GunTutorial = false;
                    Player.RemoveTutorial();
                }
            }

            if(Player.HaveSMG) //smg
            {
                if (WeaponTimer <= 0 && !BuforGun)
                {

                    if (Player.ShootPowerSMG())
                    {
                        if (!Player.PlayerAnimator.GetBool("HaveGun"))
                        {
                            WeaponTimer = GunSpeed() + GunAnimTime();
                        }
                        else
                        {
                            WeaponTimer = GunSpeed();
                        }
                        BuforGun = false;
                    }
                    else
                    {
							// A failed SMG shot buffers 3 retries; Update spaces them half an SMG
							// interval apart.
							WeaponTimer = 0.05f;
							BuforGun = true;

							BuforGunCount = 3;
                    }
                }
                else if(Player.HaveSMG && !BuforGun && WeaponTimer > 0f)
                {
                    BuforGun = true;
                    BuforGunCount = 3;
                    Player.GunTutorial = false;
                    Player.RemoveTutorial();
                }
            }
        }
    }

    /// <summary>
    /// Runs a named action from a button. Pause and Autoplay skip the first filter; every other
    /// action is refused at start-up, during room loading, while a menu animates or while a run is
    /// in progress.
    /// </summary>
    public void ButtonFunction(string func) //function for button actions
    {
        if(func == "Pause" || func == "Autoplay")
        {

        }
        else if (IgnoreInputAtStart || LoadingAssets || MenuBeh.Animating || Player.Playing)
        {
            return;
        }

        // After a cutscene, every action except Pause just clears the finger and hold state.
        if(Player.CutsceneAfter && func != "Pause")
        {
            TouchHold = false;
            HudFingerID = -1;
            GUIID = -1;

            return;
        }

        // An active main menu object blocks every action here, Pause and Autoplay included.
        if (Menu.activeSelf)
        {
            return;
        }

        switch (func)
        {
            case "Play":
                if (InMenu)
                {
                    return;
                }

                // Play is dropped while the camera is still moving toward a position other than 1.
                if (Player.NextCamPos != 1 && Player.CamMove)
                {
                    break;
                }

                Player.StartGame();
                Doors.Play(0);
                IsInMainMenu = false;
                break;
            case "Survivors":
                if (InMenu)
                {
                    return;
                }

                // Until all tutorials are done, Survivors starts a run straight away with the
                // story mission flags instead of opening the roster.
                if (!Player.AllTutorialsFinished)
                {
                    MenuBeh.MenuMap.Story.SaveTotalDataAtStart();
                    Player.LastClassMissionComplited = false;
                    if (MenuBeh.MenuMap.Story.LastPlayerMission())
                    {
                        Player.LastClassMission = true;
                    }
                    Player.Level.RationsMission = MenuBeh.MenuMap.Story.IsCollectableMission();
                    Player.StartGame();
                    Doors.Play(0);
                    IsInMainMenu = false;
                }
                else
                {
                    Player.ChangeCamPos(5);
                    SurvovorsElements.SetActive(true);
                    InMenu = true;
                    VoiceTimer = 0.5f;
                    InRooster = true;
                    MenuBeh.MenuMap.ChangeMapPos(2,false,false);
                    Player.SFXManager.PlayClick(0);
                    Player.SFXManager.PlayMenu(3);
                    // The roster opens on the saved SelectedPlayer, which is 0 when missing.
                    MenuBeh.PlayerId = PlayerPrefs.GetInt("SelectedPlayer", 0);
                    IsInMainMenu = false;
                }
                break;
            case "Locker":
                if (InMenu)
                {
                    return;
                }

                Player.ChangeCamPos(6);
                InMenu = true;
                MenuBeh.OpenMenu(12);
                MenuBeh.SetBg(true);
                Player.SFXManager.PlayClick(0);
                LightRandom.DisableLampEffect();
                IsInMainMenu = false;
                break;
            case "Tools":
                if (InMenu)
                {
                    return;
                }

                Player.ChangeCamPos(2);
                InMenu = true;
                MenuBeh.OpenMenu(2);
                MenuBeh.SetBg(true);
                Player.SFXManager.PlayClick(0);
                LightRandom.DisableLampEffect();
                IsInMainMenu = false;
                break;
            case "Leaderboards":
                if (InMenu)
                {
                    return;
                }

                Player.ChangeCamPos(4);
                InMenu = true;
                MenuBeh.OpenMenu(4);
                MenuBeh.SetBg(true);
                Player.SFXManager.PlayClick(0);
                LightRandom.DisableLampEffect();
                IsInMainMenu = false;
                break;
            case "DailyRations":
                if (InMenu)
                {
                    return;
                }

                InMenu = true;

                MenuBeh.OpenMenu(18);
                MenuBeh.SetBg(true);
                Player.SFXManager.PlayClick(0);
                break;
            case "Perks":
                if (InMenu)
                {
                    return;
                }

                Player.ChangeCamPos(3);
                InMenu = true;

                // DefaultArmoryPage values 0 to 3 each choose an opening page; any other value
                // opens the same page as 1.
                if (Player.Konfig.DefaultArmoryPage == 0)
                {
                    MenuBeh.OpenMenu(3);
                }
                else if (Player.Konfig.DefaultArmoryPage == 1)
                {
                    MenuBeh.OpenMenu(7);
                }
                else if (Player.Konfig.DefaultArmoryPage == 2)
                {
                    MenuBeh.OpenMenu(17);
                }
                else if (Player.Konfig.DefaultArmoryPage == 3)
                {
                    MenuBeh.OpenMenu(6);
                }
                else
                {
                    MenuBeh.OpenMenu(7);
                }

                MenuBeh.SetBg(true);
                MenuBeh.LastMenuId = -1;
                Player.SFXManager.PlayClick(0);
                LightRandom.DisableLampEffect();
                // Cleared when the armory opens. OnApplicationFocus sets it back to 1 whenever the
                // app regains focus.
                PlayerPrefs.SetInt("NewArmorySesion", 0);
                IsInMainMenu = false;
                break;
            case "SpeakerOn":
                Player.SFXManager.PlaySpeakerClick();
                // Switches the stored Sound flag between 1 and 0, applies it to the listener,
                // speaker and both volume managers, then flushes prefs so the choice is written
                // out at once.
                if (PlayerPrefs.GetInt("Sound", 1) == 0)
                {
                    PlayerPrefs.SetInt("Sound", 1);
                    AudioListener.volume = 1;
                    Speaker.Turn(true);
                    Player.SFXManager.UpdateVolume();
                    Player.Music.UpdateVolume();
                }
                else
                {
                    PlayerPrefs.SetInt("Sound", 0);
                    AudioListener.volume = 0;
                    Speaker.Turn(false);
                    Player.SFXManager.UpdateVolume();
                    Player.Music.UpdateVolume();
                }
                Player.SFXManager.PlayClick(0);
                PlayerPrefs.Flush();
                break;
            case "Return":
                if (!InMenu)
                {
                    return;
                }
                Player.ChangeCamPos(1);
                InMenu = false;
                SurvovorsElements.SetActive(false);
                PerksElements.SetActive(false);
                ToolsElements.SetActive(false);
                LeaderElements.SetActive(false);
                Player.SFXManager.PlayClick(0);
                break;
            case "ReturnCharactersRoom":
                if (!InMenu)
                {
                    return;
                }
                Player.ChangeCamPos(1);
                CharactersRoomCtrl.Exit = true;
                InRooster = false;
                Player.SFXManager.PlayClick(0);
                break;
            case "SelectGuy":
                Player.ChangeCharacter(0);
                break;
            case "SelectGirl":
                Player.ChangeCharacter(1);
                break;
            case "SelectSolider":
                Player.ChangeCharacter(2);
                break;
            case "HitLight":
                // Example: with LightHited 5, four taps give soft hits at volume 0.4 and the fifth
                // gives a full hit, starts the lamp cooldown and draws a new count of 5 to 9. Taps
                // during the cooldown are ignored.
                if (LightRandom.Cooldown)
                {
                    return;
                }
                LightHited--;
                if (LightHited <= 0)
                {
                    LightRandom.HitCooldown();
                    Player.SFXManager.PlayLamphit(1);
                    LightHited = Random.Range(5,10);
                    StartLamp.Hit();
                }
                else
                {
                    Player.SFXManager.PlayLamphit(0.4f);
                    StartLamp.Hit();
                    LightRandom.Hit();
                }

                break;
            case "BuyPerkGunPower":
                Player.Data.BuyPerk(0);
                break;
            case "BuyPerkBullets":
                Player.Data.BuyPerk(1);
                break;
            case "BuyPerkStartGun":
                Player.Data.BuyPerk(2);
                break;
            case "Pause":
                // Ignored when caught or not in a run. The first press eases into pause and opens
                // the pause menu; a press while Pause is already set forces timeScale to 0 at
                // once.
                if (Player.Catched || !Player.Playing)
                {
                    return;
                }
                PrewRealTime = Time.realtimeSinceStartup;
                if (Pause == false)
                {
                    PauseGame();
                    MenuBeh.MenuMap.ChangeMapPos(4, false, true);
                    MenuBeh.OpenMenu(9);
                    Player.SFXManager.PlayClick(0);
                    MenuBeh.SetBg(true, true);
                    MenuBeh.MenuMap.UpdateRealtimeDesc(true);
                }
                else
                {
                    Time.timeScale = 0;
                }
                break;
            case "Autoplay":
                // Switches between triple-speed time with autoplay and normal speed without it.
                if (Player.AutoPlay)
                {
                    Time.timeScale = 1;
                    Player.AutoPlay = false;
                }
                else
                {
                    Time.timeScale = 3;
                    Player.AutoPlay = true;
                }
                break;
        }
    }

    /// <summary>
    /// Start at -1 so the first Update during a run always writes both texts, since real values are
    /// never negative.
    /// </summary>
    private int hudPreviousScore_ = -1;
    private int hudPreviousZombiesKilled_ = -1;

    /// <summary>
    /// Only type 0 (touchpad) is handled. Once the finger has moved more than 25 px from its start,
    /// the movement is sorted into one of four directions and the matching handler runs.
    /// </summary>
    private void InputWorkingEvent(int Type = 0 , Vector2 pos = new Vector2())
    {
        switch(Type)
        {
            case 0: //touchpad
                if(Vector2.Distance(TouchpadTouchStart,pos) > 25)
                {

				// Example: start (100,100) and current (60,105) give (-40,5), about 40 px. With
				// inversion in Standard status it becomes (40,-5), about 7 degrees from +x, so
				// SwipeLeft runs.
				Vector2 swipeDirection = (pos - TouchpadTouchStart);
				if(InvertSwipes)
					{
				if (Player.PlayerStatus == PlayerBeh.Status.Standard)
						{
							swipeDirection = swipeDirection * (-1);
						}
					}
                    // Vector2.Angle returns unsigned angles from 0 to 180, so each test covers a
                    // 90 degree cone. Up is checked first, so an exact 45 degree diagonal counts
                    // as up.
                    float AngleX = Vector2.Angle(new Vector2(1,0),swipeDirection);
                    float AngleY = Vector2.Angle(new Vector2(0,1),swipeDirection);

                    // In a menu, vertical swipes do nothing and horizontal swipes page the menu.
                    if(AngleY <= 45)
                    {
                        if(InMenu)
                        {

                        }
                        else
                        {
                            SwipeTop();
                        }
                    }
                    else if(AngleX <= 45)
                    {
                        if(InMenu)
                        {
                            MenuBeh.SwipeLeft();
                        }
                        else
                        {
                            SwipeLeft();
                        }
                    }
                    else if(AngleY >= 135)
                    {
                        if(InMenu)
                        {

                        }
                        else
                        {
                            SwipeDown();
                        }
                    }
                    else if(AngleX >= 135)
                    {
                        if(InMenu)
                        {
                            MenuBeh.SwipeRight();
                        }
                        else
                        {
                            SwipeRight();
                        }
                    }

                    // A swipe releases the finger, so its later release no longer matches
                    // HudFingerID and does not also count as a tap.
                    HudFingerID = -1;
                    GUIID = -1;
                }
                break;
        }
    }

    /// <summary>
    /// Handles a left-classified swipe in priority order: a directional obstacle, then rations,
    /// then turns. In this handler a turn succeeds when CanTurnRight is set, and CanTurnLeft is
    /// treated as the wrong way.
    /// </summary>
    public void SwipeLeft()
    {
        //Obstable LEFT swipe
        if(!Player.Playing)
        {
            return;
        }

        // Blocked while caught, while turning in Standard status, while the camera turns after a
        // good turn, with the pursuer at 1 or more, while defending with no turn open, during the
        // cutscene or during headstart. The warning is not logged in autoplay.
        if (Player.Catched || Player.turning && Player.PlayerStatus == PlayerBeh.Status.Standard
            || Player.Camturning && Player.TurnedGood || Player.persuitClose >= 1f
            || Player.Defense && !Player.CanTurnLeft && !Player.CanTurnRight || Player.CutsceneAfter || Player.Headstart)
        {
            if(!Player.AutoPlay)
            Debug.LogWarning("Can't input swipe: " + Player.turning + ", " + Player.PlayerStatus + ", " + Player.Camturning + ", " + Player.TurnedGood + ", " + Player.Defense);
            return;
        }

        // Any swipe cancels a buffered shot and clears the cooldown.
        if(BuforGun)
        {
            BuforGun = false;
            WeaponTimer = 0;
        }

        // The obstacle branch runs only when no turn or pickup flag is raised.
        if (Player.CurrentObstacle && !Player.CanTurnLeft && !Player.CanTurnRight && !Player.CanGetCoins && !Player.CanGetDiary && !Player.CanGetBandages && !Player.CanGetPills && !Player.CanGetWater)
        {
            // During the tutorial slowdown a swipe counts only when that tutorial expects this
            // direction and the obstacle accepts it; otherwise it is ignored without punishment.
            if (Player.TutorialSlowDown && !Player.TutorialLeft)
            {
                return;
            }

            if(Player.TutorialSlowDown && Player.CurrentObstacle)
            {
                if(!Player.CurrentObstacle.Left)
                {
                    return;
                }
            }

                // On success, DefenseBeginDistance is set 4 units ahead. The obstacle animation
                // gets the obstacle's z in the player's local space and the animator speed, and
                // WaitForSound is polled every 0.02 s to play the impact at the right moment.
                if (Player.CurrentObstacle.Left && !Player.CurrentObstacle.Used)
                {
                PlayerPrefs.SetInt("TutorialLeft", PlayerPrefs.GetInt("TutorialLeft", 0) - 1);
                Player.CurrentObstacle.Used = true;
                    Player.BreakFailAnims();
                    Player.PlayerAnimator.CrossFade("throwRight", 0.05f, 0, 0f);
                    Player.DefenseBeginDistance = Player.RunnedDistance + 4f;
                    Player.CurrentObstacle.PlayAnim(Player.transform.InverseTransformPoint(Player.CurrentObstacle.transform.position).z, Player.PlayerAnimator.speed);
                SoundObstacle = Player.CurrentObstacle;
                    ObstacleSoundID = SoundObstacle.GetSoundId(SoundObstacle.UsedID);
                    InvokeRepeating("WaitForSound", 0.02f, 0.02f);
                    Player.Defense = true;
                    Player.RemoveBlends();
                    Player.RemoveTutorial();
                    Player.StopReload();
                    BuforGun = false;
                    WeaponTimer = 0f;

                    Stats.ObstacleOverturn();

					PlayerPrefs.SetFloat("HorObstacles", PlayerPrefs.GetFloat("HorObstacles",0f)+1);

                // Per-hero counters use the key StoryConfig.GameSave + hero name + suffix.
                // SelPlayer must be a valid index into HeroNames. The WithGun versions count only
                // while some weapon is held.
                string sel = MenuBeh.MenuMap.Story.Story1.HeroNames[Player.SelPlayer];

                PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_OverturnInOne", PlayerPrefs.GetInt(StoryConfig.GameSave + sel + "_OverturnInOne", 0) + 1);
                PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_OverturnInTotal", PlayerPrefs.GetInt(StoryConfig.GameSave + sel + "_OverturnInTotal", 0) + 1);
                PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_OverturnInRow", PlayerPrefs.GetInt(StoryConfig.GameSave + sel + "_OverturnInRow", 0) + 1);
                PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_UseInRow", PlayerPrefs.GetInt(StoryConfig.GameSave + sel + "_UseInRow", 0) + 1);

                if (Player.HaveGun || Player.HaveShootGun || Player.HaveSMG)
                {
                PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_OverturnInOneWithGun", PlayerPrefs.GetInt(StoryConfig.GameSave + sel + "_OverturnInOneWithGun", 0) + 1);
                PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_OverturnInTotalWithGun", PlayerPrefs.GetInt(StoryConfig.GameSave + sel + "_OverturnInTotalWithGun", 0) + 1);
                }

                Player.AddCalories(5f);
                // Stored in the same doubled scale as the HUD score and cut to an int. Example:
                // RunnedDistance 103.7 stores 207.
                PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_LastObstacleDist", (int)(Player.RunnedDistance * 2f));
                }
                else
                {
                    // An obstacle that does not accept this direction, or one already used, costs
                    // a punishment and plays the miss animation.
                    Player.StopReload();
                    Panishment(Player.Konfig.PunishWrongSwipe);
                    WrongSwipeAnims(0);
                }
        }
        else if (Player.CanGetCoins)
        {
            // Rations taken by a left swipe call CollectCoin(1); the right and top handlers use 2
            // and 3.
            if (Player.TutorialSlowDown && !Player.TutorialRationsLeft)
            {
                Debug.LogWarning("Wrong tutorial ");
                return;
            }
            if (Player.CurrentObstacle.Left && !Player.CurrentObstacle.Used)
            {
                Player.CurrentObstacle.Used = true;
                WeaponTimer = 0;
                BuforGun = false;
                Player.CollectCoin(1);
                Player.RemoveTutorial();
                Player.StopReload();
                string sel = MenuBeh.MenuMap.Story.Story1.HeroNames[Player.SelPlayer];

                PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_CollectRationsInOne", PlayerPrefs.GetInt(StoryConfig.GameSave + sel + "_CollectRationsInOne", 0) + 1);
                PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_CollectRationsInTotal", PlayerPrefs.GetInt(StoryConfig.GameSave + sel + "_CollectRationsInTotal", 0) + 1);
                Player.AddCalories(1f);
            }
            else
            {
                Panishment(Player.Konfig.PunishWrongSwipe);
                WrongSwipeAnims(3);
            }
        }
        else
        {
            if (Player.CanTurnRight && ((!Player.turning || Player.PlayerStatus == PlayerBeh.Status.TutorialTurn) && !Player.TurnedGood))
            {
                if (Player.TutorialSlowDown && !Player.TutorialTurn)
                {
                    return;
                }

                // A swipe during the tutorial turn prompt puts the player back in Standard status
                // and sets timeScale to 0.1.
                if(Player.PlayerStatus == PlayerBeh.Status.TutorialTurn)
                {
                    Player.PlayerStatus = PlayerBeh.Status.Standard;
                    Time.timeScale = 0.1f;
                }
                if (Player.PlayerStatus != PlayerBeh.Status.Standard && Player.PlayerStatus != PlayerBeh.Status.TutorialTurn)
                {
                    return;
                }

                {
                    Player.StopReload();
                    Player.TurnedGood = true;
					PlayerPrefs.SetInt("HintTurn",0);
					// A pending shoot hint is pushed back to its configured delay plus 0.5 s from
					// now.
					if (Player.IsInvoking("GunShootHint"))
					{
						Player.CancelInvoke("GunShootHint");
						Player.Invoke("GunShootHint", Player.Konfig.HintsConfigs[Player.Konfig.HintClassId].HintShoot + 0.5f);
					}
                    Player.TutorialTurn = false;
                    PlayerPrefs.SetInt("TutorialTurn", PlayerPrefs.GetInt("TutorialTurn", 0) - 1);
                    Player.RemoveTutorial();
                    PlayerPrefs.SetFloat("Turns",PlayerPrefs.GetFloat("Turns",0f)+1);
                    string sel = MenuBeh.MenuMap.Story.Story1.HeroNames[Player.SelPlayer];

                    PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_TurnInOne", PlayerPrefs.GetInt(StoryConfig.GameSave + sel + "_TurnInOne", 0) + 1);
                    PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_TurnInTotal", PlayerPrefs.GetInt(StoryConfig.GameSave + sel + "_TurnInTotal", 0) + 1);

                    if (Player.HaveGun || Player.HaveShootGun || Player.HaveSMG)
                    {
                    PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_TurnInOneWithGun", PlayerPrefs.GetInt(StoryConfig.GameSave + sel + "_TurnInOneWithGun", 0) + 1);
                    PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_TurnInTotalWithGun", PlayerPrefs.GetInt(StoryConfig.GameSave + sel + "_TurnInTotalWithGun", 0) + 1);
                    }

                    Player.AddCalories(4f);
                }
            }
            else if (Player.CanTurnLeft  && !Player.turning && !Player.Camturning && !Player.TurnedGood)
            {
                // Wrong-direction turn: it is punished and still gives 4 calories.
                Player.StopReload();
                Panishment(Player.Konfig.PunishWrongSwipe);
                WrongSwipeAnims(0);
                Player.AddCalories(4f);
            }
            else
            {
                // A repeated swipe after a good turn goes unpunished; any other stray swipe is
                // punished.
                if(!Player.CanTurnRight || !Player.TurnedGood)
                {
                    Player.StopReload();
                    Panishment(Player.Konfig.PunishWrongSwipe);
                    WrongSwipeAnims(0);
                }
            }
        }
    }

    /// <summary>
    /// Mirror of SwipeLeft: Right obstacles, CollectCoin(2), the throwLeft animation, and turns
    /// that succeed when CanTurnLeft is set. A wrong-direction turn here also gives 4 calories.
    /// </summary>
    public void SwipeRight()
    {
        //Obstable RIGHT swipe

        if (!Player.Playing)
        {
            return;
        }

        if (Player.Catched || Player.turning && Player.PlayerStatus == PlayerBeh.Status.Standard
            || Player.Camturning && Player.TurnedGood || Player.persuitClose >= 1f
            || Player.Defense && !Player.CanTurnLeft && !Player.CanTurnRight || Player.CutsceneAfter || Player.Headstart)
        {
            if (!Player.AutoPlay)
                Debug.LogWarning("Can't input swipe: " + Player.turning + ", " + Player.PlayerStatus + ", " + Player.Camturning + ", " + Player.TurnedGood + ", " + Player.Defense);
            return;
        }

        if (BuforGun)
        {
            BuforGun = false;
            WeaponTimer = 0;
        }

        if (Player.CurrentObstacle && !Player.CanTurnLeft && !Player.CanTurnRight && !Player.CanGetCoins && !Player.CanGetDiary && !Player.CanGetBandages && !Player.CanGetPills && !Player.CanGetWater)
        {
            if (Player.TutorialSlowDown && !Player.TutorialRight)
            {
                return;
            }

            if (Player.TutorialSlowDown)
            {
                if (!Player.CurrentObstacle.Right)
                {
                    return;
                }
            }

                if (Player.CurrentObstacle.Right && !Player.CurrentObstacle.Used)
                {
                PlayerPrefs.SetInt("TutorialRight", PlayerPrefs.GetInt("TutorialRight", 0) - 1);
                Player.CurrentObstacle.Used = true;
                    Player.BreakFailAnims();
                    Player.PlayerAnimator.CrossFade("throwLeft", 0.05f, 0, 0f);
                    Player.DefenseBeginDistance = Player.RunnedDistance + 4f;
                    Player.CurrentObstacle.PlayAnim(Player.transform.InverseTransformPoint(Player.CurrentObstacle.transform.position).z, Player.PlayerAnimator.speed);
                SoundObstacle = Player.CurrentObstacle;
                    ObstacleSoundID = SoundObstacle.GetSoundId(SoundObstacle.UsedID);
                    InvokeRepeating("WaitForSound", 0.02f, 0.02f);

                    Player.Defense = true;
                    Player.RemoveBlends();
                    Player.RemoveTutorial();
                    Player.StopReload();
                    BuforGun = false;
                    WeaponTimer = 0f;

                    Stats.ObstacleOverturn();
					PlayerPrefs.SetFloat("HorObstacles", PlayerPrefs.GetFloat("HorObstacles",0f)+1);

                    string sel = MenuBeh.MenuMap.Story.Story1.HeroNames[Player.SelPlayer];

                    PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_OverturnInOne", PlayerPrefs.GetInt(StoryConfig.GameSave + sel + "_OverturnInOne", 0) + 1);
                    PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_OverturnInTotal", PlayerPrefs.GetInt(StoryConfig.GameSave + sel + "_OverturnInTotal", 0) + 1);
                    PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_OverturnInRow", PlayerPrefs.GetInt(StoryConfig.GameSave + sel + "_OverturnInRow", 0) + 1);
                    PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_UseInRow", PlayerPrefs.GetInt(StoryConfig.GameSave + sel + "_UseInRow", 0) + 1);

                if (Player.HaveGun || Player.HaveShootGun || Player.HaveSMG)
                {
                PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_OverturnInOneWithGun", PlayerPrefs.GetInt(StoryConfig.GameSave + sel + "_OverturnInOneWithGun", 0) + 1);
                PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_OverturnInTotalWithGun", PlayerPrefs.GetInt(StoryConfig.GameSave + sel + "_OverturnInTotalWithGun", 0) + 1);
                }

                Player.AddCalories(5f);
                PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_LastObstacleDist", (int)(Player.RunnedDistance * 2f));
                }
                else
                {
                    Player.StopReload();
                    Panishment(Player.Konfig.PunishWrongSwipe);
                    WrongSwipeAnims(1);
                }
        }
        else if (Player.CanGetCoins)
        {
            if (Player.TutorialSlowDown && !Player.TutorialRationsRight)
            {
                Debug.LogWarning("Wrong tutorial");
                return;
            }
            if (Player.CurrentObstacle.Right && !Player.CurrentObstacle.Used)
            {
                Player.CurrentObstacle.Used = true;
                WeaponTimer = 0;
                BuforGun = false;
                Player.CollectCoin(2);
                Player.RemoveTutorial();
                Player.StopReload();
                PlayerPrefs.SetInt(StoryConfig.GameSave + MenuBeh.MenuMap.Story.Story1.HeroNames[Player.SelPlayer] + "_CollectRationsInOne", PlayerPrefs.GetInt(StoryConfig.GameSave + MenuBeh.MenuMap.Story.Story1.HeroNames[Player.SelPlayer] + "_CollectRationsInOne", 0) + 1);
                PlayerPrefs.SetInt(StoryConfig.GameSave + MenuBeh.MenuMap.Story.Story1.HeroNames[Player.SelPlayer] + "_CollectRationsInTotal", PlayerPrefs.GetInt(StoryConfig.GameSave + MenuBeh.MenuMap.Story.Story1.HeroNames[Player.SelPlayer] + "_CollectRationsInTotal", 0) + 1);
                Player.AddCalories(1f);
            }
            else
            {
                Panishment(Player.Konfig.PunishWrongSwipe);
                WrongSwipeAnims(3);
            }
        }
        else
        {
            if (Player.CanTurnLeft && ((!Player.turning || Player.PlayerStatus == PlayerBeh.Status.TutorialTurn) && !Player.TurnedGood))
            {
                if (Player.TutorialSlowDown && !Player.TutorialTurn)
                {
                    return;
                }

                if (Player.PlayerStatus == PlayerBeh.Status.TutorialTurn)
                {
                    Player.PlayerStatus = PlayerBeh.Status.Standard;
                    Time.timeScale = 0.1f;
                }
                // When the status was TutorialTurn it was just set to Standard above, so this
                // rejects only other statuses.
                if (Player.PlayerStatus != PlayerBeh.Status.Standard)
                {
                    return;
                }

                {
                    Player.StopReload();
                    Player.TurnedGood = true;
                    if (Player.IsInvoking("GunShootHint"))
                    {
                        Player.CancelInvoke("GunShootHint");
                        Player.Invoke("GunShootHint", Player.Konfig.HintsConfigs[Player.Konfig.HintClassId].HintShoot + 0.5f);
                    }
					PlayerPrefs.SetInt("HintTurn",0);
                    Player.TutorialTurn = false;
                    PlayerPrefs.SetInt("TutorialTurn", PlayerPrefs.GetInt("TutorialTurn", 0) - 1);
                    Player.RemoveTutorial();
                    PlayerPrefs.SetFloat("Turns",PlayerPrefs.GetFloat("Turns",0f)+1);
                    PlayerPrefs.SetInt(StoryConfig.GameSave + MenuBeh.MenuMap.Story.Story1.HeroNames[Player.SelPlayer] + "_TurnInOne", PlayerPrefs.GetInt(StoryConfig.GameSave + MenuBeh.MenuMap.Story.Story1.HeroNames[Player.SelPlayer] + "_TurnInOne", 0) + 1);
                    PlayerPrefs.SetInt(StoryConfig.GameSave + MenuBeh.MenuMap.Story.Story1.HeroNames[Player.SelPlayer] + "_TurnInTotal", PlayerPrefs.GetInt(StoryConfig.GameSave + MenuBeh.MenuMap.Story.Story1.HeroNames[Player.SelPlayer] + "_TurnInTotal", 0) + 1);

                    if (Player.HaveGun || Player.HaveShootGun || Player.HaveSMG)
                    {
                    PlayerPrefs.SetInt(StoryConfig.GameSave + MenuBeh.MenuMap.Story.Story1.HeroNames[Player.SelPlayer] + "_TurnInOneWithGun", PlayerPrefs.GetInt(StoryConfig.GameSave + MenuBeh.MenuMap.Story.Story1.HeroNames[Player.SelPlayer] + "_TurnInOneWithGun", 0) + 1);
                    PlayerPrefs.SetInt(StoryConfig.GameSave + MenuBeh.MenuMap.Story.Story1.HeroNames[Player.SelPlayer] + "_TurnInTotalWithGun", PlayerPrefs.GetInt(StoryConfig.GameSave + MenuBeh.MenuMap.Story.Story1.HeroNames[Player.SelPlayer] + "_TurnInTotalWithGun", 0) + 1);
                    }

                    Player.AddCalories(4f);
                }
            }
            else if (Player.CanTurnRight  && !Player.turning)
            {
                Player.StopReload();
                Panishment(Player.Konfig.PunishWrongSwipe);
                WrongSwipeAnims(1);
                Player.AddCalories(4f);
            }
            else
            {
                if(!Player.CanTurnLeft || !Player.TurnedGood)
                {
                    Player.StopReload();
                    Panishment(Player.Konfig.PunishWrongSwipe);
                    WrongSwipeAnims(1);
                }
            }
        }
    }

    /// <summary>
    /// Stricter gate than the horizontal swipes: any turning, camera turning or defense blocks it.
    /// Order: obstacle, rations, gun, shotgun, then punishment for anything else.
    /// </summary>
    public void SwipeTop()
    {
        //Obstable TOP swipe
        if (!Player.Playing)
        {
            return;
        }

        if(Player.Catched || Player.turning || Player.Camturning || Player.persuitClose >= 1f || Player.Defense || Player.CutsceneAfter || Player.Headstart)
        {
            return;
        }

        // The hero name is looked up once before branching, so SelPlayer must be a valid HeroNames
        // index even when the swipe ends up punished.
        string sel = MenuBeh.MenuMap.Story.Story1.HeroNames[Player.SelPlayer];

        if (BuforGun)
        {
            BuforGun = false;
            WeaponTimer = 0;
        }

        if (Player.CurrentObstacle && !Player.CanGetGun && !Player.CanGetShootGun && !Player.CanGetSMG && !Player.CanGetCoins && !Player.CanGetDiary && !Player.CanGetBandages && !Player.CanGetPills && !Player.CanGetWater)
        {
            if (Player.TutorialSlowDown && !Player.TutorialUp)
            {
                return;
            }

            if (Player.TutorialSlowDown && Player.CurrentObstacle)
            {
                if (!Player.CurrentObstacle.Top)
                {
                    return;
                }
            }

                if (Player.CurrentObstacle.Top && !Player.CurrentObstacle.Used)
                {
				// The stored TutorialTop count goes down only while it is positive.
				if(PlayerPrefs.GetInt("TutorialTop",0) > 0)
				{
					PlayerPrefs.SetInt("TutorialTop",PlayerPrefs.GetInt("TutorialTop",0)-1);
				}
                Player.CurrentObstacle.Used = true;
                Player.BreakFailAnims();
                Player.PlayerAnimator.Play("TopTakeDown", 0, 0f);
                Player.DefenseBeginDistance = Player.RunnedDistance + 4f;
                Player.CurrentObstacle.PlayAnim(Player.transform.InverseTransformPoint(Player.CurrentObstacle.transform.position).z, Player.PlayerAnimator.speed);
                SoundObstacle = Player.CurrentObstacle;
                    ObstacleSoundID = SoundObstacle.GetSoundId(SoundObstacle.UsedID);
                    InvokeRepeating("WaitForSound", 0.02f, 0.02f);
                Player.Defense = true;
                Player.RemoveBlends();
                Player.RemoveTutorial();
                    Player.StopReload();
                    BuforGun = false;
                    WeaponTimer = 0f;

                    Stats.ObstacleDrop();
					PlayerPrefs.SetFloat("VertObstacles", PlayerPrefs.GetFloat("VertObstacles",0f)+1);

                    PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_DropInOne", PlayerPrefs.GetInt(StoryConfig.GameSave + sel + "_DropInOne", 0) + 1);
                    PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_DropInTotal", PlayerPrefs.GetInt(StoryConfig.GameSave + sel + "_DropInTotal", 0) + 1);
                    PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_DropInRow", PlayerPrefs.GetInt(StoryConfig.GameSave + sel + "_DropInRow", 0) + 1);
                    PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_UseInRow", PlayerPrefs.GetInt(StoryConfig.GameSave + sel + "_UseInRow", 0) + 1);

                if (Player.HaveGun || Player.HaveShootGun || Player.HaveSMG)
                {
                    PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_DropInOneWithGun", PlayerPrefs.GetInt(StoryConfig.GameSave + sel + "_DropInOneWithGun", 0) + 1);
                    PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_DropInTotalWithGun", PlayerPrefs.GetInt(StoryConfig.GameSave + sel + "_DropInTotalWithGun", 0) + 1);
                }

                // A top takedown gives 12 calories, against 5 for a side throw.
                Player.AddCalories(12f);
                PlayerPrefs.SetInt(StoryConfig.GameSave + sel + "_LastObstacleDist", (int)(Player.RunnedDistance * 2f));
                }
                else
                {
                    Player.StopReload();
                    Panishment(Player.Konfig.PunishWrongSwipe);
                    WrongSwipeAnims(2);
                }
        }
        else if (Player.CanGetCoins)
        {
            if (Player.TutorialSlowDown && !Player.TutorialCollect)
            {
                return;
            }

            if (Player.CurrentObstacle.Top && !Player.CurrentObstacle.Used)
            {
                Player.CurrentObstacle.Used = true;
                WeaponTimer = 0;
                BuforGun = false;
                Player.CollectCoin(3);
                Player.StopReload();

                Player.AddCalories(1f);
                PlayerPrefs.SetInt(StoryConfig.GameSave + MenuBeh.MenuMap.Story.Story1.HeroNames[Player.SelPlayer] + "_CollectRationsInOne", PlayerPrefs.GetInt(StoryConfig.GameSave + MenuBeh.MenuMap.Story.Story1.HeroNames[Player.SelPlayer] + "_CollectRationsInOne", 0) + 1);
                PlayerPrefs.SetInt(StoryConfig.GameSave + MenuBeh.MenuMap.Story.Story1.HeroNames[Player.SelPlayer] + "_CollectRationsInTotal", PlayerPrefs.GetInt(StoryConfig.GameSave + MenuBeh.MenuMap.Story.Story1.HeroNames[Player.SelPlayer] + "_CollectRationsInTotal", 0) + 1);
            }
            else
            {
                Panishment(Player.Konfig.PunishWrongSwipe);
                WrongSwipeAnims(3);
            }
        }
        else if (Player.CanGetGun)
        {
            // Gun and shotgun pickups by a top swipe need a Top pickup that is not yet used; there
            // is no tutorial check on this path.
            if (Player.CurrentObstacle.Top && !Player.CurrentObstacle.Used)
            {
                Player.CurrentObstacle.Used = true;
                Player.CollectGun();
            }
            else
            {
                Panishment(Player.Konfig.PunishWrongSwipe);
                WrongSwipeAnims(2);
            }
        }
        else if (Player.CanGetShootGun)
        {
            if (Player.CurrentObstacle.Top && !Player.CurrentObstacle.Used)
            {
                Player.CurrentObstacle.Used = true;
                Player.CollectShootGun();
            }
            else
            {
                Panishment(Player.Konfig.PunishWrongSwipe);
                WrongSwipeAnims(2);
            }
        }
        else
        {
            Player.StopReload();
            Panishment(Player.Konfig.PunishWrongSwipe);
            WrongSwipeAnims(2);
        }
    }

    /// <summary>
    /// Order: Bottom obstacle, event supplies, diary page, gun pickup, then punishment for anything
    /// else. It is blocked by the same conditions as SwipeTop.
    /// </summary>
    public void SwipeDown()
    {
        //Obstable DOWN swipe
        if (!Player.Playing)
        {
            return;
        }

        if (Player.Catched || Player.turning || Player.Camturning || Player.persuitClose >= 1f || Player.Defense || Player.CutsceneAfter || Player.Headstart)
        {
            return;
        }

        if(BuforGun)
        {
            BuforGun = false;
            WeaponTimer = 0;
        }

        if (Player.CurrentObstacle && !Player.CanGetGun && !Player.CanGetShootGun && !Player.CanGetSMG && !Player.CanGetCoins && !Player.CanGetBandages && !Player.CanGetPills && !Player.CanGetWater && !Player.CanGetDiary)
        {
                // Jumping a Bottom obstacle sets Defense but records no statistics or calories.
                if (Player.CurrentObstacle.Bottom && !Player.CurrentObstacle.Used)
                {
                    Player.CurrentObstacle.Used = true;

                    Player.PlayerAnimator.Play("jump1",0,0.0f);
                    Player.Defense = true;
                    Player.RemoveBlends();
                    Player.RemoveTutorial();
                    Player.StopReload();
                    BuforGun = false;
                    WeaponTimer = 0;
                }
                else
                {
                    Player.StopReload();
                    Panishment(Player.Konfig.PunishWrongSwipe);
                    WrongSwipeAnims(3);
                }
        }
        else if (Player.CanGetBandages || Player.CanGetPills || Player.CanGetWater)
        {
            // Event supplies cannot be collected at all during the tutorial slowdown.
            if (Player.TutorialSlowDown)
            {
                return;
            }
            if (Player.CurrentObstacle.Bottom && !Player.CurrentObstacle.Used)
            {
                Player.CurrentObstacle.Used = true;
                WeaponTimer = 0;
                BuforGun = false;
                Player.RemoveTutorial();
                Player.CollectCoin(0);
                Player.StopReload();
                Player.AddCalories(1f);
                // Only the first raised flag is counted, in the order bandages, pills, water; the
                // level then checks the event state again.
                if (Player.CanGetBandages)
                {
                    PlayerPrefs.SetInt("Event1__Bandages", PlayerPrefs.GetInt("Event1__Bandages", 0) + 1);
                }
                else if (Player.CanGetPills)
                {
                    PlayerPrefs.SetInt("Event1__Pills", PlayerPrefs.GetInt("Event1__Pills", 0) + 1);
                }
                else if (Player.CanGetWater)
                {
                    PlayerPrefs.SetInt("Event1__Water", PlayerPrefs.GetInt("Event1__Water", 0) + 1);
                }
				Player.Level.CheckEventState();
            }
            else
            {
                Panishment(Player.Konfig.PunishWrongSwipe);
                WrongSwipeAnims(3);
            }
        }
        else if (Player.CanGetDiary)
        {
            if (Player.TutorialSlowDown && !Player.TutorialDiary)
            {
                Debug.LogWarning("Wrong tutorial ");
                return;
            }
            if (Player.CurrentObstacle.Bottom && !Player.CurrentObstacle.Used)
            {
                Player.CurrentObstacle.Used = true;
                WeaponTimer = 0;
                BuforGun = false;
                Player.RemoveTutorial();
                Player.StopReload();
                Player.CollectCoin(0);
                Player.AddCalories(2f);
                // Marks the level's page as collected and adds one to the hero's diary counter.
                Player.Level.PageCollected = true;
                PlayerPrefs.SetInt(StoryConfig.GameSave + MenuBeh.MenuMap.Story.Story1.HeroNames[Player.SelPlayer] + "_CollectDiary", PlayerPrefs.GetInt(StoryConfig.GameSave + MenuBeh.MenuMap.Story.Story1.HeroNames[Player.SelPlayer] + "_CollectDiary", 0) + 1);
            }
            else
            {
                Panishment(Player.Konfig.PunishWrongSwipe);
                WrongSwipeAnims(3);
            }
        }
        else if (Player.CanGetGun)
        {
            if (Player.TutorialSlowDown && !Player.TutorialCollect)
            {
                return;
            }
            if (Player.CurrentObstacle.Bottom && !Player.CurrentObstacle.Used)
            {
                if (PlayerPrefs.GetInt("TutorialCollect", 0) > 0)
                {
                    PlayerPrefs.SetInt("TutorialCollect", PlayerPrefs.GetInt("TutorialCollect", 0) - 1);
                }
                Player.CurrentObstacle.Used = true;
                WeaponTimer = 0;
                BuforGun = false;
                // The pickup's GunTypeCollectable chooses the weapon: 0 gun, 1 shotgun, any other
                // value SMG. UpdateSelectedGun runs before the collect call.
                Player.UpdateSelectedGun(Player.CurrentObstacle.GetComponent<GunTypeCollectable>().GunType, Player.CurrentObstacle.GetComponent<GunTypeCollectable>().Selected);
                if (Player.CurrentObstacle.GetComponent<GunTypeCollectable>().GunType == 0)
                {
                    Player.CollectGun();
                }
                else if (Player.CurrentObstacle.GetComponent<GunTypeCollectable>().GunType == 1)
                {
                    Player.CollectShootGun();
                }
                else
                {
                    Player.CollectSMG();
                }
                Player.RemoveTutorial();
                Player.StopReload();
                Player.AddCalories(2f);
            }
            else
            {
                Panishment(Player.Konfig.PunishWrongSwipe);
                WrongSwipeAnims(3);
            }
        }
        else
        {
            Player.StopReload();
            Panishment(Player.Konfig.PunishWrongSwipe);
            WrongSwipeAnims(3);
        }
    }

    /// <summary>
    /// Slows the player through PersuitSlowDown after a wrong swipe, except during tutorials,
    /// autoplay, headstart or a level turn.
    /// </summary>
    public void Panishment(float howMuch = 0)
    {
        if (!Player.AllTutorialsFinished || Player.AutoPlay || Player.Headstart)
        {
            return ;
        }

            if (Player.Level.IsInTurning)
            {
                return;
            }

        // A positive PersuitCullDown absorbs one punishment: it is set to zero and nothing else
        // happens.
        if (Player.PersuitCullDown > 0f)
        {
            Player.PersuitCullDown = 0f;
            return;
        }
        Player.PersuitSlowDown(howMuch);
    }

    /// <summary>
    /// Plays a miss animation only when animator layers 3 and 4 both sit in New State, so misses
    /// never interrupt each other. DirID 0 and 1 use layer 3, and 2 and 3 use layer 4.
    /// </summary>
    private void WrongSwipeAnims(int DirID = 0)
    {
        if(!Player.PlayerAnimator.GetCurrentAnimatorStateInfo(3).IsName("New State") || !Player.PlayerAnimator.GetCurrentAnimatorStateInfo(4).IsName("New State") || Player.Headstart)
        {
            return ;
        }

        if(DirID == 1)
        {
            Player.PlayerAnimator.CrossFade("throwLeft",0.1f,3,0f);
        }
        else if(DirID == 0)
        {
            Player.PlayerAnimator.CrossFade("throwRight",0.1f,3,0f);
        }
        else if(DirID == 2)
        {
            Player.PlayerAnimator.CrossFade("TopTakeDown",0.1f,4,0.1f);
        }
        else if(DirID == 3)
        {
            Player.PlayerAnimator.CrossFade("Collect",0.05f,4,0f);
        }

        // The calorie is added only when an animation was started, since the early return skips
        // it.
        Player.AddCalories(1f);
    }

    private void SetCameras()
    {
        float k = (float)Screen.height/(float)Screen.width;
        k/=1.775f;
        k--;
    }

    /// <summary>
    /// Coin values: small 1, medium 5, big 20. Any other type adds nothing, but the object is still
    /// set Right1 and destroyed.
    /// </summary>
    private void GetCoins(GameObject coin)
    {
        Collectable colect = coin.GetComponent<Collectable>();
        if (colect.CollectableType == Collectable.CollectTypes.CoinSmall)
        {
            Coins++;
        }
        else if (colect.CollectableType == Collectable.CollectTypes.CoinMedium)
        {
            Coins += 5f;
        }
        else if(colect.CollectableType == Collectable.CollectTypes.CoinBig)
        {
            Coins += 20f;
        }

        Player.PlayerAnimator.SetBool("Right1",true);
        Object.Destroy(coin);
    }

    /// <summary>
    /// Reads best distance, best kills and coins, plus the first three perk counts under each
    /// perk's Save key. MenuTexts needs at least six entries.
    /// </summary>
    public void UpdateStartingScreen()
    {
        MenuTexts[0].text = "Best distance: " + PlayerPrefs.GetFloat("BestDistance", 0f) + "m"; //distance record
        MenuTexts[1].text = "Most kills: " + PlayerPrefs.GetFloat("BestKills", 0f) + ""; //zombiee kills
        MenuTexts[2].text = "Coins: " + PlayerPrefs.GetInt("Coins", 0) + "";
        MenuTexts[3].text = "" + PlayerPrefs.GetInt(Player.Konfig.Perks[0].Save, 0);
        MenuTexts[4].text = "" + PlayerPrefs.GetInt(Player.Konfig.Perks[1].Save, 0);
        MenuTexts[5].text = "" + PlayerPrefs.GetInt(Player.Konfig.Perks[2].Save, 0);
    }
    
    /// <summary>
    /// Extra delay for drawing the weapon, scaled by animator speed. Example: at speed 2 it is 0.1
    /// s with the gun and about 0.024 s otherwise.
    /// </summary>
    private float GunAnimTime()
    {
	if(Player.HaveGun)
	{
        return 0.2f/Player.PlayerAnimator.speed;
	}
	else
	{
        return 0.0479f/Player.PlayerAnimator.speed;
	}
    }
    
    /// <summary>
    /// Fire interval from the config for the current gun id at its saved upgrade level, read from
    /// GunLevel plus the id and 0 when missing.
    /// </summary>
    private float GunSpeed()
    {
        return Player.Konfig.GunSpeed (Player.GunConfId, PlayerPrefs.GetInt ("GunLevel" + Player.GunConfId, 0));
    }

    /// <summary>
    /// Polled by InvokeRepeating after an obstacle is cleared. Once the obstacle's Play animation
    /// passes the configured normalized delay, it stops itself and plays that id's sounds and
    /// effects at the obstacle's position. Top obstacles use the ObstaclesTop tables and all others
    /// the ObstaclesFlor tables.
    /// </summary>
    void WaitForSound()
    {
        if(SoundObstacle.Top) //top obstacle
        {
            if(SoundObstacle.Obstacles[SoundObstacle.UsedID].anim["Play"].normalizedTime > Player.SFXManager.ObstaclesTop[ObstacleSoundID].Delay)
            {
                // If the id falls outside either table, an error is logged and the polling goes
                // on.
                if(ObstacleSoundID >= 0 && ObstacleSoundID < Player.SFXManager.ObstaclesTop.Length && ObstacleSoundID < Player.SFXManager.FX.ObstaclesTop.Length)
                {
                    CancelInvoke("WaitForSound");
                    Player.SFXManager.PlayObstacle(Player.SFXManager.ObstaclesTop[ObstacleSoundID].Sounds, SoundObstacle.transform.position,Player.SFXManager.FX.ObstaclesTop[ObstacleSoundID].Effects);
                }
                else
                {
                    Debug.LogError("Top obstacle has wrong sound config! "+SoundObstacle.Obstacles[SoundObstacle.UsedID].anim.gameObject.name);
                }
            } 
        }
        else // Normal obstacle
        {
            if(SoundObstacle.Obstacles[SoundObstacle.UsedID].anim["Play"].normalizedTime > Player.SFXManager.ObstaclesFlor[ObstacleSoundID].Delay)
            {
                if(ObstacleSoundID >= 0 && ObstacleSoundID < Player.SFXManager.ObstaclesFlor.Length && ObstacleSoundID < Player.SFXManager.FX.ObstaclesFlor.Length)
                {
                    CancelInvoke("WaitForSound");
                    Player.SFXManager.PlayObstacle(Player.SFXManager.ObstaclesFlor[ObstacleSoundID].Sounds, SoundObstacle.transform.position,Player.SFXManager.FX.ObstaclesFlor[ObstacleSoundID].Effects);
                }
                else
                {
                    Debug.LogError("Normal obstacle has wrong sound config! "+SoundObstacle.Obstacles[SoundObstacle.UsedID].anim.gameObject.name);
                }
            }

        }
    }

    /// <summary>
    /// Focus loss freezes time. Focus gain mid-run goes through the Pause action, and outside a run
    /// it clears the pause state. Nothing changes while caught or in a menu, apart from the armory
    /// flag set just below.
    /// </summary>
    private void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            PlayerPrefs.SetInt("NewArmorySesion", 1);
        }

        if (Player.Catched)
        {
            return;
        }

        if (InMenu)
        {
            return;          
        }

        if (focusStatus)
        {
            if (Player.Playing)
            {
                if (!Pause && !Player.TutorialSlowDown)
                {
                    Time.timeScale = 1f;
                }
                // The clock is reset so the pause easing starts from now, not from before focus
                // was lost.
                PrewRealTime = Time.realtimeSinceStartup;
                RealDeltaTime = Time.realtimeSinceStartup - PrewRealTime;
                PrewRealTime = Time.realtimeSinceStartup;
                // With the menu object inactive this opens the pause menu, or forces timeScale
                // back to 0 if Pause was already set.
                ButtonFunction("Pause");
            }
            else
            {
                // Outside a run, the pause state is cleared at once instead of eased.
                Pause = false;
                PauseLerp = 0f;

                if (!Player.TutorialSlowDown)
                {
                    Time.timeScale = 1f;
                }
            }
        }
        else
        {
            if (Player.Playing)
            {
                // The clock is reset before freezing so the focus-away time never reaches the
                // easing.
                PrewRealTime = Time.realtimeSinceStartup;
                RealDeltaTime = Time.realtimeSinceStartup - PrewRealTime;
                PrewRealTime = Time.realtimeSinceStartup;
                if (!Player.TutorialSlowDown)
                {
                    Time.timeScale = 0f;
                }
            }
            else
            {
                if (!Player.TutorialSlowDown)
                {
                    Time.timeScale = 0f;
                }
            }
        }
    }

    public void ShowCollectedCoinsFx(bool Left)
    {
	if (Left)
	{
        ColledtedCoinsFx.gameObject.SetActive(true);
	}
	else
	{
        ColledtedCoinsRightFx.gameObject.SetActive(true);
	}
    }

    public void ShowCollectedDiaryFx()
    {
        ColledtedDiaryFx.gameObject.SetActive(true);
    }

    /// <summary>
    /// id 0 shows the bandages icon, 1 the meds icon and any other value the water icon. The
    /// caption is text entry 128 + id in the current language.
    /// </summary>
    public void ShowCollectedEvent1Fx(int id = 0)
    {
        ColledtedEvent1Fx.Text.text = MenuBeh.LocText.Menu[MenuBeh.LocText.LangId].Texts[128+id];

        if(id == 0)
        {
            ColledtedEvent1Fx.Sprit.sprite = MenuBeh.MenuMap.Story.Events.EventIconBandages;
        }
        else if(id == 1)
        {
            ColledtedEvent1Fx.Sprit.sprite = MenuBeh.MenuMap.Story.Events.EventIconMeds;
        }
        else
        {
            ColledtedEvent1Fx.Sprit.sprite = MenuBeh.MenuMap.Story.Events.EventIconWater;
        }

        ColledtedEvent1Fx.gameObject.SetActive(true);
    }

    /// <summary>
    /// Maps a point 0.6 units above pos to screen space with the gameplay camera, then back to
    /// world space 2 units in front of the HUD camera, so the label sits over the pickup.
    /// </summary>
    public void ShowCollectedGunFx(Vector3 pos, string name = "gun name")
    {
        Vector2 tmpScreenPos = GameplayCamera.WorldToScreenPoint(pos + (Vector3.up * 0.6f));
        Vector3 tmpWorldPos = HUDCamera.ScreenToWorldPoint(new Vector3(tmpScreenPos.x, tmpScreenPos.y, 2f));

        ColledtedGunFx.Text.text = name;

        ColledtedGunFx.transform.position = tmpWorldPos;
        ColledtedGunFx.gameObject.SetActive(true);
    }

    /// <summary>
    /// Black overlay alpha is sin(clamp01(t)·π): 0 at t 0, 1 at t 0.5, and 0 again at t 1. From
    /// beginAt 0, steps of 0.02 every 0.02 s give a round trip of about 1 s; beginAt 0.5 starts
    /// fully black.
    /// </summary>
    public void FastFadeInOut(float beginAt = 0f)
    {
        FadeTimer = beginAt;

        BlacknessTexture.color = new Color(0f, 0f, 0f, Mathf.Sin(Mathf.Clamp01(FadeTimer) * Mathf.PI));

        InvokeRepeating("FadingInOut",0.02f,0.02f);
    }

    private void FadingInOut()
    {
        FadeTimer += 0.02f;
        BlacknessTexture.color = new Color(0f, 0f, 0f, Mathf.Sin(Mathf.Clamp01(FadeTimer) * Mathf.PI));
        if (FadeTimer >= 1f)
        {
            CancelInvoke("FadingInOut");
        }
    }

    /// <summary>
    /// Jumps to t 1, where alpha is sin(π), so the overlay is effectively transparent, and stops
    /// the repeating step.
    /// </summary>
    public void EndFastFadeInOut()
    {
        FadeTimer = 1f;
        BlacknessTexture.color = new Color(0f, 0f, 0f, Mathf.Sin(Mathf.Clamp01(FadeTimer) * Mathf.PI));

        CancelInvoke("FadingInOut");
    }

    /// <summary>
    /// The white glow uses the same sine curve but stops at t 0.5, its peak, so it ends fully
    /// visible. At 0.02 per 0.016 s tick it reaches the peak from 0 in 25 ticks, about 0.4 s.
    /// </summary>
    public void FastFadeInOutWhite(float beginAt = 0f)
    {
        FadeTimer = beginAt;

        
        RoomGlowFx.UpdateVsible(Mathf.Sin(Mathf.Clamp01(FadeTimer) * Mathf.PI));

        InvokeRepeating("FadingInOutWhite", 0.016f, 0.016f);
    }

    private void FadingInOutWhite()
    {
        FadeTimer += 0.02f;

        RoomGlowFx.UpdateVsible(Mathf.Sin(Mathf.Clamp01(FadeTimer) * Mathf.PI));

        if (FadeTimer >= 0.5f)
        {
            CancelInvoke("FadingInOutWhite");
        }
    }

    /// <summary>
    /// Coroutine that swaps the gameplay scene for the character room over many frames. It destroys
    /// enemies, bosses and the sound environment, unloads unused assets, builds the room, hero
    /// audio, heroes and skins, applies the room lightmap and opens the room menu.
    /// </summary>
    public IEnumerator GenerateRoom()
    {
        LoadingAssets = true;

        MenuBeh.PlayerId = PlayerPrefs.GetInt("SelectedPlayer", 0);

        LoadingCamera.SetActive(true);

        // The yields spread the heavy steps across frames instead of doing them in a single one.
        yield return null;

        Player.Level.LoadLevelPeaces();

        yield return null;

        // Enemies are destroyed immediately, one per frame, before UnloadUnusedAssets, so their
        // assets are no longer in use when unloading runs. LoadSelectedCharacters creates them
        // again.
        for (int i = 0; i < Player.EnemyMgr.AllEnemys.Length; i++)
        {
            Object.DestroyImmediate(Player.EnemyMgr.AllEnemys[i].gameObject);

            yield return null; 
        }

        for (int i = 0; i < Player.EnemyMgr.FutboolEnemys.Length; i++)
        {
            Object.DestroyImmediate(Player.EnemyMgr.FutboolEnemys[i].gameObject);

            yield return null;
        }

        for (int i = 0; i < Player.BossBeh.Bosses.Length; i++)
        {
            Object.DestroyImmediate(Player.BossBeh.Bosses[i].gameObject);

            yield return null;
        }

        Object.DestroyImmediate(SoundEnvironmentObj);

        yield return new WaitForSeconds(0.03f);

        yield return new WaitForSeconds(0.03f);

        AsyncOperation _async = Resources.UnloadUnusedAssets();

        yield return _async;

        if(!MenuBeh.MenuMap.gameObject.activeSelf)
        {
            MenuBeh.MenuMap.gameObject.SetActive(true);
        }

        // The story config load starts only if it is not already running, so calling this twice
        // does not start two loads.
        if(!GetComponent<LoadYamlStoryConfig>().LoadAlreadyWorking)
        {
            StartCoroutine(GetComponent<LoadYamlStoryConfig>().Load());
        }

        if(Player.Data.Event1)
        {
            VinieteSwitch.ChangeBlack(1);
        }
        else
        {
            VinieteSwitch.ChangeBlack(0);
        }

        string ClassBundleId = "ClassRooms";

        yield return new WaitForSeconds(0.03f);

        // The room is built for the class saved for the selected hero, read from GameSave + hero
        // name + _class with 0 when missing.
        CharactersRoomCtrl = CharactersRoomManger.Generate(MenuBeh.MenuMap.Story.Story1.Klasy[PlayerPrefs.GetInt(StoryConfig.GameSave + MenuBeh.MenuMap.Story.Story1.HeroNames[Player.SelPlayer] + "_class", 0)].Class, ClassBundleId);

        yield return new WaitForSeconds(0.03f);

        CharactersRoomManger.GenerateAudioContainer();

        yield return new WaitForSeconds(0.03f);

        CharactersRoomManger.GenerateAudio(CharactersRoomManger.HeroAudio,0);

        yield return new WaitForSeconds(0.03f);

        CharactersRoomManger.GenerateAudio(CharactersRoomManger.HeroAudio,1);

        yield return new WaitForSeconds(0.03f);

        CharactersRoomManger.GenerateAudio(CharactersRoomManger.HeroAudio,2);

        yield return null;

        CharactersRoomManger.GenerateHeroes(CharactersRoomManger.Hero, 0);

        yield return null;

        CharactersRoomManger.GenerateHeroes(CharactersRoomManger.Hero, 1);

        yield return null;

        CharactersRoomManger.GenerateHeroes(CharactersRoomManger.Hero, 2);

        yield return null;

        // A second unload frees what room generation no longer needs before the skins are built.
        AsyncOperation _async2 = Resources.UnloadUnusedAssets();

        yield return _async2;

        CharactersRoomManger.GenerateHeroSkin(0);
        CharactersRoomManger.GenerateHeroSkin(1);
        CharactersRoomManger.GenerateHeroSkin(2);

        yield return null;

        yield return new WaitForSeconds(0.03f);

        // Replaces the scene lightmaps with a single far lightmap loaded from ClassRooms_Bundle/
        // plus the name the room manager reports.
        Texture2D Lightmap = Resources.Load("ClassRooms_Bundle/" + CharactersRoomManger.Lightmap, typeof(Texture2D)) as Texture2D;
        LightmapData[] lightmaparray = new LightmapData[1];
        LightmapData newMap = new LightmapData();
        newMap.lightmapFar = Lightmap;
        lightmaparray[0] = newMap;
        LightmapSettings.lightmaps = lightmaparray;

        yield return null;

        CharactersRoomCtrl.HUD = this;
        CharactersRoomCtrl.Player = Player;


        yield return null;

        Player.SelPlayer = PlayerPrefs.GetInt("SelectedPlayer", 0);
        MenuBeh.MenuMap.SetPlayers(false);
        CharactersRoomCtrl.gameObject.SetActive(true);
        CharactersRoomCtrl.Play();
        MenuBeh.OpenMenu(1,true);
        StartingScreen.SetActive(false);
        // The gameplay camera and its listener are switched off while the room is shown; GUILayer
        // stays on.
        GameplayCamera.enabled = false;
        GameplayCamera.GetComponent<AudioListener>().enabled = false;
        GameplayCamera.GetComponent<GUILayer>().enabled = true;
        CharactersRoomCtrl.CheckIfHeroAvaiable();
        CharactersRoomCtrl.ShowName(MenuBeh.PlayerId);

        yield return null;

        Player.Level.StartElements.SetActive(false);
        Player.enabled = false;
        LoadingCamera.SetActive(false);

        MenuBeh.MenuMap.ChangeMapPos(5);

        // Cleared last, so ButtonFunction refuses room buttons until the whole room is ready.
        LoadingAssets = false;
    }

    /// <summary>
    /// Reverse of GenerateRoom: it brings the gameplay objects back, destroys the room, heroes and
    /// audio, clears lightmaps, rebuilds enemies, the boss and the sound environment from
    /// Resources, restores the default lightmap and applies the chosen character.
    /// </summary>
    public IEnumerator LoadSelectedCharacters()
    {

        LoadingAssets = true;

        GameplayCamera.GetComponent<AudioListener>().enabled = true;
        HUDCamera.enabled = true;
        HUDCamera.GetComponent<GUILayer>().enabled = true;

        Player.Level.StartElements.SetActive(true);
        Player.gameObject.SetActive(true);
        Player.enabled = true;

        yield return new WaitForSeconds(0.03f);

        Object.DestroyImmediate(CharactersRoomCtrl.Classroom);

        yield return new WaitForSeconds(0.03f);

        CharactersRoomCtrl.Classroom = null;

        CharactersRoomManger.Clean();

        InMenu = false;
        StartingScreen.SetActive(true);

        CharactersRoomCtrl = null;

        yield return new WaitForSeconds(0.03f);

        for (int i = 0; i < CharactersRoomManger.HeroObject.Length; i++)
        {
            Object.DestroyImmediate(CharactersRoomManger.HeroObject[i]);
            yield return new WaitForSeconds(0.03f);
        }

        Object.DestroyImmediate(CharactersRoomManger.AudioContainer);

        yield return new WaitForSeconds(0.03f);

        // Lightmaps are cleared before unloading so the room lightmap texture is no longer in use.
        LightmapSettings.lightmaps[0].lightmapFar = null;
        LightmapSettings.lightmaps = null;

        AsyncOperation _async = Resources.UnloadUnusedAssets();

        yield return _async;

        VinieteSwitch.ChangeBlack(0);

        yield return new WaitForSeconds(0.03f);

        // Enemies are rebuilt from Resources into fixed slots: six regular ones into AllEnemys 0
        // to 5 placed at (2.6, 0, -5), six football ones into FutboolEnemys 0 to 5 at (2, 0, -5),
        // and one boss into Bosses[0]. Each starts inactive and gets the shared FX and the first
        // pursuit controller.
        GameObject zombiee_02 = Instantiate(Resources.Load("zombiee_02", typeof(GameObject)), transform.position, transform.rotation) as GameObject;
        zombiee_02.transform.parent = Player.EnemyMgr.transform;
        zombiee_02.transform.position = new Vector3(2.6f, 0f, -5f);
        zombiee_02.SetActive(false);

        Player.EnemyMgr.AllEnemys[0] = zombiee_02.GetComponent<EnemyHitFX>();
        Player.EnemyMgr.AllEnemys[0].FX = Player.SFXManager.FX;
        Player.EnemyMgr.AllEnemys[0].Control = Player.EnemyMgr.AllPersuit[0];

        yield return new WaitForSeconds(0.03f);

        GameObject zombiee_03 = Instantiate(Resources.Load("zombiee_03", typeof(GameObject)), transform.position, transform.rotation) as GameObject;
        zombiee_03.transform.parent = Player.EnemyMgr.transform;
        zombiee_03.transform.position = new Vector3(2.6f, 0f, -5f);
        zombiee_03.SetActive(false);

        Player.EnemyMgr.AllEnemys[1] = zombiee_03.GetComponent<EnemyHitFX>();
        Player.EnemyMgr.AllEnemys[1].FX = Player.SFXManager.FX;
        Player.EnemyMgr.AllEnemys[1].Control = Player.EnemyMgr.AllPersuit[0];

        yield return new WaitForSeconds(0.03f);

        GameObject zombiee_04 = Instantiate(Resources.Load("zombiee_generic1", typeof(GameObject)), transform.position, transform.rotation) as GameObject;
        zombiee_04.transform.parent = Player.EnemyMgr.transform;
        zombiee_04.transform.position = new Vector3(2.6f, 0f, -5f);
        zombiee_04.SetActive(false);

        Player.EnemyMgr.AllEnemys[2] = zombiee_04.GetComponent<EnemyHitFX>();
        Player.EnemyMgr.AllEnemys[2].FX = Player.SFXManager.FX;
        Player.EnemyMgr.AllEnemys[2].Control = Player.EnemyMgr.AllPersuit[0];

        yield return new WaitForSeconds(0.03f);

        GameObject zombiee_05 = Instantiate(Resources.Load("zombiee_generic2", typeof(GameObject)), transform.position, transform.rotation) as GameObject;
        zombiee_05.transform.parent = Player.EnemyMgr.transform;
        zombiee_05.transform.position = new Vector3(2.6f, 0f, -5f);
        zombiee_05.SetActive(false);

        Player.EnemyMgr.AllEnemys[3] = zombiee_05.GetComponent<EnemyHitFX>();
        Player.EnemyMgr.AllEnemys[3].FX = Player.SFXManager.FX;
        Player.EnemyMgr.AllEnemys[3].Control = Player.EnemyMgr.AllPersuit[0];

        yield return new WaitForSeconds(0.03f);

        GameObject zombiee_06 = Instantiate(Resources.Load("zombiee_generic3", typeof(GameObject)), transform.position, transform.rotation) as GameObject;
        zombiee_06.transform.parent = Player.EnemyMgr.transform;
        zombiee_06.transform.position = new Vector3(2.6f, 0f, -5f);
        zombiee_06.SetActive(false);

        Player.EnemyMgr.AllEnemys[4] = zombiee_06.GetComponent<EnemyHitFX>();
        Player.EnemyMgr.AllEnemys[4].FX = Player.SFXManager.FX;
        Player.EnemyMgr.AllEnemys[4].Control = Player.EnemyMgr.AllPersuit[0];

        yield return new WaitForSeconds(0.03f);

        GameObject zombiee_07 = Instantiate(Resources.Load("zombiee_generic4", typeof(GameObject)), transform.position, transform.rotation) as GameObject;
        zombiee_07.transform.parent = Player.EnemyMgr.transform;
        zombiee_07.transform.position = new Vector3(2.6f, 0f, -5f);
        zombiee_07.SetActive(false);

        Player.EnemyMgr.AllEnemys[5] = zombiee_07.GetComponent<EnemyHitFX>();
        Player.EnemyMgr.AllEnemys[5].FX = Player.SFXManager.FX;
        Player.EnemyMgr.AllEnemys[5].Control = Player.EnemyMgr.AllPersuit[0];

        yield return new WaitForSeconds(0.03f);

        GameObject Footbal_1 = Instantiate(Resources.Load("zombiee_football_01", typeof(GameObject)), transform.position, transform.rotation) as GameObject;
        Footbal_1.transform.parent = Player.EnemyMgr.transform;
        Footbal_1.transform.position = new Vector3(2f, 0f, -5f);
        Footbal_1.SetActive(false);

        Player.EnemyMgr.FutboolEnemys[0] = Footbal_1.GetComponent<EnemyHitFX>();
        Player.EnemyMgr.FutboolEnemys[0].FX = Player.SFXManager.FX;
        Player.EnemyMgr.FutboolEnemys[0].Control = Player.EnemyMgr.AllPersuit[0];

        yield return new WaitForSeconds(0.03f);

        GameObject Footbal_2 = Instantiate(Resources.Load("zombiee_football_02", typeof(GameObject)), transform.position, transform.rotation) as GameObject;
        Footbal_2.transform.parent = Player.EnemyMgr.transform;
        Footbal_2.transform.position = new Vector3(2f, 0f, -5f);
        Footbal_2.SetActive(false);

        Player.EnemyMgr.FutboolEnemys[1] = Footbal_2.GetComponent<EnemyHitFX>();
        Player.EnemyMgr.FutboolEnemys[1].FX = Player.SFXManager.FX;
        Player.EnemyMgr.FutboolEnemys[1].Control = Player.EnemyMgr.AllPersuit[0];

        yield return new WaitForSeconds(0.03f);

        GameObject Footbal_3 = Instantiate(Resources.Load("zombiee_football_03", typeof(GameObject)), transform.position, transform.rotation) as GameObject;
        Footbal_3.transform.parent = Player.EnemyMgr.transform;
        Footbal_3.transform.position = new Vector3(2f, 0f, -5f);
        Footbal_3.SetActive(false);

        Player.EnemyMgr.FutboolEnemys[2] = Footbal_3.GetComponent<EnemyHitFX>();
        Player.EnemyMgr.FutboolEnemys[2].FX = Player.SFXManager.FX;
        Player.EnemyMgr.FutboolEnemys[2].Control = Player.EnemyMgr.AllPersuit[0];

        yield return new WaitForSeconds(0.03f);

        GameObject Footbal_4 = Instantiate(Resources.Load("zombiee_football_04", typeof(GameObject)), transform.position, transform.rotation) as GameObject;
        Footbal_4.transform.parent = Player.EnemyMgr.transform;
        Footbal_4.transform.position = new Vector3(2f, 0f, -5f);
        Footbal_4.SetActive(false);

        Player.EnemyMgr.FutboolEnemys[3] = Footbal_4.GetComponent<EnemyHitFX>();
        Player.EnemyMgr.FutboolEnemys[3].FX = Player.SFXManager.FX;
        Player.EnemyMgr.FutboolEnemys[3].Control = Player.EnemyMgr.AllPersuit[0];

        yield return new WaitForSeconds(0.03f);

        GameObject Footbal_5 = Instantiate(Resources.Load("zombiee_football_05", typeof(GameObject)), transform.position, transform.rotation) as GameObject;
        Footbal_5.transform.parent = Player.EnemyMgr.transform;
        Footbal_5.transform.position = new Vector3(2f, 0f, -5f);
        Footbal_5.SetActive(false);

        Player.EnemyMgr.FutboolEnemys[4] = Footbal_5.GetComponent<EnemyHitFX>();
        Player.EnemyMgr.FutboolEnemys[4].FX = Player.SFXManager.FX;
        Player.EnemyMgr.FutboolEnemys[4].Control = Player.EnemyMgr.AllPersuit[0];

        yield return new WaitForSeconds(0.03f);

        GameObject Footbal_6 = Instantiate(Resources.Load("zombiee_football_06", typeof(GameObject)), transform.position, transform.rotation) as GameObject;
        Footbal_6.transform.parent = Player.EnemyMgr.transform;
        Footbal_6.transform.position = new Vector3(2f, 0f, -5f);
        Footbal_6.SetActive(false);

        Player.EnemyMgr.FutboolEnemys[5] = Footbal_6.GetComponent<EnemyHitFX>();
        Player.EnemyMgr.FutboolEnemys[5].FX = Player.SFXManager.FX;
        Player.EnemyMgr.FutboolEnemys[5].Control = Player.EnemyMgr.AllPersuit[0];

        yield return new WaitForSeconds(0.03f);

        GameObject boss_1 = Instantiate(Resources.Load("boss1", typeof(GameObject)), transform.position, transform.rotation) as GameObject;
        boss_1.transform.parent = Player.BossBeh.transform;
        boss_1.transform.position = Vector3.zero;
        boss_1.SetActive(false);

        Player.BossBeh.Bosses[0] = boss_1;
        Player.BossBeh.Bosses[0].GetComponent<EnemyHitFX>().FX = Player.SFXManager.FX;

        yield return new WaitForSeconds(0.03f);

        // The new sound environment's tables are copied into the SFX manager, which WaitForSound
        // and explosions read, and the environment is parented under it.
        SoundEnvironmentObj = Instantiate(Resources.Load("Environment", typeof(GameObject)), transform.position, transform.rotation) as GameObject;
        SoundEnvironment SoundEnv = SoundEnvironmentObj.GetComponent<SoundEnvironment>();

        Player.SFXManager.ObstaclesFlor = SoundEnv.ObstaclesFlor;
        Player.SFXManager.ObstaclesTop = SoundEnv.ObstaclesTop;
        Player.SFXManager.OpenDoor = SoundEnv.OpenDoor;
        Player.SFXManager.LampHit = SoundEnv.LampHit;
        Player.SFXManager.Explosion = SoundEnv.Explosion;
        Player.SFXManager.Explode = SoundEnv.Explosion[0];
        Player.SFXManager.CutsceneSounds = SoundEnv.CutsceneSounds;
        SoundEnvironmentObj.transform.parent = Player.SFXManager.transform;
       yield return new WaitForSeconds(0.03f);

        // Puts back the single default lightmap that GenerateRoom replaced.
        LightmapData[] lightmaparray = new LightmapData[1];
        LightmapData newMap = new LightmapData();
        newMap.lightmapFar = LightmapDefault;
        lightmaparray[0] = newMap;
        LightmapSettings.lightmaps = lightmaparray;
        yield return new WaitForSeconds(0.03f);

        // The extra true argument is passed only when play starts right after returning.
        if(!PlayAfterReturn)
        {
            Player.ChangeCharacter(MenuBeh.PlayerId);
        }
        else
        {
            Player.ChangeCharacter(MenuBeh.PlayerId, true);
        }
        Player.Data.LoadGunUpgradeSkins();
        Player.SFXManager.RemoveVoiceLock();
        Player.SFXManager.CancelInvoke("RemoveVoiceLock");

        yield return new WaitForSeconds(0.03f);

        MenuBeh.MenuMap.SetPlayers(false);
		
        Player.Level.CleanMap();

        // Going straight into play: the map is moved under the HUD camera keeping its local
        // position, and mission flags come from the story, or are set to fixed values during
        // Event1.
        if (PlayAfterReturn)
        {
            Vector3 holdlocpos = MenuBeh.MenuMap.transform.localPosition;
            MenuBeh.MenuMap.transform.parent = HUDCamera.transform;
            MenuBeh.MenuMap.transform.localPosition = holdlocpos;
            MenuBeh.MenuMap.Story.SaveTotalDataAtStart();
            MenuBeh.MenuMap.ChangeMapPos(1);
            if (Player.Data.Event1)
            {
                Player.Level.DiaryMission = false;
                Player.Level.RationsMission = false;
                Player.OnlyGunKill = false;
                Player.LastClassMissionComplited = false;
                Player.LastClassMission = true;
            }
            else
            {
                Player.Level.DiaryMission = MenuBeh.MenuMap.Story.IsDiaryMission();
                Player.Level.RationsMission = MenuBeh.MenuMap.Story.IsCollectableMission();
                Player.OnlyGunKill = MenuBeh.MenuMap.Story.OnlyGunsMission();
                Player.LastClassMissionComplited = false;
                Player.LastClassMission = MenuBeh.MenuMap.Story.LastPlayerMission();
            }
            Player.Level.CheckEventState();
        }
        GameplayCamera.enabled = true;

        RoomGlowFx.UpdateVsible(1f);

        // All regular enemies are switched on around the Preload1 calls and off again afterwards,
        // so they are active while preloading runs.
        for (int i = 0; i < Player.EnemyMgr.AllEnemys.Length; i++)
        {
            Player.EnemyMgr.AllEnemys[i].gameObject.SetActive(true);
        }

        Preload1.Preload();

        yield return null;

        Preload1.EndPreload();
        yield return new WaitForSeconds(0.1f);
        LoadingCamera.SetActive(false);
        Player.InvokeRepeating("HideWhiteGlow", 0.02f, 0.02f);

        Player.ForceCamPos(5);
        Player.ChangeCamPos(1);
        Preload1.EndPreload();
        for (int i = 0; i < Player.EnemyMgr.AllEnemys.Length; i++)
        {
            Player.EnemyMgr.AllEnemys[i].gameObject.SetActive(false);
        }

        // LoadingAssets is cleared before pressing Play, since ButtonFunction refuses Play while
        // it is set.
        if(PlayAfterReturn)
        {
            yield return new WaitForSeconds(0.1f);
            LoadingAssets = false;
            ButtonFunction("Play");
        }
        else
        {
            LoadingAssets = false;
        }
    }

    /// <summary>
    /// Flushes prefs on quit so counters written during the session are kept.
    /// </summary>
    public void OnApplicationQuit()
    {
        PlayerPrefs.Flush();
    }

    /// <summary>
    /// Shows the bullet count in Texts[4] and hides that text when bullets is 0 or less.
    /// </summary>
    public void UpdateGunInfo(int type = 0, int bullets = 0)
    {
        if(bullets <= 0)
        {
            Texts[4].text = string.Empty;
            Texts[4].gameObject.SetActive(false);
        }
        else
        {
            Texts[4].text = "" + bullets;
            Texts[4].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Appends the id. Repeated ids are kept, because List.Add does not check for duplicates.
    /// </summary>
    public void BossKilled(int id)
    {
        AllBossKilled.Add(id);
    }
}
