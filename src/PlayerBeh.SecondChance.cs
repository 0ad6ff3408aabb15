/*
 * Revives the player for a second chance: GiveSecoundChance moves the player and camera back to
 * the turning point after a failed turn, or rebuilds the level otherwise. It then records which
 * pursuer slots still count as active, clears combat, pickup and animation state, and restarts the
 * periodic checks. Last, it picks a revival sequence from the boss flag and the active slots.
 * ForceEnterClassAfterSecond hands the run to the next-class or outro camera sequence and throws
 * away any held guns. The other members save calories, reschedule a shoot hint, log turn state and
 * declare nested data types.
 */
using UnityEngine;

public partial class PlayerBeh : MonoBehaviour
{
	public void GiveSecoundChance()
	{
		CameraLookAt component = CameraAnimator.GetComponent<CameraLookAt>();
		if (PlayerStatus == Status.KillByTurning)
		{
			base.transform.position = TutrningPoint.position;
			// The player is set half a unit along the turning point's right axis: to its left
			// after a left turn, to its right otherwise.
			if (LastTurnLeft)
			{
				base.transform.position -= TutrningPoint.right * 0.5f;
			}
			else
			{
				base.transform.position += TutrningPoint.right * 0.5f;
			}
			CameraPivot.rotation = TutrningPoint.rotation;
			CameraPivotDestRotation = TutrningPoint.rotation;
			// The pivot goes CamDistanceFromPlayer units ahead of CamTutrningPoint, along that
			// point's own forward direction.
			CameraPivot.position = CamTutrningPoint.position + CamTutrningPoint.rotation * Vector3.forward * CamDistanceFromPlayer;
			component.SecoundTurnTransform.parent.rotation = base.transform.rotation;
			Level.WillBeTurn = false;
		}
		else
		{
			PlayerStatus = Status.Standard;
			Level.RebuildLevelForSecond();
		}
		// The array has four slots, and the loop below writes one per Persuits entry, so
		// Persuits.Length must be at most 4.
		SecondActiveEnemys = new bool[4];
		Debug.Log("Second chance conditions: " + BossBeh.Boss + ", " + BossBeh.BaseballTeam);
		// In a boss fight without the baseball team, slots 0 and 3 are marked active whatever the
		// pursuers' state.
		if (BossBeh.Boss && !BossBeh.BaseballTeam)
		{
			SecondActiveEnemys[1] = false;
			SecondActiveEnemys[2] = false;
			SecondActiveEnemys[0] = true;
			SecondActiveEnemys[3] = true;
		}
		else
		{
			for (int i = 0; i < Persuits.Length; i++)
			{
				// A slot counts only if its Unity object tests true (it is not null or destroyed)
				// and its pursuer still has HP above zero.
				if ((bool)enemies[i] && Persuits[i].PersuitBeh.EnemyHP > 0)
				{
					SecondActiveEnemys[i] = true;
				}
				else
				{
					SecondActiveEnemys[i] = false;
				}
			}
		}
		SeccoundChance = true;
		SeccoundChanceBlockGame = false;
		// 1.8 is the default; the revival choice below lowers it to 1 or 1.4 in some cases.
		DeathTimer = 1.8f;
		persuitClose = 0f;
		BossClose = 0f;
		turning = false;
		Camturning = false;
		TurnAnimStarted = false;
		CanTurnLeft = false;
		CanTurnRight = false;
		Defense = false;
		Death = false;
		CameraAnimator.GetComponent<CameraLookAt>().SecoundChanceReturn();
		PlayerAnimator.SetBool("Death", false);
		PlayerAnimator.SetBool("DeathTurn", false);
		// Distance events are checked every second, starting one second from now; CancelInvoke
		// followed by RemoveVoiceLock clears any pending delayed unlock and unlocks at once.
		InvokeRepeating("CheckDistanceEvents", 1f, 1f);
		SFXManager.CancelInvoke("RemoveVoiceLock");
		SFXManager.RemoveVoiceLock();
		SFXManager.DisableAllZombieeClose();
		PlayerAnimator.transform.localPosition = Vector3.zero;
		CameraAnimator.Play("Stop", 0, 0f);
		SecondChanceProgress = 0;
		BasketballBat.SetActive(value: true);
		BasketballBat.GetComponent<powerupRenderers>().ChangeRenderers(show: true);
		Reloading = false;
		NeedReload = false;
		ReloadLerp = 0f;
		PlayerAnimator.SetFloat("Reload", Mathf.SmoothStep(0f, 1f, ReloadLerp));
		TurnedGood = false;
		Catched = false;
		DefenseTimer = 0f;
		PersuitCullDown = 3f;
		LastCollectable = null;
		CanGetCoins = false;
		CanGetBandages = false;
		CanGetPills = false;
		CanGetWater = false;
		CanGetGun = false;
		CanGetShootGun = false;
		CanGetSMG = false;
		HUD.BlacknessTexture.color = new Color(0f, 0f, 0f, 0f);
		SMGShootActive = false;
		gunShootActive = false;
		shootgunShootActive = false;
		HUD.BuforGun = false;
		HaveGun = false;
		HaveShootGun = false;
		HaveSMG = false;
		Gun.ChangeRenderers(show: false);
		ShootGun.ChangeRenderers(show: false);
		SMG.ChangeRenderers(show: false);
		Gun.GetComponent<ThrowGun>().Reset();
		ShootGun.GetComponent<ThrowGun>().Reset();
		SMG.GetComponent<ThrowGun>().Reset();
		CheckIfDistanceEventsComplited();
		HUD.UpdateGunInfo(0, 0);
		Music.StartSecondChance();
		// The run mission is rechecked every 0.4 seconds from now on.
		InvokeRepeating("CheckRunMission", 0.4f, 0.4f);
		for (int i = 0; i < Persuits.Length; i++)
		{
			Persuits[i].persuitClose = 0f;
			Persuits[i].persuitCloseLerp = 0f;
			Persuits[i].PersuitBeh.KillPlayer = false;
			Persuits[i].PersuitBeh.EnemyKillPlayerAnim = false;
			// Outside boss fights, each active pursuer is moved onto the player's animator
			// position.
			if (SecondActiveEnemys[i] && !BossBeh.Boss)
			{
				enemies[i].transform.position = PlayerAnimator.transform.position;
			}
		}
		// If a boss is present, the boss handles the revival. Otherwise, an active slot 1 takes a
		// 10000-damage hit with the "secondchance_death_left" tag. If neither slot 0 nor slot 2 is
		// active, the player plays a revival animation at once. In every other case DeathTimer is
		// just set to 1.4.
		if (PlayerStatus == Status.KillByTurning)
		{
			if (BossBeh.Boss)
			{
				BossBeh.KillSecondChance();
			}
			else if (SecondActiveEnemys[1])
			{
				Persuits[1].PersuitBeh.SecoundChance = true;
				Persuits[1].PersuitBeh.DealDMG(0, 10000, true, "secondchance_death_left", 0f);
			}
			else if (!SecondActiveEnemys[0] && !SecondActiveEnemys[2])
			{
				DeathTimer = 1f;
				// Progress 2 goes with the direct revival animation and a one-second timer.
				SecondChanceProgress = 2;
				if (BossBeh.Boss)
				{
					BossBeh.KillSecondChance();
				}
				if (LastTurnLeft)
				{
					PlayerAnimator.Play("secondChanceTurn_mir", 0, 0f);
				}
				else
				{
					PlayerAnimator.Play("secondChanceTurn", 0, 0f);
				}
				base.transform.position = TutrningPoint.position;
				base.transform.rotation = TutrningPoint.rotation;
				// With DeathTimer at 1, Lerp(1, 0, 1) gives alpha 0, so the black overlay is fully
				// clear.
				HUD.BlacknessTexture.color = new Color(0f, 0f, 0f, Mathf.Lerp(1f, 0f, DeathTimer));
			}
			else
			{
				DeathTimer = 1.4f;
			}
		}
		else if (BossBeh.Boss)
		{
			BossBeh.KillSecondChance();
		}
		else if (SecondActiveEnemys[1])
		{
			Persuits[1].PersuitBeh.SecoundChance = true;
			Persuits[1].PersuitBeh.DealDMG(0, 10000, true, "secondchance_death_left", 0f);
		}
		else if (!SecondActiveEnemys[0] && !SecondActiveEnemys[2])
		{
			DeathTimer = 1f;
			SecondChanceProgress = 2;
			if (BossBeh.Boss)
			{
				BossBeh.KillSecondChance();
			}
			PlayerAnimator.Play("secondChanceStraight", 0, 0f);
			HUD.BlacknessTexture.color = new Color(0f, 0f, 0f, Mathf.Lerp(1f, 0f, DeathTimer));
		}
		else
		{
			DeathTimer = 1.4f;
		}
	}

