using UnityEngine;

/// <summary>
/// The lamp over the start screen: it flickers at random, dims when the player hits it and goes
/// dark for a while after enough hits. It is shot down when a run starts.
/// </summary>
public class StartingLightRandom : MonoBehaviour {
	public Light Lamp;
	public float Intensity = 1f;
	public Vector2 FlickerEvery = new Vector2(2f, 6f);
	public float FlickerTime = 0.15f;
	public float CooldownTime = 3f;

	[HideInInspector]
	public bool Cooldown;

	private bool running;
	private float nextFlicker;
	private float dark;

	void Start(){
		Restart();
	}

	void Update(){
		if(!running){
			return;
		}
		nextFlicker -= Time.deltaTime;
		if(nextFlicker <= 0 && !Cooldown){
			nextFlicker = Random.Range(FlickerEvery.x, FlickerEvery.y);
			dark = FlickerTime;
		}
		if(dark > 0){
			dark -= Time.deltaTime;
			Lamp.intensity = Cooldown ? 0 : Intensity*Random.Range(0.2f, 0.6f);
			return;
		}
		Cooldown = false;
		Lamp.intensity = Intensity;
	}

	public void Hit(){
		dark = FlickerTime;
	}

	public void HitCooldown(){
		Cooldown = true;
		dark = CooldownTime;
		Lamp.intensity = 0;
	}

	public void DisableLampEffect(){
		running = false;
		Cooldown = false;
		Lamp.intensity = Intensity;
	}

	public void Restart(){
		running = true;
		Cooldown = false;
		dark = 0;
		nextFlicker = Random.Range(FlickerEvery.x, FlickerEvery.y);
		Lamp.enabled = true;
		Lamp.intensity = Intensity;
	}

	public void ShotDown(){
		running = false;
		Cooldown = false;
		Lamp.enabled = false;
	}
}
