/*
 * Holds the camera, voice sources, heroes and lights of one character room. When enabled, it sets
 * light render mode from the current quality level.
 */
using UnityEngine;

public class RoomInfo : MonoBehaviour {
	
	public CharactersRoom Controler;
	
	[System.Serializable]
	public class RoosterHero {
		public AudioClip[] sounds;
		public GameObject HeroObject;
	}
	
	public Camera Kamera;
	public AudioSource[] VoiceSource;
	public RoomCamPivot CamPivot;
	public RusterAnimEvents RosterEvents;
	public Transform[] EventObjects;
	
	public RoosterHero[] Heros;
	
	public string Lightmap;
	public string Hero;
	public string HeroAudio;
	public Light[] DynamicLights;
	
	// Use this for initialization
	void OnEnable () {
		foreach(Light DynamicLight in DynamicLights)
			if(QualitySettings.GetQualityLevel()==0)
				DynamicLight.renderMode = LightRenderMode.ForceVertex;
			else
				DynamicLight.renderMode = LightRenderMode.ForcePixel;
	}
	
}
