/*
 * Drives the runner's tutorial prompts, per-frame weapon holding and firing, and helpers for the
 * camera, the hero model and the boss-distance events. TutorialFunc and PowerupsBeh run each frame
 * and count timers down with Time.deltaTime. Prompt counters live in PreviewLabs.PlayerPrefs:
 * SetTutorial seeds them, and TutorialFunc reads them to choose which prompt to show. Each shown
 * prompt sets TutorialSlowDown, which RemoveTutorial or ForceRemoveTutorial clears. When the
 * "TutorialTurn" counter is at 0 or less, a final prompt starts TutorialWaitAfter; when that
 * expires, the finishing distance is stored in TutorialRunnedDistanceOffset, which every
 * boss-distance check subtracts. ChangeCharacter rebuilds the hero model and reattaches the shared
 * weapon objects, and UpdateSelectedGun points all three weapon slots at one configured gun.
 */
using PreviewLabs;
using UnityEngine;
using System;

public partial class PlayerBeh : MonoBehaviour
{
    private void TutorialFunc()
    {
        // The wait only runs after the final prompt has set it. On the frame it crosses zero, the
        // tutorial ends, and the return skips prompt selection for that frame.
        if(TutorialWaitAfter > 0.0f) {
            TutorialWaitAfter = TutorialWaitAfter - Time.deltaTime;
            if(TutorialWaitAfter <= 0.0f) {
                AllTutorialsFinished = true;
                Level.CleanLevelCounters();
                // Storing the distance here makes (RunnedDistance - TutorialRunnedDistanceOffset)
                // start at 0 after the tutorial. For example, finishing at 120 means a distance of
                // 150 counts as 30 in the boss checks below.
                TutorialRunnedDistanceOffset = RunnedDistance;
                Level.NextObstacleSpawnDis = 0;
                PreviewLabs.PlayerPrefs.SetInt("TutorialFinishedTimes", (PreviewLabs.PlayerPrefs.GetInt("TutorialFinishedTimes", 0) + 1));
                Data.FinishedTutorial();
                return;
            }
        }
        // When this countdown crosses zero, at most one prompt is chosen. With an obstacle ahead,
        // the order is Left, Right, Top, then gun pickup. With no obstacle, it is turn left, turn
        // right, then shoot. Each prompt needs its PlayerPrefs counter above 0, and the first
        // branch that matches wins.
        if(TutorialTimer > 0.0f) {
            TutorialTimer = TutorialTimer - Time.deltaTime;
            if(TutorialTimer <= 0.0f) {
                if(CurrentObstacle != null) {
                    // These arrow indices match the ones ShowTutorial uses for the same flags:
                    // left shows arrow 1 and right shows arrow 0.
                    if(CurrentObstacle.Left && (PreviewLabs.PlayerPrefs.GetInt("TutorialLeft", 0) > 0)) {
                        TutorialLeft = true;
                        TutorialSlowDown = true;
                        HUD.Tutorials[0].GetComponent<TutorialAnimation>().ShowTutorialArrow(1);
                    }
                    else {
                        if(CurrentObstacle.Right && (PreviewLabs.PlayerPrefs.GetInt("TutorialRight", 0) > 0)) {
                            TutorialRight = true;
                            TutorialSlowDown = true;
                            HUD.Tutorials[0].GetComponent<TutorialAnimation>().ShowTutorialArrow(0);
                        }
                        else {
                            if(CurrentObstacle.Top && (PreviewLabs.PlayerPrefs.GetInt("TutorialTop", 0) > 0)) {
                                TutorialUp = true;
                                TutorialSlowDown = true;
                                HUD.Tutorials[0].GetComponent<TutorialAnimation>().ShowTutorialArrow(2);
                            }
                            else {
                                if(CanGetGun && (PreviewLabs.PlayerPrefs.GetInt("TutorialCollect", 0) > 0)) {
                                    TutorialCollect = true;
                                    TutorialSlowDown = true;
                                    HUD.Tutorials[0].GetComponent<TutorialAnimation>().ShowTutorialArrow(3);
                                }
                            }
                        }
                    }
                }
                else {
                    if(CanTurnLeft && (PreviewLabs.PlayerPrefs.GetInt("TutorialTurn", 0) > 0)) {
                        // A turn prompt needs all of the following: the layer-0 state has tagHash
                        // 0, no "ExitTurn" transition is running, and neither the player nor the
                        // camera is already turning. So it only appears while running straight at
                        // a turn point.
                        if(PlayerAnimator.GetCurrentAnimatorStateInfo(0).tagHash == 0) {
                            if((PlayerAnimator.GetAnimatorTransitionInfo(0).IsName("ExitTurn") == false) && (turning == false) && (Camturning == false)) {
                                TutorialTurn = true;
                                TutorialSlowDown = true;
                                HUD.Tutorials[0].GetComponent<TutorialAnimation>().ShowTutorialArrow(4);
                            }
                        }
                    }
                    else {
                        if(CanTurnRight && (PreviewLabs.PlayerPrefs.GetInt("TutorialTurn", 0) > 0)) {
                            if(PlayerAnimator.GetCurrentAnimatorStateInfo(0).tagHash == 0) {
                                if((PlayerAnimator.GetAnimatorTransitionInfo(0).IsName("ExitTurn") == false) && (turning == false) && (Camturning == false)) {
                                    TutorialTurn = true;
                                    TutorialSlowDown = true;
                                    HUD.Tutorials[0].GetComponent<TutorialAnimation>().ShowTutorialArrow(5);
                                }
                            }
                        }
                        else {
                            // Only the shoot prompt uses the second panel, Tutorials[1], with its
                            // TutorialAnimSimple component. The other prompts here use
                            // Tutorials[0].
                            if(HaveGun && (PreviewLabs.PlayerPrefs.GetInt("TutorialShoot", 0) > 0)) {
                                TutorialSlowDown = true;
                                TutorialShoot = true;
                                HUD.Tutorials[1].GetComponent<TutorialAnimSimple>().ShowTutorialArrow(6);
                            }
                        }
                    }
                }
            }
            // This check sits outside the expiry branch, so it runs on every frame the timer is
            // positive. Once "TutorialTurn" is 0 or less, it shows arrow 7 and starts
            // TutorialWaitAfter. TutorialWaitAfter is then positive, so the condition fails on
            // later frames and the final prompt is not shown again. Flush persists the pending
            // PlayerPrefs values.
            if((AllTutorialsFinished == false) && (TutorialWaitAfter <= 0.0f) && (PreviewLabs.PlayerPrefs.GetInt("TutorialTurn", 0) <= 0)) {
                HUD.Tutorials[1].GetComponent<TutorialAnimSimple>().ShowTutorialArrow(7);
                TutorialWaitAfter = TutorialFinishTutorialTime;
                PreviewLabs.PlayerPrefs.Flush();
            }
        }
    }

