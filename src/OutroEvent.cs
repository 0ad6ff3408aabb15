/*
 * Plays a timed outro after a run ends. Start queues the cutscene voice lines. Each LateUpdate
 * then advances Timer and runs the one phase its value selects. After Timer passes 1, one frame
 * resets the level, and later frames move the camera, walk the player into a death animation, fade
 * the glow and darkness, open the summary once, and finally restore the HUD and remove this
 * component. The Steps value saved in Start is lerped toward zero during the outro and written
 * back at the end. CamControl must be assigned before Start, which uses it unchecked.
 */
using UnityEngine;

public class OutroEvent : MonoBehaviour 
{
	public CameraLookAt CamControl;
	public float Timer;
	bool Loaded;
	bool Summary;

	public int HeroId;
	public int FinishedId;

	Vector3 SoundPos;

	/// <summary>
	/// DialogueTime1 is never assigned, so it is 0 wherever it is passed below.
	/// </summary>
	float DialogueTime1;
	float DialogueTime2 = 2.5f;
	float DialogueTime3 = 8.5f;

	float HoldSteps = 0.2f;

	void Start () 
	{
		Debug.LogWarning("Begin: player reach class");

		Timer = 0;
		HoldSteps = CamControl.Player.SFXManager.Steps;
		// Every voice line plays from this point, 10 units ahead of the player.
		SoundPos = CamControl.Player.transform.position + CamControl.Player.transform.forward * 10;

		CamControl.Player.SFXManager.PlayCutsceneSound3D(SoundID.Poem, 0.5f, DialogueTime2 + 0.25f, SoundPos);

		// FinishedId 0 and 1 choose the A and B lines; any other value, including a negative one,
		// falls through to C.
		if(FinishedId == 0)
		{
			CamControl.Player.SFXManager.PlayCutsceneSound3D(SoundID.NicePlaceA, 1, DialogueTime1, SoundPos);
			CamControl.Player.SFXManager.PlayCutsceneSound3D(SoundID.NicePlaceADown , 1, DialogueTime2, SoundPos);
		}
		else if(FinishedId == 1)
		{
			CamControl.Player.SFXManager.PlayCutsceneSound3D(SoundID.NicePlaceB, 1, DialogueTime1, SoundPos);
			CamControl.Player.SFXManager.PlayCutsceneSound3D(SoundID.NicePlaceBDown , 1, DialogueTime2, SoundPos);
		}
		else
		{
			CamControl.Player.SFXManager.PlayCutsceneSound3D(SoundID.NicePlaceC, 1, DialogueTime1, SoundPos);
			CamControl.Player.SFXManager.PlayCutsceneSound3D(SoundID.NicePlaceCDown , 1, DialogueTime2, SoundPos);
		}

		// HeroId works the same way: 0 and 1 are explicit, and any other value gets Room.
		if(HeroId == 0)
		{
			CamControl.Player.SFXManager.PlayCutsceneSound3D(SoundID.OnAWalk, 1, DialogueTime3, SoundPos);
		}
		else if(HeroId == 1)
		{
			CamControl.Player.SFXManager.PlayCutsceneSound3D(SoundID.Island, 1, DialogueTime3, SoundPos);
		}
		else
		{
			CamControl.Player.SFXManager.PlayCutsceneSound3D(SoundID.Room, 1, DialogueTime3, SoundPos);
		}
	}
	
