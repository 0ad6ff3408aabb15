using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The run on a runner scene made here: every public component, GameObject and
// Transform field the scene would fill gets a plain object, shared by type so the pieces see each
// other (Player.HUD.Player is the same PlayerBeh), but for what the scene holds several of (chasers,
// enemies, guns).
public class RunTests
{
	readonly Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
	readonly GameObject root;
	readonly PlayerBeh player;

	public RunTests()
	{
		Driver.Reset();
		// A new start of the game: the class map is built again.
		MapBeh.MapGenerated = false;
		Application.persistentDataPath = Directory.CreateTempSubdirectory("run").FullName;
		root = new GameObject("runner");
		root.SetActive(false);
		player = Get<PlayerBeh>();
		Config k = player.Konfig;
		k.PlayerConfigs = Conf(2.8f, 3.2f);
		k.PersuitConfigs = Conf(0.05f, 0.08f);
		k.NearConfigs = Conf(0f, 0.3f);
		k.CollectableConfig = new Config.CollectableConf[0];
		k.Event1CollectableConfig = new Config.CollectableConf[0];
		k.BossHp = 600;
		k.BossDistanceNeed = 1000;
		k.PersuitSlowDown = new Vector2(0.2f, 0.2f);
		EnemyManager mgr = player.EnemyMgr;
		mgr.EnemyStartHP = 10;
		mgr.GunHitAnims = mgr.GunDeathsAnims = mgr.DeathsAnims = mgr.DeathsTopAnims = new[] { "a" };
		mgr.ObstacleHitAnims = mgr.TopObstacleHitAnims = mgr.KillByBoss = new[] { "a" };
		mgr.normalObstacleDMG = new Vector2(4, 4);
		mgr.AllEnemys = new EnemyHitFX[6];
		for (int i = 0; i < 6; i++) mgr.AllEnemys[i] = Make<EnemyHitFX>("zombiee" + i);
		player.Persuits = new PlayerBeh.PersuitElement[3];
		player.enemies = new Animator[3];
		for (int i = 0; i < 3; i++)
		{
			player.Persuits[i] = Fill(new PlayerBeh.PersuitElement { PersuitBeh = Make<PersuitTriggerControl>("persuit" + i) }, 1);
			player.Persuits[i].PersuitBeh.PersuitID = i;
		}
		GameObject boss = Make<EnemyHitFX>("boss").gameObject;
		boss.GetComponent<EnemyHitFX>().Anims = boss.AddComponent<Animator>();
		player.BossBeh.Bosses = new[] { boss };
		player.BossBeh.CurrBoss = null;
		player.BossBeh.gameObject.AddComponent<BoxCollider>();
		player.Gun = Make<powerupRenderers>("gun");
		player.ShootGun = Make<powerupRenderers>("shotgun");
		player.SMG = Make<powerupRenderers>("smg");
		player.BasketballBat = Make<powerupRenderers>("bat").gameObject;
		foreach (powerupRenderers g in new[] { player.Gun, player.ShootGun, player.SMG, player.BasketballBat.GetComponent<powerupRenderers>() }) g.gameObject.AddComponent<ThrowGun>();
		foreach (AudioSource a in player.SFXManager.ZombieeVoiceSource) Fill(a.gameObject.AddComponent<UpdateSourceVolume>(), 0);
		// Engine parts that sit beside the scripts on their objects.
		Hud hud = player.HUD;
		hud.RoomGlowFx.gameObject.AddComponent<Camera>();
		hud.GameplayCamera.gameObject.AddComponent<AudioListener>();
		hud.GameplayCamera.gameObject.AddComponent<GUILayer>();
		hud.MenuBeh.gameObject.AddComponent<Camera>();
		player.MainCam.gameObject.AddComponent<Camera>().tag = "MainCamera";
		player.CameraAnimator = player.CamGameplayBeh.gameObject.AddComponent<Animator>();
		player.PlayerLight.gameObject.AddComponent<Light>();
		player.BlobShadow.gameObject.AddComponent<MeshRenderer>();
		// The menu and its screens, texts and story (downloaded in the game).
		hud.Menu = hud.MenuBeh.gameObject;
		hud.MenuBeh.SettingsIntro.gameObject.SetActive(false);
		foreach (GameObject t in hud.Tutorials) t.SetActive(false);
		Fill(hud.Tutorials[0].AddComponent<TutorialAnimation>(), 1);
		Fill(hud.Tutorials[1].AddComponent<TutorialAnimSimple>(), 1);
		hud.MenuBeh.Screens = new GameObject[24];
		for (int i = 0; i < 24; i++)
		{
			hud.MenuBeh.Screens[i] = i == 0 ? Get<SecoundChanceMenu>().gameObject : Child("screen" + i);
			hud.MenuBeh.Screens[i].AddComponent<AnimateMenu>().MenuBeh = hud.MenuBeh;
		}
		string[] texts = new string[200];
		Array.Fill(texts, "");
		foreach (FieldInfo f in typeof(TextConfig).GetFields())
			if (f.FieldType == typeof(TextConfig.Language[]))
				foreach (TextConfig.Language l in (TextConfig.Language[])f.GetValue(hud.MenuBeh.LocText)) l.Texts = texts;
		StoryConfig.Misja[] missions = new StoryConfig.Misja[8];
		for (int i = 0; i < 8; i++) missions[i] = Fill(new StoryConfig.Misja(), 1);
		hud.MenuBeh.MenuMap.Story.Story1.Klasy = new[] { new StoryConfig.Klasa { Steps = new[] { new StoryConfig.Step { Misje = missions } } } };
		// What sits on closed menu screens stays off until they open; engine parts beside the rest.
		foreach (Type t in new[] { typeof(MapBeh), typeof(GunsList), typeof(GenerateStorePage), typeof(GenerateSkinsPage), typeof(GenerateLocker), typeof(DiaryPageReader), typeof(SecondChanceFillButton) })
			Get(t).gameObject.SetActive(false);
		Get<AssetGPULoader>().gameObject.AddComponent<Camera>();
		hud.MenuBeh.MenuMap.Desc2.gameObject.AddComponent<TextMesh>();
		Get<AmbientParticle>().gameObject.AddComponent<ParticleSystem>();
		foreach (SpriteRenderer page in Get<Pagination>().Pages) page.gameObject.AddComponent<BoxCollider>();
		// The hero model that the player loads at the start, with the points the rig hangs on.
		Fill(RunnerScene.Prefab(player.Heroes[0].SkinNames[0], typeof(AnimationEvents)).GetComponent<AnimationEvents>(), 1);
		// The level's pools: floor pieces two units long, chained through their Next; obstacles, pickups and trash.
		LevelBeh level = player.Level;
		level.PeacesInMemory = 5;
		level.ObstaclesInMemory = 4;
		level.StartObstacleSpawnFrequency = new Vector2(20, 30);
		Fill(level.ClassEntryDoors.gameObject.AddComponent<ClassEntry>(), 0);
		foreach (Transform pool in new[] { level.Simple, level.TurnStart, level.TurnEnd })
			for (int i = 0; i < 6; i++)
			{
				PeaceCtrl piece = Child("piece").AddComponent<PeaceCtrl>();
				piece.transform.parent = pool;
				piece.boostSpawnPoints = new Transform[0];
				piece.Next = Child("next").transform;
				piece.Next.parent = piece.transform;
				piece.Next.localPosition = Vector3.forward * 2;
			}
		foreach (Transform pool in new[] { level.SimpleObstacle, level.MediumObstacle, level.HardObstacle, level.Powerup, level.Collectable, level.ExplosionOnWall, level.LaserBomb })
			for (int i = 0; i < 6; i++)
			{
				GameObject o = Child("obstacle");
				o.tag = "Obstacle";
				o.AddComponent<ObstacleCtrl>();
				o.transform.parent = pool;
			}
		for (int i = 0; i < 10; i++) Child("trash").transform.parent = level.TrashSimple;
		root.SetActive(true);
	}