    /// <summary>
    /// Shows a prompt by id, from 0 to 9, with no check of the PlayerPrefs counters, unlike
    /// TutorialFunc. Ids 0–5 set the same flags and arrows that TutorialFunc uses. Ids 7 and 8 set
    /// the rations flags and show arrows 7 and 6. Id 9 sets the diary flag and shows arrow 8.
    /// </summary>
    public void ShowTutorial(int id)
    {
        // Skipped while either panel is visible, when caught, when status is not Standard, when the
        // chaser is close, or when not playing. This means a prompt never stacks on another or
        // interrupts a failure.
        if((HUD.Tutorials[0].activeInHierarchy == true) || (HUD.Tutorials[1].activeInHierarchy == true) || Catched || ((PlayerStatus != Status.Standard) || (persuitClose >= 1.0f) || (Playing == false))) {
            return;
        }
        // Trace for id 8: it passes the checks for 0 through 7 and fails the check for 9, so it
        // lands in the else branch that sets TutorialRationsRight and shows arrow 6 on the first
        // panel. An id outside 0–9 falls through every branch and has no effect.
        if(id != 0) {
            if(id != 1) {
                if(id != 2) {
                    if(id != 3) {
                        if(id != 4) {
                            if(id != 5) {
                                if(id != 6) {
                                    if(id != 7) {
                                        if(id != 8) {
                                            if(id == 9) {
                                                TutorialDiary = true;
                                                TutorialSlowDown = true;
                                                HUD.Tutorials[0].GetComponent<TutorialAnimation>().ShowTutorialArrow(8);
                                            }
                                        }
                                        else {
                                            TutorialRationsRight = true;
                                            TutorialSlowDown = true;
                                            HUD.Tutorials[0].GetComponent<TutorialAnimation>().ShowTutorialArrow(6);
                                        }
                                    }
                                    else {
                                        TutorialRationsLeft = true;
                                        TutorialSlowDown = true;
                                        HUD.Tutorials[0].GetComponent<TutorialAnimation>().ShowTutorialArrow(7);
                                    }
                                }
                                else {
                                    // Id 6 is the only id that uses the second panel. Its arrow 8
                                    // there is separate from the arrow 8 that id 9 shows on the
                                    // first panel.
                                    TutorialSlowDown = true;
                                    TutorialShoot = true;
                                    HUD.Tutorials[1].GetComponent<TutorialAnimSimple>().ShowTutorialArrow(8);
                                }
                            }
                            else {
                                TutorialTurn = true;
                                TutorialSlowDown = true;
                                HUD.Tutorials[0].GetComponent<TutorialAnimation>().ShowTutorialArrow(5);
                            }
                        }
                        else {
                            TutorialTurn = true;
                            TutorialSlowDown = true;
                            HUD.Tutorials[0].GetComponent<TutorialAnimation>().ShowTutorialArrow(4);
                        }
                    }
                    else {
                        TutorialCollect = true;
                        TutorialSlowDown = true;
                        HUD.Tutorials[0].GetComponent<TutorialAnimation>().ShowTutorialArrow(3);
                    }
                }
                else {
                    TutorialUp = true;
                    TutorialSlowDown = true;
                    HUD.Tutorials[0].GetComponent<TutorialAnimation>().ShowTutorialArrow(2);
                }
            }
            else {
                TutorialRight = true;
                TutorialSlowDown = true;
                HUD.Tutorials[0].GetComponent<TutorialAnimation>().ShowTutorialArrow(0);
            }
        }
        else {
            TutorialLeft = true;
            TutorialSlowDown = true;
            HUD.Tutorials[0].GetComponent<TutorialAnimation>().ShowTutorialArrow(1);
        }
    }

