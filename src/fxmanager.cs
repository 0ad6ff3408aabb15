using UnityEngine;

/// <summary>
/// Holds the pooled gameplay particle effects (footsteps, hand hits, explosions, obstacle dust) and
/// the ambient tint they take.
/// </summary>
public class fxmanager : MonoBehaviour {
	public SoundManager SFX;

	public ParticleSystem[] BossFootstepFX;
	public ParticleSystem[] EnemyFootstepFX;
	public ParticleSystem[] EnemyTurnHansFX;
	public ParticleSystem Explosion;

	public Color ParticleAmbient = Color.white;

	/// <summary>
	/// One entry per obstacle sound id, matching SoundManager.ObstaclesFlor and ObstaclesTop.
	/// </summary>
	public ObstacleFX[] ObstaclesFlor;
	public ObstacleFX[] ObstaclesTop;

	[System.Serializable]
	public class ObstacleFX {
		public AmbientParticle[] Effects;
	}
}
