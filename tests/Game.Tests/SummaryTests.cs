using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using PP = PreviewLabs.PlayerPrefs;

// The summary after a run, and missions, story steps and classes, skip task.
public class SummaryTests : IDisposable
{
	readonly RunnerScene scene = new RunnerScene();
	readonly Menu menu;
	readonly ShowSummary summary;
	readonly StoryConfig story;
	readonly PlayerBeh player;

	public SummaryTests()
	{
		Driver.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory("summary-tests").FullName;
		menu = scene.Menu();
		summary = menu.HUD.Summary;
		story = menu.MenuMap.Story;
		player = menu.Player;
		player.Persuits = Enumerable.Range(0, 3).Select(i => scene.Fill(new PlayerBeh.PersuitElement(), 1)).ToArray();
		// Two classes of two steps; each mission: kill 5 zombies in one run, skip for 40 after 2 losses.
		story.Story1.Klasy = new StoryConfig.Klasa[2];
		for (int k = 0; k < 2; k++)
		{
			StoryConfig.Step[] steps = new StoryConfig.Step[2];
			for (int s = 0; s < 2; s++)
				steps[s] = new StoryConfig.Step { Misje = Enumerable.Range(0, 3).Select(h => scene.Fill(new StoryConfig.Misja { Kind = StoryConfig.MissionType.KillOnce, parameter = 5, SkipPrice = 40, MinimumTrails = 2 }, 1)).ToArray() };
			story.Story1.Klasy[k] = scene.Fill(new StoryConfig.Klasa { Steps = steps }, 1);
		}
		menu.MenuMap.Desc2.gameObject.AddComponent<TextMesh>();
		foreach (MapFrame f in menu.MenuMap.Frames)
			f.Complited.AddComponent<SpriteRenderer>();
		// The summary's three reward popups are separate objects in the scene.
		summary.RevardDiaryPopup = Popup();
		summary.RevardBossPopup = Popup();
		menu.gameObject.SetActive(true);
		Driver.Frame();
	}

	Reward Popup()
	{
		GameObject go = new GameObject("Reward");
		go.SetActive(false);
		return scene.Fill(go.AddComponent<Reward>(), 1);
	}

	static void Hero(string name, int klass, int step)
	{
		PP.SetInt("Story1_" + name + "_class", klass);
		PP.SetInt("Story1_" + name + "_step", step);
	}

	// During the run PlayerBeh checks the hero's mission again and again.
	void Kill(int kills)
	{
		menu.HUD.ZombiesKilled = kills;
		player.CheckRunMission();
	}

	public void Dispose()
	{
		GameServer.Stop();
	}

	// The run ended; Show is called as PlayerBeh does once the second chance runs out.
	void EndRun(int distance, int kills)
	{
		menu.HUD.score = distance;
		menu.HUD.ZombiesKilled = kills;
		summary.Show(distance, kills, false);
		Assert.True(Driver.RunUntil(() => !summary.Active, 300));
	}

	[Fact]
	public void RunEndShowsScoreBestAndRationsAndSendsTheResult()
	{
		GameServer.Start();
		MassPackCorridor.Initialization();
		PP.SetInt("Coins", 10);
		PP.SetFloat("BestScore", 100);
		PP.SetInt("Story1_Logan_CollectRationsInOne", 2);
		PP.SetFloat("Doorsopen", 30);

		EndRun(400, 3);
		// Score 400 + 3 * 8 = 424, rations 424 * 0.08 = 33 and 2 collected * 10.
		Assert.Equal("424", summary.Texts[2].text);
		Assert.Equal("+53", summary.Texts[3].text);
		Assert.Equal("424", summary.Texts[4].text);
		Assert.Equal(63, PP.GetInt("Coins", 0));
		Assert.Equal(424f, PP.GetFloat("BestScore", 0));
		Assert.Equal(400f, PP.GetFloat("BestDistance", 0));
		Assert.True(summary.NewBest.activeSelf);
		Assert.True(summary.SummaryButtons.activeSelf);
		Assert.True(menu.Screens[19].activeSelf);
		Assert.True(Driver.RunUntil(() => GameServer.Requests.Any(r => r.Path == "send_player_result"), 300));
	}

