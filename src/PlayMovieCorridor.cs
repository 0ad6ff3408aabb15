/*
 * Wraps MassMoviePlayer in static calls for starting, pausing, resuming and stopping movies,
 * showing overlay images, and reading playback state as simple booleans. The start calls log the
 * name and reject null or empty names before handing off. The state helpers each switch over the
 * same MovieState values and return false for anything unlisted.
 */
using UnityEngine;

public class PlayMovieCorridor : MonoBehaviour {
	
	/// <summary>
	/// File names passed to the player by the logo and intro shortcuts.
	/// </summary>
	public const string LOGO_MOVIE = "MClogo.mp4";
	public const string INTRO_MOVIE = "CZintro.mp4";
	
	public static void PlayLogoMovie () {
        PlayMovie(LOGO_MOVIE);
    }

    public static void PlayIntroMovie () {
        PlayMovie(INTRO_MOVIE);
    }
	
	public static void PlayLogoMovieTapToSkip () {
        PlayMovieTapToSkip(LOGO_MOVIE);
    }

    public static void PlayIntroMovieTapToSkip () {
        PlayMovieTapToSkip(INTRO_MOVIE);
    }
	
	/// <summary>
	/// A null or empty name only logs an error and returns, so the player is never asked to start
	/// it.
	/// </summary>
	public static void PlayMovie (string _name) {
		if(string.IsNullOrEmpty(_name)) {
			Debug.Log("ERROR: Try to play movie: wrong name.");
			return;	
		}
		Debug.Log("Try to play movie: "+ _name);
		MassMoviePlayer.StartMovie(_name);
    }

    /// <summary>
    /// Same guard as PlayMovie, but starts through the player's tap-to-skip entry point.
    /// </summary>
    public static void PlayMovieTapToSkip (string _name) {
		if(string.IsNullOrEmpty(_name)) {
			Debug.Log("ERROR: Try to play movie: wrong name.");
			return;	
		}
		Debug.Log("Try to play movie: "+ _name);
		MassMoviePlayer.StartMovieTapToSkip(_name);
    }
	
	public static void PauseMovie () {
        MassMoviePlayer.PauseMovie();
    }

    public static void ResumeMovie () {
        MassMoviePlayer.ResumeMovie();
    }
	
	public static void StopMovie () {
        MassMoviePlayer.StopMovie();
    }
	
	public static void ShowMovieLoading()
	{
        // Unlike the skip and installing overlays, this shows its image without hiding any current
        // one first; all three pass the same layout arguments.
        MassMoviePlayer.ShowMovieImage("loading.png", 0.5f, 640, 960, 218, 43, 0.95f, 0.97f);
	}
	
	public static void ShowMovieSkip()
	{
		string locText = "taptoskip";
		// Hiding first leaves only this overlay on screen when another image was already shown.
		MassMoviePlayer.HideMovieImage();
		MassMoviePlayer.ShowMovieImage(locText + ".png", 0.5f, 640, 960, 218, 43, 0.95f, 0.97f);
	}
	
	public static void ShowMovieInstaling()
	{
		string locText = "instaling";
		MassMoviePlayer.HideMovieImage();
		MassMoviePlayer.ShowMovieImage(locText + ".png", 0.5f, 640, 960, 218, 43, 0.95f, 0.97f);
	}
	public static void HideMovieSkip()
	{
		MassMoviePlayer.HideMovieImage();
	}

    /// <summary>
    /// Paused still counts as playing, so this is true for PLAYING and PAUSED only.
    /// </summary>
    public static bool IsMoviePlaying () {
        MassMoviePlayer.MovieState state = MassMoviePlayer.GetMovieState();
        switch (state) {
            case MassMoviePlayer.MovieState.STOPPED: return false;
            case MassMoviePlayer.MovieState.INITIALIZING: return false;
            case MassMoviePlayer.MovieState.INITIALIZATION_FAILED: return false;
            case MassMoviePlayer.MovieState.PLAYING: return true;
            case MassMoviePlayer.MovieState.PAUSED: return true;
        }
        return false;
    }
    /// <summary>
    /// A failed initialization also counts as finished, so a wait on this ends even when the movie
    /// never starts; INITIALIZING is not finished.
    /// </summary>
    public static bool MovieFinished () {
        MassMoviePlayer.MovieState state = MassMoviePlayer.GetMovieState();
        switch (state) {
            case MassMoviePlayer.MovieState.STOPPED: return true;
            case MassMoviePlayer.MovieState.INITIALIZING: return false;
            case MassMoviePlayer.MovieState.INITIALIZATION_FAILED: return true;
            case MassMoviePlayer.MovieState.PLAYING: return false;
            case MassMoviePlayer.MovieState.PAUSED: return false;
        }
        return false;
    }
	/// <summary>
	/// True only for INITIALIZATION_FAILED, letting a caller tell a failed start from a normal stop
	/// when MovieFinished reports true.
	/// </summary>
	public static bool MovieFailed () {
        MassMoviePlayer.MovieState state = MassMoviePlayer.GetMovieState();
        switch (state) {
            case MassMoviePlayer.MovieState.STOPPED: return false;
            case MassMoviePlayer.MovieState.INITIALIZING: return false;
            case MassMoviePlayer.MovieState.INITIALIZATION_FAILED: return true;
            case MassMoviePlayer.MovieState.PLAYING: return false;
            case MassMoviePlayer.MovieState.PAUSED: return false;
        }
        return false;
    }
	

    /// <summary>
    /// True only in the PAUSED state.
    /// </summary>
    public static bool IsMoviePaused () {
        MassMoviePlayer.MovieState state = MassMoviePlayer.GetMovieState();
        switch (state) {
            case MassMoviePlayer.MovieState.STOPPED: return false;
            case MassMoviePlayer.MovieState.INITIALIZING: return false;
            case MassMoviePlayer.MovieState.INITIALIZATION_FAILED: return false;
            case MassMoviePlayer.MovieState.PLAYING: return false;
            case MassMoviePlayer.MovieState.PAUSED: return true;
        }
        return false;
    }
	
	/// <summary>
	/// Returns nothing; it only logs the current state name, and an unlisted state logs nothing.
	/// </summary>
	public static void GetMovieState () {
        MassMoviePlayer.MovieState state = MassMoviePlayer.GetMovieState();
        switch (state) {
            case MassMoviePlayer.MovieState.STOPPED: Debug.Log("Movie State: STOPPED"); break;
            case MassMoviePlayer.MovieState.INITIALIZING: Debug.Log("Movie State: INITIALIZING"); break;
            case MassMoviePlayer.MovieState.INITIALIZATION_FAILED: Debug.Log("Movie State: INITIALIZATION_FAILED"); break;
            case MassMoviePlayer.MovieState.PLAYING: Debug.Log("Movie State: PLAYING"); break;
            case MassMoviePlayer.MovieState.PAUSED:Debug.Log("Movie State: PAUSED"); break;
        }
    }
	
	/// <summary>
	/// True only when the overlay image state is SHOWN.
	/// </summary>
	public static bool GetMovieImageState () {
        MassMoviePlayer.MovieImageState state = MassMoviePlayer.GetMovieImageState();
        switch (state) {
            case MassMoviePlayer.MovieImageState.SHOWN: return true;
            case MassMoviePlayer.MovieImageState.HIDDEN: return false;
        }
		return false;
    }
	
}