	static Config.PersuitConf[] Conf(float from, float to)
	{
		return new[] { new Config.PersuitConf { Speed = from, Length = 0, Done = true }, new Config.PersuitConf { Speed = to, Length = 500 } };
	}

	GameObject Child(string name)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = root.transform;
		return g;
	}

	T Make<T>(string name) where T : Component
	{
		return (T)Make(typeof(T), name);
	}

	Component Make(Type t, string name)
	{
		Component c = Child(name).AddComponent(t);
		Fill(c, 4);
		return c;
	}

	T Get<T>() where T : Component
	{
		return (T)Get(typeof(T));
	}

	Component Get(Type t)
	{
		if (!shared.TryGetValue(t, out Component c))
		{
			c = Child(t.Name).AddComponent(t);
			shared[t] = c;
			Fill(c, 4);
		}
		return c;
	}

	// Fills null fields but those of the owner's own type (no links to itself): components are shared by type, arrays get eight elements, serializable
	// classes are made and filled in turn.
	T Fill<T>(T o, int depth)
	{
		if (depth < 0) return o;
		foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.IsInitOnly || f.FieldType == o.GetType() || f.FieldType.GetElementType() == o.GetType() || f.GetValue(o) != null && !(f.GetValue(o) is Array a && a.Length == 0)) continue;
			object v = Value(f.FieldType, f.Name, depth);
			if (v != null) f.SetValue(o, v);
		}
		return o;
	}

	object Value(Type t, string name, int depth)
	{
		if (t == typeof(GameObject)) return Child(name);
		if (t == typeof(Transform)) return Child(name).transform;
		if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) return typeof(MonoBehaviour).IsAssignableFrom(t) ? Get(t) : Child(name).AddComponent(t);
		if (t == typeof(string)) return "";
		if (t == typeof(AudioClip)) return new AudioClip();
		if (t.IsArray)
		{
			Type e = t.GetElementType();
			Array arr = Array.CreateInstance(e, 8);
			for (int i = 0; i < 8 && !e.IsValueType; i++) arr.SetValue(e == typeof(string) ? name + i : Value(e, name + i, depth - 1), i);
			return arr;
		}
		if (t.IsClass && t.IsSerializable && !typeof(UnityEngine.Object).IsAssignableFrom(t) && t != typeof(string) && t.GetConstructor(Type.EmptyTypes) != null)
			return Fill(Activator.CreateInstance(t), depth - 1);
		return null;
	}

	// The scene starts (PlayerBeh.Start loads the level's pools and enters the main menu), then the tutorials count as done and Play is pressed.
	void StartRun()
	{
		Assert.True(Driver.RunUntil(() => !player.HUD.IgnoreInputAtStart, 100));
		player.AllTutorialsFinished = true;
		player.HUD.ButtonFunction("Play");
	}

	// An obstacle to swipe left, as the player's trigger hands it over.
	ObstacleCtrl LeftObstacle()
	{
		ObstacleCtrl o = Make<ObstacleCtrl>("obstacle");
		o.Left = true;
		o.Obstacles = new[] { new ObstacleCtrl.ObstacleVariant { anim = Child("obstacle anim").AddComponent<Animation>(), EnemyTrigger = Child("trap") } };
		o.ChangeUsed(true);
		return o;
	}

	[Fact]
	public void RunStartsWithThreeChasersAndLaysTheTrackAhead()
	{
		StartRun();
		Assert.True(player.Playing);
		foreach (PlayerBeh.PersuitElement p in player.Persuits)
		{
			Assert.Equal(10, p.PersuitBeh.EnemyHP);
			Assert.True(p.PersuitBeh.AllEnemys.gameObject.activeSelf);
		}
		Assert.False(player.HUD.LightRandom.Lamp.enabled);
		Driver.Run(30);
		Assert.True(player.RunnedDistance > 0);
		// The level lays pieces and obstacles ahead as the player advances.
		LevelBeh level = player.Level;
		Driver.Run(120);
		float z = player.transform.position.z;
		Assert.True(level.stageCount > 5);
		Assert.Contains(level.LastUsedPeaces, p => p.Next.position.z > z + 3);
		Assert.Contains(level.LastUsedObstacles, o => o && o.transform.position.z > z);
	}

	// The first window of the collectable table is rolled like the later ones: a sure chance lays rations ahead.
	[Fact]
	public void RationsAreLaidInTheFirstCollectableWindow()
	{
		player.Konfig.CollectableConfig = new[] { new Config.CollectableConf { ChanceBegin = 100, ChanceEnd = 100, Length = 10000 } };
		// No turn is laid in the window: it would hold the level until the player swipes through it.
		player.Konfig.StartTutnsAfter = 100;
		StartRun();
		Assert.True(Driver.RunUntil(() => player.Level.LastUsedCollectable, 600));
		Assert.True(player.Level.LastUsedCollectable.transform.position.z > player.transform.position.z);
	}

	[Fact]
	public void SwipePassesObstacleAndLaysTrapThatTripsChaser()
	{
		StartRun();
		ObstacleCtrl o = player.CurrentObstacle = LeftObstacle();
		// A touch beginning on the touchpad claims finger 0 (set here: the stand-in's raycasts hit nothing);
		// its drag of over 25 px goes through Hud.TouchControler as a swipe.
		player.HUD.HudFingerID = 0;
		player.HUD.GUIID = 0;
		Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = new Vector2(60, 0), deltaPosition = new Vector2(60, 0) } };
		Driver.Frame();
		Assert.True(o.Used);
		Assert.True(o.Obstacles[0].EnemyTrigger.activeSelf);
		Assert.Equal(-1, player.HUD.HudFingerID);

		PersuitTriggerControl chaser = player.Persuits[0].PersuitBeh;
		player.Persuits[0].persuitClose = 0.6f;
		BoxCollider trap = o.Obstacles[0].EnemyTrigger.AddComponent<BoxCollider>();
		trap.gameObject.tag = "EnemyTrap";
		chaser.SendMessage("OnTriggerEnter", trap);
		Assert.Equal(6, chaser.EnemyHP);
		Assert.True(player.Persuits[0].persuitClose < 0.6f);
		Assert.False(trap.enabled);
	}

	// A corner taken with a swipe ends with the turn's flags cleared: the next tap fires the shotgun.
	[Fact]
	public void CornerTakenWithASwipeLetsTheNextShotFire()
	{
		player.Konfig.StartTutnsAfter = 100;
		StartRun();
		Driver.Run(120);
		// The end of a piece ahead turns left, and the turn's trigger hands the corner to the player.
		Transform corner = null;
		foreach (Transform w in player.WayPoints)
			if (w && w.position.z > player.CameraPivot.position.z + 1 && (!corner || w.position.z < corner.position.z)) corner = w;
		corner.rotation = Quaternion.Euler(0, -90, 0);
		GameObject trigger = Child("turn");
		trigger.tag = "TurnLeftTrigger";
		player.SendMessage("OnTriggerEnter", trigger.AddComponent<BoxCollider>());
		player.HUD.SwipeRight();
		Assert.True(Driver.RunUntil(() => player.turning, 200));
		Assert.True(Driver.RunUntil(() => !player.turning && !player.Camturning, 300));

		player.HaveShootGun = true;
		player.HUD.InputFinishEvent();
		Assert.True(player.ShootGun.isActive());
		Assert.False(player.HUD.BuforGun);
	}

	// The door's cutscene takes the controls; its exit hands them back: an obstacle after it is swiped past.
	[Fact]
	public void DoorExitGivesTheSwipesBackForTheNextObstacle()
	{
		StartRun();
		Driver.Run(30);
		GameObject door = Child("door");
		door.tag = "DoorLocation";
		Fill(door.AddComponent<DoorsLocationBeh>(), 1);
		player.SendMessage("OnTriggerEnter", door.AddComponent<BoxCollider>());
		Assert.True(player.Cutscene);
		Assert.True(Driver.RunUntil(() => !player.Cutscene, 600));
		GameObject exit = Child("door exit");
		exit.tag = "DoorExit";
		player.SendMessage("OnTriggerEnter", exit.AddComponent<BoxCollider>());

		ObstacleCtrl o = player.CurrentObstacle = LeftObstacle();
		player.HUD.SwipeLeft();
		Assert.True(o.Used);
	}

	[Fact]
	public void ShotEnemyLosesHitPointsThenDiesAndIsReplaced()
	{
		StartRun();
		PersuitTriggerControl chaser = player.Persuits[1].PersuitBeh;
		EnemyHitFX first = chaser.AllEnemys;
		player.EnemyMgr.NewShoot();
		chaser.DealDMG(1, 4, false, string.Empty, 0f);
		Assert.Equal(6, chaser.EnemyHP);
		Assert.False(chaser.EnemyDeath);
		chaser.DealDMG(1, 8, false, string.Empty, 0f);
		Assert.True(chaser.EnemyDeath);
		Assert.Equal(1, player.HUD.ZombiesKilled);
		Assert.Equal(1, player.EnemyMgr.KillsInShoot[0]);
		Assert.True(Driver.RunUntil(() => chaser.EnemyHP == 10, 200));
		Assert.NotSame(first, chaser.AllEnemys);
	}

	[Fact]
	public void CaughtPlayerPaysForSecondChanceAndRunGoesOn()
	{
		StartRun();
		Driver.Run(2);
		player.PersuitCullDown = 0;
		player.persuitClose = 1f;
		foreach (PlayerBeh.PersuitElement p in player.Persuits) p.persuitClose = 1f;
		Assert.True(Driver.RunUntil(() => player.HUD.MenuBeh.Screens[0].activeSelf, 200));
		Assert.True(player.Catched);
		Assert.All(player.Persuits, p => Assert.True(p.PersuitBeh.KillPlayer));
		Assert.Equal(0, player.HUD.MenuBeh.LastMenuId);

		// Paid with rations, the screen's bat flight gives the second chance; the hero's recovery
		// clip reaching its event lets the run go on.
		player.Data.AddCoins((int)player.Konfig.SecondChancePrices.x);
		player.HUD.MenuBeh.RunFunction("SecoundChanceAnim");
		Assert.Equal(1, PreviewLabs.PlayerPrefs.GetInt("SecondChanceCount", 0));
		Assert.True(Driver.RunUntil(() => player.SeccoundChance, 200));
		Driver.Run(100);
		Assert.True(player.SeccoundChance);
		player.HeroAnimEvent.SendMessage("StartSecond", null);
		Assert.True(Driver.RunUntil(() => !player.SeccoundChance, 300));
		float distance = player.RunnedDistance;
		Driver.Run(30);
		Assert.True(player.Playing);
		Assert.True(player.RunnedDistance > distance);
	}

	[Fact]
	public void BossIsShownAndItsBarFollowsItsHitPoints()
	{
		StartRun();
		player.BossBeh.SpawnBoss();
		BossHpBar bar = player.HUD.BossHp;
		Assert.True(bar.gameObject.activeSelf);
		Assert.Equal(1f, bar.Fill.localScale.x);
		player.EnemyMgr.NewShoot();
		player.BossBeh.DealDMG(150, BossControler.DamageType.Gun);
		Assert.Equal(0.75f, bar.Fill.localScale.x, 3);
		player.BossBeh.DealDMG(600, BossControler.DamageType.Gun);
		Assert.False(bar.gameObject.activeSelf);
		Assert.False(player.BossBeh.Boss);
	}

	[Fact]
	public void BossComesOnceTheRunReachesItsDistance()
	{
		StartRun();
		player.Konfig.BossDistanceNeed = 100;
		player.RunnedDistance = 50;
		Assert.False(player.SoonWillBeBoss(7));
		player.RunnedDistance = 95;
		Assert.True(player.SoonWillBeBoss(7));
		player.BossBeh.SpawnBoss();
		Assert.False(player.SoonWillBeBoss(7));
	}

	[Fact]
	public void EmptiedGunIsThrownAndComesBackHidden()
	{
		StartRun();
		powerupRenderers gun = player.Gun;
		gun.ChangeRenderers(true);
		Driver.Frame();
		Assert.False(gun.isActive());
		Driver.Run(10);
		Assert.NotEqual(Vector3.zero, gun.transform.localPosition);
		Driver.Run(30);
		Assert.Equal(Vector3.zero, gun.transform.localPosition);
		Assert.False(gun.renderers[0].enabled);
	}

	[Fact]
	public void PauseStopsTimeResumeRestartsItAndQuitRollsTheRunBack()
	{
		// The first run (tutorials unfinished) starts from Survivors, which snapshots the hero's totals.
		Assert.True(Driver.RunUntil(() => !player.HUD.IgnoreInputAtStart, 100));
		player.HUD.ButtonFunction("Survivors");
		Assert.True(player.Playing);
		string overturns = StoryConfig.GameSave + player.HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[0] + "_OverturnInTotal";
		player.CurrentObstacle = LeftObstacle();
		player.HUD.SwipeLeft();
		Assert.Equal(1, PreviewLabs.PlayerPrefs.GetInt(overturns, 0));

		Menu menu = player.HUD.MenuBeh;
		player.HUD.ButtonFunction("Pause");
		Driver.Run(15);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(menu.Screens[9].activeSelf);
		menu.RunFunction("PauseResume");
		Assert.True(Driver.RunUntil(() => Time.timeScale == 1f, 100));
		Assert.False(menu.Screens[9].activeSelf);

		player.HUD.ButtonFunction("Pause");
		Driver.Run(15);
		menu.RunFunction("PauseReturn");
		Assert.False(player.Playing);
		Assert.Equal(0, PreviewLabs.PlayerPrefs.GetInt(overturns, 0));
	}

	[Fact]
	public void BezierGivesItsEndsAndHeadingAndSpeedsShapeProgress()
	{
		TurnBezierPath path = Make<TurnBezierPath>("bezier");
		Vector3[] at = { Vector3.zero, Vector3.forward, Vector3.forward + Vector3.left, Vector3.forward * 1 + Vector3.left * 2 };
		for (int i = 0; i < 4; i++) { path.Points[i] = Child("p" + i).transform; path.Points[i].position = at[i]; }
		Assert.Equal(Vector3.zero, path.GetBezierPoint(0));
		Assert.Equal(at[3], path.GetBezierPoint(1));
		Assert.Equal(-90f, path.ObjectRotation, 2);
		path.StartSpeed = 1;
		path.EndSpeed = 3;
		Assert.Equal(0.375f, path.GetLerpBasedOnSpeeds(0.5f), 4);
		Assert.Equal(1f, path.GetLerpBasedOnSpeeds(1f), 4);
	}
}
