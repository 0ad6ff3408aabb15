/*
 * Pulses a sprite between two colours and plays a heartbeat sound once per pulse, copying the
 * played flag from a connected instance on enable.
 */
using UnityEngine;

public class Sicknessanim : MonoBehaviour {
	public Sicknessanim Connected;
	public SpriteRenderer rend;
	public float PlaySoundTime = 0.5f;
	public Color Color1;
	public Color Color2;
	public AudioSource HearthSound;
	[HideInInspector]
	public bool Played;
	public GameObject MuteWhenActive;
	float HearthVolume = 0.8f;
	
	void OnEnable () {
		Played = Connected.Played; 
		HearthSound.volume = HearthVolume * PreviewLabs.PlayerPrefs.GetFloat("SFX", 1.0f);
		PlaySoundTime = Mathf.Clamp01(PlaySoundTime);
	}
	
	// Update is called once per frame
	void Update () {
		
		// j swings 0..1 about every 1.11 s; the sound fires when j rises past PlaySoundTime and
		// rearms when it falls below.
		float j = Mathf.Sin(Time.time * Mathf.PI * 1.8f)*0.5f + 0.5f;
		
		rend.color = Color.Lerp(Color1, Color2, Mathf.Lerp(-0.1f, 1.0f, j));
		
		if(j > PlaySoundTime && !Played) {
			Played = true;
			if(!MuteWhenActive.activeSelf) {
				HearthSound.Play();
			}	
		} else if(j < PlaySoundTime && Played) {
			Played = false;
		}
			
	}
}
