using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's save data and economy: rations ("Coins"), perks (owned count under Perks[i].Save,
/// equipped flag under Save+"_equip"), quality, tutorial, totals, gun skins and Event1 (a hero
/// falls sick at "Event1NextTime", a unix time in seconds, and the others fetch supplies).
/// </summary>
public class PlayerData : MonoBehaviour {

	public Config Konfig;
	public PlayerBeh Player;
	public Menu MenuBeh;
	public StoryConfig Story;

	public bool Event1, Event1Finished, Event1Loaded, ShowEvent1Popup;

	public Material[] GunMats;
	public Texture GoldTexture, StandardTexture;

	// Headshots of the current run already added to "TotalHeadshots".
	int HeadsCounted;

	void Awake() {
		Event1 = PreviewLabs.PlayerPrefs.GetInt("GameEvent1", 0) > 0;
		InvokeRepeating("CheckEvent1Time", 0, 1);
	}

	public void AddCoins(int amount) {
		PreviewLabs.PlayerPrefs.SetInt("Coins", PreviewLabs.PlayerPrefs.GetInt("Coins", 0) + amount);
		PreviewLabs.PlayerPrefs.Flush();
	}

	/// <summary>
	/// Buys one perk for its price; without enough rations the "no coins" popup opens instead.
	/// </summary>
	public void BuyPerk(int id, bool free = false) {
		Config.Perk perk = Konfig.Perks[id];
		if(!free) {
			if(PreviewLabs.PlayerPrefs.GetInt("Coins", 0) < perk.Price) {
				MenuBeh.OpenMenu(11, false);
				MenuBeh.PopupNoCoinsText.ShowText(2);
				return;
			}
			AddCoins(-perk.Price);
		}
		PreviewLabs.PlayerPrefs.SetInt(perk.Save, PreviewLabs.PlayerPrefs.GetInt(perk.Save, 0) + 1);
		PreviewLabs.PlayerPrefs.Flush();
	}

	/// <summary>
	/// Toggles a perk for the coming runs. Returns 1 when a perk not owned can't be paid on top of
	/// the equipped ones, 2 when equipped, 3 when unequipped.
	/// </summary>
	public int EquipPerk(int id, bool free) {
		string equip = Konfig.Perks[id].Save + "_equip";
		if(PreviewLabs.PlayerPrefs.GetInt(equip, 0) > 0) {
			PreviewLabs.PlayerPrefs.SetInt(equip, 0);
			return 3;
		}
		if(!free && PreviewLabs.PlayerPrefs.GetInt(Konfig.Perks[id].Save, 0) <= 0 && PreviewLabs.PlayerPrefs.GetInt("Coins", 0) < PriceOfAllEquipedPerks() + Konfig.Perks[id].Price)
			return 1;
		PreviewLabs.PlayerPrefs.SetInt(equip, 1);
		return 2;
	}

	/// <summary>
	/// Rations the equipped perks that are not owned will cost at the start of a run.
	/// </summary>
	public int PriceOfAllEquipedPerks() {
		int price = 0;
		for(int i = 0; i < Konfig.Perks.Length; i++) {
			if(PreviewLabs.PlayerPrefs.GetInt(Konfig.Perks[i].Save + "_equip", 0) > 0 && PreviewLabs.PlayerPrefs.GetInt(Konfig.Perks[i].Save, 0) <= 0)
				price += Konfig.Perks[i].Price;
		}
		return price;
	}

	public void UnequipAllPerks() {
		for(int i = 0; i < Konfig.Perks.Length; i++)
			PreviewLabs.PlayerPrefs.SetInt(Konfig.Perks[i].Save + "_equip", 0);
		PreviewLabs.PlayerPrefs.Flush();
	}

	/// <summary>
	/// At the start of a run each equipped perk uses one owned or is paid with rations, and becomes
	/// active; one that can be neither is unequipped. Perk 2 starts the run with a gun.
	/// </summary>
	public void ConsumePerks() {
		Player.ActivePerk = new bool[Konfig.Perks.Length];
		for(int i = 0; i < Konfig.Perks.Length; i++) {
			string save = Konfig.Perks[i].Save;
			if(PreviewLabs.PlayerPrefs.GetInt(save + "_equip", 0) <= 0)
				continue;
			if(PreviewLabs.PlayerPrefs.GetInt(save, 0) > 0)
				PreviewLabs.PlayerPrefs.SetInt(save, PreviewLabs.PlayerPrefs.GetInt(save, 0) - 1);
			else if(PreviewLabs.PlayerPrefs.GetInt("Coins", 0) >= Konfig.Perks[i].Price)
				AddCoins(-Konfig.Perks[i].Price);
			else {
				PreviewLabs.PlayerPrefs.SetInt(save + "_equip", 0);
				continue;
			}
			Player.ActivePerk[i] = true;
		}
		if(Player.ActivePerk.Length > 2 && Player.ActivePerk[2]) {
			string key = StoryConfig.GameSave + Story.Story1.HeroNames[Player.SelPlayer] + "_StartWithGun";
			PreviewLabs.PlayerPrefs.SetInt(key, PreviewLabs.PlayerPrefs.GetInt(key, 0) + 1);
			Player.UpdateSelectedGun(0, 0);
			Player.CollectGun(true);
		}
		PreviewLabs.PlayerPrefs.Flush();
	}

