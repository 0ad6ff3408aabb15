/*
 * Shows a reward popup that slides from y -7 up to 0 while the background fades in, then plays
 * back out. Each Show method fills title and text from localized tables, resets Lerp, Quaked and
 * RevardClaimed, and activates the object; Update derives position and fade from Lerp and fires
 * Quake once per show. The popup holds fully visible until RevardClaimed is set, then finishes and
 * deactivates itself.
 */
using UnityEngine;

public class Reward : MonoBehaviour {
	
	public ShowSummary Summary;
	
	public Transform Popup;
	public TextMesh Title;
	public TextLines Desc;
	public TextMesh RationsText;
	public SpriteRenderer Icon;
	public SpriteRenderer BG;
	
	float Lerp;
	
	public TextConfig LocText;
	
	public bool Active = false;
	
	public SummaryQuake Quake;
	bool Quaked;
	
	public bool RevardClaimed;
	
	public void ShowRevardItem(string name, Sprite icons, bool perk = false)
	{
		RationsText.gameObject.SetActive(false);
		Desc.gameObject.SetActive(true);
		
		gameObject.SetActive(true);
		Active = true;
		Lerp = 0;
		BG.color = new Color(1, 1, 1, 0);
		Popup.localPosition = Vector3.up * -7;
		Icon.sprite = icons; 
		if(perk)
		{
			Title.text = LocText.Menu[LocText.LangId].Texts[42];
			// The "#" in the template is replaced with the item name.
			Desc.String = LocText.Menu[LocText.LangId].Texts[43].Replace("#", name);
			Desc.UpdateText();
		}
		else
		{
			Title.text = LocText.Menu[LocText.LangId].Texts[36];
			Desc.String = LocText.Menu[LocText.LangId].Texts[37].Replace("#", name);
			Desc.UpdateText();
		}
		RevardClaimed = false;
		Quaked = false;
		
	}
	
	public void ShowRevardRations(int numer, Sprite icons)
	{
		RationsText.gameObject.SetActive(true);
		Desc.gameObject.SetActive(false);
		
		gameObject.SetActive(true);
		Active = true;
		Lerp = 0;
		BG.color = new Color(1, 1, 1, 0);
		Popup.localPosition = Vector3.up * -7;
		Icon.sprite = icons; 
		Title.text = LocText.Menu[LocText.LangId].Texts[38];
		RationsText.text = LocText.Menu[LocText.LangId].Texts[39].Replace("#", "+"+numer);
		RevardClaimed = false;
		Quaked = false;
	}
	
	public void ShowRevardPage(int numer, int numer2 = 0)
	{
		RationsText.gameObject.SetActive(false);
		Desc.gameObject.SetActive(true);
		
		gameObject.SetActive(true);
		Active = true;
		Lerp = 0;
		BG.color = new Color(1, 1, 1, 0);
		Popup.localPosition = Vector3.up * -7;
		Title.text = LocText.Menu[LocText.LangId].Texts[40];
		if(numer2>0)
			Desc.String = LocText.Menu[LocText.LangId].Texts[48].Replace("#", numer+string.Empty).Replace("@", numer2+string.Empty);
		else
			Desc.String = LocText.Menu[LocText.LangId].Texts[47].Replace("#", numer+string.Empty);
		Desc.UpdateText();
		
		RevardClaimed = false;
		Quaked = false;
	}
	
	public void ShowRevardBoss(int numer, int coins, Sprite icons)
	{
		RationsText.gameObject.SetActive(true);
		Desc.gameObject.SetActive(false);
		
		gameObject.SetActive(true);
		Active = true;
		Lerp = 0;
		BG.color = new Color(1, 1, 1, 0);
		Popup.localPosition = Vector3.up * -7;
		Icon.sprite = icons;
		// numer offsets the title index, so numer 0 reads Ingame text 5.
		Title.text = LocText.Ingame[LocText.LangId].Texts[5+numer];
		RationsText.text = "+"+coins;
		RevardClaimed = false;
		Quaked = false;
	}
	
	/// <summary>
	/// Hides the visuals at once; with Lerp at 1 and RevardClaimed set, the next Update pushes Lerp
	/// past 1 and deactivates the object.
	/// </summary>
	public void ForceEnd()
	{
		Lerp = 1;
		BG.color = new Color(1, 1, 1, 0);
		Popup.localPosition = Vector3.up * -7;
		Quaked = true;
		RevardClaimed = true;
	}
	
	/// <summary>
	/// Leaves 0.02 of progress, about 0.4 s at the Update rate, so the popup fades out quickly
	/// before Update hides it.
	/// </summary>
	public void Skip()
	{
		RevardClaimed = true;
		Lerp = 0.98f;
		Quaked = true;
	}
	
	void Update () {
		// Lerp grows 0.05 per second; while unclaimed, any value past 0.3 is pinned at 0.5,
		// holding the popup open.
		Lerp += Time.deltaTime * 0.05f;
		
		if(Lerp > 0.3f && !RevardClaimed)
		{
			Lerp = 0.5f;
		}
		
		// sin(pi * Lerp) times 25 saturates at 1 once Lerp passes about 0.013, so fading in or out
		// takes roughly 0.25 s; at Lerp 0.005 it gives about 0.39.
		float lerp = Mathf.Sin(Mathf.Clamp01(Lerp) * Mathf.PI);
		lerp = Mathf.Clamp01(lerp * 25);
		
		// Fires Quake once per show, when Lerp passes 0.02, about 0.4 s in.
		if(Lerp > 0.02f && !Quaked)
		{
			Quaked = true;
			Quake.Quake();
		}
		
		BG.color = new Color(1, 1, 1, Mathf.SmoothStep(0,1,lerp));
		Popup.localPosition = Vector3.up * Mathf.Lerp(-7, 0, Mathf.SmoothStep(0,1,lerp));
		
		if(Lerp > 1)
		{
			Active = false;
			BG.color = new Color(1,1,1,0);
			RevardClaimed = true;
			gameObject.SetActive(false);
		}
	}
}
