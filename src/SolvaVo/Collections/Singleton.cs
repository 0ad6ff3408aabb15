using UnityEngine;

namespace SolvaVo.Collections {

/// <summary>
/// One object of T for the whole game: the first touch of Instance finds it in the scene or makes
/// it on a new GameObject (its Awake runs then, and Instance already finds it there), and it is
/// kept across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T instance_;

	public static T Instance {
		get {
			if (instance_ == null) {
				instance_ = FindObjectOfType(typeof(T)) as T;
				if (instance_ == null) {
					GameObject singleton = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(singleton);
					instance_ = singleton.AddComponent<T>();
				}
			}
			return instance_;
		}
	}
}

}
