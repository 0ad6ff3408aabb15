/*
 * Plays a timed head-start sequence. Timer grows by deltaTime*Speed. Past 1, 2 and 3, the camera
 * jumps to a HeadStartTransforms pose, the player's distance is set to one, two and then three
 * quarters of Perks[3].Data[0], and the level is rebuilt once per step, guarded by Step1 to Step3.
 * Within each unit, the HUD blackness alpha ramps toward 0.6. Past 4, the sequence sets the full
 * distance, clears the overlay, ends Headstart, sets the pursuit cooldown and destroys this
 * component. OnEnable resets the timer and flags.
 */
using UnityEngine;


using PreviewLabs;

public class HeadStartEvent : MonoBehaviour {
	
	public CameraLookAt CamControl;
	
	public float Timer;
	
	private Quaternion SmoothRotation;
	
	public float Speed;
	public bool Step1, Step2, Step3;
	
	void OnEnable(){
		Timer = 0;
		Step1 = false;
		Step2 = false;
		Step3 = false;
	}
	
	void LateUpdate () {
		if(!CamControl){
			Debug.LogError("No controler in boss spawn!");	
			return;
		}
		
		Timer += Time.deltaTime*Speed;
		
		if(Timer > 4){
			CamControl.Player.RunnedDistance = CamControl.Player.Data.Konfig.Perks[3].Data[0];
			CamControl.Player.Level.RebuildLevelForSecond();
			
			CamControl.Player.HUD.BlacknessTexture.color = new Color(0, 0, 0, 0);
			CamControl.Player.Headstart = false;
			
			CamControl.Player.PersuitCullDown = CamControl.Player.Konfig.CooldownHeadstart;
			
			Destroy(this);
			return;
		}else if(Timer > 3){
			transform.position = CamControl.HeadStartTransforms[0].position;
			transform.rotation = CamControl.HeadStartTransforms[0].rotation;
			
			// Mathf.Lerp clamps its t argument to 0..1, so alpha reaches 0.6 at the next whole
			// unit of Timer and holds there.
			CamControl.Player.HUD.BlacknessTexture.color = new Color(0, 0, 0, Mathf.Lerp(0, 0.6f, Timer - 3));
			
			if(!Step3){
				// With a perk value of 1000, the three steps set 250, 500 and then 750 before the
				// final 1000.
				CamControl.Player.RunnedDistance = (int) (CamControl.Player.Data.Konfig.Perks[3].Data[0]/4*3);
				CamControl.Player.Level.RebuildLevelForSecond();
				Step3 = true;
			}
		}else if(Timer > 2){
			transform.position = CamControl.HeadStartTransforms[1].position;
			transform.rotation = CamControl.HeadStartTransforms[1].rotation;
			
			CamControl.Player.HUD.BlacknessTexture.color = new Color(0, 0, 0, Mathf.Lerp(0, 0.6f, Timer - 2));
			
			if(!Step2){
				CamControl.Player.RunnedDistance = (int) (CamControl.Player.Data.Konfig.Perks[3].Data[0]/4*2);
				CamControl.Player.Level.RebuildLevelForSecond();
				Step2 = true;
			}
		}else if(Timer > 1){
			transform.position = CamControl.HeadStartTransforms[0].position;
			transform.rotation = CamControl.HeadStartTransforms[0].rotation;
			
			CamControl.Player.HUD.BlacknessTexture.color = new Color(0, 0, 0, Mathf.Lerp(0, 0.6f, Timer - 1));
			
			if(!Step1){
				CamControl.Player.RunnedDistance = (int) (CamControl.Player.Data.Konfig.Perks[3].Data[0]/4*1);
				CamControl.Player.Level.RebuildLevelForSecond();
				Step1 = true;
			}
		}else{
			CamControl.Player.HUD.BlacknessTexture.color = new Color(0, 0, 0, Mathf.Lerp(0, 0.6f, Timer));
		}
	}
}
