// Stand-in for the Unity engine: UnityEngine.Ray.
namespace UnityEngine
{
	public struct Ray { }
}
