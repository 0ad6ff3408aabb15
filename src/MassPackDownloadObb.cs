using UnityEngine;
using System.Collections;

/// <summary>
/// Runs at the boot scene: on Android builds it makes sure the main expansion file exists, then
/// loads nextSceneName_.
/// </summary>
public class MassPackDownloadObb : MonoBehaviour {
	
	public string nextSceneName_;

	public MassPackConfig massPackConfig_;
	
	private string expPath;
	
	// Use this for initialization
	void Start () {
		CheckStartDownload();
	}
	
	/**
	 * CheckStartDownload
	 * This checks if the application is running on Android devicem and the OBB files exist.
	 * If it does, start the next level, otherwise starts the Download
	 */ 
	private void CheckStartDownload()
	{
		// Both the runtime and the configured build platform must be Android, so Amazon builds and
		// the editor skip straight ahead.
		if (Application.platform == RuntimePlatform.Android && massPackConfig_.buildPlatform_ == MassPackConfig.BuildPlatform.ANDROID) {
			//if we can fetch the download from google
			if (StartObbDownload() == true) {
				StartCoroutine(LoadNextSceneAfterObb());	
			} else {
				//Must because of android plugin
				StartNextScene();	
			}
		} else {
			StartNextScene();
		}
	}
	
	/// <summary>
	/// Returns true only when a download was started. A present file, a non-Android runtime or a
	/// missing storage path returns false, so the caller loads the next scene.
	/// </summary>
	private bool StartObbDownload() {
		//obb
		GooglePlayDownloaderData.BASE64_PUBLIC_KEY = massPackConfig_.AndroidObbKey_;
		if(!GooglePlayDownloader.RunningOnAndroid())
		{
			return false;
		}
		
		expPath = GooglePlayDownloader.GetExpansionFilePath ();
		if (expPath == null) {
			//PLEASE CHECK IF YOU ARE RUNNING ON ANDROID OR IF YOUR DEVICE IS CONNECTED
			return false;	
		} 
			
			
		string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
		bool isMainObbExist = true;
		if(mainPath == null){
			
			isMainObbExist = false;	
		}
		if(isMainObbExist == false)
		{
			GooglePlayDownloader.FetchOBB();
			return true;
		} 
		
		return false;
		
	}
	
	/**
	 * LoadNextSceneAfterObb
	 * This is a coroutine after the first initial start.
	 * it only starts the next game after the OBB is copied to the proper business
	 */ 
	protected IEnumerator LoadNextSceneAfterObb(){
		// Runs once after a short delay. If the file is still missing, a fetch starts again and
		// this coroutine is rescheduled, so the next scene loads once the file is present.
		yield return new WaitForSeconds(0.5f);   
		string mainPath = GooglePlayDownloader.GetMainOBBPath (expPath);
		if (mainPath == null) {
			CheckStartDownload();
		} else {
			StartNextScene ();
		}
	}
	
	/**
	 * StartNextScene
	 * This just loads the next scene. Like  Application.LoadLevel(1)
	 */ 
	private void StartNextScene(){
		Application.LoadLevel (nextSceneName_);
	}
}
