/*
 * Startup flow: Start, then the optional patcher, then PlayMovie, then StartPreload after 0.1 s.
 * PatcherError and TryAgain form a retry loop around the patcher. State passes between launches
 * through PlayerPrefs. "SavedQuality" keeps the chosen quality plus one, "DevicePower" keeps the
 * computed device score, "GameStart" gates the intro, and "IngoreMovie" records whether it was
 * skipped.
 */
using UnityEngine;

/// <summary>
/// Boot screen. It sets the quality level and resolution for the device, runs the patcher where
/// the platform has it on, then either plays the intro movie (first launch) or skips it, and loads
/// the "preload" scene.
/// </summary>
public class Logo : MonoBehaviour {
	public GameObject NextRun, Progress, Failed;
	public TextMesh DownloadProgress;


	// Use this for initialization
	void Start () {
		// Enabled before any key is read or written below, so every access in this scene uses the
		// same setting.
		PreviewLabs.PlayerPrefs.EnableEncryption(true);
		// Quality must be chosen before the patcher and PlayMovie, because the scene load starts
		// 0.1 s after PlayMovie runs; the patcher calls PlayMovie once it succeeds.
		ChangeQualityIenum();
		if(MassPack.IsPatcherEnabled())
			MassPack.PatcherRun(0, PlayMovie, PatcherError, EventMassPackPatcherRunProgress);
		else
			PlayMovie();
	}

	/// <summary>
	/// Swaps the progress display for the failure panel. TryAgain reverses this.
	/// </summary>
	void PatcherError(int _errorCode)
	{
		Progress.SetActive(false);
		Failed.SetActive(true);
		
		Debug.Log("Error: " + _errorCode);
	}
	
	/// <summary>
	/// Restores the progress UI and sets timeScale back to 1, then reruns the patcher with the same
	/// three callbacks.
	/// </summary>
	public void TryAgain()
	{
		NextRun.SetActive(true);
		Progress.SetActive(true);
		Failed.SetActive(false);
		
		Time.timeScale = 1.0f;
		
		MassPack.PatcherRun(0, PlayMovie, PatcherError, EventMassPackPatcherRunProgress);
	}
	
	void EventMassPackPatcherRunProgress(float _progress)
	{
		// Progress arrives as 0..1 and is truncated to a whole percent, so 0.456 shows "45%".
		DownloadProgress.text = ((int)(_progress*100.0f)) + "%";
	}
	
	void PlayMovie()
	{
		Progress.SetActive(false);
		Failed.SetActive(false);
		
		// A stored "GameStart" of 0 is treated as first launch, so the intro plays.
		if(PreviewLabs.PlayerPrefs.GetInt("GameStart", 0)==0) {
			PreviewLabs.PlayerPrefs.SetInt("IngoreMovie", 0);
			NextRun.SetActive(false);
			
			bool PlayMovieTest = false;
			// If starting the movie throws, the error is logged and the loading overlay is
			// skipped, but the preload scene still loads.
			try
			{
				PlayMovieCorridor.PlayIntroMovie();
				PlayMovieTest = true;
			}
			catch (System.Exception e)
			{
				PlayMovieTest = false;
				Debug.Log(e.ToString());
			}
			
			if(PlayMovieTest)
				PlayMovieCorridor.ShowMovieLoading();
			
			Invoke("StartPreload", 0.1f);
		}
		else {
			NextRun.SetActive(true);
			PreviewLabs.PlayerPrefs.SetInt("IngoreMovie", 1);
			
			Invoke("StartPreload", 0.1f);
		}
	}
	
	void StartPreload()
	{
		Application.LoadLevel("preload");
	}
	
	/// <summary>
	/// Losing focus pauses a movie that is still playing and stops it otherwise. Regaining focus
	/// resumes a paused, unfinished movie and stops it otherwise.
	/// </summary>
	void OnApplicationFocus(bool focusStatus) {
		if(!focusStatus)
		{
			if(PlayMovieCorridor.IsMoviePlaying() && !PlayMovieCorridor.MovieFinished())
				PlayMovieCorridor.PauseMovie();
			else
				PlayMovieCorridor.StopMovie();
		}
		else
		{
			if(PlayMovieCorridor.IsMoviePaused() && !PlayMovieCorridor.MovieFinished())
				PlayMovieCorridor.ResumeMovie();
			else
				PlayMovieCorridor.StopMovie();
		}
	}
	
