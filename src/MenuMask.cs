/*
 * On enable, sizes a mask to a fraction of the HUD camera's visible width. If Left or Right is
 * set, it also shifts the mask by half its x scale toward that side.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MenuMask : MonoBehaviour
{
	public Camera HudCamera;
	private float ScreenSize;
	
	public bool Left;
	public bool Right;
	
	public float Size = 1.0f;
	
	private void OnEnable ()
	{
		if (Screen.width <= 0)
			return;

		if (!HudCamera)
			return;
		
		// Uses the same width measurement as the menu background; a Size of 0.5 on a 10.24-unit
		// screen gives an x scale of 1.
		ScreenSize = HudCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0.0f, 0.0f)).x - HudCamera.ScreenToWorldPoint(new Vector3(0.0f, 0.0f, 0.0f)).x;
		transform.localScale = new Vector3(ScreenSize * Size / 5.12f,
		                                   transform.localScale.y,
		                                   transform.localScale.z);
		// Left takes precedence when both flags are set, and with neither the position is left
		// alone.
		if (Left)
		{
			transform.localPosition = new Vector3(transform.localScale.x / 2.0f, transform.localPosition.y, transform.localPosition.z);
		}
		else if (Right)
		{
			transform.localPosition = new Vector3(-transform.localScale.x / 2.0f, transform.localPosition.y, transform.localPosition.z);
		}
	}
}
