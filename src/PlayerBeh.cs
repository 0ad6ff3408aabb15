/*
 * Sets up the player behaviour when the scene loads, and declares the shared state that the other
 * parts of this partial class read and write. Unity calls Awake first: it sets the standard
 * status, works out the path lengths for player and camera turns, and hides the touchpad. Start
 * runs later. It marks the first entry of three config lists as done and derives a screen-shape
 * factor from the gameplay camera's aspect. It then restores the selected character, sets up the
 * camera and begins a repeating glow-hiding call.
 */
using UnityEngine;

public partial class PlayerBeh : MonoBehaviour
{
	public string DebugString;
	public TextMesh TutorialDebug;

	/// <summary>
	/// Static, so one value is shared by every PlayerBeh and kept across scene loads.
	/// </summary>
	private static bool Firstrun1 = true;

	// Use this for initialization
	void Start()
	{
		// Index 0 is written directly, so each of these three config arrays needs at least one
		// element or Start throws.
		Konfig.PersuitConfigs[0].Done = true;
		Konfig.PlayerConfigs[0].Done = true;
		Konfig.NearConfigs[0].Done = true;
		// Maps the camera aspect onto a 0..1 scale: multiplying by 1.5 and then applying (x -
		// 0.8449848) / 0.1550152 turns an aspect of 2/3 into 1 and an aspect of about 0.5633 into
		// 0. Wider aspects give values above 1.
		savedProp = HUD.GameplayCamera.aspect;
		savedProp /= 2f / 3f;
		savedProp -= 0.8449848f;
		savedProp /= 0.1550152f;
		// When the tutorials are not finished, the saved character is applied, the player is
		// placed at z = -4 and level pieces are loaded. Otherwise only the selection index is
		// read.
		if(!AllTutorialsFinished)
		{
			// Reads the saved "SelectedPlayer" index and falls back to 0 when no value is stored.
			SelPlayer = PreviewLabs.PlayerPrefs.GetInt("SelectedPlayer",0);
			ChangeCharacter(SelPlayer,false);
			PlayerAnimator.transform.position = Vector3.forward*-4;
			// Runs after the character change and repositioning, so the level pieces load with the
			// player already placed.
			Level.LoadLevelPeaces();
		}
		else
		{
			SelPlayer = PreviewLabs.PlayerPrefs.GetInt("SelectedPlayer",0);
		}
		
		HUD.RoomGlowFx.UpdateVsible(1.0f);
		// Camera position 5 is applied through ForceCamPos before ChangeCamPos is asked for
		// position 1.
		ForceCamPos(5);
		ChangeCamPos(1);
		// Unity calls HideWhiteGlow 0.02 s after Start and then every 0.02 s until the invoke is
		// cancelled.
		InvokeRepeating("HideWhiteGlow",0.02f,0.02f);	
		// Stops the gameplay camera from rendering a depth texture.
		HUD.GameplayCamera.depthTextureMode = DepthTextureMode.None;

		HUD.MenuBeh.RunFunction("SummaryNext");

	}

	/// <summary>
	/// Awake runs before any Start, so PlayerStatus and the turn distances are already set when
	/// other objects' Start methods run.
	/// </summary>
	void Awake()
	{
		PlayerStatus = Status.Standard;
		//calculate turning data
		TurningAllDistance = 2.0f * Mathf.PI * turningDistance / 4; // quarter of a full circle
		// Lerp clamps TurnAngle to 0..1 and blends the straight-line distance with the quarter-arc
		// length. With turningDistance 1.0, a TurnAngle of 0 gives 1.0 and a TurnAngle of 1 gives
		// about 1.571.
		TurningAllDistance = Mathf.Lerp(turningDistance, TurningAllDistance, TurnAngle);
		
		CamTurningAllDistance = 2.0f * Mathf.PI * CamturningDistance / 4; // quarter of a full circle
		// The camera gets the same blend, using its own radius and its own angle.
		CamTurningAllDistance = Mathf.Lerp(CamturningDistance, CamTurningAllDistance, CamTurnAngle);

		// The touchpad starts hidden.
		Touchpad.SetActive(false);
	}
	
	// player
	public int SelPlayer;
	public Animator PlayerAnimator;
	public PlayerData Data;
	public Transform CameraPivot;
	public Transform CameraPosition;
	public SoundManager SFXManager;
	public MusicManager Music;
	public LevelBeh Level;
	public Hud HUD;

	public Animator PlayerLight;

    public Config Konfig;
	public WorldConfig WorldKonfig;
    
