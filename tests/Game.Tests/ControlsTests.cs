using System;
using System.IO;
using BrataDor.Controls;
using UnityEngine;
using Xunit;

// Jobs 28 (OBB check), 29 (test mode) and 30 (gamepad cursor).
public class ControlsTests
{
	[Fact]
	public void ObbCheckOffAndroidGoesStraightToNextScene()
	{
		Driver.Reset();
		MassPackDownloadObb obb = new GameObject("Obb").AddComponent<MassPackDownloadObb>();
		obb.nextSceneName_ = "logo";
		Driver.Frame();
		Assert.Equal(new[] { "logo" }, Driver.ScenesAsked);
	}

	// The settings screen's menu with its TestModeControler and one test-only object.
	static TestModeControler TestModeMenu(bool development, out Menu menu)
	{
		Driver.Reset();
		Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "controls-" + Guid.NewGuid())).FullName;
		GameObject go = new GameObject("Menu");
		go.SetActive(false);
		menu = go.AddComponent<Menu>();
		menu.enabled = false;
		menu.SettingsIntro = new GameObject("SettingsIntro").AddComponent<MenuSettingsIntro>();
		menu.SettingsIntro.gameObject.SetActive(false);
		TestModeControler testMode = go.AddComponent<TestModeControler>();
		testMode.Stats = new GameObject("Stats").AddComponent<PlayerStatistics>();
		testMode.Stats.DevelopmentMode = development;
		testMode.ButtonText = new GameObject("Text").AddComponent<TextMesh>();
		testMode.TestObjects = new[] { new GameObject("TestOnly") };
		return testMode;
	}

	[Fact]
	public void SettingsTestModeTogglesInDevelopmentBuild()
	{
		TestModeControler testMode = TestModeMenu(true, out Menu menu);
		menu.RunFunction("SettingsTestMode");
		Assert.Equal(1, PreviewLabs.PlayerPrefs.GetInt("testmode", 0));
		Assert.Equal(1, PreviewLabs.PlayerPrefs.GetInt("ForceDownloadConfig", 0));
		Assert.True(testMode.TestObjects[0].activeSelf);
		menu.RunFunction("SettingsTestMode");
		Assert.Equal(0, PreviewLabs.PlayerPrefs.GetInt("testmode", 1));
		Assert.False(testMode.TestObjects[0].activeSelf);
	}

	[Fact]
	public void TestModeStaysOffOutsideDevelopmentBuild()
	{
		TestModeControler testMode = TestModeMenu(false, out Menu menu);
		PreviewLabs.PlayerPrefs.SetInt("testmode", 1);
		menu.gameObject.SetActive(true);
		Driver.Frame();
		menu.RunFunction("SettingsTestMode");
		Assert.Equal(0, PreviewLabs.PlayerPrefs.GetInt("testmode", 1));
		Assert.Equal("Test mode: off", testMode.ButtonText.text);
		Assert.False(testMode.TestObjects[0].activeSelf);
	}

	[Fact]
	public void CursorSingletonStartsCentredWithItsController()
	{
		Driver.Reset();
		SmartCursor cursor = SmartCursor.Instance;
		Assert.NotNull(cursor.GetComponent<SmartController>());
		Vector2 position = Vector2.zero;
		cursor.AddSetPositionListener(p => position = p);
		SmartCursor.Reset();
		Assert.Equal(new Vector2(0.5f, 0.5f), position);
	}
}
