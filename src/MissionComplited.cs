/*
 * Plays a mission-complete banner. ShowMissionComplited sets the text and icon, plays the sound at
 * the saved SFX volume, and hides the info bar and boss notice. Update then animates the banner
 * for 2.8 seconds of game time before deactivating the object. ForceHide jumps to the end state at
 * once.
 */
using UnityEngine;

public class MissionComplited : MonoBehaviour
{
	public AudioSource Sound;
	
	private float Lerp;
	
	public SpriteRenderer Rend;
	public TextMesh Desc;
	
	public MissionInfoBar InfoBar;
	public BossKilledNotify BossKilled;

	void Update ()
	{
		// Scaled deltaTime means the banner freezes while Time.timeScale is 0.
		Lerp += Time.deltaTime;
		
		// In the first 0.5 s the banner rises from y −8 to −5.76. From 0.5 s the icon shrinks from
		// 3x to 1x over 0.5 s while fading in over about 0.33 s.
		if (Lerp <= 2.0f)
		{
			transform.localPosition = Vector3.up * Mathf.Lerp(-8.0f, -5.76f, Mathf.SmoothStep(0.0f, 1.0f, Lerp * 2.0f));
		
			Rend.transform.localScale = Vector3.Lerp(Vector3.one * 3.0f, Vector3.one, Mathf.SmoothStep(0.0f, 1.0f, (Lerp - 0.5f) * 2.0f));
			Rend.color = new Color(1.0f, 1.0f, 1.0f, Mathf.Lerp(0.0f, 1.0f, Mathf.SmoothStep(0.0f, 1.0f, (Lerp - 0.5f) * 3.0f)));
		}
		else
		{
			// From 2 s the banner slides back down to −8 over 0.5 s, and the object deactivates at
			// 2.8 s.
			transform.localPosition = Vector3.up * Mathf.Lerp(-8.0f, -5.76f, Mathf.SmoothStep(1.0f, 0.0f, (Lerp - 2.0f) * 2.0f));
			
			if (Lerp >= 2.8f)
			{
				gameObject.SetActive(false);
			}
		}
	}
	
	public void ShowMissionComplited(string name, Sprite icon)
	{
		Lerp = 0.0f;
		gameObject.SetActive(true);

		Rend.transform.localScale = Vector3.one * 3.0f;
		Rend.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		Desc.text = name;
		Rend.sprite = icon;
		
		Sound.volume = PreviewLabs.PlayerPrefs.GetFloat("SFX", 1.0f);
		Sound.Play();
		
		InfoBar.Hide();
		BossKilled.HideIfActive();
	}
	
	public void ForceHide()
	{
		// A Lerp of 3 is past every phase end, so the icon settles at scale 1 and full alpha.
		Lerp = 3.0f;
		
		Rend.transform.localScale = Vector3.Lerp(Vector3.one * 3.0f, Vector3.one, Mathf.SmoothStep(0.0f, 1.0f, (Lerp - 0.5f) * 2.0f));
		Rend.color = new Color(1.0f, 1.0f, 1.0f, Mathf.Lerp(0.0f, 1.0f, Mathf.SmoothStep(0.0f, 1.0f, (Lerp - 0.5f) * 3.0f)));
		transform.localPosition = Vector3.up * -8.0f;
		
		gameObject.SetActive(false);
	}
}
