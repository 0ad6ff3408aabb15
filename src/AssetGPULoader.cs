/*
 * Camera-holding object that deactivates itself at Start; Preload turns the camera and object back
 * on, and EndPreload hides it again.
 */
using UnityEngine;

public class AssetGPULoader : MonoBehaviour {

    void Awake()
    {
        camera.enabled = true;
    }

	// Use this for initialization
	void Start () {
        gameObject.SetActive(false);
	}

    public void Preload()
    {
        camera.enabled = true;
        gameObject.SetActive(true);
    }

    public void EndPreload()
    {
        gameObject.SetActive(false);
    }
}