	[Fact]
	public void LowerRunKeepsTheBestsAndAddsToTheTotals()
	{
		PP.SetFloat("BestScore", 500);
		PP.SetFloat("BestDistance", 450);
		PP.SetFloat("TotalDistance", 1000);
		// Asked once: the next ask comes 30 + 20 doors after.
		PP.SetInt("RateUsAsked", 1);
		PP.SetFloat("Doorsopen", 49);

		EndRun(300, 2);
		Assert.Equal(500f, PP.GetFloat("BestScore", 0));
		Assert.Equal(450f, PP.GetFloat("BestDistance", 0));
		Assert.Equal(1300f, PP.GetFloat("TotalDistance", 0));
		Assert.Equal(1f, PP.GetFloat("Deaths", 0));
		Assert.Equal("500", summary.Texts[4].text);
		Assert.False(summary.NewBest.activeSelf);
		Assert.False(menu.Screens[19].activeSelf);
	}

	[Fact]
	public void BossesPayTheirBonusesOnePopupEach()
	{
		menu.HUD.AllBossKilled.AddRange(new[] { 0, 1 });
		summary.Show(0, 0, false);
		Assert.Equal(300, PP.GetInt("Coins", 0));
		// A tap skips the counting: the counter shows the rations before the boss bonuses.
		summary.Skip();
		Assert.Equal("0", summary.RationsCounter.Tex.text);
		for (int boss = 0; boss < 2; boss++)
		{
			Assert.True(Driver.RunUntil(() => summary.RevardBossPopup.Active && !summary.RevardBossPopup.RevardClaimed, 300));
			menu.RunFunction("RewardClaim");
		}
		Assert.True(Driver.RunUntil(() => !summary.Active, 300));
		Assert.Equal("300", summary.RationsCounter.Tex.text);
	}

	[Fact]
	public void MissionDoneInTheRunMovesTheHeroToItsNextStep()
	{
		Hero("Logan", 0, 0);
		Kill(4);
		Assert.False(story.MissComplNoty.gameObject.activeSelf);
		Kill(5);
		Assert.True(story.MissComplNoty.gameObject.activeSelf);

		EndRun(100, 5);
		Assert.Equal(1, PP.GetInt("Story1_Logan_step", 0));
		Assert.Equal(0, PP.GetInt("Story1_Logan_class", -1));
	}

	// The tutorial mission's bar fills with the tutorial steps done and is full once the tutorial is finished.
	[Fact]
	public void TutorialMissionFillsWithTheTutorialStepsDone()
	{
		story.Story1.Klasy[0].Steps[0].Misje[0].Kind = StoryConfig.MissionType.FinishTutorial;
		Assert.Equal(0f, story.GetMissionProcent(0, 0, 0));
		PP.SetInt("TutorialLeft", 1);
		PP.SetInt("TutorialRight", 1);
		Assert.Equal(0.25f, story.GetMissionProcent(0, 0, 0));
		PP.SetInt("TutorialFinishedTimes", 1);
		Assert.Equal(1f, story.GetMissionProcent(0, 0, 0));
	}

	// During the event the second-chance screen's hint is the event mission's, also for a hero with every step done.
	[Fact]
	public void SecondChanceHintDuringTheEventTellsTheEventMission()
	{
		story.Events.MissionsEvent1 = new[] { new GameEventConfig.MisjaEvent1 { Kind = StoryConfig.MissionType.EventBandage } };
		story.Events.Event1Parameters = new[] { 5, 8 };
		StoryConfig.MissionTypeConfig[] kinds = Enumerable.Range(0, 100).Select(i => new StoryConfig.MissionTypeConfig { KeepRunning = "story" }).ToArray();
		kinds[(int)StoryConfig.MissionType.EventBandage].KeepRunning = "# bandages";
		story.LocText.MissionsDefault[story.LocText.LangId].DefaultMissionParames = kinds;
		menu.LocText.Ingame[menu.LocText.LangId].Texts[12] = "Keep running: #";
		story.Data.Event1 = true;
		PP.SetInt("Event1__Bandages", 2);
		Hero("Logan", 0, 2);

		SecoundChanceMenu screen = scene.Get<SecoundChanceMenu>();
		screen.gameObject.SetActive(true);
		Assert.Equal("Keep running: 3 bandages", screen.KeepRuningDesc.String);
	}

