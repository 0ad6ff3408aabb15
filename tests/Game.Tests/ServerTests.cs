/*
 * Tests the game's server client against a test server: the constructor resets the driver, gives
 * each test a new temporary data directory and starts the server, and Dispose stops it. Each test
 * calls MassPackCorridor or a game object, steps the driver until a request is recorded or a value
 * changes, then checks what was sent in GameServer.Requests and what ended up in PlayerPrefs.
 * Asked and SmallPackRations are the shared probes for those checks.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ServerTests : IDisposable
{
	public ServerTests()
	{
		Driver.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory("server-tests").FullName;
		GameServer.Start();
	}

	public void Dispose()
	{
		GameServer.Stop();
	}

	/// <summary>
	/// True once any recorded request went to this path; the tests use it as a wait condition.
	/// </summary>
	static bool Asked(string path)
	{
		return GameServer.Requests.Any(r => r.Path == path);
	}

	static int SmallPackRations()
	{
		return MassPackCorridor.GetStoreRationPack("Small Ration Pack").rations_;
	}

	// The logo scene's object, inactive so that only TryAgain runs.
	static Logo NewLogo()
	{
		GameObject logoObject = new GameObject("Logo");
		logoObject.SetActive(false);
		Logo logo = logoObject.AddComponent<Logo>();
		logo.NextRun = new GameObject("NextRun");
		logo.Progress = new GameObject("Progress");
		logo.Failed = new GameObject("Failed");
		logo.DownloadProgress = new GameObject("Percent").AddComponent<TextMesh>();
		return logo;
	}

	[Fact]
	public void BootLogsInAndCachesTheServerCatalogue()
	{
		MassPackCorridor.Initialization();
		MassPackCorridorActions.StartMainMenu(false);
		// Both requests must be seen within 10 steps; the two extra steps let their answers be
		// handled before the checks.
		Assert.True(Driver.RunUntil(() => Asked("store") && Asked("login"), 10));
		Driver.Run(2);

		Assert.Equal(100, SmallPackRations());
		Assert.Equal(GameServer.Url + "story_config.yaml", MassPackCorridor.GetConfigStoryUrl());
		Assert.Contains("Starter Kit", PlayerPrefs.GetString("mass_pack_corridor_store"));
		Assert.StartsWith("local-", PlayerPrefs.GetString("MassPackCorridor_playerData_loginId_"));
		Assert.Contains("device_unique_id", GameServer.Requests.First(r => r.Path == "store").Form.Keys);
	}

	[Fact]
	public void ServerDownUsesTheCachedCatalogueElseTheOfflineOne()
	{
		MassPackCorridor.Initialization();
		Assert.True(Driver.RunUntil(() => SmallPackRations() == 100, 10));
		string cached = PlayerPrefs.GetString("mass_pack_corridor_store");
		// From here each start runs with the server stopped, so only what is in PlayerPrefs
		// counts.
		GameServer.Stop();

		Driver.Reset();
		// The cached catalogue is written back after the reset, so this start reads 100 rations
		// from it.
		PlayerPrefs.SetString("mass_pack_corridor_store", cached);
		MassPackCorridor.Initialization();
		Driver.Run(3);
		Assert.Equal(100, SmallPackRations());

		// This start has no catalogue set, so the pack falls back to the offline value, 80.
		Driver.Reset();
		MassPackCorridor.Initialization();
		Driver.Run(3);
		Assert.Equal(80, SmallPackRations());
	}

	[Fact]
	public void DailyRewardAddsCoinsThenWaitsForItsNextTime()
	{
		// The next collect time is set 60 seconds in the past, so the reward is available as soon
		// as initialisation runs.
		PlayerPrefs.SetString("nextCollectDailyRewardTime_", "" + (MassPack.GetSystemSeconds() - 60));
		MassPackCorridor.Initialization();
		Assert.True(MassPackCorridor.IsCollectDailyRewardAvailable());

		GameObject menuObject = new GameObject("Menu");
		menuObject.SetActive(false);
		Menu menu = menuObject.AddComponent<Menu>();
		menu.Data = menuObject.AddComponent<PlayerData>();
		menu.MoreRationsButts = new MoreRations[0];
		MassPackCorridor.ServerCollectDailyReward(menu.StoreBuyRations);
		Assert.True(Driver.RunUntil(() => PreviewLabs.PlayerPrefs.GetInt("Coins", 0) > 0, 10));

		// One collection gives exactly 50 coins, and the next time then moves into the future.
		Assert.Equal(50, PreviewLabs.PlayerPrefs.GetInt("Coins", 0));
		Assert.False(MassPackCorridor.IsCollectDailyRewardAvailable());
		// The store's daily_reward.local_hour is 4.
		Assert.Equal(4, DateTime.Now.AddSeconds(MassPackCorridor.GetCollectDailyRewardSecondsToNext() + 30).Hour);
	}

	[Fact]
	public void IapVerifyIsRefusedAndGivesNoCoins()
	{
		MassPackCorridor.Initialization();
		MassPack.Instance.StartActiveIAP("Small Ration Pack");
		string refused = null;
		// The success callback would write the pack's rations to Coins, and the refusal callback
		// records the id. Coins staying at 0 shows that only the refusal ran.
		MassPackCorridor.ServerVerifyIapPurchase(id => PreviewLabs.PlayerPrefs.SetInt("Coins", SmallPackRations()), (id, code, text) => refused = id);
		Assert.True(Driver.RunUntil(() => refused != null, 10));

		Assert.Equal("Small Ration Pack", refused);
		Assert.Equal("Small Ration Pack", GameServer.Requests.First(r => r.Path == "verify_iap_purchase").Form["iap_id"]);
		Assert.Equal(0, PreviewLabs.PlayerPrefs.GetInt("Coins", 0));
	}

	[Fact]
	public void StoryConfigIsDownloadedAndLoadedIntoStoryConfig()
	{
		MassPackCorridor.Initialization();
		// The store answer comes first because the story URL is taken from the catalogue, as the
		// boot test checks.
		Assert.True(Driver.RunUntil(() => Asked("store"), 10));
		GameObject storyObject = new GameObject("Story");
		storyObject.SetActive(false);
		// The loader sits on an active object so its coroutine runs, while the StoryConfig object
		// stays inactive.
		LoadYamlStoryConfig loader = new GameObject("Hud").AddComponent<LoadYamlStoryConfig>();
		loader.Story = storyObject.AddComponent<StoryConfig>();
		loader.StartCoroutine(loader.Download());
		Assert.True(Driver.RunUntil(() => loader.Story.Story1 != null, 10));

		StoryConfig.Story story = loader.Story.Story1;
		Assert.True(Asked("story_config.yaml"));
		Assert.Equal(new[] { "Logan", "Megan", "SgtWilliams" }, story.HeroNames);
		Assert.Equal(StoryConfig.MissionType.KillOnce, story.Klasy[0].Steps[0].Misje[1].Kind);
		Assert.Equal(500f, story.Klasy[0].Steps[0].Misje[0].parameter);
		Assert.Equal(3, story.Klasy[0].FinishUnlocks.Length);
		Assert.False(story.Klasy[0].Steps[0].Misje[0].PreferedPerks.Precision);
	}

	[Fact]
	public void PatcherWithNoFilesFinishesTheLogoProgress()
	{
		Logo logo = NewLogo();
		logo.TryAgain();
		Assert.True(Driver.RunUntil(() => logo.DownloadProgress.text == "100%", 10));

		// The patcher request must send patcher_version "1".
		Assert.Equal("1", GameServer.Requests.First(r => r.Path == "patcher").Form["patcher_version"]);
		Assert.False(logo.Failed.activeSelf);
		Assert.Contains("patcher_files", PlayerPrefs.GetString("mass_pack_patcher_data"));
	}
}