	public void CheckRunMission()
	{
		// The mission check gets both the selected hero's index and that hero's name from the
		// story's name table.
		HUD.MenuBeh.MenuMap.Story.CheckMission(SelPlayer, HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]);
		HUD.MenuBeh.MenuMap.UpdateRealtimeDesc(false);
	}

	/// <summary>
	/// While a turn is under way or possible, the hint is retried after the current hint config's
	/// HintShoot delay plus 0.5 seconds. While defending, or while the first tutorial is shown, it
	/// is retried after 0.75 seconds. Otherwise tutorial 6 is shown.
	/// </summary>
	private void GunShootHint()
	{
		if (turning || Camturning || CanTurnLeft || CanTurnRight)
		{
			Invoke("GunShootHint", Konfig.HintsConfigs[Konfig.HintClassId].HintShoot + 0.5f);
		}
		else if (Defense || HUD.Tutorials[0].activeInHierarchy)
		{
			Invoke("GunShootHint", 0.75f);
		}
		else
		{
			ShowTutorial(6);
		}
	}

	/// <summary>
	/// The amount is scaled by 0.3 before saving; for example, 5 becomes 1.5. The float total is
	/// keyed by the "SelectedPlayer" pref index, while the two per-hero counters use SelPlayer's
	/// name and add only the truncated integer, here 1.
	/// </summary>
	public void AddCalories(float num)
	{
		int @int = PreviewLabs.PlayerPrefs.GetInt("SelectedPlayer", 0);
		num *= 0.3f;
		PreviewLabs.PlayerPrefs.SetFloat("Kalories" + @int, PreviewLabs.PlayerPrefs.GetFloat("Kalories" + @int, 0f) + num);
		PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_KaloriesInOne", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_KaloriesInOne", 0) + (int)num);
		PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_KaloriesInTotal", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_KaloriesInTotal", 0) + (int)num);
	}

	public void DebugTurnOptions()
	{
		// Builds one multi-line warning of the flags that gate turning; the enemy-turn fields come
		// only from Persuits[0].
		string text = string.Empty;
		text = text + " Status: " + PlayerStatus;
		text = text + "\n Catched: " + Catched;
		text = text + "\n TurnAnimStarted: " + TurnAnimStarted;
		text = text + "\n Defense: " + Defense;
		text = text + "\n TutorialTurn: " + TutorialTurn;
		text = text + "\n BossBeh.Boss: " + BossBeh.Boss;
		text = text + "\n HaveGun: " + (HaveGun || HaveShootGun || HaveSMG);
		text = text + "\n Death: " + Death;
		text = text + "\n CameraAnimator.enabled: " + CameraAnimator.enabled;
		text = text + "\n SeccoundChance: " + SeccoundChance;
		text = text + "\n persuitClose: " + persuitClose;
		text = text + "\n turning: " + turning;
		text = text + "\n CamTurning: " + Camturning;
		text = text + "\n TurnedGood: " + TurnedGood;
		text = text + "\n PersuitCullDown: " + PersuitCullDown;
		text = text + "\n EnemyTurning: " + Persuits[0].EnemyTurning;
		text = text + "\n EnemyTurnStarted: " + Persuits[0].EnemyTurnStarted;
		Debug.LogWarning(text);
	}

	public void ForceEnterClassAfterSecond()
	{
		CameraLookAt component = CameraAnimator.GetComponent<CameraLookAt>();
		RemoveTutorial();
		if (BossBeh.Boss)
		{
			// 0.99 puts the boss, or in other cases the pursuer, almost fully close.
			BossClose = 0.99f;
		}
		else
		{
			persuitClose = 0.99f;
		}
		// The camera pivot is placed 1.210011 units ahead of the player.
		CameraPivot.position = base.transform.position + base.transform.forward * 1.210011f;
		Catched = false;
		PlayerStatus = Status.Standard;
		// The fog runs from 1 to 4 units, each pushed out by up to 0.1 through AddFogDist.
		RenderSettings.fogStartDistance = 1f + AddFogDist();
		RenderSettings.fogEndDistance = 4f + AddFogDist();
		// On the last class the outro starts with the hero's finished-class result; otherwise the
		// camera moves on to the next class with a value of 1.
		if (HUD.MenuBeh.MenuMap.Story.IsLastClass())
		{
			component.StartOutro(SelPlayer, HUD.MenuBeh.MenuMap.Story.HeroFinishedClass());
		}
		else
		{
			component.StartReachNextClass(SelPlayer, 1f);
		}
		LastClassMissionActive = true;
		EyesFX.Stop();
		FarDebug.localPosition = Vector3.forward * 4f;
		// Each held weapon is emptied, thrown to the right, backward and slightly up, and its gun
		// music flag cleared.
		if (HaveGun)
		{
			HaveGun = false;
			Music.Gun = false;
			Gun.Bullets = 0;
			gunTimer = 0.15f;
			Gun.GetComponent<ThrowGun>().Throw(base.transform.right - base.transform.forward * 1f + Vector3.up * 0.4f, 0.23f);
			PlayerAnimator.CrossFade("GunThrowAway", 0.2f, 1, 0f);
			RemoveBlends();
		}
		if (HaveShootGun)
		{
			HaveShootGun = false;
			Music.Gun = false;
			ShootGun.Bullets = 0;
			gunTimer = 0.15f;
			NeedReload = false;
			Reloading = false;
			ShootGun.GetComponent<ThrowGun>().Throw(base.transform.right - base.transform.forward * 1f + Vector3.up * 0.4f, 0.23f);
			PlayerAnimator.CrossFade("GunThrowAway", 0.1f, 1, 0f);
			RemoveBlends();
		}
		if (HaveSMG)
		{
			HaveSMG = false;
			Music.Gun = false;
			SMG.Bullets = 0;
			gunTimer = 0.15f;
			SMG.GetComponent<ThrowGun>().Throw(base.transform.right - base.transform.forward * 1f + Vector3.up * 0.4f, 0.23f);
			PlayerAnimator.CrossFade("GunThrowAway", 0.1f, 1, 0f);
			RemoveBlends();
		}
		HUD.UpdateGunInfo(0, 0);
	}

	/// <summary>
	/// The result is 0.1 when savedProp is 0 and 0 when it is 1 or more, because Lerp clamps its
	/// factor; 0.5 gives 0.05.
	/// </summary>
	private float AddFogDist()
	{
		return Mathf.Lerp(0.1f, 0f, savedProp);
	}

	[System.Serializable]
	public class Hero
	{
		public string Name;

		public string[] SkinNames;

		public SpriteRenderer HudSelection;
	}

	[System.Serializable]
	public class PersuitElement
	{
		public PersuitTriggerControl PersuitBeh;

		public Transform PersuitPivot;

		public Transform PersuitPivotOffset;

		public Transform Persuit;

		public float persuitClose;

		public float persuitCloseLerp;

		public float persuitCloseMemory;

		public float PersuitMaxSpeed;

		public bool PersutiFarAway;

		public float PersuitCullDown;

		public bool EnemyTurning;

		public Quaternion EnemyTurnStartRotation;

		public Quaternion EnemyTurnEndRotation;

		public Vector3 EnemyTurnStartPosition;

		public Vector3 EnemyTurnEndPosition;

		public float EnemyTurnLerp;

		public bool EnemyTurnStarted;

		public bool EnemyTurnDirLeft;

		public float EnemyStartCulldown;

		public float UpdatePoseCulldown;

		public bool IsClose;
	}

	/// <summary>
	/// GiveSecoundChance chooses between turn-death and straight revival by testing for
	/// KillByTurning.
	/// </summary>
	public enum Status
	{
		Standard = 0,
		Stop = 1,
		Turning = 2,
		KillByTurning = 3,
		Defend = 4,
		TutorialTurn = 5
	}
}
