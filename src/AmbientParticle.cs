/*
 * Tints a particle system by the shared FX manager's ambient factor each time Play runs; Start
 * must run first to capture the base color.
 */
using UnityEngine;

public class AmbientParticle : MonoBehaviour 
{
    Color StartColor;
    public fxmanager FXManager;
	// Use this for initialization
	void Start () 
    {
        StartColor = particleSystem.startColor;
	}
	
	public void Play()
    {
        // Multiplying the color captured at Start, not the current one, stops repeated plays from
        // compounding the tint.
        particleSystem.startColor = StartColor * FXManager.ParticleAmbient;
        particleSystem.Play();
    }
}