	[Fact]
	public void TotalMissionAddsUpOverRuns()
	{
		story.Story1.Klasy[0].Steps[0].Misje[0].Kind = StoryConfig.MissionType.KillTotal;
		EndRun(0, 3);
		Assert.Equal(0, PP.GetInt("Story1_Logan_step", 0));
		EndRun(0, 3);
		Assert.Equal(1, PP.GetInt("Story1_Logan_step", 0));
	}

	[Fact]
	public void FirstHeroToFinishTheClassGetsItsRewardAndWaitsForTheOthers()
	{
		story.Story1.Klasy[0].FinishUnlocks[0] = new StoryConfig.UnlockConf { Reward = 50, Unlock = StoryConfig.UnlockObjts.Revolver };
		Hero("Logan", 0, 1);

		summary.Show(0, 5, false);
		Assert.True(summary.ClassAdvance);
		Assert.Equal(2, PP.GetInt("Story1_Logan_step", 0));
		Assert.Equal(0, PP.GetInt("Story1_Megan_step", 0));
		Assert.Equal(1, PP.GetInt("Gun_Revolver", 0));
		// Rations: 5 kills * 8 * 0.08 = 3, and the class reward.
		Assert.Equal(53, PP.GetInt("Coins", 0));
		// The summary waits on the unlock popup, then on the rations popup, until each is claimed.
		for (int popup = 0; popup < 2; popup++)
		{
			Assert.True(Driver.RunUntil(() => summary.Revard.Active && !summary.Revard.RevardClaimed, 300));
			Driver.Run(60);
			Assert.True(summary.Active);
			menu.RunFunction("RewardClaim");
		}
		Assert.True(Driver.RunUntil(() => !summary.Active, 300));
		Assert.Equal(0, PP.GetInt("Story1_Logan_class", -1));
	}

	[Fact]
	public void LastHeroToFinishTheClassMovesEveryoneToTheNext()
	{
		Hero("Logan", 0, 1);
		Hero("Megan", 0, 2);
		Hero("Sgt", 0, 2);

		EndRun(0, 5);
		foreach (string hero in story.Story1.HeroNames)
		{
			Assert.Equal(1, PP.GetInt("Story1_" + hero + "_class", 0));
			Assert.Equal(0, PP.GetInt("Story1_" + hero + "_step", -1));
		}
	}

	[Fact]
	public void SkipTaskIsOfferedAfterEnoughLossesAndNeedsItsPrice()
	{
		EndRun(0, 0);
		Assert.False(summary.SkipTaskBtn.activeSelf);
		EndRun(0, 0);
		Assert.True(summary.SkipTaskBtn.activeSelf);
		Assert.Equal("40", summary.SkipTaskPrice.text);

		PP.SetInt("Coins", 39);
		menu.RunFunction("SummarySkipTask");
		Assert.True(menu.Screens[11].activeSelf);
		Assert.True(summary.MenuLock.activeSelf);
		Assert.Equal(39, PP.GetInt("Coins", 0));
		Assert.Equal(0, PP.GetInt("Story1_Logan_step", 0));
	}

	[Fact]
	public void SkipTaskPaidWithRationsFinishesTheHerosLastStep()
	{
		story.Story1.Klasy[0].FinishUnlocks[0].Reward = 50;
		Hero("Logan", 0, 1);
		PP.SetInt("Story1_Logan_GameLostForSkip", 1);
		EndRun(0, 0);
		PP.SetInt("Coins", 100);

		menu.RunFunction("SummarySkipTask");
		// 100 - 40 for the skip + 50 for finishing the class first.
		Assert.Equal(110, PP.GetInt("Coins", 0));
		Assert.Equal(2, PP.GetInt("Story1_Logan_step", 0));
		Assert.False(summary.SkipTaskBtn.activeSelf);
		Assert.False(menu.Screens[11].activeSelf);
		// The hero walks the map, then the summary plays its rewards again: the class reward popup.
		Assert.True(Driver.RunUntil(() => summary.Revard.Active, 300));
		menu.RunFunction("RewardClaim");
		Assert.True(Driver.RunUntil(() => !summary.Active, 300));
	}
}
