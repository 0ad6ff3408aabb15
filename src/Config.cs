/*
 * Holds the tunable game settings set in the Unity inspector: gun, perk, store, pursuit,
 * collectable, boss, hint and rating values. It also computes gun stats per upgrade level and
 * reads upgrade state. Each gun's level is stored in PlayerPrefs under "GunLevel" followed by the
 * gun index. MaxGunLevel, NextUpgradePrice and AnyUpgradeAvaiable read that key, and AddGunLevel
 * raises it. The stat getters take the level as an argument and read nothing stored.
 */
using UnityEngine;

public class Config : MonoBehaviour {

	[System.Serializable]
	public class StoreKitData
	{
		public string name_;
		public string description_;
		public string saleDescription_;
		public int rationsPrice_;
		public string price_;
		public string iapId_;
		
		public StoreKitElementData[] elementData_;
	}
	
	[System.Serializable]
	public class StoreKitElementData
	{
		public MassPackCorridor.StoreItemType type_;
		public int amount_;
	}

	[System.Serializable]
	public class Perk
	{
		public string Name;
		public int Price;
		public float[] Data;
		public string Save;
		public int SortingId;
		
		public Sprite Icon;
	}
	
	[System.Serializable]
	public class HintConfig
	{	public int HintObstacles;
		public int HintGun;

		public int HintShoot;
		public int HintTurn;
		public int HintMaxDistance;
	}

	
	[System.Serializable]
	public class PersuitConf
	{
		public float Speed;
		public float Length;

		public bool Done;
	}

	[System.Serializable]
	public class CollectableConf
	{
		public int Length;
		public int ChanceBegin;
		public int ChanceEnd;
		public bool Done;
	}

	[System.Serializable]
	public class GunConf
	{
		public string Name;
		public string UnlockedString;
		
		public Sprite Icon;
		public int SortingId;
		
		/// <summary>
		/// Defaults to 4 when the inspector does not override it.
		/// </summary>
		public int SoundId = 4;
		public powerupRenderers Obj;
		
		public int Bullets;
		public int Dmg;
		public float Range;
		public Vector2 Spread;
		public float FireSpeed;
		public float SlowDown;
		
		public int ShootVoiceBullets;
		public float ShootVoiceTime;
		public int ShootVoiceChance;
		
		public int ReloadAfter;
		public float Headshoot;
		
		/// <summary>
		/// The Upgrade_ stat fields are the values a gun reaches at full level, not amounts added
		/// per level. The Gun* getters blend from the base field toward them.
		/// </summary>
		public float Upgrade_Demage;
		public float Upgrade_Speed;
		public float Upgrade_Range;
		public int Upgrade_Bullets;
		public int[] Upgrade_Prices;
		public string Upgrade_Gold_Price;
		/// <summary>
		/// This is the denominator of every Gun* blend and the cap MaxGunLevel checks. It is
		/// separate from Upgrade_Prices.Length, which only NextUpgradePrice uses.
		/// </summary>
		public int Upgrade_Count = 3;
		public float Upgrade_Headshoot;
	}
	
	[System.Serializable]
	public class InApp
	{
		public string Name;
		public int Value;
		public string Price;
		public string SaleText;
	}
	
	
	public int SeccoundChanceWait = 5;
	public float SummaryDistanceToScore = 1.0f;
	public float SummaryKillsToScore = 8.0f;
	public float SummaryScoreToRations = 0.08f;
	public int RationsInCollectable = 10;

	public int DiaryPagesForMissions = 15;
	
	public PersuitConf[] PlayerConfigs;
	public float AnimatorSpeedupScale;
	public float FailCulldown;
	public PersuitConf[] PersuitConfigs;
	
	public float PersuitStartCulldown;
	public Vector2 PersuitSlowDown;
	public Vector2 PersuitSlowDownCulldown;
	public float AfterTurnCooldown = 2.5f;
	
