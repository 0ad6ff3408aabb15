/*
 * Runs once at startup. It reads a stored flag that skips the loading movie, initialises MassPack
 * and MassPackCorridor, resets the time scale and keeps the screen awake. It then waits for
 * DownloadConfig.Download before loading the runner scene asynchronously. While that scene loads,
 * LoadLevel shows the movie unless it is skipped and stretches LoadingMesh by progress, and
 * OnApplicationFocus pauses or resumes that movie.
 */
using UnityEngine;
using System.Collections;

public class Preload : MonoBehaviour {
		
	private AsyncOperation async; // When assigned, load is in progress.
	
	private bool doneLoadingScene;
	
	public Transform LoadingMesh;
	
	private int LoadedProcent;
	
	public bool LoadReady;
	
	public LoadYamlStoryConfig DownloadConfig;
	
	private bool IgnoreMovie = false;

	public GameObject ToHide;
	
	public bool VideoHasPlayed;
	
	public GameObject LoadIcon;
	
	public GameObject DownloadingIcon;
	
	public TextMesh DownloadingProcent;

	private IEnumerator Start(){
		
		Debug.Log("game start: " + PreviewLabs.PlayerPrefs.GetInt("GameStart",0));

		// Any positive stored value skips the movie and makes OnApplicationFocus ignore focus
		// changes.
		if (PreviewLabs.PlayerPrefs.GetInt("IngoreMovie", 0) > 0)
		{
			IgnoreMovie = true;
		}
		
		MassPack.Initialization();
		MassPackCorridor.Initialization();
		
		Time.timeScale = 1;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		PreviewLabs.PlayerPrefs.SetInt("NewArmorySesion", 1);
		
		// The scene load waits for the config download, as the scene switch would end it.
		yield return StartCoroutine(DownloadConfig.Download());
		StartCoroutine(LoadLevel("runner"));
	}

	void FinishLoadBandle(){
		
		DownloadingIcon.SetActive(false);
		
		LoadReady = false;
		
		Time.timeScale = 1;
		
		StartCoroutine(LoadLevel("runner"));
	}
	
	void CountEndMovie(){
	
	
	}

	IEnumerator LoadLevel(string screenToLoad) {

		yield return null;

		camera.backgroundColor = Color.black;
		
		ToHide.SetActive(true);

		if(IgnoreMovie == false)
		{			
			PlayMovieCorridor.ShowMovieLoading();
		}
		async = Application.LoadLevelAsync(screenToLoad);
		async.allowSceneActivation = true;
		
		float procent = 0;
		
		while( procent < 100 ) {
			
			if (PlayMovieCorridor.MovieFailed())
			{
				PlayMovieCorridor.HideMovieSkip();
				PlayMovieCorridor.StopMovie();
			}
			
			procent = async.progress * 100.5f;
			
			// LoadedProcent only rises, so the bar never shrinks; e.g. a progress of 0.5 gives
			// 50.25, stored as 50.
			if( LoadedProcent < (int)Mathf.Clamp(procent, 0, 100) ){
				LoadedProcent = (int)Mathf.Clamp(procent, 0, 100);
			}

			// Bar width runs from 0.5 at 0% to 2.1 at 100%.
			LoadingMesh.localScale = new Vector3(0.5f + 1.6f *((float)LoadedProcent / 100), 1, 1);
			yield return null;

		}
				
		yield return null;

	}
	
	void OnApplicationFocus(bool focusStatus){
		
		if (IgnoreMovie)
			return;
		
		// Losing focus pauses a movie that is still running and stops it otherwise. Regaining
		// focus resumes only a paused, unfinished movie.
		if(focusStatus == false)
		{			
			if(PlayMovieCorridor.IsMoviePlaying() == true && PlayMovieCorridor.MovieFinished() == false)
			{
				PlayMovieCorridor.PauseMovie();
			}
			else
			{
				PlayMovieCorridor.StopMovie();
			}
		}
		else
		{
			if(PlayMovieCorridor.IsMoviePaused() == true && PlayMovieCorridor.MovieFinished() == false)
			{
				PlayMovieCorridor.ResumeMovie();
			}
			else
			{
				PlayMovieCorridor.StopMovie();
			}
		}
	}
}
