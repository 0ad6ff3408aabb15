/*
 * Drives a scrolling progress map for a group of heroes. It builds the class nodes, step markers,
 * bars and background tiles once, then places the hero icons and fills the mission text and bars
 * from saved class and step values. It also slides the whole map panel between fixed heights.
 * Touch drags and page buttons move a pivot target that Update eases toward, and releasing a drag
 * snaps it to the nearest class page. After a game, the summary methods replay progress: a bar
 * fills or moves to the died percent, the hero icon walks to its next marker, and completed frames
 * fade in. Most state is read from saved prefs keys built from the save prefix, a hero name and a
 * "_class" or "_step" suffix.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Several page clamps index KlassesPages[1] and KlassesPages[Length - 2], so Story1.Klasy needs at
/// least two entries for dragging and paging to work.
/// </summary>
public class MapBeh : MonoBehaviour
{
    public Camera MenuCamera;
    public Menu MenuBeh;
    public StoryConfig Story;

    public Transform Pivot;
    public Transform BgPivot;
    public GameObject[] MapObjects;
    /// <summary>
    /// Target local position of Pivot. Dragging, paging and SetPlayers write it, and Update eases
    /// Pivot and BgPivot toward it rather than setting them directly.
    /// </summary>
    private Vector3 PivotLerpPos;

    public TextMesh Desc;
    public TextLines Desc2;
    public TextMesh DescLeft;
    public TextMesh DescLeft2;
    public TextMesh DescMissionId;
    public SpriteRenderer MissionIcon;
    public SpriteRenderer MissionIcon2;
    public SpriteRenderer MissionIcon3;
    public SpriteRenderer MissionBar;
    public SpriteRenderer MissionBar2;
    public ScreenPos ProcentBar;
    public ScreenPos ProcentBar2;

    /// <summary>
    /// Index of the hero whose progress the summary and realtime-description code reads. It is set
    /// by BeginGame, AnimatePlayerAdvance and SkipTask.
    /// </summary>
    private int LastPlayerH = 0;

    /// <summary>
    /// Whether the panel is currently in summary mode. ChangeMapPos compares it with its summ
    /// argument before overwriting it, so cases 3, 4 and 6 can detect a change of mode.
    /// </summary>
    public bool Summary = false;

    public GameObject[] MapPrefabs; //progress step klasa
    public Transform[] Heros;
    public Transform Arrow;
    /// <summary>
    /// One entry per class in Klasy. Entry i sits at x = ScreenWorldWidth * 0.78 * i, and the pivot
    /// shows page i when PivotLerpPos.x equals -KlassesPages[i].x.
    /// </summary>
    public Vector3[] KlassesPages;
    /// <summary>
    /// Node positions, one more than the number of classes. Entry 0 sits half a page left of page
    /// 0, and entry i+1 sits half a page right of page i, so class i's steps lie between Klases[i]
    /// and Klases[i+1].
    /// </summary>
    public Vector3[] Klases;

    /// <summary>
    /// One MapFrame per entry of Klases, in the same order. Frame i's Complited object marks class
    /// i as passed.
    /// </summary>
    public MapFrame[] Frames;

    /// <summary>
    /// Width of the visible screen in world units at the menu camera, measured in Awake. Page
    /// spacing and background tile count scale with it.
    /// </summary>
    private float ScreenWorldWidth;
    /// <summary>
    /// Horizontal finger speed during the last dragged frame, in TouchPos units per second.
    /// EndTouch uses it to throw the pivot further.
    /// </summary>
    private float TouchVelocity;

    /// <summary>
    /// Finger position from the previous frame. Update subtracts it to get each frame's drag delta,
    /// then replaces it.
    /// </summary>
    private Vector3 TouchBeginPos;
    public bool TouchDown = false;

    private int WorkPlayer;

    //ToMenuMove
    public float MenuPosLerp;
    /// <summary>
    /// Used as a pair of heights: x holds the panel's start y and y its destination y for the slide
    /// that Update plays while MenuPosLerp is below 1.
    /// </summary>
    private Vector2 DestMapPos;

    /// <summary>
    /// Shared progress counter for the summary animations and the skip animation. The value 0 means
    /// "not started", and the animations read that value to take their start values.
    /// </summary>
    private float Lerp;
    /// <summary>
    /// Static, so the map is built only once while this flag stays true. It is shared across
    /// instances and survives for as long as the static lives.
    /// </summary>
    public static bool MapGenerated = false;

    private bool SoundPlayed = false;
    public AudioSource HeroMissionComplited;
    public AudioSource HeroClassComplited;
    public AudioSource AllStagesComplited;

    /// <summary>
    /// Seconds left before Update switches on summary mode and calls ChangeMapPos(4, false, true).
    /// Any value at or below 0 means no switch is pending.
    /// </summary>
    public float TimerInvoke;
    /// <summary>
    /// Position id used when something calls InvokedMap.
    /// </summary>
    public int InvokedId;

    /// <summary>
    /// Progress bar value and left description captured just before a game starts, used as the
    /// starting point of the summary animations.
    /// </summary>
    public float GameBeginProcent = 0;
    public string GameBeginDesc = string.Empty;

    /// <summary>
    /// Progress value computed by PlayerDied from the saves, used as the end value of the
    /// not-completed animation.
    /// </summary>
    public float PlayerDiedProcent = 0;

    /// <summary>
    /// Start and end positions of the advancing hero's icon for the walk animations, in Pivot local
    /// space.
    /// </summary>
    public Vector3 PreviousPlayerIconPos = Vector3.zero;
    public Vector3 NextPlayerIconPos = Vector3.zero;
    /// <summary>
    /// Seconds of extra pivot easing after ChangeMapPos. This lets the pivot settle even when the
    /// normal easing branch in Update is not taken.
    /// </summary>
    private float ForceUpdateMap = 0;

    /// <summary>
    /// Hero whose icon is animating out of the selected pose in AnimationgClassPlayers. SetPlayers
    /// resets it to the current pagination page.
    /// </summary>
    public int ClassLastPlayer = 0;
    /// <summary>
    /// Progress of the hero-switch animation, from 0 to 1 in steps of 0.05.
    /// </summary>
    public float LerpClass;
    /// <summary>
    /// Per-hero icon position when not selected. Only three slots are allocated, so at most three
    /// heroes are supported.
    /// </summary>
    public Vector3[] HerosIconPossitons;
    /// <summary>
    /// Per-hero icon position when selected. It differs from the unselected one only for a hero on
    /// step 0, who moves onto the first step marker when selected.
    /// </summary>
    public Vector3[] HerosIconPossitonsSelected;
    public Vector3 LastArrowPos;
    public Vector3 NextArrowPos;

    /// <summary>
    /// Start (x) and end (y) values of the progress bar for whichever summary or skip animation is
    /// running.
    /// </summary>
    private Vector2 ProcentBarAnim = Vector2.zero;
    /// <summary>
    /// Progress bar value before (x) and after (y) switching the displayed hero. It is tweened by
    /// AnimationgClassPlayers.
    /// </summary>
    private Vector2 ClassMissionProcent = Vector2.zero;

    /// <summary>
    /// Summary flags set by SetMapBeforeAnim. They pick the frame reveal, the drain-to-zero branch,
    /// the one-time work after draining, and which class frame to reveal.
    /// </summary>
    private bool SummaryAllPlayersComplite = false;
    private bool SummaryOnceMission = false;
    private bool SummaryAnimPlayed = false;
    private int SummaryCurrClass = 0;

    /// <summary>
    /// True when hero 0 has reached the last class (or any hero's class is out of range). Heroes
    /// then sit on class nodes instead of step markers.
    /// </summary>
    public bool EndGame = false;

    //Event
    public SpriteRenderer MissionInfoFrame;
    /// <summary>
    /// Two objects toggled by SetEvent. Index 0 is shown in normal mode and index 1 in event mode.
    /// </summary>
    public GameObject[] EventObjects;
    public SpriteRenderer MissionBarEvent1;
    public SpriteRenderer MissionIconEvent1;
    public ScreenPos ProcentBarEvent1;
    public TextMesh DescEvent1;
    public TextMesh DescLeftEvent1;

    // Use this for initialization
    void Awake()
    {
        // Both components are seeded from the current local x before the first ChangeMapPos call
        // overwrites them.
        DestMapPos = Vector2.zero;
        DestMapPos.x = transform.localPosition.x;
        DestMapPos.y = transform.localPosition.x;

        // Screen width in world units: the camera-relative x of the right edge minus that of the
        // left edge. For example, right edge +5 and left edge -5 give 10.
        ScreenWorldWidth = MenuCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x - MenuCamera.transform.position.x;
        ScreenWorldWidth -= MenuCamera.ScreenToWorldPoint(new Vector3(0, 0, 0)).x - MenuCamera.transform.position.x;

        // Awake runs before OnEnable, so the map exists when OnEnable calls SetPlayers; otherwise
        // SetPlayers would return early.
        GenerateMap();
    }

    void OnEnable()
    {
        // Refreshes the hero icons and text from the saves every time the object is enabled.
        SetPlayers();
    }

    // Update is called once per frame
    void Update()
    {
        if (TouchDown)
        {
            // Speed is this frame's finger delta divided by the unscaled frame time, so it works
            // while the game is paused with timeScale 0.
            TouchVelocity = (TouchPos().x - TouchBeginPos.x) / Time.unscaledDeltaTime;
            // The drag moves the target 2.3 times the finger delta. For example, a 0.5 unit finger
            // move shifts PivotLerpPos by 1.15.
            PivotLerpPos += Vector3.right * (TouchPos().x - TouchBeginPos.x) * 2.3f;
            TouchBeginPos = TouchPos();

			// While hero 0 has not reached the last class, dragging stops at the second-to-last
			// page. Once it has, the last page is also reachable. Page 0 is always excluded by the
			// -KlassesPages[1].x upper bound.
			if (PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames [0] + "_class", 0) < Story.Story1.Klasy.Length - 1) {
				PivotLerpPos.x = Mathf.Clamp (PivotLerpPos.x, -KlassesPages [KlassesPages.Length - 2].x, -KlassesPages [1].x);
			} else {
				PivotLerpPos.x = Mathf.Clamp (PivotLerpPos.x, -KlassesPages [KlassesPages.Length - 1].x, -KlassesPages [1].x);
			}

        }
        // Normal easing runs only when the map is showing and the panel slide has finished. The
        // two other branches keep the pivot easing during a slide and for one second after
        // ChangeMapPos.
        if (Pivot.gameObject.activeInHierarchy && MenuPosLerp >= 1)
        {
            // Exponential ease: at 60 fps the pivot covers about 10/60, or roughly 17 percent, of
            // the remaining distance each frame.
            Pivot.localPosition = Vector3.Lerp(Pivot.localPosition, PivotLerpPos, Time.unscaledDeltaTime*10f);
            BgPivot.localPosition = Vector3.Lerp(Pivot.localPosition, PivotLerpPos, Time.unscaledDeltaTime * 10f);
        }
        else if (MenuPosLerp < 1)
        {
            // The slide lasts a quarter second of unscaled time, since MenuPosLerp gains 4 per
            // second, and SmoothStep eases both ends.
            MenuPosLerp += Time.unscaledDeltaTime * 4f;
            // The panel moves only in y, from DestMapPos.x to DestMapPos.y, keeping x at 0 and z
            // at 4.
            transform.localPosition = Vector3.Lerp(new Vector3(0, DestMapPos.x, 4), new Vector3(0, DestMapPos.y, 4), Mathf.SmoothStep(0, 1, MenuPosLerp));

            // Below y -6.5, MapObjects[0] is hidden, and it is shown again above that height. The
            // activeSelf checks keep SetActive from being called every frame.
            if (transform.localPosition.y < -6.5f && MapObjects[0].activeSelf)
            {
                MapObjects[0].SetActive(false);
            }
            else if (transform.localPosition.y >= -6.5f && !MapObjects[0].activeSelf)
            {
                MapObjects[0].SetActive(true);
            }
            // A lower threshold, -7.8, hides or shows MapObjects[1] and [2] together. Only the
            // state of [2] is tested.
            if (transform.localPosition.y < -7.8f && MapObjects[2].activeSelf)
            {
                MapObjects[1].SetActive(false);
                MapObjects[2].SetActive(false);
            }
            else if (transform.localPosition.y >= -7.8f && !MapObjects[2].activeSelf)
            {
                MapObjects[1].SetActive(true);
                MapObjects[2].SetActive(true);
            }
            Pivot.localPosition = Vector3.Lerp(Pivot.localPosition, PivotLerpPos, Time.unscaledDeltaTime * 10f);
            BgPivot.localPosition = Vector3.Lerp(Pivot.localPosition, PivotLerpPos, Time.unscaledDeltaTime * 10f);
        }
        else if (ForceUpdateMap > 0)
        {
            ForceUpdateMap -= Time.deltaTime;
            Pivot.localPosition = Vector3.Lerp(Pivot.localPosition, PivotLerpPos, Time.unscaledDeltaTime * 10f);
            BgPivot.localPosition = Vector3.Lerp(Pivot.localPosition, PivotLerpPos, Time.unscaledDeltaTime * 10f);
        }

        // Countdown on unscaled time. When it runs out, summary mode is turned on and the panel
        // goes to position 4 whichever case started the timer.
        if (TimerInvoke > 0)
        {
            TimerInvoke -= Time.unscaledDeltaTime;
            if (TimerInvoke <= 0)
            {
                Summary = true;
                ChangeMapPos(4, false, true);
            }
        }
    }

    /// <summary>
    /// Starts a panel slide from the current height to the height for id. Cases 3, 4 and 6, when
    /// entering summary or starting from a high position, first drop to -8.5 and arm TimerInvoke;
    /// Update later calls back with id 4 and summary mode. force skips the slide and places the
    /// panel at once.
    /// </summary>
    public void ChangeMapPos(int id, bool force = false,bool summ = false)
    {
        // A pending HideMap from an earlier id 1 is dropped, and so is a pending summary callback,
        // so only the newest request drives the panel.
        CancelInvoke("HideMap");
        TimerInvoke = 0;

        MenuPosLerp = 0;
        // The slide always starts from where the panel is now, even if a previous slide was only
        // half done.
        DestMapPos.x = transform.localPosition.y;
        MapObjects[0].SetActive(true);
        MapObjects[2].SetActive(true);

        ForceUpdateMap = 1f;

        // Id 3 uses a narrower, smaller description layout, and any other summary request uses the
        // larger one. Other ids keep whatever layout was set last.
        if (id == 3)
        {
            Desc2.MaxChar = 30;
            Desc2.gameObject.GetComponent<TextMesh>().fontSize = 30;
            Desc2.UpdateText();
            DescLeft2.fontSize = 27;
        }
        else if (summ)
        {
            Desc2.MaxChar = 35;
            Desc2.gameObject.GetComponent<TextMesh>().fontSize = 34;
            Desc2.UpdateText();
            DescLeft2.fontSize = 30;
        }

        // Both outcomes show MapObjects[1] and reset the local position of MapObjects[0] and the
        // rotation of MapObjects[2].
        if (summ && summ == Summary)
        {
            MapObjects[1].SetActive(true);
            MapObjects[0].transform.localPosition = new Vector3(0, 1.12f, -1.172f);
            MapObjects[2].transform.localRotation = Quaternion.Euler(Vector3.forward * -3);
        }
        else
        {
            MapObjects[1].SetActive(true);
            MapObjects[0].transform.localPosition = new Vector3(0, 1.12f, -1.172f);
            MapObjects[2].transform.localRotation = Quaternion.Euler(Vector3.forward * -3);
        }

        switch (id)
        {
            case 0:
                DestMapPos.y = -5.674f;
                break;
            case 1:
                // In event mode the panel sits about half a unit higher for this position, as it
                // does in cases 3 and 5.
                if (MenuBeh.Data.Event1)
                    DestMapPos.y = -6.09f;
                else
                    DestMapPos.y = -6.59f;
                // Three seconds after the game-start position, HideMap drops the panel out of view
                // and shows the mission info. A later ChangeMapPos cancels this.
                Invoke("HideMap", 3f);
                break;
            case 2:
                DestMapPos.y = -8.5f;
                break;
            case 3:
                // DestMapPos.y still holds the previous destination here. For example, coming from
                // id 0 (-5.674) it is above -7.5, so the panel first goes down to -8.5 and returns
                // half a second later through the timer.
                if (Summary != summ || DestMapPos.y > -7.5f)
                {
                    DestMapPos.y = -8.5f;
                    TimerInvoke = 0.5f;
                }
                else
                {
                    if (MenuBeh.Data.Event1)
                        DestMapPos.y = -5.04f;
                    else
                        DestMapPos.y = -4.83f;
                }
                break;
            case 4:
                // On the timer's return call, Summary and summ are both true and DestMapPos.y is
                // -8.5, which is not above -7.7, so this time the panel rises to -4.5.
                if (Summary != summ || DestMapPos.y > -7.7f)
                {
                    DestMapPos.y = -8.5f;
                    TimerInvoke = 0.2f;
                }
                else
                {
                    DestMapPos.y = -4.5f;
                }
                break;
            case 5:
                if (MenuBeh.Data.Event1)
                    DestMapPos.y = -5.08f;
                else
                    DestMapPos.y = -4.8f;
                break;
            case 6:
                if (Summary != summ || DestMapPos.y > -7.7f)
                {
                    DestMapPos.y = -8.5f;
                    TimerInvoke = 0.2f;
                }
                else DestMapPos.y = -5.5f;
                break;
        }

        // Written after the switch so the cases above compare against the previous mode.
        Summary = summ;

        if (force)
        {
            MenuPosLerp = 1f;
            transform.localPosition = new Vector3(0, DestMapPos.y, 4);
        }
    }

    /// <summary>
    /// Scheduled by ChangeMapPos(1). It moves the panel to its low position and then opens the
    /// mission info.
    /// </summary>
    private void HideMap()
    {
        ChangeMapPos(2);
        MenuBeh.HUD.MissionInfo.Show();
    }

    public void InvokedMap()
    {
        // Moves the panel to the position stored in InvokedId, with default options.
        ChangeMapPos(InvokedId);
    }

    /// <summary>
    /// Dragging is refused while the summary or Screens[9] is showing, so the map stays still
    /// behind those screens.
    /// </summary>
    public void BeginTouch()
    {
        if (MenuBeh.HUD.Summary.gameObject.activeSelf || MenuBeh.Screens[9].activeInHierarchy)
        {
            TouchDown = false;
            return;
        }
        TouchDown = true;
        // Starts the drag from the current finger position so the first Update sees a zero delta.
        TouchBeginPos = TouchPos();
    }

    public void EndTouch()
    {
        if (MenuBeh.HUD.Summary.gameObject.activeSelf || MenuBeh.Screens[9].activeInHierarchy)
        {
            TouchDown = false;
            return;
        }
        TouchDown = false;

        // Throws the pivot by 0.07 seconds' worth of the last drag speed. For example, a speed of
        // 20 units per second adds 1.4 before snapping.
        PivotLerpPos += Vector3.right * TouchVelocity * 0.07f;

        float ouuputdist = 10000;
        int nearesid = 0;
        // Finds the page whose shifted position lies closest to this object's position. With
        // strict <, a tie keeps the lower index.
        for (int i = 0; i < KlassesPages.Length; i++)
        {
            if (Vector3.Distance(transform.position, PivotLerpPos + KlassesPages[i]) < ouuputdist)
            {
                nearesid = i;
                ouuputdist = Vector3.Distance(transform.position, PivotLerpPos + KlassesPages[i]);
            }
        }

		// Snaps to the nearest page, then applies the same progress-dependent limits as dragging
		// in Update.
		PivotLerpPos.x = -KlassesPages[nearesid].x;
		if (PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames [0] + "_class", 0) < Story.Story1.Klasy.Length - 1) {
			PivotLerpPos.x = Mathf.Clamp (PivotLerpPos.x, -KlassesPages [KlassesPages.Length - 2].x, -KlassesPages [1].x);
		} else {
			PivotLerpPos.x = Mathf.Clamp (PivotLerpPos.x, -KlassesPages [KlassesPages.Length - 1].x, -KlassesPages [1].x);
		}
    }

    /// <summary>
    /// Position of the first touch converted from pixels to inches and scaled by 1.3. For example,
    /// x = 326 px on a 163 dpi screen gives 2 * 1.3 = 2.6. With no touch it returns zero, and when
    /// the screen reports 0 dpi, 163 is used.
    /// </summary>
    public static Vector3 TouchPos()
    {
        Vector3 val = Vector3.zero;
        if (Input.touchCount > 0)
        {
            val.x = Input.GetTouch(0).position.x;
            val.y = Input.GetTouch(0).position.y;
            if (Screen.dpi > 0)
                val /= Screen.dpi;
            else val /= 163;
            val *= 1.3f;
        }

        return val;
    }

    /// <summary>
    /// Advances the target to the page after the nearest one. The clamp here allows the last page
    /// whatever the saved progress is.
    /// </summary>
    public void MoveToNextKlass()
    {
        TouchDown = false;
        float ouuputdist = 10000;
        int nearesid = 0;
        for (int i = 0; i < KlassesPages.Length; i++)
        {
            if (Vector3.Distance(transform.position, PivotLerpPos + KlassesPages[i]) < ouuputdist)
            {
                nearesid = i;
                ouuputdist = Vector3.Distance(transform.position, PivotLerpPos + KlassesPages[i]);
            }
        }

        // At the last page, no move is made and an error is logged.
        if (nearesid < KlassesPages.Length-1)
        {
            PivotLerpPos.x = -KlassesPages[nearesid+1].x;
            PivotLerpPos.x = Mathf.Clamp(PivotLerpPos.x, -KlassesPages[KlassesPages.Length - 1].x, -KlassesPages[1].x);
        }
        else Debug.LogError("Cant move page");
    }

    public void ShowPreviousClass()
    {
        TouchDown = false;
        float ouuputdist = 10000;
        int nearesid = 0;
        for (int i = 0; i < KlassesPages.Length; i++)
        {
            if (Vector3.Distance(transform.position, PivotLerpPos + KlassesPages[i]) < ouuputdist)
            {
                nearesid = i;
                ouuputdist = Vector3.Distance(transform.position, PivotLerpPos + KlassesPages[i]);
            }
        }

        // Page 0 refuses to step back here. When the move happens, the pivots are snapped at
        // once instead of eased.
        if (nearesid > 0)
        {
            // The clamp keeps the target at page 1 or beyond. For example, from page 1 the target
            // 0 is clamped to -KlassesPages[1].x, so the map stays on page 1.
            PivotLerpPos.x = -KlassesPages[nearesid - 1].x;
            PivotLerpPos.x = Mathf.Clamp(PivotLerpPos.x, -KlassesPages[KlassesPages.Length - 1].x, -KlassesPages[1].x);
            Pivot.localPosition = PivotLerpPos;
            BgPivot.localPosition = PivotLerpPos;
        }
        else Debug.LogWarning("Cant move page");
    }

    //Po przejsciu w Pratnera - aby zapisać dane
    public void BeginGame()
    {
        GameBeginProcent = ProcentBar.PropLeftRight;
        GameBeginDesc = DescLeft.text;

        if (MenuBeh.Data.Event1)
        {
            GameBeginDesc = DescLeftEvent1.text;
            GameBeginProcent = ProcentBarEvent1.PropLeftRight;
        }

        ChangeMapPos(1);

        // Remembers which hero played so PlayerDied and the summary code read that hero's saves.
        LastPlayerH = Story.Player.SelPlayer;
    }

    /// <summary>
    /// Stores the played hero's current progress as the end value for AnimMissionNotComplited. It
    /// must run after the saves reflect the game's result and before that animation starts.
    /// </summary>
    public void PlayerDied()
    {
        int playerclass = PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[LastPlayerH] + "_class", 0);
        int playerstep = PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[LastPlayerH] + "_step", 0);

        PlayerDiedProcent = Story.GetMissionProcent(playerclass, playerstep, LastPlayerH);
    }


    //Mapa gry
    public void GenerateMap()
    {
        if (MapGenerated) return;
        //Generowanie wszystkich punktów na mapie | Pierwszy punkt [0] na końcu
        PivotLerpPos = Vector3.zero;
        KlassesPages = new Vector3[Story.Story1.Klasy.Length];
        Klases = new Vector3[Story.Story1.Klasy.Length+1];
        Frames = new MapFrame[Story.Story1.Klasy.Length + 1];

        float stepsize = 0.92f;
        float classsize = 0.78f;

        // Hero 0's saved class decides which frames start marked as completed: frame k is marked
        // when that class is greater than k.
        int minclass = PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames [0] + "_class", 0);

        // Node 0 sits half a page left of the origin. For example, with ScreenWorldWidth 10, it
        // sits at x = -3.9.
        Klases[0] = Vector3.right * ScreenWorldWidth * (-classsize / 2);
        GameObject obj = Instantiate(MapPrefabs[3], transform.position, Pivot.rotation) as GameObject;
        obj.transform.parent = Pivot;
        obj.transform.localPosition = Klases[0];
        Frames[0] = obj.GetComponent<MapFrame>();
        Frames[0].Numer.text = 0.ToString("0");
        if (minclass > 0)
            Frames[0].Complited.SetActive(true);
        else Frames[0].Complited.SetActive(false);

        for (int i = 0; i < Story.Story1.Klasy.Length; i++)
        {
            // With ScreenWorldWidth 10, page i is at 7.8 * i and node i+1 at 7.8 * i + 3.9, so
            // consecutive nodes are 7.8 apart.
            KlassesPages[i] = Vector3.right * ScreenWorldWidth * i * classsize;
            Klases[i + 1] = KlassesPages[i] + Vector3.right * ScreenWorldWidth * (classsize / 2);

            // The last class gets only an end frame, placed 60 percent of the way from node i to
            // node i+1, with no number, bars or step markers. Its Complited state is set only
            // later by SetPlayers.
            if (i == Story.Story1.Klasy.Length - 1)
            {
                GameObject lastobj = Instantiate(MapPrefabs[7], transform.position, Pivot.rotation) as GameObject;
                lastobj.transform.parent = Pivot;
                lastobj.transform.localPosition = Vector3.Lerp(Klases[i], Klases[i + 1], 0.6f);
                Frames[i + 1] = lastobj.GetComponent<MapFrame>();
            }
            else
            {
                obj = Instantiate(MapPrefabs[i % 4], transform.position, Pivot.rotation) as GameObject;
                obj.transform.parent = Pivot;
                obj.transform.localPosition = Klases[i + 1];
                Frames[i + 1] = obj.GetComponent<MapFrame>();
                Frames[i + 1].Numer.text = (i + 1).ToString("0");
                if (minclass > i + 1)
                    Frames[i + 1].Complited.SetActive(true);
                else Frames[i + 1].Complited.SetActive(false);

                // Usable length between two nodes after removing the 0.92 node width. For example,
                // 7.8 - 0.92 = 6.88.
                float size = Klases[i + 1].x - Klases[i].x - stepsize;

                GameObject bar = Instantiate(MapPrefabs[4], transform.position, Pivot.rotation) as GameObject;
                bar.transform.parent = Pivot;
                bar.transform.localPosition = Klases[i] + Vector3.right * (stepsize / 2);
                // The first bar starts at the node's right edge, half of 0.92. It is scaled to one
                // slot, size / (steps + 1), divided by 1.26.
                bar.transform.localScale = new Vector3(size / (Story.Story1.Klasy[i].Steps.Length + 1) / 1.26f, 1, 1);

                for (int x = 0; x < Story.Story1.Klasy[i].Steps.Length; x++)
                {
                    obj = Instantiate(MapPrefabs[5], transform.position, Pivot.rotation) as GameObject;
                    obj.transform.parent = Pivot;
                    // Marker x sits at node + slot * (x + 1) + 0.46. For example, with 3 steps the
                    // slot is 6.88 / 4 = 1.72, so the markers sit at +2.18, +3.90 and +5.62.
                    obj.transform.localPosition = Klases[i] + Vector3.right * (size / (Story.Story1.Klasy[i].Steps.Length + 1)) * (x + 1) + Vector3.right * (stepsize / 2);
                    // The label is localized text 18 with "#" replaced by the 1-based step number.
                    obj.transform.GetChild(0).GetComponent<TextMesh>().text = MenuBeh.LocText.Menu[MenuBeh.LocText.LangId].Texts[18].Replace("#", (x + 1) + string.Empty);

                    // Each marker is followed by another bar at the same spot, scaled with a
                    // slightly different divisor, 1.265.
                    bar = Instantiate(MapPrefabs[4], transform.position, Pivot.rotation) as GameObject;
                    bar.transform.parent = Pivot;
                    bar.transform.localPosition = Klases[i] + Vector3.right * (size / (Story.Story1.Klasy[i].Steps.Length + 1)) * (x + 1) + Vector3.right * (stepsize / 2);
                    bar.transform.localScale = new Vector3(size / (Story.Story1.Klasy[i].Steps.Length + 1) / 1.265f, 1, 1);
                }
            }
        }

        //Tła mapy
        GameObject bg1 = Instantiate(MapPrefabs[6], BgPivot.transform.position, BgPivot.transform.rotation) as GameObject;
        bg1.transform.parent = BgPivot.transform;
        // Two tiles cover the area left of the origin, at -3.2 and -6.4. The loop below tiles
        // rightward from 0 in 3.2 steps.
        bg1.transform.localPosition = new Vector3(-3.2f, 1.57f, 0);
        GameObject bg2 = Instantiate(MapPrefabs[6], BgPivot.transform.position, BgPivot.transform.rotation) as GameObject;
        bg2.transform.parent = BgPivot.transform;
        bg2.transform.localPosition = new Vector3(-3.2f * 2, 1.57f, 0);
        // Tile span is 0.7 screen widths per node. For example, 5 nodes on a 10-unit screen give
        // 35, so the loop places 12 tiles, at x = 0 to 35.2.
        float lastx = Klases.Length * Mathf.Abs(MenuCamera.ScreenToWorldPoint(Vector3.zero).x - MenuCamera.ScreenToWorldPoint(Vector3.right * Screen.width).x) * 0.7f;
        int otherid = 0;
        for (; lastx > -3.2f; lastx -= 3.2f)
        {
            GameObject otherbg = Instantiate(MapPrefabs[6], BgPivot.transform.position, BgPivot.transform.rotation) as GameObject;
            otherbg.transform.parent = BgPivot.transform;
            otherbg.transform.localPosition = new Vector3(3.2f * otherid, 1.57f, 0);
            otherid++;
        }

        // Set only after everything is built, so SetPlayers stays a no-op until then.
        MapGenerated = true;
    }

    /// <summary>
    /// Id 1 selects the event layout with a red info frame, and any other id selects the normal
    /// layout with a white frame.
    /// </summary>
    public void SetEvent(int id)
    {
        if (id == 1)
        {
            EventObjects[0].SetActive(false);
            EventObjects[1].SetActive(true);
            MissionInfoFrame.color = Color.red;
        }
        else
        {
            EventObjects[0].SetActive(true);
            EventObjects[1].SetActive(false);
            MissionInfoFrame.color = Color.white;
        }
    }

    /// <summary>
    /// Reads every hero's saved class and step and lays out icons, arrow, texts, bars and frame
    /// markers to match. IgnoreMove keeps the current scroll instead of jumping to hero 0's class
    /// page. The icon position arrays it fills are what the hero-switch animation reads.
    /// </summary>
    public void SetPlayers(bool IgnoreMove = false,bool AfterProceed = false)
    {
        if (!MapGenerated) return;

        // In event mode, only the event bar and texts are filled, always for class 0, step 0, hero
        // 0. The icon arrays are reset to zero vectors and no icons are moved.
        if (MenuBeh.Data.Event1)
        {
            SetEvent(1);
            ProcentBarEvent1.PropLeftRight = Story.GetMissionProcent(0, 0, 0);
            ProcentBarEvent1.UpdatePos();
            DescEvent1.text = Story.GetMissionDesc(0, 0, 0);
            DescLeftEvent1.text = Story.GetLeftDesc(0, 0, 0);
            HerosIconPossitons = new Vector3[3];
            HerosIconPossitonsSelected = new Vector3[3];

            return;
        }
        else SetEvent(0);
        int[] klases = new int[Story.Story1.HeroNames.Length];
        int[] steps = new int[Story.Story1.HeroNames.Length];
        EndGame = false;

        HerosIconPossitons = new Vector3[3];
        HerosIconPossitonsSelected = new Vector3[3];

        for (int i = 0; i < Story.Story1.HeroNames.Length; i++)
        {
            klases[i] = PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[i] + "_class",0);
            steps[i] = PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[i] + "_step", 0);

            // The selected hero draws on top at order 35, and the others at 33, 32 and 31 by
            // index.
            if (MenuBeh.Player.SelPlayer == i)
                Heros[i].GetComponent<SpriteRenderer>().sortingOrder = 35;
            else Heros[i].GetComponent<SpriteRenderer>().sortingOrder = 33 - i;
        }

        int nextklassid = 0;

        // End-game mode starts once hero 0 reaches the last class index, which has no steps drawn.
        if (klases[0] >= Story.Story1.Klasy.Length - 1)
        {
            EndGame = true;
            Story.LoadEndGameMission();
        }
        else EndGame = false;

        // Counts heroes who have finished every step of their class. A class index past the end
        // forces the count to 3 and end-game mode, and the break stops the loop before Klasy is
        // indexed out of range.
        for (int i = 0; i < steps.Length; i++)
        {
            if (klases[i] >= Story.Story1.Klasy.Length)
            {
                nextklassid = 3;
                EndGame = true;
                break;
            }
            if (steps[i] >= Story.Story1.Klasy[klases[i]].Steps.Length)
            {
                nextklassid += 1;
            }
        }

        // Only when not every hero is done: a selected hero whose saved step is at or beyond the
        // step count has it rewritten to exactly the step count.
        if (nextklassid >= Story.Story1.HeroNames.Length)
        {
            Debug.LogError("All players already in next class: "+klases[0]);
        }
        else if (PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[MenuBeh.Player.SelPlayer] + "_step", 0) >= Story.Story1.Klasy[PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[MenuBeh.Player.SelPlayer] + "_class", 0)].Steps.Length)
        {
            PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + Story.Story1.HeroNames[MenuBeh.Player.SelPlayer] + "_step", Story.Story1.Klasy[PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[MenuBeh.Player.SelPlayer] + "_class", 0)].Steps.Length);
        }

        if (!IgnoreMove)
        {
            // Scrolls to hero 0's class page, so the group is shown where the first hero is.
            PivotLerpPos = -KlassesPages[klases[0]];
            Pivot.localPosition = -PivotLerpPos;
            BgPivot.localPosition = -PivotLerpPos;
        }

        for (int i = 0; i < Story.Story1.HeroNames.Length; i++)
        {
            int otherid = 0;
            bool riversed = false;

            Heros[i].localScale = Vector3.one;

            // Counts how many other heroes share hero i's step index, comparing steps only and not
            // classes. This count picks an offset so stacked icons do not overlap completely.
            for (int o = 0; o < Story.Story1.HeroNames.Length; o++)
            {
                if (o != i)
                {
                    if (MenuBeh.Player.SelPlayer == i) //Selected progress
                    {
                        // A selected hero on step 0 sits on marker 1, so heroes on step 1 are not
                        // counted as sharing its spot.
                        if(steps[o] == steps[i] + 1 && steps[i] == 0) continue;
                    }
                    
                    // Two heroes on step 0 count as stacked only when neither of them is selected,
                    // since a selected one moves onto marker 1.
                    if (steps[o] == steps[i] && MenuBeh.Player.SelPlayer != o && steps[i] == 0 && MenuBeh.Player.SelPlayer != i)
                    {
                        otherid++;
                        // Hero 0 stacked with hero 2 uses a mirrored offset in HeroIconOffset.
                        if(i == 0 && o == 2) riversed = true;
                    }
                    else if (steps[i] != 0 && steps[o] == steps[i])
                    {
                        otherid++;
                        if(i == 0 && o == 2) riversed = true;
                     }
                }
            }

            float stepsize = 0.92f;
            // Same slot math as GenerateMap. For example, slot 6.88 / (3 + 1) = 1.72.
            float size = Klases[klases[i] + 1].x - Klases[klases[i]].x - stepsize;
            HerosIconPossitons[i] = Klases[klases[i]];
            HerosIconPossitonsSelected[i] = HerosIconPossitons[i];

            if (EndGame)
            {
                Heros[i].localPosition = Klases[klases[i]];
            }
            else if (steps[i] == 0 && MenuBeh.Player.SelPlayer == i)
            {
                Heros[i].localPosition = Klases[klases[i]];
                Heros[i].localPosition += Vector3.right * (size / (Story.Story1.Klasy[klases[i]].Steps.Length + 1)) * (steps[i] + 1) + Vector3.right * (stepsize / 2);
                HerosIconPossitonsSelected[i] = Heros[i].localPosition;
            }
            else if (steps[i] == 0)
            {
                Heros[i].localPosition = Klases[klases[i]];
                HerosIconPossitonsSelected[i] = Klases[klases[i]];
                HerosIconPossitonsSelected[i] += Vector3.right * (size / (Story.Story1.Klasy[klases[i]].Steps.Length + 1)) * (steps[i] + 1) + Vector3.right * (stepsize / 2);
            }
            else if (steps[i] == Story.Story1.Klasy[klases[i]].Steps.Length)
            {
                Heros[i].localPosition = Klases[klases[i] + 1];
                HerosIconPossitons[i] = Heros[i].localPosition;
                HerosIconPossitonsSelected[i] = Heros[i].localPosition;
            }
            else
            {
                // In the middle of a class, the icon sits on marker step + 1. For example, step 1
                // of 3 gives node + 1.72 * 2 + 0.46 = node + 3.90.
                Heros[i].localPosition = Klases[klases[i]];
                Heros[i].localPosition += Vector3.right * (size / (Story.Story1.Klasy[klases[i]].Steps.Length + 1)) * (steps[i] + 1) + Vector3.right * (stepsize / 2);
                HerosIconPossitons[i] += Vector3.right * (size / (Story.Story1.Klasy[klases[i]].Steps.Length + 1)) * (steps[i] + 1) + Vector3.right * (stepsize / 2);
                HerosIconPossitonsSelected[i] = HerosIconPossitons[i];
            }

            if (MenuBeh.Player.SelPlayer == i)
            {
                // The arrow follows the selected hero in x but is pinned to height 0.337.
                Arrow.localPosition = Heros[i].localPosition + Vector3.up * 0.337f;
                Arrow.localPosition = new Vector3(Arrow.localPosition.x, 0.337f, Arrow.localPosition.z);
                Heros[i].localScale = Vector3.one * 1.2f;
                Desc.text = Story.GetMissionDesc(klases[i], steps[i], i);
                Desc2.String = Desc.text;
                Desc2.UpdateText();
                DescLeft.text = Story.GetLeftDesc(klases[i], steps[i], i);
                DescLeft2.text = DescLeft.text;
                UpdateMissionText(klases[i], steps[i]);
                ProcentBar.PropLeftRight = Story.GetMissionProcent(klases[i], steps[i], i);
                ProcentBar.UpdatePos();
                ProcentBar2.PropLeftRight = ProcentBar.PropLeftRight;
                ProcentBar2.UpdatePos();
                MissionIcon.sprite = Story.GetMissionSprite(klases[i], steps[i], i);
                MissionIcon2.sprite = MissionIcon.sprite;
                MissionIcon3.sprite = MissionIcon.sprite;
            }

            // The stacking offset is added to all three positions so animations between them keep
            // the same spread.
            Heros[i].localPosition += HeroIconOffset(i, otherid, riversed);
            HerosIconPossitons[i] += HeroIconOffset(i, otherid, riversed);
            HerosIconPossitonsSelected[i] += HeroIconOffset(i, otherid, riversed);
        }

        // Hero 0's class marks frames 0 to class-1 as completed. For example, class 2 marks frames
        // 0 and 1.
        for (int i = 0; i < Frames.Length; i++)
        {
            if (klases[0] > i)
                Frames[i].Complited.SetActive(true);
            else Frames[i].Complited.SetActive(false);
        }

        // Records the displayed hero so the next SetClassPlayers call animates from it.
        ClassLastPlayer = MenuBeh.Paginations[0].Page;
    }

    /// <summary>
    /// Starts the hero-switch animation, with h as the hero leaving the selected pose. The arriving
    /// hero is read from the pagination page on every tick. SetClassPlayersLate must fill
    /// NextArrowPos and ClassMissionProcent.y before the first tick, 0.016 seconds later, or the
    /// tween heads toward stale values.
    /// </summary>
    public void SetClassPlayers(int h)
    {
        ClassLastPlayer = h;

        // Pins the arrow's height before recording it as the start so the tween only moves x and
        // z.
        Arrow.localPosition = new Vector3(Arrow.localPosition.x, 0.337f, Arrow.localPosition.z);
        LastArrowPos = Arrow.localPosition;

        // Restarting cancels any switch already running and starts again from LerpClass 0.
        CancelInvoke("AnimationgClassPlayers");
        LerpClass = 0;
        InvokeRepeating("AnimationgClassPlayers", 0.016f, 0.016f);

        // The bar tween starts from whatever the bar shows now.
        ClassMissionProcent.x = ProcentBar.PropLeftRight;
    }

    /// <summary>
    /// Sets the arrow target over hero h's selected position and updates the texts, icon and
    /// sorting order for h. It depends on HerosIconPossitonsSelected having been filled by
    /// SetPlayers.
    /// </summary>
    public void SetClassPlayersLate(int h)
    {
        NextArrowPos = HerosIconPossitonsSelected[h] + Vector3.up * 0.337f;
        NextArrowPos.y = 0.337f;

        int[] klases = new int[Story.Story1.HeroNames.Length];
        int[] steps = new int[Story.Story1.HeroNames.Length];

        for (int i = 0; i < Story.Story1.HeroNames.Length; i++)
        {
            klases[i] = PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[i] + "_class", 0);
            steps[i] = PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[i] + "_step", 0);

            if (h == i)
            {
                Heros[i].GetComponent<SpriteRenderer>().sortingOrder = 35;
            }
            else Heros[i].GetComponent<SpriteRenderer>().sortingOrder = 33 - i;
        }

        Desc.text = Story.GetMissionDesc(klases[h], steps[h], h);
        DescLeft.text = Story.GetLeftDesc(klases[h], steps[h], h);
        UpdateMissionText(klases[h], steps[h]);
        MissionIcon.sprite = Story.GetMissionSprite(klases[h], steps[h], h);
        MissionIcon3.sprite = MissionIcon.sprite;

        // End value for the bar tween run by AnimationgClassPlayers.
        ClassMissionProcent.y = Story.GetMissionProcent(klases[h], steps[h], h);
    }

    /// <summary>
    /// One tick of the hero switch. At 0.05 per tick it finishes in 20 ticks. The leaving hero
    /// shrinks from scale 1.2 back to 1 while the arriving one grows to 1.2 and the arrow slides
    /// across.
    /// </summary>
    private void AnimationgClassPlayers()
    {
        LerpClass += 0.05f;

        for (int i = 0; i < Story.Story1.HeroNames.Length; i++)
        {
            if (i == ClassLastPlayer)
            {
                Heros[i].localPosition = Vector3.Lerp(HerosIconPossitonsSelected[i], HerosIconPossitons[i], Mathf.SmoothStep(0, 1, LerpClass));
                // SmoothStep(1, 0, t) falls from 1 to 0, so the scale goes from 1.2 down to 1.
                Heros[i].localScale = Vector3.one * Mathf.Lerp(1f, 1.2f, Mathf.SmoothStep(1, 0, LerpClass));
            }
            else if (i == MenuBeh.Paginations[0].Page)
            {
                Heros[i].localPosition = Vector3.Lerp(HerosIconPossitons[i], HerosIconPossitonsSelected[i], Mathf.SmoothStep(0, 1, LerpClass));
                Arrow.localPosition = Vector3.Lerp(LastArrowPos, NextArrowPos, Mathf.SmoothStep(0, 1, LerpClass));
                Arrow.localPosition = new Vector3(Arrow.localPosition.x, 0.337f, Arrow.localPosition.z);
                Heros[i].localScale = Vector3.one * Mathf.Lerp(1f, 1.2f, Mathf.SmoothStep(0, 1, LerpClass));
            }
        }

        ProcentBar.PropLeftRight = Mathf.Lerp(ClassMissionProcent.x, ClassMissionProcent.y, Mathf.SmoothStep(0, 1, LerpClass));
        ProcentBar.UpdatePos();

        // The tween keeps running until stopped here, since nothing else clamps LerpClass.
        if (LerpClass >= 1)
        {
            CancelInvoke("AnimationgClassPlayers");
        }
    }

    /// <summary>
    /// Refreshes the arrow, texts, bar and icons for LastPlayerH from the saves. It returns early
    /// while the panel's destination is below -7.5, unless Pause is set; Pause changes only that
    /// check, and the refresh is the same in both branches.
    /// </summary>
    public void UpdateRealtimeDesc(bool Pause = false)
    {
        if (DestMapPos.y < -7.5f && !Pause) return;

        int playerclass = PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[LastPlayerH] + "_class", 0);
        int playerstep = PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[LastPlayerH] + "_step", 0);

        if (Pause)
        {
            // In event mode, only the event bar, text and third icon update. The bar and text use
            // class 0, step 0, hero 0, while the icon uses the played hero's progress.
            if (MenuBeh.Data.Event1)
            {

                ProcentBarEvent1.PropLeftRight = Story.GetMissionProcent(0, 0, 0);
                ProcentBarEvent1.UpdatePos();
                DescLeftEvent1.text = Story.GetLeftDesc(0, 0, 0);
                MissionIcon3.sprite = Story.GetMissionSprite(playerclass, playerstep, LastPlayerH);
            }
            else
            {
                Arrow.localPosition = Heros[LastPlayerH].localPosition + Vector3.up * 0.337f;
                Arrow.localPosition = new Vector3(Arrow.localPosition.x, 0.337f, Arrow.localPosition.z);
                Heros[LastPlayerH].localScale = Vector3.one * 1.2f;
                Desc.text = Story.GetMissionDesc(playerclass, playerstep, LastPlayerH);
                DescLeft.text = Story.GetLeftDesc(playerclass, playerstep, LastPlayerH);
                UpdateMissionText(playerclass, playerstep);
                ProcentBar.PropLeftRight = Story.GetMissionProcent(playerclass, playerstep, LastPlayerH);
                ProcentBar.UpdatePos();
                MissionIcon.sprite = Story.GetMissionSprite(playerclass, playerstep, LastPlayerH);
                MissionIcon3.sprite = MissionIcon.sprite;
            }
        }
        else
        {
            if(MenuBeh.Data.Event1)
            {
                ProcentBarEvent1.PropLeftRight = Story.GetMissionProcent(0, 0, 0);
                ProcentBarEvent1.UpdatePos();
                DescLeftEvent1.text = Story.GetLeftDesc(0, 0, 0);
                MissionIcon3.sprite = Story.GetMissionSprite(playerclass, playerstep, LastPlayerH);
            }
           else
            {
                Arrow.localPosition = Heros[LastPlayerH].localPosition + Vector3.up * 0.337f;
                Arrow.localPosition = new Vector3(Arrow.localPosition.x, 0.337f, Arrow.localPosition.z);
                Heros[LastPlayerH].localScale = Vector3.one * 1.2f;
                Desc.text = Story.GetMissionDesc(playerclass, playerstep, LastPlayerH);
                DescLeft.text = Story.GetLeftDesc(playerclass, playerstep, LastPlayerH);
                UpdateMissionText(playerclass, playerstep);
                ProcentBar.PropLeftRight = Story.GetMissionProcent(playerclass, playerstep, LastPlayerH);
                ProcentBar.UpdatePos();
                MissionIcon.sprite = Story.GetMissionSprite(playerclass, playerstep, LastPlayerH);
                MissionIcon3.sprite = MissionIcon.sprite;
            }
        }
    }

    /// <summary>
    /// Prepares the walk animation for the selected hero: it scrolls to the hero's class page,
    /// records the icon's current spot as the start, and computes the end spot from the saved step.
    /// It always returns 3.5. With alladvance, a selected hero on step 0 targets the class node
    /// instead of marker 1.
    /// </summary>
    public float AnimatePlayerAdvance(bool alladvance)
    {
        float returninv = 3.5f;

        LastPlayerH = Story.Player.SelPlayer;

        int playerclass = PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[LastPlayerH] + "_class", 0);
        int playerstep = PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[LastPlayerH] + "_step", 0);

        EndGame = false;

        if (playerclass >= Story.Story1.Klasy.Length - 1)
        {
            EndGame = true;
        }

        // Same clamp as in SetPlayers, but the hero index comes from the saved "SelectedPlayer"
        // value rather than Story.Player.SelPlayer.
        if (PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[PreviewLabs.PlayerPrefs.GetInt("SelectedPlayer", 0)] + "_step", 0) >= Story.Story1.Klasy[PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[PreviewLabs.PlayerPrefs.GetInt("SelectedPlayer", 0)] + "_class", 0)].Steps.Length)
        {
            PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + Story.Story1.HeroNames[PreviewLabs.PlayerPrefs.GetInt("SelectedPlayer", 0)] + "_step", Story.Story1.Klasy[PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[PreviewLabs.PlayerPrefs.GetInt("SelectedPlayer", 0)] + "_class", 0)].Steps.Length);
        }

        PivotLerpPos = -KlassesPages[playerclass];
        // The pivots are set at once with the sign flipped, as SetPlayers also does, rather than
        // eased.
        Pivot.localPosition = -PivotLerpPos;
        BgPivot.localPosition = -PivotLerpPos;

        PreviousPlayerIconPos = Heros[LastPlayerH].localPosition;

        int otherid = 0;

        Heros[LastPlayerH].localScale = Vector3.one;

        for (int o = 0; o < Story.Story1.HeroNames.Length; o++)
        {
            if (o != LastPlayerH)
            {
                int stepgg = PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[o] + "_step", 0);
                if (PreviewLabs.PlayerPrefs.GetInt("SelectedPlayer", 0) == LastPlayerH)
                {
                    if (stepgg == playerstep + 1 && playerstep == 0) continue;
                }

                if (stepgg == playerstep && PreviewLabs.PlayerPrefs.GetInt("SelectedPlayer", 0) != o && playerstep == 0 && PreviewLabs.PlayerPrefs.GetInt("SelectedPlayer", 0) != LastPlayerH)
                {
                    otherid++;
                }
                else if (playerstep != 0 && stepgg == playerstep)
                {
                    otherid++;
                }
            }
        }

        float stepsize = 0.92f;
        // Slot math as in SetPlayers. Unlike SetPlayers, the targets below get no stacking offset.
        float size = Klases[playerclass + 1].x - Klases[playerclass].x - stepsize;
        
        if (EndGame)
        {
            NextPlayerIconPos = Klases[playerclass];
        }
        else if (playerstep == 0 && PreviewLabs.PlayerPrefs.GetInt("SelectedPlayer", 0) == LastPlayerH)
        {
            NextPlayerIconPos = Klases[playerclass];
            if (!alladvance)
                NextPlayerIconPos += Vector3.right * (size / (Story.Story1.Klasy[playerclass].Steps.Length + 1)) * (playerstep + 1) + Vector3.right * (stepsize / 2);
        }
        else if (playerstep == 0)
        {
            NextPlayerIconPos = Klases[playerclass];
        }
        else if (playerstep == Story.Story1.Klasy[playerclass].Steps.Length)
        {
            // A hero who completed the class walks to the next class node.
            NextPlayerIconPos = Klases[playerclass + 1];
        }
        else
        {
            NextPlayerIconPos = Klases[playerclass];
            NextPlayerIconPos += Vector3.right * (size / (Story.Story1.Klasy[playerclass].Steps.Length + 1)) * (playerstep+ 1) + Vector3.right * (stepsize / 2);
            Debug.LogWarning("Hero in step");
        }

        Arrow.localPosition = Heros[LastPlayerH].localPosition + Vector3.up * 0.337f;
        Arrow.localPosition = new Vector3(Arrow.localPosition.x, 0.337f, Arrow.localPosition.z);
        Heros[LastPlayerH].localScale = Vector3.one * 1.2f;

        ProcentBar.PropLeftRight = Story.GetMissionProcent(playerclass,playerstep,LastPlayerH);
        ProcentBar.UpdatePos();

        return returninv;
    }

    /// <summary>
    /// Returns the icon offset for hero id given how many others share its step: a table value
    /// halved, plus a fixed lift of 0.09. For example, id 1 with 2 others gives (-0.129, -0.186) *
    /// 0.5 + (0, 0.09) = (-0.0645, -0.003). Ids above 2 or counts above 2 get only the lift.
    /// </summary>
    public Vector3 HeroIconOffset(int id,int others,bool riverse)
    {
        Vector3 fun = Vector3.zero;

        if (id == 0)
        {
            if (others == 0)
            {
                fun += Vector3.up * 0;
                fun += Vector3.right * 0;
            }
            else if (others == 1 && riverse)
            {
                fun += Vector3.up * (-0.08399975f);
                fun += Vector3.right * (-0.06735468f);
            }
            else if (others == 1)
            {
                fun += Vector3.up * 0.1059998f;
                fun += Vector3.right * 0.2026453f;
            }
            else if (others == 2)
            {
                fun += Vector3.up * (0.02900016f);
                fun += Vector3.right * (-0.00999999f);
            }
        }
        else if (id == 1)
        {
            if (others == 0)
            {
                fun += Vector3.up * 0;
                fun += Vector3.right * 0;
            }
            else if (others == 1)
            {
                fun += Vector3.up * (-0.08399975f);
                fun += Vector3.right * (-0.06735468f);
            }
            else if (others == 2)
            {
                fun += Vector3.up * (-0.186f);
                fun += Vector3.right * (-0.129f);
            }
        }
        else if (id == 2)
        {
            if (others == 0)
            {
                fun += Vector3.up * 0;
                fun += Vector3.right * 0;
            }
            else if (others == 1)
            {
                fun += Vector3.up * 0.1059998f;
                fun += Vector3.right * 0.2026453f;
            }
            else if (others == 2)
            {
                fun += Vector3.up * 0.153f;
                fun += Vector3.right * 0.195f;
            }
        }

        fun *= 0.5f;

        fun += Vector3.up * (0.09f);

        return fun;
    }

    /// <summary>
    /// True when the hero's saved step has reached its class's step count. A class index past the
    /// end returns false rather than indexing Klasy.
    /// </summary>
    public bool HeroComplited(int id)
    {
        int klas = PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[id] + "_class", 0);
        int step = PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[id] + "_step", 0);

        if (klas >= Story.Story1.Klasy.Length) return false;
        if (step >= Story.Story1.Klasy[klas].Steps.Length) return true;

        return false;
    }

    ///
    /// Animacje misji
    ///

    public void CleanMapAnims()
    {
        CancelInvoke("AnimateMissionComplited");
        Lerp = 0;
    }

    /// <summary>
    /// Puts the panel in its pre-animation state for the summary kind in id. -1 is a single failed
    /// mission that later drains to zero, 0 shows current saved text with the starting bar, 1
    /// restores the snapshot text, and 2 prepares the completed-class frame reveal.
    /// </summary>
    public void SetMapBeforeAnim(int id = 0)
    {
        int sp = Story.Player.SelPlayer;

        int playerclass = PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[sp] + "_class", 0);
        int playerstep = PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[sp] + "_step", 0);

        // Tracks the selected hero's class, which is lowered by one for id 2 because by then the
        // saves already hold the new class.
        SummaryCurrClass = playerclass;
        SummaryAllPlayersComplite = false;
        SummaryOnceMission = false;
        SummaryAnimPlayed = false;
        switch (id)
        {
            case -1:
                SummaryOnceMission = true;
                DescLeft.text = Story.GetLeftDesc(playerclass, playerstep, Story.Player.SelPlayer);
                UpdateMissionText(playerclass, playerstep);
                // With start and end equal, any walk for this summary keeps the hero in place.
                NextPlayerIconPos = PreviousPlayerIconPos;
                ProcentBar.PropLeftRight = GameBeginProcent;
                ProcentBar.UpdatePos();
                break;
            case 0:
                if (MenuBeh.Data.Event1 || MenuBeh.Data.Event1Finished)
                {
                    DescLeftEvent1.text = Story.GetLeftDesc(playerclass, playerstep, Story.Player.SelPlayer);
                    UpdateMissionText(playerclass, playerstep);
                    ProcentBarEvent1.PropLeftRight = GameBeginProcent;
                    ProcentBarEvent1.UpdatePos();
                }
                else
                {
                    DescLeft.text = Story.GetLeftDesc(playerclass, playerstep, Story.Player.SelPlayer);
                    UpdateMissionText(playerclass, playerstep);
                    ProcentBar.PropLeftRight = GameBeginProcent;
                    ProcentBar.UpdatePos();
                }
                break;
            case 1:
                if (MenuBeh.Data.Event1 || MenuBeh.Data.Event1Finished)
                {
                    DescLeftEvent1.text = GameBeginDesc;
                    ProcentBarEvent1.PropLeftRight = GameBeginProcent;
                    ProcentBarEvent1.UpdatePos();
                }
                else
                {
                    DescLeft.text = GameBeginDesc;
                    ProcentBar.PropLeftRight = GameBeginProcent;
                    ProcentBar.UpdatePos();
                }
                break;
            case 2:
                SummaryAllPlayersComplite = true;
                SummaryCurrClass -= 1;
                DescLeft.text = GameBeginDesc;
				// Keeps the target within the pages from 1 to the last, then applies it to Pivot
				// at once.
				PivotLerpPos.x = Mathf.Clamp (PivotLerpPos.x, -KlassesPages [KlassesPages.Length - 1].x, -KlassesPages [1].x);
                Pivot.localPosition = PivotLerpPos;
                ProcentBar.PropLeftRight = GameBeginProcent;
                ProcentBar.UpdatePos();
                break;
        }
    }

    //Animacja osiągnięcia celu misji
    private void AnimateMissionComplited()
    {
        // The first tick takes the start values and plays the start sound. SoundPlayed is cleared
        // so the completion sound plays once when Lerp reaches 1.
        if (Lerp == 0)
        {
            ProcentBarAnim.x = GameBeginProcent;
            ProcentBarAnim.y = 1f;
            //Play SOUND
            SoundPlayed = false;
            Story.Player.SFXManager.PlayMenu(11);
        }
        Lerp += 0.016f;

        if (MenuBeh.Data.Event1 || MenuBeh.Data.Event1Finished)
        {
            if (Lerp <= 2f)
            {
                ProcentBarEvent1.PropLeftRight = Mathf.Lerp(ProcentBarAnim.x, ProcentBarAnim.y, Mathf.SmoothStep(0, 1, Lerp));
                ProcentBarEvent1.UpdatePos();
                Color cl = MissionBarEvent1.color;
                // Bar and icon RGB are all set to the same value: 0 outside Lerp 1 to 2, peaking
                // at 0.2 at Lerp 1.5.
                cl.r = 0.2f * Mathf.Sin(Mathf.Clamp01(Lerp - 1f) * Mathf.PI);
                cl.g = cl.r;
                cl.b = cl.r;
                MissionBarEvent1.color = cl;
                MissionIconEvent1.color = cl;
                // The icon pops to scale 1.4 at Lerp 1.33 and is back to 1 by Lerp 1.67, since the
                // sine input reaches pi two-thirds of the way through.
                MissionIconEvent1.transform.localScale = Vector3.one + Vector3.one * 0.4f * Mathf.Sin(Mathf.Clamp01((Lerp - 1f) * 1.5f) * Mathf.PI);
            }
            if (Lerp >= 1f && !SoundPlayed)
            {
                SoundPlayed = true;
                HeroMissionComplited.volume = 1 * PreviewLabs.PlayerPrefs.GetFloat("SFX", 1f);
                HeroMissionComplited.Play();
            }
        }
        else
        {
            if (Lerp <= 2f)
            {
                ProcentBar.PropLeftRight = Mathf.Lerp(ProcentBarAnim.x, ProcentBarAnim.y, Mathf.SmoothStep(0, 1, Lerp));
                ProcentBar.UpdatePos();
                Color cl = MissionBar.color;
                cl.r = 0.2f * Mathf.Sin(Mathf.Clamp01(Lerp - 1f) * Mathf.PI);
                cl.g = cl.r;
                cl.b = cl.r;
                MissionBar.color = cl;
                MissionIcon.color = cl;
                MissionIcon.transform.localScale = Vector3.one + Vector3.one * 0.4f * Mathf.Sin(Mathf.Clamp01((Lerp - 1f) * 1.5f) * Mathf.PI);
            }
            if (Lerp >= 1f && !SoundPlayed)
            {
                SoundPlayed = true;
                HeroMissionComplited.volume = 1 * PreviewLabs.PlayerPrefs.GetFloat("SFX", 1f);
                HeroMissionComplited.Play();
            }
            if (Lerp >= 1f)
            {
                // The walk uses Lerp - 1, so it plays between Lerp 1 and 2. SmoothStep holds the
                // hero at the end position after that.
                Arrow.localPosition = Vector3.Lerp(PreviousPlayerIconPos, NextPlayerIconPos, Mathf.SmoothStep(0, 1, Lerp-1)) + Vector3.up * 0.337f;
                Arrow.localPosition = new Vector3(Arrow.localPosition.x, 0.337f, Arrow.localPosition.z);
                Heros[LastPlayerH].localPosition = Vector3.Lerp(PreviousPlayerIconPos, NextPlayerIconPos, Mathf.SmoothStep(0, 1, Lerp - 1));
                // From Lerp 2 to 3, the hero scale peaks at 1.4 at 2.5 and settles back at 1.2.
                Heros[LastPlayerH].localScale = Vector3.one * 1.2f + Vector3.one * 0.2f * Mathf.Sin(Mathf.Clamp01(Lerp - 2) * Mathf.PI);
                Color cl = Heros[LastPlayerH].GetComponent<SpriteRenderer>().color;
                cl.r = 0.3f * Mathf.Sin(Mathf.Clamp01(Lerp - 2) * Mathf.PI);
                cl.g = cl.r;
                cl.b = cl.r;
                Heros[LastPlayerH].GetComponent<SpriteRenderer>().color = cl;
                
            }
            // The first tick shows the frame fully transparent. Later ticks shrink it from scale 3
            // to 1 and fade it in over the first third of a unit of Lerp.
            if (Lerp >= 0f && SummaryAllPlayersComplite && !Frames[SummaryCurrClass].Complited.activeSelf)
            {
                Frames[SummaryCurrClass].Complited.SetActive(true);
                Frames[SummaryCurrClass].Complited.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            }
            else if (Lerp >= 0f && SummaryAllPlayersComplite)
            {
                Frames[SummaryCurrClass].Complited.transform.localScale = Vector3.one * Mathf.Lerp(3,1,Mathf.Clamp01(Lerp*3));
                Color cl = Frames[SummaryCurrClass].Complited.GetComponent<SpriteRenderer>().color;
                cl.a = Mathf.Lerp(0, 1, Mathf.Clamp01(Lerp*3));
                Frames[SummaryCurrClass].Complited.GetComponent<SpriteRenderer>().color = cl;
            }
        }
        // Stopping here resets Lerp to 0, which lets the next summary animation start cleanly.
        if (Lerp >= 3f)
        {
            CancelInvoke("AnimateMissionComplited");
            Lerp = 0;
        }
    }

    /// <summary>
    /// One tick of the failed-mission summary. Over Lerp 0 to 1 the bar moves from the starting
    /// value to PlayerDiedProcent, and the run ends at Lerp 2. For a single mission (-1 setup) the
    /// bar then drains to 0 by Lerp 3, and the temp save is cleared once.
    /// </summary>
    public void AnimMissionNotComplited()
    {
        if (Lerp == 0)
        {
            ProcentBarAnim.x = GameBeginProcent;
            ProcentBarAnim.y = PlayerDiedProcent;
            //Play SOUND
            SoundPlayed = false;
            // A change of 0.05 or less plays no sound and gives the summary timer 1.6 extra
            // seconds instead. For example, 0.40 to 0.43 is only 0.03.
            if (Mathf.Abs(ProcentBarAnim.y - ProcentBarAnim.x) > 0.05f)
                Story.Player.SFXManager.PlayMenu(11);
            else Story.Player.HUD.Summary.timer += 1.6f;
        }
        Lerp += 0.016f;

        if (MenuBeh.Data.Event1 || MenuBeh.Data.Event1Finished)
        {
            if (Lerp <= 2f)
            {
                ProcentBarEvent1.PropLeftRight = Mathf.Lerp(ProcentBarAnim.x, ProcentBarAnim.y, Mathf.SmoothStep(0, 1, Lerp));
                ProcentBarEvent1.UpdatePos();
                Color cl = MissionBarEvent1.color;
                cl.r = 0.2f * Mathf.Sin(Mathf.Clamp01(Lerp - 1f) * Mathf.PI);
                cl.g = cl.r;
                cl.b = cl.r;
                MissionBarEvent1.color = cl;
            }
        }
        else
        {
            if (Lerp <= 2f)
            {
                ProcentBar.PropLeftRight = Mathf.Lerp(ProcentBarAnim.x, ProcentBarAnim.y, Mathf.SmoothStep(0, 1, Lerp));
                ProcentBar.UpdatePos();
                Color cl = MissionBar.color;
                cl.r = 0.2f * Mathf.Sin(Mathf.Clamp01(Lerp - 1f) * Mathf.PI);
                cl.g = cl.r;
                cl.b = cl.r;
                MissionBar.color = cl;
            }
            else if (SummaryOnceMission && Lerp >= 2)
            {
                ProcentBar.PropLeftRight = Mathf.Lerp(ProcentBarAnim.y, 0, Mathf.SmoothStep(0, 1, Lerp - 2));
                ProcentBar.UpdatePos();
                // Runs once per animation: it clears the temp save, refreshes the description from
                // the saves, and plays menu sound 14.
                if (!SummaryAnimPlayed)
                {
                    Story.ClearTempSave();
                    SummaryAnimPlayed = true;
                    DescLeft.text = Story.GetLeftDesc(PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[Story.Player.SelPlayer] + "_class", 0), PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[Story.Player.SelPlayer] + "_step", 0), Story.Player.SelPlayer);
                    UpdateMissionText(PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[Story.Player.SelPlayer] + "_class", 0), PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[Story.Player.SelPlayer] + "_step", 0));
                    MenuBeh.SFXManager.PlayMenu(14);
                }
            }
        }
        if (Lerp >= 1f && !SoundPlayed)
        {
            SoundPlayed = true;
        }
        // A single-mission run needs the extra drain phase, so it stops at 3 instead of 2.
        if (Lerp >= 3f && SummaryOnceMission)
        {
            CancelInvoke("AnimMissionNotComplited");
            Lerp = 0;
        }
        else if (Lerp >= 2f && !SummaryOnceMission)
        {
            CancelInvoke("AnimMissionNotComplited");
            Lerp = 0;
        }
    }

    /// <summary>
    /// Ends both summary animations at once and applies their final state. With Lerp 3, each sine
    /// term lands at pi, so colors go to effectively 0, icon scale to 1, the hero to
    /// NextPlayerIconPos and hero scale to 1.2. Lerp is reset to 0 afterward so a later run starts
    /// fresh. Only the normal bar is updated, not the event bar.
    /// </summary>
    public void ForceEndMissionComplited()
    {
        Debug.Log("Force end");
        CancelInvoke("AnimateMissionComplited");
        CancelInvoke("AnimMissionNotComplited");

        Lerp = 3f;

        //SFX
        Story.Player.SFXManager.CancelInvoke();
        Story.Player.SFXManager.StopMenuAscend();

        ProcentBar.PropLeftRight = ProcentBarAnim.y;
        ProcentBar.UpdatePos();
        Color cl = MissionBar.color;
        cl.r = 0.2f * Mathf.Sin(Mathf.Clamp01(Lerp) * Mathf.PI);
        cl.g = cl.r;
        cl.b = cl.r;
        MissionBar.color = cl;
        MissionIcon.color = cl;
        MissionIcon.transform.localScale = Vector3.one + Vector3.one * 0.4f * Mathf.Sin(Mathf.Clamp01(Lerp * 1.5f) * Mathf.PI);

        Heros[LastPlayerH].localPosition = Vector3.Lerp(PreviousPlayerIconPos, NextPlayerIconPos, Mathf.SmoothStep(0, 1, Lerp - 1));
        Heros[LastPlayerH].localScale = Vector3.one * 1.2f + Vector3.one * 0.2f * Mathf.Sin(Mathf.Clamp01(Lerp - 1) * Mathf.PI);
        Color cl2 = Heros[LastPlayerH].GetComponent<SpriteRenderer>().color;
        cl2.r = 0.3f * Mathf.Sin(Mathf.Clamp01(Lerp - 1) * Mathf.PI);
        cl2.g = cl2.r;
        cl2.b = cl2.r;
        Heros[LastPlayerH].GetComponent<SpriteRenderer>().color = cl2;

        Arrow.localPosition = Heros[LastPlayerH].localPosition + Vector3.up * 0.337f;
        Arrow.localPosition = new Vector3(Arrow.localPosition.x, 0.337f, Arrow.localPosition.z);

        Lerp = 0;
    }

    /// <summary>
    /// Skips the current task. In event mode it finishes the event and refreshes the icons without
    /// scrolling. Otherwise it advances the hero's saved step by one, works out where the icon must
    /// walk, possibly moves every hero to a new class, and starts AnimatingSkipTask.
    /// </summary>
    public void SkipTask(int player)
    {
        if(MenuBeh.Data.Event1)
        {
            ForceEndMissionComplited();

            // Cancels every invoke on this object, including any hero-switch or HideMap timers,
            // before the skip takes over.
            CancelInvoke();

            MenuBeh.Data.FinishGameEvent1();

            MenuBeh.RunFunction("SummaryEventComplited");

            MenuBeh.HUD.Summary.RevardSfx.volume = 1 * PreviewLabs.PlayerPrefs.GetFloat("SFX", 1f);
            MenuBeh.HUD.Summary.RevardSfx.Play();

            MenuBeh.Player.SFXManager.PlayMenu(12);

            SetPlayers(true);
        }
       else
        {
            ForceEndMissionComplited();

            CancelInvoke();
            int playerclass = PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[player] + "_class", 0);
            int playerstep = PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[player] + "_step", 0);
            
            // The bar animates from the pre-skip progress to full.
            ProcentBarAnim.x = Story.GetMissionProcent(playerclass, playerstep, Story.Player.SelPlayer);
            ProcentBarAnim.y = 1f;

            // The step is incremented and flushed before the animation, so a later SetPlayers sees
            // the new progress. The locals above keep the pre-skip values.
            PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + Story.Story1.HeroNames[player] + "_step", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + Story.Story1.HeroNames[player] + "_step", 0) + 1);
            PreviewLabs.PlayerPrefs.Flush();

            DescLeft.text = Story.GetLeftDesc(playerclass, playerstep, Story.Player.SelPlayer, true);
            UpdateMissionText(playerclass, playerstep);

			float stepsize = 0.92f;
			float size = Klases[playerclass + 1].x - Klases[playerclass].x - stepsize;
			LastPlayerH = player;
			PreviousPlayerIconPos = Heros[LastPlayerH].localPosition;
			// If the skipped step was the last one, the icon walks to the next class node. For
			// example, step 2 of 3 goes to 3, which equals the count. When all three heroes are
			// complete, everyone advances to the new class.
			if (playerstep + 1 == Story.Story1.Klasy[playerclass].Steps.Length) {
				Debug.Log ("InNext class icon");
				NextPlayerIconPos = Klases[playerclass + 1];
				Story.SetSummarySkipTask ();
				if (Story.AllHeroComplited () >= 3) {
					Story.AdvancePlayersToNewClass ();
					MenuBeh.HUD.Summary.AllPlayersClassAdvance = true;
				}
                
            } else {
				Debug.Log ("In step icon");
				NextPlayerIconPos = Klases[playerclass];
				// Otherwise the target is the next marker, step + 2. For example, skipping step 0
				// of 3 lands on marker 2, at node + 1.72 * 2 + 0.46.
				NextPlayerIconPos += Vector3.right * (size / (Story.Story1.Klasy[playerclass].Steps.Length + 1)) * (playerstep + 2) + Vector3.right * (stepsize / 2);
			}

            Story.ClearAllSaves(player);

            MenuBeh.HUD.Summary.MovingHero.volume = 1 * PreviewLabs.PlayerPrefs.GetFloat("SFX", 1f);
            MenuBeh.HUD.Summary.MovingHero.Play();

            Lerp = 0;
            // Restores normal time scale so the repeating invoke, which runs on scaled time,
            // ticks.
            Time.timeScale = 1;

            InvokeRepeating("AnimatingSkipTask", 0.016f, 0.016f);
        }
    }


    /// <summary>
    /// One tick of the skip walk, adding 0.016 per tick and finishing in about 63 ticks. When Lerp
    /// reaches 1, it re-lays out the map from the saves without scrolling and moves the summary to
    /// the rewards.
    /// </summary>
    private void AnimatingSkipTask()
    {
        Lerp += 0.016f;
        ProcentBar.PropLeftRight = Mathf.Lerp(ProcentBarAnim.x, ProcentBarAnim.y, Mathf.SmoothStep(0, 1, Lerp));
        ProcentBar.UpdatePos();
        Color cl = MissionBar.color;
        cl.r = 0.2f * Mathf.Sin(Mathf.Clamp01(Lerp) * Mathf.PI);
        cl.g = cl.r;
        cl.b = cl.r;
        MissionBar.color = cl;
        Heros[LastPlayerH].localPosition = Vector3.Lerp(PreviousPlayerIconPos, NextPlayerIconPos, Mathf.SmoothStep(0, 1, Lerp));
        // The arrow tracks the hero in x at the fixed height 0.337, with z forced to 0.
        Arrow.localPosition = new Vector3(Heros[LastPlayerH].localPosition.x, 0.337f, 0);
        if (Lerp >= 1)
        {
            CancelInvoke("AnimatingSkipTask");
            SetPlayers(true);
            MenuBeh.HUD.Summary.RevindToRevards();
        }
    }

    /// <summary>
    /// Cancels the running skip walk and runs one final tick with Lerp at 1. That tick lands
    /// everything at the end position and runs the finishing step.
    /// </summary>
    public void SkipAnimatingSkipTask()
    {
        CancelInvoke();
        Lerp = 1;
        AnimatingSkipTask();
    }

    /// <summary>
    /// Shows "mission x of n": localized text 16 with "#" replaced by step + 1 and "@" by the step
    /// count. For example, step 1 of 3 gives 2 and 3. Once the step reaches the count, text 17 is
    /// shown instead.
    /// </summary>
    private void UpdateMissionText(int klas, int step)
    {
        if (step >= Story.Story1.Klasy[klas].Steps.Length)
        {
            DescMissionId.text = MenuBeh.LocText.Menu[MenuBeh.LocText.LangId].Texts[17];
        }
        else
        {
            DescMissionId.text = MenuBeh.LocText.Menu[MenuBeh.LocText.LangId].Texts[16].Replace("#", (step + 1) + string.Empty).Replace("@", Story.Story1.Klasy[klas].Steps.Length + string.Empty);
        }
    }
}
