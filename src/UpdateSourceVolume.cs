/*
 * Sets this object's AudioSource volume every frame from its distance to TargetSource: Value
 * within 1.4 units, fading to zero over Dist further, and scaled by the saved SFX and Sound
 * settings.
 */
using UnityEngine;

public class UpdateSourceVolume : MonoBehaviour {
	public Transform TargetSource;
	public float Dist = 1.3f;
	public float Value = 0.5f;
	private float SFXVolume;
	
	void OnEnable () {
		SFXVolume = PreviewLabs.PlayerPrefs.GetFloat("SFX",1f) * PreviewLabs.PlayerPrefs.GetInt("Sound",1);
	}

	// Use this for initialization
	void Start () {
		enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		float panMultiplier = Mathf.Lerp(Value, 0f, (Vector3.Distance(transform.position,TargetSource.position)-1.4f)/Dist );
		audio.volume = SFXVolume * panMultiplier;
	}
}
