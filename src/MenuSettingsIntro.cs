/*
 * Watches a movie started through PlayMovieCorridor while this object is active. Two seconds after
 * enabling, it closes if the movie is not playing or has failed. It also closes on any application
 * focus change. Closing stops the movie, deactivates the object, releases the menu's special
 * buttons 6 and 7 and refreshes the music volume.
 */
using UnityEngine;

public class MenuSettingsIntro : MonoBehaviour
{
	public Menu MenuBeh;
	
	private void OnEnable()
	{
		Invoke("CheckIfPlaying", 2.0f);
	}

	private void OnDisable()
	{
		// Drops the pending check, so each enable starts a fresh two-second wait.
		CancelInvoke();
	}
	
	private void CheckIfPlaying()
	{
		if (!PlayMovieCorridor.IsMoviePlaying() || PlayMovieCorridor.MovieFailed())
		{
			Debug.Log("Movie Show Failed");
			PlayMovieCorridor.StopMovie();
			gameObject.SetActive(false);
			
			MenuBeh.SpecialButtons[6].GetComponent<MenuButton>().ForceFree();
			MenuBeh.SpecialButtons[7].GetComponent<MenuButton>().ForceFree();
			MenuBeh.MusicMgr.UpdateVolume();
		}
	}
	
	private void OnApplicationFocus(bool focusStatus)
	{
		// Runs on both gaining and losing focus, because focusStatus is never checked.
		if (gameObject.activeSelf)
		{
			Debug.Log("Movie canceled");
			PlayMovieCorridor.StopMovie();
			gameObject.SetActive(false);
			
			MenuBeh.SpecialButtons[6].GetComponent<MenuButton>().ForceFree();
			MenuBeh.SpecialButtons[7].GetComponent<MenuButton>().ForceFree();
			MenuBeh.MusicMgr.UpdateVolume();
		}
	}
}
