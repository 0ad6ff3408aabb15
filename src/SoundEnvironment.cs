/*
 * Holds the audio sources for doors, explosions, lamps, cutscenes and floor or ceiling obstacles.
 */
using UnityEngine;

public class SoundEnvironment : MonoBehaviour {
	public AudioSource OpenDoor;
	public AudioSource[] Explosion;
	public AudioSource LampHit;
	
	public AudioSource[] CutsceneSounds;
	
	public SoundManager.ObstacleSFX[] ObstaclesFlor;
	public SoundManager.ObstacleSFX[] ObstaclesTop;
}
