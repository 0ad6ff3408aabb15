using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 18 (leaderboards and achievements), 19 (Facebook) and 21 (notifications) on a device without these services.
public class ServicesTests
{
	public ServicesTests()
	{
		Driver.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory("services-tests").FullName;
	}

	[Fact]
	public void LeaderboardsAndAchievementsAnswerWithTheirErrorAndNothingShows()
	{
		int errors = 0;
		bool shown = false;
		MassPack.GameCenterShowAchievements(() => shown = true, code => errors++);
		MassPack.GameCenterShowLeaderboards(id => shown = true, code => errors++);
		MassPack.GameCenterReportLeaderboardScore("best", 1200, (id, score) => shown = true, code => errors++);

		Assert.Equal(3, errors);
		Assert.False(shown);
	}

	[Fact]
	public void FacebookLoginFailsAndTheScoreListOffersTheLoginButton()
	{
		GameObject listObject = new GameObject("FacebookScores");
		listObject.SetActive(false);
		FacebookScoreScrollList list = listObject.AddComponent<FacebookScoreScrollList>();
		list.facebookLoginButton_ = new GameObject("Login");
		list.facebookInviteButton_ = new GameObject("Invite");
		list.HudCamera = new GameObject("HudCamera").AddComponent<Camera>();
		listObject.SetActive(true);

		bool loggedIn = false;
		int? error = null;
		MassPack.FacebookLogin(() => loggedIn = true, code => error = code);

		Assert.False(loggedIn);
		Assert.NotNull(error);
		Assert.False(MassPack.isFacebookLoggedIn());
		Assert.Equal("", MassPack.GetFacebookUserId());
		Assert.True(list.facebookLoginButton_.activeSelf);
		Assert.False(list.facebookInviteButton_.activeSelf);
	}

	[Fact]
	public void SavedPushIdIsSentInTheServerForms()
	{
		PlayerPrefs.SetString("device_push_id", "push-21");
		GameServer.Start();
		int before = GameServer.Requests.Count;
		Func<List<GameServer.Request>> sent = () => GameServer.Requests.Skip(before).ToList();
		try
		{
			MassPackCorridor.Initialization();
			MassPackCorridorActions.StartMainMenu(false);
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
