/*
 * On enable, fills the popup title and description from localized menu strings, replacing "#" with
 * a hero name picked by the saved GameEvent1IsSick index (default 0), then plays a warning sound
 * scaled by the saved SFX volume.
 */
using UnityEngine;

using System;
using PreviewLabs;

public class Event1Popup : MonoBehaviour {

	public StoryConfig Story;
	
	public Menu MenuBeh;
	
	public TextMesh Title;
	public TextLines Desc;

	public AudioSource WarningSound;
	
	void OnEnable(){
		string HeroName = MenuBeh.LocText.Hero[MenuBeh.LocText.LangId].Texts[0+PreviewLabs.PlayerPrefs.GetInt("GameEvent1IsSick", 0)];
		
		Desc.String = MenuBeh.LocText.Menu[MenuBeh.LocText.LangId].Texts[127].Replace("#", HeroName);
		Desc.UpdateText();
		
		Title.text = MenuBeh.LocText.Menu[MenuBeh.LocText.LangId].Texts[124].Replace("#", HeroName);
		
		WarningSound.volume = 1 * PreviewLabs.PlayerPrefs.GetFloat("SFX", 1);
		
		WarningSound.Play();
	}
}
