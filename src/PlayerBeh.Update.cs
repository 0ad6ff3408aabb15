/*
 * Runs the player's per-frame logic for a chase runner. It first moves the menu camera between
 * preset points. While Playing, it updates the tutorial time scale, chaser and boss closeness,
 * corner turns, the shotgun reload and aim blends, the second-chance rescue sequences, and the
 * caught and killed-by-turning sequences. Much state is shared across branches: persuitClose (the
 * largest of the first three chaser values), BossClose, DeathTimer, PlayerStatus and the turn
 * flags TurnedGood, turning and Camturning. Branch order matters because several branches end the
 * frame early. So forward movement, the speed tables and the start slide at the bottom only run
 * when no cutscene, second-chance, catch, kill-by-turning or defense branch has returned.
 */
using UnityEngine;
using PreviewLabs;

public partial class PlayerBeh : MonoBehaviour {
	private void Update () {
		// Once this flag is set, the whole frame is skipped. Camera moves, timers and chasers all
		// stop advancing.
		if (LastClassMissionDeath) {
			return;
		}


		// Menu camera transition: MainCam travels from CamPositions[PrevCamPos] to
		// CamPositions[NextCamPos] while CamMoveLerp grows from 0 past 1.
		if (CamMove) {

			// Moving to point 1 within the first two seconds since startup uses the slower rate of
			// 1.2 per second (about 0.83 s for the whole move). Every other move uses 1.75 per
			// second (about 0.57 s).
			if (NextCamPos == 1 && Time.realtimeSinceStartup < 2f) {
				CamMoveLerp += Time.deltaTime*1.2f;
			} else {
				CamMoveLerp += Time.deltaTime*1.75f;
			}

			// Each axis is smoothstepped separately, so the camera eases in and out. SmoothStep
			// clamps its t, so values of CamMoveLerp above 1 leave the camera exactly on the
			// target.
			MainCam.position = new Vector3 (Mathf.SmoothStep (CamPositions [PrevCamPos].position.x, CamPositions [NextCamPos].position.x, CamMoveLerp), Mathf.SmoothStep (CamPositions [PrevCamPos].position.y, CamPositions [NextCamPos].position.y, CamMoveLerp), Mathf.SmoothStep (CamPositions [PrevCamPos].position.z, CamPositions [NextCamPos].position.z, CamMoveLerp));

			// xx is the share of straight-line distance already covered, e.g. 0.5 halfway along.
			// Rotation, field of view and far clip use it, so they stay in step with the eased
			// position rather than with the raw CamMoveLerp.
			float xx = Vector3.Distance (CamPositions [PrevCamPos].position, MainCam.position) / Vector3.Distance (CamPositions [PrevCamPos].position, CamPositions [NextCamPos].position);

			MainCam.rotation = Quaternion.Lerp (CamPositions [PrevCamPos].rotation, CamPositions [NextCamPos].rotation, xx);

			MainCam.camera.fieldOfView = Mathf.Lerp ( CamPosFov[PrevCamPos], CamPosFov[NextCamPos], xx );
			MainCam.camera.farClipPlane = Mathf.Lerp ( CamPosFar[PrevCamPos], CamPosFar[NextCamPos], xx );


			// Only for moves to point 5: the room glow fades in over the last 60% of the path.
			// (xx-0.4)/0.6 is clamped by Lerp, so xx of 0.4 or less gives 0, xx 0.7 gives 0.5 and
			// xx 1 gives 1. Mathf.Max stops the glow from dropping below what it already shows.
			if (NextCamPos == 5 && HUD.RoomGlowFx.Lerp < 1) {

				HUD.RoomGlowFx.UpdateVsible( Mathf.Max( HUD.RoomGlowFx.Lerp, Mathf.Lerp ( 0f, 1f, ( xx-0.4f ) / 0.6f ) ) );

			} else if (NextCamPos == 5) {

				// Once the glow is fully on, it is simply held at 1 for the rest of the move.
				HUD.RoomGlowFx.UpdateVsible( 1 );

			}


			// The move finishes only after the menu stops animating. Until then the whole Update
			// returns here each frame, with CamMoveLerp still at or above 1.
			if (CamMoveLerp >= 1) {
				if ( HUD.MenuBeh.Animating ) { return; }
				// Parenting to the target point keeps the camera attached to it after the
				// transition flag is cleared.
				MainCam.parent = CamPositions [NextCamPos];
				CamMove = false;
				HUD.IgnoreInputAtStart = false;
				// Arriving at point 5 starts room generation as a coroutine on HUD. Arriving at
				// point 1 opens the main menu, unless PlayAfterReturn was set; in that case the
				// flag is only consumed.
				if (NextCamPos == 5) {
					HUD.StartCoroutine ("GenerateRoom");
				} else if ( NextCamPos == 1 ) {
					if (HUD.PlayAfterReturn) { HUD.PlayAfterReturn = false; }
					else { HUD.MenuBeh.InMainMenu(); }
				}
			}
		}
		
		
		// Everything below runs only during play; the menu camera code above runs regardless.
		if (Playing) {	
			
			RunBlends();
			TutorialFunc ();
			
			// Time scale is only steered in Standard status. With TutorialSlowDown it falls by 2.5
			// per unscaled second toward a floor: 40% of TutorialTimeScale while TutorialTurn is
			// set, otherwise TutorialTimeScale itself. A step that would pass the floor snaps to
			// it instead. Unscaled delta is needed because scaled delta shrinks together with the
			// time scale.
			if (PlayerStatus == Status.Standard) {
				if ( TutorialSlowDown ) {
					if ( TutorialTurn ) {
						if ( Time.timeScale > TutorialTimeScale*0.4f ) {
							if ( Time.timeScale - Time.unscaledDeltaTime*2.5f < TutorialTimeScale*0.4f ) {
								Time.timeScale = TutorialTimeScale*0.4f;
							} else {
								Time.timeScale -= Time.unscaledDeltaTime*2.5f;
							}
						}
					} else {
						if ( Time.timeScale > TutorialTimeScale ) {
							if ( Time.timeScale - Time.unscaledDeltaTime*2.5f < TutorialTimeScale ) {
								Time.timeScale = TutorialTimeScale;
							} else {
								Time.timeScale -= Time.unscaledDeltaTime*2.5f;
							}
						}
					}
				} else if ( !HUD.Pause && Time.timeScale < 1f ) {
					Time.timeScale += Time.unscaledDeltaTime*3f;
					if ( Time.timeScale > 1f ) { Time.timeScale = 1f; }
				}
			}

			if ( AutoPlay ) {
				AutoPlayFunc();
			}

			// ShootedBullets counts shots only within the ShootedTimer window. When the timer
			// expires, both the counter and the timer return to zero.
			if ( ShootedTimer > 0 ) {
				ShootedTimer -= Time.deltaTime;
				if ( ShootedTimer <= 0 ) {
					ShootedBullets = 0;
					ShootedTimer = 0;
				}
			}

			if ( ShootedCooldown > 0 ) {
				ShootedCooldown -= Time.deltaTime;
			}

			// The cooldown is scaled by animator speed so it follows the run tempo. It is clamped
			// at 0 so that the later "<= 0" gates open exactly.
			if ( PersuitCullDown > 0 ) {
				PersuitCullDown -= Time.deltaTime*PlayerAnimator.speed;
				if ( PersuitCullDown < 0 ) { PersuitCullDown = 0; }
			}

			// NearConfigs is a distance table. The first entry not marked Done is the current
			// segment, and MaxFarOverDistance is interpolated between the previous and current
			// entries' Speed by where RunnedDistance lies between their Lengths. Example: Lengths
			// 100 and 300, Speeds 0.2 and 0.5, distance 200 gives 0.35. The first entry not yet
			// Done must have index 1 or more for the [i-1] read.
			for (int i = 0; i < Konfig.NearConfigs.Length; i++) {
				if ( !Konfig.NearConfigs[i].Done ) {
					MaxFarOverDistance = Mathf.Lerp ( Konfig.NearConfigs[i-1].Speed, Konfig.NearConfigs[i].Speed, ( RunnedDistance - Konfig.NearConfigs[i-1].Length ) / ( Konfig.NearConfigs[i].Length - Konfig.NearConfigs[i-1].Length ) );
					// Lerp clamps, so the value lands exactly on Speed once the segment's Length
					// is passed. Done is then written back into the shared Konfig, and later
					// frames move on to the next segment.
					if ( MaxFarOverDistance == Konfig.NearConfigs[i].Speed ) { Konfig.NearConfigs[i].Done = true; }
					break;
				}
			}

			// MaxFarOverDistance, between 0 and 1, places the far marker between -LevelSize.x and
			// -LevelSize.y and sets the fog targets. Fog eases toward its target at 6 per second,
			// with AddFogDist() added after the ease.
			if (!Death && !Catched && !SpawningBoss) {
				FarDebug.localPosition = Vector3.forward*Mathf.Lerp( -Konfig.LevelSize.x, -Konfig.LevelSize.y, MaxFarOverDistance );
				RenderSettings.fogStartDistance = Mathf.Lerp( RenderSettings.fogStartDistance, Mathf.Lerp( Konfig.FogNear.x, Konfig.FogNear.y, MaxFarOverDistance ), Time.deltaTime*6f ) + AddFogDist();
				RenderSettings.fogEndDistance = Mathf.Lerp( RenderSettings.fogEndDistance, Mathf.Lerp( Konfig.FogFar.x, Konfig.FogFar.y, MaxFarOverDistance ), Time.deltaTime*6f ) +  AddFogDist();
			}

			// Per chaser: UpdatePoseCulldown counts down at half the run speed. While it is
			// positive, the pose-follow further down is skipped for that chaser.
			for (int i = 0; i < Persuits.Length; i++) {				
				if ( Persuits[i].UpdatePoseCulldown > 0 ) {
					Persuits[i].UpdatePoseCulldown -= Time.deltaTime*ActualSpeed*0.5f;
				}
				// persuitCloseLerp follows persuitClose more slowly when the gap is large. The
				// factor Lerp(1, 0.05, gap*3) is 1 at no gap and 0.05 at gaps of 0.33 or more, and
				// the rate also scales with ActualSpeed squared.
				Persuits[i].persuitCloseLerp = Mathf.Lerp ( Persuits[i].persuitCloseLerp, Persuits[i].persuitClose, Mathf.Lerp(1,0.05f,Mathf.Abs(Persuits[i].persuitClose-Persuits[i].persuitCloseLerp)*3) * Time.deltaTime*3*ActualSpeed*ActualSpeed );
				if ( i == 0 ) {
					// The pivot's depth comes from the smoothed value on the -LevelSize.x to
					// -LevelSize.y line, plus the chaser's own offset.
					Persuits[i].PersuitPivot.transform.localPosition = new Vector3(0,0,Mathf.Lerp ( -Konfig.LevelSize.x, -Konfig.LevelSize.y, Persuits[i].persuitCloseLerp )) + Persuits[i].PersuitPivotOffset.localPosition;
				} else {
					Persuits[i].PersuitPivot.transform.localPosition = new Vector3(0,0,Mathf.Lerp ( -Konfig.LevelSize.x, -Konfig.LevelSize.y, Persuits[i].persuitCloseLerp )) + Persuits[i].PersuitPivotOffset.localPosition;
				}
			}
			

			// While BossSpawnLerp is below 1, it mirrors the normalized time of the boss_spawn
			// state and jumps to 1 once another state plays. The boss stays pinned at
			// BossSpawnPos, and BossCloseLerp is snapped to the clamped BossClose, so easing
			// starts without a jump when the spawn ends.
			if ( BossBeh.Boss ) {
				if ( BossBeh.BossSpawnLerp < 1 ) {
					if ( BossBeh.CurrBoss.GetCurrentAnimatorStateInfo(0).IsName("boss_spawn") ) {
						BossBeh.BossSpawnLerp = BossBeh.CurrBoss.GetCurrentAnimatorStateInfo(0).normalizedTime;
					} else { BossBeh.BossSpawnLerp = 1; }
					// The pivot is briefly put at the spawn position so the boss can copy the
					// pivot's rotation.
					BossPivot.transform.localPosition = BossBeh.BossSpawnPos;
					BossClose = Mathf.Clamp(BossClose,MaxFarOverDistance,1);
					BossCloseLerp = BossClose;
					Boss.transform.position = BossBeh.BossSpawnPos;
					Boss.transform.rotation = BossPivot.rotation;
					// After that, the pivot is parked at the far end of the level line.
					BossPivot.transform.localPosition = new Vector3(0,0,-Konfig.LevelSize.x);
				} else {
					// After spawning, BossCloseLerp eases toward BossClose at 3 times speed
					// squared per second, and the boss pivot is placed like a chaser pivot but
					// without an offset.
					BossCloseLerp = Mathf.Lerp ( BossCloseLerp, BossClose, Time.deltaTime*3*ActualSpeed*ActualSpeed );
					BossPivot.transform.localPosition = new Vector3(0,0,Mathf.Lerp ( -Konfig.LevelSize.x, -Konfig.LevelSize.y, BossCloseLerp ));
				}
			}


			// These helpers run every playing frame, before the cutscene check can end the frame.
			PowerupsBeh();
			EnemyTurningFunc();
			BossTurningFunc();
				

			// During a cutscene, only the CutsceneEnd transition moves anything. Transition
			// progress times 3, clamped to 1, ramps movement from zero to full speed over the
			// first third of the transition. The frame always returns here, so chasers, speed
			// tables and normal movement stay frozen.
			if (Cutscene) {

				if (PlayerAnimator.GetAnimatorTransitionInfo (0).IsUserName ("CutsceneEnd")) {
					if (PlayerAnimator.GetAnimatorTransitionInfo (0).normalizedTime > 0) {
						float x = PlayerAnimator.GetAnimatorTransitionInfo (0).normalizedTime * 3;
						x = Mathf.Clamp01 (x);
						CameraPivot.position += CameraPivot.forward * ActualSpeed * Time.deltaTime*x;
						RunnedDistance += ActualSpeed*Time.deltaTime*x;
						transform.position += transform.forward * ActualSpeed * Time.deltaTime*x;
					}
				} else {
				}
				return;
			
			} else {

				// Shotgun reload phases, driven by ReloadLerp rising at 3 per second. The Reload
				// blend climbs between 0.2 and 1.2. At 1.3 the pump animation and sound start once
				// (ReloadAnim). Past 1.8 NeedReload clears, so later frames take the wind-down
				// branch below. The 2.6 reset only applies when a single frame carries ReloadLerp
				// from below 1.8 past 2.6.
				if (Reloading && NeedReload) {
					ReloadLerp += Time.deltaTime*3;
					PlayerAnimator.SetFloat ("Reload", Mathf.SmoothStep (0, 1, Mathf.Clamp01 (ReloadLerp - 0.2f)));
					
					if (ReloadAnim && ReloadLerp > 1.8f) {
						NeedReload = false;
					}
					
					if ( ReloadAnim && ReloadLerp > 2.6f ) {
						gunTimer = 0.4f;
						ReloadLerp = 1;
						NeedReload = false;
						ReloadAnim = false;
						// If the player is not aiming when the reload ends, the gun is put away:
						// hold and timer are zeroed and the animator loses HaveGun.
						if ( PlayerAnimator.GetFloat("Aim") <= 0 ) {
							GunHold = 0;
							gunTimer = 0;
							PlayerAnimator.SetFloat("Aim",0);
							PlayerAnimator.SetBool("HaveGun",false);
						}
					} else if (ReloadLerp >= 1.3f && !ReloadAnim) {
						ReloadAnim = true;
						SFXManager.PlayShootgunReload();
						PlayerAnimator.CrossFade("run_aim_reload_pump",0.03f,2,0);
					}
				} else if (Reloading && !NeedReload) {

					// Wind-down: ReloadLerp falls at 3 per second. The smoothstepped blend stays
					// at 1 until ReloadLerp drops below 1, so from 1.8 the blend reaches 0 after
					// about 0.6 s.
					ReloadLerp -= Time.deltaTime*3;
					PlayerAnimator.SetFloat ("Reload", Mathf.SmoothStep (0, 1, ReloadLerp));
					
					// At zero, all reload flags clear and gunTimer is set to 0.4. Like the end
					// above, this also puts the gun away if the player is not aiming.
					if (ReloadLerp <= 0) {
						gunTimer = 0.4f;
						ReloadLerp = 0;
						Reloading = false;
						NeedReload = false;
						ReloadAnim = false;
						if ( PlayerAnimator.GetFloat("Aim") <= 0 ) {
							GunHold = 0;
							gunTimer = 0;
							PlayerAnimator.SetFloat("Aim",0);
							PlayerAnimator.SetBool("HaveGun",false);
						}
					}
					
				}

				// Aim blend: GunHold rises at 14 per second (about 0.07 s to full) while the
				// animator has HaveGun, and falls at 4 per second (0.25 s) otherwise. The value is
				// smoothstepped into Aim. Nothing changes while caught, during an accepted turn,
				// or outside Standard status.
				if (!Catched && !TurnedGood && PlayerStatus == Status.Standard ) {
					if ( PlayerAnimator.GetBool("HaveGun") ) {
						GunHold = Mathf.Clamp01 (GunHold + Time.deltaTime * 14);
						PlayerAnimator.SetFloat ("Aim", Mathf.SmoothStep (0, 1, GunHold));
					} else {
						if ( PlayerAnimator.GetFloat("Aim") > 0 ) {
						}
						GunHold = Mathf.Clamp01 (GunHold - Time.deltaTime * 4);		
						PlayerAnimator.SetFloat ("Aim", Mathf.SmoothStep (0, 1, GunHold));
					}
				}

				if (!Death) {
					// x is the FOV gap divided by 20. A gap near 0 eases at 4 per second and a gap
					// of 20 degrees or more at 0.5, so large jumps settle slowly.
					float x = Mathf.Abs(MainCam.camera.fieldOfView - Mathf.Lerp ( Konfig.CamFov.x, Konfig.CamFov.y, savedProp)) / 20;
					MainCam.camera.fieldOfView = Mathf.Lerp ( MainCam.camera.fieldOfView, Mathf.Lerp ( Konfig.CamFov.x, Konfig.CamFov.y, savedProp), Time.deltaTime*Mathf.Lerp(4,0.5f,x) );
					// Camera local z moves from 0.9 toward 0.2 as chasers close in. The effect
					// fades as RunnedDistance approaches CameraFoVLength.
					CameraPosition.localPosition = Vector3.Lerp ( CameraPosition.localPosition, new Vector3( 0, 0.6587172f, Mathf.Lerp( 0.9f, 0.2f, persuitClose*(1-RunnedDistance/Konfig.CameraFoVLength) ) ), Time.deltaTime*Mathf.Lerp(4,0.5f,x) );
				}

				// Until the turn is accepted, the camera arc is rebuilt each frame from the
				// current pivot. The length blends from 2r (straight corner path) to a quarter
				// circle 2πr/4 by CamTurnAngle. For r = 2 that is 4 at angle 0 and about 3.14 at
				// 1. Distance already run past the waypoint is then subtracted.
				if (!TurnedGood && Camturning && persuitClose < 1 && BossClose < 1 && !Catched) {
					
					CamFromTurnStartMovement = 0;
					CamTurnStartPos = CameraPivot.position;
					CamTurnStartRot = CameraPivot.rotation;
					CamTurnFinalPos = CamTutrningPoint.position + (CamTutrningPoint.forward * CamturningDistance);
					
					CamTurningAllDistance = (2 * Mathf.PI * CamturningDistance) / 4;
					CamTurningAllDistance = Mathf.Lerp ( CamturningDistance*2, CamTurningAllDistance, CamTurnAngle );
					CamDistanceFromTurnWaypoint += ActualSpeed * Time.deltaTime;
					CamTurningAllDistance -= CamDistanceFromTurnWaypoint;

				} else if (Camturning && TurnedGood && !Catched) {
					
					// After acceptance, dist is distance moved divided by arc length. The pivot
					// position lerps from start to final and the target rotation slerps toward the
					// turning point's rotation.
					CamFromTurnStartMovement += ActualSpeed * Time.deltaTime;
					
					float dist = CamFromTurnStartMovement / CamTurningAllDistance; 
					
					// The start point creeps forward along the original heading, so the blend
					// origin keeps moving with the run instead of staying where the turn was
					// accepted.
					CamTurnStartPos += CamTurnStartRot * Vector3.forward * ActualSpeed * Time.deltaTime / CamTurningAllDistance;
					CameraPivot.position = Vector3.Lerp (CamTurnStartPos, CamTurnFinalPos, dist);
					CameraPivotDestRotation = Quaternion.Slerp (CamTurnStartRot, CamTutrningPoint.rotation, dist);
				
					// At dist 1 the camera turn ends. TurnedGood and AfterTurn reset here only if
					// the player's own turn is already finished.
					if (dist >= 1f) { 
						Camturning = false;
						if (!turning && AfterTurn) {
							TurnedGood = false;
							AfterTurn = false;
						}
					}
				}
				// The pivot always eases toward CameraPivotDestRotation. The extra 2 per second
				// keeps it turning when ActualSpeed is zero.
				CameraPivot.rotation = Quaternion.Lerp (CameraPivot.rotation, CameraPivotDestRotation, Time.deltaTime * 10 * ActualSpeed + Time.deltaTime*2);
				
				if (turning && PlayerStatus == Status.Standard && !Catched && persuitClose < 1 && BossClose < 1 ) {
					// Reaching a corner with no accepted swipe. In the tutorial, status becomes
					// TutorialTurn and time freezes at scale 0 to wait for input. Otherwise guns
					// go idle, status becomes KillByTurning, and current closeness values are
					// saved as the starting point of the turn-death chase below.
					if (!TurnedGood && !TurnAnimStarted) {
						if (TutorialSlowDown) {
							PlayerStatus = Status.TutorialTurn;
							Time.timeScale = 0;
							return;
						} else {
							gunTimer = 0;
							gunShootActive = false;
							shootgunShootActive = false;
							turning = false;
							if ( !Camturning ) {
								TurnedGood = false;
							}
							PlayerStatus = Status.KillByTurning;
							if ( BossBeh.Boss ) {
								BossCloseMemory = BossClose;
							} else {
								for (int i = 0; i < Persuits.Length; i++) {
									Persuits[i].persuitCloseMemory = Persuits[i].persuitClose;
								}
							}
							DeathTimer = 0;
							// BossTurnCooldown is only set to 3 when no boss is present.
							if ( !BossBeh.Boss ) { BossTurnCooldown = 3; }
							return;
						}
					} else {
						// Accepted turn. distCam is the player's own turn progress, rescaled so it
						// is 0 when the turn animation began. Example: the turn began with the
						// camera 40% through its arc; with the camera at 70%, distCam is
						// (0.7-0.4)/0.6 = 0.5. Before the animation starts, distCam stays 0.
						if ( PlayerStatus != Status.KillByTurning ) {
							if ( Catched ) { return; }
							float dist = 1f;
							AfterTurn = true;
							PlayerStatus = Status.Turning;
							FromTurnStartMovement += ActualSpeed * Time.deltaTime;
							float distCam = 0;
							
							if ( TurnAnimStarted ) {
								distCam = CamFromTurnStartMovement / CamTurningAllDistance; 
								
								distCam -= TurnDifferenceLerp;
								distCam /= 1-TurnDifferenceLerp;
								
								gunTimer = 0f;
								gunShootActive = false;	
								shootgunShootActive = false;	
							}
							
							// First frame of the accepted turn.
							if ( distCam >= 0 && TurnedGood && !TurnAnimStarted ) {
								// Without a camera turning point, the turn is dropped with a
								// warning and the frame ends.
								if ( CamTutrningPoint == null ) { 
									Debug.LogWarning("turn ignored from code! Empty turn");
									return;
								}
								// An angle above 90 degrees between the player's forward and the
								// turning point's right selects the left corner animation and
								// marks chasers and boss to turn left; otherwise the right one.
								// The crossfade only happens from the Run or Blend Tree state. The
								// flag changes below run either way.
								float gg = Vector3.Angle(transform.forward,CamTutrningPoint.right);
								
								if ( PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Run") || PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Blend Tree") ) {
									if ( gg > 90 ) {
										for (int i = 0; i < Persuits.Length; i++) {
											Persuits[i].EnemyTurnDirLeft = true;
											Persuits[i].PersuitBeh.AllEnemys.TurnPlayed = false;
										}
										BossTurnDirLeft = true;
										BreakFailAnims();
										// Dividing the fade time by animator speed keeps the
										// crossfade length steady in scaled animation time.
										PlayerAnimator.CrossFade("CornerEnterLeft",0.07f/PlayerAnimator.speed, 0, 0.2f);	
										GunHold = 0;
										gunTimer = 0;
										PlayerAnimator.SetFloat("Aim",0);
										PlayerAnimator.SetBool("HaveGun",false);
										if ( BossBeh.Boss ) {
											BossCloseMemory = BossClose;
										} else {
											for (int i = 0; i < Persuits.Length; i++) {
												Persuits[i].persuitCloseMemory = Persuits[i].persuitClose;
											}
										}
									} else {
										for (int i = 0; i < Persuits.Length; i++) {
											Persuits[i].EnemyTurnDirLeft = false;
										}
										BossTurnDirLeft = false;
										BreakFailAnims();
										PlayerAnimator.CrossFade("CornerEnterRight",0.07f/PlayerAnimator.speed, 0, 0.2f);	
										GunHold = 0;
										gunTimer = 0;
										PlayerAnimator.SetFloat("Aim",0);
										PlayerAnimator.SetBool("HaveGun",false);
										if ( BossBeh.Boss ) {
											BossCloseMemory = BossClose;
										} else {
											for (int i = 0; i < Persuits.Length; i++) {
												Persuits[i].persuitCloseMemory = Persuits[i].persuitClose;
											}
										}
									}
								}
								
								CanTurnLeft = false;
								CanTurnRight = false;
								TurnAnimStarted = true;
								
								// Camera progress at this moment becomes distCam's zero point for
								// the rest of the turn.
								TurnDifferenceLerp = CamFromTurnStartMovement / CamTurningAllDistance;
								
								// Each chaser loses 0.33 closeness, floored at MaxFarOverDistance
								// (e.g. 0.8 becomes 0.47), and its catch gain is paused for
								// AfterTurnCooldown. It then follows its own turn, starting 0.33
								// behind the turning point.
								for (int i = 0; i < Persuits.Length; i++) {
									Persuits[i].persuitClose -= 0.33f;
									Persuits[i].persuitClose = Mathf.Clamp(Persuits[i].persuitClose,MaxFarOverDistance,1);
									
									PersuitCullDown = Konfig.AfterTurnCooldown;
									
									Persuits[i].EnemyTurning = true;
									Persuits[i].EnemyTurnStarted = false;
									Persuits[i].EnemyTurnLerp = 0;
									Persuits[i].EnemyTurnStartRotation = TurnStartRot;
									Persuits[i].EnemyTurnEndRotation = TutrningPoint.rotation;
									Persuits[i].EnemyTurnStartPosition = TutrningPoint.position-Persuits[i].Persuit.forward*0.33f;
									
									Persuits[i].EnemyTurnEndPosition = TutrningPoint.position;
									// The end position ends up as the camera turning point; the
									// forward*0 term adds nothing.
									Persuits[i].EnemyTurnEndPosition = CamTutrningPoint.position + TutrningPoint.rotation * Vector3.forward*0;
								}
								// With a boss, it runs its own turn. Its start is 1 unit ahead of
								// TurnStartPos along the first chaser's forward.
								if ( BossBeh.Boss ) {
									
									BossTurning = true;
									BossTurnStarted = false;
									BossTurnLerp = 0;
									BossTurnStartRotation = TurnStartRot;
									BossTurnEndRotation = TutrningPoint.rotation;
									BossTurnStartPosition = TurnStartPos+Persuits[0].Persuit.forward*(1);
									BossTurnEndPosition = CamTutrningPoint.position + TutrningPoint.rotation * Vector3.forward*0;
									BossTurnLerp = 0;
									
								} 
									
							}
							
							if ( TurnAnimStarted ) {
								
								if ( !Camturning ) {
									TurnedGood = false;
								}

								// Position and rotation follow distCam. Lerp clamps, so values
								// outside 0 to 1 hold at the ends. The small forward push of
								// distCam² × 0.2 gives 0.05 at 0.5 and 0.2 at the end.
								transform.rotation = Quaternion.Lerp (TurnStartRot, TutrningPoint.rotation, distCam); 
								transform.position = Vector3.Lerp (TurnStartPos, CamTutrningPoint.position + CameraPivot.rotation*Vector3.forward*distCam*distCam*0.2f, distCam); 
															
								// Once the turn state plays outside a transition, its time is
								// forced from TurnCodeStartTime toward 0.324 as distCam runs from
								// TurnCodeStartLerp to 1. This ties the animation to the path.
								// During the transition (below 0.9), the next state's time and
								// distCam are saved as that starting pair.
								if ( PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsTag("turn") && !PlayerAnimator.IsInTransition(0) ) {
									PlayerAnimator.ForceStateNormalizedTime(Mathf.Lerp (TurnCodeStartTime, 0.324f, (distCam-TurnCodeStartLerp)/(1-TurnCodeStartLerp)));
								} else if ( distCam < 0.9f ) {
									TurnCodeStartTime = PlayerAnimator.GetNextAnimatorStateInfo(0).normalizedTime;
									TurnCodeStartLerp = distCam;
								}
								
								// Status returns to Standard within the same frame, so the turning
								// condition above keeps passing on later frames.
								PlayerStatus = Status.Standard;
							}
							
							// Turn complete at distCam 1. Turn flags clear, TurnDifferenceLerp is
							// set to -1, the level's pending-turn flag clears and the gun is put
							// away.
							if (distCam >= dist ) {
								turning = false;
								
								CanTurnLeft = false;
								CanTurnRight = false;
								TurnAnimStarted = false;
								TurnDifferenceLerp = -1;
								Level.WillBeTurn = false;
								GunHold = 0;
								gunTimer = 0;
								PlayerAnimator.SetFloat("Aim",0);
								PlayerAnimator.SetBool("HaveGun",false);
							}
						}
					}
				}
				
				if (!turning && PlayerStatus != Status.KillByTurning && !SeccoundChance && !Catched) {
					// Outside turns and death sequences, once the pivot is within 1 degree of its
					// target rotation, the player eases at 6 per second to a point
					// CamDistanceFromPlayer behind the pivot.
					if ( Quaternion.Angle( CameraPivot.rotation, CameraPivotDestRotation ) < 1 ) {
						transform.position = Vector3.Lerp (transform.position, CameraPivot.position - CameraPivot.rotation*Vector3.forward*CamDistanceFromPlayer, Time.deltaTime*6);
					}
				}

				
				// Second-chance rescue after a catch. DeathTimer counts down at 0.585 per second,
				// and thresholds stage the sequence. Fog, field of view and the far marker blend
				// from death values back to normal as it falls. This branch always ends the frame.
				if ( SeccoundChance && PlayerStatus == Status.Standard ) {
					
					CameraLookAt CameraCont = CameraAnimator.GetComponent<CameraLookAt>();
					
					if ( DeathTimer > 0 ) { DeathTimer -= Time.deltaTime*0.585f*1; }
					CameraCont.LerpFromDeath ( DeathTimer+0.15f );
					RenderSettings.fogStartDistance = Mathf.Lerp ( RenderSettings.fogStartDistance, Mathf.Lerp ( Mathf.Lerp ( Konfig.FogNear.x, Konfig.FogNear.y, persuitClose ), 0, DeathTimer*1 ), Time.deltaTime*8 ) +  AddFogDist();
					RenderSettings.fogEndDistance = Mathf.Lerp ( RenderSettings.fogEndDistance, Mathf.Lerp ( Mathf.Lerp ( Konfig.FogFar.x, Konfig.FogFar.y, persuitClose ), 0, DeathTimer*1 ), Time.deltaTime*8 ) +  AddFogDist();
					MainCam.camera.fieldOfView = Mathf.Lerp ( MainCam.camera.fieldOfView, Mathf.Lerp ( Mathf.Lerp ( Konfig.CamFov.x, Konfig.CamFov.y, savedProp), CameraCont.SecoundDeathFOV, DeathTimer*0.8f ), Time.deltaTime*6 );
			
					// Using (DeathTimer - 1) as t, the marker sits 2 units forward while
					// DeathTimer is 2 or more and is back at normal depth from 1 down.
					FarDebug.localPosition = Vector3.Lerp ( Vector3.forward*Mathf.Lerp ( -Konfig.LevelSize.x, -Konfig.LevelSize.y, persuitClose ), Vector3.forward*2, (DeathTimer-1f)*1f ); 
					
					// Stage 0 to 1 below 1.4. An active right chaser (slot 2) is killed, and if
					// the middle one is inactive the sequence jumps straight to stage 2 with
					// DeathTimer at 1. With no right chaser, DeathTimer jumps to 1, so stage 1
					// fires right away below.
					if ( DeathTimer < 1.4f && SecondChanceProgress == 0 ) {
						
						SecondChanceProgress = 1;
						
						if ( SecondActiveEnemys[2] ) {
							Persuits[2].PersuitBeh.SecoundChance = true;							
							Persuits[2].PersuitBeh.DealDMG ( 0, 1000, true, "secondchance_death_right", 0 );
							if ( !SecondActiveEnemys[0] ) {
								DeathTimer = 1;
								SecondChanceProgress = 2;
								PlayerAnimator.Play("secondChanceStraight",0,0);
								// With DeathTimer at 1, the overlay alpha is Lerp(1, 0, 1), which
								// is 0.
								HUD.BlacknessTexture.color = new Color ( 0, 0, 0, Mathf.Lerp ( 1, 0, DeathTimer ) );
							}
						} else {
							DeathTimer = 1;
						}
						
					}
					
					// Stage 1 to 2 at DeathTimer 1 or less: the straight rescue animation plays,
					// the overlay alpha becomes 1 - DeathTimer, and an active middle chaser is
					// killed.
					if ( DeathTimer <= 1 && SecondChanceProgress == 1 ) {
						
						SecondChanceProgress = 2;

						PlayerAnimator.Play("secondChanceStraight",0,0);
						
						HUD.BlacknessTexture.color = new Color ( 0, 0, 0, Mathf.Lerp ( 1, 0, DeathTimer ) );
						
						if ( SecondActiveEnemys[0] ) {
								Persuits[0].PersuitBeh.SecoundChance = true;
								Persuits[0].PersuitBeh.DealDMG ( 0, 1000, true, "secondchance_death_mid", 0 );
						}
						
					}
			
					// Below 0.45, player and camera regain speed. t = DeathTimer/0.5×2.1 - 1.1 is
					// 0.79 at 0.45 and reaches 0 near 0.26, so full speed returns from about 0.26
					// down.
					if ( DeathTimer < 0.45f && SecondChanceProgress == 2 ) {
					
						transform.position += Vector3.Lerp ( transform.forward*ActualSpeed, Vector3.zero, DeathTimer/0.5f*2.1f - 1.1f )*Time.deltaTime;
						CameraPivot.position += Vector3.Lerp ( CameraPivot.forward*ActualSpeed, Vector3.zero, DeathTimer/0.5f *2.1f - 1.1f )*Time.deltaTime;						
						
					}
					
					
					// At 0.15, once only through StartSecond: the rescue ends. Chaser gain pauses
					// for CooldownSecondCHance, the camera resets and the mission info is shown
					// unless MissNotyShown is set. The bat is thrown away and a baseball-team boss
					// bar is restored.
					if ( DeathTimer <= 0.15f && StartSecond ) {
						BossBeh.CurrBoss = null;
						SeccoundChance = false;
						PersuitCullDown = Konfig.CooldownSecondCHance;
						CameraAnimator.GetComponent<CameraLookAt>().ReturnToStart();
						if ( !HUD.MenuBeh.MenuMap.Story.MissNotyShown ) {
							HUD.MissionInfo.Show();
						}
						StartSecond = false;

						BasketballBat.GetComponent<ThrowGun>().Throw ( transform.right - transform.forward*1 + Vector3.up*0.4f, 0.23f );
						PlayerAnimator.CrossFade("GunThrowAway",0.2f, 1, 0);
						if ( BossBeh.BaseballTeam ) {
							HUD.BossHp.ShowBoss(1);
							BossBeh.DmgToBaseballTeam(0);
						}
					}
					
					// Killed enemies slide back during their death clip, by the clip's normalized
					// time. The boss moves straight back 1.8 only when slot 3 is active. Left and
					// right chasers move 0.7 back and 0.7 to their side, and the middle one moves
					// 1.2 back.
					if ( BossBeh.CurrBoss ) {
							if ( BossBeh.CurrBoss.GetCurrentAnimatorStateInfo(0).IsName("secondchance_death_mid") ) {
								if ( SecondActiveEnemys[3] ) {
									BossBeh.CurrBoss.transform.position = Vector3.Lerp ( transform.position, transform.position - transform.forward*1.8f, BossBeh.CurrBoss.GetCurrentAnimatorStateInfo(0).normalizedTime );
								}
							}
					} else {
					
							if ( SecondActiveEnemys[1] ) {	
								if ( enemies[1].GetCurrentAnimatorStateInfo(0).IsName("secondchance_death_left") ) {
									if ( enemies[1].GetCurrentAnimatorStateInfo(0).normalizedTime < 1 ) {
									enemies[1].transform.position = Vector3.Lerp ( transform.position, transform.position - transform.forward*0.7f + transform.right*0.7f, enemies[1].GetCurrentAnimatorStateInfo(0).normalizedTime );
									}
								}
							}
							
							if ( SecondActiveEnemys[2] ) {	
								if ( enemies[2].GetCurrentAnimatorStateInfo(0).IsName("secondchance_death_right") ) {
									if ( enemies[2].GetCurrentAnimatorStateInfo(0).normalizedTime < 1 ) {
									enemies[2].transform.position = Vector3.Lerp ( transform.position, transform.position - transform.forward*0.7f - transform.right*0.7f, enemies[2].GetCurrentAnimatorStateInfo(0).normalizedTime );
									}
								}
							}
							
							if ( SecondActiveEnemys[0] ) {		
								if ( enemies[0].GetCurrentAnimatorStateInfo(0).IsName("secondchance_death_mid") ) {
									if ( enemies[0].GetCurrentAnimatorStateInfo(0).normalizedTime < 1 ) {
										enemies[0].transform.position = Vector3.Lerp ( transform.position, transform.position - transform.forward*1.2f, enemies[0].GetCurrentAnimatorStateInfo(0).normalizedTime );
									}
								}
							}
					
					}

					return;
		
				} else if ( SeccoundChance && PlayerStatus == Status.KillByTurning ) { 
					
					CameraLookAt CameraCont = CameraAnimator.GetComponent<CameraLookAt>();
					
					if ( DeathTimer > 0 ) { DeathTimer -= Time.deltaTime*0.585f*PlayerAnimator.speed; }
					CameraCont.LerpFromTurn ( DeathTimer, DeathTimer*2-1 );
					RenderSettings.fogStartDistance = Mathf.Lerp ( RenderSettings.fogStartDistance, Mathf.Lerp ( Mathf.Lerp ( Konfig.FogNear.x, Konfig.FogNear.y, persuitClose ), 0, DeathTimer*1 ), Time.deltaTime*8 ) +  AddFogDist();
					RenderSettings.fogEndDistance = Mathf.Lerp ( RenderSettings.fogEndDistance, Mathf.Lerp ( Mathf.Lerp ( Konfig.FogFar.x, Konfig.FogFar.y, persuitClose ), 0, DeathTimer*1 ), Time.deltaTime*8 ) +  AddFogDist();
					MainCam.camera.fieldOfView = Mathf.Lerp ( MainCam.camera.fieldOfView, Mathf.Lerp ( Mathf.Lerp ( Konfig.CamFov.x, Konfig.CamFov.y, savedProp), CameraCont.SecoundDeathFOV, DeathTimer*0.8f ), Time.deltaTime*6 );
			
					FarDebug.localPosition = Vector3.Lerp ( Vector3.forward*Mathf.Lerp ( -Konfig.LevelSize.x, -Konfig.LevelSize.y, persuitClose ), Vector3.forward*2, (DeathTimer-1f)*1f ); 
					
					if ( DeathTimer < 1.4f && SecondChanceProgress == 0 ) {
						
						SecondChanceProgress = 1;
						
						if ( SecondActiveEnemys[2] ) {
							Persuits[2].PersuitBeh.SecoundChance = true;							
							Persuits[2].PersuitBeh.DealDMG ( 0, 1000, true, "secondchance_death_right", 0 );
							if ( !SecondActiveEnemys[0] ) {
								DeathTimer = 1;
								SecondChanceProgress = 2;
								if ( LastTurnLeft ) {
									PlayerAnimator.Play("secondChanceTurn_mir",0,0);
								} else {
									PlayerAnimator.Play("secondChanceTurn",0,0);
								}
								transform.position = TutrningPoint.position;
								transform.rotation = TutrningPoint.rotation;
								HUD.BlacknessTexture.color = new Color ( 0, 0, 0, Mathf.Lerp ( 1, 0, DeathTimer ) );
							}
						} else {
							DeathTimer = 1;
						}
						
					}
					
					if ( DeathTimer <= 1 && SecondChanceProgress == 1 ) {
						
						SecondChanceProgress = 2;
						
						if ( LastTurnLeft ) {
							PlayerAnimator.Play("secondChanceTurn_mir",0,0);
						} else {
							PlayerAnimator.Play("secondChanceTurn",0,0);
						}
						transform.position = TutrningPoint.position;
						transform.rotation = TutrningPoint.rotation;
						
						
						if ( SecondActiveEnemys[0] ) {
							Persuits[0].PersuitBeh.SecoundChance = true;
							Persuits[0].PersuitBeh.DealDMG ( 0, 1000, true, "secondchance_death_mid", 0 );
						}
						
					}
			
					// Below 0.62, speed returns. t = (DeathTimer-0.2)/0.45×2 - 1 is about 0.87 at
					// 0.62 and 0 at 0.425, giving full speed from there down.
					if ( DeathTimer < 0.62f ) {
						
						transform.position += Vector3.Lerp ( transform.forward*ActualSpeed, Vector3.zero, (DeathTimer-0.2f)/0.45f*2f - 1f )*Time.deltaTime;
						CameraPivot.position += Vector3.Lerp ( CameraPivot.forward*ActualSpeed, Vector3.zero, (DeathTimer-0.2f)/0.45f*2f -1f )*Time.deltaTime;						
						
					}
						
					// The same wrap-up as the straight rescue, but status also returns to Standard
					// from KillByTurning. The boss reference is not cleared here.
					if ( DeathTimer <= 0.15 && StartSecond ) {
						SeccoundChance = false;
						if ( !HUD.MenuBeh.MenuMap.Story.MissNotyShown ) {
							HUD.MissionInfo.Show();
						}
						CameraAnimator.GetComponent<CameraLookAt>().ReturnToStart();
						PersuitCullDown = Konfig.CooldownSecondCHance;
						StartSecond = false;
						
						BasketballBat.GetComponent<ThrowGun>().Throw ( transform.right - transform.forward*1 + Vector3.up*0.4f, 0.23f );
						PlayerAnimator.CrossFade("GunThrowAway",0.2f, 1, 0);
						PlayerStatus = Status.Standard;
						if ( BossBeh.BaseballTeam ) {
							HUD.BossHp.ShowBoss(1);
						  	BossBeh.DmgToBaseballTeam(0);
						}
					}
					
					if ( BossBeh.CurrBoss ) {
							if ( BossBeh.CurrBoss.GetCurrentAnimatorStateInfo(0).IsName("secondchance_death_mid") ) {
								if ( SecondActiveEnemys[3] ) {
									BossBeh.CurrBoss.transform.position = Vector3.Lerp ( transform.position, transform.position - transform.forward*1.2f, BossBeh.CurrBoss.GetCurrentAnimatorStateInfo(0).normalizedTime );
								}
							}
					} else if (DeathTimer > 0.6f) {

						if ( SecondActiveEnemys[3] ) {	
							
						} else  {
						
							if ( SecondActiveEnemys[1] ) {	
								if ( enemies[1].GetCurrentAnimatorStateInfo(0).IsName("secondchance_death_left") ) {
									if ( enemies[1].GetCurrentAnimatorStateInfo(0).normalizedTime < 1 ) {
									enemies[1].transform.position = Vector3.Lerp ( transform.position, transform.position - transform.forward*0.5f + transform.right*0.5f, enemies[1].GetCurrentAnimatorStateInfo(0).normalizedTime );
									}
								}
							}
							
							if ( SecondActiveEnemys[2] ) {	
								if ( enemies[2].GetCurrentAnimatorStateInfo(0).IsName("secondchance_death_right") ) {
									if ( enemies[2].GetCurrentAnimatorStateInfo(0).normalizedTime < 1 ) {
									enemies[2].transform.position = Vector3.Lerp ( transform.position, transform.position - transform.forward*0.5f - transform.right*0.5f, enemies[2].GetCurrentAnimatorStateInfo(0).normalizedTime );
									}
								}
							}
							
							if ( SecondActiveEnemys[0] ) {		
								if ( enemies[0].GetCurrentAnimatorStateInfo(0).IsName("secondchance_death_mid") ) {
									if ( enemies[0].GetCurrentAnimatorStateInfo(0).normalizedTime < 1 ) {
										if ( LastTurnLeft ) {
											enemies[0].transform.position = Vector3.Lerp ( transform.position, transform.position + transform.right*1.2f, enemies[0].GetCurrentAnimatorStateInfo(0).normalizedTime );
										} else {
											enemies[0].transform.position = Vector3.Lerp ( transform.position, transform.position - transform.right*1.2f, enemies[0].GetCurrentAnimatorStateInfo(0).normalizedTime );
										}
									}
								}
							}
						
						} 
					
					}

					return;
		
				} else if (SeccoundChanceBlockGame) {
					
				} else if (persuitClose >= 1 || BossClose >= 1) {

					if ( !Defense && !turning && PlayerStatus == Status.Standard && !TurnedGood && !SeccoundChance && LastClassMissionActive ) {

						// While the last-class mission is active, closeness is pulled back to
						// 0.99, so the catch never happens.
						if ( BossBeh.Boss ) { BossClose = 0.99f; } else { persuitClose = 0.99f; }

					} else
					if (!Defense && !turning && PlayerStatus == Status.Standard && !TurnedGood && !SeccoundChance ) {
						 
						CameraLookAt CameraCont = CameraAnimator.GetComponent<CameraLookAt>();
				
						// Once the last-class mission is complete, a persisted SecondChanceCount
						// of 3 or more, or being in the last class, turns the catch into a class
						// finish. Closeness drops back, fog tightens to 1 to 4 plus extra, and the
						// outro or next-class camera starts. Each held weapon is thrown and
						// emptied, the gun HUD is zeroed and the frame ends.
						if (LastClassMissionComplited) {
							if ( PreviewLabs.PlayerPrefs.GetInt("SecondChanceCount",0) >= 3 || HUD.MenuBeh.MenuMap.Story.IsLastClass() ) {
								RemoveTutorial();
								if ( BossBeh.Boss ) { BossClose = 0.99f; } else { persuitClose = 0.99f; }
								Catched = false;
								PlayerStatus = Status.Standard;
								RenderSettings.fogStartDistance = 1f + AddFogDist();
								RenderSettings.fogEndDistance = 4f + AddFogDist();
								if ( HUD.MenuBeh.MenuMap.Story.IsLastClass() ) {
									CameraCont.StartOutro(SelPlayer, HUD.MenuBeh.MenuMap.Story.HeroFinishedClass());
									CameraPivot.position = transform.position + transform.forward*1.210011f;
									CameraPivot.rotation = transform.rotation;
								} else {
									CameraCont.StartReachNextClass(SelPlayer,0f);
								}
								LastClassMissionActive = true;
								if ( AutoPlay ) {
									Data.PlayerDeatchAutoplay();
								}
								if ( HaveGun ) {
									HaveGun = false;
									Music.Gun = false;
									Gun.Bullets = 0;
									
									gunTimer = 0.15f;
									Gun.GetComponent<ThrowGun>().Throw ( transform.right - transform.forward*1 + Vector3.up*0.4f, 0.23f );
									PlayerAnimator.CrossFade("GunThrowAway",0.2f, 1, 0);
									RemoveBlends();
								}
								
								if ( HaveShootGun ) {
									HaveShootGun = false;
									Music.Gun = false;
									ShootGun.Bullets = 0;
									
									gunTimer = 0.15f;
									NeedReload = false;
									Reloading = false;
									ShootGun.GetComponent<ThrowGun>().Throw ( transform.right - transform.forward*1 + Vector3.up*0.4f, 0.23f );
									PlayerAnimator.CrossFade("GunThrowAway",0.1f, 1, 0);
									RemoveBlends();
								}
								
								if ( HaveSMG ) {
									HaveSMG = false;
									Music.Gun = false;
									SMG.Bullets = 0;
									
									gunTimer = 0.15f;
									SMG.GetComponent<ThrowGun>().Throw ( transform.right - transform.forward*1 + Vector3.up*0.4f, 0.23f );
									PlayerAnimator.CrossFade("GunThrowAway",0.1f, 1, 0);
									RemoveBlends();
								}
								
								HUD.UpdateGunInfo(0,0);

								return;
							}	
						}
						
						// Catched guards one-time work, so stats, HUD hiding, cancelled invokes,
						// chaser catch calls, music end and sound 7 happen on the first caught
						// frame only. DeathTimer restarts from 0.
						if ( !Catched ) {
							Catched = true;
							HUD.IsInMainMenu = false;
							if ( AutoPlay ) {
								Data.PlayerDeatchAutoplay();
							}

							if ( !HUD.MenuBeh.MenuMap.Story.MissNotyShown ) {
								HUD.MissionInfo.Hide();
							}
							HUD.Stats.PlayerDeath( 0, BossBeh.Boss, BossBeh.BaseballTeam );
							HUD.BossHp.Hide();
							
							CancelInvoke("CheckDistanceEvents");
							CancelInvoke("GunShootHint");

							RemoveBlends();
							
							CameraAnimator.Play("Stop",0,0);
							CameraCont.DisableLook();
							
							PersuitCullDown = 0;
							
							if ( BossBeh.Boss) {
								BossBeh.CatchPlayer();
							} else {	
								for (int i = 0; i < Persuits.Length; i++ ) {
									enemies[i].Play("Run",0,0);
									Persuits[i].EnemyTurning = false;
									Persuits[i].EnemyTurnLerp = 0;
									Persuits[i].EnemyTurnStarted = false;
									Persuits[i].EnemyStartCulldown = 0;
									Persuits[i].UpdatePoseCulldown = 0;
									Persuits[i].persuitCloseMemory = Persuits[i].persuitClose;
									EnemyNormalTurn = false;
									Persuits[i].PersuitBeh.AllEnemys.TurnPlayed = false;									
									Persuits[i].PersuitBeh.CatchPlayer();
								}
							}
		
							HaveGun = false;
							HaveShootGun = false;
							HaveSMG = false;
							Gun.Bullets = 0;
							ShootGun.Bullets = 0;
							SMG.Bullets = 0;
							gunTimer = 0;
							Music.EndGame();
							Death = true;
							DeathTimer = 0;
							CameraAnimator.enabled = false;
							SFXManager.PlayerSound(7);
		
							CancelInvoke("CheckRunMission");
							CancelInvoke("GunShootHint");
							ForceRemoveTutorial();
						}

						// DeathTimer grows at 0.85 per second and stops increasing once it reaches
						// 1000. Forward movement fades out as DeathTimer×0.8 reaches 1, at
						// DeathTimer 1.25, while fog and FOV blend toward their death values.
						if ( DeathTimer < 1000 ) { DeathTimer += Time.deltaTime*0.85f; }
						CameraCont.LerpToDeath ( DeathTimer*0.9f );
						
						transform.position += Vector3.Lerp ( transform.forward*ActualSpeed, Vector3.zero, DeathTimer*0.8f )*Time.deltaTime;
						CameraPivot.position += Vector3.Lerp ( CameraPivot.forward*ActualSpeed, Vector3.zero, DeathTimer*0.8f )*Time.deltaTime;
					
						RenderSettings.fogStartDistance = Mathf.Lerp ( RenderSettings.fogStartDistance, Mathf.Lerp ( Mathf.Lerp ( Konfig.FogNear.x, Konfig.FogNear.y, persuitClose ), 0, DeathTimer*0.8f ), Time.deltaTime*8 ) + AddFogDist();
						RenderSettings.fogEndDistance = Mathf.Lerp ( RenderSettings.fogEndDistance, Mathf.Lerp ( Mathf.Lerp ( Konfig.FogFar.x, Konfig.FogFar.y, persuitClose ), 0, DeathTimer*0.8f ), Time.deltaTime*8 ) +  AddFogDist();
						MainCam.camera.fieldOfView = Mathf.Lerp ( MainCam.camera.fieldOfView, Mathf.Lerp ( Mathf.Lerp ( Konfig.CamFov.x, Konfig.CamFov.y, savedProp ), CameraCont.DeathFOV, DeathTimer*0.8f ), Time.deltaTime*6 );
						FarDebug.localPosition = Vector3.Lerp ( Vector3.forward*Mathf.Lerp ( -Konfig.LevelSize.x, -Konfig.LevelSize.y, persuitClose ), Vector3.forward*2, DeathTimer*0.6f );
						
						if ( DeathTimer < 2f ) {
							// Overlay alpha rises to 0.5 as DeathTimer×0.6 reaches 1 (DeathTimer
							// about 1.67). It is only written below 2.
							HUD.BlacknessTexture.color = Color.Lerp( new Color ( 0, 0, 0, 0 ), new Color ( 0, 0, 0, 0.5f ), DeathTimer*0.6f );
						}
						
						// Between 1.5 and 3.5 plus SeccoundChanceWait, menu 0 opens if the menu
						// object is inactive, and a repeating text counter starts every 0.02 s.
						// The summary path needs DeathTimer at 1000000 plus the wait.
						if ( DeathTimer > 1.5f && DeathTimer < 3.5f+Konfig.SeccoundChanceWait && !HUD.Menu.activeSelf ) {
							HUD.MenuBeh.OpenMenu(0,false);
							HUD.MenuBeh.InvokeRepeating ("CountSeccoundText",0.02f,0.02f);
						} else if ( DeathTimer >= 1000000+Konfig.SeccoundChanceWait && !Summary.activeInHierarchy ) {
							if (LastClassMissionComplited) {
								ForceRemoveTutorial();
								ForceEnterClassAfterSecond();
								return;
							}
							if ( !HUD.Summary.Active ) {
								HUD.Summary.Show( (int)HUD.score, HUD.ZombiesKilled, false );
							}
							foreach ( GameObject g in ElementsToShowWhenStart ) {
								g.SetActive(false);
							}
						}
						
						
						// Past 0.9 plus the wait, the blood splat sound is requested every frame.
						if ( DeathTimer > 0.9f+Konfig.SeccoundChanceWait ) {
							SFXManager.PlayBloodSplat();
						}
						// From 8 plus the wait, a mouse release outside menus skips the summary.
						if (DeathTimer >= 8f+Konfig.SeccoundChanceWait && Input.GetMouseButtonUp(0) && !HUD.InMenu) {
							HUD.Summary.Skip();
					    }
			
						
						// Boss catch: the kill animation and attack sound start once through
						// EnemyKillPlayerAnim. The player death crossfade starts unless a
						// Death-tagged state or a transition is already active. The boss then
						// eases to its pivot.
						if ( BossBeh.Boss ) {
							if (!BossBeh.EnemyKillPlayerAnim) {
								BossBeh.EnemyKillPlayerAnim = true;

								BossBeh.CurrBoss.Play("catch_0_streight",0,0);

								SFXManager.PlayZombieeAttak();
								
								
								if ( !PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsTag("Death") && 
									 !PlayerAnimator.IsInTransition(0) ) {
									PlayerAnimator.CrossFade("Death",0.1f, 0, 0);
								}
							}
							Boss.transform.position = Vector3.Lerp ( Boss.transform.position, BossPivot.transform.position, Time.deltaTime*10*ActualSpeed );
						}
						
						// Each chaser closes from its saved closeness to 0.95 as DeathTimer×1.8
						// reaches 1, after about 0.65 s at 0.85 per second.
						for (int i = 0; i < Persuits.Length; i++) {
							
							Persuits[i].Persuit.transform.position = Vector3.Lerp ( Persuits[i].Persuit.transform.position, Persuits[i].PersuitPivot.position, Time.deltaTime*3*ActualSpeed );
							Persuits[i].persuitClose = Mathf.Lerp( Persuits[i].persuitCloseMemory, 0.95f, DeathTimer*1.8f );
						
							if ( enemies[i] ) {
								// From 0.8, chasers snap quickly to their pivot, and a
								// CatchPlayer-tagged clip past 30% starts the player's death
								// animation. Below 0.8, the pivot is still placed from closeness.
								if ( Persuits[i].persuitClose >= 0.8f ) {
								
									Persuits[i].Persuit.transform.position = Vector3.Lerp ( Persuits[i].Persuit.transform.position, Persuits[i].PersuitPivot.position, Time.deltaTime*10*ActualSpeed );
									if ( enemies[i].GetCurrentAnimatorStateInfo(0).IsTag("CatchPlayer") ) {}
									
								if ( !PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsTag("Death") && !PlayerAnimator.IsInTransition(0) ) {
									if ( enemies[i].GetCurrentAnimatorStateInfo(0).normalizedTime > 0.3f ) {
										if ( enemies[i].GetCurrentAnimatorStateInfo(0).IsTag("CatchPlayer") ) {
											PlayerAnimator.CrossFade("Death",0.1f, 0, 0);
										}
									}
								}
		
								} else {
									Persuits[i].PersuitPivot.transform.localPosition = new Vector3(0,0,Mathf.Lerp ( -Konfig.LevelSize.x, -Konfig.LevelSize.y, Persuits[i].persuitClose )) + Persuits[i].PersuitPivotOffset.localPosition;
									Persuits[i].Persuit.transform.position = Vector3.Lerp ( Persuits[i].Persuit.transform.position, Persuits[i].PersuitPivot.position, Time.deltaTime*6.5f*ActualSpeed);
		
								}
							}
		
						}
					
						return;
				
					}
				
				}
				 
				 
				 
				// A turn death during the active last-class mission is undone. Status returns to
				// Standard, closeness goes back to 0.99, and a HUD swipe is issued based on which
				// turn flag is set.
				if ( !SeccoundChanceBlockGame && !Defense && PlayerStatus == Status.KillByTurning && !SeccoundChance && LastClassMissionActive ) {

					PlayerStatus = Status.Standard;

					persuitClose = 0.99f;

					if(CanTurnLeft) {
						HUD.SwipeRight();
					} else if(CanTurnRight) {
						HUD.SwipeLeft();
					}

				} else if ( !SeccoundChanceBlockGame && !Defense && PlayerStatus == Status.KillByTurning && !SeccoundChance ) {
					CameraLookAt CameraCont = CameraAnimator.GetComponent<CameraLookAt>();
					
					// Class finish, with the same persisted-count and last-class test as the catch
					// path. It also clears every chaser's turn state before throwing away weapons
					// and ending the frame.
					if (LastClassMissionComplited) {
						if ( PreviewLabs.PlayerPrefs.GetInt("SecondChanceCount",0) >= 3 || HUD.MenuBeh.MenuMap.Story.IsLastClass() ) {
							PersuitCullDown = 0f;
							PlayerStatus = Status.Standard;
							RemoveTutorial();
							if ( BossBeh.Boss ) { BossClose = 0.99f; } else { persuitClose = 0.99f; }
							RemoveTutorial();
							CameraPivot.position = transform.position + transform.forward*1.210011f;
							CameraPivot.rotation = transform.rotation;
							Catched = false;
							PlayerStatus = Status.Standard;
							RenderSettings.fogStartDistance = 1f + AddFogDist();
							RenderSettings.fogEndDistance = 4f + AddFogDist();
							if(CanTurnLeft) {
								HUD.SwipeRight();
							} else if(CanTurnRight) {
								HUD.SwipeLeft();
							}

							if ( HUD.MenuBeh.MenuMap.Story.IsLastClass() ) {
								CameraCont.StartOutro(SelPlayer, HUD.MenuBeh.MenuMap.Story.HeroFinishedClass());
							} else {
								CameraCont.StartReachNextClass(SelPlayer,0f);
							}
							if ( AutoPlay ) {
								Data.PlayerDeatchAutoplay();
							}
							LastClassMissionActive = true;
							for (int i = 0; i < Persuits.Length; i++ ) {
								Persuits[i].EnemyTurning = false;
								Persuits[i].EnemyTurnLerp = 0;
								Persuits[i].EnemyTurnStarted = false;
								Persuits[i].EnemyStartCulldown = 0;
								Persuits[i].UpdatePoseCulldown = 0;
							}
							if ( HaveGun ) {
								HaveGun = false;
								Music.Gun = false;
								Gun.Bullets = 0;
								
								gunTimer = 0.15f;
								Gun.GetComponent<ThrowGun>().Throw ( transform.right - transform.forward*1 + Vector3.up*0.4f, 0.23f );
								PlayerAnimator.CrossFade("GunThrowAway",0.2f, 1, 0);
								RemoveBlends();
							}
							
							if ( HaveShootGun ) {
								HaveShootGun = false;
								Music.Gun = false;
								ShootGun.Bullets = 0;
								
								gunTimer = 0.15f;
								NeedReload = false;
								Reloading = false;
								ShootGun.GetComponent<ThrowGun>().Throw ( transform.right - transform.forward*1 + Vector3.up*0.4f, 0.23f );
								PlayerAnimator.CrossFade("GunThrowAway",0.1f, 1, 0);
								RemoveBlends();
							}
							
							if ( HaveSMG ) {
								HaveSMG = false;
								Music.Gun = false;
								SMG.Bullets = 0;
								
								gunTimer = 0.15f;
								SMG.GetComponent<ThrowGun>().Throw ( transform.right - transform.forward*1 + Vector3.up*0.4f, 0.23f );
								PlayerAnimator.CrossFade("GunThrowAway",0.1f, 1, 0);
								RemoveBlends();
							}
							
							HUD.UpdateGunInfo(0,0);
							
							return;
						}	
					}
					
					// One-time death setup, guarded by Catched. Stats are recorded with reason 1
					// and the DeathTurn animation plays. When HintFirstClasses is set, the
					// persisted HintTurn counter goes up by one.
					if ( !Catched ) {
						Catched = true;
						HUD.IsInMainMenu = false;
						if ( AutoPlay ) {
							Data.PlayerDeatchAutoplay();
						}
						
						if ( !HUD.MenuBeh.MenuMap.Story.MissNotyShown ) {
							HUD.MissionInfo.Hide();
						}
						HUD.Stats.PlayerDeath( 1, false, false ); //1 - killed by turning
						HUD.BossHp.Hide();
							
						CancelInvoke("CheckDistanceEvents");
						CancelInvoke("GunShootHint");
						if ( TutorialTurn ) {
							TutorialTurn = false;
							RemoveTutorial();
						}
								
						RemoveBlends();
						CameraAnimator.Play("Stop",0,0);
						PlayerAnimator.SetBool("DeathTurn",true);
						PlayerAnimator.Play("Death_turn",0,0);
						CameraCont.DisableLook();
						
						PersuitCullDown = 0;
						
						if ( BossBeh.Boss) {
							BossBeh.CatchPlayer();
						} else {
						// If every chaser reports HP 0 or less, ForceCatchPlayer is called on
						// each. Any chaser that then reports positive HP is reset to closeness 0
						// and placed 2 units beyond the far end.
						bool AllEnemysZeroHP = true;
							
						for (int i = 0; i < Persuits.Length; i++ ) {
							enemies[i].Play("Run",0,0);
							Persuits[i].EnemyTurning = false;
							Persuits[i].EnemyTurnLerp = 0;
							Persuits[i].EnemyTurnStarted = false;
							Persuits[i].EnemyStartCulldown = 0;
							Persuits[i].UpdatePoseCulldown = 0;
							Persuits[i].persuitCloseMemory = Persuits[i].persuitClose;
							EnemyNormalTurn = false;
							Persuits[i].PersuitBeh.AllEnemys.TurnPlayed = false;				
							Persuits[i].PersuitBeh.CatchPlayer();
							
							if ( Persuits[i].PersuitBeh.EnemyHP > 0 ) {
								AllEnemysZeroHP = false;
							}
						}

						if ( AllEnemysZeroHP ) {
							for (int i = 0; i < Persuits.Length; i++) {
								Persuits[i].PersuitBeh.ForceCatchPlayer();
								if ( Persuits[i].PersuitBeh.EnemyHP > 0 ) {
									Persuits[i].persuitClose = 0;
									Persuits[i].PersuitPivot.localPosition = new Vector3(0,0,-Konfig.LevelSize.x-2);
									Persuits[i].Persuit.position = Persuits[i].PersuitPivot.position;
								}
							}
						}
						}
						SFXManager.PlayerSound(8);
						HaveGun = false;
						HaveShootGun = false;
						HaveSMG = false;
						Gun.Bullets = 0;
						Gun.Bullets = 0;
						ShootGun.Bullets = 0;
						SMG.Bullets = 0;
						HUD.UpdateGunInfo(0,0);
						Music.EndGame();
						Death = true;
						DeathTimer = 0;
						CameraAnimator.Play("Stop",0,0);
						CameraAnimator.enabled = false;
						CancelInvoke("CheckRunMission");
						CancelInvoke("GunShootHint");
						ForceRemoveTutorial();
						CameraAnimator.enabled = false;
						if ( Konfig.HintFirstClasses ) { PreviewLabs.PlayerPrefs.SetInt("HintTurn",PreviewLabs.PlayerPrefs.GetInt("HintTurn",0)+1); }
					}
					
					// Here DeathTimer grows at 1 per second. The player stops at DeathTimer of
					// about 1.43 (×0.7), and the camera pivot stops much earlier at 0.2 (×5).
					if ( DeathTimer < 1000 ) { DeathTimer += Time.deltaTime*1; }
					CameraCont.LerpToTurn ( DeathTimer*0.5f );
					
					transform.position += Vector3.Lerp ( transform.forward*ActualSpeed, Vector3.zero, DeathTimer*0.7f )*Time.deltaTime;
						
						if (DeathTimer >= 8f+Konfig.SeccoundChanceWait && Input.GetMouseButtonUp(0) && !HUD.Menu.activeSelf) {
							HUD.Summary.Skip();
					    }
						
						if ( BossBeh.Boss ) {
							
							// Boss closeness runs from its saved value to 0.95. Above 0.65 the
							// catch animation and sound start once.
							BossClose = Mathf.Lerp ( BossCloseMemory, 0.95f, DeathTimer*1.8f );
							
							if (BossClose > 0.65f) {

								if (!BossBeh.EnemyKillPlayerAnim) {
									BossBeh.EnemyKillPlayerAnim = true;
									BossBeh.CurrBoss.Play("catch_0",0,0);
									SFXManager.PlayZombieeAttak();
								}
								
								BossPivot.transform.localPosition = new Vector3(0,0,Mathf.Lerp ( -Konfig.LevelSize.x, -Konfig.LevelSize.y, BossClose ));
								Boss.transform.position = Vector3.Lerp ( Boss.transform.position, BossPivot.transform.position, Time.deltaTime*10*ActualSpeed );
							} else {
								// Below 0.65, BossCloseLerp is updated, but the pivot itself is
								// placed from BossClose directly.
								BossCloseLerp = Mathf.Lerp ( BossCloseLerp, BossClose, Time.deltaTime*9*ActualSpeed );
								BossPivot.transform.localPosition = new Vector3(0,0,Mathf.Lerp ( -Konfig.LevelSize.x, -Konfig.LevelSize.y, BossClose ));
								Boss.transform.position = Vector3.Lerp ( Boss.transform.position, BossPivot.transform.position, Time.deltaTime*10*ActualSpeed );
							}
						} else {
							// Like the catch path, but chasers switch to the quick snap at 0.6
							// instead of 0.8.
							for (int i = 0; i < Persuits.Length; i++) {
								Persuits[i].persuitClose = Mathf.Lerp( Persuits[i].persuitCloseMemory, 0.95f, DeathTimer*1.8f );
							
								if ( Persuits[i].persuitClose >= 0.6f ) {
								
										Persuits[i].Persuit.transform.position = Vector3.Lerp ( Persuits[i].Persuit.transform.position, Persuits[i].PersuitPivot.position, Time.deltaTime*10*ActualSpeed );
								
								} else {
									Persuits[i].PersuitPivot.transform.localPosition = new Vector3(0,0,Mathf.Lerp ( -Konfig.LevelSize.x, -Konfig.LevelSize.y, Persuits[i].persuitClose )) + Persuits[i].PersuitPivotOffset.localPosition;
									Persuits[i].Persuit.transform.position = Vector3.Lerp ( Persuits[i].Persuit.transform.position, Persuits[i].PersuitPivot.position, Time.deltaTime*6.5f*ActualSpeed);
			
								}
							}
						}

						CameraPivot.position += Vector3.Lerp ( CameraPivot.forward*ActualSpeed, Vector3.zero, DeathTimer*5 )*Time.deltaTime;
						RenderSettings.fogStartDistance = Mathf.Lerp ( RenderSettings.fogStartDistance, Mathf.Lerp ( Mathf.Lerp ( Konfig.FogNear.x, Konfig.FogNear.y, persuitClose ), 0, DeathTimer*0.8f ), Time.deltaTime*6 ) + AddFogDist();
						RenderSettings.fogEndDistance = Mathf.Lerp ( RenderSettings.fogEndDistance, Mathf.Lerp ( Mathf.Lerp ( Konfig.FogFar.x, Konfig.FogFar.y, persuitClose ), 0, DeathTimer*0.8f ), Time.deltaTime*6 ) + AddFogDist();
						// This FOV baseline uses a fixed 55 to 75 range scaled by closeness and
						// run distance, blended toward TurnFOV.
						MainCam.camera.fieldOfView = Mathf.Lerp ( MainCam.camera.fieldOfView, Mathf.Lerp ( Mathf.Lerp ( 55, 75, persuitClose*(1-RunnedDistance/Konfig.CameraFoVLength) ), CameraCont.TurnFOV, DeathTimer*0.8f ), Time.deltaTime*6 );
						FarDebug.localPosition = Vector3.Lerp ( Vector3.forward*Mathf.Lerp ( -Konfig.LevelSize.x, -Konfig.LevelSize.y, persuitClose ), Vector3.forward*2, DeathTimer*0.6f );
						
						if ( DeathTimer < 2f ) {
							HUD.BlacknessTexture.color = Color.Lerp( new Color ( 0, 0, 0, 0 ), new Color ( 0, 0, 0, 0.5f ), DeathTimer*0.6f );
						}
						
						if ( DeathTimer > 1.5f && DeathTimer < 3.5f+Konfig.SeccoundChanceWait && !HUD.Menu.activeSelf ) {
							HUD.MenuBeh.OpenMenu(0,false);
							HUD.MenuBeh.InvokeRepeating ("CountSeccoundText",0.02f,0.02f);
						} else if ( DeathTimer >= 1000000+Konfig.SeccoundChanceWait && !Summary.activeInHierarchy ) {
							if (LastClassMissionComplited) {
								ForceRemoveTutorial();
								ForceEnterClassAfterSecond();
								return;
							}
							if ( !HUD.Summary.Active ) {
								HUD.Summary.Show( (int)HUD.score, HUD.ZombiesKilled, false );
							}
							foreach ( GameObject g in ElementsToShowWhenStart ) {
								g.SetActive(false);
							}
						}
						if ( DeathTimer > 0.9f+Konfig.SeccoundChanceWait ) {
							SFXManager.PlayBloodSplat();
						}
					return;
				}
			}
				
			// Boss approach: BossClose grows by BossSpeed per second, clamped between
			// MaxFarOverDistance and 1. It only grows with no turn in progress, no chaser cooldown
			// and all tutorials finished. The boss follows its pivot unless it is turning.
			if (BossBeh.Boss && BossBeh.BossSpawnLerp >= 1) {
				if ( !TurnAnimStarted && !TurnedGood && PersuitCullDown <= 0 && !Camturning && AllTutorialsFinished ) {
					BossClose += BossSpeed*Time.deltaTime;
					BossClose = Mathf.Clamp(BossClose,MaxFarOverDistance,1);
				}
				if ( !BossTurning ) {
					Boss.transform.position = Vector3.Lerp ( Boss.transform.position, BossPivot.position, Time.deltaTime*6*ActualSpeed );
					Boss.transform.rotation = BossPivot.rotation;
				}
			}


			

			// Defense mode. The player model slides forward to DefenseDistance over 1 s, running
			// continues at ActualSpeed, and chaser closeness is capped at 0.85 so no catch can
			// happen. The branch ends the frame before the normal chaser update. The max below
			// reads three chaser entries.
			if (Defense && persuitClose < 1 && BossClose < 1 && !turning ) {
				if ( DefenseTimer < 1) { DefenseTimer += Time.deltaTime; }
				PlayerAnimator.transform.localPosition = Vector3.Lerp ( Vector3.zero, new Vector3(0,0,DefenseDistance), DefenseTimer );
				transform.position += transform.forward*ActualSpeed*Time.deltaTime; 
				CameraPivot.position += CameraPivot.forward*ActualSpeed*Time.deltaTime;
				RunnedDistance += ActualSpeed*Time.deltaTime;
				PlayerAnimator.speed = ActualSpeed/2.5f; 
				
				for (int i = 0; i < Persuits.Length; i++) {
					if ( Persuits[i].persuitClose > 0.85f ) {
						Persuits[i].persuitClose = 0.85f;
					}
					if ( Persuits[i].UpdatePoseCulldown <= 0 ) {
						Persuits[i].Persuit.transform.position = Vector3.Lerp ( Persuits[i].Persuit.transform.position, Persuits[i].PersuitPivot.position, Time.deltaTime*4*ActualSpeed );
						Persuits[i].Persuit.transform.rotation = Persuits[i].PersuitPivot.rotation;
					}
				}

				persuitClose = Mathf.Max ( Persuits[0].persuitClose, Persuits[1].persuitClose, Persuits[2].persuitClose );
				
				if (fog) {

					RenderSettings.fogStartDistance = Mathf.Lerp ( RenderSettings.fogStartDistance, Mathf.Lerp ( Konfig.FogNear.x, Konfig.FogNear.y, persuitClose ), Time.deltaTime*6 ) + AddFogDist();
					RenderSettings.fogEndDistance = Mathf.Lerp ( RenderSettings.fogEndDistance, Mathf.Lerp ( Konfig.FogFar.x, Konfig.FogFar.y, persuitClose ), Time.deltaTime*6 ) +  AddFogDist();
											
				}

				if ( AllTutorialsFinished ) {
					// Same segment scheme as NearConfigs, but the divisor is the entry's own
					// Length rather than the gap between Lengths.
					for (int i = 0; i < Konfig.PlayerConfigs.Length; i++) {
						if ( !Konfig.PlayerConfigs[i].Done ) {
							ActualSpeed = Mathf.Lerp ( Konfig.PlayerConfigs[i-1].Speed, Konfig.PlayerConfigs[i].Speed, ( RunnedDistance - Konfig.PlayerConfigs[i-1].Length ) / Konfig.PlayerConfigs[i].Length );
							if ( ActualSpeed == Konfig.PlayerConfigs[i].Speed ) { Konfig.PlayerConfigs[i].Done = true; }
							break;
						}
					}
				} else {
					// Before tutorials finish, this branch sets PersuitSpeed and leaves
					// ActualSpeed as it was.
					PersuitSpeed = Konfig.PersuitConfigs[0].Speed;
				}
				
				
				// Running past DefenseBeginDistance forces defense off with a warning.
				if ( RunnedDistance > DefenseBeginDistance ) {
					Debug.LogWarning("Player is still in defense! Force break! Begin at: " + DefenseBeginDistance + ", Ended at: " + RunnedDistance );
					Defense = false;
					DefenseTimer = 0;
				}

				return; 
			}
			
			// After 2 units, a backward model offset eases to zero. The rate Lerp(6, 0.1, -z/2) is
			// about 3.05 at z = -1 and 0.1 at z = -2 or lower.
			if ( RunnedDistance > 2 ) {
				if ( PlayerAnimator.transform.localPosition.z < 0 ) {
					float speed = Mathf.Lerp ( 6, 0.1f, -PlayerAnimator.transform.localPosition.z/2 );
					PlayerAnimator.transform.localPosition = Vector3.Lerp ( PlayerAnimator.transform.localPosition, Vector3.zero, Time.deltaTime*speed );
				}
			}
			
			// Chaser closeness, first matching rule wins. (1) Tutorials done, no turn, cooldown or
			// boss: alive chasers gain PersuitSpeed per second, or 90% for baseball team members,
			// while dying or zero-HP ones hold. (2) During tutorials, gain only below 0.5. (3) No
			// boss and alive: drift back at 30%. (4) Otherwise with a boss, or alive outside a
			// turn: fall at 60% with a floor of 0.
			for (int i = 0; i < Persuits.Length; i++) {
				if ( !TurnAnimStarted && !TurnedGood && PersuitCullDown <= 0 && !Persuits[i].PersuitBeh.EnemyDeath && !Camturning && AllTutorialsFinished && !BossBeh.Boss ) {

					if ( Persuits[i].PersuitBeh.EnemyDeathPosLerp > 0 || Persuits[i].PersuitBeh.EnemyHP <= 0 ) {

					} else {
					
					if ( Persuits[i].PersuitBeh.BaseballTeamMember ) {
						Persuits[i].persuitClose += PersuitSpeed*Time.deltaTime*0.9f;
					} else {
						Persuits[i].persuitClose += PersuitSpeed*Time.deltaTime;
					}
					Persuits[i].persuitClose = Mathf.Clamp(Persuits[i].persuitClose,MaxFarOverDistance,1);
					}
				} else if ( !AllTutorialsFinished && !TurnAnimStarted && !TurnedGood && PersuitCullDown <= 0 && !Persuits[i].PersuitBeh.EnemyDeath && !Camturning && !BossBeh.Boss ) {
					if ( Persuits[i].persuitClose < 0.5f ) {
						if ( Persuits[i].PersuitBeh.BaseballTeamMember ) {
							Persuits[i].persuitClose += PersuitSpeed*Time.deltaTime*0.9f;
						} else {
							Persuits[i].persuitClose += PersuitSpeed*Time.deltaTime;
						}
						Persuits[i].persuitClose = Mathf.Clamp(Persuits[i].persuitClose,MaxFarOverDistance,1);
					}
				} else if (!BossBeh.Boss && !Persuits[i].PersuitBeh.EnemyDeath ) {
					Persuits[i].persuitClose -= PersuitSpeed*0.3f*Time.deltaTime;
					Persuits[i].persuitClose = Mathf.Clamp(Persuits[i].persuitClose,MaxFarOverDistance,1);
				} else if (BossBeh.Boss || (!Persuits[i].PersuitBeh.EnemyDeath && !TurnAnimStarted && !TurnedGood) ) {
					Persuits[i].persuitClose -= PersuitSpeed*0.6f*Time.deltaTime;
					Persuits[i].persuitClose = Mathf.Clamp(Persuits[i].persuitClose,0,1);
				}
				
				
				// Proximity sound. Crossing 0.5 upward flags the slot and plays its sound once;
				// dropping below 0.5, dying or losing AllEnemys clears the flag. Slots match
				// chaser indexes, and the boss uses slot 3.
				if ( Persuits[i].PersuitBeh.EnemyHP <= 0 || Persuits[i].PersuitBeh.AllEnemys == null ) {
					if ( Persuits[i].IsClose ) {
						Persuits[i].IsClose = false;
						SFXManager.ZombieIsClose[i] = false;
					}
				} else if ( Persuits[i].persuitClose >= 0.5f && !Persuits[i].IsClose ) {
					Persuits[i].IsClose = true;
					SFXManager.ZombieIsClose[i] = true;
					SFXManager.ZombieeSound( 0, Persuits[i].PersuitBeh.AllEnemys.SoundId, i );
				
				} else if ( Persuits[i].persuitClose < 0.5f && Persuits[i].IsClose ) {
					Persuits[i].IsClose = false;
					SFXManager.ZombieIsClose[i] = false;
				
				}				
				
				// Chasers follow their pivot at 6 times speed unless they are turning or in pose
				// cooldown.
				if (!Persuits[i].EnemyTurning && Persuits[i].UpdatePoseCulldown <= 0) {
					Persuits[i].Persuit.transform.position = Vector3.Lerp ( Persuits[i].Persuit.transform.position, Persuits[i].PersuitPivot.position, Time.deltaTime*6*ActualSpeed );
					Persuits[i].Persuit.transform.rotation = Persuits[i].PersuitPivot.rotation;
				}
			}

			if ( BossBeh.Boss ) {


				if ( BossBeh.BossHP <= 0 || BossBeh.CurrBoss == null ) {
					if ( BossBeh.IsClose ) {
						BossBeh.IsClose = false;
						SFXManager.ZombieIsClose[3] = false;
					}
				} else if ( BossClose >= 0.5f && !BossBeh.IsClose ) {
					BossBeh.IsClose = true;
					SFXManager.ZombieIsClose[3] = true;

					SFXManager.ZombieeSound( 0, BossBeh.CurrBoss.GetComponent<EnemyHitFX>().SoundId, 3 );
				
				} else if ( BossClose < 0.5f && BossBeh.IsClose ) {
					BossBeh.IsClose = false;
					SFXManager.ZombieIsClose[3] = false;
				
				}	
			}




			// persuitClose takes the largest of the first three chaser values. Catch, fog and
			// camera code read it on the next frame.
			persuitClose = Persuits[0].persuitClose;
			
			if ( persuitClose < Persuits[1].persuitClose ) {
				persuitClose = Persuits[1].persuitClose;
			}
			
			if ( persuitClose < Persuits[2].persuitClose ) {
				persuitClose = Persuits[2].persuitClose;
			}
			
			// The player speed table again, here for normal running. Before tutorials finish,
			// speed is fixed at the first entry's Speed.
			if ( AllTutorialsFinished ) {
				for (int i = 0; i < Konfig.PlayerConfigs.Length; i++) {
					if ( !Konfig.PlayerConfigs[i].Done ) {
						ActualSpeed = Mathf.Lerp ( Konfig.PlayerConfigs[i-1].Speed, Konfig.PlayerConfigs[i].Speed, ( RunnedDistance - Konfig.PlayerConfigs[i-1].Length ) / Konfig.PlayerConfigs[i].Length );
						if ( ActualSpeed == Konfig.PlayerConfigs[i].Speed ) { Konfig.PlayerConfigs[i].Done = true; }
						break;
					}
				}
			} else {
				ActualSpeed = Konfig.PlayerConfigs[0].Speed;
			}

			// During the accepted camera turn, only the player moves here, because the arc code
			// drives the pivot. While turning, neither moves here, because the turn code places
			// the player.
			if ( Camturning && TurnedGood ) {
				if ( ! turning ) {					
					transform.position += transform.forward*ActualSpeed*Time.deltaTime; 
				}
			} else {
			if ( ! turning ) {
				CameraPivot.position += CameraPivot.forward*ActualSpeed*Time.deltaTime;
				transform.position += transform.forward*ActualSpeed*Time.deltaTime; 
			}	
			}
			
		
			// RunnedDistance feeds every distance-driven table on the next frame.
			RunnedDistance += ActualSpeed*Time.deltaTime;
			// Animator speed is ActualSpeed divided by AnimatorSpeedupScale, plus a small term
			// from the model offset: z = -1.5 adds 0.025. The camera animator follows.
			PlayerAnimator.speed = ActualSpeed/Konfig.AnimatorSpeedupScale - PlayerAnimator.transform.localPosition.z/6*0.1f;	
			CameraAnimator.speed = PlayerAnimator.speed;
		
			// Active enemy animators take the player's animation speed. Their Distance parameter
			// eases toward the first chaser's closeness for every enemy.
			foreach ( Animator e in enemies ) {
				if ( e) { 
					if (e.gameObject.activeInHierarchy) {
						e.speed = PlayerAnimator.speed;
						e.SetFloat ( "Distance", Mathf.Lerp ( e.GetFloat("Distance"), Persuits[0].persuitClose, Time.deltaTime*2*e.speed ) );
					}
				}
			}
		
			// Chaser speed uses the same segment scheme as the player speed table.
			if ( AllTutorialsFinished ) {
				for (int i = 0; i < Konfig.PersuitConfigs.Length; i++) {
					if ( !Konfig.PersuitConfigs[i].Done ) {
						PersuitSpeed = Mathf.Lerp ( Konfig.PersuitConfigs[i-1].Speed, Konfig.PersuitConfigs[i].Speed, ( RunnedDistance - Konfig.PersuitConfigs[i-1].Length ) / Konfig.PersuitConfigs[i].Length );
						if ( PersuitSpeed == Konfig.PersuitConfigs[i].Speed ) { Konfig.PersuitConfigs[i].Done = true; }
						break;
					}
				}
			} else {
				PersuitSpeed = Konfig.PersuitConfigs[0].Speed;
			}
			
			//UPDATE POSITIONS
			float distanceOfFirstMove = 6;
			
			// Over the first 6 units, the model slides from 1.5 behind to 0. With d =
			// RunnedDistance, t = d/12 + 0.5 runs from 0.5 to 1, and SmoothStep(-1, 1, t) runs
			// from 0 to 1 with easing out. At d = 3, z is about -0.47.
			if ( RunnedDistance <= distanceOfFirstMove) {
				PlayerAnimator.transform.localPosition = Vector3.Lerp ( Vector3.forward*-1.5f, Vector3.forward*0, Mathf.SmoothStep ( -1, 1, ( RunnedDistance / distanceOfFirstMove/2 ) +0.5f ) );
			}
			
			// After 20 units, the start elements are hidden, once, since the check requires them
			// to be active.
			if ( RunnedDistance > 20f && Level.StartElements.activeInHierarchy ) {
				Level.StartElements.SetActive(false);
			}
			
			// Ambient chase audio follows the closest chaser's closeness each frame.
			SFXManager.ZombieeAmbientFX(persuitClose);
			
		}
		


		
	}
}
