// Stand-in for the Unity engine: Input; the host (a test) sets the touches and the keys held in place of the device; no mouse buttons here.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode { Return = 13, Escape = 27, Space = 32, JoystickButton0 = 330, JoystickButton14 = 344, JoystickButton15 = 345 }

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly Dictionary<KeyCode, int> changedAt = new Dictionary<KeyCode, int>();

		public static Touch[] touches { get; set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		/// <summary>
		/// Always zero here; Unity gives the mouse position in pixels.
		/// </summary>
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static Vector3 acceleration { get { return Vector3.zero; } }

		// Presses or releases a key from the next frame on.
		public static void SetKey(KeyCode key, bool down)
		{
			if (down ? held.Add(key) : held.Remove(key)) changedAt[key] = Time.frameCount + 1;
		}

		/// <summary>
		/// GetKey sees a SetKey at once, while GetKeyDown and GetKeyUp are true only during the
		/// frame after it.
		/// </summary>
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && ChangedNow(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && ChangedNow(key); }
		static bool ChangedNow(KeyCode key) { return changedAt.TryGetValue(key, out int frame) && frame == Time.frameCount; }

		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }

		internal static void Clear()
		{
			touches = new Touch[0];
			held.Clear();
			changedAt.Clear();
		}
	}
}