	/// <summary>
	/// Saved as level+1, as Logo reads it.
	/// </summary>
	public void ChangeQuality(int id) {
		PreviewLabs.PlayerPrefs.SetInt("SavedQuality", id + 1);
		PreviewLabs.PlayerPrefs.Flush();
		QualitySettings.SetQualityLevel(id);
	}

	/// <summary>
	/// The intro movie plays until a tutorial is finished once.
	/// </summary>
	public void FinishedTutorial() {
		PreviewLabs.PlayerPrefs.SetInt("GameStart", 1);
		PreviewLabs.PlayerPrefs.Flush();
	}

	/// <summary>
	/// Adds the run's headshots not yet counted to "TotalHeadshots" and writes the saves out.
	/// </summary>
	public void SaveAllTotalData() {
		int heads = HeadsInRun();
		PreviewLabs.PlayerPrefs.SetInt("TotalHeadshots", PreviewLabs.PlayerPrefs.GetInt("TotalHeadshots", 0) + heads - HeadsCounted);
		HeadsCounted = heads;
		PreviewLabs.PlayerPrefs.Flush();
	}

	// The per-run counters were cleared (StoryConfig.ClearTempSave, ClearAllSaves).
	public void ClearTempData() {
		HeadsCounted = HeadsInRun();
	}

	public void ClearMissionEndData() {
		ClearTempData();
	}

	int HeadsInRun() {
		int heads = 0;
		foreach(string hero in Story.Story1.HeroNames)
			heads += PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + hero + "_HeadsInOne", 0);
		return heads;
	}

	/// <summary>
	/// Gun 0 is always unlocked; the others by their UnlockedString save.
	/// </summary>
	public int GetRandomUnlockedGun() {
		List<int> guns = new List<int>();
		for(int i = 0; i < Konfig.Guns.Length; i++) {
			if(i == 0 || PreviewLabs.PlayerPrefs.GetInt(Konfig.Guns[i].UnlockedString, 0) > 0)
				guns.Add(i);
		}
		return guns[Random.Range(0, guns.Count)];
	}

	/// <summary>
	/// Fully upgraded guns get the gold matcap, as in the armoury.
	/// </summary>
	public void LoadGunUpgradeSkins() {
		for(int i = 0; i < GunMats.Length; i++)
			GunMats[i].SetTexture("_MatCap", Konfig.MaxGunLevel(i) ? GoldTexture : StandardTexture);
	}

	public void PlayerDeatchAutoplay() {
		Debug.Log("Autoplay death at " + (int)(Player.RunnedDistance * 2));
	}

	static int Now() {
		return (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	public void GenerateNextEvent1Time() {
		int hours = Random.Range(Story.Events.Event1HourMin, Story.Events.Event1HourMax + 1);
		PreviewLabs.PlayerPrefs.SetInt("Event1NextTime", Now() + hours * 3600);
		PreviewLabs.PlayerPrefs.Flush();
	}

	/// <summary>
	/// When the time comes a hero falls sick and a supply mission is drawn; Menu starts it
	/// (FinishCreateGameEvent1) and shows the popup when the hero room opens.
	/// </summary>
	void CheckEvent1Time() {
		int next = PreviewLabs.PlayerPrefs.GetInt("Event1NextTime", 0);
		if(Event1 || Event1Loaded || next == 0 || Now() < next)
			return;
		GameEventConfig events = Story.Events;
		PreviewLabs.PlayerPrefs.SetInt("GameEvent1IsSick", Random.Range(0, 3));
		PreviewLabs.PlayerPrefs.SetInt("GameEvent1MissionId", Random.Range(0, events.MissionsEvent1.Length));
		int count = events.Event1SelectedParams().Length;
		PreviewLabs.PlayerPrefs.SetInt("GameEvent1Mission_bandages", Random.Range(0, count));
		PreviewLabs.PlayerPrefs.SetInt("GameEvent1Mission_pills", Random.Range(0, count));
		PreviewLabs.PlayerPrefs.SetInt("GameEvent1Mission_water", Random.Range(0, count));
		PreviewLabs.PlayerPrefs.SetInt("Event1__Bandages", 0);
		PreviewLabs.PlayerPrefs.SetInt("Event1__Pills", 0);
		PreviewLabs.PlayerPrefs.SetInt("Event1__Water", 0);
		Event1Loaded = true;
		ShowEvent1Popup = true;
	}

	public void FinishCreateGameEvent1() {
		Event1Loaded = false;
		Event1 = true;
		PreviewLabs.PlayerPrefs.SetInt("GameEvent1", 1);
		PreviewLabs.PlayerPrefs.Flush();
	}

	/// <summary>
	/// The sick hero is well again; the summary shows the event as done and the next one is timed.
	/// </summary>
	public void FinishGameEvent1() {
		Event1 = false;
		Event1Finished = true;
		PreviewLabs.PlayerPrefs.SetInt("GameEvent1", 0);
		PreviewLabs.PlayerPrefs.SetInt("GameEvent1LastSick", PreviewLabs.PlayerPrefs.GetInt("GameEvent1IsSick", 0));
		PreviewLabs.PlayerPrefs.SetInt("Event1_GameLostForSkip", 0);
		GenerateNextEvent1Time();
	}
}
