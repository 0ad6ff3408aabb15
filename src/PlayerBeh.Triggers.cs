/*
 * Handles the runner's trigger contacts and the autoplay and idle-run animation built on them.
 * OnTriggerEnter switches on the tag of whatever the player touches (obstacles, pickups, turn
 * markers, door and boss zones). It stores the touched ObstacleCtrl in CurrentObstacle, raises the
 * matching Can* flag and arms ReactionAutoPlayTimer, which AutoPlayFunc later reads to send
 * simulated HUD swipes or fire input. OnTriggerExit and OnObstacleExit undo that state in step,
 * and update the PlayerPrefs hint counters and per-hero streaks that decide when a hint tutorial
 * appears on a later entry. RunBlends, RemoveBlends and BlendBoss drive two animator blend
 * parameters that give the run random side-to-side variation, using Time.deltaTime so they expect
 * per-frame calls.
 */
using UnityEngine;
using PreviewLabs;
using UnityEngine.UI;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public partial class PlayerBeh : MonoBehaviour
{
    #region ObstaclesCheck
    /// <summary>
    /// Unity callback for a collider entering this trigger. Most obstacle-like cases first close
    /// out any CurrentObstacle that is still held through OnObstacleExit. This settles its hint
    /// counters and flags before the new contact replaces it.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        // Triggers are ignored once caught, when a pursuer has fully closed in (persuitClose of 1
        // or more), or outside play. Only the Standard status reacts to anything below.
        if (Catched || persuitClose >= 1f || !Playing)
            return;

        // Status.KillByTurning and any other status fall through to an immediate return, so only
        // Standard changes state here.
        switch (PlayerStatus)
        {
            case Status.Standard:
                // Read once for the per-hero PlayerPrefs keys used by the door cases. SelPlayer
                // must be a valid index into HeroNames for every tag, even the ones that never use
                // the name.
                var heroname = HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer];
                
                switch (other.gameObject.tag)
                {
                    case "Obstacle":
                        if (CurrentObstacle) 
                            OnObstacleExit();
                        CurrentObstacle = other.gameObject.GetComponent<ObstacleCtrl>();
                        DebugGreenLight.SetActive(true);
                        // Arms AutoPlayFunc, which acts once this countdown crosses zero,
                        // ReactionTime seconds from now.
                        ReactionAutoPlayTimer = ReactionTime;
                        if (!AllTutorialsFinished)
                        {
                            // While tutorials are unfinished only the tutorial timer starts and
                            // the hint logic below is skipped.
                            TutorialTimer = TutorialReactionTime;
                        }
                        else if (Konfig.HintFirstClasses)
                        {
                            // HintObstacle counts side obstacles the player skipped, and
                            // OnObstacleExit increments it. Once it reaches the class threshold a
                            // left or right hint shows, and the top counter is then not checked at
                            // all. For example, with a threshold of 3 and HintObstacle at 3, a
                            // Left obstacle shows tutorial 0 but a Top obstacle shows nothing. The
                            // counters are not reset here; a used obstacle resets them on exit.
                            if (PlayerPrefs.GetInt("HintObstacle", 0) >= Konfig.HintsConfigs[Konfig.HintClassId].HintObstacles)
                            {
                                if (CurrentObstacle.Left) ShowTutorial(0);
                                else if (CurrentObstacle.Right) ShowTutorial(1);
                            }
                            else
                            {
                                if (PlayerPrefs.GetInt("HintObstacleTop", 0) >= Konfig.HintsConfigs[Konfig.HintClassId].HintObstacles)
                                {
                                    if (CurrentObstacle.Top) ShowTutorial(2);
                                }
                            }
                        }
                        return;


                    // A laser bomb becomes the current obstacle but does not arm the autoplay
                    // timer. It is armed through its own LaserBomb component, which the object
                    // must carry.
                    case "LaserBomb":
                        if (CurrentObstacle)
                            OnObstacleExit();
                        CurrentObstacle = other.gameObject.GetComponent<ObstacleCtrl>();
                        
                        other.gameObject.GetComponent<LaserBomb>().Arm();
                        return;

                    // The pickup is stored both as CurrentObstacle and as LastCollectable.
                    // OnTriggerExit and OnObstacleExit's gun branch read LastCollectable.
                    case "GunPowerup":
                        if (CurrentObstacle)
                            OnObstacleExit();
                        ReactionAutoPlayTimer = ReactionTime;
                        CanGetGun = true;
                        CurrentObstacle = other.gameObject.GetComponent<ObstacleCtrl>();
                        LastCollectable = other.gameObject.GetComponent<ObstacleCtrl>();
                        if (!AllTutorialsFinished)
                        {
                            TutorialTimer = TutorialReactionTime;
                        }
                        else if (Konfig.HintFirstClasses)
                        {
                            // Once the skipped-gun counter reaches its threshold the hint shows
                            // and the counter goes back to 0. The hint then needs a fresh streak
                            // of skips before it shows again.
                            if (PlayerPrefs.GetInt("HintGun", 0) >= Konfig.HintsConfigs[Konfig.HintClassId].HintGun)
                            {
                                ShowTutorial(3);
                                PlayerPrefs.SetInt("HintGun", 0);
                            }
                        }
                        return;

                    case "ExplosionOnWall":
                        // Both fields get the same component and CurrentObstacle is left alone. On
                        // exit only InOnWallExplosion and ExplosionObject are cleared, so
                        // OnWallExplosionObj keeps the last one.
                        OnWallExplosionObj = other.GetComponent<ObstacleCtrl>();
                        InOnWallExplosion = true;
                        ExplosionObject = other.gameObject.GetComponent<ObstacleCtrl>();
                        return;

                    case "TurnLeftTrigger":
                        // While a turn animation plays or the ExitTurn transition runs,
                        // re-entering the same turn trigger is dropped so one marker cannot start
                        // a second turn. A different turn object only logs a warning and is still
                        // accepted.
                        if (PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsTag("turn") || PlayerAnimator.GetAnimatorTransitionInfo(0).IsName("ExitTurn"))
                        {
                            Debug.LogWarning("Turn ignored cause animations");
                            if (LastTurnObject == other.gameObject)
                            {
                                Debug.LogWarning("Same turn!!! Ignoring trigger");
                                return;
                            }
                        }
                        LastTurnObject = other.gameObject;
                        // The two turn flags are kept mutually exclusive. A left marker clears any
                        // pending right turn, and the right case does the opposite.
                        CanTurnLeft = true;
                        CanTurnRight = false;
                        LastTurnLeft = true;
                        ReactionAutoPlayTimer = ReactionTime;

                        if (!AllTutorialsFinished)
                        {
                            // Turn tutorials wait on their own reaction time instead of
                            // TutorialReactionTime.
                            TutorialTimer = TutorialReactionTimeTurn;
                        }
                        else if (Konfig.HintFirstClasses)
                        {
                            // The hint is held back while a turn is already in progress, and its
                            // counter is reset only when it actually shows.
                            if (PlayerPrefs.GetInt("HintTurn", 0) >= Konfig.HintsConfigs[Konfig.HintClassId].HintTurn && !this.turning)
                            {
                                ShowTutorial(4);
                                PlayerPrefs.SetInt("HintTurn", 0);
                            }
                        }
                        return;

                    // Mirror of the left turn, with tutorial 5 as the hint.
                    case "TurnRightTrigger":
                        if (PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsTag("turn") || PlayerAnimator.GetAnimatorTransitionInfo(0).IsName("ExitTurn"))
                        {
                            Debug.LogWarning("Turn ignored cause animations");
                            if (LastTurnObject == other.gameObject)
                            {
                                Debug.LogWarning("Same turn!!! Ignoring trigger");
                                return;
                            }
                        }
                        LastTurnObject = other.gameObject;
                        CanTurnRight = true;
                        CanTurnLeft = false;
                        LastTurnLeft = false;
                        ReactionAutoPlayTimer = ReactionTime;

                        if (!AllTutorialsFinished)
                        {
                            TutorialTimer = TutorialReactionTimeTurn;
                        }
                        else if (Konfig.HintFirstClasses)
                        {
                            if (PlayerPrefs.GetInt("HintTurn", 0) >= Konfig.HintsConfigs[Konfig.HintClassId].HintTurn && !this.turning)
                            {
                                ShowTutorial(5);
                                PlayerPrefs.SetInt("HintTurn", 0);
                            }
                        }
                        return;

                    case "Collectable":
                        if (CurrentObstacle)
                            OnObstacleExit();
                        CanGetCoins = true;
                        ReactionAutoPlayTimer = ReactionTime;
                        CurrentObstacle = other.gameObject.GetComponent<ObstacleCtrl>();
                        LastCollectable = other.gameObject.GetComponent<ObstacleCtrl>();
                        // Ration hints use the global Konfig.HintRations threshold rather than the
                        // per-class config, and only on ration missions.
                        if (Level.RationsMission)
                        {
                            if (PlayerPrefs.GetInt("HintRations", 0) >= Konfig.HintRations)
                            {
                                if (CurrentObstacle.Left) ShowTutorial(7);
                                else if (CurrentObstacle.Right) ShowTutorial(8);
                                // The counter is reset once the threshold is met, even when the
                                // collectable is neither Left nor Right and no tutorial showed.
                                PlayerPrefs.SetInt("HintRations", 0);
                            }
                        }
                        return;

                    // Bandages, pills and water follow the coin pattern without any hint logic.
                    case "BandagesCollectable":
                        if (CurrentObstacle)
                            OnObstacleExit();
                        CanGetBandages= true;
                        ReactionAutoPlayTimer = ReactionTime;
                        CurrentObstacle = other.gameObject.GetComponent<ObstacleCtrl>();
                        LastCollectable = other.gameObject.GetComponent<ObstacleCtrl>();
                        return;

                    case "PillsCollectable":
                        if (CurrentObstacle)
                            OnObstacleExit();
                        CanGetPills = true;
                        ReactionAutoPlayTimer = ReactionTime;
                        CurrentObstacle = other.gameObject.GetComponent<ObstacleCtrl>();
                        LastCollectable = other.gameObject.GetComponent<ObstacleCtrl>();
                        return;

                    case "WaterCollectable":
                        if (CurrentObstacle)
                            OnObstacleExit();
                        CanGetWater = true;
                        ReactionAutoPlayTimer = ReactionTime;
                        CurrentObstacle = other.gameObject.GetComponent<ObstacleCtrl>();
                        LastCollectable = other.gameObject.GetComponent<ObstacleCtrl>();
                        return;

                    case "DiaryCollectable":
                        if (CurrentObstacle)
                            OnObstacleExit();
                        Debug.LogWarning("Collect diary");
                        CanGetDiary = true;
                        ReactionAutoPlayTimer = ReactionTime;
                        CurrentObstacle = other.gameObject.GetComponent<ObstacleCtrl>();
                        LastCollectable = other.gameObject.GetComponent<ObstacleCtrl>();
                        // Diary hints use the global HintDiary threshold and reset after showing
                        // tutorial 9.
                        if (Level.DiaryMission)
                        {
                            if (PlayerPrefs.GetInt("HintDiary", 0) >= Konfig.HintDiary)
                            {
                                ShowTutorial(9);
                                PlayerPrefs.SetInt("HintDiary", 0);
                            }
                        }
                        return;

                    case "DoorLocation":
                        // The barricade sequence starts only once. The Cutscene and CutsceneAfter
                        // flags plus the animator's Cutscene tag block a repeat entry, which only
                        // logs.
                        if (!Cutscene && !CutsceneAfter && !PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsTag("Cutscene"))
                        {
                            // Drops defense, resets animation layers 1–4 to their empty states and
                            // plays door_barricade from the start on the base layer. The door
                            // closes at 1.2 times the current animator speed.
                            Defense = false;
                            DefenseTimer = 0f;
                            PlayerAnimator.transform.localPosition = Vector3.zero;
                            Cutscene = true;
                            CutsceneAfter = true;
                            Music.Boss = false;
                            PlayerAnimator.Play("New State", 1, 0f);
                            PlayerAnimator.Play("none", 2, 0f);
                            PlayerAnimator.Play("New State", 3, 0f);
                            PlayerAnimator.Play("New State", 4, 0f);
                            PlayerAnimator.Play("door_barricade", 0, 0f);
                            other.gameObject.GetComponent<DoorsLocationBeh>().Close(PlayerAnimator.speed * 1.2f);
                            // Obstacles are ignored until DoorExit clears this. RunBlends also
                            // bails out while it is set, which keeps the BlendBoss pose below in
                            // place.
                            Level.IgnoreObstacles = true;
                            // Snaps the player 0.33 units and the camera pivot 1.53 units past the
                            // door along the player's forward direction.
                            transform.position = other.transform.position + transform.forward * 0.33f;
                            PlayerAnimator.transform.localPosition = Vector3.zero;
                            CameraPivot.position = other.transform.position + transform.forward * 1.53f;
                            BlendBoss();
                            CameraAnimator.GetComponent<CameraLookAt>().StartWhatIsThat();
                            // Clears the HUD weapon buffer, weapon timer and touch-tracking fields
                            // so no held input carries into the cutscene.
                            HUD.BuforGun = false;
                            HUD.WeaponTimer = 0f;
                            HUD.TouchHold = false;
                            HUD.HudFingerID = -1;
                            HUD.GUIID = -1;
                            SpawningBoss = true;

                            FarDebug.localPosition = Vector3.forward * -4f;
                            // Doorsclosed is a global float counter. The two int counters are per
                            // hero, keyed as StoryConfig.GameSave + heroname + suffix.
                            PlayerPrefs.SetFloat("Doorsclosed", PlayerPrefs.GetFloat("Doorsclosed", 0f) + 1f);
                            PlayerPrefs.SetInt(StoryConfig.GameSave + heroname + "_DoorClosedInOne", PlayerPrefs.GetInt(StoryConfig.GameSave + heroname + "_DoorClosedInOne", 0) + 1);
                            PlayerPrefs.SetInt(StoryConfig.GameSave + heroname + "_DoorClosedInTotal", PlayerPrefs.GetInt(StoryConfig.GameSave + heroname + "_DoorClosedInTotal", 0) + 1);
                        }
                        else
                        {
                            Debug.LogWarning("Game is trying to start Door Location again!");
                        }
                        return;

                    // Entering the spawn zone resets the level's turn scheduling and spawns the
                    // boss chosen by the DoorsLocationBeh on the trigger's parent.
                    case "DoorLocationSpawn":
                        RemoveTutorial();
                        Level.NextIsTurn = false;
                        Level.WillBeTurn = false;
                        // The int overload of Random.Range excludes its maximum, so the next turn
                        // is scheduled in 10 to 19.
                        Level.NextIsTurnIn = UnityEngine.Random.Range(10, 20);
                        if (other.transform.parent.gameObject.GetComponent<DoorsLocationBeh>().SpawnBosType == DoorsLocationBeh.BossType.LunchLady)
                        {
                            BossBeh.SpawnBoss();
                        }
                        else if (other.transform.parent.gameObject.GetComponent<DoorsLocationBeh>().SpawnBosType == DoorsLocationBeh.BossType.BaseballTeam)
                        {
                            BossBeh.SpawnBaseballTeam();
                            // Every pursuer switches to the baseball-team behaviour and gets its
                            // collider enabled.
                            for (int i = 0; i < Persuits.Length; i++)
                            {
                                Persuits[i].PersuitBeh.PlayBaseballTeam();
                                Persuits[i].PersuitBeh.collider.enabled = true;
                            }
                            // Starts calling CheckDistanceEvents every second after a one-second
                            // delay.
                            InvokeRepeating("CheckDistanceEvents", 1f, 1f);
                            // The turning path runs between the Begin and End of the parent's
                            // LocationTurnSpawn, which must exist alongside the DoorsLocationBeh.
                            StartBaseballTeamTurning(other.transform.parent.gameObject.GetComponent<LocationTurnSpawn>().Begin, other.transform.parent.gameObject.GetComponent<LocationTurnSpawn>().End);
                        }
                        
                        // These run for either boss type, and also when the spawn type matches
                        // neither branch.
                        SpawningBoss = true;
                        FarDebug.localPosition = Vector3.forward * -4f;
                        Music.Boss = true;
                        AddCalories(10);
                        return;

                    case "DoorExit":
                        RemoveTutorial();
                        // Leaving the door area turns obstacles and input back on. This undoes
                        // IgnoreObstacles and CutsceneAfter, which were set when the door was closed.
                        Level.IgnoreObstacles = false;
                        // SpawningBoss was set by both door cases and goes back to false here.
                        CutsceneAfter = false;
                        SpawningBoss = false;
                        // Clears the pursuers' turning flags and picks which per-hero run counters
                        // to bump by whether the boss was the baseball team.
                        if (BossBeh.BaseballTeam)
                        {
                            for (int i = 0; i < Persuits.Length; i++)
                            {
                                Persuits[i].EnemyTurning = false;
                                Persuits[i].EnemyTurnStarted = false;
                            }
                            PlayerPrefs.SetInt(StoryConfig.GameSave + heroname + "_RunThruLockerRoom", PlayerPrefs.GetInt(StoryConfig.GameSave + heroname + "_RunThruLockerRoom", 0) + 1);
                            PlayerPrefs.SetInt(StoryConfig.GameSave + heroname + "_RunThruLockerRoomOnce", PlayerPrefs.GetInt(StoryConfig.GameSave + heroname + "_RunThruLockerRoomOnce", 0) + 1);
                        }
                        else
                        {
                            PlayerPrefs.SetInt(StoryConfig.GameSave + heroname + "_RunThruLunchRoom", PlayerPrefs.GetInt(StoryConfig.GameSave + heroname + "_RunThruLunchRoom", 0) + 1);
                            PlayerPrefs.SetInt(StoryConfig.GameSave + heroname + "_RunThruLunchRoomOnce", PlayerPrefs.GetInt(StoryConfig.GameSave + heroname + "_RunThruLunchRoomOnce", 0) + 1);
                        }
                        return;



                    default:
                        return;
                }

            // Kept as an explicit no-op; the default below does the same.
            case Status.KillByTurning:
                return;

            default:
                return;
        }

    }

    /// <summary>
    /// Unlike entry there is no Playing check, so exits still clear state outside play. Each case
    /// clears CurrentObstacle only if the leaving object is the one currently held. Leaving an
    /// older overlapping trigger therefore cannot wipe a newer one.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (Catched || persuitClose >= 1f)
            return;

        if (PlayerStatus == Status.KillByTurning)
            return;

        switch (other.gameObject.tag)
        {
            case "Obstacle":
                if (CurrentObstacle == other.gameObject.GetComponent<ObstacleCtrl>())
                {
                    OnObstacleExit();
                }
                break;

            case "LaserBomb":
                if (CurrentObstacle == other.gameObject.GetComponent<ObstacleCtrl>())
                {
                    // OnObstacleExit has no LaserBomb branch, so clearing the reference directly
                    // has the same effect.
                    CurrentObstacle = null;
                }
                break;

            case "GunPowerup":
                // OnObstacleExit's gun branch reads LastCollectable.Used, so a missing one stops
                // here. This early return also skips the tutorial check at the end of the method.
                if(!LastCollectable){
                    Debug.LogError("No gun collectable on trigger exit!");
                    return;
                }
                if (CurrentObstacle == other.gameObject.GetComponent<ObstacleCtrl>())
                {
                    OnObstacleExit();
                }
                break;

            case "ExplosionOnWall":
                // Only the flag and ExplosionObject are cleared, whichever explosion object is
                // leaving.
                InOnWallExplosion = false;
                ExplosionObject = null;
                break;
            case "Collectable":
                // The Can* flags are cleared on any exit of that tag, even when the leaving object
                // is not the current obstacle.
                CanGetCoins = false;
                if (CurrentObstacle == other.gameObject.GetComponent<ObstacleCtrl>())
                {
                    OnObstacleExit();
                }
                break;

            case "BandagesCollectable":
                CanGetBandages = false;
                if (CurrentObstacle == other.gameObject.GetComponent<ObstacleCtrl>())
                {
                    OnObstacleExit();
                }
                break;

            case "PillsCollectable":
                CanGetPills = false;
                if (CurrentObstacle == other.gameObject.GetComponent<ObstacleCtrl>())
                {
                    OnObstacleExit();
                }
                break;

            case "WaterCollectable":
                CanGetWater = false;
                if (CurrentObstacle == other.gameObject.GetComponent<ObstacleCtrl>())
                {
                    OnObstacleExit();
                }
                break;

            case "DiaryCollectable":
                CanGetDiary = false;
                if (CurrentObstacle == other.gameObject.GetComponent<ObstacleCtrl>())
                {
                    OnObstacleExit();
                }
                break;
        }

        // Runs after every exit, untagged colliders included. While tutorials are unfinished and
        // the wait has elapsed, the third HUD tutorial shows unless the TutorialTurn pref is
        // already positive. The wait then restarts, and HUD.Tutorials needs at least three
        // entries.
        if (!AllTutorialsFinished)
        {
            if (TutorialWaitAfter <= 0f && PlayerPrefs.GetInt("TutorialTurn", 0) <= 0)
            {
                HUD.Tutorials[2].SetActive(true);
                TutorialWaitAfter = TutorialFinishTutorialTime;
            }
        }

    }

    /// <summary>
    /// Closes out CurrentObstacle by tag. It removes a matching active tutorial, updates streaks
    /// and hint counters by whether the player used the obstacle, and clears the tag's flag. A null
    /// CurrentObstacle is a no-op; otherwise CurrentObstacle always ends null, even for tags with
    /// no case.
    /// </summary>
    void OnObstacleExit()
    {
        if (!CurrentObstacle)
            return;

        var heroname = HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer];

        switch (CurrentObstacle.gameObject.tag)
        {
            case "Obstacle":

                // The else-if chain removes at most one tutorial per exit, checked as Left, then
                // Right, then Top.
                if (CurrentObstacle.Left && TutorialLeft)
                {
                    RemoveTutorial();
                    TutorialLeft = false;
                }
                else
                {
                    if (CurrentObstacle.Right && TutorialRight)
                    {
                        RemoveTutorial();
                        TutorialRight = false;
                    }
                    else
                    {
                        if (CurrentObstacle.Top && TutorialUp)
                        {
                            RemoveTutorial();
                            TutorialUp = false;
                        }
                    }
                }

                // A skipped obstacle breaks the per-hero streaks. Top obstacles reset DropInRow
                // and others reset OverturnInRow, and UseInRow resets for both. A used obstacle
                // leaves every streak alone here.
                if (!CurrentObstacle.Used)
                {
                    if(CurrentObstacle.Top){
                        PlayerPrefs.SetInt(StoryConfig.GameSave + heroname + "_DropInRow", 0);
                    }else{
                        PlayerPrefs.SetInt(StoryConfig.GameSave + heroname + "_OverturnInRow", 0);
                    }
                    PlayerPrefs.SetInt(StoryConfig.GameSave + heroname + "_UseInRow", 0);
                }

                if (Konfig.HintFirstClasses)
                {
                    // A skip only counts toward a hint when tutorials are done, the player holds
                    // no weapon and RunnedDistance is within HintMaxDistance. A used obstacle
                    // resets its counter. For example, with HintObstacles at 3, three unarmed side
                    // skips early in a run make the next side obstacle show the hint on entry. An
                    // armed skip or one past the distance leaves the counter unchanged.
                    if (AllTutorialsFinished && !CurrentObstacle.Used && !HaveGun && !HaveShootGun && !HaveSMG && RunnedDistance <= Konfig.HintsConfigs[Konfig.HintClassId].HintMaxDistance && Konfig.HintFirstClasses)
                    {
                        if (CurrentObstacle.Top)
                        {
                            PlayerPrefs.SetInt("HintObstacleTop", PlayerPrefs.GetInt("HintObstacleTop", 0) + 1);
                        }else{
                            PlayerPrefs.SetInt("HintObstacle", PlayerPrefs.GetInt("HintObstacle", 0) + 1);
                        }
                    }
                    else if (AllTutorialsFinished && CurrentObstacle.Used)
                    {
                        if (CurrentObstacle.Top)
                        {
                            PlayerPrefs.SetInt("HintObstacleTop", 0);
                        }else{
                            PlayerPrefs.SetInt("HintObstacle", 0);
                        }
                    }
                }

                // Marks the obstacle FarAway and turns off the debug light that obstacle entry
                // switched on.
                CurrentObstacle.FarAway = true;
                DebugGreenLight.SetActive(false);
                break;

            case "GunPowerup":
                if (TutorialCollect)
                {
                    RemoveTutorial();
                    TutorialCollect = false;
                }

                if (Konfig.HintFirstClasses)
                {
                    // The gun hint counter follows the same rule, reading Used from
                    // LastCollectable rather than CurrentObstacle.
                    if (AllTutorialsFinished && !LastCollectable.Used && !HaveGun && !HaveShootGun && !HaveSMG && RunnedDistance <= Konfig.HintsConfigs[Konfig.HintClassId].HintMaxDistance && Konfig.HintFirstClasses)
                    {
                        PlayerPrefs.SetInt("HintGun", PlayerPrefs.GetInt("HintGun", 0) + 1);
                    }
                    else if (AllTutorialsFinished && LastCollectable.Used)
                    {
                        PlayerPrefs.SetInt("HintGun", 0);
                    }
                }

                CanGetGun = false;
                break;

            case "Collectable":
                CanGetCoins = false;
                // When that side's ration tutorial is active, it is removed and the counter is
                // left untouched even if the ration was skipped. Otherwise a skip adds one and a
                // pickup resets it to 0.
                if (Level.RationsMission)
                {
                    if (CurrentObstacle.Left && TutorialRationsLeft)
                    {
                        RemoveTutorial();
                        TutorialRationsLeft = false;
                    }
                    else if (CurrentObstacle.Right && TutorialRationsRight)
                    {
                        RemoveTutorial();
                        TutorialRationsRight = false;
                    }
                    else if (!CurrentObstacle.Used)
                    {
                        PlayerPrefs.SetInt("HintRations", PlayerPrefs.GetInt("HintRations", 0) + 1);
                    }
                    else PlayerPrefs.SetInt("HintRations", 0);

                }
                CurrentObstacle = null;
                break;

            case "BandagesCollectable":
                CanGetBandages = false;
                CurrentObstacle = null;
                break;

            case "PillsCollectable":
                CanGetPills = false;
                CurrentObstacle = null;
                break;

            case "WaterCollectable":
                CanGetWater = false;
                CurrentObstacle = null;
                break;

            case "DiaryCollectable":
                CanGetDiary = false;
                // The diary tutorial is removed only for a Bottom diary. The mission counter is
                // updated regardless of position.
                if (TutorialDiary && CurrentObstacle.Bottom)
                {
                    RemoveTutorial();
                    TutorialDiary = false;
                }
                if (Level.DiaryMission)
                {
                    if (!CurrentObstacle.Used)
                    {
                        PlayerPrefs.SetInt("HintDiary", PlayerPrefs.GetInt("HintDiary", 0) + 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("HintDiary", 0);
                    }
                }
                CurrentObstacle = null;
                break;


        }

        // Applies to every tag, including those with no case such as LaserBomb.
        CurrentObstacle = null;

    }


    #endregion

    #region RunBlends
    /// <summary>
    /// Gives the run random blend variation while the player has nothing else to animate. It skips
    /// entirely without an animator, while reloading, during a gun timer, while obstacles are
    /// ignored or once caught. With a shotgun the blend is pinned to (0, -1) and the timer is not
    /// advanced.
    /// </summary>
    void RunBlends(){
        if(!PlayerAnimator) return;
        if(NeedReload || gunTimer > 0f || Level.IgnoreObstacles || Catched) return;
        float speedb = 1.5f;
        if(HaveShootGun){
            PlayerAnimator.SetFloat("RunBlendHorizontal", 0f);
            PlayerAnimator.SetFloat("RunBlendVertical", -1f);
            return;
        }
        if(RunBlendsTimer <= 0f){
            // When a phase expires, a neutral phase (ID 0) rolls for a new pose, while any other
            // pose always returns to neutral. Poses therefore alternate with neutral phases.
            if(RunBlendID == 0){

                    int runback = 25;

                    //Блендинги в боке, когда удиратешь
                    int left    = 50;
                    int right   = 50;
                    int up      = 35;
                    int down    = 0;

                    // The bound sums to 160, so the roll is 0–159 and the thresholds are
                    // inclusive. That gives 0–25 for ID 0 (26 values), 26–75 for ID 1 and 76–125
                    // for ID 2 (50 values each), and 126–159 for ID 3 (34 values). With down at 0,
                    // ID 4 is never rolled; a roll of 80 gives ID 2.
                    int randomchance = Random.Range(0, (runback + left + right + up + down));
                    if(randomchance <= runback){
                        RunBlendID = 0;
                    }else if(randomchance <= runback + left){
                        RunBlendID = 1;
                    }else if(randomchance <= runback + left + right){
                        RunBlendID = 2;
                    }else if(randomchance <= runback + left + right + up){
                        RunBlendID = 3;
                    }else if(randomchance <= runback + left + right + up + down){
                        RunBlendID = 4;
                    }
                }else{
                    RunBlendID = 0;
                }
                // Float Random.Range includes both ends, so side poses last 0.6–1 s, up 0.6–1.5 s,
                // down 1–1.5 s and neutral 0.6–2 s.
                if(RunBlendID == 1){
                    RunBlendsTimer = Random.Range(.6f, 1f);
                }else if(RunBlendID == 2){
                    RunBlendsTimer = Random.Range(.6f, 1f);
                }else if(RunBlendID == 3){
                    RunBlendsTimer = Random.Range(.6f, 1.5f);
                }else if(RunBlendID == 4){
                    RunBlendsTimer = Random.Range(1f, 1.5f);
                }else{
                    RunBlendsTimer = Random.Range(.6f, 2f);
                }
                RunBlendsLerp = 0f;
                // Snapshots the current parameters so the new phase eases from wherever the blend
                // stands, not from zero.
                RunBlendsMem = new Vector2(PlayerAnimator.GetFloat("RunBlendHorizontal"), PlayerAnimator.GetFloat("RunBlendVertical"));
        }
        
        if(RunBlendsLerp < 1){
            // Under one second the rate is speedb divided by the remaining time, which is still
            // shrinking, so short phases finish faster. With 0.8 s left the rate starts at 1.875
            // per second. From one second up it is a flat 1.5 per second, full after about 0.67 s.
            // Mathf.SmoothStep clamps its t, so overshooting 1 just holds the target.
            if(RunBlendsTimer < 1){
                RunBlendsLerp += Time.deltaTime / RunBlendsTimer * speedb;
            }else{
                RunBlendsLerp += Time.deltaTime * speedb;
            }
        }
        // Targets as (horizontal, vertical): ID 1 (1,0), ID 2 (-1,0), ID 3 (0,1), ID 4 (0,-1) and
        // neutral (0,0).
        if(RunBlendID == 1){
            PlayerAnimator.SetFloat("RunBlendHorizontal", Mathf.SmoothStep(RunBlendsMem.x, 1f, RunBlendsLerp));
            PlayerAnimator.SetFloat("RunBlendVertical", Mathf.SmoothStep(RunBlendsMem.y, 0f, RunBlendsLerp));
        }else if(RunBlendID == 2){
            PlayerAnimator.SetFloat("RunBlendHorizontal", Mathf.SmoothStep(RunBlendsMem.x, -1f, RunBlendsLerp));
            PlayerAnimator.SetFloat("RunBlendVertical", Mathf.SmoothStep(RunBlendsMem.y, 0f, RunBlendsLerp));
        }else if(RunBlendID == 3){
            PlayerAnimator.SetFloat("RunBlendHorizontal", Mathf.SmoothStep(RunBlendsMem.x, 0f, RunBlendsLerp));
            PlayerAnimator.SetFloat("RunBlendVertical", Mathf.SmoothStep(RunBlendsMem.y, 1f, RunBlendsLerp));
        }else if(RunBlendID == 4){
            PlayerAnimator.SetFloat("RunBlendHorizontal", Mathf.SmoothStep(RunBlendsMem.x, 0f, RunBlendsLerp));
            PlayerAnimator.SetFloat("RunBlendVertical", Mathf.SmoothStep(RunBlendsMem.y, -1f, RunBlendsLerp));
        }else{
            PlayerAnimator.SetFloat("RunBlendHorizontal", Mathf.SmoothStep(RunBlendsMem.x, 0f, RunBlendsLerp));
            PlayerAnimator.SetFloat("RunBlendVertical", Mathf.SmoothStep(RunBlendsMem.y, 0f, RunBlendsLerp));
        }

        // The timer may go negative here. The next call sees that and starts a new phase before
        // the lerp step uses the timer again.
        RunBlendsTimer -= Time.deltaTime;
    }

    /// <summary>
    /// Snaps the blend to neutral. With ID 0 and one second left, the next expiry rolls a fresh
    /// random pose.
    /// </summary>
    public void RemoveBlends(){
        RunBlendID = 0;
        RunBlendsTimer = 1f;
        PlayerAnimator.SetFloat("RunBlendHorizontal", 0f);
        PlayerAnimator.SetFloat("RunBlendVertical", 0f);
    }
 
    /// <summary>
    /// Sets the side pose directly while keeping ID 0 and a four-second phase. Once RunBlends runs
    /// again it eases toward neutral from its last snapshot. The pose therefore holds only while
    /// RunBlends is bailing out, as it does under Level.IgnoreObstacles.
    /// </summary>
    public void BlendBoss(){
        RunBlendID = 0;
        RunBlendsTimer = 4f;
        PlayerAnimator.SetFloat("RunBlendHorizontal", -1f);
        PlayerAnimator.SetFloat("RunBlendVertical", 0f);
    }

    #endregion

    void AutoPlayFunc()
    {
        // The cutoff applies only when AutoPlay is set. For example, with AutoplayDistance at 1000
        // it stops acting once RunnedDistance passes 500.
        if ((AutoPlay && RunnedDistance * 2f > AutoplayDistance)) { ReactionAutoPlayTimer = 0f; return; }
        // Acts once, on the frame the countdown crosses zero. The priority order is weapon pickup
        // while armed, then pending turns, then dodging the current obstacle, then firing.
        if (ReactionAutoPlayTimer > 0)
        {
            ReactionAutoPlayTimer -= Time.deltaTime;
            if (ReactionAutoPlayTimer <= 0)
            {
                if (TurnedGood)
                {
                    // This value is only a default and is overwritten by any later branch that
                    // sets the timer.
                    ReactionAutoPlayTimer = 0.7f;
                }

                if ((CanGetGun || CanGetShootGun || CanGetSMG) && (HaveGun || HaveSMG || HaveShootGun))
                {
                    HUD.SwipeDown();
                }
                else
                {
                    if (CanTurnLeft)
                    {
                        HUD.SwipeRight();
                        // A pending left turn sends SwipeRight and a right turn sends SwipeLeft.
                        // Both then wait 2.7 times ReactionTime.
                        ReactionAutoPlayTimer = ReactionTime * 2.7f;
                    }
                    else if (CanTurnRight)
                    {
                        HUD.SwipeLeft();
                        ReactionAutoPlayTimer = ReactionTime * 2.7f;
                    }
                    else if (CurrentObstacle && !shootgunShootActive && (!Reloading || UnityEngine.Random.Range(0f, 1f) > 0.5f) && (!BossBeh.BaseballTeam || UnityEngine.Random.Range(0f, 1f) > 0.9f || (!HaveGun && !HaveShootGun && !HaveSMG)))
                    {
                        if (CurrentObstacle.Left)
                        {
                            HUD.SwipeLeft();
                            // The timer is re-armed only if something remains to do. After a used
                            // obstacle with no turn and no weapon it stays at or below zero and
                            // the autoplay goes idle until a trigger arms it again.
                            if (CanTurnLeft || CanTurnRight || !CurrentObstacle.isUsed || HaveGun || HaveSMG || HaveShootGun) ReactionAutoPlayTimer = ReactionTime;
                        }
                        else if (CurrentObstacle.Right)
                        {
                            HUD.SwipeRight();
                            if (CanTurnLeft || CanTurnRight || !CurrentObstacle.isUsed || HaveGun || HaveSMG || HaveShootGun) ReactionAutoPlayTimer = ReactionTime;
                        }
                        else if (CurrentObstacle.Top)
                        {
                            HUD.SwipeTop();
                            if (CanTurnLeft || CanTurnRight || !CurrentObstacle.isUsed || HaveGun || HaveSMG || HaveShootGun) ReactionAutoPlayTimer = ReactionTime;
                        }
                        else if (CurrentObstacle.Bottom)
                        {
                            HUD.SwipeDown();
                            if (CanTurnLeft || CanTurnRight || !CurrentObstacle.isUsed || HaveGun || HaveSMG || HaveShootGun) ReactionAutoPlayTimer = ReactionTime;
                        }

                    }
                    else if (HaveGun && (!BossBeh.BaseballTeam || (BossBeh.BaseballTeam && persuitClose > 0.65f)))
                    {
                        HUD.InputFinishEvent();
                        ReactionAutoPlayTimer = ReactionTime;
                    }
                    else if (HaveShootGun && !BossBeh.BaseballTeam || (HaveShootGun && BossBeh.BaseballTeam && persuitClose > 0.65f))
                    {
                        HUD.InputFinishEvent();
                        ReactionAutoPlayTimer = ReactionTime;
                    }
                    else if (HaveSMG && !BossBeh.BaseballTeam || (HaveSMG && BossBeh.BaseballTeam && persuitClose > 0.65f))
                    {
                        HUD.InputFinishEvent();
                        // The SMG re-fires after a fifth of the reaction time, faster than the
                        // other weapons.
                        ReactionAutoPlayTimer = ReactionTime * 0.2f;
                    }
                }

                // With a turn still pending and the camera not yet turning, the next attempt comes
                // after 0.1 s. This replaces the 2.7× turn delay set above.
                if (CanTurnLeft || CanTurnRight)
                {
                    if (!Camturning)
                    {
                        ReactionAutoPlayTimer = 0.1f;
                    }
                }
            }
        }
        else
        {
            // This is the idle state with the timer spent. An armed player keeps firing: every
            // 0.15 × ReactionTime when the baseball team is within 0.65, otherwise every 0.2 ×
            // ReactionTime once persuitClose passes 0.4 or a boss is active.
            if (BossBeh.BaseballTeam && persuitClose > 0.65f && (HaveGun || HaveShootGun || HaveSMG) && ReactionAutoPlayTimer <= 0)
            {
                ReactionAutoPlayTimer = ReactionTime * 0.15f;
            }
            else
            {

                if ((persuitClose > 0.4f || BossBeh.Boss) && (HaveGun || HaveShootGun || HaveSMG) && ReactionAutoPlayTimer <= 0)
                {
                    ReactionAutoPlayTimer = ReactionTime * 0.2f;
                }

            }

        }
    }


}
