/*
 * Slides a progress bar in and out using a repeating 0.02 s Invoke. Show activates the pivot and
 * raises it from one unit down to its origin, while Hide lowers it and deactivates it. UpdateBar
 * passes the fill fraction to a ScreenPos mask.
 */
using UnityEngine;

public class MissionInfoBar : MonoBehaviour
{
	public ScreenPos Mask;
	public Transform Pivot;
	public bool      Active;
	
	private float Lerp;

	public void UpdateBar(float procent)
	{
		Mask.PropLeftRight = procent;
		Mask.UpdatePos();
	}
	
	public void Show()
	{
		CancelInvoke();
		Pivot.gameObject.SetActive(true);
		Active = true;
		Lerp = 0.0f;
		InvokeRepeating("Moving", 0.02f, 0.02f);
	}
	public void Hide()
	{
		CancelInvoke();
		Active = false;
		// Hide always starts from the fully shown position, even if called during a slide-in.
		Lerp = 1.0f;
		InvokeRepeating("Moving", 0.02f, 0.02f);
	}

	private void Moving()
	{
		if (Active)
		{
			// At 0.06 per 0.02 s tick, a slide takes 17 ticks, about 0.34 s.
			Lerp += 0.06f;
		}
		else
		{
			Lerp -= 0.06f;
		}
		
		// A Lerp of 1 puts the pivot at its local origin, and 0 puts it one unit down.
		Pivot.localPosition = Vector3.down * (1.0f - Lerp);

		if (Active && Lerp >= 1.0f)
		{
			CancelInvoke();
		}
		else if (!Active && Lerp <= 0.0f)
		{
			CancelInvoke();
			Pivot.gameObject.SetActive(false);
		}
	}
	
	public void ForceHide()
	{
		CancelInvoke();
		Lerp = 0.0f;
		Pivot.localPosition = Vector3.down * (1.0f - Lerp);
		Pivot.gameObject.SetActive(false);
	}
}
