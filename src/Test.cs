using UnityEngine;

public class Test : MonoBehaviour {
	public string _name;
	// Use this for initialization
	void Start () {
		// Starts the movie named _name five seconds after Start.
		Invoke ("PlayMovie", 5f);
	}

	void PlayMovie(){
		MassMoviePlayer.StartMovie (_name);
	}
}
