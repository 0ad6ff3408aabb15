using System;
using System.IO;
using UnityEngine;
using Xunit;
using PP = PreviewLabs.PlayerPrefs;

// Skins (rent, buy, wear) and in-app purchases and restore, from the menu.
public class StoreTests
{
	readonly RunnerScene scene = new RunnerScene();
	readonly Menu menu;

	public StoreTests()
	{
		Driver.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory("store-tests").FullName;
		// Offline, with the store catalogue cached at an earlier start: the glock's gold upgrade is an
		// in-app purchase.
		PlayerPrefs.SetString("mass_pack_corridor_store", "{\"store\":{\"gun\":[{\"name\":\"glock\",\"upgrade\":[{\"name\":\"upgrade_gold\",\"iap_id\":\"Glock Full Upgrade\"}]}]}}");
		menu = scene.Menu();
		menu.gameObject.SetActive(true);
		Driver.Frame();
	}

	void Animate()
	{
		Assert.True(Driver.RunUntil(() => !menu.Animating, 60));
	}

	// The skin page on screen 23 with the three menu models and one mesh holder a page.
	GenerateSkinsPage SkinPage()
	{
		GenerateSkinsPage skins = scene.OnScreen<GenerateSkinsPage>(menu, 23);
		skins.Pages.PagePrefab = RunnerScene.Prefab("dot", typeof(SpriteRenderer), typeof(BoxCollider), typeof(MenuButton));
		skins.MeshHolderId = new[] { 0, 0, 0, 1, 1, 1, 2, 2, 2 };
		skins.SkinNameId = new int[9];
		skins.Paths = new string[9];
		skins.Konfig.Hero1SkinPrices = new[] { 0, 60, 90 };
		for (int i = 0; i < 9; i++)
		{
			skins.Paths[i] = "Characters/SkinSelect/skin" + i;
			RunnerScene.Prefab(skins.Paths[i], typeof(HeroMeshRes)).GetComponent<HeroMeshRes>().HeroMesh = new Mesh();
		}
		for (int h = 1; h <= 3; h++)
		{
			HeroMenuSkin model = RunnerScene.Prefab("Characters/SkinSelect/character_0" + h + "_skin_idle", typeof(HeroMenuSkin)).GetComponent<HeroMenuSkin>();
			model.Rend = model.gameObject.AddComponent<SkinnedMeshRenderer>();
		}
		return skins;
	}

	void Loaded(GenerateSkinsPage skins)
	{
		Assert.True(Driver.RunUntil(() => skins.Loading.activeSelf, 60));
		Assert.True(Driver.RunUntil(() => !skins.Active && !skins.Loading.activeSelf, 60));
	}

	[Fact]
	public void SkinIsBoughtWithCoinsWornAndRentedAfterTheAd()
	{
		GenerateSkinsPage skins = SkinPage();
		PP.SetInt("Coins", 100);
		menu.OpenMenu(1, true);
		menu.RunFunction("ClassSkins");
		Animate();
		Loaded(skins);
		// Logan's first skin not yet bought opens.
		Assert.Equal(1, skins.SelectedPage);
		Assert.True(skins.ButtonRent.activeSelf);

		skins.RunFunction("Buy");
		Assert.Equal(40, PP.GetInt("Coins", 0));
		Assert.Equal(2, PP.GetInt("HeroSkin0State_1", 0));
		Assert.Equal(1, PP.GetInt("HeroSkin0", 0));
		Assert.True(skins.WearSelected.activeSelf);

		skins.RunFunction("skinpage_1");
		Loaded(skins);
		skins.RunFunction("Select");
		Assert.Equal(0, PP.GetInt("HeroSkin0", -1));

		// Too few coins for skin 2: the no-coins popup, nothing bought.
		skins.RunFunction("skinpage_3");
		Loaded(skins);
		skins.RunFunction("Buy");
		Assert.True(menu.Screens[11].activeSelf);
		Assert.Equal(40, PP.GetInt("Coins", 0));
		Assert.Equal(0, PP.GetInt("HeroSkin0State_2", 0));
		Animate();

		// Renting asks for an ad; there is none here, so the skin stays locked until the ad's success.
		menu.RunFunction("PopupNoCoinsClose");
		skins.RunFunction("Rent");
		Animate();
		Assert.True(menu.Screens[Menu.POPUP_WINDOW_ONE_BUTTON].activeSelf);
		Assert.Equal(0, PP.GetInt("HeroSkin0State_2", 0));
		skins.RunFunction("RentSuccess");
		Assert.Equal(1, PP.GetInt("HeroSkin0State_2", 0));
		Assert.Equal(2, PP.GetInt("HeroSkin0", 0));
		Assert.True(skins.RentSelected.activeSelf);
	}

	[Theory]
	[InlineData("BuyCoins01")]
	[InlineData("StoreBuyKit0")]
	[InlineData("BuyGunGolden")]
	[InlineData("RestorePurchases")]
	public void PurchaseIsUnpaidAndGivesNothing(string function)
	{
		menu.Konfig.StoreKitData_ = new[] { new Config.StoreKitData { iapId_ = "Hot Deal", elementData_ = new Config.StoreKitElementData[0] } };
		menu.Konfig.Guns[0].Name = "Glock";
		PP.SetInt("Coins", 5);

		menu.RunFunction(function);
		Assert.True(menu.Screens[Menu.POPUP_WINDOW_NO_BUTTONS].activeSelf);
		Animate();
		Driver.Run(30);

		Assert.False(menu.Screens[Menu.POPUP_WINDOW_NO_BUTTONS].activeSelf);
		Assert.False(menu.Screens[Menu.POPUP_WINDOW_TWO_BUTTONS].activeSelf);
		Assert.Equal(5, PP.GetInt("Coins", 0));
		Assert.Equal(0, PP.GetInt("GunLevel0", 0));
	}
}