	public BossControler BossBeh;
	public EnemyManager EnemyMgr;

	public bool AutoPlay;
	public int AutoplayDistance;

	public bool Cutscene;
	public bool CutsceneAfter;
	public Status PlayerStatus;

	public bool Headstart;
	

	public bool LastClassMission;
	public bool LastClassMissionComplited;
	public bool LastClassMissionActive;
	public bool LastClassMissionDeath;
	public bool OnlyGunKill;

	public GameObject LoadedHeroObject;
    public GameObject HeroObj;
    public AnimationEvents HeroAnimEvent;
    public Hero[] Heroes;

	public Blob BlobShadow;

	public CameraLookAt CamGameplayBeh;

	public Transform[] CamPositions;
	public int[] CamPosFov;
	public int[] CamPosFar;
	public Transform MainCam;
	/// <summary>
	/// Holds the camera position index for the player's camera moves and starts at 1. NextCamPos
	/// has the same starting value.
	/// </summary>
	private int PrevCamPos = 1;
	/// <summary>
	/// Public so other code can read and set it, but hidden from the inspector.
	/// </summary>
	[HideInInspector]
	public int NextCamPos = 1;
	[HideInInspector]
	public bool CamMove;
	private float CamMoveLerp;
	public Transform[] DebugTransforms;
	//gameplay
	public float RunnedDistance;
	[HideInInspector]
	public Transform[] WayPoints;
	
	[HideInInspector]
	public float PersuitSpeed;
	public float persuitClose;
	private float persuitCloseLerp;
	private float persuitCloseMemory;
	private bool PersutiFarAway;
	public float ActualSpeed;
	[HideInInspector]
	public bool Playing;
	public GameObject Touchpad;
	public GameObject[] ElementsToHideWhenStart;
	public GameObject[] ElementsToShowWhenStart;
	public GameObject Summary;
	
	// Animator
	public Animator CameraAnimator;
	public Animator[] enemies;
	public bool fog;
	public ParticleSystem EyesFX;
	public float PersuitCullDown;
	private bool Death;

	public int ShootgunConfId;
	public powerupRenderers Gun;
	public powerupRenderers ShootGun;
	public powerupRenderers SMG;
	public powerupRenderers Desert;
	public powerupRenderers Uzi;
	public powerupRenderers Obrzyn;
	public powerupRenderers Pump;
	public powerupRenderers Glock;
	public powerupRenderers Revolver;
	
	public GameObject BasketballBat;
	public int GunConfId;
	public int SmgConfId;
	public bool HaveGun;
	[HideInInspector()]
	public bool CanGetGun;
	[HideInInspector()]
	public float gunTimer;
	private int ShootedBullets;
	private float ShootedTimer;
	private float ShootedCooldown;
	private int ShootgunBulletsShooted;
	private bool gunShootActive;
	public bool HaveShootGun;
	private bool shootgunShootActive;
	[HideInInspector()]
	public bool InOnWallExplosion;
	[HideInInspector()]
	public bool EnemysInOnWallExplosion;
	private ObstacleCtrl OnWallExplosionObj;
	private float GunHold;
	
	
	[HideInInspector()]
	public bool CanGetShootGun;
	[HideInInspector()]
	public ObstacleCtrl ExplosionObject;
	
	[HideInInspector()]
	public bool NeedReload;
	[HideInInspector()]
	public bool Reloading;
	private bool ReloadAnim;
	private float ReloadLerp;

	public bool HaveSMG;
	[HideInInspector()]
	public bool CanGetSMG;
	private bool SMGShootActive;
	public bool CanGetCoins;
	public bool CanGetDiary;
	public bool CanGetBandages;
	public bool CanGetPills;
	public bool CanGetWater;
	public bool CanTurnLeft;
	public bool CanTurnRight;
	
	
	
	public bool TurnedGood;
	[HideInInspector()]
	public bool AfterTurn;


	public bool turning;

	public ObstacleCtrl CurrentObstacle;
	public ObstacleCtrl LastCollectable;
	
	public GameObject DebugGreenLight;
	[HideInInspector()]
	public float DeathTimer;
	public bool Defense;
	[HideInInspector()]
	public float DefenseTimer;
	[HideInInspector()]
	public float DefenseDistance;
	public float DefenseBeginDistance;
	
	public bool Catched;
	
	
	
	public bool[] ActivePerk;
	public Transform EnemyStartTurn;
	public Transform EnemyEndTurn;
	private float EnemyStartCulldown;
	private bool EnemyNormalTurn;
	
	
	
