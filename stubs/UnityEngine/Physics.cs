// Stand-in for the Unity engine: colliders, particle systems and Physics; nothing is simulated and raycasts hit nothing.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider { }

	public struct RaycastHit
	{
		public Collider collider { get { return null; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = default(RaycastHit); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = default(RaycastHit); return false; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public Color startColor { get; set; } = Color.white;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
