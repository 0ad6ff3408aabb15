/*
 * Steers the player, camera pivot, pursuing enemies and boss around corners, and resets state when
 * a run starts. LateUpdate records per-frame velocity and, when a side turn is allowed, scans
 * WayPoints for a bend in range, capturing the start pose, exit point and path length into fields
 * read elsewhere. EnemyTurningFunc moves each pursuer through cooldown, an approach run, a
 * Bezier-driven turn and a catch-up to its pivot; StartEnemyTurning and StartBaseballTeamTurning
 * seed that state. BossTurningFunc does the same for the boss with a linear lerp, and StartGame
 * resets flags, configs and counters, then starts the first enemy turn.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class PlayerBeh : MonoBehaviour {
		
		void LateUpdate(){
			// While LastClassMissionDeath is set, nothing here runs, so velocity and
			// PreviousPositon stay frozen at their last values.
			if(LastClassMissionDeath)
				return;
				
			// velocity is the displacement since the previous LateUpdate, in units per frame
			// rather than per second, and must be read before PreviousPositon is overwritten.
			velocity = transform.position - PreviousPositon;
			PreviousPositon = transform.position;
			
			if (HaveGun || HaveShootGun || HaveSMG) {
				UpdateGunTarget();
			}
			// A new turn is only looked for when none is in progress and a side turn is currently
			// allowed.
			if (!turning) {
			if (CanTurnLeft || CanTurnRight) {
				
			// No turn starts while caught, or once pursuer or boss closeness has reached 1.
			if(!Catched && persuitClose < 1f && BossClose < 1f){
				for (int i = 0; i < WayPoints.Length; i++) {
					
					// The scan stops at the first empty slot, so waypoints after a gap are never
					// checked.
					if (!WayPoints [i])
						break;
					
					float wDistance = Vector3.Distance (WayPoints [i].position, transform.position);
					if (wDistance <= turningDistance) {
						
						// tAngle is 0 when the waypoint is dead ahead and 180 behind; AngleTo is
						// how far the waypoint's facing differs from the player's, so the test
						// below wants a waypoint roughly ahead (under 100) marking a real bend
						// (over 30).
						float tAngle = Vector3.Angle (WayPoints [i].position - transform.position, transform.forward);
						float AngleTo = Vector3.Angle (WayPoints [i].forward, transform.forward); 
						// Checking turning again here stops a later waypoint in the same loop from
						// overwriting a turn already captured this frame.
						if (tAngle < 100 && AngleTo > 30 && Playing == true && turning == false && PlayerStatus != Status.KillByTurning) {	
							
							// Expresses the bend as a fraction of 90 degrees: 45 gives 0.5, and
							// because tAngle may reach 100 the value can slightly exceed 1.
							TurnAngle = tAngle/90;
							
							turning = true;
							TutrningPoint = WayPoints [i];
	
							FromTurnStartMovement = 0;
							
							TurnStartPos = transform.position;
							TurnStartRot = transform.rotation;
							// The exit point lies turningDistance along the waypoint's forward
							// axis.
							TurnFinalPos = TutrningPoint.position + TutrningPoint.forward * turningDistance;
							
							// Quarter circumference of a circle of radius turningDistance; for
							// radius 4 this is about 6.28, and the next line blends from the
							// straight 8 at TurnAngle 0 to 6.28 at 1 (7.14 at 0.5). Mathf.Lerp
							// clamps its factor, so values above 1 give the arc length.
							TurningAllDistance = 2 * 3.1415926535897931f * turningDistance / 4;
							TurningAllDistance = Mathf.Lerp(turningDistance * 2, TurningAllDistance, TurnAngle);
							
							// Debug markers show the exit point and the start pose, the latter
							// pulled 0.38 back along its forward.
							DebugTransforms[0].position = TurnFinalPos;
							DebugTransforms[1].rotation = TurnStartRot;
							DebugTransforms[1].position = TurnStartPos - DebugTransforms[1].forward * 0.38f;
						}
					}
					
					// The camera pivot runs its own check with CameraPivot and CamturningDistance,
					// so its turn can begin on a different frame from the player's.
					wDistance = Vector3.Distance (WayPoints [i].position, CameraPivot.position);
					if (wDistance <= CamturningDistance) {
						
						float tAngle = Vector3.Angle (WayPoints [i].position - CameraPivot.position, CameraPivot.forward);
						float AngleTo = Vector3.Angle (WayPoints [i].forward, CameraPivot.forward);
						// Unlike the player check there is no tAngle limit or status test, so
						// CamTurnAngle can reach 2 for a waypoint behind; the Lerp below clamps
						// that.
						if (Camturning == false && AngleTo > 30 && Playing == true && Camturning == false) {
							CamTurnAngle = tAngle/90;
	
							Camturning = true;
							
							AfterTurn = false;
											
							CamTutrningPoint = WayPoints [i];
									
							CamFromTurnStartMovement = 0;
									
							CamTurnStartPos = CameraPivot.position;
							CamTurnStartRot = CameraPivot.rotation;
							CamTurnFinalPos = CamTutrningPoint.position + CamTutrningPoint.forward * CamturningDistance;
							
							// Distance travelled since the turn waypoint restarts at zero for each
							// camera turn.
							CamDistanceFromTurnWaypoint = 0;
							
							CamTurningAllDistance = 2 * 3.1415926535897931f * CamturningDistance / 4;
							CamTurningAllDistance = Mathf.Lerp(CamturningDistance * 2, CamTurningAllDistance, CamTurnAngle);
						}
					}
				}
			}
		}
		}
	}
	
	/// <summary>
	/// Runs the per-pursuer turn sequence; a second chance or being caught freezes every pursuer
	/// where it stands.
	/// </summary>
	void EnemyTurningFunc(){
		if(SeccoundChance)
			return;
		if(Catched)
			return;
		for(int i = 0; i < Persuits.Length; i++){
			if(Persuits[i].EnemyTurning){
				// turnId picks the WorldKonfig timing entries from the current animator state; if
				// no turn state matches it stays 0.
				int turnId = 0;
				if(enemies[i].GetCurrentAnimatorStateInfo(0).IsName("turn_1")){
					turnId = 0;
				}else if(enemies[i].GetCurrentAnimatorStateInfo(0).IsName("turn_2")){
					turnId = 1;
				}else if(enemies[i].GetCurrentAnimatorStateInfo(0).IsName("turn_3")){
					turnId = 2;
				}else if(enemies[i].GetCurrentAnimatorStateInfo(0).IsName("turn_1_mir")){
					turnId = 3;
				}else if(enemies[i].GetCurrentAnimatorStateInfo(0).IsName("turn_2_mir")){
					turnId = 4;
				}else if(enemies[i].GetCurrentAnimatorStateInfo(0).IsName("turn_3_mir")){
					turnId = 5;
				}
			
				// A positive cooldown falls at ActualSpeed/3.2 per second, so 0.4 lasts 0.4 s at
				// speed 3.2 and 0.2 s at 6.4; when it crosses zero the pursuer snaps to its start
				// position and the turn animation begins.
				if(Persuits[i].EnemyStartCulldown > 0){
					Persuits[i].EnemyStartCulldown -= Time.deltaTime * ActualSpeed / 3.2f;
					if(Persuits[i].EnemyStartCulldown <= 0){
						Persuits[i].Persuit.position = Persuits[i].EnemyTurnStartPosition;
						
						if (Persuits[i].EnemyTurnDirLeft) {
							Persuits[i].PersuitBeh.PlayTurnAnims (0);
						} else {
							Persuits[i].PersuitBeh.PlayTurnAnims (1);
						}
					}
				}else if(Persuits[i].EnemyTurnStarted){
					// Past the animation's end point the pursuer recovers: closeness drops 0.2
					// below its remembered value, the pivot's local z is placed between the two
					// level-size bounds by that closeness, and rotation eases toward start plus or
					// minus 90 degrees at a rate rising from 2 to 4 over the next unit of lerp.
					if(Persuits[i].EnemyTurnLerp >= WorldKonfig.TurnEndAnim[turnId]){
						Persuits[i].EnemyTurnLerp += Time.deltaTime * ActualSpeed * 0.15f;
						Persuits[i].persuitClose = Persuits[i].persuitCloseMemory-0.2f;
						Persuits[i].persuitClose = Mathf.Clamp(Persuits[i].persuitClose, MaxFarOverDistance, 1);
						Persuits[i].persuitCloseLerp = Persuits[i].persuitClose;
						Persuits[i].PersuitPivot.transform.localPosition = new Vector3(0, 0, Mathf.Lerp(-Konfig.LevelSize.x, -Konfig.LevelSize.y, Persuits[i].persuitClose)) + Persuits[i].PersuitPivotOffset.localPosition;
						
						if (Persuits[i].EnemyTurnDirLeft) {
							Persuits[i].Persuit.rotation = Quaternion.Lerp(Persuits[i].Persuit.rotation, Quaternion.Euler(Persuits[i].EnemyTurnStartRotation.eulerAngles + Vector3.up *90), Time.deltaTime * ActualSpeed * Mathf.Lerp(2, 4, Persuits[i].EnemyTurnLerp-WorldKonfig.TurnEndAnim[turnId]));
						} else {
							Persuits[i].Persuit.rotation = Quaternion.Lerp(Persuits[i].Persuit.rotation, Quaternion.Euler(Persuits[i].EnemyTurnStartRotation.eulerAngles - Vector3.up *90), Time.deltaTime * ActualSpeed * Mathf.Lerp(2, 4, Persuits[i].EnemyTurnLerp-WorldKonfig.TurnEndAnim[turnId]));
						}
						Persuits[i].Persuit.transform.position = Vector3.Lerp(Persuits[i].Persuit.transform.position, Persuits[i].PersuitPivot.position, Time.deltaTime * 4 * ActualSpeed);
						// At 1.7 the turn ends: flags clear, the animator's local rotation resets
						// and TurnPlayed clears so the next turn can play its sound.
						if(Persuits[i].EnemyTurnLerp > 1.7f){
							Persuits[i].persuitClose = Mathf.Clamp(Persuits[i].persuitClose, MaxFarOverDistance, 1);
							Persuits[i].persuitCloseLerp = Persuits[i].persuitClose;
							Persuits[i].EnemyTurning = false;
							Persuits[i].EnemyTurnStarted = false;
							enemies[i].transform.localRotation = Quaternion.identity;
							Persuits[i].PersuitBeh.AllEnemys.TurnPlayed = false;	
						}
					}else{
						// In a normal turn a far pursuer (closeness at least
						// MaxFarOverDistance+0.2) advances at 0.21; closer ones speed up, e.g.
						// MaxFarOverDistance 0.3 and closeness 0.2 give factor 0.5 and rate
						// 0.2475, while the band just above the limit clamps back to 0.21.
						if(EnemyNormalTurn)
						{
							if(Persuits[i].persuitClose >= MaxFarOverDistance+0.2f){
								Persuits[i].EnemyTurnLerp += Time.deltaTime * ActualSpeed * 0.21f;
							}else{
								Persuits[i].EnemyTurnLerp += Time.deltaTime * ActualSpeed * Mathf.Lerp(0.21f, 0.285f, (MaxFarOverDistance-Persuits[i].persuitClose)/0.2f);
							}
						}else{
							Persuits[i].EnemyTurnLerp += Time.deltaTime * ActualSpeed * 0.22f;
						}
						Persuits[i].Persuit.position = Persuits[i].EnemyTurnStartPosition;
						// Path choice: ID 0 uses Beziers[0]; ID 1 turning left or ID 2 turning
						// right uses Beziers[2]; all others use Beziers[1]. Right turns mirror the
						// curve by taking it into Beziers[0]'s parent space, negating x with
						// Reflect about the right axis, and converting back, and they sample
						// GetBezierPoint directly instead of through GetLerpBasedOnSpeeds.
						if(Persuits[i].PersuitBeh.PersuitID == 0){
							if (Persuits[i].EnemyTurnDirLeft) {
								Persuits[i].Persuit.position = Beziers[0].GetBezierPoint(Beziers[0].GetLerpBasedOnSpeeds(Persuits[i].EnemyTurnLerp));
								Persuits[i].Persuit.rotation = Quaternion.Euler(Persuits[i].EnemyTurnStartRotation.eulerAngles + Vector3.up * Beziers[0].ObjectRotation);
							}else{
								Persuits[i].Persuit.position = Beziers[0].transform.parent.TransformPoint(Vector3.Reflect(Beziers[0].transform.parent.InverseTransformPoint(Beziers[0].GetBezierPoint(Persuits[i].EnemyTurnLerp)), Vector3.right));
								Persuits[i].Persuit.rotation = Quaternion.Euler(Persuits[i].EnemyTurnStartRotation.eulerAngles - Vector3.up * Beziers[0].ObjectRotation);
							}
							// Forcing the normalized time to the path lerp keeps the turn
							// animation in step with the position along the curve.
							if (enemies [i].GetCurrentAnimatorStateInfo (0).IsTag ("turn")) {
								enemies [i].ForceStateNormalizedTime (Persuits [i].EnemyTurnLerp);								
							}
							
							// The turn sound plays once per turn, at 0.4 here, 0.45 and 0.2 in the
							// other branches, and only while the enemy still has HP.
							if(!Persuits[i].PersuitBeh.AllEnemys.TurnPlayed && Persuits[i].EnemyTurnLerp > 0.4f){
								Persuits[i].PersuitBeh.AllEnemys.TurnPlayed = true;
								if(Persuits[i].PersuitBeh.EnemyHP > 0)
									SFXManager.ZombieeSound(5, Persuits[i].PersuitBeh.AllEnemys.SoundId, i);
							}
						}else if(Persuits[i].PersuitBeh.PersuitID == 1 && Persuits[i].EnemyTurnDirLeft || Persuits[i].PersuitBeh.PersuitID == 2 && !Persuits[i].EnemyTurnDirLeft){
							if (Persuits[i].EnemyTurnDirLeft) {
								Persuits[i].Persuit.position = Beziers[2].GetBezierPoint(Beziers[2].GetLerpBasedOnSpeeds(Persuits[i].EnemyTurnLerp));
								Persuits[i].Persuit.rotation = Quaternion.Euler(Persuits[i].EnemyTurnStartRotation.eulerAngles + Vector3.up * Beziers[2].ObjectRotation);
							}else{
								Persuits[i].Persuit.position = Beziers[0].transform.parent.TransformPoint(Vector3.Reflect(Beziers[0].transform.parent.InverseTransformPoint(Beziers[2].GetBezierPoint(Persuits[i].EnemyTurnLerp)), Vector3.right));
								Persuits[i].Persuit.rotation = Quaternion.Euler(Persuits[i].EnemyTurnStartRotation.eulerAngles - Vector3.up * Beziers[2].ObjectRotation);
							}
							
							if (enemies [i].GetCurrentAnimatorStateInfo (0).IsTag ("turn")) {
								enemies [i].ForceStateNormalizedTime (Persuits [i].EnemyTurnLerp);								
							}
							
							if(!Persuits[i].PersuitBeh.AllEnemys.TurnPlayed && Persuits[i].EnemyTurnLerp > 0.45f){
								Persuits[i].PersuitBeh.AllEnemys.TurnPlayed = true;
								if(Persuits[i].PersuitBeh.EnemyHP > 0)
									SFXManager.ZombieeSound(5, Persuits[i].PersuitBeh.AllEnemys.SoundId, i);
							}
						}else{
							if (Persuits[i].EnemyTurnDirLeft) {
								Persuits[i].Persuit.position = Beziers[1].GetBezierPoint(Beziers[1].GetLerpBasedOnSpeeds(Persuits[i].EnemyTurnLerp));
								Persuits[i].Persuit.rotation = Quaternion.Euler(Persuits[i].EnemyTurnStartRotation.eulerAngles + Vector3.up * Beziers[1].ObjectRotation);
							}else{
								Persuits[i].Persuit.position = Beziers[0].transform.parent.TransformPoint(Vector3.Reflect(Beziers[0].transform.parent.InverseTransformPoint(Beziers[1].GetBezierPoint(Persuits[i].EnemyTurnLerp)), Vector3.right));
								Persuits[i].Persuit.rotation = Quaternion.Euler(Persuits[i].EnemyTurnStartRotation.eulerAngles - Vector3.up * Beziers[1].ObjectRotation);
							}
							
							if (enemies [i].GetCurrentAnimatorStateInfo (0).IsTag ("turn")) {
								enemies [i].ForceStateNormalizedTime (Persuits [i].EnemyTurnLerp);								
							}
							
							if(!Persuits[i].PersuitBeh.AllEnemys.TurnPlayed && Persuits[i].EnemyTurnLerp > 0.2f){
								Persuits[i].PersuitBeh.AllEnemys.TurnPlayed = true;
								if(Persuits[i].PersuitBeh.EnemyHP > 0)
									SFXManager.ZombieeSound(5, Persuits[i].PersuitBeh.AllEnemys.SoundId, i);
							}
						}
						// Once the turn reaches its end point the enemy crossfades to Run; the
						// fade shortens as ActualSpeed rises, and the transition guard keeps it
						// from restarting every frame.
						if(Persuits[i].EnemyTurnLerp >= WorldKonfig.TurnEndAnim[turnId]){
							if (enemies [i].GetCurrentAnimatorStateInfo (0).IsTag ("turn") && !enemies [i].IsInTransition (0))
								enemies [i].CrossFade ("Run", WorldKonfig.TurnCrossRunLength[turnId] / (ActualSpeed / 3.2f), 0, WorldKonfig.TurnCrossRun[turnId]);
						}
					}
				}else{
					// Approach phase: the pursuer runs forward at 1.3 times ActualSpeed until
					// within 1 unit of its turn start, then the turn begins from its actual
					// position with the remembered closeness restored.
					Persuits[i].Persuit.position += Persuits[i].Persuit.forward * ActualSpeed * 1.3f * Time.deltaTime;
					if(Vector3.Distance(Persuits[i].Persuit.position, Persuits[i].EnemyTurnStartPosition) < 1.0f){
						// EnemyNormalTurn is one shared flag, so the first pursuer to arrive
						// switches every pursuer to the normal-turn speed curve.
						EnemyNormalTurn = true;
						Persuits[i].EnemyTurnStarted = true;
						Persuits[i].PersuitBeh.AllEnemys.TurnPlayed = false;
						Persuits[i].EnemyTurnStartPosition = Persuits[i].Persuit.position;
						Persuits[i].persuitCloseLerp = Persuits[i].persuitCloseMemory;
						
						if (Persuits[i].EnemyTurnDirLeft) {
							Persuits[i].PersuitBeh.PlayTurnAnims (0);
						} else {
							Persuits[i].PersuitBeh.PlayTurnAnims (1);
						}
					}
				}
			}
		}
	}
	
	void StartEnemyTurning() {
		// Because this is cleared before the loop, the end-position branch below always adds the
		// 0.3 forward offset in this method.
		EnemyNormalTurn = false;
		for (int i = 0; i < Persuits.Length; i++) {
			// Empty enemy slots are skipped and keep whatever turn state they had.
			if (enemies[i]) {
				Persuits[i].EnemyTurnDirLeft = true;
				// Closer pursuers wait less: closeness 0.3 gives 0.27; at 0.57 or more the
				// cooldown is not positive, so the pursuer goes straight into the turn without the
				// snap or PlayTurnAnims call.
				Persuits[i].EnemyStartCulldown = 0.57f-Persuits[i].persuitClose;
				Persuits[i].EnemyTurning = true;
				Persuits[i].EnemyTurnStarted = true;
				Persuits[i].EnemyTurnLerp = 0;
				Persuits[i].EnemyTurnStartRotation = EnemyStartTurn.rotation;
				Persuits[i].EnemyTurnEndRotation = EnemyEndTurn.rotation;
				Persuits[i].EnemyTurnStartPosition = EnemyStartTurn.position;
				if(EnemyNormalTurn) {
					Persuits[i].EnemyTurnEndPosition = EnemyEndTurn.position + EnemyEndTurn.rotation*Vector3.forward*0.0f;
				}else{
					Persuits[i].EnemyTurnEndPosition = EnemyEndTurn.position + EnemyEndTurn.rotation*Vector3.forward*0.3f;
				}
				// Starting 2 units to the world right keeps the pursuer off its start point until
				// the cooldown snap.
				Persuits[i].Persuit.position = Persuits[i].EnemyTurnStartPosition + Vector3.right * 2;
			}
		}	
		DebugTransforms[1].position = EnemyStartTurn.position;
		DebugTransforms[1].rotation = EnemyStartTurn.rotation;
	}
	
	/// <summary>
	/// Sets up a right turn for every present pursuer from Begin to End, with a fixed 0.4 cooldown,
	/// an exit pushed 0.5 forward, and each pursuer placed on its start point.
	/// </summary>
	void StartBaseballTeamTurning(Transform Begin, Transform End) {		
		for (int i = 0; i < Persuits.Length; i++) {
			if (enemies [i]) {
				Persuits[i].EnemyTurnDirLeft = false;
				Persuits[i].EnemyStartCulldown = 0.4f;
				Persuits[i].EnemyTurning = true;
				Persuits[i].EnemyTurnStarted = true;
				Persuits[i].EnemyTurnLerp = 0;
				Persuits[i].EnemyTurnStartRotation = Begin.rotation;
				Persuits[i].EnemyTurnEndRotation = End.rotation;
				Persuits[i].EnemyTurnStartPosition = Begin.position;
				Persuits[i].EnemyTurnEndPosition = End.position + End.rotation*Vector3.forward*0.5f;
				Persuits[i].Persuit.position = Persuits[i].EnemyTurnStartPosition;
			}
		}				
				
		DebugTransforms[1].position = Begin.position;
		DebugTransforms[1].rotation = Begin.rotation;
	}
	
	void BossTurningFunc() {
		// Does nothing without an active boss turn and a current boss, or during a second chance.
		if (!BossTurning || !BossBeh.Boss)
			return;
			
		if(SeccoundChance)
			return;	
			
		if(BossTurnStarted == true){
			// After the lerp passes 1 the boss eases toward BossPivot and the turn ends once it is
			// within 0.1 units.
			if(BossTurnLerp >= 1.0f){
				Boss.transform.position = Vector3.Lerp(Boss.transform.position, BossPivot.position, Time.deltaTime * 2.5f * ActualSpeed);
				if(Vector3.Distance(Boss.transform.position, BossPivot.position) < 0.1f){
					BossTurning = false; 
					BossTurnStarted = false;
				}
			}else{
				// At ActualSpeed 3.2 the lerp gains 1.76 per second, so the turn takes about 0.57
				// s.
				BossTurnLerp += Time.deltaTime * ActualSpeed * 0.55f;
				Boss.rotation = Quaternion.Lerp(BossTurnStartRotation, BossTurnEndRotation, BossTurnLerp);
				// The target moves forward along the camera pivot's facing by lerp squared times
				// 0.8, so the end point lies 0.8 units beyond BossTurnEndPosition when the turn
				// finishes.
				Boss.position = Vector3.Lerp(BossTurnStartPosition, BossTurnEndPosition + CameraPivot.rotation*Vector3.forward*BossTurnLerp*BossTurnLerp*0.8f, BossTurnLerp);
				if(BossBeh.CurrBoss.GetCurrentAnimatorStateInfo(0).IsTag("turn")){
					// The animation is driven to only 0.323 of its normalized length across the
					// whole turn.
					BossBeh.CurrBoss.ForceStateNormalizedTime(BossTurnLerp*0.323f);
				}
			}
		}else{
			// Before the turn, the boss runs forward until within 1 unit of the start point, which
			// is then re-taken from its actual position.
			Boss.position += Boss.forward*ActualSpeed *1.3f * Time.deltaTime;
			if(Vector3.Distance(Boss.position, BossTurnStartPosition) < 1.0f){
				BossTurnStarted = true;
				BossTurnStartPosition = Boss.position;
				BossTurnLerp = 0;
				if(BossTurnDirLeft){
					BossBeh.PlayTurnAnims(true);
				}else{
					BossBeh.PlayTurnAnims(false);
				}
			}
		}
	}
	
	public void StartGame(){
				
		// Counts runs started since the last skin selection, defaulting to 0 when the key is
		// absent.
		PreviewLabs.PlayerPrefs.SetInt("PlaysAfterSkinSelect", PreviewLabs.PlayerPrefs.GetInt("PlaysAfterSkinSelect", 0) + 1);
		
		ChangeCamPos(0);
		HUD.LightRandom.ShotDown();
		
		PlayerAnimator.enabled = true;
		PlayerLight.light.enabled = true;
		foreach(Animator zombee in enemies){
			if(zombee)
				zombee.enabled = true;
		}
		
		PlayerStatus = Status.Standard;
		Playing = true;
			
		PlayerAnimator.speed = 1;
		CameraAnimator.speed = PlayerAnimator.speed;
		PlayerAnimator.Play("StartGame", 0, 0);
		
		// The root starts at the origin with the animated body 3 units behind it.
		transform.position = Vector3.zero;
		PlayerAnimator.transform.position = Vector3.forward * -3;
		
		Touchpad.SetActive( true );
		
		foreach(GameObject i in ElementsToHideWhenStart){
			i.SetActive(false);
		}
		foreach(GameObject j in ElementsToShowWhenStart){
			j.SetActive(true);
		}
		
		RemoveBlends();
		
		if(TutorialStart){
			TutorialDebug.gameObject.SetActive(true);
		}else
			TutorialDebug.gameObject.SetActive(false);
		
		for (int i = 0; i < Persuits.Length; i++) {
			Persuits [i].PersuitBeh.Play ();
		}
		
		// Checks distance events every second after a one-second delay; each call of StartGame
		// adds another such repeating schedule.
		InvokeRepeating("CheckDistanceEvents", 1 , 1);
		
		// Pursuers are started first, so the opening turn sets their cooldowns after Play.
		StartEnemyTurning();
		Music.StartGameplay();
		SFXManager.PlayOpenDoor();
		CameraAnimator.enabled = true;
		
		// These reset loops start at index 1, leaving the first entry's Done flag untouched.
		for(int i = 1; i < Konfig.PersuitConfigs.Length; i++){
			Konfig.PersuitConfigs[i].Done = false;
		}
		
		for(int i = 1; i < Konfig.PlayerConfigs.Length; i++){
			Konfig.PlayerConfigs[i].Done = false;
		}
		
		for(int i = 1; i < Konfig.NearConfigs.Length; i++){
			Konfig.NearConfigs[i].Done = false;
		}
		
		for(int i = 1; i < Konfig.CollectableConfig.Length; i++){
			Konfig.CollectableConfig[i].Done = false;
		}
		
		SFXManager.PlayerSound(1);
		
		Data.ConsumePerks();
		//Perks
		if(ActivePerk[3]){
			// Perk slot 3 grants the headstart and starts the camera's headstart sequence.
			Headstart = true;
			CameraAnimator.GetComponent<CameraLookAt>().StartHeadStart();
		}
		
		HUD.MenuBeh.MenuMap.BeginGame();
		
		InvokeRepeating("CheckRunMission", 0.4f , 0.4f);
		//Achievements
		PreviewLabs.PlayerPrefs.SetFloat("Doorsopen", PreviewLabs.PlayerPrefs.GetFloat("Doorsopen", 0) +1);
		PreviewLabs.PlayerPrefs.SetInt("SecondChanceCount", 0);
		//Achievements END.
		
		AddCalories(9);
		
		EnemyMgr.StartGame();
		
		Data.SaveAllTotalData();
		Konfig.HintClassId = (HUD.MenuBeh.MenuMap.Story.IsHintsCLass());
		// A hint class counts only when its id is a valid index into HintsConfigs; negative or
		// too-large ids turn first-class hints off.
		if(Konfig.HintClassId >= 0 && Konfig.HintClassId < Konfig.HintsConfigs.Length){
			Konfig.HintFirstClasses = true;
		}else{
			Konfig.HintFirstClasses = false;
		}
		
		HUD.Stats.PlayStartTime = Time.time;
		
		HUD.AllBossKilled = new System.Collections.Generic.List<int>();
		
		HUD.IsInMainMenu = false;
		
		if(Level.DiaryMission){
			// The integer Random.Range excludes its upper bound, so the id falls in 0 to Length-1.
			Level.DiaryChanceId = UnityEngine.Random.Range(0, Konfig.DiaryPagesMissionConfig.Length);
		}
		else
		Level.DiaryChanceId = UnityEngine.Random.Range(0, Konfig.DiaryPagesConfig.Length);
		
		// Per-hero keys join the save prefix, the hero name chosen by SelPlayer and a suffix; both
		// door counters rise by 1 per run.
		string HeroName = HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer];
		PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + HeroName + "_DoorOpenInOne", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + HeroName + "_DoorOpenInOne", 0) + 1);
		PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + HeroName + "_DoorOpenInTotal", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + HeroName + "_DoorOpenInTotal", 0) + 1);
	}
}