	public Transform BossPivot;
	public Transform Boss;
	
	public float BossClose;
	
	public bool SpawningBoss;
	
	private float BossCloseLerp;
	private float BossCloseMemory;
	private float BossTurnCooldown;
	[HideInInspector]
	private float BossSpeed = 0.06f;
	public bool BossTurning;
	private Quaternion BossTurnStartRotation;
	private Quaternion BossTurnEndRotation;
	private Vector3 BossTurnStartPosition;
	private Vector3 BossTurnEndPosition;
	private float BossTurnLerp;
	private bool BossTurnStarted;
	private bool BossTurnDirLeft;
	[HideInInspector()]
	public Vector3 InputPosition;
	private float ReactionAutoPlayTimer;
	public bool Camturning;
	private Transform CamTutrningPoint;
	private float CamTurningAllDistance;
	private float CamFromTurnStartMovement;
	private Vector3 CamTurnStartPos;
	private Vector3 CamTurnFinalPos;
	private Quaternion CamTurnStartRot;
	[HideInInspector()]
	public bool TutorialStart;
	public float TutorialTimer;
	public bool AllTutorialsFinished;
	[HideInInspector()]
	public bool GunTutorial;
	[HideInInspector()]
	public bool TutorialTurn;
	[HideInInspector()]
	public bool TutorialLeft;
	[HideInInspector()]
	public bool TutorialRight;
	[HideInInspector()]
	public bool TutorialUp;
	[HideInInspector()]
	public bool TutorialCollect;
	[HideInInspector()]
	public bool TutorialShoot;
	[HideInInspector()]
	public bool TutorialRationsLeft;
	[HideInInspector()]
	public bool TutorialRationsRight;
	[HideInInspector()]
	public bool TutorialDiary;
	public bool TutorialSlowDown;
	[HideInInspector()]
	public float TutorialWaitAfter;
	[HideInInspector()]
	public float TutorialRunnedDistanceOffset;
	
	[HideInInspector()]
    public bool inTrap;
	
	[HideInInspector()]
    public bool WaitForTrap;
	
	/// <summary>
	/// Six flags, indexed by position. They are created fresh for each instance.
	/// </summary>
	private bool[] PlayerEvents = new bool[6];
	
	
	private float TutorialReactionTime = 0.05f;
	private float TutorialReactionTimeTurn = 0.05f;
	private float TutorialReactionTimeGun = 0.7f;
	private float TutorialFinishTutorialTime = 2.0f;
	private float TutorialTimeScale = 0.05f;
	private float RunBlendsTimer;
	private float RunBlendsLerp;
	private int RunBlendID;
	Vector2 RunBlendsMem = default(Vector2);
	
	public float MaxFarOverDistance;
	public Transform FarDebug;

	[HideInInspector()]
	public Vector3 velocity = Vector3.zero;
	[HideInInspector()]
	public Vector3 PreviousPositon = Vector3.zero;

	public TurnBezierPath[] Beziers;
	private float turningDistance = 1.0f;
	private float TurnDifferenceLerp = -1.0f;
	private float CamDistanceFromPlayer = 1.21f;
	private float CamturningDistance = 1.0f;
	public bool LastTurnLeft = true;
	private GameObject LastTurnObject;
	
	

	private Transform TutrningPoint;

	private float TurningAllDistance;
	private float FromTurnStartMovement;
	private Vector3 TurnStartPos;
	private Vector3 TurnFinalPos;
	private Quaternion TurnStartRot;
	private float ReactionTime = 0.05f;
	[HideInInspector()]
	public bool TurnAnimStarted;

	private float TurnAngle;
	
	private Quaternion CameraPivotDestRotation;
	
	
	private float CamDistanceFromTurnWaypoint;
	private float CamTurnAngle;
	

	private float targetGunHold;
	private int targetID;

	public bool SeccoundChance;
	public bool SeccoundChanceBlockGame;
	private int SecondChanceProgress;

	private float TurnCodeStartTime;
	private float TurnCodeStartLerp;
	/// <summary>
	/// Public and serialized, so an array saved in the inspector replaces this three-element
	/// default.
	/// </summary>
	public PersuitElement[] Persuits = new PersuitElement[3];
	/// <summary>
	/// Holds three flags, so an index above 2 is out of range.
	/// </summary>
	private bool[] SecondActiveEnemys = new bool[3];
	public bool StartSecond;
	
	/// <summary>
	/// Set only in Start from the camera aspect, so it stays 0 until Start has run.
	/// </summary>
	private float savedProp;
	
	
}
