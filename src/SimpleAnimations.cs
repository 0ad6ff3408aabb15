/*
 * Plays animator states named State1, State2 and so on, keeping the Animator disabled while idle
 * and starting every listed particle system with each play. LateUpdate sees when layer 0 runs past
 * its end and then either replays or disables the Animator.
 */
using UnityEngine;

public class SimpleAnimations : MonoBehaviour {
	public Animator control;
	public ParticleSystem[] particles;
	public bool loop;
	public bool PlayOnAwake;
	public int PlayByDefault = 0;
	// Use this for initialization
	void Awake(){
		if(!control)
			control = gameObject.GetComponent<Animator>();
		control.enabled = false;		
	}
	
	void OnEnable(){
		if(PlayOnAwake)
			Play();
	}
	
	void LateUpdate(){
		if(control.enabled){
			if(control.GetCurrentAnimatorStateInfo(0).normalizedTime > 1){
				if(loop)
					Play();
				else
					control.enabled = false;
			}
		}
	}
	
	public bool IsPlaying(){
		return control.enabled;
	}
	
	public void Play(int? AnimationID = null){
		if(AnimationID == null){ AnimationID = PlayByDefault; }
		if(!control){ control = gameObject.GetComponent<Animator>(); }
		control.enabled = true;
		// An AnimationID of 0 maps to state "State1". A looped replay from LateUpdate calls Play()
		// with no id, so it plays PlayByDefault rather than the id last played.
		control.Play("State" + (AnimationID + 1), 0, 0);
		foreach(ParticleSystem pula in particles){
			pula.Play();
		}
	}
	
	public void Stop(){
		control.Play("State" + 
		             1, 0,1);
		control.enabled = false;
	}
}
