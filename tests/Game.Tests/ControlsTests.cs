/*
 * Builds small scenes in code and steps them with Driver to check three input paths: the OBB check
 * handing on to its next scene, the settings menu's test-mode toggle with and without a
 * development build, and SmartCursor's gamepad button, Enter key and touch drag. Every test starts
 * from Driver.Reset, directly or through TestModeMenu.
 */
using System;
using System.IO;
using BrataDor.Controls;
using UnityEngine;
using Xunit;

// The OBB check, the test mode and the gamepad cursor.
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
		// Each call gets a fresh save folder, so testmode and ForceDownloadConfig start unset
		// whatever earlier tests saved.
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
		// Test mode is saved as on before the menu starts; after start-up and one press it is
		// still expected off, with the button text saying so.
		PreviewLabs.PlayerPrefs.SetInt("testmode", 1);
		menu.gameObject.SetActive(true);
		Driver.Frame();
		menu.RunFunction("SettingsTestMode");
		Assert.Equal(0, PreviewLabs.PlayerPrefs.GetInt("testmode", 1));
		Assert.Equal("Test mode: off", testMode.ButtonText.text);
		Assert.False(testMode.TestObjects[0].activeSelf);
	}

	[Fact]
	public void GamepadSpaceClicksOnlyWhileCursorShownAndEnterAlways()
	{
		Driver.Reset();
		SmartCursor cursor = SmartCursor.Instance;
		int pressed = 0, holding = 0, released = 0, enter = 0;
		cursor.AddPressedListener(() => pressed++);
		cursor.AddHoldingListener(() => holding++);
		cursor.AddReleasedListener(() => released++);
		cursor.AddEnterPressedListener(() => enter++);
		// The cursor is still hidden, so the gamepad button must give neither pressed nor holding,
		// while Return fires the Enter listener.
		Input.SetKey(KeyCode.JoystickButton14, true);
		Input.SetKey(KeyCode.Return, true);
		Driver.Frame();
		Assert.Equal(0, pressed + holding);
		Assert.Equal(1, enter);
		Input.SetKey(KeyCode.JoystickButton14, false);
		Driver.Frame();
		cursor.ShowCursor();
		Input.SetKey(KeyCode.JoystickButton14, true);
		// Worked count: three frames held give pressed 1 and holding 3, so holding also fires on
		// the press frame; the release gives released 1. Return is never let go, and enter staying
		// at 1 shows it fires on the press, not on each frame held.
		Driver.Run(3);
		Input.SetKey(KeyCode.JoystickButton14, false);
		Driver.Run(2);
		Assert.Equal(1, pressed);
		Assert.Equal(3, holding);
		Assert.Equal(1, released);
		Assert.Equal(1, enter);
	}

	// With the cursor shown a drag moves it from the centre by the drag once the moves pass the
	// dead zone.
	[Fact]
	public void DragStepsShownCursorOncePastDeadZone()
	{
		Driver.Reset();
		SmartCursor cursor = SmartCursor.Instance;
		cursor.ShowCursor();
		SmartCursor.Reset();
		Vector2 step = Vector2.zero;
		cursor.AddSetPositionListener(p => step = p);
		// The touch begins at x 640 and moves to 676, 36 pixels, and the step stays zero inside
		// the dead zone.
		foreach ((TouchPhase phase, float x) in new[] { (TouchPhase.Began, 640f), (TouchPhase.Moved, 676f) })
		{
			Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, 360) } };
			Driver.Frame();
		}
		Assert.Equal(Vector2.zero, step);
		Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = new Vector2(712, 360) } };
		Driver.Frame();
		// 712 is 72 pixels from the Began point, not from the last move. The expected x is 0.5
		// plus 72 over the screen height, times screenProportionDiv, and y stays 0.5 because the
		// touch never moves vertically.
		Assert.Equal(0.5f + 72f / Screen.height * cursor.GetComponent<SmartController>().screenProportionDiv, step.x, 4);
		Assert.Equal(0.5f, step.y, 4);
	}
}