	void ChangeQualityIenum()
	{
		// "SavedQuality" holds the level plus one, so 0 means none chosen yet and the device is
		// scored.
		if(PreviewLabs.PlayerPrefs.GetInt("SavedQuality", 0)==0)
		{
			int graphicLevel = SystemInfo.graphicsShaderLevel;
			int graphicPixelFilrate = SystemInfo.graphicsPixelFillrate;
			int graphicsMemory = SystemInfo.graphicsMemorySize;
			int processors = SystemInfo.processorCount;
			
			// The score starts from a fixed base of 1000 and is then scaled. For example, shader
			// level 30, 4 cores and 512 MB give 1000 × 2 × 4 × 2 = 16000, which selects quality 2.
			graphicPixelFilrate = 1000;
			
			if(graphicLevel>=30)
				graphicPixelFilrate *=2;
			
			graphicPixelFilrate *=processors;
			
			if(graphicsMemory>=300)
				graphicPixelFilrate *=2;
			else if(graphicsMemory<250)
				graphicPixelFilrate /=2;
			
			Debug.Log("device pover: " + graphicPixelFilrate);
			Debug.Log(graphicLevel + ", " + graphicsMemory + ", " + processors + ", " + (SystemInfo.supportsRenderTextures&&SystemInfo.supportsImageEffects));
			
			PreviewLabs.PlayerPrefs.SetInt("DevicePower", graphicPixelFilrate);
			
			// Devices without render textures or image effects get level 0 whatever their score.
			// Otherwise a score of 10000 or more gets 2, 4000 or less gets 0, and anything between
			// gets 1.
			if(!SystemInfo.supportsRenderTextures||!SystemInfo.supportsImageEffects)
				ChangeQuality(0);
			else if(graphicPixelFilrate>=10000)
				ChangeQuality(2);
			else if(graphicPixelFilrate<=4000)
				ChangeQuality(0);
			else
				ChangeQuality(1);
		}
		else
			ChangeQuality(PreviewLabs.PlayerPrefs.GetInt("SavedQuality", 0)-1);
			
		camera.enabled = true;
		
		Shader.WarmupAllShaders();
		Shader.globalMaximumLOD = 1000;
	}
	
	void ChangeQuality(int id)
	{
		// Saves the level plus one, so the next launch skips scoring and reuses it.
		PreviewLabs.PlayerPrefs.SetInt("SavedQuality", id+1);
		
		QualitySettings.SetQualityLevel(id);
		
		SetAndroidResolution(id);
	}
	
	/// <summary>
	/// Only runs when dpi is known and quality is below 2. It sorts the screen by diagonal in
	/// inches and scales the width down to a fixed step, keeping the aspect ratio. For example,
	/// 1080×1920 at 480 dpi is about 2.25×4 in, giving a 4.59 in diagonal, so it counts as a phone.
	/// Its width of at least 720 then gives 720 × 1920/1.5 = 720×1280.
	/// </summary>
	void SetAndroidResolution(int HoldIdQuality)
	{
		if(Screen.dpi>0f&&HoldIdQuality<2)
		{
			
			float ScreenWidth = Screen.width/Screen.dpi;
			float ScreenHeight = Screen.height/Screen.dpi;
			float ScreenSize = Mathf.Sqrt(Mathf.Pow(ScreenWidth, 2)+Mathf.Pow(ScreenHeight, 2));
			
			Debug.Log("Screen: " + ScreenSize + ", height: " + Screen.height);
			
			int ScrWidth = Screen.width;
			int ScrHeight = Screen.height;
			
			if(ScreenSize>6.6f)
			{
				Debug.Log("tablet");
				
				if(Screen.width>1080)
				{
					ScrWidth = 1080;
					ScrHeight = (int)((Screen.height/(Screen.width/1080f)));
				}
				else if(Screen.width>=768)
				{
					ScrWidth = 768;
					ScrHeight = (int)((Screen.height/(Screen.width/768f)));
				}
				else if(Screen.width>=640)
				{
					ScrWidth = 640;
					ScrHeight = (int)((Screen.height/(Screen.width/640f)));
				}
				else
				{
					ScrWidth = 480;
					ScrHeight = (int)((Screen.height/(Screen.width/480f)));
				}
			}
			else if(ScreenSize>5.2f)
			{
				Debug.Log("phablet");
				
				if(Screen.width>=1200)
				{
					ScrWidth = 1080;
					ScrHeight = (int)((Screen.height/(Screen.width/1080f)));
				}
				else if(Screen.width>=768)
				{
					ScrWidth = 768;
					ScrHeight = (int)((Screen.height/(Screen.width/768f)));
				}
				else
				{
					ScrWidth = 640;
					ScrHeight = (int)((Screen.height/(Screen.width/640f)));
				}
			}
			else
			{
				Debug.Log("phone");
				
				if(Screen.width>=1200)
				{
					ScrWidth = 900;
					ScrHeight = (int)((Screen.height/(Screen.width/900f)));
				}
				else if(Screen.width>=720)
				{
					ScrWidth = 720;
					ScrHeight = (int)((Screen.height/(Screen.width/720f)));
				}
				else if(Screen.width>=640)
				{
					ScrWidth = 640;
					ScrHeight = (int)((Screen.height/(Screen.width/640f)));
				}
				else
				{
					ScrWidth = 480;
					ScrHeight = (int)((Screen.height/(Screen.width/480f)));
				}
			}
			
			Debug.Log(ScrWidth + "x" + ScrHeight);
			
			Screen.SetResolution(ScrWidth, ScrHeight, true);
		}
		else if(Screen.width>1080)
			Screen.SetResolution(1080, (int)((Screen.height/(Screen.width/1080f))), true);
		else
			Screen.SetResolution(Screen.width, Screen.height, true);
	}
}
