/*
 * Describes a clickable scene button: Function is the name handed to the HUD when the button is
 * clicked, and Press swaps between its pressed graphic and its base graphic.
 */
using UnityEngine;

public class GameplayButton : MonoBehaviour {
    public string Function;

    public GameObject Pressed;
    public GameObject Base;
    public bool HideBase = false;

    public bool IsTouchpad = false;

	// Use this for initialization
	void Start () {
        if (Pressed)
            Pressed.SetActive(false);
	}
	
    public void Press(bool Press) {

        // Presses are ignored while the time scale is below 0.5, for example when the game is
        // paused at 0.
        if (Time.timeScale < .5f)
            return;

        if (Press) {
            if (Pressed)
                Pressed.SetActive(true);
            // The base graphic is hidden and shown again only when HideBase is set.
            if (HideBase && Base)
                Base.SetActive(false);
        } else {
            if (Pressed)
                Pressed.SetActive(false);
            if (HideBase && Base)
                Base.SetActive(true);
        }
    }
}
