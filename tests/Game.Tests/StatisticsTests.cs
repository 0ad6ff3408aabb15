/*
 * Tests for the run results that PlayerStatistics sends to the local GameServer, and for the
 * free-coins ad path when no ad is available. Scene resets the driver, makes a temporary data
 * folder, fetches the statistics object from the runner scene's HUD, sets the app version and
 * starts the server. Dispose stops the server after each test. Results filters the recorded
 * requests down to send_player_result. A test notes how many results exist before sending, then
 * waits for a new one.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Free-coins ads (no ad here) and the run results sent, through PlayerStatistics.
public class StatisticsTests : IDisposable
{
	public void Dispose()
	{
		GameServer.Stop();
	}

	// The runner scene's objects that PlayerStatistics reaches: player, HUD, menu, map, story.
	static PlayerStatistics Scene()
	{
		Driver.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory("stats").FullName;
		// The app version is set so the form's app_version field can be checked against "1.0".
		PlayerStatistics stats = new RunnerScene().Menu().HUD.Stats;
		stats.AppVersion = "1.0";
		GameServer.Start();
		return stats;
	}

	static GameServer.Request[] Results()
	{
		return GameServer.Requests.Where(r => r.Path == "send_player_result").ToArray();
	}

	[Fact]
	public void RunCountersReachThePlayerResult()
	{
		PlayerStatistics stats = Scene();
		MassPackCorridor.Initialization();
		// Player 1 is Megan. That is why Character_ID is "Megan" and the headshot count comes from
		// her key.
		stats.Player.SelPlayer = 1;
		stats.Player.HUD.score = 120f;
		stats.Player.HUD.ZombiesKilled = 3;
		PreviewLabs.PlayerPrefs.SetInt("Story1_Megan_HeadsInOne", 2);
		PreviewLabs.PlayerPrefs.SetInt("GunLevel5", 4);
		// The two spawns count one side object and one top object. The overturn then counts the
		// side object as knocked over, and no top object is counted as thrown down.
		stats.SpawnObstacle(true, false, false);
		stats.SpawnObstacle(false, false, true);
		stats.ObstacleOverturn();
		stats.SpawnTurn();
		// Boss 2 is counted and boss 1 stays at 0. Gun 5 is reported as SMG, and its level of 4
		// comes from the GunLevel5 key.
		stats.SpawnBoss(2);
		stats.GunCollected(5);
		// Deaths before and after a second chance: turn, pursuers, lunch lady, baseball team.
		stats.PlayerDeath(1, false, false);
		stats.PlayerDeath(0, false, false);
		stats.Secound();
		stats.PlayerDeath(0, true, false);
		stats.PlayerDeath(0, true, true);
		int before = Results().Length;

		stats.SendStatistics();
		Assert.True(Driver.RunUntil(() => Results().Length > before, 300));

		var form = Results().Last().Form;
		Assert.Equal("120", form["Distance"]);
		Assert.Equal("3", form["Kills"]);
		Assert.Equal("2", form["Headshots"]);
		Assert.Equal("1", form["SideObjects"]);
		Assert.Equal("1", form["SideObjects_knocked_over"]);
		Assert.Equal("1", form["TopObjects"]);
		Assert.Equal("0", form["TopObjects_thrown_down"]);
		Assert.Equal("1", form["Turns"]);
		Assert.Equal("0", form["Boss_1"]);
		Assert.Equal("1", form["Boss_2"]);
		Assert.Equal("1", form["Death_Turn"]);
		Assert.Equal("1", form["Death_Zombie"]);
		Assert.Equal("1", form["Death_Boss_1"]);
		Assert.Equal("1", form["Death_Boss_2"]);
		Assert.Equal("1", form["Second_chance"]);
		Assert.Equal("1", form["SMG"]);
		Assert.Equal("4", form["SMG_lvl"]);
		// 144 is the 120 distance plus 3 kills at 8 points each.
		Assert.Equal("144", form["Points"]);
		Assert.Equal("Megan", form["Character_ID"]);
		Assert.Equal("1.0", form["app_version"]);

		// The next run starts from nothing.
		stats.SendStatistics();
		// Two new results are now expected, and the zero in the second one shows that the counters
		// were cleared after the first send.
		Assert.True(Driver.RunUntil(() => Results().Length > before + 1, 300));
		Assert.Equal("0", Results().Last().Form["SideObjects"]);
	}

	[Fact]
	public void StoreSwitchOffSendsNothing()
	{
		PlayerStatistics stats = Scene();
		// The cached store config turns send_player_result off. It has to be saved before
		// Initialization reads it.
		PlayerPrefs.SetString("mass_pack_corridor_store", "{\"store\":{\"send_player_result\":{\"enabled\":false,\"url\":\"" + GameServer.Url + "send_player_result\"}}}");
		MassPackCorridor.Initialization();
		int before = Results().Length;

		stats.SendStatistics();
		// Frames are still run so that any request has time to go out before the count is checked.
		Driver.Run(30);

		Assert.Equal(before, Results().Length);
	}

	[Theory]
	[InlineData("WatchMovie")]
	[InlineData("WatchMovieTapjoy")]
	public void WatchMovieWithNoAdEndsInNoAdsPopup(string function)
	{
		Menu menu = Scene().Player.HUD.MenuBeh;
		// The store's ad order, as it answers it: Unity Ads, then Chartboost; no ad is ready, nor on Tapjoy.
		PlayerPrefs.SetString("mass_pack_corridor_store", "{\"store\":{\"watch_movie\":{\"rations\":15,\"ad\":[{\"name\":\"UnityAds\",\"position\":0},{\"name\":\"Chartboost\",\"position\":1}]}}}");
		MassPackCorridor.Initialization();
		menu.LocText.Menu[0].Texts[Menu.POPUP_WINDOW_TEXT_ID_FREE_COINS_NO_ADS_TITLE] = "No ads";
		// The menu is activated and given one frame before the function runs.
		menu.gameObject.SetActive(true);
		Driver.Frame();

		menu.RunFunction(function);
		Driver.RunUntil(() => menu.Screens[Menu.POPUP_WINDOW_ONE_BUTTON].activeSelf, 100);

		Assert.False(menu.Screens[Menu.POPUP_WINDOW_NO_BUTTONS].activeSelf);
		Assert.True(menu.Screens[Menu.POPUP_WINDOW_ONE_BUTTON].activeSelf);
		Assert.Equal("No ads", menu.SpecialText[2].text);
		// The menu's Ads flag stays false after the failed attempt.
		Assert.False(menu.Ads);
	}

	[Fact]
	public void FreeCoinsMenuOffersTapjoy()
	{
		Driver.Reset();
		GameObject tapjoy = new GameObject("Tapjoy");
		tapjoy.SetActive(false);
		GameObject freeCoins = new GameObject("FreeCoins");
		freeCoins.SetActive(false);
		// The component is added while its object is inactive, so the Tapjoy button is assigned
		// before activation. Activating the object should then show that button.
		freeCoins.AddComponent<GenerateFreeCoinsMenu>().tapjoyFreeCoins_ = tapjoy;

		freeCoins.SetActive(true);

		Assert.True(tapjoy.activeSelf);
	}
}
