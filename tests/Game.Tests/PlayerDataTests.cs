/*
 * Builds the runner scene through RunnerScene.Get, gives Config two perks priced 30 and 50 and the
 * story one empty class, and hides every menu screen. Each test can then press Menu functions or
 * call PlayerData and StoryConfig directly and read coins, counts, prices and event times back
 * from PlayerPrefs. Screens[11] turning active is how these tests tell a purchase was refused for
 * want of coins.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using PP = PreviewLabs.PlayerPrefs;

// Second chance, perks, gun upgrade, the tutorial's end and Event1, through
// PlayerData as Menu, PlayerBeh, StoryConfig and Logo reach it.
public class PlayerDataTests
{
	readonly RunnerScene scene = new RunnerScene();
	readonly Menu menu;
	readonly PlayerData data;
	readonly Config konfig;

	// The runner scene as far as these jobs reach; PlayerData active so its Awake and invokes run.
	public PlayerDataTests()
	{
		Driver.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory("playerdata").FullName;
		menu = scene.Get<Menu>();
		data = scene.Get<PlayerData>();
		konfig = scene.Get<Config>();
		konfig.Perks = new[] { Perk("PerkPrecision", 30), Perk("PerkMoreBullets", 50) };
		menu.PerksStore.Perks = new GenerateStorePage.StoreObj[0];
		data.Story.Story1 = new StoryConfig.Story { HeroNames = new[] { "Logan", "Megan", "Sgt" } };
		data.Story.Story1.Klasy = new[] { new StoryConfig.Klasa { Steps = new StoryConfig.Step[0] } };
		// All screens start off, so Screens[11] turning on later can only come from the test's own
		// press.
		foreach (GameObject screen in menu.Screens)
			screen.SetActive(false);
		data.gameObject.SetActive(true);
	}

	static Config.Perk Perk(string save, int price) { return new Config.Perk { Save = save, Price = price }; }

	[Fact]
	public void BuyPerkPaysItsPriceOrOpensNoCoins()
	{
		// Worked: 40 coins less the first perk's 30 leaves 10 and one PerkPrecision; the second
		// press, with 10 of 30, is refused and changes neither.
		PP.SetInt("Coins", 40);
		menu.RunFunction("BuyPerk1");
		Assert.Equal(10, PP.GetInt("Coins", 0));
		Assert.Equal(1, PP.GetInt("PerkPrecision", 0));
		Assert.False(menu.Screens[11].activeSelf);

		menu.RunFunction("BuyPerk1");
		Assert.True(menu.Screens[11].activeSelf);
		Assert.Equal(10, PP.GetInt("Coins", 0));
		Assert.Equal(1, PP.GetInt("PerkPrecision", 0));
	}

	[Fact]
	public void EquippedPerksUseOneOwnedOrArePaidAtRunStart()
	{
		PP.SetInt("Coins", 100);
		PP.SetInt("PerkPrecision", 1);
		menu.RunFunction("BuyPerkClass1");
		menu.RunFunction("BuyPerkClass2");
		// With one PerkPrecision owned, equipping both costs only the other perk's 50. Starting
		// the run uses the owned one and pays 50, taking 100 down to 50; after that both are
		// unowned, and the price is 30 plus 50, which is 80.
		Assert.Equal(50, data.PriceOfAllEquipedPerks());

		// PlayerBeh.StartGame
		data.ConsumePerks();
		Assert.Equal(new[] { true, true }, menu.Player.ActivePerk);
		Assert.Equal(0, PP.GetInt("PerkPrecision", 0));
		Assert.Equal(50, PP.GetInt("Coins", 0));
		Assert.Equal(80, data.PriceOfAllEquipedPerks());
	}

	[Fact]
	public void EquipBeyondTheRationsLeftOpensNoCoinsAndUnequipToggles()
	{
		PP.SetInt("Coins", 60);
		// With 60 coins the first perk (30) fits, but adding the second would make 80, so it is
		// refused; pressing the first again unequips it.
		menu.RunFunction("BuyPerkClass1");
		Assert.Equal(30, data.PriceOfAllEquipedPerks());
		menu.RunFunction("BuyPerkClass2");
		Assert.True(menu.Screens[11].activeSelf);
		Assert.Equal(30, data.PriceOfAllEquipedPerks());

		menu.RunFunction("BuyPerkClass1");
		Assert.Equal(0, data.PriceOfAllEquipedPerks());
	}

	[Fact]
	public void SecondChanceIsPaidByTierOrOpensNoCoins()
	{
		// The three components are prices by count: the first second chance costs 10, taking 25
		// down to 15, and the next would cost 20, more than the 15 left.
		konfig.SecondChancePrices = new Vector3(10, 20, 40);
		menu.Screens[0].SetActive(false);
		scene.Fill(menu.Screens[0].AddComponent<SecoundChanceMenu>(), 0);
		menu.MenuMap.Desc2.gameObject.AddComponent<TextMesh>();
		menu.Player.Persuits = new PlayerBeh.PersuitElement[0];
		menu.SecChFillButt.Connected = new SecondChanceFillButton[0];
		PP.SetInt("Coins", 25);
		menu.RunFunction("SecoundChanceAnim");
		Assert.Equal(15, PP.GetInt("Coins", 0));
		Assert.Equal(1, PP.GetInt("SecondChanceCount", 0));

		menu.RunFunction("SecoundChanceAnim");
		Assert.True(menu.Screens[11].activeSelf);
		Assert.Equal(15, PP.GetInt("Coins", 0));
		Assert.Equal(1, PP.GetInt("SecondChanceCount", 0));
	}

	[Fact]
	public void UpgradeGunPaysNextLevelPrice()
	{
		// Going from level 0 to 1 costs the first price, taking 150 down to 50; the next costs
		// 200, more than 50, so it is refused.
		konfig.Guns = new[] { new Config.GunConf { UnlockedString = "", Upgrade_Prices = new[] { 100, 200 }, Upgrade_Count = 2 } };
		menu.GunsStore.Name.gameObject.AddComponent<MeshRenderer>();
		menu.GunsStore.FullPrice.gameObject.AddComponent<MeshRenderer>();
		menu.GunsStore.FullPrice.gameObject.AddComponent<MaxTextSize>();
		menu.GunsStore.GunHolds = new Transform[1];
		menu.GunsStore.GunAten = new bool[1];
		menu.GunsStore.GunMats = new[] { new Material() };
		foreach (SpriteRenderer page in menu.GunsStore.Page.Pages)
			page.gameObject.AddComponent<BoxCollider>();
		PP.SetInt("Coins", 150);
		menu.RunFunction("UpgradeGun");
		Assert.Equal(50, PP.GetInt("Coins", 0));
		Assert.Equal(1, PP.GetInt("GunLevel0", 0));

		menu.RunFunction("UpgradeGun");
		Assert.True(menu.Screens[11].activeSelf);
		Assert.Equal(50, PP.GetInt("Coins", 0));
		Assert.Equal(1, PP.GetInt("GunLevel0", 0));
	}

	[Fact]
	public void Event1StartsWhenItsTimeComesAndEndsWithItsMission()
	{
		StoryConfig story = data.Story;
		// Min and max are both 3, so the next time is exactly 3 hours on; the 5 seconds of slack
		// cover the clock moving during the call.
		story.Events.Event1HourMin = story.Events.Event1HourMax = 3;
		story.Events.MissionsEvent1 = new[] { new GameEventConfig.MisjaEvent1 { Kind = StoryConfig.MissionType.EventBandage } };
		story.Events.Event1Parameters = new[] { 5, 8 };
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

		menu.PlayerFinishedTutorial();
		Assert.InRange(PP.GetInt("Event1NextTime", 0), now + 3 * 3600, now + 3 * 3600 + 5);
		Driver.Run(2);
		Assert.False(data.Event1Loaded);

		PP.SetInt("Event1NextTime", (int)now - 1);
		Assert.True(Driver.RunUntil(() => data.Event1Loaded, 60));
		// The bandage mission's index, 0 or 1, is what picks the target from Event1SelectedParams
		// below.
		Assert.InRange(PP.GetInt("GameEvent1IsSick", -1), 0, 2);
		Assert.InRange(PP.GetInt("GameEvent1Mission_bandages", -1), 0, 1);

		// The hero room opening starts it and shows its popup.
		menu.OpenMenu(1);
		Assert.True(data.Event1);
		Assert.True(menu.Screens[21].activeSelf);
		Assert.Equal(1, PP.GetInt("GameEvent1", 0));

		// Setting the bandage count to the chosen target completes the mission, which ends the
		// event and schedules the next one.
		PP.SetInt("Event1__Bandages", story.Events.Event1SelectedParams()[PP.GetInt("GameEvent1Mission_bandages", 0)]);
		Assert.True(story.CheckProgress());
		Assert.False(data.Event1);
		Assert.True(data.Event1Finished);
		Assert.Equal(PP.GetInt("GameEvent1IsSick", -1), PP.GetInt("GameEvent1LastSick", -2));
		Assert.True(PP.GetInt("Event1NextTime", 0) > now);
	}

	[Fact]
	public void TutorialEndKeepsAPlannedEvent1AndReportsTheEngagementWithoutADevice()
	{
		// MP (analytics, Crashlytics) and MPC up, as preload starts them; the engagement action goes
		// through MPC and MP to Tapjoy, which answers nothing.
		MassPackCorridor.Initialization();
		// Unlike the previous test, where no time was saved and one 3 hours on was set, a time
		// already planned is left as it was.
		PP.SetInt("Event1NextTime", 1234);
		menu.PlayerFinishedTutorial();
		Assert.Equal(1234, PP.GetInt("Event1NextTime", 0));
	}

	[Fact]
	public void QualityFromSettingsPicksTheEnemyRenderer()
	{
		EnemyHitFX enemy = scene.Get<EnemyHitFX>();
		// Quality0 enables enemy renderer 1 and Quality2 enables renderer 0; the second also sets
		// the engine's quality level to 2.
		menu.RunFunction("Quality0");
		enemy.ShowEnemyRenderer(true);
		Assert.True(enemy.EnemyRenderer[1].enabled);
		Assert.False(enemy.EnemyRenderer[0].enabled);

		menu.RunFunction("Quality2");
		enemy.ShowEnemyRenderer(true);
		Assert.True(enemy.EnemyRenderer[0].enabled);
		Assert.False(enemy.EnemyRenderer[1].enabled);
		Assert.Equal(2, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void RunHeadshotsAddToTheTotalOnce()
	{
		// Saving twice in one run adds the run's 3 headshots only once; ClearTempSave starts a new
		// run, whose 2 bring the total to 5.
		PP.SetInt("Story1_Megan_HeadsInOne", 3);
		data.SaveAllTotalData();
		data.SaveAllTotalData();
		Assert.Equal(3, PP.GetInt("TotalHeadshots", 0));

		data.Story.ClearTempSave();
		PP.SetInt("Story1_Megan_HeadsInOne", 2);
		data.SaveAllTotalData();
		Assert.Equal(5, PP.GetInt("TotalHeadshots", 0));
	}

	[Fact]
	public void QuitRunRestoresPerGunHeadshotTotals()
	{
		// The total saved at run start, 4, comes back even though the run raised it to 9.
		PP.SetInt("Story1_Logan_HeadsGunInTotal2", 4);
		data.Story.SaveTotalDataAtStart();
		PP.SetInt("Story1_Logan_HeadsGunInTotal2", 9);
		data.Story.LoadSavedTotalData();
		Assert.Equal(4, PP.GetInt("Story1_Logan_HeadsGunInTotal2", 0));
	}

	[Fact]
	public void FinishedTutorialSkipsTheIntroMovieAtNextBoot()
	{
		data.FinishedTutorial();

		// The boot runs the patcher first, from the server.
		GameServer.Start();
		BootTests.BootScene();
		Assert.True(Driver.RunUntil(() => Driver.ScenesAsked.Contains("preload"), 10));
		GameServer.Stop();
		Assert.Equal(1, PP.GetInt("IngoreMovie", -1));
	}
}
