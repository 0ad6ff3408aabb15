/*
 * Builds an endless running track out of pooled objects and decides what appears on it: track
 * segments, obstacles, powerups, collectables, wall explosions, laser bombs and trash.
 * LoadLevelPeaces collects the pools from child transforms, and CleanMap resets every pool and
 * lays the first three segments. After that, Update calls CheckMap each frame, which places the
 * next segment when the player nears PeaceSpawnPos and counts NextObstacleSpawnDis down to trigger
 * SpawnObstacle. Placed segments and obstacles sit in fixed-size rings (LastUsedPeaces,
 * LastUsedObstacles), and reusing a ring slot parks its old occupant and marks it free. LevelLogic
 * chooses between random segments with turns (0) and fixed nine-step sequences (1, 2) that hand
 * back to 0. Tutorial progress saved in PlayerPrefs shapes turn timing and obstacle choice.
 */
using UnityEngine;
using PreviewLabs;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class LevelBeh : MonoBehaviour {

	public Config Konfig;

	public StoryConfig Story;

	public PlayerBeh Player;

	public PlayerStatistics Stats;

	public GameObject StartElements;

	public bool IsTutorialPlay = false;

	public Transform Simple;
	/// <summary>
	/// Filled from Simple's children by LoadLevelPeaces; null until that runs, which CleanMap
	/// checks before touching any pool.
	/// </summary>
	private PeaceCtrl[] SimplePeaces;
	/// <summary>
	/// Level4Peaces and Level5Peaces are assigned in the inspector and used by index in the
	/// LevelLogic 1 and 2 sequences, which read entries 0 to 6.
	/// </summary>
	public PeaceCtrl[] Level4Peaces;
	public PeaceCtrl[] Level5Peaces;
	private bool TurnStarted = false;
	public Transform TurnStart;
	private PeaceCtrl[] TurnStartPeaces;
	public Transform TurnEnd;
	private PeaceCtrl[] TurnEndPeaces;

	public PeaceCtrl[] DoorsPeaces;

	/// <summary>
	/// Size of the LastUsedPeaces ring; LoadLevelPeaces raises it to at least 3 because CleanMap
	/// fills slots 0, 1 and 2 directly.
	/// </summary>
	public int PeacesInMemory;
	public float NextPeaceSpawnDis;
	/// <summary>
	/// Counts placed segments; the turn logic uses it to compute MinTurnLength and for the
	/// RandomTutnEvery modulus.
	/// </summary>
	public int stageCount;
	/// <summary>
	/// World position and rotation where the next segment will be placed; each placement moves them
	/// to that segment's Next transform, and CheckMap spawns again when the player comes within 3.5
	/// units of this point.
	/// </summary>
	private Vector3 PeaceSpawnPos = new Vector3(0, 0, -3);
	private Quaternion PeaceSpawnRot = Quaternion.identity;
	/// <summary>
	/// Ring of placed segments indexed by StageActivated; the slot about to be reused holds the
	/// oldest segment, which is parked before the new one takes its place.
	/// </summary>
	public PeaceCtrl[] LastUsedPeaces;
	private int StageActivated = 0;
	/// <summary>
	/// Values are compared with PeaceCtrl.TurnType so that a turn end piece matches the start piece
	/// that opened the turn.
	/// </summary>
	public enum Turn {None=0, LeftBig=1, LeftMedium=2, LeftSmall=3, RightBig=4, RightMedium=5, RightLight=6};
	public bool IsInTurning = false;

	/// <summary>
	/// Countdown of segments until the next turn start; SpawnNextMap decrements it per segment and
	/// sets NextIsTurn when it reaches exactly 1.
	/// </summary>
	public int NextIsTurnIn;
	public bool NextIsTurn = false;
	/// <summary>
	/// Set when a turn start piece is placed; it blocks collectables and the RandomTutnEvery
	/// branch, and only the reset methods clear it.
	/// </summary>
	public bool WillBeTurn = false;

	public int LevelLogic = 0;
	/// <summary>
	/// Incremented by AddStage and zeroed by ChangeLevelLogic, so it is the step number inside a
	/// LevelLogic 1 or 2 sequence.
	/// </summary>
	public int StageSincLogicChange = 0;

	public Animation Level4Destruction;
	public Animation Level5Destruction;

	public Transform ClassEntryDoors;
	public Transform ClassEntryDoorsIngame;

	public Transform OutroCorridor;

	/// <summary>
	/// CoinsCounter counts placed obstacles and wraps to 0 once it exceeds CoinsRatio; with a ratio
	/// of 3 it runs 1, 2, 3, 4 and then resets to 0.
	/// </summary>
	public int CoinsRatio;
	private int CoinsCounter;
	public int PowerupRatio;
	private int PowerCounter;
	public GameObject[] CoinsPrefabs;

	/// <summary>
	/// Obstacles counted since the last powerup; the gun spawn chance grows with it, and
	/// collectables wait while it is below 1.
	/// </summary>
	public int StageAfterGun;

	public bool DiaryMission = false;
	public bool PageCollected = false;
	public bool RationsMission = false;

	/// <summary>
	/// Index into the diary page threshold arrays; when it is out of range, SpawnObstacle replaces
	/// it with a random valid index.
	/// </summary>
	public int DiaryChanceId = 0;

	public bool Event1Active = false;
	public bool Event1Bandages = false;
	public bool Event1Pills = false;
	public bool Event1Water = false;

	/// <summary>
	/// Remaining distance until the next obstacle; CheckMap subtracts the player's velocity
	/// magnitude from it each frame while no turn is near.
	/// </summary>
	public float NextObstacleSpawnDis = 5f;
	public bool IgnoreObstacles = false;
	public Transform SimpleObstacle;
	public Vector2 StartObstacleSpawnFrequency;
	public float AddObstacleSpawnFrequency;
	/// <summary>
	/// Size of the LastUsedObstacles ring; unlike PeacesInMemory it gets no lower bound.
	/// </summary>
	public int ObstaclesInMemory;
	private int ObstacleActivated = 0;
	private int TotalObstacle = 0;
	public ObstacleCtrl[] SimpleObstacles;
	public ObstacleCtrl[] LastUsedObstacles;
	/// <summary>
	/// At most one collectable is out at a time; CollectableAtDistance records the RunnedDistance
	/// at which it was placed, so it can be released 10 units later.
	/// </summary>
	public ObstacleCtrl LastUsedCollectable;
	private float CollectableAtDistance;
	public Transform MediumObstacle;
	public ObstacleCtrl[] MediumObstacles;
	public Transform HardObstacle;
	public ObstacleCtrl[] HardObstacles;
	public ObstacleCtrl[] TutorialObstacles;

	public Transform TrashSimple;
	public Transform[] TrashSimplePeaces;

	public int TutorialCounter = 0;

	/// <summary>
	/// Countdown of counted obstacles before a powerup roll is made; it is reset to RandomGunEvery,
	/// RandomBossGunEvery, 2 or 1 depending on which branch ran.
	/// </summary>
	private int TryPowerupEvery = 2;
	private int StartTurnEvery;
	/// <summary>
	/// Counts every placed segment, whatever the LevelLogic; it is only written here.
	/// </summary>
	private int TerrainCounter = 0;
	public bool SpawnedStarTurn = false;
	public float TurnStartTimer = 0f;
	/// <summary>
	/// Turn type of the last turn start piece, read by GetFreeTurningEndPeace to pick a matching
	/// end.
	/// </summary>
	private Turn SelectedTurnSpawn = Turn.None;

	public Transform Powerup;
	public ObstacleCtrl[] Powerups;
	private bool NextIsPowerup = false;

	public Transform Collectable;
	public ObstacleCtrl[] Collectables;

	/// <summary>
	/// Obstacles counted since the last collectable; starts at Konfig.MinDistanceBetweenCollect so
	/// the first collectable is not held back by spacing.
	/// </summary>
	private int LastCollectDist = 0;
	/// <summary>
	/// Obstacles still to pass before any collectable or diary page may appear; set after guns and
	/// collectables and counted down per eligible obstacle.
	/// </summary>
	private int DiaryPageWait = 0;
	public ObstacleCtrl DiaryPage;
	public ObstacleCtrl BandagesCollectable;
	public ObstacleCtrl PillsCollectable;
	public ObstacleCtrl WaterCollectable;

	/// <summary>
	/// The single wall explosion currently placed; Update releases it once the player is more than
	/// 5 units away, and no new one spawns while it is set.
	/// </summary>
	public ObstacleCtrl ActiveExplosion;
	public Transform ExplosionOnWall;
	public ObstacleCtrl[] ExplosionsOnWalls;
	/// <summary>
	/// Segments placed since the last wall explosion; it raises the explosion chance until it
	/// reaches 1.
	/// </summary>
	private int LastExplosionTerrain = 0;

	public Transform LaserBomb;
	public ObstacleCtrl[] LaserBombs;
	private bool NextIsLaserBomb = false;
	/// <summary>
	/// Obstacles counted since the last laser bomb; used only while perk 5 is active.
	/// </summary>
	private int LastBombCount = 0;

	// BACKROUNDS:
	public Light PlayerLight;
	public Light MenuLight;
	public Light MenuDark;
	public SpriteRenderer MenuGlow;

	/// <summary>
	/// When true, TryPowerupEvery keeps counting down even while the player holds a gun.
	/// </summary>
	public bool canSpawnWeaponWhenHasWeapon_ = false;

	// Use this for initialization
	void Start () {
		// Applies the saved class colours to the lights before any run begins.
		this.UpdateClass();
	}

	// Loading:
	public void LoadLevelPeaces(){
		// Each pool's size and order follow the children of its parent transform at the time of
		// the call; Level4Peaces, Level5Peaces and DoorsPeaces are not collected here.
		this.SimplePeaces = new PeaceCtrl[this.Simple.childCount];
		for(int i=0;i<this.Simple.childCount;i=i+1){
			this.SimplePeaces[i] = this.Simple.GetChild(i).GetComponent<PeaceCtrl>();
		}
		this.TurnStartPeaces = new PeaceCtrl[this.TurnStart.childCount];
		for(int i=0;i<this.TurnStart.childCount;i=i+1){
			this.TurnStartPeaces[i] = this.TurnStart.GetChild(i).GetComponent<PeaceCtrl>();
		}
		this.TurnEndPeaces = new PeaceCtrl[this.TurnEnd.childCount];
		for(int i=0;i<this.TurnEnd.childCount;i=i+1){
			this.TurnEndPeaces[i] = this.TurnEnd.GetChild(i).GetComponent<PeaceCtrl>();
		}

		this.SimpleObstacles = new ObstacleCtrl[this.SimpleObstacle.childCount];
		for(int i=0;i<this.SimpleObstacle.childCount;i=i+1){
			this.SimpleObstacles[i] = this.SimpleObstacle.GetChild(i).GetComponent<ObstacleCtrl>();
		}
		this.MediumObstacles = new ObstacleCtrl[this.MediumObstacle.childCount];
		for(int i=0;i<this.MediumObstacle.childCount;i=i+1){
			this.MediumObstacles[i] = this.MediumObstacle.GetChild(i).GetComponent<ObstacleCtrl>();
		}
		this.HardObstacles = new ObstacleCtrl[this.HardObstacle.childCount];
		for(int i=0;i<this.HardObstacle.childCount;i=i+1){
			this.HardObstacles[i] = this.HardObstacle.GetChild(i).GetComponent<ObstacleCtrl>();
		}

		this.Powerups = new ObstacleCtrl[this.Powerup.childCount];
		for(int i=0;i<this.Powerup.childCount;i=i+1){
			this.Powerups[i] = this.Powerup.GetChild(i).GetComponent<ObstacleCtrl>();
		}

		this.Collectables = new ObstacleCtrl[this.Collectable.childCount];
		for(int i=0;i<this.Collectable.childCount;i=i+1){
			this.Collectables[i] = this.Collectable.GetChild(i).GetComponent<ObstacleCtrl>();
		}

		this.ExplosionsOnWalls = new ObstacleCtrl[this.ExplosionOnWall.childCount];
		for(int i=0;i<this.ExplosionOnWall.childCount;i=i+1){
			this.ExplosionsOnWalls[i] = this.ExplosionOnWall.GetChild(i).GetComponent<ObstacleCtrl>();
		}

		this.LaserBombs = new ObstacleCtrl[this.LaserBomb.childCount];
		for(int i=0;i<this.LaserBomb.childCount;i=i+1){
			this.LaserBombs[i] = this.LaserBomb.GetChild(i).GetComponent<ObstacleCtrl>();
		}

		// Trash keeps no used flag; GetFreeSimpleTrash treats any piece more than 5 units from the
		// player as free.
		this.TrashSimplePeaces = new Transform[this.TrashSimple.childCount];
		for(int i=0;i<this.TrashSimple.childCount;i=i+1){
			this.TrashSimplePeaces[i] = this.TrashSimple.GetChild(i).transform;
		}

		if(this.PeacesInMemory<3){
			this.PeacesInMemory = 3;
		}
		// Recreated empty, so references to earlier segments are dropped without parking them.
		this.LastUsedPeaces = new PeaceCtrl[this.PeacesInMemory];

		// Releases a collectable left from an earlier run so it cannot stay on the new track.
		if(this.LastUsedCollectable){
			this.LastUsedCollectable.transform.position = new Vector3(20, 10, 0);
			this.LastUsedCollectable.transform.rotation = Quaternion.identity;
			this.LastUsedCollectable.ChangeUsed(false);
			this.LastUsedCollectable = null;
			this.CollectableAtDistance = 0;
		}
		this.PageCollected = false;

		// Recreated empty as well; obstacles still placed keep their used state until CleanMap or
		// a rebuild parks them.
		this.LastUsedObstacles = new ObstacleCtrl[this.ObstaclesInMemory];
		this.UpdateClass();
	}

	// Update is called once per frame
	void Update () {
		// The whole track simulation pauses while the player is not playing.
		if(!Player.Playing){
			return;
		}
		this.CheckMap();
		// The explosion is freed by setting both flags directly rather than through ChangeUsed,
		// then moved to its parking spot at (30, 10, 0).
		if(this.ActiveExplosion){
			if(Vector3.Distance(this.ActiveExplosion.transform.position, this.Player.transform.position)> 5f){
				this.ActiveExplosion.transform.position = new Vector3(30, 10, 0);
				this.ActiveExplosion.isUsed = false;
				this.ActiveExplosion.Used = false;
				this.ActiveExplosion = null;
			}
		}
	}

	// MAP Spawner Controlls:
	public void CleanMap(){
		// CleanLevelCounters sets StageAfterGun to -2 and LastBombCount to 0, but later lines
		// overwrite them with 0 and 1, so those later values are the ones that stand.
		this.CleanLevelCounters();
		
		this.stageCount = 0;
		this.NextIsTurn = false;
		this.WillBeTurn = false;
		this.IgnoreObstacles = false;
		// Without LoadLevelPeaces the pools are null; in that case only the counters and flags
		// above are reset and nothing is laid out.
		if(this.SimplePeaces==null){
			return;
		}
		if(this.SimplePeaces.Length<=0){
			return;
		}
		// Parking positions are fixed by kind: segments go to (10, 10, 0), obstacles, powerups and
		// collectables to (20, 10, 0), explosions and bombs to (30, 10, 0), and trash to (0, 10,
		// 0).
		foreach(PeaceCtrl Elemnt in this.SimplePeaces){
			Elemnt.transform.position = new Vector3(10, 10, 0);
			Elemnt.transform.rotation = Quaternion.identity;
			Elemnt.isUsed = false;
		}
		foreach(PeaceCtrl Elemnt in this.TurnStartPeaces){
			Elemnt.transform.position = new Vector3(10, 10, 0);
			Elemnt.transform.rotation = Quaternion.identity;
			Elemnt.isUsed = false;
		}
		foreach(PeaceCtrl Elemnt in this.TurnEndPeaces){
			Elemnt.transform.position = new Vector3(10, 10, 0);
			Elemnt.transform.rotation = Quaternion.identity;
			Elemnt.isUsed = false;
		}
		foreach(PeaceCtrl Elemnt in this.Level5Peaces){
			Elemnt.transform.position = new Vector3(10, 10, 0);
			Elemnt.transform.rotation = Quaternion.identity;
			Elemnt.isUsed = false;
		}
		foreach(PeaceCtrl Elemnt in this.Level4Peaces){
			Elemnt.transform.position = new Vector3(10, 10, 0);
			Elemnt.transform.rotation = Quaternion.identity;
			Elemnt.isUsed = false;
		}
		foreach(PeaceCtrl Elemnt in this.DoorsPeaces){
			Elemnt.transform.position = new Vector3(10, 10, 0);
			Elemnt.transform.rotation = Quaternion.identity;
			Elemnt.isUsed = false;
		}
		// Each obstacle's enemy triggers are switched off before it is marked free, so a parked
		// obstacle cannot fire them.
		foreach(ObstacleCtrl Elemnt in this.SimpleObstacles){
			Elemnt.transform.position = new Vector3(20, 10, 0);
			for(int i=0;i<Elemnt.Obstacles.Length;i=i+1){
				Elemnt.Obstacles[i].EnemyTrigger.SetActive(false);
			}
			Elemnt.ChangeUsed(false);
		}
		foreach(ObstacleCtrl Elemnt in this.MediumObstacles){
			Elemnt.transform.position = new Vector3(20, 10, 0);
			for(int i=0;i<Elemnt.Obstacles.Length;i=i+1){
				Elemnt.Obstacles[i].EnemyTrigger.SetActive(false);
			}
			Elemnt.ChangeUsed(false);
		}
		foreach(ObstacleCtrl Elemnt in this.HardObstacles){
			Elemnt.transform.position = new Vector3(20, 10, 0);
			for(int i=0;i<Elemnt.Obstacles.Length;i=i+1){
				Elemnt.Obstacles[i].EnemyTrigger.SetActive(false);
			}
			Elemnt.ChangeUsed(false);
		}
		foreach(ObstacleCtrl Elemnt in this.Powerups){
			Elemnt.transform.position = new Vector3(20, 10, 0);
			Elemnt.ChangeUsed(false);
		}
		foreach(ObstacleCtrl Elemnt in this.Collectables){
			Elemnt.transform.position = new Vector3(20, 10, 0);
			Elemnt.ChangeUsed(false);
		}
		foreach(ObstacleCtrl Elemnt in this.ExplosionsOnWalls){
			Elemnt.transform.position = new Vector3(30, 10, 0);
			Elemnt.ChangeUsed(false);
		}
		foreach(ObstacleCtrl Elemnt in this.LaserBombs){
			Elemnt.transform.position = new Vector3(30, 10, 0);
			Elemnt.ChangeUsed(false);
		}
		foreach(Transform Elemnt in this.TrashSimplePeaces){
			Elemnt.position = new Vector3(0, 10, 0);
		}
		// Clears the pending turn end so the first segment after a restart is a plain one.
		this.SpawnedStarTurn = false;
		this.LastUsedPeaces = new PeaceCtrl[this.PeacesInMemory];
		if(this.LastUsedCollectable){
			this.LastUsedCollectable.transform.position = new Vector3(20, 10, 0);
			this.LastUsedCollectable.transform.rotation = Quaternion.identity;
			this.LastUsedCollectable.ChangeUsed(false);
			this.LastUsedCollectable = null;
			this.CollectableAtDistance = 0;
		}
		this.LastUsedObstacles = new ObstacleCtrl[this.ObstaclesInMemory];
		this.IsTutorialPlay = false;
		this.TotalObstacle = 0;
		this.LastExplosionTerrain = 0;
		this.stageCount = 0;
		this.TerrainCounter = 0;
		this.StageActivated = 0;
		this.LastBombCount = 1;
		this.StageAfterGun = 0;
		this.NextIsPowerup = false;
		this.NextIsLaserBomb = false;
		this.LevelLogic = 0;
		this.StageSincLogicChange = 0;
		// Starting at the minimum lets the first collectable pass the spacing test as soon as the
		// other gates open.
		this.LastCollectDist = this.Konfig.MinDistanceBetweenCollect;
		this.OutroCorridor.gameObject.SetActive(false);
		// stageCount is 0 here, so MinTurnLength equals StartTutnsAfter clamped to 0. With
		// StartTutnsAfter 5 and MaxDistanceBetweenTurns 20, the integer Random.Range(5, 25) gives
		// a first turn countdown from 5 to 24.
		int MinTurnLength = this.Konfig.StartTutnsAfter-this.stageCount;
		if(MinTurnLength<0){
			MinTurnLength = 0;
		}
		this.NextIsTurnIn = Random.Range(MinTurnLength, this.Konfig.MaxDistanceBetweenTurns+MinTurnLength);
		this.PeaceSpawnPos = new Vector3(0, 0, 1.8593f);// plajta 1.8593f; chmury 1.65f
		// Tutorial runs start with a longer gap before the first obstacle (6) than finished
		// players do (4).
		if(!this.Player.AllTutorialsFinished){
			this.NextObstacleSpawnDis = 6f;
		}else{
			this.NextObstacleSpawnDis = 4f;
		}
		this.StartElements.SetActive(true);

		this.PageCollected = false;
		this.RestartClassEntry();

		// StageActivated was reset to 0 above, so each LastUsedPeaces[StageActivated] here is the
		// slot just filled. AddStage then moves to slots 1 and 2, which leaves StageActivated at 2
		// and stageCount at 3. The next SpawnNextMap call advances to slot 0 when PeacesInMemory
		// is 3, or to an empty slot 3 when the ring is larger. Rotation is not set here, so these
		// three keep the identity rotation from the reset above.
		this.LastUsedPeaces[0] = this.GetFreeSimplePeace();
		this.LastUsedPeaces[0].isUsed = true;
		this.LastUsedPeaces[0].transform.position = this.PeaceSpawnPos;
		this.PeaceSpawnPos = this.LastUsedPeaces[this.StageActivated].Next.position;
		this.PeaceSpawnRot = this.LastUsedPeaces[this.StageActivated].Next.rotation;
		this.GenerateTrash(this.LastUsedPeaces[this.StageActivated].transform, (this.LastUsedPeaces[this.StageActivated].Next.position-this.LastUsedPeaces[this.StageActivated].transform.position).magnitude);
		this.stageCount++;
		this.AddStage();
		this.LastUsedPeaces[1] = this.GetFreeSimplePeace();
		this.LastUsedPeaces[1].isUsed = true;
		this.LastUsedPeaces[1].transform.position = this.PeaceSpawnPos;
		this.PeaceSpawnPos = this.LastUsedPeaces[this.StageActivated].Next.position;
		this.PeaceSpawnRot = this.LastUsedPeaces[this.StageActivated].Next.rotation;
		this.GenerateTrash(this.LastUsedPeaces[this.StageActivated].transform, (this.LastUsedPeaces[this.StageActivated].Next.position-this.LastUsedPeaces[this.StageActivated].transform.position).magnitude);
		this.stageCount++;
		this.AddStage();
		this.LastUsedPeaces[2] = this.GetFreeSimplePeace();
		this.LastUsedPeaces[2].isUsed = true;
		this.LastUsedPeaces[2].transform.position = this.PeaceSpawnPos;
		this.PeaceSpawnPos = this.LastUsedPeaces[this.StageActivated].Next.position;
		this.PeaceSpawnRot = this.LastUsedPeaces[this.StageActivated].Next.rotation;
		this.GenerateTrash(this.LastUsedPeaces[this.StageActivated].transform, (this.LastUsedPeaces[this.StageActivated].Next.position-this.LastUsedPeaces[this.StageActivated].transform.position).magnitude);
		this.stageCount++;

		this.UpdateClass();
	}

	public void UpdateClass () {
		// Reads the saved class index for the first hero name, defaulting to 0. An index past the
		// end of Klasy is clamped to the last entry: with 4 classes, a saved 7 becomes 3. Nothing
		// is applied unless PlayerLight is assigned.
		int classid = PlayerPrefs.GetInt(StoryConfig.GameSave+Story.Story1.HeroNames[0]+"_class",0 );
		if(this.PlayerLight){
			if(classid >= this.Story.Story1.Klasy.Length){
				classid = this.Story.Story1.Klasy.Length-1;
			}
			this.PlayerLight.color = this.Story.Story1.Klasy[classid].LightColor;
			this.MenuLight.color = this.Story.Story1.Klasy[classid].MenuLightColor;
			this.MenuDark.color = this.Story.Story1.Klasy[classid].MenuDarkColor;
			this.MenuGlow.color = this.Story.Story1.Klasy[classid].LampTint;
			RenderSettings.ambientLight = this.Story.Story1.Klasy[classid].AmbientColor;
		}
	}

	private void CheckMap(){
		// At most one segment is added per frame, and only when the player is within 3.5 units of
		// the point where the next one attaches.
		float PlayerDistantion = Vector3.Distance(this.Player.transform.position, this.PeaceSpawnPos);
		if(PlayerDistantion<3.5f){
			this.SpawnNextMap(this.LevelLogic);
		}
		// Obstacle countdown pauses while the player or camera is turning and while a turn is two
		// segments or less away, which keeps obstacles off turn pieces.
		if(this.Player.turning || this.Player.Camturning || this.NextIsTurn || this.NextIsTurnIn <= 2){
			return;
		}
		this.NextObstacleSpawnDis = this.NextObstacleSpawnDis - this.Player.velocity.magnitude;
		if(this.NextObstacleSpawnDis<=0){
			if(!this.Player.AllTutorialsFinished){
				// Sets the next gap. With a roll of 15, AddObstacleSpawnFrequency 2 and
				// ActualSpeed 2.8, the sum is 17; divided by 10 that gives 1.7 for finished
				// players, and divided by 6 it gives about 2.83 during tutorials.
				this.NextObstacleSpawnDis = (Random.Range(this.StartObstacleSpawnFrequency.x, this.StartObstacleSpawnFrequency.y)+this.AddObstacleSpawnFrequency*this.Player.ActualSpeed/2.8f)/6;
			}else{
				this.NextObstacleSpawnDis = (Random.Range(this.StartObstacleSpawnFrequency.x, this.StartObstacleSpawnFrequency.y)+this.AddObstacleSpawnFrequency*this.Player.ActualSpeed/2.8f)/10;
			}
			// SpawnObstacle has no branch for type 1, so this only performs its Headstart
			// recycling; the LevelLogic 1 and 2 sequences get no new obstacles.
			if(this.IgnoreObstacles){
				this.SpawnObstacle(1);
			}else{
				this.SpawnObstacle(0);
			}
		}
	}

	public void RebuildLevelForSecond(){
		// The first turn after a second chance comes at least 10 segments away.
		this.NextIsTurnIn = Random.Range(10, this.Konfig.MaxDistanceBetweenTurns);

		foreach(PeaceCtrl Elemnt in this.SimplePeaces){
			Elemnt.transform.position = new Vector3(10, 10, 0);
			Elemnt.transform.rotation = Quaternion.identity;
			Elemnt.isUsed = false;
		}
		foreach(PeaceCtrl Elemnt in this.TurnStartPeaces){
			Elemnt.transform.position = new Vector3(10, 10, 0);
			Elemnt.transform.rotation = Quaternion.identity;
			Elemnt.isUsed = false;
		}
		foreach(PeaceCtrl Elemnt in this.TurnEndPeaces){
			Elemnt.transform.position = new Vector3(10, 10, 0);
			Elemnt.transform.rotation = Quaternion.identity;
			Elemnt.isUsed = false;
		}
		foreach(PeaceCtrl Elemnt in this.Level5Peaces){
			Elemnt.transform.position = new Vector3(10, 10, 0);
			Elemnt.transform.rotation = Quaternion.identity;
			Elemnt.isUsed = false;
		}
		foreach(PeaceCtrl Elemnt in this.Level4Peaces){
			Elemnt.transform.position = new Vector3(10, 10, 0);
			Elemnt.transform.rotation = Quaternion.identity;
			Elemnt.isUsed = false;
		}
		foreach(PeaceCtrl Elemnt in this.DoorsPeaces){
			Elemnt.transform.position = new Vector3(10, 10, 0);
			Elemnt.transform.rotation = Quaternion.identity;
			Elemnt.isUsed = false;
		}
		foreach(ObstacleCtrl Elemnt in this.SimpleObstacles){
			Elemnt.transform.position = new Vector3(20, 10, 0);
			for(int i=0;i<Elemnt.Obstacles.Length;i=i+1){
				Elemnt.Obstacles[i].EnemyTrigger.SetActive(false);
			}
			Elemnt.ChangeUsed(false);
		}
		foreach(ObstacleCtrl Elemnt in this.MediumObstacles){
			Elemnt.transform.position = new Vector3(20, 10, 0);
			for(int i=0;i<Elemnt.Obstacles.Length;i=i+1){
				Elemnt.Obstacles[i].EnemyTrigger.SetActive(false);
			}
			Elemnt.ChangeUsed(false);
		}
		foreach(ObstacleCtrl Elemnt in this.HardObstacles){
			Elemnt.transform.position = new Vector3(20, 10, 0);
			for(int i=0;i<Elemnt.Obstacles.Length;i=i+1){
				Elemnt.Obstacles[i].EnemyTrigger.SetActive(false);
			}
			Elemnt.ChangeUsed(false);
		}
		foreach(ObstacleCtrl Elemnt in this.Powerups){
			Elemnt.transform.position = new Vector3(20, 10, 0);
			Elemnt.ChangeUsed(false);
		}
		foreach(ObstacleCtrl Elemnt in this.Collectables){
			Elemnt.transform.position = new Vector3(20, 10, 0);
			Elemnt.ChangeUsed(false);
		}
		foreach(ObstacleCtrl Elemnt in this.ExplosionsOnWalls){
			Elemnt.transform.position = new Vector3(30, 10, 0);
			Elemnt.ChangeUsed(false);
		}
		foreach(ObstacleCtrl Elemnt in this.LaserBombs){
			Elemnt.transform.position = new Vector3(30, 10, 0);
			Elemnt.ChangeUsed(false);
		}
		foreach(Transform Elemnt in this.TrashSimplePeaces){
			Elemnt.position = new Vector3(0, 10, 0);
		}
		if(!this.Player.AllTutorialsFinished){
			this.NextObstacleSpawnDis = 6f;
		}else{
			this.NextObstacleSpawnDis = 4f;
		}
		
		this.LastExplosionTerrain = 0;

		// The rebuilt track starts 9 units behind the player along their facing and uses their
		// rotation, so the new segments run under and ahead of the current position.
		this.PeaceSpawnPos = this.Player.transform.position - this.Player.transform.forward*9;
		this.PeaceSpawnRot = this.Player.transform.rotation;
		this.NextIsTurn = false;
		this.WillBeTurn = false;
		this.LastCollectDist = this.Konfig.MinDistanceBetweenCollect;
		this.OutroCorridor.gameObject.SetActive(false);
		// All segments were already parked by the loops above, so dropping the old references
		// loses nothing that is still placed.
		this.LastUsedPeaces = new PeaceCtrl[this.LastUsedPeaces.Length];
		if(this.LastUsedCollectable){
			this.LastUsedCollectable.transform.position = new Vector3(20, 10, 0);
			this.LastUsedCollectable.transform.rotation = Quaternion.identity;
			this.LastUsedCollectable.ChangeUsed(false);
			this.LastUsedCollectable = null;
			this.CollectableAtDistance = 0;
		}
		// wygneruj plaszy
		for(int i=0;i<this.LastUsedPeaces.Length;i=i+1){
			this.NextIsTurn = false;
			this.WillBeTurn = false;
			this.SpawnNextMap(0);
		}

		Debug.LogWarning("Rebuild Level for Second Chance");
		// Re-applies the current logic: the value does not change, so no boss spawn is raised, but
		// StageSincLogicChange returns to 0 and the 1 or 2 sequence starts again from its first
		// door piece.
		if(this.LevelLogic>0){
			this.ChangeLevelLogic(this.LevelLogic);
		}
	}

	/// <summary>
	/// Resets the same pools and state as RebuildLevelForSecond but places no segments, leaves
	/// OutroCorridor and LevelLogic untouched, and waits for CheckMap to lay segments once the
	/// player is within 3.5 units of PeaceSpawnPos.
	/// </summary>
	public void RebuildLevelForClassEntry(){
		this.NextIsTurnIn = Random.Range(10, this.Konfig.MaxDistanceBetweenTurns);

		foreach(PeaceCtrl Elemnt in this.SimplePeaces){
			Elemnt.transform.position = new Vector3(10, 10, 0);
			Elemnt.transform.rotation = Quaternion.identity;
			Elemnt.isUsed = false;
		}
		foreach(PeaceCtrl Elemnt in this.TurnStartPeaces){
			Elemnt.transform.position = new Vector3(10, 10, 0);
			Elemnt.transform.rotation = Quaternion.identity;
			Elemnt.isUsed = false;
		}
		foreach(PeaceCtrl Elemnt in this.TurnEndPeaces){
			Elemnt.transform.position = new Vector3(10, 10, 0);
			Elemnt.transform.rotation = Quaternion.identity;
			Elemnt.isUsed = false;
		}
		foreach(PeaceCtrl Elemnt in this.Level5Peaces){
			Elemnt.transform.position = new Vector3(10, 10, 0);
			Elemnt.transform.rotation = Quaternion.identity;
			Elemnt.isUsed = false;
		}
		foreach(PeaceCtrl Elemnt in this.Level4Peaces){
			Elemnt.transform.position = new Vector3(10, 10, 0);
			Elemnt.transform.rotation = Quaternion.identity;
			Elemnt.isUsed = false;
		}
		foreach(PeaceCtrl Elemnt in this.DoorsPeaces){
			Elemnt.transform.position = new Vector3(10, 10, 0);
			Elemnt.transform.rotation = Quaternion.identity;
			Elemnt.isUsed = false;
		}
		foreach(ObstacleCtrl Elemnt in this.SimpleObstacles){
			Elemnt.transform.position = new Vector3(20, 10, 0);
			for(int i=0;i<Elemnt.Obstacles.Length;i=i+1){
				Elemnt.Obstacles[i].EnemyTrigger.SetActive(false);
			}
			Elemnt.ChangeUsed(false);
		}
		foreach(ObstacleCtrl Elemnt in this.MediumObstacles){
			Elemnt.transform.position = new Vector3(20, 10, 0);
			for(int i=0;i<Elemnt.Obstacles.Length;i=i+1){
				Elemnt.Obstacles[i].EnemyTrigger.SetActive(false);
			}
			Elemnt.ChangeUsed(false);
		}
		foreach(ObstacleCtrl Elemnt in this.HardObstacles){
			Elemnt.transform.position = new Vector3(20, 10, 0);
			for(int i=0;i<Elemnt.Obstacles.Length;i=i+1){
				Elemnt.Obstacles[i].EnemyTrigger.SetActive(false);
			}
			Elemnt.ChangeUsed(false);
		}
		foreach(ObstacleCtrl Elemnt in this.Powerups){
			Elemnt.transform.position = new Vector3(20, 10, 0);
			Elemnt.ChangeUsed(false);
		}
		foreach(ObstacleCtrl Elemnt in this.Collectables){
			Elemnt.transform.position = new Vector3(20, 10, 0);
			Elemnt.ChangeUsed(false);
		}
		foreach(ObstacleCtrl Elemnt in this.ExplosionsOnWalls){
			Elemnt.transform.position = new Vector3(30, 10, 0);
			Elemnt.ChangeUsed(false);
		}
		foreach(ObstacleCtrl Elemnt in this.LaserBombs){
			Elemnt.transform.position = new Vector3(30, 10, 0);
			Elemnt.ChangeUsed(false);
		}
		foreach(Transform Elemnt in this.TrashSimplePeaces){
			Elemnt.position = new Vector3(0, 10, 0);
		}
		if(!this.Player.AllTutorialsFinished){
			this.NextObstacleSpawnDis = 6f;
		}else{
			this.NextObstacleSpawnDis = 4f;
		}
		
		this.LastExplosionTerrain = 0;

		this.PeaceSpawnPos = this.Player.transform.position - this.Player.transform.forward*9;
		this.PeaceSpawnRot = this.Player.transform.rotation;
		this.NextIsTurn = false;
		this.WillBeTurn = false;
		this.LastCollectDist = this.Konfig.MinDistanceBetweenCollect;
		this.LastUsedPeaces = new PeaceCtrl[this.LastUsedPeaces.Length];
		if(this.LastUsedCollectable){
			this.LastUsedCollectable.transform.position = new Vector3(20, 10, 0);
			this.LastUsedCollectable.transform.rotation = Quaternion.identity;
			this.LastUsedCollectable.ChangeUsed(false);
			this.LastUsedCollectable = null;
			this.CollectableAtDistance = 0;
		}
	}

	public void ChangeLevelLogic(int into = 0){
		// Stats.SpawnBoss is notified only on an actual change of logic.
		if(this.LevelLogic != into){
			this.Stats.SpawnBoss(into);
		}
		
		this.NextIsTurn = false;
		this.LevelLogic = into;
		this.StageSincLogicChange = 0;
		// Both sequence modes suppress obstacles. Switching back to 0 does not clear
		// IgnoreObstacles; CleanMap does.
		if(this.LevelLogic==1){
			this.IgnoreObstacles = true;
		}else if(this.LevelLogic==2){
			this.IgnoreObstacles = true;
		}
	}

	public void CleanLevelCounters(){
		this.NextIsPowerup = false;
		this.NextIsLaserBomb = false;
		// StageAfterGun starts negative so that a couple of obstacles pass before the collectable
		// gate (StageAfterGun < 1) opens.
		this.StageAfterGun = -2;
		this.TotalObstacle = 0;
		this.LastBombCount = 0;
		this.TryPowerupEvery = this.Konfig.RandomGunEvery;
	}

	private void SpawnNextMap(int type = 0){
		// Type 0 is the random track with turns, explosions and trash; types 1 and 2 play the
		// fixed sequences.
		if(type == 0){
			this.AddStage();
			// AddStage has just moved to the oldest ring slot; its segment is parked and freed
			// before the slot is reused, and an empty slot is skipped.
			if(this.LastUsedPeaces[this.StageActivated]){
				this.LastUsedPeaces[this.StageActivated].isUsed = false;
				this.LastUsedPeaces[this.StageActivated].transform.position = new Vector3(10, 10, 0);
			}
			if(this.Player.RunnedDistance > this.Player.Music.FarDistance){
				this.Player.Music.Far = true;
			}

			// A turn start is requested only on the call where the countdown reaches exactly 1, so
			// a countdown that skips past 1 yields no turn until the reset logic below redraws it.
			this.NextIsTurnIn--;
			if(!this.NextIsTurn && this.NextIsTurnIn>0 && this.NextIsTurnIn == 1){
				this.NextIsTurn = true;
			}
			// Only the first matching tutorial condition applies. The Left and Top stages cap the
			// countdown at 3 and the Shoot stage caps it at 7. Other unfinished tutorial states
			// push the next turn to 1000, and once tutorials are finished any countdown above
			// MaxDistanceBetweenTurns + 100 (such as that 1000) is redrawn from StartTutnsAfter to
			// MaxDistanceBetweenTurns - 1.
			if(PlayerPrefs.GetInt("TutorialLeft", 0)<=0 && PlayerPrefs.GetInt("TutorialTurn", 0)>=3){
				if(this.NextIsTurnIn >3){
					this.NextIsTurnIn = 3;
				}
			}else
			if(PlayerPrefs.GetInt("TutorialTop", 0)<=0 && PlayerPrefs.GetInt("TutorialTurn", 0)>=2){
				if(this.NextIsTurnIn >3){
					this.NextIsTurnIn = 3;
				}
			}else
			if(PlayerPrefs.GetInt("TutorialShoot", 0)<=0 && PlayerPrefs.GetInt("TutorialTurn", 0)>0){
				if(this.NextIsTurnIn >7){
					this.NextIsTurnIn = 7;
				}
			}
			else if(!this.Player.AllTutorialsFinished)
			{
				this.NextIsTurn = false;
				this.NextIsTurnIn = 1000;
			}
			else if(this.NextIsTurnIn > this.Konfig.MaxDistanceBetweenTurns+100 && this.Player.AllTutorialsFinished){
				this.NextIsTurnIn = Random.Range(this.Konfig.StartTutnsAfter, this.Konfig.MaxDistanceBetweenTurns);
			}
			// A positive TutorialWaitAfter cancels the turn, but the countdown keeps falling, so
			// the reset checks below decide when the next one comes.
			if(this.NextIsTurn && Player.TutorialWaitAfter > 0){
				this.NextIsTurn = false;
			}
			// Places a turn start, records its TurnType for the matching end piece and pushes the
			// next obstacle 18 units away. It also marks IsInTurning and WillBeTurn and stamps
			// TurnStartTimer.
			if(this.NextIsTurn){
				// StartSkrętu
				this.LastUsedPeaces[this.StageActivated] = this.GetFreeTurningStartPeace();
				this.SelectedTurnSpawn = this.LastUsedPeaces[this.StageActivated].TurnType;
				this.SpawnedStarTurn = true;
				this.NextObstacleSpawnDis = 18;
				this.IsInTurning = true;
				this.NextIsTurn = false;
				this.WillBeTurn = true;
				this.TurnStartTimer = Time.timeSinceLevelLoad;
			}
			else if(this.SpawnedStarTurn){
				this.LastUsedPeaces[this.StageActivated] = this.GetFreeTurningEndPeace();
				this.SpawnedStarTurn = false;
			}
			else {
				// Plaszy
				this.LastUsedPeaces[this.StageActivated] = this.GetFreeSimplePeace();
				// The first plain segment after a turn recomputes the obstacle gap from animator
				// speed. A roll of 15, AddObstacleSpawnFrequency 2 and speed 1.5 give (15 + 1) /
				// 10 = 1.6.
				if(this.IsInTurning){
					this.IsInTurning = false;
					this.NextObstacleSpawnDis = (Random.Range(this.StartObstacleSpawnFrequency.x, this.StartObstacleSpawnFrequency.y)+this.AddObstacleSpawnFrequency*(this.Player.PlayerAnimator.speed-1f)) / 10;
				}
			}
			
			// The new segment is placed at the attach point and the attach point moves to its Next
			// transform. Trash is scattered along the distance from the segment's origin to Next.
			this.LastUsedPeaces[this.StageActivated].isUsed = true;
			this.LastUsedPeaces[this.StageActivated].transform.position = this.PeaceSpawnPos;
			this.LastUsedPeaces[this.StageActivated].transform.rotation = this.PeaceSpawnRot;
			this.PeaceSpawnPos = this.LastUsedPeaces[this.StageActivated].Next.position;
			this.PeaceSpawnRot = this.LastUsedPeaces[this.StageActivated].Next.rotation;
			this.GenerateTrash(this.LastUsedPeaces[this.StageActivated].transform, (this.LastUsedPeaces[this.StageActivated].Next.position-this.LastUsedPeaces[this.StageActivated].transform.position).magnitude);
			this.stageCount++;
			this.TerrainCounter++;
			// Resets the countdown once it has run out. In tutorial stages 0 or below resets to 3
			// or 7. After tutorials only a negative value is redrawn, using MinTurnLength =
			// StartTutnsAfter - stageCount clamped to 0; at stageCount 40 with StartTutnsAfter 5,
			// that is Random.Range(0, MaxDistanceBetweenTurns).
			if(PlayerPrefs.GetInt("TutorialLeft", 0)<=0 && PlayerPrefs.GetInt("TutorialTurn", 0)>=3){
				if(this.NextIsTurnIn <=0){
					this.NextIsTurnIn = 3;
				}
			}else
			if(PlayerPrefs.GetInt("TutorialTop", 0)<=0 && PlayerPrefs.GetInt("TutorialTurn", 0)>=2){
				if(this.NextIsTurnIn <=0){
					this.NextIsTurnIn = 3;
				}
			}else
			if(PlayerPrefs.GetInt("TutorialShoot", 0)<=0 && PlayerPrefs.GetInt("TutorialTurn", 0)>0){
				if(this.NextIsTurnIn <=0){
					this.NextIsTurnIn = 7;
				}
			}else
			if(PlayerPrefs.GetInt("TutorialShoot", 0)<=0 && this.Player.AllTutorialsFinished && this.NextIsTurnIn<0){
				int MinTurnLength = this.Konfig.StartTutnsAfter-this.stageCount;
				if(MinTurnLength<0){
					MinTurnLength = 0;
				}
				this.NextIsTurnIn = Random.Range(MinTurnLength, this.Konfig.MaxDistanceBetweenTurns+MinTurnLength);
			}else
			if(PlayerPrefs.GetInt("TutorialShoot", 0)<=0 && this.Player.AllTutorialsFinished && this.stageCount%this.Konfig.RandomTutnEvery == 0 && this.stageCount>this.Konfig.StartTutnsAfter && !this.WillBeTurn && !this.Player.SeccoundChance && this.Konfig.MaxDistanceBetweenTurns<=0){
				// Fix bug
				this.Konfig.MaxDistanceBetweenTurns = 1;
			}
			if(!this.IsInTurning){
				// Spawn pojemnika na ogniśnie
				float localChance = Mathf.Lerp(this.Konfig.FistRandomFireextinguisher, 1, (float)this.LastExplosionTerrain/(float)this.Konfig.MaxDistanceBetweenFireextinguisher);
				if(this.LastUsedPeaces[this.StageActivated].boostSpawnPoints.Length>0 && !this.ActiveExplosion && Random.Range(0.0f, 1.0f) < localChance){
					this.ActiveExplosion = this.GetOnWallExplision();
					this.ActiveExplosion.ResetCollactable();
					this.ActiveExplosion.transform.position = this.LastUsedPeaces[this.StageActivated].boostSpawnPoints[Random.Range(0, this.LastUsedPeaces[this.StageActivated].boostSpawnPoints.Length)].position;
					this.ActiveExplosion.transform.rotation = this.PeaceSpawnRot;
					// A spawn point within 90 degrees of the player's right vector gets both of
					// its first two CollectableObjects turned 180 degrees about Y; otherwise both
					// are reset to identity. The object needs at least two entries.
					if(Vector3.Angle(this.Player.transform.right, this.ActiveExplosion.transform.position - this.Player.transform.position)<90){
						this.ActiveExplosion.CollectableObjects[0].transform.localRotation = Quaternion.Euler(Vector3.up*180);
						this.ActiveExplosion.CollectableObjects[1].transform.localRotation = Quaternion.Euler(Vector3.up*180);
					}else{
						this.ActiveExplosion.CollectableObjects[0].transform.localRotation = Quaternion.identity;
						this.ActiveExplosion.CollectableObjects[1].transform.localRotation = Quaternion.identity;
					}
					// The counter is zeroed and then incremented below, so it reads 1 after a
					// spawn.
					this.LastExplosionTerrain = 0;
				}
				this.LastExplosionTerrain++;
			}
			// Przypisz do playera dane
			this.Player.WayPoints = new Transform[this.PeacesInMemory];
			for(int i=0;i<this.PeacesInMemory;i=i+1){
				if(this.LastUsedPeaces[i]){
					this.Player.WayPoints[i] = this.LastUsedPeaces[i].Next;
				}
			}
			
		}
		else if(type == 1){
			this.AddStage();
			if(this.LastUsedPeaces[this.StageActivated]){
				this.LastUsedPeaces[this.StageActivated].isUsed = false;
				this.LastUsedPeaces[this.StageActivated].transform.position = new Vector3(10, 10, 0);
			}
			// After AddStage the step number runs 1 (door piece 1, with its doors restarted), 2 to
			// 8 (Level4Peaces 0 to 6) and 9 (door piece 0, then back to LevelLogic 0). Steps 2 and
			// 3 both map to index 0 and 1 in turn, since step n uses index n - 2.
			if(this.StageSincLogicChange<=1){
				// Pokój
				this.LastUsedPeaces[this.StageActivated] = this.DoorsPeaces[1];
				this.LastUsedPeaces[this.StageActivated].GetComponent<RestartDoors>().Restart();
				this.LastUsedPeaces[this.StageActivated].GetComponent<DoorsLocationBeh>().Reset();
			}else
			if(this.StageSincLogicChange>=9){
				// Drzwi
				this.LastUsedPeaces[this.StageActivated] = this.DoorsPeaces[0];
			}else
			if(this.StageSincLogicChange==2){
				// Plaszy pierwsza
				this.LastUsedPeaces[this.StageActivated] = this.Level4Peaces[0];
			}else{
				// 3,4,5,6
				this.LastUsedPeaces[this.StageActivated] = this.Level4Peaces[this.StageSincLogicChange-2];
			}
			if(this.IsInTurning){
				this.IsInTurning = false;
				this.NextObstacleSpawnDis = (Random.Range(this.StartObstacleSpawnFrequency.x, this.StartObstacleSpawnFrequency.y)+this.AddObstacleSpawnFrequency*(this.Player.PlayerAnimator.speed-1f)) / 10;
			}
			this.LastUsedPeaces[this.StageActivated].isUsed = true;
			this.LastUsedPeaces[this.StageActivated].transform.position = this.PeaceSpawnPos;
			this.LastUsedPeaces[this.StageActivated].transform.rotation = this.PeaceSpawnRot;
			this.PeaceSpawnPos = this.LastUsedPeaces[this.StageActivated].Next.position;
			this.PeaceSpawnRot = this.LastUsedPeaces[this.StageActivated].Next.rotation;
			// Only the Level4 steps count toward stageCount; door pieces do not.
			if(this.StageSincLogicChange>1 && this.StageSincLogicChange < 9){
				this.stageCount++;
			}
			this.TerrainCounter++;
			// Step 9 ends the sequence and returns to random track; ChangeLevelLogic also raises
			// Stats.SpawnBoss(0) here because the logic changes.
			if(this.StageSincLogicChange>= 9){
				this.ChangeLevelLogic(0);
			}
		}
		else if(type == 2){
			this.AddStage();
			if(this.LastUsedPeaces[this.StageActivated]){
				this.LastUsedPeaces[this.StageActivated].isUsed = false;
				this.LastUsedPeaces[this.StageActivated].transform.position = new Vector3(10, 10, 0);
			}
			// Same step layout as type 1, with door piece 2 and Level5Peaces; this mode counts
			// every step in stageCount and, like type 1, places no trash or explosions.
			if(this.StageSincLogicChange<=1){
				// Pokój
				this.LastUsedPeaces[this.StageActivated] = this.DoorsPeaces[2];
				this.LastUsedPeaces[this.StageActivated].GetComponent<RestartDoors>().Restart();
				this.LastUsedPeaces[this.StageActivated].GetComponent<DoorsLocationBeh>().Reset();
			}else
			if(this.StageSincLogicChange>=9){
				// Drzwi
				this.LastUsedPeaces[this.StageActivated] = this.DoorsPeaces[0];
			}else
			if(this.StageSincLogicChange==2){
				// Plaszy pierwsza
				this.LastUsedPeaces[this.StageActivated] = this.Level5Peaces[0];
			}else{
				// 3,4,5,6
				this.LastUsedPeaces[this.StageActivated] = this.Level5Peaces[this.StageSincLogicChange-2];
			}
			if(this.IsInTurning){
				this.IsInTurning = false;
				this.NextObstacleSpawnDis = (Random.Range(this.StartObstacleSpawnFrequency.x, this.StartObstacleSpawnFrequency.y)+this.AddObstacleSpawnFrequency*(this.Player.PlayerAnimator.speed-1f)) / 10;
			}
			this.LastUsedPeaces[this.StageActivated].isUsed = true;
			this.LastUsedPeaces[this.StageActivated].transform.position = this.PeaceSpawnPos;
			this.LastUsedPeaces[this.StageActivated].transform.rotation = this.PeaceSpawnRot;
			this.PeaceSpawnPos = this.LastUsedPeaces[this.StageActivated].Next.position;
			this.PeaceSpawnRot = this.LastUsedPeaces[this.StageActivated].Next.rotation;
			this.stageCount++;
			this.TerrainCounter++;
			if(this.StageSincLogicChange>= 9){
				this.ChangeLevelLogic(0);
			}
		}
	}

	/// <summary>
	/// Tries up to 30 random picks and then scans in order for a free entry; returns null when
	/// every segment is in use.
	/// </summary>
	private PeaceCtrl GetFreeSimplePeace(){
		int protection = 30;
		PeaceCtrl returnPeace = this.SimplePeaces[Random.Range(0, this.SimplePeaces.Length)];
		while(protection>0){
			if(!returnPeace.isUsed){
				return returnPeace;
			}else{
				returnPeace = this.SimplePeaces[Random.Range(0, this.SimplePeaces.Length)];
			}
			protection--;
		}
		foreach (PeaceCtrl Elemnt in this.SimplePeaces){
			if(!Elemnt.isUsed){
				return Elemnt;
			}
		}
		return null;
	}

	/// <summary>
	/// Same random-then-scan search over Level4Peaces.
	/// </summary>
	private PeaceCtrl GetLevel4SimplePeace(){
		int protection = 30;
		PeaceCtrl returnPeace = this.Level4Peaces[Random.Range(0, this.Level4Peaces.Length)];
		while(protection>0){
			if(!returnPeace.isUsed){
				return returnPeace;
			}else{
				returnPeace = this.Level4Peaces[Random.Range(0, this.Level4Peaces.Length)];
			}
			protection--;
		}
		foreach (PeaceCtrl Elemnt in this.Level4Peaces){
			if(!Elemnt.isUsed){
				return Elemnt;
			}
		}
		return null;
	}

	/// <summary>
	/// Same random-then-scan search over Level5Peaces; the log line fires only when the scan, not a
	/// random pick, found the entry.
	/// </summary>
	private PeaceCtrl GetLevel5SimplePeace(){
		int protection = 30;
		PeaceCtrl returnPeace = this.Level5Peaces[Random.Range(0, this.Level5Peaces.Length)];
		while(protection>0){
			if(!returnPeace.isUsed){
				return returnPeace;
			}else{
				returnPeace = this.Level5Peaces[Random.Range(0, this.Level5Peaces.Length)];
			}
			protection--;
		}
		foreach (PeaceCtrl Elemnt in this.Level5Peaces){
			if(!Elemnt.isUsed){
				Debug.Log("Get level 5 peace");
				return Elemnt;
			}
		}
		return null;
	}

	private PeaceCtrl GetFreeTurningStartPeace(){
		// Raises the turn statistic on every call, before a free piece is known.
		this.Stats.SpawnTurn();
		
		int protection = 50;
		PeaceCtrl returnPeace = this.TurnStartPeaces[Random.Range(0, this.TurnStartPeaces.Length)];
		while(protection>0){
			if(!returnPeace.isUsed){
				return returnPeace;
			}else{
				returnPeace = this.TurnStartPeaces[Random.Range(0, this.TurnStartPeaces.Length)];
			}
			protection--;
		}
		foreach (PeaceCtrl Elemnt in this.TurnStartPeaces){
			if(!Elemnt.isUsed){
				return Elemnt;
			}
		}
		return null;
	}

	private PeaceCtrl GetFreeTurningEndPeace(){
		int protection = 50;
		PeaceCtrl returnPeace = this.TurnEndPeaces[Random.Range(0, this.TurnEndPeaces.Length)];
		while(protection>0){
			if(!returnPeace.isUsed){
				// A candidate must be both free and of the recorded turn type; with no free match
				// among the pieces it returns null.
				if(this.SelectedTurnSpawn == returnPeace.TurnType){
					return returnPeace;
				}
			}
			returnPeace = this.TurnEndPeaces[Random.Range(0, this.TurnEndPeaces.Length)];
			protection--;
		}
		foreach (PeaceCtrl Elemnt in this.TurnEndPeaces){
			if(!Elemnt.isUsed){
				if(this.SelectedTurnSpawn == Elemnt.TurnType){
					return Elemnt;
				}
			}
		}
		return null;
	}

	private void SpawnObstacle(int Type = 0){
		// During a headstart the current obstacle slot is parked and the ring advanced on every
		// call, so a type 0 call also recycles the following slot below and two slots move per
		// call.
		if(this.Player.Headstart){
			if(this.LastUsedObstacles[this.ObstacleActivated]){
				for(int i=0;i<this.LastUsedObstacles[this.ObstacleActivated].Obstacles.Length;i=i+1){
					this.LastUsedObstacles[this.ObstacleActivated].Obstacles[i].EnemyTrigger.SetActive(false);
				}

				this.LastUsedObstacles[this.ObstacleActivated].ChangeUsed(false);
				this.LastUsedObstacles[this.ObstacleActivated].transform.position = new Vector3(20, 10, 0);
				this.LastUsedObstacles[this.ObstacleActivated].transform.rotation = Quaternion.identity;
				if(this.LastUsedObstacles[this.ObstacleActivated].CollectablePowerup){
					this.LastUsedObstacles[this.ObstacleActivated].HideCollactable();
				}
			}

			this.StageAfterGun++;
			this.AddObstacleCount();
		}
		if(Type == 0){
			float powerUpOffset = 4.5f;
			// After tutorials, no obstacle is placed within 9 units of an upcoming boss, and the
			// counters are left unchanged.
			if(this.Player.SoonWillBeBoss(9) && this.Player.AllTutorialsFinished){
				return;
			}
			this.StageAfterGun++;
			this.LastBombCount++;
			// The ring is advanced first, so ObstacleActivated now points at the oldest obstacle,
			// which is released below before reuse.
			this.AddObstacleCount();

			// Mina
			if(this.Player.ActivePerk[5] && this.LastBombCount>=this.Konfig.Perks[5].Data[1]){
				if(Random.Range(0, 100)<Mathf.Lerp(this.Konfig.Perks[5].Data[0], 100, (float)(this.LastBombCount-this.Konfig.Perks[5].Data[1])/(this.Konfig.Perks[5].Data[2]-this.Konfig.Perks[5].Data[1]))){
					this.NextIsLaserBomb = true;
					this.LastBombCount = this.LastBombCount - (int)this.Konfig.Perks[5].Data[2];
					if(this.LastBombCount>0){
						this.LastBombCount = 0;
					}
				}
			}

			if(this.LastUsedObstacles[this.ObstacleActivated]){
				for(int i=0;i<this.LastUsedObstacles[this.ObstacleActivated].Obstacles.Length;i=i+1){
					this.LastUsedObstacles[this.ObstacleActivated].Obstacles[i].EnemyTrigger.SetActive(false);
				}

				this.LastUsedObstacles[this.ObstacleActivated].ChangeUsed(false);
				this.LastUsedObstacles[this.ObstacleActivated].transform.position = new Vector3(20, 10, 0);
				this.LastUsedObstacles[this.ObstacleActivated].transform.rotation = Quaternion.identity;
				if(this.LastUsedObstacles[this.ObstacleActivated].CollectablePowerup){
					this.LastUsedObstacles[this.ObstacleActivated].HideCollactable();
				}
			}

			// Dodanie do sekwencji pierwszych wykrywacza.
			if(!this.Player.AllTutorialsFinished){
				if(PlayerPrefs.GetInt("TutorialRight", 0)>0){
					if(this.TutorialCounter>=3) {
						this.TutorialCounter = 0;
					}
					this.LastUsedObstacles[this.ObstacleActivated] = this.TutorialObstacles[this.TutorialCounter];
					this.TutorialCounter++;
				}
				else if(PlayerPrefs.GetInt("TutorialLeft", 0)>0){
					if(this.TutorialCounter>=6 || this.TutorialCounter < 3) {
						this.TutorialCounter = 3;
					}
					this.LastUsedObstacles[this.ObstacleActivated] = this.TutorialObstacles[this.TutorialCounter];
					this.TutorialCounter++;
				}
				else 
				if(PlayerPrefs.GetInt("TutorialTurn", 0)>=3){
					// Przerów po skreceniu
					this.TutorialCounter = 6;
					this.LastUsedObstacles[this.ObstacleActivated] = null;
					return;
				}
				else if(PlayerPrefs.GetInt("TutorialTop", 0)>0){
					if(this.TutorialCounter>=9 || this.TutorialCounter < 6) {
						this.TutorialCounter = 6;
					}
					this.LastUsedObstacles[this.ObstacleActivated] = this.TutorialObstacles[this.TutorialCounter];
					this.TutorialCounter++;
				}
				else 
				if(PlayerPrefs.GetInt("TutorialTurn", 0)>=2){
					// Przerów po kucaniu
					this.TutorialCounter = 9;
					this.LastUsedObstacles[this.ObstacleActivated] = null;
					return;
				}
				else if(PlayerPrefs.GetInt("TutorialCollect", 0)>0){
					if(this.TutorialCounter>=12 || this.TutorialCounter < 9) {
						this.TutorialCounter = 9;
					}
					this.LastUsedObstacles[this.ObstacleActivated] = this.TutorialObstacles[this.TutorialCounter];
					this.TutorialCounter++;
				}
				else 
				if(PlayerPrefs.GetInt("TutorialShoot", 0)>0){
					this.TutorialCounter = 13;
					this.LastUsedObstacles[this.ObstacleActivated] = null;
					return;
				}
				else if(PlayerPrefs.GetInt("TutorialTurn", 0)>0){
					this.TutorialCounter = 13;
					this.LastUsedObstacles[this.ObstacleActivated] = null;
					return;
				}
				else {
					this.LastUsedObstacles[this.ObstacleActivated] = null;
					return;
				}
			}else{
				// Spawn innych przszkod. WYKONCZONE
				// losowe
				if(this.Player.RunnedDistance-this.Player.TutorialRunnedDistanceOffset < 100){
					if(this.NextIsLaserBomb){
						this.NextIsLaserBomb = false;
						this.LastUsedObstacles[this.ObstacleActivated] = this.GetFreeLaserBomb();
					}else
					if(this.NextIsPowerup){
						this.LastUsedObstacles[this.ObstacleActivated] = this.GetFreePowerup();
						this.StageAfterGun = 0;
						this.NextIsPowerup = false;
						powerUpOffset = 4f;
						// While a boss or baseball team is active the next powerup roll comes
						// after only 2 counted obstacles.
						if(this.Player.BossBeh.Boss||this.Player.BossBeh.BaseballTeam){
							this.TryPowerupEvery = 2;
						}else{
							this.TryPowerupEvery = this.Konfig.RandomGunEvery;
						}
					}else{
						this.LastUsedObstacles[this.ObstacleActivated] = this.GetFreeSimpleObstacles();
					}
				}else 
				if(this.Player.RunnedDistance-this.Player.TutorialRunnedDistanceOffset < 250){
					if(this.NextIsLaserBomb){
						this.NextIsLaserBomb = false;
						this.LastUsedObstacles[this.ObstacleActivated] = this.GetFreeLaserBomb();
					}else
					if(this.NextIsPowerup){
						this.LastUsedObstacles[this.ObstacleActivated] = this.GetFreePowerup();
						this.NextIsPowerup = false;
						this.StageAfterGun = 0;
						powerUpOffset = 4f;
						if(this.Player.BossBeh.Boss||this.Player.BossBeh.BaseballTeam){
							this.TryPowerupEvery = 2;
						}else{
							this.TryPowerupEvery = this.Konfig.RandomGunEvery;
						}
					}else{
						this.LastUsedObstacles[this.ObstacleActivated] = this.GetFreeMediumObstacles();
					}
				}else
					if(this.NextIsLaserBomb){
						this.NextIsLaserBomb = false;
						this.LastUsedObstacles[this.ObstacleActivated] = this.GetFreeLaserBomb();
					}else
					if(this.NextIsPowerup){
						this.LastUsedObstacles[this.ObstacleActivated] = this.GetFreePowerup();
						this.NextIsPowerup = false;
						this.StageAfterGun = 0;
						powerUpOffset = 4f;
						if(this.Player.BossBeh.Boss||this.Player.BossBeh.BaseballTeam){
							this.TryPowerupEvery = 2;
						}else{
							this.TryPowerupEvery = this.Konfig.RandomGunEvery;
						}
					}else{
						this.LastUsedObstacles[this.ObstacleActivated] = this.GetFreeHardObstacles();
					}
			}
			// The countdown drops when the flag is set, or else when the player holds none of the
			// three guns, or whenever a boss or team is active. The && binds tighter than ||, so a
			// boss counts even with a gun.
			if(this.canSpawnWeaponWhenHasWeapon_)
				this.TryPowerupEvery--;
			else if(!this.Player.HaveGun && !this.Player.HaveShootGun && !this.Player.HaveSMG||(this.Player.BossBeh.Boss || this.Player.BossBeh.BaseballTeam)){
				this.TryPowerupEvery--;
			}
			// Spawn bossow
			if(this.Player.BossBeh.Boss && !this.Player.HaveGun && !this.Player.HaveShootGun && !this.Player.HaveSMG && this.TryPowerupEvery <= 0){
				this.NextIsPowerup = true;
				this.DiaryPageWait = this.Konfig.Collectable_MinimumBeforeGun;
				this.StageAfterGun = 0;
				powerUpOffset = 3.5f;
				this.TryPowerupEvery = 1;
			}else
			if(this.Player.BossBeh.BaseballTeam && !this.Player.HaveGun && !this.Player.HaveShootGun && !this.Player.HaveSMG && this.TryPowerupEvery <= 0){
				this.NextIsPowerup = true;
				this.StageAfterGun = 0;
				powerUpOffset = 3.5f;
				this.TryPowerupEvery = 1;
			}else
			if(!this.NextIsPowerup && this.TryPowerupEvery <= 0){
				// A failed boss roll falls through to the normal roll. The normal chance is 0.05 +
				// Lerp(x, y, StageAfterGun / RandomGunMaxDistance); with x 0.1, y 0.9, a maximum
				// of 20 and 10 obstacles since the gun, it is 0.55. Both rolls need more than 4
				// obstacles placed. A miss retries after 2.
				if((this.Player.BossBeh.Boss || this.Player.BossBeh.BaseballTeam) && Random.Range(0f, 1f) < 0.05f+Mathf.Lerp(0f, 1f, (float)this.StageAfterGun/(float)this.Konfig.RandomBossGunMaxDistance) && this.TotalObstacle>4){
					this.NextIsPowerup = true;
					this.DiaryPageWait = this.Konfig.Collectable_MinimumBeforeGun;
					this.StageAfterGun = 0;
					powerUpOffset = 4.5f;
					this.TryPowerupEvery = this.Konfig.RandomBossGunEvery;
				}else
				if(Random.Range(0f, 1f) < 0.05f+Mathf.Lerp(this.Konfig.RandomGunChances.x, this.Konfig.RandomGunChances.y, (float)this.StageAfterGun/(float)this.Konfig.RandomGunMaxDistance) && this.TotalObstacle>4){
					this.NextIsPowerup = true;
					this.DiaryPageWait = this.Konfig.Collectable_MinimumBeforeGun;
					this.StageAfterGun = 0;
					powerUpOffset = 4.5f;
					this.TryPowerupEvery = this.Konfig.RandomGunEvery;
				}else{
					this.TryPowerupEvery = 2;
				}
			}
			// Placement is relative to the player, powerUpOffset units ahead along their facing;
			// the queue branches above also change that offset for this obstacle (3.5 or 4.5, or 4
			// for a powerup).
			if(this.LastUsedObstacles[this.ObstacleActivated] != null){
				if(this.LastUsedObstacles[this.ObstacleActivated].tag=="Obstacle"){
					this.Stats.SpawnObstacle(this.LastUsedObstacles[this.ObstacleActivated].Left, this.LastUsedObstacles[this.ObstacleActivated].Right, this.LastUsedObstacles[this.ObstacleActivated].Top);
				}
				this.LastUsedObstacles[this.ObstacleActivated].ChangeUsed(true);
				if(this.NextIsPowerup){
					this.LastUsedObstacles[this.ObstacleActivated].transform.position = this.Player.transform.position+this.Player.transform.forward*powerUpOffset;
				}else{
					this.LastUsedObstacles[this.ObstacleActivated].transform.position = this.Player.transform.position+this.Player.transform.forward*powerUpOffset;
				}
				this.LastUsedObstacles[this.ObstacleActivated].transform.rotation = this.Player.transform.rotation;
				if(this.LastUsedObstacles[this.ObstacleActivated].CollectablePowerup){
					this.LastUsedObstacles[this.ObstacleActivated].ResetCollactable();
					this.LastUsedObstacles[this.ObstacleActivated].StartCollectable();
					if(this.LastUsedObstacles[this.ObstacleActivated].GetComponent<GunTypeCollectable>()){
						// Select weapon
						int rnd = this.Player.Data.GetRandomUnlockedGun();
						int id = 0;
						int typ = 0;
						if(rnd <= 2){
							id = rnd;
						}else if(rnd <= 4){
							typ = 1;
							id = rnd - 3;
						}else{
							typ = 2;
							id = rnd - 5;
						}
						this.LastUsedObstacles[this.ObstacleActivated].GetComponent<GunTypeCollectable>().ChangeSelected(rnd, id, typ);
					}
				}
				this.CoinsCounter++;
				this.TotalObstacle++;
				if(CoinsCounter>CoinsRatio){
					this.CoinsCounter = 0;
				}
			}
			// Collectables are skipped during tutorials, within 30 units of a boss, while a
			// powerup is queued, right after a gun and during sequence logic, and none of their
			// counters advance then.
			if(!this.Player.AllTutorialsFinished || this.Player.SoonWillBeBoss(30) || this.NextIsPowerup || this.StageAfterGun < 1 || this.LevelLogic > 0){
				return;
			}
			this.LastCollectDist++;
			this.DiaryPageWait--;

			// While a collectable is out no new one appears; it is released once the player has
			// run 10 units past where it was placed, and this call returns either way.
			if(this.LastUsedCollectable){
				if(this.Player.RunnedDistance>this.CollectableAtDistance+10){
					this.LastUsedCollectable.transform.position = new Vector3(20, 10, 0);
					this.LastUsedCollectable.transform.rotation = Quaternion.identity;
					this.LastUsedCollectable.ChangeUsed(false);
					this.LastUsedCollectable = null;
				}
				return;
			}
			// Event collectables follow the same gates as ordinary ones. The loop skips entries
			// already Done, adding each skipped Length to tempDis. It takes the chance from the
			// first open entry, between ChanceBegin and ChanceEnd according to distance into that
			// entry. If every entry is Done the chance stays 0.
			if(this.Event1Active && this.NextIsTurnIn > 4 && !this.NextIsTurn && !this.WillBeTurn && this.LevelLogic==0 && !this.Player.CanTurnLeft && !this.Player.CanTurnRight && this.LastCollectDist>= this.Konfig.MinDistanceBetweenCollect && this.TotalObstacle>4 && this.DiaryPageWait<=0){
				// Zbieralne z eventu
				int ChanceForCoin = 0;
				int tempDis = 0;
				int lastConfigId = 0;
				for(int i=0;i<this.Konfig.Event1CollectableConfig.Length;i=i+1){
					if(!this.Konfig.Event1CollectableConfig[i].Done){
						lastConfigId = i;
						ChanceForCoin = (int)Mathf.Lerp(this.Konfig.Event1CollectableConfig[i].ChanceBegin, this.Konfig.Event1CollectableConfig[i].ChanceEnd, (this.Player.RunnedDistance-tempDis)/this.Konfig.Event1CollectableConfig[i].Length);
						if(this.Player.RunnedDistance-tempDis > this.Konfig.Event1CollectableConfig[i].Length-(i>0 ? this.Konfig.Event1CollectableConfig[i-1].Length : 0)){
							this.Konfig.Event1CollectableConfig[i].Done = true;
						}
						break;
					}else{
						tempDis = tempDis+this.Konfig.Event1CollectableConfig[i].Length;
					}
				}
				// A success marks the entry Done and places the item 1.65 times the offset ahead
				// (4.5 gives 7.425 units). It then refreshes the event flags through
				// CheckEventState. If no event item is free, the spacing and Done changes still
				// stand.
				if(Random.Range(0, 100)<ChanceForCoin){
					// Tutaj kod stworzenia monety.
					if(this.LastUsedCollectable){
						this.LastUsedCollectable.transform.position = new Vector3(20, 10, 0);
						this.LastUsedCollectable.transform.rotation = Quaternion.identity;
						this.LastUsedCollectable.ChangeUsed(false);
						this.LastUsedCollectable = null;
						this.CollectableAtDistance = 0;
					}
					this.LastCollectDist = 0;
					this.Konfig.Event1CollectableConfig[lastConfigId].Done = true;

					this.LastUsedCollectable = this.GetFreeEvent1Collectable();
					if(this.LastUsedCollectable == null){
						return;
					}
					this.CollectableAtDistance = this.Player.RunnedDistance;
					this.LastUsedCollectable.transform.position = this.Player.transform.position+this.Player.transform.forward*powerUpOffset*1.65f;
					this.LastUsedCollectable.transform.rotation = this.Player.transform.rotation;
					this.LastUsedCollectable.ChangeUsed(true);
					this.LastUsedCollectable.ResetCollactable();
					this.LastUsedCollectable.StartCollectable();
					this.DiaryPageWait = this.Konfig.Collectable_MinimumAfterCollectable;
					CheckEventState();
					return;
				}
			}
			// A diary page is wanted when the locker allows it, or when the diary mission is on
			// and this hero's saved CollectDiary flag is 0. In both cases no page may have been
			// collected this run.
			bool MissionDiaryActive = (this.Player.HUD.MenuBeh.Locker.AllowSpawnDiary() || (this.DiaryMission && PlayerPrefs.GetInt(StoryConfig.GameSave+Story.Story1.HeroNames[this.Player.SelPlayer]+"_CollectDiary", 0)==0)) && !this.PageCollected;
			if(MissionDiaryActive){
				if(!this.Story.IsFirstCLass())
				{
					if(this.NextIsTurnIn > 4 && !this.NextIsTurn && !this.WillBeTurn && this.LevelLogic==0 && !this.Player.CanTurnLeft && !this.Player.CanTurnRight && this.TotalObstacle>3 && this.DiaryPageWait<=0){
						// Zbieralne z eventu
						int ChanceForCoin = 0;
						// With event 1 running, the chance stays 0, so no page spawns.
						if(Player.Data.Event1){
							// Event 1; nie szuka
						}else
						{
							if(this.DiaryMission){
								if(this.DiaryChanceId >= this.Konfig.DiaryPagesMissionConfig.Length){
									this.DiaryChanceId = Random.Range(0, this.Konfig.DiaryPagesMissionConfig.Length);
								}
								// The roll is all or nothing: once twice the run distance reaches
								// the chosen threshold the chance is 100, which always beats
								// Random.Range(0, 100). A threshold of 300 therefore yields the
								// page at a run distance of 150.
								if(this.Player.RunnedDistance*2f >= this.Konfig.DiaryPagesMissionConfig[this.DiaryChanceId]){
									ChanceForCoin = 100;
								}else{
									ChanceForCoin = -100;
								}
							}else{
								if(this.DiaryChanceId >= this.Konfig.DiaryPagesConfig.Length){
									this.DiaryChanceId = Random.Range(0, this.Konfig.DiaryPagesConfig.Length);
								}
								if(this.Player.RunnedDistance*2f >= this.Konfig.DiaryPagesConfig[this.DiaryChanceId]){
									ChanceForCoin = 100;
								}else{
									ChanceForCoin = -100;
								}
							}
						}
						if(Random.Range(0, 100)<ChanceForCoin){
							// Tutaj kod stworzenia monety.
							this.LastCollectDist = 0;

							// Sets the collected flag through the player's Level reference as soon
							// as the page is placed, before the player picks it up.
							this.Player.Level.PageCollected = true;
							if(this.LastUsedCollectable){
								this.LastUsedCollectable.transform.position = new Vector3(20, 10, 0);
								this.LastUsedCollectable.transform.rotation = Quaternion.identity;
								this.LastUsedCollectable.ChangeUsed(false);
								this.LastUsedCollectable = null;
								this.CollectableAtDistance = 0;
							}

							this.LastUsedCollectable = this.DiaryPage;
							this.CollectableAtDistance = this.Player.RunnedDistance;
							this.LastUsedCollectable.transform.position = this.Player.transform.position+this.Player.transform.forward*powerUpOffset*1.65f;
							this.LastUsedCollectable.transform.rotation = this.Player.transform.rotation;
							this.LastUsedCollectable.ChangeUsed(true);
							this.LastUsedCollectable.ResetCollactable();
							this.LastUsedCollectable.StartCollectable();
							this.DiaryPageWait = this.Konfig.Collectable_MinimumAfterCollectable;
							return;
						}
					}
				}
			}
			// Ordinary collectables use the same Done-entry walk as the event branch, over
			// CollectableConfig; as there, the entry is marked Done once the distance into it
			// passes its Length minus the previous entry's Length.
			if(this.NextIsTurnIn > 4 && !this.NextIsTurn && !this.WillBeTurn && this.LevelLogic==0 && !this.Player.CanTurnLeft && !this.Player.CanTurnRight && this.LastCollectDist>= this.Konfig.MinDistanceBetweenCollect && this.TotalObstacle>4 && this.DiaryPageWait<=0){
				// Zbieralne
				int ChanceForCoin = 0;
				int tempDis = 0;
				int lastConfigId = 0;
				for(int i=0;i<this.Konfig.CollectableConfig.Length;i=i+1){
					if(!this.Konfig.CollectableConfig[i].Done){
						lastConfigId = i;
						ChanceForCoin = (int)Mathf.Lerp(this.Konfig.CollectableConfig[i].ChanceBegin, this.Konfig.CollectableConfig[i].ChanceEnd, (this.Player.RunnedDistance-tempDis)/this.Konfig.CollectableConfig[i].Length);
						if(this.Player.RunnedDistance-tempDis > this.Konfig.CollectableConfig[i].Length-(i>0 ? this.Konfig.CollectableConfig[i-1].Length : 0)){
							this.Konfig.CollectableConfig[i].Done = true;
						}
						break;
					}else{
						tempDis = tempDis+this.Konfig.CollectableConfig[i].Length;
					}
				}
				if(Random.Range(0, 100)<ChanceForCoin){
					// Tutaj kod stworzenia monety.
					if(this.LastUsedCollectable){
						this.LastUsedCollectable.transform.position = new Vector3(20, 10, 0);
						this.LastUsedCollectable.transform.rotation = Quaternion.identity;
						this.LastUsedCollectable.ChangeUsed(false);
						this.LastUsedCollectable = null;
						this.CollectableAtDistance = 0;
					}
					this.LastCollectDist = 0;
					this.Konfig.CollectableConfig[lastConfigId].Done = true;

					this.LastUsedCollectable = this.GetFreeCollectable();
					if(this.LastUsedCollectable == null){
						return;
					}
					this.CollectableAtDistance = this.Player.RunnedDistance;
					this.LastUsedCollectable.transform.position = this.Player.transform.position+this.Player.transform.forward*powerUpOffset*1.65f;
					this.LastUsedCollectable.transform.rotation = this.Player.transform.rotation;
					this.LastUsedCollectable.ChangeUsed(true);
					this.LastUsedCollectable.ResetCollactable();
					this.LastUsedCollectable.StartCollectable();
					this.DiaryPageWait = this.Konfig.Collectable_MinimumAfterCollectable;
				}
			}
		}
	}

	/// <summary>
	/// The obstacle, powerup, laser bomb, collectable and explosion getters all try up to 50 random
	/// picks, then scan in order, and return null when every entry is in use.
	/// </summary>
	private ObstacleCtrl GetFreeSimpleObstacles(){
		int protection = 50;
		ObstacleCtrl returnPeace = this.SimpleObstacles[Random.Range(0, this.SimpleObstacles.Length)];
		while(protection>0){
			if(!returnPeace.isUsed){
				return returnPeace;
			}else{
				returnPeace = this.SimpleObstacles[Random.Range(0, this.SimpleObstacles.Length)];
			}
			protection--;
		}
		foreach (ObstacleCtrl Elemnt in this.SimpleObstacles){
			if(!Elemnt.isUsed){
				return Elemnt;
			}
		}
		return null;
	}

	private ObstacleCtrl GetFreeMediumObstacles(){
		int protection = 50;
		ObstacleCtrl returnPeace = this.MediumObstacles[Random.Range(0, this.MediumObstacles.Length)];
		while(protection>0){
			if(!returnPeace.isUsed){
				return returnPeace;
			}else{
				returnPeace = this.MediumObstacles[Random.Range(0, this.MediumObstacles.Length)];
			}
			protection--;
		}
		foreach (ObstacleCtrl Elemnt in this.MediumObstacles){
			if(!Elemnt.isUsed){
				return Elemnt;
			}
		}
		return null;
	}

	private ObstacleCtrl GetFreeHardObstacles(){
		int protection = 50;
		ObstacleCtrl returnPeace = this.HardObstacles[Random.Range(0, this.HardObstacles.Length)];
		while(protection>0){
			if(!returnPeace.isUsed){
				return returnPeace;
			}else{
				returnPeace = this.HardObstacles[Random.Range(0, this.HardObstacles.Length)];
			}
			protection--;
		}
		foreach (ObstacleCtrl Elemnt in this.HardObstacles){
			if(!Elemnt.isUsed){
				return Elemnt;
			}
		}
		return null;
	}

	private ObstacleCtrl GetFreePowerup(){
		// Taking a powerup also delays collectables by Collectable_MinimumAfterGun obstacles.
		this.DiaryPageWait = this.Konfig.Collectable_MinimumAfterGun;
		int protection = 50;
		ObstacleCtrl returnPeace = this.Powerups[Random.Range(0, this.Powerups.Length)];
		while(protection>0){
			if(!returnPeace.isUsed){
				return returnPeace;
			}else{
				returnPeace = this.Powerups[Random.Range(0, this.Powerups.Length)];
			}
			protection--;
		}
		foreach (ObstacleCtrl Elemnt in this.Powerups){
			if(!Elemnt.isUsed){
				return Elemnt;
			}
		}
		return null;
	}

	private ObstacleCtrl GetFreeLaserBomb(){
		int protection = 50;
		ObstacleCtrl returnPeace = this.LaserBombs[Random.Range(0, this.LaserBombs.Length)];
		while(protection>0){
			if(!returnPeace.isUsed){
				return returnPeace;
			}else{
				returnPeace = this.LaserBombs[Random.Range(0, this.LaserBombs.Length)];
			}
			protection--;
		}
		foreach (ObstacleCtrl Elemnt in this.LaserBombs){
			if(!Elemnt.isUsed){
				return Elemnt;
			}
		}
		return null;
	}

	private ObstacleCtrl GetFreeCollectable(){
		int protection = 50;
		ObstacleCtrl returnPeace = this.Collectables[Random.Range(0, this.Collectables.Length)];
		while(protection>0){
			if(!returnPeace.isUsed){
				return returnPeace;
			}else{
				returnPeace = this.Collectables[Random.Range(0, this.Collectables.Length)];
			}
			protection--;
		}
		foreach (ObstacleCtrl Elemnt in this.Collectables){
			if(!Elemnt.isUsed){
				return Elemnt;
			}
		}
		return null;
	}

	private ObstacleCtrl GetFreeEvent1Collectable(){
		ObstacleCtrl returnPeace = null;
		// Only enabled event items take part. With all three enabled, bandages are picked with
		// chance 1/3, and pills with a fresh 1/3 roll of the remaining 2/3 (2/9). Water takes the
		// rest (4/9). An item already in use falls through to the next enabled kind, and null
		// comes back when none is free.
		int pool = ((this.Event1Bandages)?1:0)+((this.Event1Pills)?1:0)+((this.Event1Water)?1:0);
		if(pool == 0){
			Debug.LogError("Mission collectable select is empty!");
			return null;
		}
		Debug.Log("Search event collectable from range: "+pool);
		if(this.Event1Bandages){
			if(Random.Range(0, pool)==0 || (!this.Event1Pills && !this.Event1Water)){
				returnPeace = this.BandagesCollectable;
				if(!returnPeace.isUsed){
					return returnPeace;
				}
			}
		}
		if(this.Event1Pills){
			if(Random.Range(0, pool)==0 || (!this.Event1Water)){
				returnPeace = this.PillsCollectable;
				if(!returnPeace.isUsed){
					return returnPeace;
				}
			}
		}
		if(this.Event1Water){
			returnPeace = this.WaterCollectable;
				if(!returnPeace.isUsed){
					return returnPeace;
				}
		}
		return null;
	}

	private ObstacleCtrl GetOnWallExplision(){
		int protection = 50;
		ObstacleCtrl returnPeace = this.ExplosionsOnWalls[Random.Range(0, this.ExplosionsOnWalls.Length)];
		while(protection>0){
			if(!returnPeace.isUsed){
				return returnPeace;
			}else{
				returnPeace = this.ExplosionsOnWalls[Random.Range(0, this.ExplosionsOnWalls.Length)];
			}
			protection--;
		}
		foreach (ObstacleCtrl Elemnt in this.ExplosionsOnWalls){
			if(!Elemnt.isUsed){
				return Elemnt;
			}
		}
		return null;
	}

	private void AddStage(){
		// Advances the segment ring and the sequence step together, so every placed segment in any
		// mode moves both.
		this.StageActivated++;
		this.StageSincLogicChange++;
		if(this.StageActivated >= this.PeacesInMemory){
			this.StageActivated = 0;
		}
	}

	/// <summary>
	/// Returns the slot before StageActivated, wrapping 0 to PeacesInMemory - 1.
	/// </summary>
	private int PreviousStageID(){
		int ID = this.StageActivated -1;
		if(ID<0){
			ID = this.PeacesInMemory -1;
		}
		return ID;
	}

	/// <summary>
	/// Wraps the obstacle ring index back to 0 at ObstaclesInMemory.
	/// </summary>
	private void AddObstacleCount(){
		this.ObstacleActivated++;
		if(this.ObstacleActivated >= this.ObstaclesInMemory){
			this.ObstacleActivated = 0;
		}
	}

	// Spawn śmieci
	private void GenerateTrash(Transform control, float length){
		// Places 0 to 6 pieces, each 0.22 to 0.5 units to a random side of the segment's centre
		// line, a random distance along its length and at a whole-degree yaw from 0 to 359. It
		// stops early when no piece is far enough from the player to move.
		int counter = Random.Range(0, 7);
		for(int i=0;i<counter;i=i+1){
			Vector3 spawnPos = control.position;
			if(Random.Range(0, 2)==0){
				spawnPos = spawnPos+ control.right*Random.Range(0.22f, 0.5f);
			}else{
				spawnPos = spawnPos+ control.right*Random.Range(-0.22f, -0.5f);
			}
			spawnPos = spawnPos+ control.forward*Random.Range(0f, length);
			Transform item = this.GetFreeSimpleTrash();
			if(item == null){
				return;
			}
			item.position = spawnPos;
			item.rotation = Quaternion.Euler(Vector3.up*Random.Range(0, 360));
		}
	}

	/// <summary>
	/// A piece counts as free when it is more than 5 units from the player, so trash the player can
	/// see nearby is not pulled away; 20 random picks come before the ordered scan.
	/// </summary>
	private Transform GetFreeSimpleTrash(){
		int protection = 20;
		Transform returnPeace = this.TrashSimplePeaces[Random.Range(0, this.TrashSimplePeaces.Length)];
		while(protection>0){
			if(Vector3.Distance(returnPeace.position, this.Player.transform.position)>5){
				return returnPeace;
			}else{
				returnPeace = this.TrashSimplePeaces[Random.Range(0, this.TrashSimplePeaces.Length)];
			}
			protection--;
		}
		foreach (Transform Elemnt in this.TrashSimplePeaces){
			if(Vector3.Distance(Elemnt.position, this.Player.transform.position)>5){
				return Elemnt;
			}
		}
		return null;
	}

	/// <summary>
	/// The typ argument is not used; the result comes straight from the player's unlocked gun list.
	/// </summary>
	public int GetRandomWeapon(int typ){
		return this.Player.Data.GetRandomUnlockedGun();
	}

	public void SpawnClassEntryIngame(){
	}

	/// <summary>
	/// Shows the class entry doors at the player's animator position with identity rotation and
	/// starts their door animation.
	/// </summary>
	public void SpawnClassEntryAtPlayer(){
		this.ClassEntryDoors.gameObject.SetActive(true);
		this.ClassEntryDoors.position = this.Player.PlayerAnimator.transform.position;
		this.ClassEntryDoors.rotation = Quaternion.identity;
		this.ClassEntryDoors.GetComponent<ClassEntry>().PlayDoors();
	}

	public void RestartClassEntry(){
		// Plays the Reset animation before the doors are moved to (5, 10, 0) and deactivated.
		this.ClassEntryDoors.GetComponent<ClassEntry>().Anim.Play("Reset");
		this.ClassEntryDoors.position = new Vector3(5, 10 ,0);
		this.ClassEntryDoors.gameObject.SetActive(false);
	}

	public void SpawnOutroAtPlayer(){
		this.OutroCorridor.gameObject.SetActive(true);
		// The outro corridor is placed 1.5 units behind the player's animator, with identity
		// rotation rather than the player's.
		this.OutroCorridor.position = this.Player.PlayerAnimator.transform.position + this.Player.PlayerAnimator.transform.forward*-1.5f;
		this.OutroCorridor.rotation = Quaternion.identity;
	}

	public void CheckEventState(){
		// Each event flag is on when its Story.Events count is above 0; the event stays active
		// while any one of the three is on, and all are cleared when event 1 is off.
		if(this.Player.Data.Event1){
			this.Event1Bandages = this.Story.Events.isEvent1Bandages(true)>0;
			this.Event1Pills = this.Story.Events.isEvent1Pills(true)>0;
			this.Event1Water = this.Story.Events.isEvent1Water(true)>0;
			this.Event1Active = this.Event1Bandages || this.Event1Pills || this.Event1Water;
		}else{
			this.Event1Active = false;
			this.Event1Bandages = false;
			this.Event1Pills = false;
			this.Event1Water = false;
		}
	}
}
