// Stand-in for the Unity engine: UnityEngine.UI's Text; it keeps what is set.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text { get; set; } = "";
	}
}
