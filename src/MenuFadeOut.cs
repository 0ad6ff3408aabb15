/*
 * Fades the HUD blackness texture to full black, then runs a named menu function, re-enables the
 * HUD camera and overlay, and removes itself. Nothing happens until something lowers Count to 20
 * or below; from then on Count falls by twice Menu.RealDeltaTime each frame.
 */
using UnityEngine;

public class MenuFadeOut : MonoBehaviour
{
	public Menu MenuBeh;
	
	public string function;
	public float Count = 100.0f;
	
	private void OnEnable()
	{
		Count = 100.0f;
	}

	void Update ()
	{
		if (Count > 20.0f)
			return;
		
		Count -= MenuBeh.RealDeltaTime * 2.0f;
		
		// Alpha is sin(clamp01(0.5 − Count)·π): 0 while Count ≥ 0.5, rising to 1 as Count reaches
		// 0.
		MenuBeh.HUD.BlacknessTexture.color = new Color(0.0f, 0.0f, 0.0f, Mathf.Sin(Mathf.Clamp01(0.5f - Count) * Mathf.PI));
		if (Count <= 0.0f)
		{
			MenuBeh.Animating = false;
			MenuBeh.RunFunction(function);
			MenuBeh.HUD.HUDCamera.enabled = true;
			MenuBeh.HUD.OverLay.enabled = true;
			Destroy(this);
		}
	}
}
