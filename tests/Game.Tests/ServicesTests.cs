/*
 * Tests for the score platform, Facebook and push notifications on a device where none of them is
 * available. Each test starts from a reset driver and its own temporary data folder, builds the
 * runner scene's menu, triggers menu functions by name and then checks popups, buttons or
 * callbacks. The push test also runs the local GameServer, looks only at the requests made after
 * it started, and stops the server in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Leaderboards and achievements, Facebook and notifications on a device without these services.
public class ServicesTests
{
	public ServicesTests()
	{
		// xUnit builds a new instance for every test, so each test gets a reset driver and a fresh
		// temporary folder.
		Driver.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory("services-tests").FullName;
	}

	[Theory]
	[InlineData("Gamecenter")]
	[InlineData("GamecenterLeaderboards")]
	public void ScoreButtonsOpenTheGooglePlayErrorPopup(string function)
	{
		Menu menu = new RunnerScene().Menu();
		// The error text carries a token that the menu replaces with text 107, which gives "Sign
		// in to Google Play".
		menu.LocText.Menu[0].Texts[Menu.POPUP_WINDOW_TEXT_ID_GAME_CENTER_ERROR_DESCRIPTION] = "Sign in to $score_platform$";
		menu.LocText.Menu[0].Texts[107] = "Google Play";

		menu.RunFunction(function);

		Assert.True(menu.Screens[Menu.POPUP_WINDOW_ONE_BUTTON].activeSelf);
		Assert.Equal("Sign in to Google Play", menu.SpecialTextLines[1].String);
	}

	[Fact]
	public void ScoresAndAchievementsAreNotReportedWithoutGooglePlay()
	{
		List<int> errors = new List<int>();
		bool reported = false;
		// Each call takes a success callback and an error callback; without the service both calls
		// should report -1 through the error callback.
		MassPack.GameCenterReportLeaderboardScore(MassPackCorridor.LEADERBOARD_BEST_SCORE, 1200, (id, score) => reported = true, errors.Add);
		MassPack.GameCenterReportAchievementProgress(MassPackCorridor.ACHIEVEMENT_FRESH_MEAT, 100.0, (id, progress) => reported = true, errors.Add);

		Assert.Equal(new[] { -1, -1 }, errors);
		Assert.False(reported);
	}

	[Fact]
	public void FacebookLoginFailsAndLogoutRefreshesTheScoreListButtons()
	{
		Menu menu = new RunnerScene().Menu();
		GameObject listObject = new GameObject("FacebookScores");
		// The object starts inactive so the buttons and camera are assigned before the list runs
		// its activation code.
		listObject.SetActive(false);
		FacebookScoreScrollList list = listObject.AddComponent<FacebookScoreScrollList>();
		list.facebookLoginButton_ = new GameObject("Login");
		list.facebookInviteButton_ = new GameObject("Invite");
		list.HudCamera = new GameObject("HudCamera").AddComponent<Camera>();
		listObject.SetActive(true);

		// The button is hidden first, so the assertion shows that the call made it visible again.
		list.facebookLoginButton_.SetActive(false);
		menu.RunFunction("FacebookLogin");
		Assert.True(list.facebookLoginButton_.activeSelf);
		Assert.False(list.facebookInviteButton_.activeSelf);
		Assert.False(MassPack.isFacebookLoggedIn());

		list.facebookLoginButton_.SetActive(false);
		menu.RunFunction("FacebookLogout");
		Assert.True(list.facebookLoginButton_.activeSelf);
	}

	[Fact]
	public void SavedPushIdIsSentInTheServerForms()
	{
		PlayerPrefs.SetString("device_push_id", "push-21");
		GameServer.Start();
		int before = GameServer.Requests.Count;
		// Skips the requests recorded before this test, so older traffic is not counted.
		Func<List<GameServer.Request>> sent = () => GameServer.Requests.Skip(before).ToList();
		try
		{
			MassPackCorridor.Initialization();
			MassPackCorridorActions.StartMainMenu(false);
			// The forms are checked only after both the login and the store requests have been
			// sent.
			Assert.True(Driver.RunUntil(() => sent().Any(r => r.Path == "login") && sent().Any(r => r.Path == "store"), 10));

			Assert.Equal("push-21", MassPack.GetPushNotificationId());
			Assert.All(sent(), r => Assert.Equal("push-21", r.Form["device_push_id"]));
		}
		finally
		{
			GameServer.Stop();
		}
	}
}