    /// <summary>
    /// Ends the current prompt. It clears the slowdown, disables whichever panel is active, then
    /// runs the same final-prompt check as TutorialFunc. If "TutorialTurn" is already 0 or less
    /// when a prompt is dismissed, the final prompt and the wait start here without waiting for the
    /// next timer frame. Tutorials[1] is hidden before that check, so the final prompt is shown on
    /// a panel that was just hidden.
    /// </summary>
    public void RemoveTutorial()
    {
        TutorialSlowDown = false;
        if(HUD.Tutorials[0].activeSelf == true) {
            HUD.Tutorials[0].GetComponent<TutorialAnimation>().DisableTutorial();
        }
        if(HUD.Tutorials[1].activeSelf == true) {
            HUD.Tutorials[1].GetComponent<TutorialAnimSimple>().DisableTutorial();
        }
        if((AllTutorialsFinished == false) && (TutorialWaitAfter <= 0.0f) && (PreviewLabs.PlayerPrefs.GetInt("TutorialTurn", 0) <= 0)) {
            HUD.Tutorials[1].GetComponent<TutorialAnimSimple>().ShowTutorialArrow(7);
            TutorialWaitAfter = TutorialFinishTutorialTime;
            PreviewLabs.PlayerPrefs.Flush();
        }
    }

    /// <summary>
    /// Follows the same steps as RemoveTutorial, but calls ForceDisable on the panels instead of
    /// DisableTutorial.
    /// </summary>
    public void ForceRemoveTutorial()
    {
        TutorialSlowDown = false;
        if(HUD.Tutorials[0].activeSelf == true) {
            HUD.Tutorials[0].GetComponent<TutorialAnimation>().ForceDisable();
        }
        if(HUD.Tutorials[1].activeSelf == true) {
            HUD.Tutorials[1].GetComponent<TutorialAnimSimple>().ForceDisable();
        }
        if((AllTutorialsFinished == false) && (TutorialWaitAfter <= 0.0f) && (PreviewLabs.PlayerPrefs.GetInt("TutorialTurn", 0) <= 0)) {
            HUD.Tutorials[1].GetComponent<TutorialAnimSimple>().ShowTutorialArrow(7);
            TutorialWaitAfter = TutorialFinishTutorialTime;
            PreviewLabs.PlayerPrefs.Flush();
        }
    }