	public float CooldownHeadstart = 1.0f;
	public float CooldownSecondCHance = 1.0f;
	
	public int BossHp = 600;
	public int BossKillsNeed;
	public int BossKillsNeedEverySpawn;
	public int BossDistanceNeed;
	public int BossDistanceNeedEverySpawn;
	
	public float LunchLadySlowDown = 0.1f;
	public float LunchLadyPlayerFail = 0.6f;
	
	public float BaseballSlowDown = 0.5f;
	public float BaseballHeadshootSlowdown = 1.5f;
	
	public int BossMissionChance = 50;
	
	public CollectableConf[] CollectableConfig;
	public int[] DiaryPagesConfig;
	public int[] DiaryPagesMissionConfig;
	
	public CollectableConf[] Event1CollectableConfig;
	
	public int BossKillBonus1 = 100;
	public int BossKillBonus2 = 200;
	public int BossKillBonus3 = 500;
	
	public int StartTutnsAfter = 10;
	public int RandomTutnEvery = 6;
	public float FirstRandomTurnChance = 0.23f;
	public int MaxDistanceBetweenTurns = 24;
	public int TurnBreakAfterPowerup = 3;
	public int MinDistanceBetweenCollect = 10;
	public int Collectable_MinimumAfterCollectable;
	public int Collectable_MinimumAfterGun;
	public int Collectable_MinimumBeforeGun;
	public int Event1AfterPlays = 5;
	
	public float FistRandomFireextinguisher;
	
	public int MaxDistanceBetweenFireextinguisher;
	
	public float PunishWrongSwipe;
	
	public Vector2 FogNear = new Vector2(4.0f, 1.5f);
	public Vector2 FogFar = new Vector2(6.0f, 3.0f);
	public PersuitConf[] NearConfigs;
	
	public Vector2 CamFov = new Vector2(55.0f, 75.0f);
	public float CameraFoVLength;
	public Vector2 LevelSize = new Vector2(3.0f, 0.5f);
	
	public int RandomGunEvery = 5;
	public Vector2 RandomGunChances = new Vector2(0.0f, 1.0f);
	public int RandomGunMaxDistance = 17;
	public int RandomBossGunEvery = 3;
	public int RandomBossGunMaxDistance = 10;
	
	public InApp[] InAppsCoins;
	public int GunMissionChance = 50;
	
	public float ShootingVoiceCooldown = 1.5f;
	
	public int WatchMoviePrice = 100;
	public int AttentionUpgradeYourGuns = 10000;
	
	public int ShowAdsAfterPlays = 10;
	
	public StoreKitData[] StoreKitData_;
	
	public Perk[] Perks;
	public GunConf[] Guns;
	
	public Vector3 SecondChancePrices;
	
	public int SkipTaskPrice;
	public int SkipTaskCount;
	public int SkipEventTaskPrice;
	public int SkipEventTaskCount;
	
	public int[] Hero1SkinPrices;
	public int[] Hero2SkinPrices;
	public int[] Hero3SkinPrices;
	
	public HintConfig[] HintsConfigs;
	/// <summary>
	/// Hidden from the inspector, so it is set from code at runtime, not tuned here.
	/// </summary>
	[HideInInspector] public bool HintFirstClasses;
	[HideInInspector] public int HintClassId;
	
	public int HintDiary;
	public int HintRations;
	
	public int ShowRateUsFirst = 30;
	public int ShowRateUsNext = 20;
	public string IosRateUrl = "http://studio.example/request/CorridorZ/rate_ios.php";
	public string AndroidRateUrl = "market://details?id=com.example.corridorz";
	public int DefaultArmoryPage = 1;
	public int SkinShopInfoWhenUnussed = 2;
	
