// Stand-in for the Unity engine: audio sources, clips and the listener; they keep what is set and play nothing.
namespace UnityEngine
{
	public enum AudioVelocityUpdateMode { Dynamic = 2 }

	public class AudioClip : Object
	{
		public float length { get { return 0f; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public float time { get; set; }
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void PlayDelayed(float delay) { Play(); }
		public void Stop() { isPlaying = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public AudioVelocityUpdateMode velocityUpdateMode { get; set; }
	}
}
