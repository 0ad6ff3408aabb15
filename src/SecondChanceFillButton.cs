/*
 * Slides Mask along x from Width at proc 0 to 0 at proc 1, with z fixed at -0.39, and passes the
 * same fill to every Connected button; enabling resets it to 0.
 */
using UnityEngine;

public class SecondChanceFillButton : MonoBehaviour {

	public Transform Mask;
	public SecondChanceFillButton[] Connected;
	
	public float Width = 5.124f;
	
	void OnEnable()
	{
		ChangeFill(0);
	}
	
	public void ChangeFill(float proc = 0)
	{
		Mask.localPosition = Vector3.right * Mathf.Lerp(Width, 0, proc) + Vector3.forward * -0.39f;
		if(Connected.Length > 0)
			foreach(SecondChanceFillButton button in Connected)
				button.ChangeFill(proc);
	}
}
