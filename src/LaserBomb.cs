/*
 * Drives a laser bomb's looks and sound through idle, armed and exploded states. Start, which
 * OnEnable also calls, and Restart both set the idle state: green laser, idle dot colour, idle
 * clip and alarm off. Restart additionally stops the particles. Arm switches to the red laser,
 * armed colour and clip, and enables the alarm. Explode hides the bomb, plays the explosion sound
 * and particles and turns both lasers off, and it ignores repeat calls until Arm, Restart or Start
 * clears Exploded.
 */
using UnityEngine;


using PreviewLabs;

public class LaserBomb : MonoBehaviour {
	public SpriteRenderer Dot;
	public Color IdleDot, ArmedDot;
	public AudioSource Source, ExplodeAudio;
	public AudioClip IdleAudio, ArmedAudio;
	
	public GameObject Bomb;
	bool Exploded;
	
	public ParticleSystem ExplodePart;

	public LedDotAlarm Alarm;
    public GameObject RedLaser;
    public GameObject GreenLaser;
	
	void OnEnable(){
		Start();
	}
	
	public void Arm(){
		Dot.color = ArmedDot;
		Source.clip = ArmedAudio;
		Source.Play();
		Exploded = false;
		
		Alarm.enabled = true;
        RedLaser.SetActive(true);
        GreenLaser.SetActive(false);
	}
	
	public void Explode(){
		if(Exploded) return;
		
		Bomb.SetActive(false);
		Source.Stop();
		ExplodeAudio.Play();
		Exploded = true;
		
		ExplodePart.gameObject.SetActive(true);
		ExplodePart.Play();
        RedLaser.SetActive(false);
        GreenLaser.SetActive(false);
	}
	
	public void Restart(){
		Alarm.enabled = false;
		Bomb.SetActive(true);
		Dot.color = IdleDot;
		Source.clip = IdleAudio;
		Source.Play();
		Exploded = false;
			
		ExplodePart.Stop();
		ExplodePart.gameObject.SetActive(false);
        RedLaser.SetActive(false);
        GreenLaser.SetActive(true);
	}

	public void Start () {
		Alarm.enabled = false;
		Bomb.SetActive(true);
		Dot.color = IdleDot;
		Source.clip = IdleAudio;
		Source.Play();
		Exploded = false;
			
		ExplodePart.gameObject.SetActive(false);
        RedLaser.SetActive(false);
        GreenLaser.SetActive(true);
	}
}
