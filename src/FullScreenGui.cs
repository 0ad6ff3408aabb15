using UnityEngine;

public class FullScreenGui : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        // Stretches the GUI texture to the screen size at start only; later resizes are not
        // followed.
        guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
	}
}
