/*
 * Sets landscape-left orientation, plays test.mp4 full screen (input cancels it), and after 4
 * seconds loads the scene named movie.
 */
using UnityEngine;

public class PlayMovie : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		Handheld.PlayFullScreenMovie("test.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
		Invoke( "Reset", 4 );
	}

	private void Reset() {
		Application.LoadLevel( "movie" );
	}
}
