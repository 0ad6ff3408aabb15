/*
 * On enable, stretches a background to the HUD camera's visible width and moves its world x to the
 * screen's left edge.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MenuBg : MonoBehaviour
{
	public Camera HudCamera;
	private float ScreenSize;
	
	public Vector2 Scale;
	
	private void OnEnable ()
	{
		if (Screen.width <= 0)
			return;
		
		// Width in world units, taken as the x distance between the camera's points for screen x =
		// Screen.width and screen x = 0.
		ScreenSize = HudCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0.0f, 0.0f)).x - HudCamera.ScreenToWorldPoint(new Vector3(0.0f, 0.0f, 0.0f)).x;
		transform.position = new Vector3(HudCamera.ScreenToWorldPoint(new Vector3(0.0f, 0.0f, 0.0f)).x,
		                                 transform.position.y,
		                                 transform.position.z);
		// With a 10.24-unit visible width and Scale.x of 1, this gives an x scale of 2.
		transform.localScale = new Vector3(ScreenSize * Scale.x / 5.12f,
		                                   Scale.y,
		                                   1.0f);
	}
}
