/*
 * Resets the player between runs and handles weapon pickups and pursuer pushback. ReturnToMenu
 * sets the fields, transforms, pursuers, Done flags and HUD elements a run touches back to their
 * menu values and saves the totals. PersuitSlowDown and PersuitTrapSlowDown push the boss or
 * pursuers back by lowering their closeness values, clamped to MaxFarOverDistance..1. The three
 * Collect methods make the picked weapon the only one held, load its bullets from the gun level
 * and perk, and raise collection counters. The ShootPower methods decide whether a shot may start
 * and set gunTimer and a ShootActive flag; ShootGunNow clears gunShootActive and applies the
 * pistol's damage, slowdown, stats and ammo use.
 */
using System;
using UnityEngine;

public partial class PlayerBeh : MonoBehaviour
{
    /// <summary>
    /// Resets everything below in one call, so no run value carries into the next run.
    /// </summary>
    public void ReturnToMenu()
    {
        HUD.PlayAfterReturn = false;
        SeccoundChanceBlockGame = false;
        HUD.RoomGlowFx.MoveToFront();
        HUD.HudFx.SetActive(true);
        HUD.LightRandom.Restart();
        EnemyMgr.Restart();

        HUD.UpdateStartingScreen();

        ForceCamPos(1);
        if (PlayerAnimator)
        {
            PlayerAnimator.gameObject.SetActive(true);
            PlayerAnimator.enabled = false;
        }
        PlayerLight.light.enabled = false;
        // The Unity bool test skips destroyed or unassigned entries, which would otherwise throw
        // when disabled.
        foreach (Animator e in enemies)
        {
            if (e)
                e.enabled = false;
        }
        HUD.ZombiesKilled = 0;
        HUD.BuforGun = false;
        CameraAnimator.GetComponent<CameraLookAt>().ReturnToStart();
        // DestroyImmediate removes the component at once rather than at frame end, so a
        // GetComponent later in this frame no longer finds it.
        if (CameraAnimator.GetComponent<WhatIsThat>())
            DestroyImmediate(CameraAnimator.GetComponent<WhatIsThat>());
        PlayerStatus = Status.Stop;

        Catched = false;
        turning = false;
        Camturning = false;

        // Entry 0 of each config array is the base level: the Done loops further down start at 1,
        // so entry 0 keeps its Done value.
        ActualSpeed = Konfig.PlayerConfigs[0].Speed;

        if (PlayerAnimator)
        {
            PlayerAnimator.SetBool("Death", false);
            PlayerAnimator.SetBool("DeathTurn", false);
            PlayerAnimator.Play("Start", 0, 0f);
            PlayerAnimator.speed = 1f;
            CameraAnimator.speed = PlayerAnimator.speed;
            // Puts the model at (0, 0, -3), three units behind the origin the player transform is
            // moved to below.
            PlayerAnimator.transform.position = Vector3.forward * -3;
        }
        Playing = false;
        RunnedDistance = 0;
        // Fog starts one unit nearer when fog is set; both ends shift by AddFogDist(). With fog
        // set and AddFogDist() returning 1, fog runs from 3 to 8.
        if (fog)
        {
            RenderSettings.fogStartDistance = 2 + AddFogDist();
            RenderSettings.fogEndDistance = 7 + AddFogDist();
        }
        else
        {
            RenderSettings.fogStartDistance = 3 + AddFogDist();
            RenderSettings.fogEndDistance = 7 + AddFogDist();
        }

        HaveGun = false;
        HaveShootGun = false;
        HaveSMG = false;
        Gun.Bullets = 0;
        ShootGun.Bullets = 0;
        SMG.Bullets = 0;
        HUD.UpdateGunInfo(0, 0);
        BasketballBat.SetActive(false);
        Cutscene = false;

        SpawningBoss = false;
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;
        CameraPivot.position = Vector3.forward * CamDistanceFromPlayer;
        CameraPivot.rotation = Quaternion.identity;
        CameraPivotDestRotation = Quaternion.identity;

        Touchpad.SetActive(false);

        Level.CleanMap();

        foreach (GameObject g in ElementsToHideWhenStart)
            g.SetActive(true);
        foreach (GameObject g in ElementsToShowWhenStart)
            g.SetActive(false);

        CameraAnimator.Play("Stop", 0, 0f);
        // MaxFarOverDistance is the lower clamp for every closeness value in the slowdown methods
        // below.
        MaxFarOverDistance = Konfig.NearConfigs[0].Speed;
        persuitClose = 0f;
        BossClose = 0f;
        DeathTimer = 0f;
        PersuitCullDown = Konfig.PersuitStartCulldown;
        PersuitSpeed = Konfig.PersuitConfigs[0].Speed;

        // With closeness zeroed, Lerp(-LevelSize.x, -LevelSize.y, 0) gives -LevelSize.x, so each
        // pivot goes to the far end plus its offset. The pursuer is then copied to the pivot's new
        // world position, so the pivot must move first.
        for (int i = 0; i < Persuits.Length; i++)
        {
            Persuits[i].persuitClose = Persuits[i].persuitCloseLerp = Persuits[i].persuitCloseMemory = 0f;
            Persuits[i].PersuitPivot.transform.localPosition =
                new Vector3(0, 0, Mathf.Lerp(-Konfig.LevelSize.x, -Konfig.LevelSize.y, Persuits[i].persuitClose)) +
                Persuits[i].PersuitPivotOffset.localPosition;
            Persuits[i].Persuit.transform.position = Persuits[i].PersuitPivot.transform.position;
            // Chained assignment: the pursuer's rotation is set to identity and that value is also
            // given to the pivot's localRotation.
            Persuits[i].PersuitPivot.transform.localRotation =
                Persuits[i].Persuit.transform.rotation = Quaternion.identity;

            Persuits[i].EnemyTurning = false;
            Persuits[i].EnemyTurnStarted = false;
            Persuits[i].PersuitBeh.KillPlayer = false;
            Persuits[i].PersuitBeh.Restart();
        }

        // Same lerp as the pursuers; BossClose is 0 here, so the boss pivot sits at z =
        // -LevelSize.x.
        BossCloseLerp = BossClose;
        BossPivot.transform.localPosition =
            new Vector3(0, 0, Mathf.Lerp(-Konfig.LevelSize.x, -Konfig.LevelSize.y, BossCloseLerp));

        // Read after transform.position was zeroed, so it holds the reset position, not where the
        // run ended.
        PreviousPositon = transform.position;
        velocity = Vector3.zero;

        SFXManager.ZombieeAmbientFX(persuitClose);

        // Both CancelInvoke calls drop pending scheduled calls by name; CheckDistanceEvents then
        // runs once at once with the reset distance.
        CancelInvoke("CheckDistanceEvents");
        CancelInvoke("GunShootHint");
        CheckDistanceEvents();

        BossBeh.Restart();
        TutorialRunnedDistanceOffset = 0;
        BossTurnCooldown = 0;
        Music.ReturnToMenu();
        Defense = false;
        DefenseTimer = 0f;
        Death = false;
        SeccoundChance = false;
        PlayerEvents[0] = false;
        PlayerEvents[1] = false;
        Reloading = false;
        NeedReload = false;
        ReloadLerp = 0f;
        CanTurnLeft = CanTurnRight = false;
        if (PlayerAnimator)
            PlayerAnimator.SetFloat("Reload", Mathf.SmoothStep(0f, 1f, ReloadLerp));
        SMGShootActive = false;
        gunShootActive = false;
        shootgunShootActive = false;
        LastClassMissionDeath = false;
        CurrentObstacle = null;
        CutsceneAfter = false;
        TutorialShoot = false;
        CanGetGun = false;
        CanGetShootGun = false;
        CanGetSMG = false;
        CanGetDiary = false;
        CanGetCoins = false;
        CanGetBandages = false;
        CanGetPills = false;
        CanGetWater = false;
        HUD.EndFastFadeInOut();
        HUD.CancelInvoke();
        HUD.WeaponTimer = 0f;
        TurnAnimStarted = false;
        TurnedGood = false;
        // Starting at 1 leaves the base entry's Done flag as it is, matching the base speeds read
        // above.
        for (int i = 1; i < Konfig.PersuitConfigs.Length; i++)
            Konfig.PersuitConfigs[i].Done = false;
        for (int i = 1; i < Konfig.PlayerConfigs.Length; i++)
            Konfig.PlayerConfigs[i].Done = false;
        for (int i = 1; i < Konfig.CollectableConfig.Length; i++)
            Konfig.CollectableConfig[i].Done = false;
        for (int i = 1; i < Konfig.Event1CollectableConfig.Length; i++)
            Konfig.Event1CollectableConfig[i].Done = false;

        DefenseBeginDistance = 0f;
        EnemyNormalTurn = false;
        HUD.MenuBeh.MenuMap.ChangeMapPos(2, true, false);
        CancelInvoke("CheckRunMission");
        HUD.MenuBeh.MenuMap.SetPlayers(false, false);
        HUD.MenuBeh.MenuBg.color = new Color(1f, 1f, 1f, 0f);
        HUD.MenuBeh.MenuMap.Story.MissComplNoty.ForceHide();
        HUD.MissionInfo.ForceHide();
        Gun.GetComponent<ThrowGun>().Reset();
        ShootGun.GetComponent<ThrowGun>().Reset();
        SMG.GetComponent<ThrowGun>().Reset();

        // Runs after the counters above are reset and before the hint flag and tutorial state
        // below are written.
        Data.SaveAllTotalData();

        PreviewLabs.PlayerPrefs.SetInt("HintShoot", 0);

        LastClassMission = LastClassMissionComplited = LastClassMissionDeath = LastClassMissionActive = false;
        HUD.Doors.Play(1);
        Music.PauseVolume(false);
        if (AllTutorialsFinished)
            Data.FinishedTutorial();
        HUD.BossHp.Hide();
        // Puts time back to normal speed in case the run ended paused or slowed.
        Time.timeScale = 1;
        HUD.Pause = false;
        TutorialSlowDown = false;
        Data.Event1Finished = false;

        // Only the first call after Firstrun1 is set uses HideFirst; later calls use Hide and also
        // unload assets no longer referenced.
        if (Firstrun1)
        {
            Firstrun1 = false;
            HUD.Summary.HideFirst();
        }
        else
        {
            HUD.Summary.Hide();
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Resets only the boss closeness and pivot with the same formula ReturnToMenu uses, leaving
    /// all other run state alone.
    /// </summary>
    public void ClearPlayersBossData()
    {
        BossClose = 0f;
        BossCloseLerp = BossClose;
        BossPivot.transform.localPosition = new Vector3(0, 0, Mathf.Lerp(-Konfig.LevelSize.x, -Konfig.LevelSize.y, BossCloseLerp));
    }

    /// <summary>
    /// Lowers closeness, where 0 is the far end and 1 the near end of the lerp. A negative procent
    /// raises it. With procent -0.1 and LunchLadyPlayerFail 2, BossClose goes up by 0.2.
    /// </summary>
    public void PersuitSlowDown(float procent, bool gun = false, int ID = -1)
    {
        if (BossBeh.Boss)
        {
            if (procent < 0f)
                BossClose -= procent * Konfig.LunchLadyPlayerFail;
            else
                BossClose -= procent * Konfig.LunchLadySlowDown;

            // Keeps BossClose between MaxFarOverDistance and 1 whichever factor was used.
            BossClose = Mathf.Clamp(BossClose, MaxFarOverDistance, 1f);
        }
        else
        {
            // ID < 0 pushes back every living pursuer by the raw procent: closeness 0.5 with
            // procent 0.2 gives 0.3, or MaxFarOverDistance if that is larger.
            if (ID < 0)
            {
                for (int i = 0; i < Persuits.Length; i++)
                {
                    if (!Persuits[i].PersuitBeh.EnemyDeath)
                    {
                        Persuits[i].persuitClose -= procent;
                        Persuits[i].persuitClose = Mathf.Clamp(Persuits[i].persuitClose, MaxFarOverDistance, 1f);
                    }
                }
                // Returning here skips the WaitForTrap logic, so a group slowdown never changes
                // it.
                return;
            }
        }
        // Reached for the boss case and for a single targeted pursuer. With the boss active and ID
        // left at -1, a trap or gun hit only clears WaitForTrap; callers that pass gun=true
        // always give a target ID. Without a trap or gun the slowdown is deferred by raising
        // WaitForTrap instead of applied.
        if (inTrap || gun)
        {
            WaitForTrap = false;
            // With the boss active and a valid ID, both BossClose above and this pursuer are
            // lowered by one call.
            if (ID >= 0)
            {
                Persuits[ID].persuitClose -= procent;
                Persuits[ID].persuitClose = Mathf.Clamp(Persuits[ID].persuitClose, MaxFarOverDistance, 1f);
            }
        }
        else
            WaitForTrap = true;
    }

    /// <summary>
    /// Applies the slowdown to one pursuer with no boss, inTrap or gun check; ID must be a valid
    /// index into Persuits.
    /// </summary>
    public void PersuitTrapSlowDown(float procent, int ID)
    {
        WaitForTrap = false;
        Persuits[ID].persuitClose -= procent;
        Persuits[ID].persuitClose = Mathf.Clamp(Persuits[ID].persuitClose, MaxFarOverDistance, 1f);
    }

    /// <summary>
    /// dir 0 to 3 choose the down, left, right and up collect animation with a 0.1 s crossfade from
    /// the clip's start. Any other value plays no animation but still plays the sound.
    /// </summary>
    public void CollectCoin(int dir = 0)
    {
        switch (dir)
        {
            case 0:
                PlayerAnimator.CrossFade("CollectDown", 0.1f, 0, 0f);
                break;
            case 1:
                PlayerAnimator.CrossFade("CollectLeft", 0.1f, 0, 0f);
                break;
            case 2:
                PlayerAnimator.CrossFade("CollectRight", 0.1f, 0, 0f);
                break;
            case 3:
                PlayerAnimator.CrossFade("CollectUp", 0.1f, 0, 0f);
                break;
        }
        SFXManager.PlayerSound(2);
    }

    /// <summary>
    /// All three throw components are reset and the other two weapons emptied, so only the pistol
    /// is held after this.
    /// </summary>
    public void CollectGun(bool IgnoreAnim = false)
    {
        Gun.GetComponent<ThrowGun>().Reset();
        ShootGun.GetComponent<ThrowGun>().Reset();
        SMG.GetComponent<ThrowGun>().Reset();
        SFXManager.PlayerSound(2);
        HaveShootGun = HaveSMG = false;
        ShootGun.Bullets = 0;
        SMG.Bullets = 0;
        HUD.BuforGun = false;
        ShootedBullets = 0;
        ShootedTimer = ShootedCooldown = 0;
        if (!AllTutorialsFinished)
            TutorialTimer = TutorialReactionTimeGun;
        HaveGun = true;
        Music.Gun = true;
        // Bullets come from GunBullets with the level stored under "GunLevel" + GunConfId, 0 when
        // unset; perk 1 adds its GunConfId entry on top.
        Gun.Bullets = Konfig.GunBullets(GunConfId, PreviewLabs.PlayerPrefs.GetInt("GunLevel" + GunConfId, 0));
        if (ActivePerk[1])
            Gun.Bullets += (int)Data.Konfig.Perks[1].Data[GunConfId];
        HUD.UpdateGunInfo(0, Gun.Bullets);
        // With the animation, DefenseBeginDistance is set 4 units ahead: at RunnedDistance 120 it
        // becomes 124. Without it, the weapon is shown at once.
        if (!IgnoreAnim)
        {
            PlayerAnimator.Play("Collect", 0, 0f);
            DefenseBeginDistance = RunnedDistance + 4f;
        }
        else
        {
            Gun.gameObject.SetActive(true);
            Gun.ChangeRenderers(true);
        }
        newGunTarget();
        // Moves GunHold one step toward targetGunHold. At deltaTime 0.02 the lerp factor is 0.08,
        // so it covers 8% of the gap, not all of it.
        PlayerAnimator.SetFloat("GunHold", Mathf.Lerp(PlayerAnimator.GetFloat("GunHold"), targetGunHold, Time.deltaTime * 4f));
        Reloading = NeedReload = false;
        ReloadLerp = 0f;
        // SmoothStep(0, 1, 0) is 0, so the animator's Reload value goes back to its start.
        PlayerAnimator.SetFloat("Reload", Mathf.SmoothStep(0f, 1f, ReloadLerp));
        SMGShootActive = gunShootActive = shootgunShootActive = false;
        HUD.BuforGun = false;
        CancelInvoke("GunShootHint");
        HUD.Stats.GunCollected(GunConfId);
        // One global float counter, then two per-hero int counters keyed by GameSave and the
        // selected hero's name.
        PreviewLabs.PlayerPrefs.SetFloat("GunsCollected", PreviewLabs.PlayerPrefs.GetFloat("GunsCollected") + 1);
        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_GunsCollectedInOne", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_GunsCollectedInOne", 0) + 1);
        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_GunsCollectedInTotal", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_GunsCollectedInTotal", 0) + 1);
    }

    /// <summary>
    /// Same steps as CollectGun, but keeps the shotgun, also zeroes ShootgunBulletsShooted and
    /// reports slot 1 to the HUD.
    /// </summary>
    public void CollectShootGun(bool IgnoreAnim = false)
    {
        ShootGun.GetComponent<ThrowGun>().Reset();
        Gun.GetComponent<ThrowGun>().Reset();
        SMG.GetComponent<ThrowGun>().Reset();
        SFXManager.PlayerSound(2);
        HaveGun = HaveSMG = false;
        Gun.Bullets = SMG.Bullets = 0;
        HUD.BuforGun = false;
        ShootedBullets = 0;
        ShootedTimer = ShootedCooldown = 0;
        ShootgunBulletsShooted = 0;
        if (!AllTutorialsFinished)
            TutorialTimer = TutorialReactionTimeGun;
        HaveShootGun = true;
        Music.Gun = true;
        // Bullets use the same GunBullets call and GunConfId key as the pistol.
        ShootGun.Bullets = Konfig.GunBullets(GunConfId, PreviewLabs.PlayerPrefs.GetInt("GunLevel" + GunConfId, 0));
        if (ActivePerk[1])
            ShootGun.Bullets += (int)Data.Konfig.Perks[1].Data[GunConfId];
        HUD.UpdateGunInfo(1, ShootGun.Bullets);
        if (!IgnoreAnim)
        {
            PlayerAnimator.Play("Collect", 0, 0f);
            DefenseBeginDistance = RunnedDistance + 4f;
        }
        else
        {
            ShootGun.gameObject.SetActive(true);
            ShootGun.ChangeRenderers(true);
        }
        newGunTarget();
        PlayerAnimator.SetFloat("GunHold", Mathf.Lerp(PlayerAnimator.GetFloat("GunHold"), targetGunHold, Time.deltaTime * 4f));
        Reloading = NeedReload = false;
        ReloadLerp = 0f;
        PlayerAnimator.SetFloat("Reload", Mathf.SmoothStep(0f, 1f, ReloadLerp));
        SMGShootActive = gunShootActive = shootgunShootActive = false;
        HUD.BuforGun = false;
        HUD.Stats.GunCollected(GunConfId);
        PreviewLabs.PlayerPrefs.SetFloat("GunsCollected", PreviewLabs.PlayerPrefs.GetFloat("GunsCollected") + 1);
        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_GunsCollectedInOne", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_GunsCollectedInOne", 0) + 1);
        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_GunsCollectedInTotal", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_GunsCollectedInTotal", 0) + 1);
    }

    /// <summary>
    /// Same steps as CollectGun, keeping the SMG and reporting slot 2 to the HUD.
    /// </summary>
    public void CollectSMG(bool IgnoreAnim = false)
    {
        ShootGun.GetComponent<ThrowGun>().Reset();
        Gun.GetComponent<ThrowGun>().Reset();
        SMG.GetComponent<ThrowGun>().Reset();
        SFXManager.PlayerSound(2);
        HaveGun = HaveShootGun = false;
        Gun.Bullets = ShootGun.Bullets = 0;
        HUD.BuforGun = false;
        ShootedBullets = 0;
        ShootedTimer = ShootedCooldown = 0;
        if (!AllTutorialsFinished)
            TutorialTimer = TutorialReactionTimeGun;
        HaveSMG = true;
        Music.Gun = true;
        SMG.Bullets = Konfig.GunBullets(GunConfId, PreviewLabs.PlayerPrefs.GetInt("GunLevel" + GunConfId, 0));
        if (ActivePerk[1])
            SMG.Bullets += (int)Data.Konfig.Perks[1].Data[GunConfId];
        HUD.UpdateGunInfo(2, SMG.Bullets);
        if (!IgnoreAnim)
        {
            PlayerAnimator.Play("Collect", 0, 0f);
            DefenseBeginDistance = RunnedDistance + 4f;
        }
        else
        {
            SMG.gameObject.SetActive(true);
            SMG.ChangeRenderers(true);
        }
        newGunTarget();
        PlayerAnimator.SetFloat("GunHold", Mathf.Lerp(PlayerAnimator.GetFloat("GunHold"), targetGunHold, Time.deltaTime * 4f));
        Reloading = NeedReload = false;
        ReloadLerp = 0f;
        PlayerAnimator.SetFloat("Reload", Mathf.SmoothStep(0f, 1f, ReloadLerp));
        SMGShootActive = gunShootActive = shootgunShootActive = false;
        HUD.BuforGun = false;
        HUD.Stats.GunCollected(GunConfId);
        PreviewLabs.PlayerPrefs.SetFloat("GunsCollected", PreviewLabs.PlayerPrefs.GetFloat("GunsCollected") + 1);
        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_GunsCollectedInOne", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_GunsCollectedInOne", 0) + 1);
        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_GunsCollectedInTotal", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_GunsCollectedInTotal", 0) + 1);
    }

    /// <summary>
    /// Returns true only when a pistol shot was started; each false return leaves gunTimer and the
    /// flags unchanged.
    /// </summary>
    public bool ShootPowerGun()
    {
        if (gunShootActive || TurnAnimStarted)
            return false;

        // Base layer must be in Run, Blend Tree or Collect, so a shot cannot start during other
        // animations.
        if (!(PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Run") || PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Blend Tree") || PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Collect")))
            return false;
        if (Gun.Bullets <= 0)
            return false;
        // The last bullet gets 0.52 when gunTimer has run out and 0.42 while it is still running;
        // any other count gets 1.2. With 3 bullets gunTimer becomes 1.2.
        if (Gun.Bullets == 1 && gunTimer <= 0f)
            gunTimer = 0.52f;
        else if (Gun.Bullets == 1)
            gunTimer = 0.42f;
        else
            gunTimer = 1.2f;
        newGunTarget();
        RemoveBlends();
        CancelInvoke("GunShootHint");
        gunShootActive = true;
        Gun.ChangeRenderers(true);
        AddCalories(1f);
        return true;
    }

    public bool ShootPowerShootGun()
    {
        if (shootgunShootActive || TurnAnimStarted)
            return false;

        // No state is both Run and Collect, so the name test is always true and this returns false
        // exactly when layer 0 is in a transition.
        if ((!PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Run") ||
            !PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Collect")) && PlayerAnimator.IsInTransition(0))
            return false;

        // The first call with NeedReload starts the reload and refuses the shot; later calls keep
        // refusing while NeedReload stays set.
        if (NeedReload && !Reloading)
        {
            Reloading = true;
            Debug.LogWarning("Reload");
            return false;
        }
        else if (NeedReload)
            return false;
        // A positive StayTimer on the shotgun blocks the next shot until it runs out.
        if (ShootGun.StayTimer > 0f)
            return false;
        // Both branches give 0.42, so the shotgun always gets the same delay.
        if (gunTimer <= 0f)
            gunTimer = 0.42f;
        else
            gunTimer = 0.42f;
        newGunTarget();
        RemoveBlends();
        shootgunShootActive = true;
        ShootGun.ChangeRenderers(true);
        AddCalories(1f);
        return true;
    }

    /// <summary>
    /// Checks only the active flag and ammo, with no turn or animation state check.
    /// </summary>
    public bool ShootPowerSMG()
    {
        if (SMGShootActive)
            return false;

        if (SMG.Bullets <= 0)
            return false;
        // Past the check above Bullets is always positive, so the choice rests on gunTimer alone:
        // 0.52 if it has run out, else 0.3.
        if (SMG.Bullets > 0 && gunTimer <= 0f)
            gunTimer = 0.52f;
        else
            gunTimer = 0.3f;
        newGunTarget();
        RemoveBlends();
        SMGShootActive = true;
        SMG.ChangeRenderers(true);
        // Adds a tenth of the calories a pistol or shotgun shot adds.
        AddCalories(0.1f);
        return true;
    }

    /// <summary>
    /// With no bullets it only clears gunShootActive, so ShootPowerGun can start a new attempt.
    /// </summary>
    public void ShootGunNow()
    {
        if (Gun.Bullets <= 0)
        {
            gunShootActive = false;
            return;
        }
        EnemyMgr.NewShoot();
        int Dmg = Konfig.GunDmg(GunConfId, PreviewLabs.PlayerPrefs.GetInt("GunLevel" + GunConfId, 0));
        // Damage scales with the target's closeness: Dmg * Range at 0, full Dmg at 1. Dmg 10,
        // Range 0.5 and closeness 0.6 give Lerp(5, 10, 0.6) = 8; the cast truncates.
        Dmg = (int)Mathf.Lerp(Dmg * Konfig.Guns[GunConfId].Range, Dmg, Persuits[targetID].persuitClose);
        bool kill = false;
        if (BossBeh.Boss)
            BossBeh.DealDMG(Dmg, BossControler.DamageType.Gun);
        else
        {
            // kill records that the target was alive before the hit, so the kill sound plays only
            // when this shot took HP to zero or below.
            if (Persuits[targetID].PersuitBeh.EnemyHP > 0)
                kill = true;
            Persuits[targetID].PersuitBeh.DealDMG(1, Dmg, false, string.Empty, 0f);
            if (kill)
                if (Persuits[targetID].PersuitBeh.EnemyHP <= 0)
                    SFXManager.PlayerSound(6);
        }
        // Shot counters are kept apart for the boss, the baseball team and other targets, each per
        // hero and per run and in total.
        if (BossBeh.Boss)
        {
            PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_ShootsLunchInOne", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_ShootsLunchInOne", 0) + 1);
            PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_ShootsLunchInTotal", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_ShootsLunchInTotal", 0) + 1);
        }
        else if (BossBeh.BaseballTeam)
        {
            PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_ShootsBaseballInOne", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_ShootsBaseballInOne", 0) + 1);
            PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_ShootsBaseballInTotal", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_ShootsBaseballInTotal", 0) + 1);
        }
        else
        {
            PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_ShootsInOne", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_ShootsInOne", 0) + 1);
            PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_ShootsInTotal", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_ShootsInTotal", 0) + 1);
        }
        PreviewLabs.PlayerPrefs.SetFloat("BulletsShooted", PreviewLabs.PlayerPrefs.GetFloat("BulletsShooted") + 1);
        // Stores twice the run distance truncated: 37.6 becomes 75.
        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer] + "_LastShootDist", (int)(RunnedDistance * 2f));
        Gun.Bullets--;
        gunShootActive = false;
        Gun.FX.Play();
        Gun.LightFX.Play();
        PlayerAnimator.Play("GunShoot", 1, 0f);
        // The headshot threshold comes from the gun level; perk 0 lowers it, so headshots are
        // counted from a lower closeness.
        float headshoot = Konfig.GunHeadshoot(GunConfId, PreviewLabs.PlayerPrefs.GetInt("GunLevel" + GunConfId, 0));
        if (ActivePerk[0])
            headshoot -= Konfig.Perks[0].Data[GunConfId];
        // Baseball members take the headshot multiplier when at or past the threshold. gun = true
        // with targetID makes PersuitSlowDown apply the single-target branch.
        if (Persuits[targetID].PersuitBeh.BaseballTeamMember)
        {
            if (Persuits[targetID].persuitClose >= headshoot)
                PersuitSlowDown(Konfig.Guns[GunConfId].SlowDown * Konfig.BaseballHeadshootSlowdown, true, targetID);
            else
                PersuitSlowDown(Konfig.Guns[GunConfId].SlowDown * Konfig.BaseballSlowDown, true, targetID);
        }
        else
            PersuitSlowDown(Konfig.Guns[GunConfId].SlowDown, true, targetID);
        Gun.StayTimer = 0.1f;
        newGunTarget();
        SFXManager.PlayPlayerShoot(targetGunHold);
        PlayerAnimator.SetFloat("GunHold", Mathf.Lerp(PlayerAnimator.GetFloat("GunHold"), targetGunHold, Time.deltaTime * 4f));
        // Shots count toward a voice line only while ShootedCooldown is at or below zero; each
        // counted shot also resets ShootedTimer.
        if (ShootedCooldown <= 0f)
        {
            ShootedTimer = Konfig.Guns[GunConfId].ShootVoiceTime;
            ShootedBullets++;
        }
        if (ShootedBullets >= Konfig.Guns[GunConfId].ShootVoiceBullets)
        {
            ShootedBullets = 0;
            // Random.Range(0, 100) returns 0 to 99, and <= includes the chance itself: a chance of
            // 30 plays in 31 of 100 cases.
            if (UnityEngine.Random.Range(0, 100) <= Konfig.Guns[GunConfId].ShootVoiceChance)
            {
                SFXManager.PlayerSound(Konfig.Guns[GunConfId].SoundId);
                ShootedCooldown = Konfig.ShootingVoiceCooldown;
            }
        }
        HUD.UpdateGunInfo(0, Gun.Bullets);
        // The last bullet drops the pistol, ends the gun music, sets a short 0.15 gunTimer and
        // plays the empty sound.
        if (Gun.Bullets <= 0)
        {
            HaveGun = false;
            Music.Gun = false;
            Gun.Bullets = 0;
            gunTimer = 0.15f;
            SFXManager.PlayPlayerNoAmmo();
        }
    }
}