	void LateUpdate () 
	{
		if(!CamControl)
		{
			Debug.LogError("No controler in Outro intro!");
			return;
		}

		// Timer runs at twice game time, so the final phase at 25 arrives after 12.5 seconds.
		Timer += Time.deltaTime * 2;

		// The thresholds are tested from highest to lowest, so exactly one phase runs per frame.
		if(Timer >= 25)
		{
			CamControl.Player.SFXManager.Steps = HoldSteps;

			CamControl.Player.HUD.RoomGlowFx.UpdateVsible(0);

			CamControl.Player.HUD.OverLay.enabled = true;
			CamControl.Player.HUD.GameplayCamera.GetComponent<GUILayer>().enabled = true;

			CamControl.Player.HUD.BlacknessTexture.color = new Color(0,0,0,0);
			
			// Only this component is destroyed; its GameObject stays.
			Destroy(this);
		}
		else if(Timer > 18)
		{
			// Summary guards the menu call so it fires once. It also keeps the earlier branches
			// from running again.
			if(!Summary)
			{
				Debug.Log("Show summary");
				Summary = true;

				CamControl.Player.HUD.MenuBeh.SummaryPlayerReachClass();
			}
		}
		else if(Timer > 12)
		{
			CamControl.Player.HUD.BlacknessTexture.color = new Color(0,0,0,0.5f);
			CamControl.Player.HUD.OverLay.enabled = false;

			if(CamControl.Player.PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Run"))
				CamControl.Player.PlayerAnimator.Play("Start", 0, 0);
		}
		else if(Timer > 9)
		{
			CamControl.Player.HUD.RoomGlowFx.UpdateVsible(1);
		}
		else if(Timer > 1 && !Summary)
		{
			// The rotations are zeroed every frame of this phase, not just on the loading frame.
			CamControl.Player.transform.rotation = Quaternion.identity;
			CamControl.Player.CameraPivot.rotation = Quaternion.identity;
			
			// Loaded makes the reset below run only on the first frame past Timer 1.
			if(!Loaded)
			{
				Loaded = true;
				
				Time.timeScale = 1;

				CamControl.Player.CancelInvoke();
				CamControl.Player.Level.CleanMap();

				CamControl.Player.Playing = false;
				CamControl.Player.Catched = false;
				CamControl.Player.LastClassMissionDeath = true;

				CamControl.Player.PlayerAnimator.Play("Run", 0, 0);

				CamControl.Player.CameraPivot.position = CamControl.Player.transform.position + CamControl.Player.transform.forward * 7.5f;
				CamControl.Player.PlayerAnimator.speed = 1.3f;

				// These calls assume Persuits has at least three entries.
				CamControl.Player.Persuits[0].PersuitBeh.Restart();
				CamControl.Player.Persuits[1].PersuitBeh.Restart();
				CamControl.Player.Persuits[2].PersuitBeh.Restart();
				CamControl.Player.BossBeh.RemoveBoss();

				CamControl.Player.Level.SpawnOutroAtPlayer();


				CamControl.Active = false;
				CamControl.Player.CameraAnimator.enabled = false;
				
				CamControl.Player.HUD.GameplayCamera.fieldOfView = 65;
				CamControl.Player.HUD.GameplayCamera.farClipPlane = 25;

				CamControl.Player.RemoveBlends();

				RenderSettings.fogStartDistance = 3;
				RenderSettings.fogEndDistance = 30;

				CamControl.Player.Music.Outro1();

				CamControl.Player.HUD.RoomGlowFx.MoveToBack();

				CamControl.Player.ElementsToShowWhenStart[0].SetActive(false);
				CamControl.Player.HUD.HudFx.SetActive(false);

				CamControl.Player.PlayerAnimator.SetFloat("Aim", 0);
			}

			// The lerp factor goes from 0 at Timer 1 to 1 at Timer 9. For example, at Timer 5 it
			// is 0.5, which puts the camera midway.
			CamControl.transform.position = Vector3.Lerp(CamControl.OutroTransform.position, CamControl.OutroTransform2.position, Mathf.SmoothStep(0, 1, (Timer-1)/8));
			CamControl.transform.rotation = Quaternion.Lerp(CamControl.OutroTransform.rotation, CamControl.OutroTransform2.rotation, Mathf.SmoothStep(0, 1, (Timer-1)/8));

			// While "Run" plays without a transition, the player moves at 1.9 units per second;
			// otherwise it moves at 1.2.
			if(CamControl.Player.PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Run") && !CamControl.Player.PlayerAnimator.IsInTransition(0))
				CamControl.Player.transform.position = CamControl.Player.transform.position + CamControl.Player.transform.forward * 1.9f * Time.deltaTime;
			else
				CamControl.Player.transform.position = CamControl.Player.transform.position + CamControl.Player.transform.forward * 1.2f * Time.deltaTime;

			if(CamControl.Player.PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Run") && Timer > 6.5f && !CamControl.Player.PlayerAnimator.IsInTransition(0))
				CamControl.Player.PlayerAnimator.CrossFade("Death", 0.05f, 0);

			CamControl.Player.HUD.RoomGlowFx.UpdateVsible((Timer-4)/4);	

			// The blend rises from 0 at Timer 2 to 1 at about 3.43, then drops back to 0 between
			// Timer 4 and 4.5.
			if(Timer > 4)
				CamControl.Player.PlayerAnimator.SetFloat("RunBlendHorizontal", Mathf.SmoothStep(1, 0, (Timer - 4) * 2));
			else
				CamControl.Player.PlayerAnimator.SetFloat("RunBlendHorizontal", Mathf.SmoothStep(0, 1, (Timer - 2) * 0.7f));

			// The alpha falls from 0.5 at Timer 1.5 to 0 at about 2.93.
			CamControl.Player.HUD.BlacknessTexture.color = new Color(0,0,0, Mathf.Lerp(0.5f, 0, (Timer - 1.5f)*0.7f));
	
		}
		else if(!Summary)
		{
			// The return skips the Steps fade below during this pre-roll.
			CamControl.Player.HUD.BlacknessTexture.color = new Color(0,0,0,Mathf.Lerp(0,0.6f, Timer));
			return;
		}

		// Steps holds at HoldSteps until Timer 4.5 and reaches 0 at 14.5, because Lerp clamps.
		CamControl.Player.SFXManager.Steps = Mathf.Lerp(HoldSteps, 0, (Timer - 4.5f) / 10);

	}
	
}
