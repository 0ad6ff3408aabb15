/*
 * Forwards movie and overlay-image commands to a native player object and tracks their state on
 * the C# side. Play marks a movie INITIALIZING, then PLAYING if the plugin was found or
 * INITIALIZATION_FAILED if not. Pause and resume act only from PLAYING and PAUSED respectively.
 * Stop and hide reset their state even when there is no plugin.
 */
using UnityEngine;

/// <summary>
/// The studio's bridge to the device's full-screen video player. It keeps the movie and overlay
/// states that callers read; with no player on the device a started movie ends in
/// INITIALIZATION_FAILED.
/// </summary>
public static class MassMoviePlayer {
	public enum MovieState { STOPPED, INITIALIZING, INITIALIZATION_FAILED, PLAYING, PAUSED }
	public enum MovieImageState { SHOWN, HIDDEN }

	private static MovieState movieState_ = MovieState.STOPPED;
	private static MovieImageState movieImageState_ = MovieImageState.HIDDEN;
	private static AndroidJavaObject plugin_ = null;

	public static MovieState GetMovieState() {
		return movieState_;
	}

	public static MovieImageState GetMovieImageState() {
		return movieImageState_;
	}

	public static void StartMovie(string _name) {
		Play("startMovie", _name);
	}

	public static void StartMovieTapToSkip(string _name) {
		Play("startMovieTapToSkip", _name);
	}

	public static void PauseMovie() {
		// The state changes only if the plugin exists. In any other state the call does nothing.
		if (movieState_ == MovieState.PLAYING && Call("pauseMovie"))
			movieState_ = MovieState.PAUSED;
	}

	public static void ResumeMovie() {
		if (movieState_ == MovieState.PAUSED && Call("resumeMovie"))
			movieState_ = MovieState.PLAYING;
	}

	public static void StopMovie() {
		Call("stopMovie");
		movieState_ = MovieState.STOPPED;
	}

	public static void ShowMovieImage(string _name, float _scale, int _screenWidth, int _screenHeight, int _width, int _height, float _x, float _y) {
		Call("showMovieImage", _name, _scale, _screenWidth, _screenHeight, _width, _height, _x, _y);
		movieImageState_ = MovieImageState.SHOWN;
	}

	public static void HideMovieImage() {
		Call("hideMovieImage");
		movieImageState_ = MovieImageState.HIDDEN;
	}

	private static void Play(string _method, string _name) {
		movieState_ = MovieState.INITIALIZING;
		// PLAYING here means the plugin was found and called, not that the movie itself started.
		movieState_ = Call(_method, _name) ? MovieState.PLAYING : MovieState.INITIALIZATION_FAILED;
	}

	/// <summary>
	/// False when the device has no player plugin.
	/// </summary>
	private static bool Call(string _method, params object[] _args) {
		// The plugin is looked up on each call until one is found, then kept in plugin_.
		if (plugin_ == null) {
			using (AndroidJavaClass pluginClass = new AndroidJavaClass("com.solvavo.unityandroidmassmovieplayer.MassMoviePlayer")) {
				plugin_ = pluginClass.CallStatic<AndroidJavaObject>("instance");
			}
			if (plugin_ == null)
				return false;
		}
		plugin_.Call(_method, _args);
		return true;
	}
}
