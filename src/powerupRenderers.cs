using UnityEngine;

/// <summary>
/// A weapon model held by the hero: its ammo, its shot effects and the renderers that show it.
/// </summary>
public class powerupRenderers : MonoBehaviour {
	public int Bullets;
	public float StayTimer;
	public ParticleSystem FX;
	public ParticleSystem LightFX;
	public Renderer[] renderers;

	private bool shown;

	public void ChangeRenderers(bool show){
		shown = show;
		foreach(Renderer r in renderers){
			r.enabled = show;
		}
	}

	/// <summary>
	/// True while the weapon is shown in the hand; a thrown weapon no longer counts.
	/// </summary>
	public bool isActive(){
		ThrowGun thrower = GetComponent<ThrowGun>();
		return shown && !(thrower && thrower.Flying);
	}
}
