using UnityEngine;

public class AnimationExtras : MonoBehaviour 
{
    public float timer;
	// Use this for initialization
	void OnEnable()
    {
        // Restarts the default clip from the beginning each time the object is enabled.
        animation.Play(animation.clip.name);
        animation[animation.clip.name].normalizedTime = 0;
        timer = 0;
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Advances by unscaled time, so the clip keeps playing while Time.timeScale is zero; a 2 s
        // clip moves 0.5 per second.
        timer += Time.unscaledDeltaTime / animation[animation.clip.name].length;
        animation[animation.clip.name].normalizedTime = timer;
	}
}
