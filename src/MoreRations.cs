/*
 * Shows the saved Coins count in a TextMesh and animates the displayed number between values with
 * a repeating 0.02 s Invoke. It plays menu sound 17 on a rise and 13 on a fall. The text ends on
 * LocalCount plus Diference. Each animation start cancels the previous one.
 */
using UnityEngine;

public class MoreRations : MonoBehaviour
{
	public TextMesh Tex;
	public bool     IgnoreOnEnable;
	
	private int LocalCount;
	/// <summary>
	/// Offset added to the saved coin count; it carries over between AnimateToDiference calls
	/// unless FromZero clears it.
	/// </summary>
	private int Diference;
	
	private int LastCount;
	
	private float Lerp;
	
	public SoundManager SfxManager;
	private bool SoundPlayed;
	
	void OnEnable ()
	{
		if (IgnoreOnEnable)
			return;
		
		UpdateCoins();
	}
	
	public void UpdateCoins()
	{
		CancelInvoke();
		LocalCount = PreviewLabs.PlayerPrefs.GetInt("Coins", 0);
		Tex.text = "" + LocalCount;
	}
	public void UpdateForceCoins(int count)
	{
		CancelInvoke();
		LocalCount = count;
		Tex.text = "" + LocalCount;
	}
	
	public void AnimateToDiference(int dif, bool FromZero = false)
	{
		CancelInvoke();
		
		if (FromZero)
			Diference = 0;
		
		// Starts from the previous target, so an interrupted animation jumps from that target
		// rather than from the number on screen. Example: saved coins 100, Diference 0, dif −30
		// animates 100 to 70 and plays sound 13.
		LastCount = LocalCount + Diference;
		LocalCount = PreviewLabs.PlayerPrefs.GetInt("Coins", 0);
		
		Diference = dif;
		Lerp = 0;
		
		if (LocalCount + Diference > LastCount)
		{
			SfxManager.PlayMenu(17);
		}
		else if (LocalCount + Diference < LastCount)
		{
			SfxManager.PlayMenu(13);
		}
		
		InvokeRepeating("AnimateDiference", 0.02f, 0.02f);
	}
	
	public void AnimateToValue(int from, int to)
	{
		CancelInvoke();
		
		LastCount = from;
		LocalCount = to;
		
		Diference = 0;
		Lerp = 0;
		
		if (to > from)
		{
			SfxManager.PlayMenu(17);
		}
		else if (to < from)
		{
			SfxManager.PlayMenu(13);
		}
		
		InvokeRepeating("AnimateDiference", 0.02f, 0.02f);
	}
	
	private void AnimateDiference()
	{
		// At 0.04 per tick the animation takes 25 ticks, about 0.5 s, eased by SmoothStep; the int
		// cast truncates toward zero.
		Lerp += 0.04f;
				
		Tex.text = "" + (int) Mathf.Lerp(LastCount, LocalCount + Diference, Mathf.SmoothStep(0.0f, 1.0f, Lerp));
		
		if (Lerp >= 1.0f)
		{
			CancelInvoke();
		}
	}
	
	public void AnimateToCurrent()
	{
		CancelInvoke();

		// The target is the saved count, re-read every tick, so changes made during the animation
		// are followed.
		LastCount = LocalCount;
		LocalCount = PreviewLabs.PlayerPrefs.GetInt("Coins", 0);

		SoundPlayed = false;
		
		Tex.text = "" + LocalCount;
		Lerp = 0;
		
		InvokeRepeating("AnimateCurrent", 0.02f, 0.02f);
	}

	private void AnimateCurrent()
	{
		Lerp += 0.04f;
		
		Tex.text = "" + (int) Mathf.Lerp(LastCount, (float) PreviewLabs.PlayerPrefs.GetInt("Coins", 0), Mathf.SmoothStep(0.0f, 1.0f, Lerp));
		
		// The sound waits until Lerp passes 0.1, which happens on the third tick.
		if (!SoundPlayed && Lerp > 0.1f)
		{
			SoundPlayed = true;
			if (LastCount < PreviewLabs.PlayerPrefs.GetInt("Coins", 0))
			{
				SfxManager.PlayMenu(17);
			}
			else if (LastCount > PreviewLabs.PlayerPrefs.GetInt("Coins", 0))
			{
				SfxManager.PlayMenu(13);
			}
		}
		
		if (Lerp >= 1.0f)
		{
			CancelInvoke();
			// UpdateCoins snaps the text to the exact saved value.
			UpdateCoins();
		}
	}
}