    /// <summary>
    /// Per-frame handling for the three weapon slots (Gun, ShootGun, SMG), which share gunTimer.
    /// First, an active weapon with no bullets and an expired timer is thrown away, checked in the
    /// order Gun, ShootGun, SMG. Only one weapon is thrown per frame, and nothing else runs in that
    /// frame. Otherwise each slot's block runs only when the other two slots are not held. Each
    /// block releases an empty weapon, runs the hold window, raises or lowers the gun and fires.
    /// </summary>
    private void PowerupsBeh()
    {
        if(PlayerAnimator == null) {
            return;
        }
        if((Gun.Bullets <= 0) && (gunTimer <= 0.0f) && Gun.isActive()) {
            // The throw direction is the character's right, minus one unit of forward, plus 0.4
            // up: sideways and backward with a slight lift. The crossfade plays "GunThrowAway" on
            // animator layer 1.
            Gun.GetComponent<ThrowGun>().Throw((transform.right - (transform.forward * 1.0f)) + (Vector3.up * 0.4f), 0.23f);
            PlayerAnimator.CrossFade("GunThrowAway", 0.2f, 1, 0.0f);
            RemoveBlends();
        }
        else {
            if((ShootGun.Bullets <= 0) && (gunTimer <= 0.0f) && ShootGun.isActive()) {
                ShootGun.GetComponent<ThrowGun>().Throw((transform.right - (transform.forward * 1.0f)) + (Vector3.up * 0.4f), 0.23f);
                PlayerAnimator.CrossFade("GunThrowAway", 0.1f, 1, 0.0f);
                RemoveBlends();
            }
            else {
                if((SMG.Bullets <= 0) && (gunTimer <= 0.0f) && SMG.isActive()) {
                    SMG.GetComponent<ThrowGun>().Throw((transform.right - (transform.forward * 1.0f)) + (Vector3.up * 0.4f), 0.23f);
                    PlayerAnimator.CrossFade("GunThrowAway", 0.1f, 1, 0.0f);
                    RemoveBlends();
                }
                else {
                    // While caught or with the chaser close, the holding logic stops. These are
                    // the same conditions that block ShowTutorial.
                    if(Catched || (persuitClose >= 1.0f)) {
                        return;
                    }
                    if((HaveShootGun == false) && (HaveSMG == false)) {
                        // An empty weapon is released only once its own animator is back in "New
                        // State" with no transition, so the slot is dropped after its animation
                        // has settled. The other two weapon objects are deactivated at the same
                        // time.
                        if((HaveGun == true) && (Gun.Bullets <= 0) && (gunTimer <= 0.0f)) {
                            if(Gun.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("New State") && (Gun.GetComponent<Animator>().IsInTransition(0) == false)) {
                                ShootGun.gameObject.SetActive(false);
                                SMG.gameObject.SetActive(false);
                                HaveGun = false;
                                Gun.Bullets = 0;
                            }
                        }
                        // The timer only counts down while no turn animation has started, so a
                        // turn pauses the hold window.
                        if((gunTimer > 0.0f) && (TurnAnimStarted == false)) {
                            gunTimer = gunTimer - Time.deltaTime;
                        }
                        // While a shot is requested and Aim is at 0, a timer at or below 0.05 is
                        // refilled to 0.3 s. For example, with the timer at 0.02 it becomes 0.3,
                        // and the next check sees a positive timer and raises the gun.
                        if(gunShootActive && (PlayerAnimator.GetFloat("Aim") <= 0.0f) && (gunTimer <= 0.05f)) {
                            gunTimer = 0.3f;
                        }
                        // Raises the gun only under these conditions: layer 0 is in "Run", the
                        // player is not defending or turning, Aim is at one end (0 or at least 1),
                        // and the window is open. GunHold eases toward targetGunHold with t =
                        // deltaTime*8*ActualSpeed. At 0.02 s and speed 1 that is t=0.16, so going
                        // from 0 toward a target of 1 gives 0.16 after the first frame. A positive
                        // StayTimer freezes this easing.
                        if(HaveGun && (Defense == false) && (TurnAnimStarted == false) && PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Run") && ((PlayerAnimator.GetFloat("Aim") <= 0.0f) || (PlayerAnimator.GetFloat("Aim") >= 1.0f)) && (gunTimer > 0.0f)) {
                            PlayerAnimator.SetBool("HaveGun", true);
                            if(Gun.StayTimer <= 0.0f) {
                                PlayerAnimator.SetFloat("GunHold", Mathf.Lerp(PlayerAnimator.GetFloat("GunHold"), targetGunHold, (Time.deltaTime * 8.0f) * ActualSpeed));
                            }
                            if(Gun.renderers[0].enabled == false) {
                                Gun.ChangeRenderers(true);
                            }
                        }
                        else if((HaveGun == true) || (Gun.isActive() == false)) {
                            // When the window has run out, the "HaveGun" parameter is lowered. Any
                            // pending shot request is also dropped, so no shot fires after the gun
                            // goes down.
                            if((gunTimer <= 0.0f) && PlayerAnimator.GetBool("HaveGun")) {
                                PlayerAnimator.SetBool("HaveGun", false);
                                gunShootActive = false;
                            }
                        }
                        // Fires only when Aim has reached 1 and GunHold is within 0.04 of its
                        // target. The request flag is cleared before firing, so one request gives
                        // one shot.
                        if(gunShootActive && (PlayerAnimator.GetFloat("Aim") >= 1.0f) && (Gun.Bullets > 0) && (Mathf.Abs(PlayerAnimator.GetFloat("GunHold") - targetGunHold) < 0.04f)) {
                            gunShootActive = false;
                            ShootGunNow();
                        }
                        // StayTimer counts down here. While it is positive, it blocks the GunHold
                        // easing above.
                        if(Gun.StayTimer > 0.0f) {
                            Gun.StayTimer = Gun.StayTimer - Time.deltaTime;
                        }
                    }
                    if((HaveGun == false) && (HaveSMG == false)) {
                        // This slot mirrors the Gun block, with three differences. Lowering also
                        // waits for Reloading to be false. Firing also needs the "Reload"
                        // parameter at 0 or below. A reload can also start from here.
                        if((HaveShootGun == true) && (ShootGun.Bullets <= 0) && (gunTimer <= 0.0f)) {
                            if(ShootGun.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("New State") && (ShootGun.GetComponent<Animator>().IsInTransition(0) == false)) {
                                Gun.gameObject.SetActive(false);
                                SMG.gameObject.SetActive(false);
                                HaveShootGun = false;
                                ShootGun.Bullets = 0;
                            }
                        }
                        if((gunTimer > 0.0f) && (TurnAnimStarted == false)) {
                            gunTimer = gunTimer - Time.deltaTime;
                        }
                        if(shootgunShootActive && (PlayerAnimator.GetFloat("Aim") <= 0.0f) && (gunTimer <= 0.05f)) {
                            gunTimer = 0.3f;
                        }
                        if(HaveShootGun && (Defense == false) && (TurnAnimStarted == false) && PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Run") && ((PlayerAnimator.GetFloat("Aim") <= 0.0f) || (PlayerAnimator.GetFloat("Aim") >= 1.0f)) && (gunTimer > 0.0f)) {
                            PlayerAnimator.SetBool("HaveGun", true);
                            if(ShootGun.StayTimer <= 0.0f) {
                                PlayerAnimator.SetFloat("GunHold", Mathf.Lerp(PlayerAnimator.GetFloat("GunHold"), targetGunHold, (Time.deltaTime * 8.0f) * ActualSpeed));
                            }
                            if(ShootGun.renderers[0].enabled == false) {
                                ShootGun.ChangeRenderers(true);
                            }
                        }
                        else if((HaveShootGun == true) || (ShootGun.isActive() == false)) {
                            if(((gunTimer <= 0.0f) && (Reloading == false)) && PlayerAnimator.GetBool("HaveGun")) {
                                PlayerAnimator.SetBool("HaveGun", false);
                                shootgunShootActive = false;
                            }
                        }
                        if((((shootgunShootActive && (PlayerAnimator.GetFloat("Aim") >= 1.0f)) && (ShootGun.Bullets > 0)) && (Mathf.Abs(PlayerAnimator.GetFloat("GunHold") - targetGunHold) < 0.04f)) && (PlayerAnimator.GetFloat("Reload") <= 0.0f)) {
                            shootgunShootActive = false;
                            ShootShootGunNow();
                        }
                        if(ShootGun.StayTimer > 0.0f) {
                            ShootGun.StayTimer = ShootGun.StayTimer - Time.deltaTime;
                        }
                        // A reload starts only under these conditions: it is needed and not
                        // already running, layer 0 is in "Run" with no transition, and the player
                        // is not turning, not defending and not at a turn point. RemoveBlends runs
                        // as the reload begins.
                        if((NeedReload && (Reloading == false)) && (PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Run") && (PlayerAnimator.IsInTransition(0) == false) && (turning == false) && (Defense == false) && (CanTurnLeft == false) && (CanTurnRight == false))) {
                            Reloading = true;
                            RemoveBlends();
                        }
                    }
                    if((HaveGun == false) && (HaveShootGun == false)) {
                        if((HaveSMG == true) && (SMG.Bullets <= 0) && (gunTimer <= 0.0f)) {
                            if(SMG.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("New State") && (SMG.GetComponent<Animator>().IsInTransition(0) == false)) {
                                ShootGun.gameObject.SetActive(false);
                                Gun.gameObject.SetActive(false);
                                HaveSMG = false;
                                SMG.Bullets = 0;
                            }
                        }
                        if((gunTimer > 0.0f) && (TurnAnimStarted == false)) {
                            gunTimer = gunTimer - Time.deltaTime;
                        }
                        if(SMGShootActive && (PlayerAnimator.GetFloat("Aim") <= 0.0f) && (gunTimer <= 0.05f)) {
                            gunTimer = 0.3f;
                        }
                        // This slot eases at rate 100 instead of 8. At 0.02 s and speed 1, t is 2,
                        // which Mathf.Lerp clamps to 1, so GunHold snaps to its target in one
                        // frame. The renderers are switched on every frame without a check.
                        if(HaveSMG && (Defense == false) && (TurnAnimStarted == false) && PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Run") && ((PlayerAnimator.GetFloat("Aim") <= 0.0f) || (PlayerAnimator.GetFloat("Aim") >= 1.0f)) && (gunTimer > 0.0f)) {
                            PlayerAnimator.SetBool("HaveGun", true);
                            if(SMG.StayTimer <= 0.0f) {
                                PlayerAnimator.SetFloat("GunHold", Mathf.Lerp(PlayerAnimator.GetFloat("GunHold"), targetGunHold, (Time.deltaTime * 100.0f) * ActualSpeed));
                            }
                            SMG.ChangeRenderers(true);
                        }
                        else if((HaveSMG == true) || (SMG.isActive() == false)) {
                            if((gunTimer <= 0.0f) && PlayerAnimator.GetBool("HaveGun")) {
                                PlayerAnimator.SetBool("HaveGun", false);
                                SMGShootActive = false;
                                RemoveBlends();
                            }
                        }
                        // The aim tolerance here is 1.0 instead of 0.04, and firing also needs
                        // layer 0 not to be in a transition.
                        if(((((SMGShootActive && (PlayerAnimator.GetFloat("Aim") >= 1.0f)) && (PlayerAnimator.IsInTransition(0) == false)) && (SMG.Bullets > 0)) && (Mathf.Abs(PlayerAnimator.GetFloat("GunHold") - targetGunHold) < 1.0f))) {
                            SMGShootActive = false;
                            ShootSMGNow();
                        }
                        if(SMG.StayTimer > 0.0f) {
                            SMG.StayTimer = SMG.StayTimer - Time.deltaTime;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Jumps animator layers 3 and 4 to "New State" at time 0, which cuts off whatever they were
    /// playing.
    /// </summary>
    public void BreakFailAnims()
    {
        PlayerAnimator.Play("New State", 3, 0.0f);
        PlayerAnimator.Play("New State", 4, 0.0f);
    }

    /// <summary>
    /// If id is already the target, the call returns early, so repeated calls do not restart a
    /// blend. Otherwise the camera is detached, the old target becomes PrevCamPos, and CamMove with
    /// CamMoveLerp at 0 marks a blend starting from its beginning.
    /// </summary>
    public void ChangeCamPos(int id = 0)
    {
        if(NextCamPos == id) {
            return;
        }
        CamMove = true;
        MainCam.parent = null;
        PrevCamPos = NextCamPos;
        CamMoveLerp = 0.0f;
        NextCamPos = id;
    }

    /// <summary>
    /// Uses the same bookkeeping as ChangeCamPos but jumps instead of blending. With CamMoveLerp at
    /// 1, SmoothStep returns the end value, so the camera lands exactly on CamPositions[id] and
    /// takes that anchor's rotation, field of view and far clip. The final check is then always
    /// true, so the camera is reparented to that anchor. Because of the early return, forcing the
    /// current target does not snap a blend that is still running.
    /// </summary>
    public void ForceCamPos(int id = 0)
    {
        if(NextCamPos == id) {
            return;
        }
        CamMove = false;
        MainCam.parent = null;
        PrevCamPos = NextCamPos;
        CamMoveLerp = 0.0f;
        NextCamPos = id;
        CamMoveLerp = 1.0f;
        MainCam.position = new Vector3(Mathf.SmoothStep(CamPositions[PrevCamPos].position.x, CamPositions[NextCamPos].position.x, CamMoveLerp), Mathf.SmoothStep(CamPositions[PrevCamPos].position.y, CamPositions[NextCamPos].position.y, CamMoveLerp), Mathf.SmoothStep(CamPositions[PrevCamPos].position.z, CamPositions[NextCamPos].position.z, CamMoveLerp));
        MainCam.rotation = CamPositions[NextCamPos].rotation;
        MainCam.GetComponent<Camera>().fieldOfView = (float)CamPosFov[NextCamPos];
        MainCam.GetComponent<Camera>().farClipPlane = (float)CamPosFar[NextCamPos];
        if(CamMoveLerp >= 1.0f) {
            MainCam.parent = CamPositions[NextCamPos];
            CamMove = false;
        }
    }

    /// <summary>
    /// Swaps the hero model. It resets the speed to the first player config, saves the selection
    /// and sets every HUD highlight to white. Then it destroys the old model, loads the new skin,
    /// and wires the pivots, the animator and the camera look target to the new model.
    /// </summary>
    public void ChangeCharacter(int ID, bool ConsumeRentSkin = false)
    {
        ActualSpeed = Konfig.PlayerConfigs[0].Speed;
        PreviewLabs.PlayerPrefs.SetInt("SelectedPlayer", ID);
        PreviewLabs.PlayerPrefs.Flush();
        foreach(PlayerBeh.Hero hero in Heroes) {
            hero.HudSelection.color = Color.white;
        }
        if(HeroObj != null) {
            // The shared weapons and light are moved back under this transform first.
            // DestroyImmediate on a GameObject also destroys its children, so they would otherwise
            // be destroyed along with the old model's pivots.
            Desert.transform.parent = transform;
            Uzi.transform.parent = transform;
            Obrzyn.transform.parent = transform;
            Pump.transform.parent = transform;
            Glock.transform.parent = transform;
            Revolver.transform.parent = transform;
            BasketballBat.transform.parent = transform;
            PlayerLight.transform.parent = transform;
            HeroAnimEvent = null;
            PlayerAnimator = null;
            UnityEngine.Object.DestroyImmediate(PlayerAnimator);
            UnityEngine.Object.DestroyImmediate(HeroAnimEvent);
            UnityEngine.Object.DestroyImmediate(HeroObj);
            HeroObj = null;
        }
        // Runs after the old model is destroyed, so assets no longer referenced by that model can
        // be unloaded before the new skin loads.
        Resources.UnloadUnusedAssets();
        int num = PreviewLabs.PlayerPrefs.GetInt("HeroSkin" + ID, 0);
        // For a rented skin whose state key is 1, the state is reset to 0 and the stored skin
        // index goes back to the "Previous" key. num is not updated, so this load still uses that
        // skin. For example, with ID 2, skin 4 and "HeroSkin2State_4" = 1, it sets State_4 to 0
        // and sets HeroSkin2 to the "HeroSkin2Previous" value, but loads SkinNames[4].
        if(ConsumeRentSkin && (PreviewLabs.PlayerPrefs.GetInt(((("HeroSkin" + ID) + "State_") + num), 0) == 1)) {
            PreviewLabs.PlayerPrefs.SetInt(((("HeroSkin" + ID) + "State_") + num), 0);
            PreviewLabs.PlayerPrefs.SetInt("HeroSkin" + ID, PreviewLabs.PlayerPrefs.GetInt(("HeroSkin" + ID) + "Previous", 0));
        }
        HeroObj = UnityEngine.Object.Instantiate(Resources.Load(Heroes[ID].SkinNames[num], typeof(GameObject)), transform.position, transform.rotation) as GameObject;
        HeroObj.transform.parent = transform;
        HeroObj.transform.position = Vector3.zero;
        // The new model's AnimationEvents component provides the animator and the pivots. It is
        // given this player and the effects manager.
        HeroAnimEvent = HeroObj.GetComponent<AnimationEvents>();
        HeroAnimEvent.player = this;
        HeroAnimEvent.FX = SFXManager.FX;
        SFXManager.PlayerID = ID;
        PlayerAnimator = HeroAnimEvent.HeroAnimator;
        PlayerAnimator.speed = 1f;
        // The chosen hero's HUD entry is tinted (1, 0.5, 0.4) after all entries were set to white
        // above.
        Heroes[ID].HudSelection.color = new Color(1f, 0.5f, 0.4f, 1f);
        SelPlayer = ID;
        PlayerAnimator.Play("Start");
        // Each weapon goes under GunPivot and the light under LightPivot, with zero local offset
        // and identity rotation, so they follow the new model.
        Desert.transform.parent = HeroAnimEvent.GunPivot;
        Desert.transform.localPosition = Vector3.zero;
        Desert.transform.localRotation = Quaternion.identity;
        Uzi.transform.parent = HeroAnimEvent.GunPivot;
        Uzi.transform.localPosition = Vector3.zero;
        Uzi.transform.localRotation = Quaternion.identity;
        Obrzyn.transform.parent = HeroAnimEvent.GunPivot;
        Obrzyn.transform.localPosition = Vector3.zero;
        Obrzyn.transform.localRotation = Quaternion.identity;
        Pump.transform.parent = HeroAnimEvent.GunPivot;
        Pump.transform.localPosition = Vector3.zero;
        Pump.transform.localRotation = Quaternion.identity;
        Glock.transform.parent = HeroAnimEvent.GunPivot;
        Glock.transform.localPosition = Vector3.zero;
        Glock.transform.localRotation = Quaternion.identity;
        Revolver.transform.parent = HeroAnimEvent.GunPivot;
        Revolver.transform.localPosition = Vector3.zero;
        Revolver.transform.localRotation = Quaternion.identity;
        BasketballBat.transform.parent = HeroAnimEvent.GunPivot;
        BasketballBat.transform.localPosition = Vector3.zero;
        BasketballBat.transform.localRotation = Quaternion.identity;
        PlayerLight.transform.parent = HeroAnimEvent.LightPivot;
        PlayerLight.transform.localPosition = Vector3.zero;
        PlayerLight.transform.localRotation = Quaternion.identity;
        BlobShadow.Parent = HeroAnimEvent.BlobOrient;
        CamGameplayBeh.LookAtObject = HeroAnimEvent.CamOrient;
        PlayerAnimator.transform.position = (Vector3.forward * -3f);
        Data.SaveAllTotalData();
    }

    /// <summary>
    /// Maps typ and selected to one config index. typ 0 maps selected 0–2 to 0–2, typ 1 maps 0–1 to
    /// 3–4, and any other typ uses 5. The other two ids copy this index, so all three slots
    /// reference the same Konfig.Guns object. For example, typ 1 with selected 1 calls ChangeGun(4)
    /// and sets every id to 4. An unmatched selected keeps that slot's previous id, and the others
    /// copy it.
    /// </summary>
    public void UpdateSelectedGun(int typ, int selected)
    {
        Gun.ChangeRenderers(false);
        ShootGun.ChangeRenderers(false);
        SMG.ChangeRenderers(false);
        if(typ == 0) {
            SFXManager.PlayerShoot.ChangeGun(selected);
            if(selected == 0) {
                GunConfId = 0;
            }
            else {
                if(selected == 1) {
                    GunConfId = 1;
                }
                else {
                    if(selected == 2) {
                        GunConfId = 2;
                    }
                }
            }
            ShootgunConfId = GunConfId;
            SmgConfId = GunConfId;
        }
        else {
            if(typ == 1) {
                SFXManager.PlayerShoot.ChangeGun(selected + 3);
                if(selected == 0) {
                    ShootgunConfId = 3;
                }
                else {
                    if(selected == 1) {
                        ShootgunConfId = 4;
                    }
                }
                GunConfId = ShootgunConfId;
                SmgConfId = ShootgunConfId;
            }
            else {
                SFXManager.PlayerShoot.ChangeGun(5);
                if(selected == 0) {
                    SFXManager.PlayerShoot.ChangeGun(5);
                    SmgConfId = 5;
                }
                ShootgunConfId = SmgConfId;
                GunConfId = SmgConfId;
            }
        }
        Gun = Konfig.Guns[GunConfId].Obj;
        ShootGun = Konfig.Guns[ShootgunConfId].Obj;
        SMG = Konfig.Guns[SmgConfId].Obj;
        // The renderers are hidden on both the old objects, above, and the new ones, here. Reset
        // on each ThrowGun runs after the slots are reassigned.
        Gun.ChangeRenderers(false);
        ShootGun.ChangeRenderers(false);
        SMG.ChangeRenderers(false);
        Gun.GetComponent<ThrowGun>().Reset();
        ShootGun.GetComponent<ThrowGun>().Reset();
        SMG.GetComponent<ThrowGun>().Reset();
    }

    /// <summary>
    /// With TutorialStart set, the counters are seeded. "TutorialTurn" gets 3 and the rest get 1,
    /// and since the final prompt waits for "TutorialTurn" to be 0 or less, that counter decides
    /// when the tutorial can end. TutorialStart is then cleared, so the next call takes the else
    /// branch. The else branch zeroes every counter and marks the tutorials finished, so none of
    /// TutorialFunc's prompt checks can pass.
    /// </summary>
    public void SetTutorial()
    {
        if(TutorialStart == true) {
            Level.IsTutorialPlay = true;
            PreviewLabs.PlayerPrefs.SetInt("TutorialLeft", 1);
            PreviewLabs.PlayerPrefs.SetInt("TutorialRight", 1);
            PreviewLabs.PlayerPrefs.SetInt("TutorialTop", 1);
            PreviewLabs.PlayerPrefs.SetInt("TutorialTurn", 3);
            PreviewLabs.PlayerPrefs.SetInt("TutorialCollect", 1);
            PreviewLabs.PlayerPrefs.SetInt("TutorialShoot", 1);
            TutorialStart = false;
            AllTutorialsFinished = false;
            TutorialDebug.gameObject.SetActive(true);
            TutorialDebug.text = "Tutorial In Progress";
        }
        else {
            PreviewLabs.PlayerPrefs.SetInt("TutorialLeft", 0);
            PreviewLabs.PlayerPrefs.SetInt("TutorialRight", 0);
            PreviewLabs.PlayerPrefs.SetInt("TutorialTop", 0);
            PreviewLabs.PlayerPrefs.SetInt("TutorialTurn", 0);
            PreviewLabs.PlayerPrefs.SetInt("TutorialCollect", 0);
            PreviewLabs.PlayerPrefs.SetInt("TutorialShoot", 0);
            AllTutorialsFinished = true;
            TutorialDebug.gameObject.SetActive(false);
        }
    }

    private void CheckDistanceEvents()
    {
        // Nothing runs during the second chance.
        if(SeccoundChance) {
            return;
        }
        if(!BossBeh.Boss) {
            if(BossTurnCooldown > 0.0f) {
                BossTurnCooldown = BossTurnCooldown - Time.deltaTime;
            }
            // Looks 6 units ahead. The threshold grows by BossDistanceNeedEverySpawn for each
            // BossID. For example, with 500 needed, 300 per spawn and BossID 1, the threshold is
            // 800, so this flag turns true from an adjusted distance of 794.
            bool flag = ((RunnedDistance - TutorialRunnedDistanceOffset) + 6.0f) >= (Konfig.BossDistanceNeed + (Konfig.BossDistanceNeedEverySpawn * BossBeh.BossID));
            if(((AllTutorialsFinished && flag) && (Level.WillBeTurn == false)) && (Level.LevelLogic == 0)) {
                // One roll from 0–99 that must be below BossMissionChance is used for both story
                // checks. A matching lunch story gives logic 1, a matching locker story gives
                // logic 2, and otherwise Range(1, 3) picks 1 or 2, since the integer upper bound
                // is exclusive.
                bool flag2 = UnityEngine.Random.Range(0, 100) < Konfig.BossMissionChance;
                if(HUD.MenuBeh.MenuMap.Story.IsLunchMisssion() && flag2) {
                    Level.ChangeLevelLogic(1);
                    return;
                }
                if(HUD.MenuBeh.MenuMap.Story.IsLockerMisssion() && flag2) {
                    Level.ChangeLevelLogic(2);
                    return;
                }
                Level.ChangeLevelLogic(UnityEngine.Random.Range(1, 3));
            }
        }
    }

    /// <summary>
    /// Uses the same threshold as CheckDistanceEvents but with a default lookahead of 7 instead of
    /// 6, so with default arguments it turns true one unit of distance earlier. It always returns
    /// false while a boss or the baseball team is active.
    /// </summary>
    public bool SoonWillBeBoss(int dist = 7)
    {
        if(BossBeh.Boss || BossBeh.BaseballTeam) {
            return false;
        }
        return ((RunnedDistance - TutorialRunnedDistanceOffset) + dist) >= (Konfig.BossDistanceNeed + (Konfig.BossDistanceNeedEverySpawn * BossBeh.BossID));
    }

    /// <summary>
    /// Resets the cooldown, then works only when LevelLogic is 0. It subtracts 5 from the adjusted
    /// distance and compares the result against the thresholds for 0, 1 and 2 spawns. For example,
    /// with 500 needed, 300 per spawn and an adjusted distance of 900, 895 exceeds 500 and 800 but
    /// is within 1100, so BossID becomes 2. Beyond the third threshold, BossID is left unchanged.
    /// </summary>
    public void CheckIfDistanceEventsComplited()
    {
        if(BossBeh.Boss) {
            return;
        }
        BossTurnCooldown = 0.0f;
        if(Level.LevelLogic != 0) {
            return;
        }
        if((RunnedDistance - TutorialRunnedDistanceOffset - 5.0f) <= (Konfig.BossDistanceNeed + (Konfig.BossDistanceNeedEverySpawn * 0))) {
            if(Level.LevelLogic > 0) {
                BossBeh.BossID = 1;
            }
            else {
                BossBeh.BossID = 0;
            }
        }
        else {
            if((RunnedDistance - TutorialRunnedDistanceOffset - 5.0f) <= (Konfig.BossDistanceNeed + (Konfig.BossDistanceNeedEverySpawn * 1))) {
                if(Level.LevelLogic > 0) {
                    BossBeh.BossID = 2;
                }
                else {
                    BossBeh.BossID = 1;
                }
            }
            else {
                if((RunnedDistance - TutorialRunnedDistanceOffset - 5.0f) <= (Konfig.BossDistanceNeed + (Konfig.BossDistanceNeedEverySpawn * 2))) {
                    if(Level.LevelLogic > 0) {
                        BossBeh.BossID = 3;
                    }
                    else {
                        BossBeh.BossID = 2;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lowers the glow by 0.03 per call and is meant to run repeatedly through Invoke, since it
    /// cancels its own "HideWhiteGlow" invoke. Starting from 1, the value is 0.01 after 33 calls
    /// and drops below zero on the 34th. There it is clamped to 0, the repeat stops and the
    /// gameplay camera's GUILayer is disabled. The clamped value is then passed to UpdateVsible.
    /// </summary>
    public void HideWhiteGlow()
    {
        float lerp = HUD.RoomGlowFx.Lerp;
        lerp = lerp - 0.03f;
        if(lerp <= 0.0f) {
            lerp = 0.0f;
            CancelInvoke("HideWhiteGlow");
            HUD.GameplayCamera.GetComponent<GUILayer>().enabled = false;
        }
        HUD.RoomGlowFx.UpdateVsible(lerp);
    }
}
