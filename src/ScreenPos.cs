/*
 * Sets the object's local x to the left screen edge, the right edge, or a fraction PropLeftRight
 * between them as seen by HudCamera, measured relative to the camera's x while keeping y and z. It
 * runs on enable, in edit mode too, and whenever UpdatePos is called; Left takes precedence over
 * Right, and Right over Proportion. With no camera or a zero screen width nothing moves;
 * PropLeftRight 0.5 gives the midpoint.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScreenPos : MonoBehaviour {

	public Camera HudCamera;
	
	public bool Left;
	public bool Right;
	
	public bool Proportion;
	public float PropLeftRight;
	
	void OnEnable()
	{
		UpdatePos();
	}
	
	public void UpdatePos()
	{
		if(Screen.width <= 0 || !HudCamera)
			return;
		
		if(Left)
			transform.localPosition = new Vector3(HudCamera.ScreenToWorldPoint(new Vector3(0, 0, 0)).x - HudCamera.transform.position.x, transform.localPosition.y, transform.localPosition.z);
		else if(Right)
			transform.localPosition = new Vector3(HudCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x - HudCamera.transform.position.x, transform.localPosition.y, transform.localPosition.z);
		else if(Proportion)
			transform.localPosition = 
				Vector3.Lerp(new Vector3(HudCamera.ScreenToWorldPoint(new Vector3(0, 0, 0)).x - HudCamera.transform.position.x, transform.localPosition.y, transform.localPosition.z),
					new Vector3(HudCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x - HudCamera.transform.position.x, transform.localPosition.y, transform.localPosition.z), 
					PropLeftRight);
	}
}
