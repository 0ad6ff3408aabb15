/*
 * Drives Menu and its Hud in the runner scene. Each test opens a screen by HUD button or menu
 * function name, presses buttons through RunFunction and waits out close animations. It then
 * checks which Screens entries are active, the HUD's in-menu flag and what PlayerPrefs saved.
 * xUnit builds a new instance for each test, so each gets its own scene and save folder.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using PP = PreviewLabs.PlayerPrefs;

public class MenuTests
{
	readonly RunnerScene scene = new RunnerScene();
	/// <summary>
	/// A new folder per test instance keeps saves from carrying over between tests.
	/// </summary>
	readonly string saves = Path.Combine(Path.GetTempPath(), "menu-tests-" + Guid.NewGuid());
	readonly Hud hud;
	readonly Menu menu;

	public MenuTests()
	{
		Driver.Reset();
		Directory.CreateDirectory(saves);
		Application.persistentDataPath = saves;
		menu = scene.Menu();
		hud = menu.HUD;
		// The runner scene starts with the menu active; its Start hides it.
		menu.gameObject.SetActive(true);
		Driver.Frame();
	}

	/// <summary>
	/// Only for a close already under way: it first asserts that Animating is on, then allows up to
	/// 60 frames for it to end.
	/// </summary>
	void CloseAnimation()
	{
		Assert.True(menu.Animating);
		Assert.True(Driver.RunUntil(() => !menu.Animating, 60));
	}

	[Fact]
	public void SettingsCancelClosesTheScreenAfterItsAnimation()
	{
		hud.ButtonFunction("Tools");
		Assert.True(menu.gameObject.activeSelf);
		Assert.True(menu.Screens[2].activeInHierarchy);
		Assert.Equal(Menu.MenuState.Settings, menu.State);
		Assert.True(hud.InMenu);

		menu.RunFunction("SettingsCancel");
		Driver.Frame();
		// While the screen animates out it stays shown and presses are ignored.
		Assert.True(menu.Screens[2].activeInHierarchy);
		// This is pressed mid-animation and is expected to be dropped, so Screens[5] is still
		// inactive once the close ends.
		menu.RunFunction("SettingsAbout");
		CloseAnimation();
		Assert.False(menu.Screens[5].activeSelf);
		Assert.False(menu.Screens[2].activeSelf);
		Assert.False(menu.gameObject.activeSelf);
		Assert.False(hud.InMenu);
		Assert.Equal(1, menu.Player.NextCamPos);
	}

	[Fact]
	public void RateUsPopupClosesThroughEndClosePopup()
	{
		menu.RunFunction("SummaryRateUs");
		Assert.True(menu.Screens[19].activeInHierarchy);
		Assert.Equal(1, PP.GetInt("RateUsAsked"));

		// Answering No closes the popup and the whole menu; RateUsDone stays 0, while RateUsAsked
		// was already saved when the popup opened.
		menu.RunFunction("SummaryRateUsNo");
		CloseAnimation();
		Assert.False(menu.Screens[19].activeSelf);
		Assert.False(menu.gameObject.activeSelf);
		Assert.Equal(0, PP.GetInt("RateUsDone"));
	}

	[Fact]
	public void Event1PopupOkDarkensTheRoomAndKeepsTheMenuOpen()
	{
		// Screen 1 is opened under the popup, and it is the screen that stays shown after Ok
		// closes the popup.
		menu.OpenMenu(1, true);
		menu.ShowNotificationEvent1Popup();
		Assert.True(menu.Screens[21].activeInHierarchy);

		menu.RunFunction("Event1Ok");
		CloseAnimation();
		Assert.False(menu.Screens[21].activeSelf);
		Assert.True(menu.Screens[1].activeInHierarchy);
		// The room's darkened state is vignette 1 on and vignette 0 off.
		Assert.True(hud.VinieteSwitch.Vinietes[1].activeSelf);
		Assert.False(hud.VinieteSwitch.Vinietes[0].activeSelf);
	}

	[Fact]
	public void SettingsAreSavedToTheSaveFile()
	{
		// Sound starts at 0, so the 1 read back shows it was written during this test.
		PP.SetInt("Sound", 0);
		hud.ButtonFunction("Tools");
		menu.RunFunction("MusicOff");
		menu.RunFunction("SfxOff");
		Assert.Equal(0f, menu.SFXManager.SFXVolume);
		menu.RunFunction("SfxOn");
		// Quality button 0 is expected back as SavedQuality 1.
		menu.RunFunction("Quality0");
		menu.RunFunction("SettingsControlsInv");
		Assert.True(menu.Settings.MusicSelected[2].activeSelf);
		Assert.True(menu.Settings.MusicSelected[4].activeSelf);
		Assert.True(hud.InvertSwipes);
		Assert.Equal("Inversed", menu.SpecialText[0].text);
		menu.RunFunction("SettingsSave");
		CloseAnimation();

		// Read back from the file: point the saves elsewhere and back again.
		Application.persistentDataPath = saves + "-other";
		PP.GetInt("Sound");
		Application.persistentDataPath = saves;
		Assert.Equal(0f, PP.GetFloat("Music", 1));
		Assert.Equal(1f, PP.GetFloat("SFX", 0));
		Assert.Equal(1, PP.GetInt("Sound", 0));
		Assert.Equal(1, PP.GetInt("SavedQuality"));
		Assert.Equal(0, PP.GetInt("InverseControls", 1));
	}

	[Fact]
	public void HeroSelectOffersOnlyHeroesWhoCanPlay()
	{
		// Megan has done every step of her class.
		PP.SetInt("Story1_Megan_step", 3);
		TextConfig loc = menu.LocText;
		loc.Hero[0].Texts[1] = "Megan";
		// The # in this text is replaced by the hero's name, so it is expected as "Megan finished
		// the class".
		loc.Hero[0].Texts[10] = "# finished the class";
		loc.Hero[0].Texts[11] = "wait for the others";
		CharactersRoom room = hud.CharactersRoomCtrl;
		room.Heroes = new GameObject[3];
		room.HeroNames = new TextMesh[3];
		room.HeroNotInClass = new TextMesh[3];
		// Three heroes, each with a not-in-class text and a child label whose GetText reads Hero
		// text 11, which is expected as "wait for the others".
		for (int i = 0; i < 3; i++)
		{
			room.Heroes[i] = new GameObject("hero");
			room.HeroNames[i] = new GameObject("name").AddComponent<TextMesh>();
			room.HeroNotInClass[i] = new GameObject("not in class").AddComponent<TextMesh>();
			room.HeroNotInClass[i].gameObject.SetActive(false);
			GameObject label = new GameObject("label");
			label.transform.parent = room.HeroNotInClass[i].transform;
			label.AddComponent<TextMesh>();
			GetText text = label.AddComponent<GetText>();
			text.LocText = loc;
			text.Type = TextConfig.LocTypes.Hero;
			text.Id = 11;
		}
		CharacterSelect select = menu.CharacterSelectMenu;
		// The end of Hud.GenerateRoom: the room is made and hero select opens.
		menu.OpenMenu(1, true);
		room.CheckIfHeroAvaiable();
		room.ShowName(menu.PlayerId);
		Assert.True(select.SelectButton.activeSelf);

		// Page 2 selects hero 1, Megan, whose finished class hides the select button; page 1 shows
		// it again.
		menu.RunFunction("HeroPage2");
		Assert.Equal(1, menu.PlayerId);
		Assert.False(select.SelectButton.activeSelf);
		Assert.Equal("Megan finished the class", room.HeroNotInClass[1].text);
		Assert.Equal("wait for the others", room.HeroNotInClass[1].transform.GetChild(0).GetComponent<TextMesh>().text);

		menu.RunFunction("HeroPage1");
		Assert.True(select.SelectButton.activeSelf);
		// Selecting closes hero select (screen 1) and opens screen 10 once the animation ends.
		menu.RunFunction("HeroSelect");
		CloseAnimation();
		Assert.False(menu.Screens[1].activeSelf);
		Assert.True(menu.Screens[10].activeSelf);
	}

	[Fact]
	public void DebugCleanWipesTheSaves()
	{
		PP.SetInt("Coins", 500);
		PP.SetInt("Story1_Megan_step", 3);
		PP.SetInt("GunLevel3", 4);
		PP.SetInt("DiaryPage_0", 2);
		PP.SetInt("GameStart", 1);
		menu.Locker.PagesResource = new[] { "Page01" };
		hud.CharactersRoomCtrl.Heroes = new[] { new GameObject("Logan"), new GameObject("Megan"), new GameObject("Sgt") };

		menu.RunFunction("Debug_clean");
		// The -1 defaults show each key was written rather than just missing; Megan's step goes
		// back to 1, not 0.
		Assert.Equal(0, PP.GetInt("Coins", -1));
		Assert.Equal(1, PP.GetInt("Story1_Megan_step", -1));
		Assert.Equal(0, PP.GetInt("GunLevel3", -1));
		Assert.Equal(0, PP.GetInt("DiaryPage_0", -1));
		Assert.Equal(0, PP.GetInt("GameStart", -1));
	}
}
