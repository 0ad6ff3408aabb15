// Stand-in for the Unity engine: UnityEngine.Bounds.
namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 size;
	}
}
