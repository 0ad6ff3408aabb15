// Stand-in for the Unity engine: Input; no touches, keys or mouse buttons here.
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get { return 0; } }
		public Vector2 position { get { return Vector2.zero; } }
		public Vector2 deltaPosition { get { return Vector2.zero; } }
		public TouchPhase phase { get { return TouchPhase.Began; } }
	}

	public enum KeyCode { Return = 13, Escape = 27, Space = 32, JoystickButton0 = 330, JoystickButton14 = 344, JoystickButton15 = 345 }

	public static class Input
	{
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
	}
}
