using UnityEngine;

/// <summary>
/// Sits on a hero model: the attachment points the player rig re-parents to it, and the hero's
/// voice lines. Its methods are the events of the hero's clips.
/// </summary>
public class AnimationEvents : MonoBehaviour {
	public PlayerBeh player;
	public fxmanager FX;
	public Animator HeroAnimator;

	public Transform BlobOrient;
	public Transform CamOrient;
	public Transform GunPivot;
	public Transform LightPivot;

	public SoundManager.HeroSounds Sounds;

	// The second-chance recovery clips call this: PlayerBeh ends the second chance once it is set.
	public void StartSecond() {
		player.StartSecond = true;
	}
}