	/// <summary>
	/// Returns true as soon as one gun can be upgraded now. Guns already at MaxGunLevel are
	/// skipped. Locked guns are skipped too, except index 0, which always counts as unlocked. A gun
	/// is chosen if its next price is at most the stored "Coins". Because NextUpgradePrice returns
	/// 0 when a price entry is missing, such a gun below its max level counts as affordable.
	/// </summary>
	public bool AnyUpgradeAvaiable () {
		for(int i=0; i<Guns.Length; i++) {
			if(MaxGunLevel(i))
				continue;
			
			if(PreviewLabs.PlayerPrefs.GetInt(Guns[i].UnlockedString, 0)<=0&&i!=0)
				continue;
			
			if(NextUpgradePrice(i)<=PreviewLabs.PlayerPrefs.GetInt("Coins", 0))
				return true;
		}
		return false;
	}
	
	
	/// <summary>
	/// Stats blend linearly with t = level / Upgrade_Count, and Mathf.Lerp clamps t to 0..1. For
	/// example, Dmg 10, Upgrade_Demage 40, Upgrade_Count 3 and level 1 give 10 + 30 × 0.333 = 20
	/// after the int cast.
	/// </summary>
	public int GunDmg(int id, int level) {
		return (int)Mathf.Lerp(Guns[id].Dmg, Guns[id].Upgrade_Demage, (float)level/(float)Guns[id].Upgrade_Count);
	}
	
	public float GunRange(int id, int level) {
		return Mathf.Lerp(Guns[id].Range, Guns[id].Upgrade_Range, (float)level/(float)Guns[id].Upgrade_Count);
	}
	
	public float GunHeadshoot(int id, int level) {
		return Mathf.Lerp(Guns[id].Headshoot, Guns[id].Upgrade_Headshoot, (float)level/(float)Guns[id].Upgrade_Count);
	}
	
	public float GunSpeed(int id, int level) {
		return Mathf.Lerp(Guns[id].FireSpeed, Guns[id].Upgrade_Speed, (float)level/(float)Guns[id].Upgrade_Count);
	}
	
	public int GunBullets(int id, int level) {
		// The int cast truncates, so a bullet count only rises once the blend passes the next
		// whole number.
		return (int)Mathf.Lerp(Guns[id].Bullets, Guns[id].Upgrade_Bullets, (float)level/(float)Guns[id].Upgrade_Count);
	}
	
	/// <summary>
	/// Indexes Upgrade_Prices by the current stored level, so level 0 costs Upgrade_Prices[0]. It
	/// returns 0 if the array is null or the level is at or past its length.
	/// </summary>
	public int NextUpgradePrice(int id) {
		if(Guns[id].Upgrade_Prices==null)
			return 0;
		
		if(PreviewLabs.PlayerPrefs.GetInt("GunLevel"+id, 0)>=Guns[id].Upgrade_Prices.Length)
			return 0;
			
		return Guns[id].Upgrade_Prices[PreviewLabs.PlayerPrefs.GetInt("GunLevel"+id, 0)];
	}
	
	/// <summary>
	/// Returned as the raw string from the inspector; nothing here parses it.
	/// </summary>
	public string FullUpgradePrice(int id) {
		return Guns[id].Upgrade_Gold_Price;
	}
	
	/// <summary>
	/// Increments the stored level with no upper bound and flushes it to storage at once. Past
	/// Upgrade_Count, the Gun* getters stay at the upgrade values because Lerp clamps.
	/// </summary>
	public void AddGunLevel(int id) {
		PreviewLabs.PlayerPrefs.SetInt("GunLevel"+id, PreviewLabs.PlayerPrefs.GetInt("GunLevel"+id, 0)+1);
		PreviewLabs.PlayerPrefs.Flush();
	}
	
	/// <summary>
	/// A gun counts as maxed once its stored level reaches Upgrade_Count, whatever Upgrade_Prices
	/// holds.
	/// </summary>
	public bool MaxGunLevel(int id) {
		if(PreviewLabs.PlayerPrefs.GetInt("GunLevel"+id, 0)>=Guns[id].Upgrade_Count)
			return true;
		return false;
	}
}
