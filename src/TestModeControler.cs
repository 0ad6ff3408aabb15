using UnityEngine;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

/// <summary>
/// Shows or hides test objects from a saved "testmode" flag, and ChangeTestMode toggles it, both
/// only when Stats.DevelopmentMode is set. Toggling updates the button label and the objects, sets
/// "ForceDownloadConfig" to 1 and flushes the preferences.
/// </summary>
public class TestModeControler : MonoBehaviour {

    public PlayerStatistics Stats;

    public TextMesh ButtonText;
    public GameObject[] TestObjects;

	// Use this for initialization
	void Start () {
        // Without development mode the flag is forced back to 0 whatever was saved.
        if (PlayerPrefs.GetInt("testmode", 0) == 0 || !Stats.DevelopmentMode)
        {
            ButtonText.text = "Test mode: off";
            // This write in Start has no Flush of its own.
            PlayerPrefs.SetInt("testmode", 0);

            foreach (GameObject gm in TestObjects)
            {
                gm.SetActive(false);
            }

        }
        else
        {
            ButtonText.text = "Test mode: on";
            foreach (GameObject gm in TestObjects)
            {
                gm.SetActive(true);
            }
        }
	}


    public void ChangeTestMode()
    {
        // Outside development mode the toggle does nothing.
        if (!Stats.DevelopmentMode)
            return;

        if (PlayerPrefs.GetInt("testmode", 0) == 0)
        {
            // Both directions set ForceDownloadConfig to 1 along with the new testmode value.
            PlayerPrefs.SetInt("ForceDownloadConfig", 1);
            PlayerPrefs.SetInt("testmode", 1);
            ButtonText.text = "Test mode: on";
            foreach (GameObject gm in TestObjects)
            {
                gm.SetActive(true);
            }

        }
        else
        {
            PlayerPrefs.SetInt("testmode", 0);
            PlayerPrefs.SetInt("ForceDownloadConfig", 1);
            ButtonText.text = "Test mode: off";
            foreach (GameObject gm in TestObjects)
            {
                gm.SetActive(false);
            }
        }
        // Flush commits the values set above in one step.
        PlayerPrefs.Flush();
    }
}
