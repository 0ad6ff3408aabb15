using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Facebook;
using System;
using SolvaVo.Collections;

/// <summary>
/// Derives from Singleton&lt;MassPackCorridor&gt;, and every static method below works on Instance,
/// so all callers share one store_, one set of in-flight flags and one set of stored callbacks.
/// </summary>
public class MassPackCorridor : Singleton<MassPackCorridor>
{
	// **** LEADERBOARD ID's
	public const string           LEADERBOARD_BEST_SCORE             = "Best Score";
	
	// **** ACHIEVEMENT ID's
	// Zombies grabbing the player
	public const string           ACHIEVEMENT_FRESH_MEAT             = "Fresh Meat";
	/// <summary>
	/// SendStatistics divides by literal numbers (40076, 5000, 1000, 500, 36, 10000) rather than by
	/// these goal fields, and only the diary loop bound reads ACHIEVEMENT_GOAL_DEAR_DIARY, so
	/// changing a goal here means editing the matching literal as well.
	/// </summary>
	public const int              ACHIEVEMENT_GOAL_FRESH_MEAT        = 1;
	// Bringing the player to the next class set
	public const string           ACHIEVEMENT_RING_A_BELL             = "Ring a Bell";
	/// <summary>
	/// AdvancePlayersToNextClass reports this achievement for class numbers of 2 or more, which
	/// matches this goal by a literal comparison.
	/// </summary>
	public const int              ACHIEVEMENT_GOAL_RING_A_BELL        = 2;
	// Reaching a best distance of 1 000 m
	public const string           ACHIEVEMENT_FAST_FOOD              = "Fast Food";
	/// <summary>
	/// SendStatistics grants this achievement outright once the saved BestDistance reaches 1000,
	/// rather than reporting partial progress.
	/// </summary>
	public const int              ACHIEVEMENT_GOAL_FAST_FOOD         = 1000;
	// Reaching 1 000 zombies killed in total
	public const string           ACHIEVEMENT_BRAINDEAD              = "Braindead";
	public const int              ACHIEVEMENT_GOAL_BRAINDEAD         = 1000;
	// Reaching the 40 076 m stat of total distance
	public const string           ACHIEVEMENT_THE_EQUATOR            = "The Equator";
	public const int              ACHIEVEMENT_GOAL_THE_EQUATOR       = 40076;
	// Reaching 5 000 shots stat of bullets fired
	public const string           ACHIEVEMENT_MACHINE_GUN            = "Machine Gun";
	public const int              ACHIEVEMENT_GOAL_MACHINE_GUN       = 5000;
	// Reaching 10 000 horizontal and vertical obstacles
	public const string           ACHIEVEMENT_SOLVAVO          = "SolvaVo";
	public const int              ACHIEVEMENT_GOAL_SOLVAVO     = 10000;
	// Destroying the main menu lamp
	public const string           ACHIEVEMENT_CHIEF_EXECUTIVE_JANITOR= "Chief Executive Janitor";
	public const int              ACHIEVEMENT_GOAL_CHIEF_EXECUTIVE_JANITOR = 1;
	// Starting a run with all perks, or all but one, enabled
	public const string           ACHIEVEMENT_OVERDOSED              = "Overdosed";
	public const int              ACHIEVEMENT_GOAL_OVERDOSED         = 1;
	// Opening 500 doors
	public const string           ACHIEVEMENT_BUTLER                 = "Butler";
	public const int              ACHIEVEMENT_GOAL_BUTLER            = 500;
	// Reaching 5 000 headshots
	public const string           ACHIEVEMENT_SNIPER                 = "Sniper";
	public const int              ACHIEVEMENT_GOAL_SNIPER            = 5000;
	// Finding all 36 diary pages
	public const string           ACHIEVEMENT_DEAR_DIARY             = "Dear Diary";
	public const int              ACHIEVEMENT_GOAL_DEAR_DIARY        = 36;

	// ****** MOPUB AD ID
	public const string           MOPUB_MAIN_MENU                    = "Main Menu";
	/// <summary>
	/// Both ad ids are keys for GetStoreMopubTime's search of store_.mopub_.ad_, and
	/// EventMassPackShowInterstitialAdSuccess compares the returned id against them to decide which
	/// first-time flag to clear.
	/// </summary>
	public const string           MOPUB_SUMMARY                      = "Summary";

	// ****** PAY PER ENGAGEMENT ID
	/*
	 * Complete tutorial
	 */
	public static string          PAY_PER_ENGAGEMENT_COMPLETE_TUTORIAL_ID = "Complete tutorial";

	// ****** STORE ITEMS NAME
	public const string           RATION_PACK_01                     = "Small Ration Pack";
	/// <summary>
	/// RATION_PACK_01 to 04 are matched against Config.InAppsCoins names in
	/// UpdateGameConfigFromServer and then looked up in store_.rationPacks_ by exact name;
	/// RATION_PACK_05 is reached through a config entry named "Massive rations pack" instead of its
	/// own text.
	/// </summary>
	public const string           RATION_PACK_02                     = "Medium Ration Pack";
	public const string           RATION_PACK_03                     = "Big Ration Pack";
	public const string           RATION_PACK_04                     = "Large Ration Pack";
	public const string           RATION_PACK_05                     = "Epic Ration Pack";
	public const string           GLOCK_FULL_UPGRADE                 = "Glock Full Upgrade";
	public const string           PUMP_SHOTGUN_FULL_UPGRADE          = "Pump Shotgun Full Upgrade";
	public const string           SMG_FULL_UPGRADE                   = "Smg Full Upgrade";
	public const string           REVOLVER_FULL_UPGRADE              = "Revolver Full Upgrade";
	public const string           DESERT_EAGLE_FULL_UPGRADE          = "Desert Eagle Full Upgrade";
	public const string           SAW_OFF_FULL_UPGRADE               = "Saw Off Full Upgrade";
	public const string           HOT_DEAL                           = "Hot Deal";
	public const string           AD_FREE                            = "Ad Free";
	public const string           DOUBLE_RATIONS                     = "Double Rations";

	// ****** MISCELLANOUS
	public const int              STORE_REFRESH_TIME                 = 8 * 60 * 60; // 28800
	/// <summary>
	/// STORE_REFRESH_TIME (8 hours in seconds) is the throttle passed to ServerStore when a menu
	/// opens after the first visit; this login interval uses the same seconds-based throttle
	/// argument that ServerLogin takes.
	/// </summary>
	public const int              LOGIN_REFRESH_TIME                 = 30 * 60; // 1800
	/// <summary>
	/// Local clock hour used by SetNextCollectDailyRewardTimeOffline when no server timer is known:
	/// 4 makes the offline reward unlock at 04:00 local time.
	/// </summary>
	private const int             DAILY_REWARD_LOCAL_HOUR            = 4;
	/// <summary>
	/// Caps the friends leaderboard built in EventMassPackFacebookGetFriendsScoresSuccess at five
	/// rows. These are the top rows plus, when the player ranks lower, the player's own row in
	/// place of the fifth.
	/// </summary>
	private const int             FACEBOOK_LOCAL_SCORE_CACHE_MAX_SIZE= 5;
	/// <summary>
	/// One hour in seconds, in the unit that GetFacebookLocalScoreCache takes for its throttle
	/// argument.
	/// </summary>
	public const int              FACEBOOK_LOCAL_SCORE_CACHE_TIME_FROM_LAST_CONNECTION = 60 * 60; // 3600

	// ****** SAVE GAME
	public const string           SAVE_GROUP_NAME                    = "group.com.solvavo.corridorz";
	public const string           SAVE_SHARED_DATA_NAME              = "CorridorWatchSharedSave";
	public const string           SAVE_LOCAL_DATA_NAME               = "CorridorWatchLocalSave";
	public const int              SAVE_VERSION                       = 1;

	/// <summary>
	/// Loaded from Resources in LoadConfig. It supplies the server base URL, the per-call URL
	/// suffixes, the offline store JSON and the default send-player-result settings. LoadStore and
	/// every request method dereference it, so LoadConfig has to run before them.
	/// </summary>
	private MassPackCorridorConfig massPackCorridorConfig_;

    /// <summary>
    /// Player identity sent by DefaultPlayerServerDataForm. loginId_ is read from PlayerPrefs at
    /// start and replaced by the server's key_id through SetPlayerLoginId.
    /// </summary>
    public class PlayerData
    {
		public string loginId_;
    }
    public PlayerData playerData_ = new PlayerData();

	/// <summary>
	/// System seconds of the last successful login. It stays 0 until one succeeds, so the first
	/// elapsed-time check compares the full current clock value against the interval.
	/// </summary>
	private long   lastServerLoginTime_    = 0;
	/// <summary>
	/// True while a login request is outstanding. ServerLogin sets it, and only the two login Event
	/// methods clear it, so a second ServerLogin is refused until the first has reported.
	/// </summary>
	private bool   isServerLoginConnection_= false;

	/// <summary>
	/// One entry of a kit's product list. type_ is derived from name_ by StringToStoreItemType, and
	/// type_ and amount_ are copied into Config.StoreKitElementData.
	/// </summary>
	public class StoreKitProduct
	{
		public string        name_;
		public StoreItemType type_;
		public int           amount_;
		public string        description_;
	}

	/// <summary>
	/// A bundle sold for rations_ or for a real-money purchase identified by iapId_.
	/// UpdateGameConfigFromServer looks iapId_ up through MassPack.GetIAPProduct to get the
	/// displayed price.
	/// </summary>
	public class StoreKit
	{
		public string                    name_;
		public string                    description_;
		public string                    saleDescription_;
		public int                       rations_;
		public string                    iapId_;
		public List<StoreKitProduct> products_;

		public StoreKit()
		{
			products_       = new List<StoreKitProduct>();
		}
	}

	/// <summary>
	/// Parsed from the server gun name by StringToStoreGunType. UNKNOWN covers every other name and
	/// is also what config gun names that match no case are looked up as.
	/// </summary>
	public enum StoreGunType
	{
		GLOCK,
		PUMP_SHOTGUN,
		SMG,
		REVOLVER,
		DESERT_EAGLE,
		SAW_OFF,
		UNKNOWN
	}
	
	/// <summary>
	/// UPGRADE_01 to UPGRADE_05 fill Upgrade_Prices slots 0 to 4 in UpdateGameConfigFromServer,
	/// while UPGRADE_GOLD supplies a real-money price string instead of rations.
	/// </summary>
	public enum StoreGunUpgradeType
	{
		UPGRADE_01,
		UPGRADE_02,
		UPGRADE_03,
		UPGRADE_04,
		UPGRADE_05,
		UPGRADE_GOLD,
		UNKNOWN
	}
	
	/// <summary>
	/// rations_ is read for the five numbered tiers, and iapId_ only for UPGRADE_GOLD.
	/// </summary>
	public class StoreGunUpgrade
	{
		public string               name_;
		public StoreGunUpgradeType  type_;
		public int                  rations_;
		public string               iapId_;
	}
	
	/// <summary>
	/// A gun and its upgrade tiers as sent by the server. GetStoreGun and GetStoreGunUpgrade search
	/// these by type.
	/// </summary>
	public class StoreGun
	{
		public string                      name_;
		public StoreGunType                type_;
		public List<StoreGunUpgrade>       upgrades_;
		public string                      saleDescription_;
		
		public StoreGun()
		{
			upgrades_ = new List<StoreGunUpgrade>();
		}
	}

	/// <summary>
	/// Real-money ration pack. GetStoreRationPack finds it by exact name_, and it is priced through
	/// iapId_.
	/// </summary>
	public class StoreRationPack
	{
		public string                  name_;
		public int                     rations_;
		public string                  iapId_;
		public string                  saleDescription_;
	}
	
	/// <summary>
	/// Rations price of a perk. type_ is parsed from name_ so that GetStorePerk can find the perk
	/// by StoreItemType.
	/// </summary>
	public class StorePerk
	{
		public string                  name_;
		public StoreItemType           type_;
		public int                     rations_;
	}

	/// <summary>
	/// Name and rations price of a second-chance purchase, filled from the store's second_chance
	/// list.
	/// </summary>
	public class StoreSecondChance
	{
		public string                  name_;
		public int                     rations_;
	}
	
	/// <summary>
	/// Parsed from the exact strings Logan, Megan and SgtWilliams. The value selects which Hero
	/// skin price array a StoreSkin writes into.
	/// </summary>
	public enum StoreHeroType
	{
		LOGAN,
		MEGAN,
		SGT_WILLIAMS,
		UNKNOWN
	}

	/// <summary>
	/// Skin price entry. id_ is used directly as the index into the hero's skin price array and is
	/// bounds-checked before use.
	/// </summary>
	public class StoreSkin
	{
		public StoreHeroType    hero_;
		public int              id_;
		public string           saleDescription_;
		public int              rations_;
	}

	/// <summary>
	/// One rewarded-ad slot. type_ comes from MassPack.StringToFreeCoinsType, and position_ is
	/// handed to MassPack.SetFreeCoinsShowAd when the store is parsed.
	/// </summary>
	public class StoreFreeCoins
	{
		public string                  name_;
		public MassPack.FreeCoinsType  type_;
		public int                     position_;
	}

	/// <summary>
	/// rations_ replaces Config.WatchMoviePrice only when it is above 0, so a zero here keeps the
	/// config's own price.
	/// </summary>
	public class StoreWatchMovie
	{
		public int                                rations_;
		public List<StoreFreeCoins>               ad_;

		public StoreWatchMovie()
		{
			ad_               = new List<StoreFreeCoins>();
		}
	}

	/// <summary>
	/// id_ is matched against MOPUB_MAIN_MENU or MOPUB_SUMMARY, and time_ is the value
	/// GetStoreMopubTime returns for that id.
	/// </summary>
	public class StoreMopubAd
	{
		public string     id_;
		public int        time_;
	}

	public class StoreMopub
	{
		public List<StoreMopubAd>                 ad_;
		
		public StoreMopub()
		{
			ad_               = new List<StoreMopubAd>();
		}
	}

	/// <summary>
	/// rations_ is the amount returned by GetCollectDailyRewardRations and passed to the collect
	/// success callback; localHour_ is stored as sent.
	/// </summary>
	public class StoreDailyReward
	{
		public int                                rations_;
		public int                                localHour_;
	}

	/// <summary>
	/// When serverSendPlayerResultUrl_ is non-empty, both fields override the config's
	/// send-player-result flag and URL. The empty default leaves the config in charge.
	/// </summary>
	public class StoreSendPlayerResult
	{
		public bool                               isServerSendPlayerResult_;
		public string                             serverSendPlayerResultUrl_;

		public StoreSendPlayerResult()
		{
			isServerSendPlayerResult_          = false;
			serverSendPlayerResultUrl_         = string.Empty;
		}
	}

	/// <summary>
	/// Three strings exposed through the GetConfigStoryUrl, GetConfigGameUrl and GetAppVersion
	/// pairs below. They stay empty until a parsed store carries game_config.
	/// </summary>
	public class StoreGameConfig
	{
		public string                             ConfigStoryUrl_;
		public string                             ConfigGameUrl_;
		public string                             AppVersion_;

		public StoreGameConfig()
		{
			ConfigStoryUrl_                    = string.Empty;
			ConfigGameUrl_                     = string.Empty;
			AppVersion_                        = string.Empty;
		}
	}

	/// <summary>
	/// The whole parsed catalogue. The constructor creates every list and sub-object so that
	/// lookups work on an empty store. _ParseStoreServerData clears and refills a section only when
	/// its key is present.
	/// </summary>
	public class Store
	{
		public List<StoreKit>                     kits_;
		public List<StoreGun>                     guns_;
		public List<StoreRationPack>              rationPacks_;
		public List<StorePerk>                    perks_;
		public List<StoreSecondChance>            secondChances_;
		public List<StoreSkin>                    skins_;
		public StoreWatchMovie                    watchMovie_;
		public StoreMopub                         mopub_;
		public StoreDailyReward                   dailyReward_;
		public StoreSendPlayerResult              sendPlayerResult_;
		public StoreGameConfig                    gameConfig_;
		
		public Store()
		{
			kits_                                  = new List<StoreKit>();
			guns_                                  = new List<StoreGun>();
			rationPacks_                           = new List<StoreRationPack>();
			perks_                                 = new List<StorePerk>();
			secondChances_                         = new List<StoreSecondChance>();
			skins_                                 = new List<StoreSkin>();
			watchMovie_                            = new StoreWatchMovie();
			mopub_                                 = new StoreMopub();
			dailyReward_                           = new StoreDailyReward();
			sendPlayerResult_                      = new StoreSendPlayerResult();
			gameConfig_                            = new StoreGameConfig();
		}
	}
	/// <summary>
	/// Shared through GetStore. Parsing clears and refills the same list objects, so a caller
	/// holding one of these lists sees the new contents after the next parse.
	/// </summary>
	public Store store_ = new Store();

	/// <summary>
	/// Product and perk kinds. Server strings map to these values through StringToStoreItemType.
	/// </summary>
	public enum StoreItemType
	{
		RATIONS,
		SECOND_CHANCE,
		PERK_START_WITH_GUN,
		PERK_LASER_TRIP_MINE,
		PERK_MORE_BULLETS,
		PERK_HEADSTART,
		PERK_PRECISION,
		AD_FREE,
		DOUBLE_RATIONS,
		RESTORE,
        UNKNOWN
	}

	/// <summary>
	/// Exact, case-sensitive match of server names to item types. Any other string, including null
	/// (a C# string switch sends null to default), yields UNKNOWN.
	/// </summary>
	private static StoreItemType StringToStoreItemType(string _text)
	{	 
		switch(_text)
		{
		case "rations":              return StoreItemType.RATIONS;
		case "second_chance":        return StoreItemType.SECOND_CHANCE;
		case "start_with_gun":       return StoreItemType.PERK_START_WITH_GUN;
		case "laser_trip_mine":      return StoreItemType.PERK_LASER_TRIP_MINE;
		case "more_bullets":         return StoreItemType.PERK_MORE_BULLETS;
		case "headstart":            return StoreItemType.PERK_HEADSTART;
		case "precision":            return StoreItemType.PERK_PRECISION;
		case "ad_free":              return StoreItemType.AD_FREE;
		case "double_rations":       return StoreItemType.DOUBLE_RATIONS;
		case "restore":              return StoreItemType.RESTORE;
		default:                     return StoreItemType.UNKNOWN;
		}
	}

	/// <summary>
	/// Server gun names are lower case with spaces (pump shotgun, desert eagle, saw off), unlike
	/// the config names matched in UpdateGameConfigFromServer.
	/// </summary>
	private static StoreGunType StringToStoreGunType(string _text)
	{     
		switch(_text)
		{
		case "glock":       return StoreGunType.GLOCK;
		case "pump shotgun":return StoreGunType.PUMP_SHOTGUN;
		case "smg":         return StoreGunType.SMG;
		case "revolver":    return StoreGunType.REVOLVER;
		case "desert eagle":return StoreGunType.DESERT_EAGLE;
		case "saw off":     return StoreGunType.SAW_OFF;
		default:            return StoreGunType.UNKNOWN;
		}
	}

	/// <summary>
	/// Matches upgrade_01 to upgrade_05 and upgrade_gold exactly; any other name gives UNKNOWN,
	/// which none of the price-copying cases handle.
	/// </summary>
	private static StoreGunUpgradeType StringToStoreGunUpgradeType(string _text)
	{     
		switch(_text)
		{
		case "upgrade_01":        return StoreGunUpgradeType.UPGRADE_01;
		case "upgrade_02":        return StoreGunUpgradeType.UPGRADE_02;
		case "upgrade_03":        return StoreGunUpgradeType.UPGRADE_03;
		case "upgrade_04":        return StoreGunUpgradeType.UPGRADE_04;
		case "upgrade_05":        return StoreGunUpgradeType.UPGRADE_05;
		case "upgrade_gold":      return StoreGunUpgradeType.UPGRADE_GOLD;
		default:                  return StoreGunUpgradeType.UNKNOWN;
		}
	}

	/// <summary>
	/// Instance method behind the static GetConfigStoryUrl. It returns the empty default until a
	/// store with game_config is parsed.
	/// </summary>
	public string _GetConfigStoryUrl()
	{
		return store_.gameConfig_.ConfigStoryUrl_;
	}
	public static string GetConfigStoryUrl()
	{
		return Singleton<MassPackCorridor>.Instance._GetConfigStoryUrl();
	}

	public string _GetConfigGameUrl()
	{
		return store_.gameConfig_.ConfigGameUrl_;
	}
	public static string GetConfigGameUrl()
	{
		return Singleton<MassPackCorridor>.Instance._GetConfigGameUrl();
	}

	/// <summary>
	/// Like the two URLs above, the app version is empty until a store with game_config is parsed.
	/// </summary>
	public string _GetAppVersion()
	{
		return store_.gameConfig_.AppVersion_;
	}
	public static string GetAppVersion()
	{
		return Singleton<MassPackCorridor>.Instance._GetAppVersion();
	}

	/// <summary>
	/// In-flight flag and last-success time for ServerStore, used the same way as the login pair.
	/// </summary>
	private bool   isServerStoreConnection_= false;
	private long   lastServerStoreTime_    = 0;

	/// <summary>
	/// Absolute time, in system seconds, when the daily reward becomes collectable. It is persisted
	/// as a string under the PlayerPrefs key nextCollectDailyRewardTime_.
	/// </summary>
	private long   nextCollectDailyRewardTime_ = 0;
	/// <summary>
	/// True while a collect request is outstanding. It also makes IsCollectDailyRewardAvailable
	/// return false during that time.
	/// </summary>
	private bool   isServerCollectDailyRewardConnection_ = false;

	/// <summary>
	/// Exact, case-sensitive hero names. Anything else gives UNKNOWN, which
	/// UpdateGameConfigFromServer skips.
	/// </summary>
	private static StoreHeroType StringToStoreHeroType(string _text)
	{	 
		switch(_text)
		{
		case "Logan":         return StoreHeroType.LOGAN;
		case "Megan":         return StoreHeroType.MEGAN;
		case "SgtWilliams":   return StoreHeroType.SGT_WILLIAMS;
		default:              return StoreHeroType.UNKNOWN;
		}
	}

	/// <summary>
	/// Cleared after the first StartMainMenu. It gates the main-menu interstitial so that the ad is
	/// considered only on that first visit.
	/// </summary>
	private bool firstTimeMainMenu_             = true;
	/// <summary>
	/// Gates the one-time GameCenter initialization and forced login on the first main-menu visit;
	/// later visits refresh the store instead.
	/// </summary>
	private bool firstTimeMainMenuGameCenter_   = true;
	/// <summary>
	/// Chooses which ad time entry StartSummaryMenu passes, and is cleared when a summary
	/// interstitial reports success.
	/// </summary>
	private bool firstTimeSummary_              = true;

	// MULTIPLAYER 

	private long         lastGetFacebookLocalScoreCacheTime_ = 0;
	/// <summary>
	/// Set while a friends-score fetch and its profile photo chain run. It is cleared by the
	/// success or error Event methods.
	/// </summary>
	private bool         isGetFacebookLocalScoreCacheConnection_= false;
	/// <summary>
	/// One row of the friends leaderboard. position_ is the 1-based index in MassPack's score list,
	/// not the index in the cache, so a board can read 1, 2, 3, 4, 8.
	/// </summary>
	public class FacebookLocalScoreCache
	{
		public int                  position_;
		public string               id_;
		public string               name_;
		public int                  score_;
		public Texture              profileImageTexture_;
	}
	/// <summary>
	/// One reused list: it is cleared at the start of each successful friends-score fetch and
	/// handed to callbacks by reference, so a listener that keeps it sees later refills.
	/// </summary>
	private List<FacebookLocalScoreCache> facebookLocalScoreCache_ = new List<FacebookLocalScoreCache>();
	/// <summary>
	/// Index of the cache row whose profile photo is being fetched. It walks from 0 up to the cache
	/// count, one row at a time.
	/// </summary>
	private int                           facebookCacheGetProfilePhoto_                   = 0;

	// EVENTS

	private event Action              eventsMassPackCorridorServerLoginSuccess_;
	/// <summary>
	/// Each event field holds only the latest caller's callback, because the static entry points
	/// assign with = instead of adding with +=.
	/// </summary>
	private event Action<int, string> eventsMassPackCorridorServerLoginError_;

	private event Action              eventsMassPackCorridorServerStoreSuccess_;
	private event Action<int, string> eventsMassPackCorridorServerStoreError_;

	private event Action<int>         eventsMassPackCorridorServerCollectDailyRewardSuccess_;
	private event Action<int, string> eventsMassPackCorridorServerCollectDailyRewardError_;

	private event Action<string>         eventsMassPackCorridorServerVerifyIapPurchaseSuccess_;
	private event Action<string, int, string> eventsMassPackCorridorServerVerifyIapPurchaseError_;

	private event Action                 eventsMassPackCorridorServerSendPlayerResultSuccess_;
	private event Action<int, string>    eventsMassPackCorridorServerSendPlayerResultError_;

	private event Action<List<MassPackCorridor.FacebookLocalScoreCache>> eventsMassPackCorridorGetFacebookLocalScoreCacheSuccess_;
	private event Action<List<MassPackCorridor.FacebookLocalScoreCache>> eventsMassPackCorridorGetFacebookLocalScoreCacheCached_;
	private event Action<int>            eventsMassPackCorridorGetFacebookLocalScoreCacheError_;

	// INITIALIZE

	void Awake()
	{
		// All start-up work happens here in Awake, so the catalogue and config are ready before
		// other objects' Start methods run.
		Initialize();
	}

	/// <summary>
	/// Order matters: LoadConfig must come before LoadStore, which reads the offline JSON, and
	/// before ServerStore, which reads the server URL. ServerStore(0) always sends, because the
	/// elapsed seconds are either at least 0 or the clock has gone backwards; its reply may replace
	/// what LoadStore restored.
	/// </summary>
	void Initialize()
	{
		InitPlayerLoginId();
		LoadConfig();
		LoadStore();
		
		ServerStore(0);
		_LoadNextCollectDailyRewardTime();
	}
	
	/// <summary>
	/// The as-cast leaves massPackCorridorConfig_ null when no MassPackCorridorConfig asset exists
	/// at Resources/MassPack/MassPackCorridorConfig, so that asset is a precondition for everything
	/// after this call.
	/// </summary>
	void LoadConfig()
	{
		massPackCorridorConfig_ = Resources.Load("MassPack/MassPackCorridorConfig", typeof(MassPackCorridorConfig)) as MassPackCorridorConfig;
	}

	/// <summary>
	/// Re-subscribes to MassPackCorridorActions each time the component is enabled.
	/// </summary>
	void OnEnable()
	{
		OnEnableActions();
	}

	void OnDisable()
	{
		OnDisableActions();
	}

	/// <summary>
	/// A missing key gives PlayerPrefs' default empty string, and DefaultPlayerServerDataForm then
	/// leaves player_login_id out.
	/// </summary>
	void InitPlayerLoginId()
	{
		playerData_.loginId_ = PlayerPrefs.GetString("MassPackCorridor_playerData_loginId_");
	}

	/// <summary>
	/// Null or empty ids are ignored, so a reply without key_id never erases the saved id.
	/// Otherwise the id is kept in memory and written to PlayerPrefs under the same key that
	/// InitPlayerLoginId reads.
	/// </summary>
	void SetPlayerLoginId(string _loginId)
	{
		if(string.IsNullOrEmpty(_loginId))
		{
			return;
		}

		playerData_.loginId_ = _loginId;
		PlayerPrefs.SetString("MassPackCorridor_playerData_loginId_", playerData_.loginId_);
	}

	/// <summary>
	/// Reaches Instance so that the singleton is touched at a chosen moment. The DoNothing call has
	/// no effect beyond using the reference.
	/// </summary>
	public static void Initialization()
	{
		MassPackCorridor massPackCorridor = MassPackCorridor.Instance;
		massPackCorridor.DoNothing();
	}
	void DoNothing() {}

	// SERVER

	private WWWForm DefaultPlayerServerDataForm()
	{
		// Builds the POST body shared by login, store, collect and verify. The push id is
		// refreshed before the device data is read, and each player or device value is added only
		// when it is non-empty, so absent values are left out rather than sent blank.
		WWWForm form = new WWWForm();

		MassPack.Instance.PushNotificationIdRefresh();

		PlayerData     playerData     = playerData_;
		MassPack.DeviceData deviceData     = MassPack.GetDeviceData();

		if(!string.IsNullOrEmpty(playerData.loginId_))
		{
			form.AddField("player_login_id",   playerData.loginId_);
		}
		if(!string.IsNullOrEmpty(deviceData.platform_))
		{
			form.AddField("device_platform",   deviceData.platform_);
		}
		if(!string.IsNullOrEmpty(deviceData.type_))
		{
			form.AddField("device_type",       deviceData.type_);
		}
		if(!string.IsNullOrEmpty(deviceData.uniqueId_))
		{
			form.AddField("device_unique_id",  deviceData.uniqueId_);
		}
		if(!string.IsNullOrEmpty(deviceData.pushId_))
		{
			form.AddField("device_push_id",    deviceData.pushId_);
		}
		if(!string.IsNullOrEmpty(deviceData.platformName_))
		{
			form.AddField("device_platform_name",    deviceData.platformName_);
		}
		if(!string.IsNullOrEmpty(deviceData.model_))
		{
			form.AddField("device_model",    deviceData.model_);
		}
		if(!string.IsNullOrEmpty(deviceData.name_))
		{
			form.AddField("device_name",    deviceData.name_);
		}
		if(!string.IsNullOrEmpty(deviceData.os_))
		{
			form.AddField("device_os",    deviceData.os_);
		}
		// Always sent, because this value is turned into text by concatenation and is not checked
		// for emptiness like the other fields.
		form.AddField("device_time_zone",  string.Empty+deviceData.timeZone_);

		return form;
	}

	/// <summary>
	/// Tries the last store saved in PlayerPrefs first, then the config's offline JSON if nothing
	/// is saved or the saved text has no store key. A successful parse re-saves through SaveStore,
	/// so an offline catalogue becomes the cached one.
	/// </summary>
	private void LoadStore()
	{
		string      _serverStoreJson = PlayerPrefs.GetString("mass_pack_corridor_store");
		
		bool _store = false;
		if(!string.IsNullOrEmpty(_serverStoreJson))
		{
			// MiniJSON returns JSON objects as Dictionary<string, object> and arrays as
			// List<object>. The as-cast gives null when the root is not an object.
			Dictionary<string, object> _dictionary = Facebook.MiniJSON.Json.Deserialize(_serverStoreJson) as Dictionary<string, object>;
			_store = _ParseStoreServerData(_dictionary);
		}
		if(!_store)
		{
			_serverStoreJson = massPackCorridorConfig_.serverStoreOffline_;
			if(!string.IsNullOrEmpty(_serverStoreJson))
			{
				Dictionary<string, object> _dictionary = Facebook.MiniJSON.Json.Deserialize(_serverStoreJson) as Dictionary<string, object>;
				_store = _ParseStoreServerData(_dictionary);
			}
		}
	}

	/// <summary>
	/// Wraps the raw store object under a store key, so that the saved JSON has the same shape as a
	/// server reply and LoadStore can feed it back through _ParseStoreServerData.
	/// </summary>
	private void SaveStore(object _objectStoreOk)
	{
		Dictionary<string, object> result  = new Dictionary<string, object>();
		result.Add("store", _objectStoreOk);
		
		PlayerPrefs.SetString("mass_pack_corridor_store", Facebook.MiniJSON.Json.Serialize(result));
	}

	/// <summary>
	/// Returns the live store, not a copy, so changes a caller makes are seen by every other
	/// lookup.
	/// </summary>
	public static MassPackCorridor.Store GetStore()
	{
		return Singleton<MassPackCorridor>.Instance.store_;
	}

	/// <summary>
	/// Linear search that returns the first gun of the type, or null. A later duplicate of the same
	/// type in the server list is never returned.
	/// </summary>
	public static MassPackCorridor.StoreGun GetStoreGun(MassPackCorridor.StoreGunType _type)
	{
		MassPackCorridor.Store _store = GetStore();
		for(int _index=0; _index<_store.guns_.Count; _index++)
		{
			if(_store.guns_[_index].type_==_type)
			{
				return _store.guns_[_index];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Two-step lookup that returns null when the gun type is absent or when the gun has no upgrade
	/// of the requested type.
	/// </summary>
	public static MassPackCorridor.StoreGunUpgrade GetStoreGunUpgrade(MassPackCorridor.StoreGunType _gunType, MassPackCorridor.StoreGunUpgradeType _upgradeType)
	{
		MassPackCorridor.StoreGun _storeGun = GetStoreGun(_gunType);
		
		if(_storeGun==null)
		{
			return null;
		}
		
		for(int _index=0; _index<_storeGun.upgrades_.Count; _index++)
		{
			if(_storeGun.upgrades_[_index].type_==_upgradeType)
			{
				return _storeGun.upgrades_[_index];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns the first perk whose parsed type matches, or null. UpdateGameConfigFromServer writes
	/// a perk price only on a non-null result.
	/// </summary>
	public static MassPackCorridor.StorePerk GetStorePerk(MassPackCorridor.StoreItemType _type)
	{
		MassPackCorridor.Store _store = GetStore();
		for(int _index=0; _index<_store.perks_.Count; _index++)
		{
			if(_store.perks_[_index].type_==_type)
			{
				return _store.perks_[_index];
			}
		}
		
		return null;
	}

	/// <summary>
	/// Compares name_ with Equals, so the match is exact and case-sensitive; an unmatched name
	/// returns null.
	/// </summary>
	public static MassPackCorridor.StoreRationPack GetStoreRationPack(string _name)
	{
		MassPackCorridor.Store _store = GetStore();
		for(int _index=0; _index<_store.rationPacks_.Count; _index++)
		{
			if(_store.rationPacks_[_index].name_.Equals(_name))
			{
				return _store.rationPacks_[_index];
			}
		}
		
		return null;
	}

	/// <summary>
	/// Returns 600 when no ad entry in the store has the id, for example when the loaded store has
	/// no mopub section.
	/// </summary>
	public static int GetStoreMopubTime(string _id)
	{
		MassPackCorridor.Store _store = GetStore();
		for(int _index=0; _index<_store.mopub_.ad_.Count; _index++)
		{
			if(_store.mopub_.ad_[_index].id_.Equals(_id))
			{
				return _store.mopub_.ad_[_index].time_;
			}
		}
		
		return 600;
	}

	/// <summary>
	/// Succeeds only when the reply has a player object with a non-empty key_id, which is then
	/// saved as the login id. The store, collect and verify results also call it and ignore the
	/// outcome, so any reply can refresh the id.
	/// </summary>
	private bool _ParsePlayerServerData(Dictionary<string, object> _dictionary)
	{
		object _objectPlayer = QuaneRen.GetObjectFromDictionary(_dictionary, "player");
		if(_objectPlayer!=null)
		{
			Dictionary<string, object> _dictionaryPlayer = _objectPlayer as Dictionary<string, object>;
			
			string  _loginId = QuaneRen.GetStringValueFromDictionary(_dictionaryPlayer, "key_id");
			if(!string.IsNullOrEmpty(_loginId))
			{
				SetPlayerLoginId(_loginId);
				QuaneRen.Log("playerData_.loginId_: " + playerData_.loginId_);
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Returns false only when the store key is absent. Each section is handled on its own: a
	/// present list is cleared and rebuilt, and an absent one keeps its previous contents, so a
	/// partial reply updates just the sections it names. When the store value is not an object,
	/// nothing is parsed, yet it is still saved and true is returned.
	/// </summary>
	private bool _ParseStoreServerData(Dictionary<string, object> _dictionary)
	{
		object _objectStore = QuaneRen.GetObjectFromDictionary(_dictionary, "store");
		if(_objectStore!=null)
		{
			Dictionary<string, object> _dictionaryStore = _objectStore as Dictionary<string, object>;
			if(_dictionaryStore!=null)
			{
				object _objectKit = QuaneRen.GetObjectFromDictionary(_dictionaryStore, "kit");
				if(_objectKit!=null)
				{
					// Cleared only after the kit key is found, so an empty JSON array empties the
					// kit list while a missing key leaves it untouched.
					store_.kits_.Clear();

					List<object> _kitList = _objectKit as List<object>;
					foreach (object _kitObject in _kitList)
					{
						MassPackCorridor.StoreKit  _kit = new MassPackCorridor.StoreKit();
						
						Dictionary<string, object> _kitDictionary = _kitObject as Dictionary<string, object>;
						
						_kit.name_                     = QuaneRen.GetStringValueFromDictionary(_kitDictionary, "name");
						_kit.description_              = QuaneRen.GetStringValueFromDictionary(_kitDictionary, "description");
						_kit.saleDescription_          = QuaneRen.GetStringValueFromDictionary(_kitDictionary, "sale_description");
						_kit.rations_                  = QuaneRen.GetIntValueFromDictionary(_kitDictionary, "rations");
						_kit.iapId_                    = QuaneRen.GetStringValueFromDictionary(_kitDictionary, "iap_id");
						
						object _productObject          = QuaneRen.GetObjectFromDictionary(_kitDictionary, "product");
						if(_productObject!=null)
						{
							List<object> _productList = _productObject as List<object>;
							
							foreach (object _productObject2 in _productList)
							{
								MassPackCorridor.StoreKitProduct  _product = new MassPackCorridor.StoreKitProduct();
								
								Dictionary<string, object> _productDictionary = _productObject2 as Dictionary<string, object>;
								
								_product.name_             = QuaneRen.GetStringValueFromDictionary(_productDictionary, "name");
								// The product type comes from the product name, so a product named
								// more_bullets becomes PERK_MORE_BULLETS and an unlisted name
								// becomes UNKNOWN.
								_product.type_             = StringToStoreItemType(_product.name_);
								_product.amount_           = QuaneRen.GetIntValueFromDictionary(_productDictionary, "amount");
								_product.description_      = QuaneRen.GetStringValueFromDictionary(_productDictionary, "description");
								
								_kit.products_.Add(_product);
							}
						}

						store_.kits_.Add(_kit);
					}
				}

				object _objectGun = QuaneRen.GetObjectFromDictionary(_dictionaryStore, "gun");
				if(_objectGun!=null)
				{
					store_.guns_.Clear();
					
					List<object> _gunList = _objectGun as List<object>;
					foreach (object _gunObject in _gunList)
					{
						MassPackCorridor.StoreGun  _gun = new MassPackCorridor.StoreGun();
						
						Dictionary<string, object> _gunDictionary = _gunObject as Dictionary<string, object>;
						
						_gun.name_                     = QuaneRen.GetStringValueFromDictionary(_gunDictionary, "name");
						// The gun type is derived from the same name string, so an unexpected
						// server name makes GetStoreGun unreachable for that gun except through
						// UNKNOWN.
						_gun.type_                     = StringToStoreGunType(_gun.name_);
						_gun.saleDescription_          = QuaneRen.GetStringValueFromDictionary(_gunDictionary, "sale_description");
						
						object _gunUpgradeObject       = QuaneRen.GetObjectFromDictionary(_gunDictionary, "upgrade");
						if(_gunUpgradeObject!=null)
						{
							List<object> _gunUpgradeList = _gunUpgradeObject as List<object>;
							
							foreach (object _gunUpgradeObject2 in _gunUpgradeList)
							{
								MassPackCorridor.StoreGunUpgrade  _gunUpgrade          = new MassPackCorridor.StoreGunUpgrade();
								
								Dictionary<string, object> _gunUpgradeDictionary       = _gunUpgradeObject2 as Dictionary<string, object>;
								
								_gunUpgrade.name_         = QuaneRen.GetStringValueFromDictionary(_gunUpgradeDictionary, "name");
								// For example, an upgrade named upgrade_03 becomes UPGRADE_03 and
								// later fills Upgrade_Prices slot 2.
								_gunUpgrade.type_         = StringToStoreGunUpgradeType(_gunUpgrade.name_);
								_gunUpgrade.rations_      = QuaneRen.GetIntValueFromDictionary(_gunUpgradeDictionary, "rations");
								_gunUpgrade.iapId_        = QuaneRen.GetStringValueFromDictionary(_gunUpgradeDictionary, "iap_id");
								
								_gun.upgrades_.Add(_gunUpgrade);
							}
						}
						
						store_.guns_.Add(_gun);
					}
				}

				object _objectRationPack = QuaneRen.GetObjectFromDictionary(_dictionaryStore, "ration_pack");
				if(_objectRationPack!=null)
				{
					store_.rationPacks_.Clear();
					
					List<object> _rationPackList = _objectRationPack as List<object>;
					foreach (object _rationPackObject in _rationPackList)
					{
						MassPackCorridor.StoreRationPack        _rationPack = new MassPackCorridor.StoreRationPack();
						
						Dictionary<string, object> _rationPackDictionary    = _rationPackObject as Dictionary<string, object>;
						
						_rationPack.name_          = QuaneRen.GetStringValueFromDictionary(_rationPackDictionary, "name");
						_rationPack.rations_       = QuaneRen.GetIntValueFromDictionary(_rationPackDictionary, "rations");
						_rationPack.iapId_         = QuaneRen.GetStringValueFromDictionary(_rationPackDictionary, "iap_id");
						_rationPack.saleDescription_  = QuaneRen.GetStringValueFromDictionary(_rationPackDictionary, "sale_description");

						store_.rationPacks_.Add(_rationPack);
					}
				}

				object _objectPerk = QuaneRen.GetObjectFromDictionary(_dictionaryStore, "perk");
				if(_objectPerk!=null)
				{
					store_.perks_.Clear();
					
					List<object> _perkList = _objectPerk as List<object>;
					foreach (object _perkObject in _perkList)
					{
						MassPackCorridor.StorePerk        _perk = new MassPackCorridor.StorePerk();
						
						Dictionary<string, object> _perkDictionary    = _perkObject as Dictionary<string, object>;
						
						_perk.name_          = QuaneRen.GetStringValueFromDictionary(_perkDictionary, "name");
						_perk.type_          = StringToStoreItemType(_perk.name_);
						_perk.rations_       = QuaneRen.GetIntValueFromDictionary(_perkDictionary, "rations");
						
						store_.perks_.Add(_perk);
					}
				}
				
				object _objectSecondChance = QuaneRen.GetObjectFromDictionary(_dictionaryStore, "second_chance");
				if(_objectSecondChance!=null)
				{
					store_.secondChances_.Clear();
					
					List<object> _secondChanceList = _objectSecondChance as List<object>;
					foreach (object _secondChanceObject in _secondChanceList)
					{
						MassPackCorridor.StoreSecondChance        _secondChance = new MassPackCorridor.StoreSecondChance();
						
						Dictionary<string, object> _secondChanceDictionary    = _secondChanceObject as Dictionary<string, object>;
						
						_secondChance.name_          = QuaneRen.GetStringValueFromDictionary(_secondChanceDictionary, "name");
						_secondChance.rations_       = QuaneRen.GetIntValueFromDictionary(_secondChanceDictionary, "rations");
						
						store_.secondChances_.Add(_secondChance);
					}
				}

				object _objectSkin = QuaneRen.GetObjectFromDictionary(_dictionaryStore, "skins");
				if(_objectSkin!=null)
				{
					store_.skins_.Clear();
					
					List<object> _skinList = _objectSkin as List<object>;
					foreach (object _skinObject in _skinList)
					{
						MassPackCorridor.StoreSkin        _skin = new MassPackCorridor.StoreSkin();
						
						Dictionary<string, object> _skinDictionary    = _skinObject as Dictionary<string, object>;
						
						// The hero string is converted on the spot; a hero this mapper does not
						// know gives UNKNOWN, and the skin is ignored when prices are copied.
						_skin.hero_          = StringToStoreHeroType(QuaneRen.GetStringValueFromDictionary(_skinDictionary, "hero"));
						_skin.id_            = QuaneRen.GetIntValueFromDictionary(_skinDictionary, "id");
						_skin.rations_       = QuaneRen.GetIntValueFromDictionary(_skinDictionary, "rations");
						_skin.saleDescription_= QuaneRen.GetStringValueFromDictionary(_skinDictionary, "sale_description");

						store_.skins_.Add(_skin);
					}
				}

				object _objectWatchMovie = QuaneRen.GetObjectFromDictionary(_dictionaryStore, "watch_movie");
				if(_objectWatchMovie!=null)
				{
					Dictionary<string, object> _dictionaryWatchMovie = _objectWatchMovie as Dictionary<string, object>;
					if(_dictionaryWatchMovie!=null)
					{
						// The watch-movie price is overwritten whenever a watch_movie object is
						// present, even when its ad list is missing.
						store_.watchMovie_.rations_  = QuaneRen.GetIntValueFromDictionary(_dictionaryWatchMovie, "rations");
					
						object _objectAd = QuaneRen.GetObjectFromDictionary(_dictionaryWatchMovie, "ad");
						if(_objectAd!=null)
						{
							store_.watchMovie_.ad_.Clear();
							
							List<object> _adList = _objectAd as List<object>;
							foreach (object _adObject in _adList)
							{
								MassPackCorridor.StoreFreeCoins        _ad = new MassPackCorridor.StoreFreeCoins();
								
								Dictionary<string, object> _adDictionary    = _adObject as Dictionary<string, object>;
								
								_ad.name_          = QuaneRen.GetStringValueFromDictionary(_adDictionary, "name");
								_ad.type_          = MassPack.StringToFreeCoinsType(_ad.name_);
								_ad.position_      = QuaneRen.GetIntValueFromDictionary(_adDictionary, "position");
								
								store_.watchMovie_.ad_.Add(_ad);
							}

							// Once the list has been rebuilt, MassPack's ad slots are reset, and
							// then each listed entry sets its slot from position_ and type_. Only
							// slots named in this reply are set after the reset.
							MassPack.ResetFreeCoinsShowAd();
							for(int _index=0; _index<store_.watchMovie_.ad_.Count; _index++)
							{
								MassPack.SetFreeCoinsShowAd(store_.watchMovie_.ad_[_index].position_, store_.watchMovie_.ad_[_index].type_);
							}
						}
					}
				}

				object _objectMopub = QuaneRen.GetObjectFromDictionary(_dictionaryStore, "mopub");
				if(_objectMopub!=null)
				{
					Dictionary<string, object> _dictionaryMopub = _objectMopub as Dictionary<string, object>;
					if(_dictionaryMopub!=null)
					{
						object _objectAd = QuaneRen.GetObjectFromDictionary(_dictionaryMopub, "ad");
						if(_objectAd!=null)
						{
							// Cleared only when an ad list is present, so a mopub object without
							// ad keeps the previous times.
							store_.mopub_.ad_.Clear();
							
							List<object> _adList = _objectAd as List<object>;
							foreach (object _adObject in _adList)
							{
								MassPackCorridor.StoreMopubAd        _ad = new MassPackCorridor.StoreMopubAd();
								
								Dictionary<string, object> _adDictionary    = _adObject as Dictionary<string, object>;
								
								_ad.id_            = QuaneRen.GetStringValueFromDictionary(_adDictionary, "id");
								_ad.time_          = QuaneRen.GetIntValueFromDictionary(_adDictionary, "time");
								
								store_.mopub_.ad_.Add(_ad);
							}
						}
					}
				}

				object _objectDailyReward = QuaneRen.GetObjectFromDictionary(_dictionaryStore, "daily_reward");
				if(_objectDailyReward!=null)
				{
					Dictionary<string, object> _dictionaryDailyReward = _objectDailyReward as Dictionary<string, object>;
					if(_dictionaryDailyReward!=null)
					{
						// Both values are taken from the same object, so a daily_reward section
						// without local_hour still replaces localHour_ with whatever the helper
						// returns for a missing key.
						store_.dailyReward_.rations_  = QuaneRen.GetIntValueFromDictionary(_dictionaryDailyReward, "rations");
						store_.dailyReward_.localHour_  = QuaneRen.GetIntValueFromDictionary(_dictionaryDailyReward, "local_hour");
					}
				}

				object _objectSendPlayerResult = QuaneRen.GetObjectFromDictionary(_dictionaryStore, "send_player_result");
				if(_objectSendPlayerResult!=null)
				{
					Dictionary<string, object> _dictionarySendPlayerResult = _objectSendPlayerResult as Dictionary<string, object>;
					if(_dictionarySendPlayerResult!=null)
					{
						// enabled and url arrive together. An empty url later makes
						// ServerSendPlayerResult ignore this enabled flag and fall back to the
						// config.
						store_.sendPlayerResult_.isServerSendPlayerResult_  = QuaneRen.GetBoolValueFromDictionary(_dictionarySendPlayerResult, "enabled");
						store_.sendPlayerResult_.serverSendPlayerResultUrl_ = QuaneRen.GetStringValueFromDictionary(_dictionarySendPlayerResult, "url");
					}
				}

				object _objectGameConfig = QuaneRen.GetObjectFromDictionary(_dictionaryStore, "game_config");
				if(_objectGameConfig!=null)
				{
					Dictionary<string, object> _dictionaryGameConfig = _objectGameConfig as Dictionary<string, object>;
					if(_dictionaryGameConfig!=null)
					{
						// These three strings back the static GetConfigStoryUrl, GetConfigGameUrl
						// and GetAppVersion accessors.
						store_.gameConfig_.ConfigStoryUrl_  = QuaneRen.GetStringValueFromDictionary(_dictionaryGameConfig, "config_story_url");
						store_.gameConfig_.ConfigGameUrl_   = QuaneRen.GetStringValueFromDictionary(_dictionaryGameConfig, "config_game_url");
						store_.gameConfig_.AppVersion_      = QuaneRen.GetStringValueFromDictionary(_dictionaryGameConfig, "app_version");
					}
				}
			}
		}
		else
		{
			return false;
		}
		
		// The raw store object from this reply is cached, not the merged store_, so the saved copy
		// holds only the sections this reply contained.
		SaveStore(_objectStore);

		return true;
	}

	/// <summary>
	/// Any non-null purchase value counts as a verified purchase; its contents are not read.
	/// </summary>
	private bool _ParseVerifyIapPurchaseServerData(Dictionary<string, object> _dictionary)
	{
		object _objectPurchase = QuaneRen.GetObjectFromDictionary(_dictionary, "purchase");
		if(_objectPurchase!=null)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Reads two things from one object. A positive next_reward_in_seconds resets the local timer
	/// (3600 makes the next reward due an hour from now). Success requires a non-empty
	/// collect_success string, so a reply may move the timer and still report failure.
	/// </summary>
	private bool _ParseCollectDailyRewardServerData(Dictionary<string, object> _dictionary)
	{
		object _objectCollectDailyReward = QuaneRen.GetObjectFromDictionary(_dictionary, "collect_daily_reward");
		if(_objectCollectDailyReward!=null)
		{
			Dictionary<string, object> _dictionaryCollectDailyReward = _objectCollectDailyReward as Dictionary<string, object>;
			if(_dictionaryCollectDailyReward!=null)
			{
				long _serverRemainingSeconds = QuaneRen.GetLongValueFromDictionary(_dictionaryCollectDailyReward, "next_reward_in_seconds");
				if(_serverRemainingSeconds>0)
				{
					SetNextCollectDailyRewardTimeFromServer(_serverRemainingSeconds);
				}

				string      _collectSuccess = QuaneRen.GetStringValueFromDictionary(_dictionaryCollectDailyReward, "collect_success");
				if(!string.IsNullOrEmpty(_collectSuccess))
				{
					return true;
				}
			}
		}
		
		return false;
	}

	private void InitializeServerData()
	{
	}

	/// <summary>
	/// Clears the in-flight flag before invoking the callback, so the callback itself may start
	/// another ServerLogin.
	/// </summary>
	private void EventMassPackCorridorServerLoginSuccess()
	{
		isServerLoginConnection_ = false;

		if(eventsMassPackCorridorServerLoginSuccess_!=null)
		{
			eventsMassPackCorridorServerLoginSuccess_();
		}
	}

	private void EventMassPackCorridorServerLoginError(int _errorCode, string _errorText)
	{
		isServerLoginConnection_ = false;

		if(eventsMassPackCorridorServerLoginError_!=null)
		{
			eventsMassPackCorridorServerLoginError_(_errorCode, _errorText);
		}
	}

	// SERVER LOGIN

	public static bool ServerLogin(int _timeFromLastConnectionInSeconds, Action _successAction=null, Action<int, string> _errorAction=null)
	{
		// Returns false only when a login is already in flight. True means the callbacks were
		// stored and either a request was sent or the error callback already ran with code 0. With
		// interval 1800 and a last success at 1000: at 2500 the gap is 1500, too soon; at 3000 it
		// is 2000 and a request is sent. A clock earlier than the last success also sends.
		MassPackCorridor massPackCorridor = MassPackCorridor.Instance;

		if(massPackCorridor.isServerLoginConnection_)
		{
			QuaneRen.Log("ServerLogin is connecting already");
			return false;
		}

		// Set before the throttle check, because the immediate code-0 path clears it again through
		// EventMassPackCorridorServerLoginError.
		massPackCorridor.isServerLoginConnection_ = true;

		massPackCorridor.eventsMassPackCorridorServerLoginSuccess_ = _successAction;
		massPackCorridor.eventsMassPackCorridorServerLoginError_   = _errorAction;

		long          _currentSystemSeconds = MassPack.GetSystemSeconds();
		if(_currentSystemSeconds-massPackCorridor.lastServerLoginTime_ >= _timeFromLastConnectionInSeconds || _currentSystemSeconds < massPackCorridor.lastServerLoginTime_)
		{
			massPackCorridor._ServerLogin();
		}
		else
		{
			massPackCorridor.EventMassPackCorridorServerLoginError(0, "Wait for next connection");
		}

		return true;
	}

	/// <summary>
	/// Posts the shared form to serverUrl_ plus serverLoginUrl_; a WWW built with a form sends a
	/// POST. QuaneRen.WaitForRequest runs as a coroutine on this component, and _ServerLoginResult
	/// receives the outcome.
	/// </summary>
	private void _ServerLogin()
	{
		string                      _serverUrl;
		_serverUrl                    = massPackCorridorConfig_.serverUrl_ + massPackCorridorConfig_.serverLoginUrl_;
		
		WWWForm                     _form;
		_form                         = DefaultPlayerServerDataForm();
		
		WWW                         _www;
		_www                          = new WWW(_serverUrl, _form);
		
		StartCoroutine(QuaneRen.WaitForRequest(_www, new QuaneRen.DelegateWwwResult(_ServerLoginResult)));
	}
	
	/// <summary>
	/// Error code 10 means the request reported an error, and 20 means a reply arrived without a
	/// usable player key_id. lastServerLoginTime_ moves only on success, so a failure does not
	/// delay the next attempt.
	/// </summary>
	private void _ServerLoginResult(FBResult _result, string _connectionId)
	{
		if (!string.IsNullOrEmpty(_result.Error))
		{
			EventMassPackCorridorServerLoginError(10, _result.Error);
		}
		else
		{
			QuaneRen.Log(_result.Text);
			
			Dictionary<string, object> _dictionary = Facebook.MiniJSON.Json.Deserialize(_result.Text) as Dictionary<string, object>;
			if(_ParsePlayerServerData(_dictionary))
			{
				lastServerLoginTime_ = MassPack.GetSystemSeconds();
				EventMassPackCorridorServerLoginSuccess();
			}
			else
			{
				EventMassPackCorridorServerLoginError(20, _result.Text);
			}
		}
	}

	// SERVER STORE

	private void EventMassPackCorridorServerStoreSuccess()
	{
		// Clears the store in-flight flag first, so a callback may issue a new ServerStore.
		isServerStoreConnection_ = false;
		
		if(eventsMassPackCorridorServerStoreSuccess_!=null)
		{
			eventsMassPackCorridorServerStoreSuccess_();
		}
	}
	
	private void EventMassPackCorridorServerStoreError(int _errorCode, string _errorText)
	{
		isServerStoreConnection_ = false;
		
		if(eventsMassPackCorridorServerStoreError_!=null)
		{
			eventsMassPackCorridorServerStoreError_(_errorCode, _errorText);
		}
	}
	
	/// <summary>
	/// Same contract as ServerLogin: false only while a store request is in flight, and code 0 when
	/// the throttle says to wait. The menus pass STORE_REFRESH_TIME, so after a success at time T
	/// the next request goes out no earlier than T plus 28800.
	/// </summary>
	public static bool ServerStore(int _timeFromLastConnectionInSeconds, Action _successAction=null, Action<int, string> _errorAction=null)
	{
		MassPackCorridor massPackCorridor = MassPackCorridor.Instance;
		
		if(massPackCorridor.isServerStoreConnection_)
		{
			QuaneRen.Log("ServerStore is connecting already");
			return false;
		}
		
		massPackCorridor.isServerStoreConnection_ = true;
		
		massPackCorridor.eventsMassPackCorridorServerStoreSuccess_ = _successAction;
		massPackCorridor.eventsMassPackCorridorServerStoreError_   = _errorAction;
		
		long          _currentSystemSeconds = MassPack.GetSystemSeconds();
		if(_currentSystemSeconds-massPackCorridor.lastServerStoreTime_ >= _timeFromLastConnectionInSeconds || _currentSystemSeconds < massPackCorridor.lastServerStoreTime_)
		{
			massPackCorridor._ServerStore();
		}
		else
		{
			massPackCorridor.EventMassPackCorridorServerStoreError(0, "Wait for next connection");
		}
		
		return true;
	}
	
	private void _ServerStore()
	{
		string                      _serverUrl;
		// The store URL is the config base URL joined with its store suffix; both come from the
		// asset that LoadConfig loaded.
		_serverUrl                    = massPackCorridorConfig_.serverUrl_ + massPackCorridorConfig_.serverStoreUrl_;
		
		WWWForm                     _form;
		_form                         = DefaultPlayerServerDataForm();
		
		WWW                         _www;
		_www                          = new WWW(_serverUrl, _form);
		
		StartCoroutine(QuaneRen.WaitForRequest(_www, new QuaneRen.DelegateWwwResult(_ServerStoreResult)));
	}
	
	/// <summary>
	/// Also takes a login id from the reply when one is present. Success replaces store_, saves it
	/// and stamps lastServerStoreTime_. A reply without a store key gives code 20 and keeps the
	/// previous catalogue.
	/// </summary>
	private void _ServerStoreResult(FBResult _result, string _connectionId)
	{
		if (!string.IsNullOrEmpty(_result.Error))
		{
			QuaneRen.Log("_ServerStoreResult Error Response:\n" + _result.Error);
			
			EventMassPackCorridorServerStoreError(10, _result.Error);
		}
		else
		{
			QuaneRen.Log(_result.Text);
			
			Dictionary<string, object>         _dictionary       = Facebook.MiniJSON.Json.Deserialize(_result.Text) as Dictionary<string, object>;
			
			_ParsePlayerServerData(_dictionary);
		
			if(_ParseStoreServerData(_dictionary))
			{
				lastServerStoreTime_ = MassPack.GetSystemSeconds();
				
				EventMassPackCorridorServerStoreSuccess();
			}
			else
			{
				EventMassPackCorridorServerStoreError(20, _result.Text);
			}
		}
	}

	// COLLECT DAILY REWARD

	private void _LoadNextCollectDailyRewardTime()
	{
		// A value of 0 is treated as no timer and replaced by the offline 04:00 rule. A stored
		// time 28 hours or more ahead (100800 seconds past now) is pulled back to now, which makes
		// the reward available at once; that clamped value is not saved here.
		nextCollectDailyRewardTime_            = QuaneRen.GetLongValueFromString(PlayerPrefs.GetString("nextCollectDailyRewardTime_", string.Empty));
		QuaneRen.Log("_LoadNextCollectDailyRewardTime: "+nextCollectDailyRewardTime_);
		if(nextCollectDailyRewardTime_==0)
		{
			SetNextCollectDailyRewardTimeOffline();
			QuaneRen.Log("2 _LoadNextCollectDailyRewardTime: "+nextCollectDailyRewardTime_);
		}
		else if(nextCollectDailyRewardTime_ >= MassPack.GetSystemSeconds()+28L * 60 * 60)
		{
			nextCollectDailyRewardTime_ = MassPack.GetSystemSeconds();
		}
	}

	/// <summary>
	/// PlayerPrefs.Save writes to disk immediately instead of waiting for the application to quit,
	/// so every timer change is stored as soon as it is made.
	/// </summary>
	private void _SaveNextCollectDailyRewardTime()
	{
		PlayerPrefs.SetString("nextCollectDailyRewardTime_", string.Empty+nextCollectDailyRewardTime_);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Available when the clock has reached the stored time and no collect request is pending. The
	/// pending check stops the reward from being offered twice while the first collect is still in
	/// progress.
	/// </summary>
	private bool _IsCollectDailyRewardAvailable()
	{
		long          _currentSystemSeconds = MassPack.GetSystemSeconds();
		if(_currentSystemSeconds >= nextCollectDailyRewardTime_)
		{
			if(isServerCollectDailyRewardConnection_)
			{
				return false;
			}

			return true;
		}
		
		return false;
	}
	public static bool IsCollectDailyRewardAvailable()
	{
		return Singleton<MassPackCorridor>.Instance._IsCollectDailyRewardAvailable();
	}

	/// <summary>
	/// Negative once the reward is due: due at 5000 and now at 5300 gives -300.
	/// </summary>
	private long _GetCollectDailyRewardSecondsToNext()
	{
		return nextCollectDailyRewardTime_ - MassPack.GetSystemSeconds();
	}
	public static long GetCollectDailyRewardSecondsToNext()
	{
		return Singleton<MassPackCorridor>.Instance._GetCollectDailyRewardSecondsToNext();
	}

	private int _GetCollectDailyRewardRations()
	{
		return store_.dailyReward_.rations_;
	}
	public static int GetCollectDailyRewardRations()
	{
		return Singleton<MassPackCorridor>.Instance._GetCollectDailyRewardRations();
	}

	/// <summary>
	/// Finds the next 04:00 local time: at 02:30 it gives 04:00 the same day, and at 04:00 or later
	/// it gives 04:00 the next day. DateTime ticks count 100-nanosecond units from 0001-01-01, so
	/// dividing by 10,000,000 gives whole seconds on that scale. The result is saved at once.
	/// </summary>
	private void SetNextCollectDailyRewardTimeOffline()
	{
		int _year   = System.DateTime.Now.Year;
		int _month  = System.DateTime.Now.Month;
		int _day    = System.DateTime.Now.Day;
		int _hour    = System.DateTime.Now.Hour;
		
		System.DateTime _dateTime = new System.DateTime(_year, _month, _day, _hour, 0, 0);
		if(_hour<DAILY_REWARD_LOCAL_HOUR)
		{
			_dateTime = new System.DateTime(_year, _month, _day, DAILY_REWARD_LOCAL_HOUR, 0, 0);
		}
		else
		{
			_dateTime = new System.DateTime(_year, _month, _day, DAILY_REWARD_LOCAL_HOUR, 0, 0);
			_dateTime = _dateTime.AddDays(1d);
		}
		nextCollectDailyRewardTime_ = _dateTime.Ticks / 10000000L;
		
		_SaveNextCollectDailyRewardTime();
	}

	/// <summary>
	/// The server sends a relative wait, which is turned into an absolute time on the local system
	/// clock and persisted.
	/// </summary>
	private void SetNextCollectDailyRewardTimeFromServer(long _serverRemainingSeconds)
	{
		nextCollectDailyRewardTime_            = MassPack.GetSystemSeconds() + _serverRemainingSeconds;
		
		_SaveNextCollectDailyRewardTime();
	}

	private void EventMassPackCorridorServerCollectDailyRewardSuccess(int _rations)
	{
		isServerCollectDailyRewardConnection_ = false;
		
		if(eventsMassPackCorridorServerCollectDailyRewardSuccess_!=null)
		{
			eventsMassPackCorridorServerCollectDailyRewardSuccess_(_rations);
		}
	}
	
	private void EventMassPackCorridorServerCollectDailyRewardError(int _errorCode, string _errorText)
	{
		// Clearing the flag also makes IsCollectDailyRewardAvailable consult the stored time
		// again.
		isServerCollectDailyRewardConnection_ = false;
		
		if(eventsMassPackCorridorServerCollectDailyRewardError_!=null)
		{
			eventsMassPackCorridorServerCollectDailyRewardError_(_errorCode, _errorText);
		}
	}
	
	/// <summary>
	/// Has an in-flight guard but no time check of its own; only IsCollectDailyRewardAvailable
	/// compares the clock with the stored reward time.
	/// </summary>
	public static bool ServerCollectDailyReward(Action<int> _successAction=null, Action<int, string> _errorAction=null)
	{
		MassPackCorridor massPackCorridor = MassPackCorridor.Instance;
		
		if(massPackCorridor.isServerCollectDailyRewardConnection_)
		{
			QuaneRen.Log("CollectDailyReward is connecting already");
			return false;
		}
		
		massPackCorridor.isServerCollectDailyRewardConnection_ = true;
		
		massPackCorridor.eventsMassPackCorridorServerCollectDailyRewardSuccess_ = _successAction;
		massPackCorridor.eventsMassPackCorridorServerCollectDailyRewardError_   = _errorAction;
		
		massPackCorridor._ServerCollectDailyReward();
		
		return true;
	}
	
	private void _ServerCollectDailyReward()
	{
		string                      _serverUrl;
		_serverUrl                    = massPackCorridorConfig_.serverUrl_ + massPackCorridorConfig_.serverCollectDailyRewardUrl_;
		
		WWWForm                     _form;
		_form                         = DefaultPlayerServerDataForm();
		
		WWW                         _www;
		_www                          = new WWW(_serverUrl, _form);
		
		StartCoroutine(QuaneRen.WaitForRequest(_www, new QuaneRen.DelegateWwwResult(_ServerCollectDailyRewardResult)));
	}
	
	/// <summary>
	/// One reply may carry player, store and collect sections together. The store is parsed first,
	/// so the rations passed to the success callback come from the newest daily_reward data in the
	/// same reply.
	/// </summary>
	private void _ServerCollectDailyRewardResult(FBResult _result, string _connectionId)
	{
		if (!string.IsNullOrEmpty(_result.Error))
		{
			QuaneRen.Log("_ServerStoreResult Error Response:\n" + _result.Error);
			
			EventMassPackCorridorServerCollectDailyRewardError(10, _result.Error);
		}
		else
		{
			QuaneRen.Log(_result.Text);
			
			Dictionary<string, object>         _dictionary       = Facebook.MiniJSON.Json.Deserialize(_result.Text) as Dictionary<string, object>;
			
			_ParsePlayerServerData(_dictionary);
			
			// A store section in the collect reply also resets the store throttle, delaying the
			// next menu refresh.
			if(_ParseStoreServerData(_dictionary))
			{
				lastServerStoreTime_ = MassPack.GetSystemSeconds();
			}
			
			if(_ParseCollectDailyRewardServerData(_dictionary))
			{
				EventMassPackCorridorServerCollectDailyRewardSuccess(store_.dailyReward_.rations_);
			}
			else
			{
				EventMassPackCorridorServerCollectDailyRewardError(20, _result.Text);
			}
		}
	}

	/// <summary>
	/// The verify and send-result calls have no in-flight flag. Each call replaces the stored
	/// callbacks, so overlapping calls deliver every result to the latest callbacks.
	/// </summary>
	private void EventMassPackCorridorServerVerifyIapPurchaseSuccess(string _id)
	{
		if(eventsMassPackCorridorServerVerifyIapPurchaseSuccess_!=null)
		{
			eventsMassPackCorridorServerVerifyIapPurchaseSuccess_(_id);
		}
	}
	
	private void EventMassPackCorridorServerVerifyIapPurchaseError(string _id, int _errorCode, string _errorText)
	{
		if(eventsMassPackCorridorServerVerifyIapPurchaseError_!=null)
		{
			eventsMassPackCorridorServerVerifyIapPurchaseError_(_id, _errorCode, _errorText);
		}
	}
	
	/// <summary>
	/// Stores the callbacks and sends straight away, returning true in every case.
	/// </summary>
	public static bool ServerVerifyIapPurchase(Action<string> _successAction=null, Action<string, int, string> _errorAction=null)
	{
		MassPackCorridor massPackCorridor = MassPackCorridor.Instance;
		
		massPackCorridor.eventsMassPackCorridorServerVerifyIapPurchaseSuccess_ = _successAction;
		massPackCorridor.eventsMassPackCorridorServerVerifyIapPurchaseError_   = _errorAction;
		
		massPackCorridor._ServerVerifyIapPurchase();
		
		return true;
	}
	
	/// <summary>
	/// Reads the purchase held by MassPack.GetActiveIAP and adds its id, receipt and signature when
	/// they are present.
	/// </summary>
	private void _ServerVerifyIapPurchase()
	{
		MassPack.MassPackIAP _massPackIAP = MassPack.Instance.GetActiveIAP();

		string                      _serverUrl;
		_serverUrl                    = massPackCorridorConfig_.serverUrl_ + massPackCorridorConfig_.serverVerifyIapPurchaseUrl_;
		
		WWWForm                     _form;
		_form                         = DefaultPlayerServerDataForm();
		if(!string.IsNullOrEmpty(_massPackIAP.id_))
		{
			_form.AddField("iap_id",   _massPackIAP.id_);
		}
		if(!string.IsNullOrEmpty(_massPackIAP.receipt_))
		{
			_form.AddField("iap_receipt",   _massPackIAP.receipt_);
		}
		if(!string.IsNullOrEmpty(_massPackIAP.signature_))
		{
			_form.AddField("iap_signature",   _massPackIAP.signature_);
		}
		
		WWW                         _www;
		_www                          = new WWW(_serverUrl, _form);
		
		StartCoroutine(QuaneRen.WaitForRequest(_www, new QuaneRen.DelegateWwwResult(_ServerVerifyIapPurchaseResult)));
	}
	
	/// <summary>
	/// The id passed to the callbacks is read from GetActiveIAP when the reply arrives, not stored
	/// with the request.
	/// </summary>
	private void _ServerVerifyIapPurchaseResult(FBResult _result, string _connectionId)
	{
		MassPack.MassPackIAP _massPackIAP = MassPack.Instance.GetActiveIAP();

		if (!string.IsNullOrEmpty(_result.Error))
		{
			QuaneRen.Log("_ServerVerifyIapPurchaseResult Error Response:\n" + _result.Error);
			
			EventMassPackCorridorServerVerifyIapPurchaseError(_massPackIAP.id_, 10, _result.Error);
		}
		else
		{
			QuaneRen.Log(_result.Text);
			
			Dictionary<string, object>         _dictionary       = Facebook.MiniJSON.Json.Deserialize(_result.Text) as Dictionary<string, object>;
			
			_ParsePlayerServerData(_dictionary);
			
			if(_ParseVerifyIapPurchaseServerData(_dictionary))
			{
				EventMassPackCorridorServerVerifyIapPurchaseSuccess(_massPackIAP.id_);
			}
			else
			{
				EventMassPackCorridorServerVerifyIapPurchaseError(_massPackIAP.id_, 20, _result.Text);
			}
		}
	}

	private void EventMassPackCorridorServerSendPlayerResultSuccess()
	{
		if(eventsMassPackCorridorServerSendPlayerResultSuccess_!=null)
		{
			eventsMassPackCorridorServerSendPlayerResultSuccess_();
		}
	}
	
	private void EventMassPackCorridorServerSendPlayerResultError(int _errorCode, string _errorText)
	{
		if(eventsMassPackCorridorServerSendPlayerResultError_!=null)
		{
			eventsMassPackCorridorServerSendPlayerResultError_(_errorCode, _errorText);
		}
	}
	
	
	/// <summary>
	/// Decides whether to send. The config flag is the default, and once the store holds a
	/// non-empty result URL, the store's enabled flag takes over. With the config set to true, a
	/// store URL plus enabled false gives code 0 and no request, while an empty store URL keeps the
	/// config's true. In the disabled case the error callback runs before this method returns.
	/// </summary>
	public static void ServerSendPlayerResult(int Distance, int Kills, int Headshots, int SideObjects, int SideObjects_knocked_over, int TopObjects, int TopObjects_thrown_down, int Turns, int Boss_1, int Boss_2, int Death_Turn, int Death_Zombie, int Death_Boss_1, int Death_Boss_2, int Second_chance, int Gun_Start, int Trip_Mine, int More_Ammo, int Headstart, int Accuracy, int Rations_found, int Rations_earned, int Rations_counter, int Points, int Dairy_found, int Pistol, int Pistol_lvl, int Shotgun, int Shotgun_lvl, int SMG, int SMG_lvl, int Revolver, int Revolver_lvl, int Magnum, int Magnum_lvl, int Saw_off, int Saw_off_lvl, int Class_ID, int Mission_ID, string Character, int Watched_ads, string app_version, int play_time, int mission_status, int mission_completed, Action _successAction=null, Action<int, string> _errorAction=null)
	{
		MassPackCorridor massPackCorridor = MassPackCorridor.Instance;
		
		massPackCorridor.eventsMassPackCorridorServerSendPlayerResultSuccess_ = _successAction;
		massPackCorridor.eventsMassPackCorridorServerSendPlayerResultError_   = _errorAction;

		bool _isServerSendPlayerResult = massPackCorridor.massPackCorridorConfig_.isServerSendPlayerResult_;
		if(!string.IsNullOrEmpty(massPackCorridor.store_.sendPlayerResult_.serverSendPlayerResultUrl_))
		{
			_isServerSendPlayerResult = massPackCorridor.store_.sendPlayerResult_.isServerSendPlayerResult_;
		}
		if(!_isServerSendPlayerResult)
		{
			massPackCorridor.EventMassPackCorridorServerSendPlayerResultError(0, "disabled send player result");
			return;
		}

		massPackCorridor._ServerSendPlayerResult(Distance, Kills, Headshots, SideObjects, SideObjects_knocked_over, TopObjects, TopObjects_thrown_down, Turns, Boss_1, Boss_2, Death_Turn, Death_Zombie, Death_Boss_1, Death_Boss_2, Second_chance, Gun_Start, Trip_Mine, More_Ammo, Headstart, Accuracy, Rations_found, Rations_earned, Rations_counter, Points, Dairy_found, Pistol, Pistol_lvl, Shotgun, Shotgun_lvl, SMG, SMG_lvl, Revolver, Revolver_lvl, Magnum, Magnum_lvl, Saw_off, Saw_off_lvl, Class_ID, Mission_ID, Character, Watched_ads, app_version, play_time, mission_status, mission_completed);
	}

	/// <summary>
	/// Picks the URL by the same rule as the enable check. It builds its own form instead of
	/// DefaultPlayerServerDataForm, so it sends only five device fields and the run statistics,
	/// with no login id, platform, type, push id or time zone.
	/// </summary>
	private void _ServerSendPlayerResult(int Distance, int Kills, int Headshots, int SideObjects, int SideObjects_knocked_over, int TopObjects, int TopObjects_thrown_down, int Turns, int Boss_1, int Boss_2, int Death_Turn, int Death_Zombie, int Death_Boss_1, int Death_Boss_2, int Second_chance, int Gun_Start, int Trip_Mine, int More_Ammo, int Headstart, int Accuracy, int Rations_found, int Rations_earned, int Rations_counter, int Points, int Dairy_found, int Pistol, int Pistol_lvl, int Shotgun, int Shotgun_lvl, int SMG, int SMG_lvl, int Revolver, int Revolver_lvl, int Magnum, int Magnum_lvl, int Saw_off, int Saw_off_lvl, int Class_ID, int Mission_ID, string Character_ID, int Watched_ads, string app_version, int play_time, int mission_status, int mission_completed)
	{
		string                      _serverUrl = massPackCorridorConfig_.serverSendPlayerResultUrl_;
		if(!string.IsNullOrEmpty(store_.sendPlayerResult_.serverSendPlayerResultUrl_))
		{
			_serverUrl = store_.sendPlayerResult_.serverSendPlayerResultUrl_;
		}

		WWWForm                     _form                         = new WWWForm();

		MassPack.DeviceData _deviceData = MassPack.GetDeviceData();
		if(!string.IsNullOrEmpty(_deviceData.uniqueId_))
		{
			_form.AddField("device_unique_id",  _deviceData.uniqueId_);
		}
		if(!string.IsNullOrEmpty(_deviceData.platformName_))
		{
			_form.AddField("device_platform_name",    _deviceData.platformName_);
		}
		if(!string.IsNullOrEmpty(_deviceData.model_))
		{
			_form.AddField("device_model",    _deviceData.model_);
		}
		if(!string.IsNullOrEmpty(_deviceData.name_))
		{
			_form.AddField("device_name",    _deviceData.name_);
		}
		if(!string.IsNullOrEmpty(_deviceData.os_))
		{
			_form.AddField("device_os",    _deviceData.os_);
		}

		_form.AddField("Distance",                    Distance.ToString());
		_form.AddField("Kills",                       Kills.ToString());
		_form.AddField("Headshots",                   Headshots.ToString());
		_form.AddField("SideObjects",                 SideObjects.ToString());
		_form.AddField("SideObjects_knocked_over",    SideObjects_knocked_over.ToString());
		_form.AddField("TopObjects",                  TopObjects.ToString());
		_form.AddField("TopObjects_thrown_down",      TopObjects_thrown_down.ToString());
		_form.AddField("Turns",                       Turns.ToString());
		_form.AddField("Boss_1",                      Boss_1.ToString());
		_form.AddField("Boss_2",                      Boss_2.ToString());
		_form.AddField("Death_Turn",                  Death_Turn.ToString());
		_form.AddField("Death_Zombie",                Death_Zombie.ToString());
		_form.AddField("Death_Boss_1",                Death_Boss_1.ToString());
		_form.AddField("Death_Boss_2",                Death_Boss_2.ToString());
		_form.AddField("Second_chance",               Second_chance.ToString());
		_form.AddField("Gun_Start",                   Gun_Start.ToString());
		_form.AddField("Trip_Mine",                   Trip_Mine.ToString());
		_form.AddField("More_Ammo",                   More_Ammo.ToString());
		_form.AddField("Headstart",                   Headstart.ToString());
		_form.AddField("Accuracy",                    Accuracy.ToString());
		_form.AddField("Rations_found",               Rations_found.ToString());
		_form.AddField("Rations_earned",              Rations_earned.ToString());
		_form.AddField("Rations_counter",             Rations_counter.ToString());
		_form.AddField("Points",                      Points.ToString());
		_form.AddField("Dairy_found",                 Dairy_found.ToString());
		_form.AddField("Pistol",                      Pistol.ToString());
		_form.AddField("Pistol_lvl",                  Pistol_lvl.ToString());
		_form.AddField("Shotgun",                     Shotgun.ToString());
		_form.AddField("Shotgun_lvl",                 Shotgun_lvl.ToString());
		_form.AddField("SMG",                         SMG.ToString());
		_form.AddField("SMG_lvl",                     SMG_lvl.ToString());
		_form.AddField("Revolver",                    Revolver.ToString());
		_form.AddField("Revolver_lvl",                Revolver_lvl.ToString());
		_form.AddField("Magnum",                      Magnum.ToString());
		_form.AddField("Magnum_lvl",                  Magnum_lvl.ToString());
		_form.AddField("Saw_off",                     Saw_off.ToString());
		_form.AddField("Saw_off_lvl",                 Saw_off_lvl.ToString());
		_form.AddField("Class_ID",                    Class_ID.ToString());
		_form.AddField("Mission_ID",                  Mission_ID.ToString());
		// The character parameter is already a string and is posted under the Character_ID field.
		_form.AddField("Character_ID",                Character_ID);
		_form.AddField("Watched_ads",                 Watched_ads.ToString());
		_form.AddField("app_version",                 app_version.ToString());
		_form.AddField("play_time",                   play_time.ToString());
		_form.AddField("mission_status",              mission_status.ToString());
		_form.AddField("mission_completed",           mission_completed.ToString());
		
		WWW                         _www;
		_www                          = new WWW(_serverUrl, _form);
		
		StartCoroutine(QuaneRen.WaitForRequest(_www, new QuaneRen.DelegateWwwResult(_ServerSendPlayerResultResult)));
	}
	
	/// <summary>
	/// Any reply without a request error counts as success; the body is only logged.
	/// </summary>
	private void _ServerSendPlayerResultResult(FBResult _result, string _connectionId)
	{
		if (!string.IsNullOrEmpty(_result.Error))
		{
			QuaneRen.Log("Error Response:\n" + _result.Error);
			
			EventMassPackCorridorServerSendPlayerResultError(10, _result.Error);
		}
		else
		{
			QuaneRen.Log("Success Response:\n" + _result.Text);
			
			EventMassPackCorridorServerSendPlayerResultSuccess();
		}
	}

	/// <summary>
	/// Subscribes each handler to its static delegate in MassPackCorridorActions; RemoveListeners
	/// undoes each one with the same method group.
	/// </summary>
	private void AddListeners()
	{
		MassPackCorridorActions.startMainMenu_              += StartMainMenu;
		MassPackCorridorActions.startSummaryMenu_           += StartSummaryMenu;
		MassPackCorridorActions.startRun_                   += StartRun;
		MassPackCorridorActions.endRun_                     += EndRun;
		MassPackCorridorActions.catchedByZombies_           += CatchedByZombies;
		MassPackCorridorActions.sendStatistics_             += SendStatistics;
		MassPackCorridorActions.destroyMainMenuLamp_        += DestroyMainMenuLamp;
		MassPackCorridorActions.startRunWithPerks_          += StartRunWithPerks;
		MassPackCorridorActions.advancePlayersToNextClass_  += AdvancePlayersToNextClass;
		MassPackCorridorActions.generateStorePage_          += GenerateStorePage;
		MassPackCorridorActions.generateStoreKitsPage_      += GenerateStoreKitsPage;
		MassPackCorridorActions.generateGunsList_           += GenerateGunsList;
		MassPackCorridorActions.generateStoreSkinsPage_     += GenerateStoreSkinsPage;
		MassPackCorridorActions.completeTutorial_           += CompleteTutorial;
	}
	private void RemoveListeners()
	{
		MassPackCorridorActions.startMainMenu_              -= StartMainMenu;
		MassPackCorridorActions.startSummaryMenu_           -= StartSummaryMenu;
		MassPackCorridorActions.startRun_                   -= StartRun;
		MassPackCorridorActions.endRun_                     -= EndRun;
		MassPackCorridorActions.catchedByZombies_           -= CatchedByZombies;
		MassPackCorridorActions.sendStatistics_             -= SendStatistics;
		MassPackCorridorActions.destroyMainMenuLamp_        -= DestroyMainMenuLamp;
		MassPackCorridorActions.startRunWithPerks_          -= StartRunWithPerks;
		MassPackCorridorActions.advancePlayersToNextClass_  -= AdvancePlayersToNextClass;
		MassPackCorridorActions.generateStorePage_          -= GenerateStorePage;
		MassPackCorridorActions.generateStoreKitsPage_      -= GenerateStoreKitsPage;
		MassPackCorridorActions.generateGunsList_           -= GenerateGunsList;
		MassPackCorridorActions.generateStoreSkinsPage_     -= GenerateStoreSkinsPage;
		MassPackCorridorActions.completeTutorial_           -= CompleteTutorial;
	}

	/// <summary>
	/// Removing first keeps enabling from subscribing twice: in C#, removing a handler that is not
	/// subscribed does nothing, and the add that follows leaves exactly one subscription.
	/// </summary>
	private void OnEnableActions()
	{
		RemoveListeners();
		AddListeners();
	}

	private void OnDisableActions()
	{
		RemoveListeners();
	}

	/// <summary>
	/// The first visit initializes GameCenter and forces a login, and later visits refresh the
	/// store at most every 8 hours. The store was already requested in Initialize, which covers the
	/// first visit. IAP products are requested on every visit.
	/// </summary>
	private void StartMainMenu(bool _canShowAds)
	{
		QuaneRen.Log("StartMainMenu");
		MassPack.GetPushNotificationId();

		if(firstTimeMainMenuGameCenter_)
		{
			firstTimeMainMenuGameCenter_ = false;
			MassPack.GameCenterInitialize();
			ServerLogin(0);
		}
		else
		{
			ServerStore(STORE_REFRESH_TIME);
		}

		MassPack.IAPRequestProducts();

		// An interstitial is shown only on the first main-menu visit, when the caller allows ads
		// and Menu.IsAdFree is false.
		if(_canShowAds && firstTimeMainMenu_ && !Menu.IsAdFree())
		{
			MassPack.MopubShowInterstitialAd(MOPUB_MAIN_MENU, 0, EventMassPackShowInterstitialAdSuccess, EventMassPackShowInterstitialAdError);
		}
		// Cleared after the first visit whether or not an ad was shown.
		if(firstTimeMainMenu_)
		{
			firstTimeMainMenu_              = false;
		}
	}
	/// <summary>
	/// Clears the first-time flag that matches the id of the ad that was shown.
	/// </summary>
	private void EventMassPackShowInterstitialAdSuccess(string _id)
	{
		if(MOPUB_MAIN_MENU.Equals(_id))
		{
			firstTimeMainMenu_              = false;
		}
		else if(MOPUB_SUMMARY.Equals(_id))
		{
			firstTimeSummary_               = false;
		}
	}
	
	private void EventMassPackShowInterstitialAdError(string _id, int _errorCode)
	{
		if(MOPUB_MAIN_MENU.Equals(_id))
		{
			firstTimeSummary_               = false;
		}
	}

	/// <summary>
	/// Chooses the time value to pass with the summary ad. On the first summary, with no free-coin
	/// ads watched, it uses the MOPUB_MAIN_MENU entry; otherwise it uses the MOPUB_SUMMARY entry.
	/// Either one gives 600 when absent.
	/// </summary>
	private void StartSummaryMenu(bool _canShowAds)
	{
		QuaneRen.Log("StartSummaryMenu");
		MassPack.GetPushNotificationId();

		if(_canShowAds && !Menu.IsAdFree())
		{
			if(firstTimeSummary_ && MassPack.Instance.freeCoinsAdsWatched_==0)
			{
				MassPack.MopubShowInterstitialAd(MOPUB_SUMMARY, GetStoreMopubTime(MOPUB_MAIN_MENU), EventMassPackShowInterstitialAdSuccess);
			}
			else
			{
				MassPack.MopubShowInterstitialAd(MOPUB_SUMMARY, GetStoreMopubTime(MOPUB_SUMMARY), EventMassPackShowInterstitialAdSuccess);
			}
		}

		// The store refresh and product request run whether or not an ad was requested above.
		ServerStore(STORE_REFRESH_TIME);
		MassPack.IAPRequestProducts();
	}

	private void StartRun()
	{
	}

	private void EndRun()
	{
	}

	/// <summary>
	/// Reports 100 percent for Fresh Meat on any catch; the _type argument is not read.
	/// </summary>
	private void CatchedByZombies(int _type)
	{
		MassPack.GameCenterReportAchievementProgress(ACHIEVEMENT_FRESH_MEAT, ((double)100.0));
	}

	/// <summary>
	/// Recomputes each cumulative achievement as a percentage of its goal from the
	/// PreviewLabs.PlayerPrefs totals; a TotalDistance of 20038 gives 100*20038/40076 = 50. Values
	/// are not clamped here, so totals past the goal give more than 100.
	/// </summary>
	private void SendStatistics(PlayerStatistics _stats)
	{
		// The best score is read as a float and truncated to int, so 1234.9 is reported as 1234.
		MassPack.GameCenterReportLeaderboardScore(LEADERBOARD_BEST_SCORE, (int)PreviewLabs.PlayerPrefs.GetFloat ("BestScore", 0f));
		MassPack.GameCenterReportAchievementProgress(ACHIEVEMENT_THE_EQUATOR, (float)(100f*PreviewLabs.PlayerPrefs.GetFloat("TotalDistance", 0f)/40076f));
		if (PreviewLabs.PlayerPrefs.GetFloat("BestDistance", 0f) >= 1000f) 
		{
			MassPack.GameCenterReportAchievementProgress(ACHIEVEMENT_FAST_FOOD, ((double)100.0));
		}

		MassPack.GameCenterReportAchievementProgress(ACHIEVEMENT_MACHINE_GUN, (float)(100f*PreviewLabs.PlayerPrefs.GetFloat ("BulletsShooted", 0f)/5000f));
		MassPack.GameCenterReportAchievementProgress(ACHIEVEMENT_BRAINDEAD, (float)(100f*PreviewLabs.PlayerPrefs.GetFloat("TotalKills", 0f)/1000f));
		MassPack.GameCenterReportAchievementProgress(ACHIEVEMENT_SNIPER, (float)(100f*PreviewLabs.PlayerPrefs.GetInt ("TotalHeadshots", 0)/5000f));
		MassPack.GameCenterReportAchievementProgress(ACHIEVEMENT_BUTLER, (float)(100f*PreviewLabs.PlayerPrefs.GetFloat("Doorsopen", 0f)/500f));
		
		// Counts pages DiaryPage_0 to DiaryPage_35 whose flag is non-zero; 9 pages found reports
		// 25 percent.
		int diaryPages = 0;
		for (int doorNo = 0; doorNo < ACHIEVEMENT_GOAL_DEAR_DIARY; doorNo++) 
		{
			if (PreviewLabs.PlayerPrefs.GetInt("DiaryPage_"+doorNo, 0) != 0) 
			{
				diaryPages++;
			}
		}

		MassPack.GameCenterReportAchievementProgress(ACHIEVEMENT_DEAR_DIARY, (float)((100f*diaryPages)/36f));
		// Horizontal and vertical obstacles are added together, so 2500 plus 2500 reports 50
		// percent.
		MassPack.GameCenterReportAchievementProgress(ACHIEVEMENT_SOLVAVO, (float)(100f*(PreviewLabs.PlayerPrefs.GetFloat("HorObstacles", 0f)+PreviewLabs.PlayerPrefs.GetFloat("VertObstacles", 0f))/10000f));
	}

	private void DestroyMainMenuLamp()
	{
		MassPack.GameCenterReportAchievementProgress(ACHIEVEMENT_CHIEF_EXECUTIVE_JANITOR, ((double)100.0));
	}
	
	/// <summary>
	/// Counts enabled perks and reports Overdosed when all of them, or all but one, are on: with 5
	/// perks, 4 or 5 qualify. The count above 0 check stops an empty array, or a one-perk array
	/// with nothing on, from qualifying through 0 &gt;= length-1.
	/// </summary>
	private void StartRunWithPerks(bool[] _perks)
	{
		int _perksCount = 0;
		for(int _index = 0; _index<_perks.Length; _index++)
		{
			if(_perks[_index])
			{
				_perksCount++;
			}
		}
		
		if(_perksCount>0 && _perksCount>=_perks.Length-1)
		{
			MassPack.GameCenterReportAchievementProgress(ACHIEVEMENT_OVERDOSED, ((double)100.0));
		}
	}

	/// <summary>
	/// Class 2 or higher reports Ring a Bell, in line with its goal of 2.
	/// </summary>
	private void AdvancePlayersToNextClass(int _classNumber)
	{
		if(_classNumber>=2)
		{
			MassPack.GameCenterReportAchievementProgress(ACHIEVEMENT_RING_A_BELL, ((double)100.0));
		}
	}

	/// <summary>
	/// Copies server prices into the game Config in place. Kits are rebuilt as new arrays only when
	/// the server list is non-empty, so an empty list leaves the config's own kits. Perks, ration
	/// packs, guns and skins overwrite only the entries the store can match and keep the config
	/// values for the rest.
	/// </summary>
	private void UpdateGameConfigFromServer(Config _config)
	{
		MassPackCorridor.Store _mpcStore = GetStore();

		if(_mpcStore.kits_.Count>0)
		{
			_config.StoreKitData_ = new Config.StoreKitData[_mpcStore.kits_.Count];
			for(int _index=0; _index<_mpcStore.kits_.Count; _index++)
			{
				_config.StoreKitData_[_index]                     = new Config.StoreKitData();
				_config.StoreKitData_[_index].name_               = _mpcStore.kits_[_index].name_;
				_config.StoreKitData_[_index].description_        = _mpcStore.kits_[_index].description_;
				_config.StoreKitData_[_index].saleDescription_    = _mpcStore.kits_[_index].saleDescription_;
				_config.StoreKitData_[_index].rationsPrice_       = _mpcStore.kits_[_index].rations_;
				
				// The display price comes from the IAP product for iapId_. When that product is
				// unknown or its price is empty, the text is N/A.
				string _price = string.Empty;
				MassPack.MassPackIAPProduct _massPackIAPProduct = MassPack.GetIAPProduct(_mpcStore.kits_[_index].iapId_);
				if(_massPackIAPProduct!=null && !string.IsNullOrEmpty(_massPackIAPProduct.price_))
				{
					_price = _massPackIAPProduct.price_;
				}
				if(string.IsNullOrEmpty(_price))
				{
					_price = "N/A";
				}
				_config.StoreKitData_[_index].price_              = _price;
				_config.StoreKitData_[_index].iapId_              = _mpcStore.kits_[_index].iapId_;
				
				_config.StoreKitData_[_index].elementData_        = new Config.StoreKitElementData[_mpcStore.kits_[_index].products_.Count];
				
				for(int _index3=0; _index3<_mpcStore.kits_[_index].products_.Count; _index3++)
				{
					_config.StoreKitData_[_index].elementData_[_index3]        = new Config.StoreKitElementData();
					_config.StoreKitData_[_index].elementData_[_index3].type_    = _mpcStore.kits_[_index].products_[_index3].type_;
					_config.StoreKitData_[_index].elementData_[_index3].amount_  = _mpcStore.kits_[_index].products_[_index3].amount_;
				}
			}
		}

		// Config perk names map to item types by exact text, with Secound Chance and unknown names
		// mapping to UNKNOWN. A price is written only when GetStorePerk finds a perk of the mapped
		// type.
		StoreItemType _massPackPerkType = StoreItemType.UNKNOWN;
		for(int _index=0; _index<_config.Perks.Length; _index++)
		{
			switch(_config.Perks[_index].Name)
			{
			case "Precision":
				_massPackPerkType = StoreItemType.PERK_PRECISION;
				break;

			case "More Bullets":
				_massPackPerkType = StoreItemType.PERK_MORE_BULLETS;
				break;
				
			case "Start With Gun":
				_massPackPerkType = StoreItemType.PERK_START_WITH_GUN;
				break;
				
			case "Headstart":
				_massPackPerkType = StoreItemType.PERK_HEADSTART;
				break;

			case "Secound Chance":
				_massPackPerkType = StoreItemType.UNKNOWN;
				break;
				
			case "Laser trip mine":
				_massPackPerkType = StoreItemType.PERK_LASER_TRIP_MINE;
				break;

			default:
				_massPackPerkType = StoreItemType.UNKNOWN;
				break;
			}

			MassPackCorridor.StorePerk _storePerk = GetStorePerk(_massPackPerkType);
			
			if(_storePerk!=null)
			{
				_config.Perks[_index].Price = _storePerk.rations_;
			}
		}

		// A watch-movie price of 0 or less keeps the config's existing WatchMoviePrice.
		if(_mpcStore.watchMovie_.rations_>0)
		{
			_config.WatchMoviePrice  = _mpcStore.watchMovie_.rations_;
		}

		// Config ration names map onto the RATION_PACK constants: Massive rations pack maps to
		// RATION_PACK_05, and unknown names map to an empty name. The rations value and sale text
		// come from the store, and the price text comes from the IAP product.
		string _massPackRationPackType = string.Empty;
		for(int _index=0; _index<_config.InAppsCoins.Length; _index++)
		{
			switch(_config.InAppsCoins[_index].Name)
			{
			case RATION_PACK_01:
				_massPackRationPackType = RATION_PACK_01;
				break;
				
			case RATION_PACK_02:
				_massPackRationPackType = RATION_PACK_02;
				break;
				
			case RATION_PACK_03:
				_massPackRationPackType = RATION_PACK_03;
				break;
				
			case RATION_PACK_04:
				_massPackRationPackType = RATION_PACK_04;
				break;
				
			case "Massive rations pack":
				_massPackRationPackType = RATION_PACK_05;
				break;

			default:
				_massPackRationPackType = string.Empty;
				break;
			}
			
			MassPackCorridor.StoreRationPack _storeRationPack = GetStoreRationPack(_massPackRationPackType);
			
			if(_storeRationPack!=null)
			{
				_config.InAppsCoins[_index].Value              = _storeRationPack.rations_;

				string _price = string.Empty;
				MassPack.MassPackIAPProduct _massPackIAPProduct = MassPack.GetIAPProduct(_storeRationPack.iapId_);
				if(_massPackIAPProduct!=null && !string.IsNullOrEmpty(_massPackIAPProduct.price_))
				{
					_price = _massPackIAPProduct.price_;
				}
				if(string.IsNullOrEmpty(_price))
				{
					_price = "N/A";
				}
				_config.InAppsCoins[_index].Price              = _price;
				_config.InAppsCoins[_index].SaleText           = _storeRationPack.saleDescription_;
			}
		}

		// Config gun names differ from the server's: Pump Shootgun maps to PUMP_SHOTGUN and Obrzyn
		// to SAW_OFF, and anything unmatched looks up UNKNOWN.
		MassPackCorridor.StoreGunType _massPackGunType;
		for(int _index=0; _index<_config.Guns.Length; _index++)
		{
			switch(_config.Guns[_index].Name)
			{
			case "Glock":
				_massPackGunType = MassPackCorridor.StoreGunType.GLOCK;
				break;

			case "Desert Eagle":
				_massPackGunType = MassPackCorridor.StoreGunType.DESERT_EAGLE;
				break;
				
			case "Revolver":
				_massPackGunType = MassPackCorridor.StoreGunType.REVOLVER;
				break;
				
			case "Pump Shootgun":
				_massPackGunType = MassPackCorridor.StoreGunType.PUMP_SHOTGUN;
				break;

			case "Obrzyn":
				_massPackGunType = MassPackCorridor.StoreGunType.SAW_OFF;
				break;
				
			case "SMG":
				_massPackGunType = MassPackCorridor.StoreGunType.SMG;
				break;

			default:
				_massPackGunType = MassPackCorridor.StoreGunType.UNKNOWN;
				break;
			}
			
			MassPackCorridor.StoreGun _storeGun = GetStoreGun(_massPackGunType);
			
			if(_storeGun!=null)
			{
				for(int _index2=0; _index2<_storeGun.upgrades_.Count; _index2++)
				{
					// Each numbered upgrade writes its rations into the matching zero-based slot,
					// but only when Upgrade_Prices is long enough; UPGRADE_04 needs a length of at
					// least 4 and writes index 3.
					switch(_storeGun.upgrades_[_index2].type_)
					{
					case StoreGunUpgradeType.UPGRADE_01:
						if(_config.Guns[_index].Upgrade_Prices.Length>=1)
						{
							_config.Guns[_index].Upgrade_Prices[0] = _storeGun.upgrades_[_index2].rations_;
						}
						break;

					case StoreGunUpgradeType.UPGRADE_02:
						if(_config.Guns[_index].Upgrade_Prices.Length>=2)
						{
							_config.Guns[_index].Upgrade_Prices[1] = _storeGun.upgrades_[_index2].rations_;
						}
						break;

					case StoreGunUpgradeType.UPGRADE_03:
						if(_config.Guns[_index].Upgrade_Prices.Length>=3)
						{
							_config.Guns[_index].Upgrade_Prices[2] = _storeGun.upgrades_[_index2].rations_;
						}
						break;

					case StoreGunUpgradeType.UPGRADE_04:
						if(_config.Guns[_index].Upgrade_Prices.Length>=4)
						{
							_config.Guns[_index].Upgrade_Prices[3] = _storeGun.upgrades_[_index2].rations_;
						}
						break;

					case StoreGunUpgradeType.UPGRADE_05:
						if(_config.Guns[_index].Upgrade_Prices.Length>=5)
						{
							_config.Guns[_index].Upgrade_Prices[4] = _storeGun.upgrades_[_index2].rations_;
						}
						break;

					case StoreGunUpgradeType.UPGRADE_GOLD:
						// The gold upgrade is priced in real money, so it sets a price string from
						// its IAP product, falling back to N/A, instead of a rations value.
						string _price = string.Empty;
						MassPack.MassPackIAPProduct _massPackIAPProduct = MassPack.GetIAPProduct(_storeGun.upgrades_[_index2].iapId_);
						if(_massPackIAPProduct!=null && !string.IsNullOrEmpty(_massPackIAPProduct.price_))
						{
							_price = _massPackIAPProduct.price_;
						}
						if(string.IsNullOrEmpty(_price))
						{
							_price = "N/A";
						}
						_config.Guns[_index].Upgrade_Gold_Price  = _price;
						break;
					}
				}
			}
		}

		MassPackCorridor.StoreHeroType  _massPackHeroType;

		int _itemId;
		int _itemRationsPrice;

		// Skin ids index the hero's price array directly. Ids below 0 or past the end of the array
		// are ignored, and so are UNKNOWN heroes, which have no case.
		for(int _index=0; _index<_mpcStore.skins_.Count; _index++)
		{
			_massPackHeroType   = _mpcStore.skins_[_index].hero_;
			_itemId             = _mpcStore.skins_[_index].id_;
			_itemRationsPrice   = _mpcStore.skins_[_index].rations_;

			switch(_massPackHeroType)
			{
			case StoreHeroType.LOGAN:
				if(_itemId>=0 && _itemId<_config.Hero1SkinPrices.Length)
				{
					_config.Hero1SkinPrices[_itemId]   = _itemRationsPrice;
				}
				break;
				
			case StoreHeroType.MEGAN:
				if(_itemId>=0 && _itemId<_config.Hero2SkinPrices.Length)
				{
					_config.Hero2SkinPrices[_itemId]   = _itemRationsPrice;
				}
				break;
				
			case StoreHeroType.SGT_WILLIAMS:
				if(_itemId>=0 && _itemId<_config.Hero3SkinPrices.Length)
				{
					_config.Hero3SkinPrices[_itemId]   = _itemRationsPrice;
				}
				break;
			}
		}
	}

	private void GenerateStorePage(GenerateStorePage _storePage)
	{
		// All four store-page handlers pass their page's Konfig to UpdateGameConfigFromServer, so
		// every page reads the same server prices.
		UpdateGameConfigFromServer(_storePage.Konfig);
	}

	private void GenerateStoreKitsPage(GenerateStoreKitsPage _storeKitsPage)
	{
		UpdateGameConfigFromServer(_storeKitsPage.Konfig);
	}

	private void GenerateGunsList(GunsList _gunsList)
	{
		UpdateGameConfigFromServer(_gunsList.Konfig);
	}

	private void GenerateStoreSkinsPage(GenerateSkinsPage _storeSkinsPage)
	{
		UpdateGameConfigFromServer(_storeSkinsPage.Konfig);
	}

	private void CompleteTutorial()
	{
		// Reports the tutorial engagement through MassPack under the
		// PAY_PER_ENGAGEMENT_COMPLETE_TUTORIAL_ID name.
		MassPack.PayPerEngagmentAction(PAY_PER_ENGAGEMENT_COMPLETE_TUTORIAL_ID);
	}

	// MULTIPLAYER 

	private void EventMassPackCorridorGetFacebookLocalScoreCacheSuccess(List<MassPackCorridor.FacebookLocalScoreCache> _facebookLocalScoreCache)
	{
		// Success stamps the fetch time used by the throttle in GetFacebookLocalScoreCache; the
		// error path does not, so a failed fetch can be retried at once.
		isGetFacebookLocalScoreCacheConnection_ = false;
		lastGetFacebookLocalScoreCacheTime_     = MassPack.GetSystemSeconds();
		
		if(eventsMassPackCorridorGetFacebookLocalScoreCacheSuccess_!=null)
		{
			eventsMassPackCorridorGetFacebookLocalScoreCacheSuccess_(_facebookLocalScoreCache);
		}
	}
	
	private void EventMassPackCorridorGetFacebookLocalScoreCacheCached(List<MassPackCorridor.FacebookLocalScoreCache> _facebookLocalScoreCache)
	{
		if(eventsMassPackCorridorGetFacebookLocalScoreCacheCached_!=null)
		{
			eventsMassPackCorridorGetFacebookLocalScoreCacheCached_(_facebookLocalScoreCache);
		}
	}
	
	private void EventMassPackCorridorGetFacebookLocalScoreCacheError(int _errorCode)
	{
		isGetFacebookLocalScoreCacheConnection_ = false;
		
		if(eventsMassPackCorridorGetFacebookLocalScoreCacheError_!=null)
		{
			eventsMassPackCorridorGetFacebookLocalScoreCacheError_(_errorCode);
		}
	}
	
	/// <summary>
	/// Always hands the current cache to the cached callback first, even while a fetch is running,
	/// so earlier rows can be shown at once. It then follows the usual throttle: a code-0 error
	/// when too soon, otherwise a fresh fetch whose success callback receives the rebuilt list.
	/// </summary>
	public static bool GetFacebookLocalScoreCache(int _timeFromLastConnectionInSeconds, Action<List<MassPackCorridor.FacebookLocalScoreCache>> _successAction=null, Action<int> _errorAction=null, Action<List<MassPackCorridor.FacebookLocalScoreCache>> _cachedAction=null)
	{
		MassPackCorridor massPackCorridor = MassPackCorridor.Instance;
		
		if(massPackCorridor.isGetFacebookLocalScoreCacheConnection_)
		{
			QuaneRen.Log("GetFacebookLocalScoreCache is connecting already");

			// While a fetch is running, only the cached callback is replaced, and the running
			// fetch keeps reporting to the earlier success and error callbacks.
			massPackCorridor.eventsMassPackCorridorGetFacebookLocalScoreCacheCached_ = _cachedAction;
			massPackCorridor.EventMassPackCorridorGetFacebookLocalScoreCacheCached(massPackCorridor.facebookLocalScoreCache_);

			return false;
		}
		
		massPackCorridor.isGetFacebookLocalScoreCacheConnection_ = true;
		
		massPackCorridor.eventsMassPackCorridorGetFacebookLocalScoreCacheSuccess_ = _successAction;
		massPackCorridor.eventsMassPackCorridorGetFacebookLocalScoreCacheError_ = _errorAction;
		massPackCorridor.eventsMassPackCorridorGetFacebookLocalScoreCacheCached_ = _cachedAction;

		massPackCorridor.EventMassPackCorridorGetFacebookLocalScoreCacheCached(massPackCorridor.facebookLocalScoreCache_);

		long          _currentSystemSeconds = MassPack.GetSystemSeconds();
		if(_currentSystemSeconds-massPackCorridor.lastGetFacebookLocalScoreCacheTime_ >= _timeFromLastConnectionInSeconds || _currentSystemSeconds < massPackCorridor.lastGetFacebookLocalScoreCacheTime_)
		{
			massPackCorridor._GetFacebookLocalScoreCache();
		}
		else
		{
			massPackCorridor.EventMassPackCorridorGetFacebookLocalScoreCacheError(0);
		}
		
		return true;
	}
	
	private void _GetFacebookLocalScoreCache()
	{
		MassPack.FacebookGetFriendsScores(EventMassPackFacebookGetFriendsScoresSuccess, EventMassPackFacebookGetFriendsScoresError);
	}
	
	private void EventMassPackFacebookGetFriendsScoresSuccess(List<MassPack.FacebookFriendScore> _friendScoreList)
	{
		// Builds at most five rows. With the player at index 2 of ten scores, rows 1 to 5 are
		// kept. With the player at index 7, rows 1 to 4 are kept, indexes 4 to 6 are skipped, and
		// the player is added at position 8. With no player, rows 1 to 4 are kept and index 4 is
		// added back after the loop.
		facebookLocalScoreCache_.Clear();

		if(_friendScoreList!=null && _friendScoreList.Count>0)
		{
			string      _playerId              = MassPack.GetFacebookUserId();
			int         _playerPosition        = -1;

			for(int _index=0; _index<_friendScoreList.Count; _index++)
			{
				// Stops at the first score that is not positive, so friends without a score end
				// the board.
				if(_friendScoreList[_index].score_<=0)
				{
					break;
				}

				// Past the five-row window, with the player already seen, nothing more is needed.
				if(_index>=FACEBOOK_LOCAL_SCORE_CACHE_MAX_SIZE && _playerPosition>=0)
				{
					break;
				}

				if(_playerId.Equals(_friendScoreList[_index].id_))
				{
					_playerPosition = _index;
				}

				// From the fifth row on, rows are skipped until the player appears, which keeps
				// the top four and leaves the last place for the player's row.
				if(_index>=FACEBOOK_LOCAL_SCORE_CACHE_MAX_SIZE-1 && _playerPosition<0)
				{
					continue;
				}

				FacebookLocalScoreCache _facebookLocalScoreCache           = new FacebookLocalScoreCache();
				
				_facebookLocalScoreCache.position_             = _index+1;
				_facebookLocalScoreCache.id_                   = _friendScoreList[_index].id_;
				_facebookLocalScoreCache.name_                 = _friendScoreList[_index].name_;
				_facebookLocalScoreCache.score_                = (int)_friendScoreList[_index].score_;
				_facebookLocalScoreCache.profileImageTexture_  = null;
				
				facebookLocalScoreCache_.Add(_facebookLocalScoreCache);
			}
			// When the player is not in the scored list, the fifth row skipped above is added
			// back, so the board shows the top five.
			if(_playerPosition==-1 && _friendScoreList.Count>=FACEBOOK_LOCAL_SCORE_CACHE_MAX_SIZE)
			{
				int         _index                 = FACEBOOK_LOCAL_SCORE_CACHE_MAX_SIZE-1;

				if(_friendScoreList[_index].score_>0)
				{
					FacebookLocalScoreCache _facebookLocalScoreCache           = new FacebookLocalScoreCache();

					_facebookLocalScoreCache.position_             = _index+1;
					_facebookLocalScoreCache.id_                   = _friendScoreList[_index].id_;
					_facebookLocalScoreCache.name_                 = _friendScoreList[_index].name_;
					_facebookLocalScoreCache.score_                = (int)_friendScoreList[_index].score_;
					_facebookLocalScoreCache.profileImageTexture_  = null;
					
					facebookLocalScoreCache_.Add(_facebookLocalScoreCache);
				}
			}

			// Starts the photo chain at row 0. The success event is raised only when the chain
			// reaches the end of the cache.
			facebookCacheGetProfilePhoto_ = 0;
			GetNextFacebookCacheProfilePhoto();
		}
		else
		{
			// A null or empty friends list completes at once and delivers the empty cache.
			EventMassPackCorridorGetFacebookLocalScoreCacheSuccess(facebookLocalScoreCache_);
		}
	}

	private void EventMassPackFacebookGetFriendsScoresError(int _errorCode)
	{
		// Every friends-score failure is reported to the caller as code 10, whatever MassPack's
		// own code was.
		EventMassPackCorridorGetFacebookLocalScoreCacheError(10);
	}

	/// <summary>
	/// Requests one photo at a time. Each photo callback advances the index and calls back here, so
	/// photos arrive in row order and success fires once after the last row.
	/// </summary>
	private void GetNextFacebookCacheProfilePhoto()
	{
		if(facebookCacheGetProfilePhoto_>=facebookLocalScoreCache_.Count)
		{
			EventMassPackCorridorGetFacebookLocalScoreCacheSuccess(facebookLocalScoreCache_);
			return;
		}
		MassPack.FacebookGetProfilePhoto(facebookLocalScoreCache_[facebookCacheGetProfilePhoto_].id_, EventMassPackFacebookGetProfilePhotoSuccess, EventMassPackFacebookGetProfilePhotoError);
	}

	private void EventMassPackFacebookGetProfilePhotoSuccess(string _id, Texture _photo)
	{
        // A reply whose id does not match the row being fetched is ignored, so a stray reply
        // cannot advance the chain.
        if (facebookCacheGetProfilePhoto_ < facebookLocalScoreCache_.Count && _id.Equals(facebookLocalScoreCache_[facebookCacheGetProfilePhoto_].id_))
        {
            facebookLocalScoreCache_[facebookCacheGetProfilePhoto_].profileImageTexture_ = _photo;
            
            facebookCacheGetProfilePhoto_++;
            GetNextFacebookCacheProfilePhoto();
        }
	}
	
	private void EventMassPackFacebookGetProfilePhotoError(string _id, int _errorCode)
	{
        if (facebookCacheGetProfilePhoto_ < facebookLocalScoreCache_.Count && _id.Equals(facebookLocalScoreCache_[facebookCacheGetProfilePhoto_].id_))
        {
            // A failed photo leaves the texture null but still moves on, so a single failure does
            // not stop the chain.
            facebookLocalScoreCache_[facebookCacheGetProfilePhoto_].profileImageTexture_ = null;

            facebookCacheGetProfilePhoto_++;
            GetNextFacebookCacheProfilePhoto();
        }
	}

	/// <summary>
	/// Holds seven reward counts, one per bonus kind, all set through the constructor.
	/// </summary>
	public class WatchBonus
	{
		public int rewardArmedStart_;
		public int rewardHeadstart_;
		public int rewardMoreAmmo_;
		public int rewardPrecision_;
		public int rewardRations_;
		public int rewardSecondChance_;
		public int rewardTripMine_;
		
		public WatchBonus(int _rewardArmedStart, int _rewardHeadstart, int _rewardMoreAmmo, int _rewardPrecision, int _rewardRations, int _rewardSecondChance, int _rewardTripMine)
		{
			rewardArmedStart_                  = _rewardArmedStart;
			rewardHeadstart_                   = _rewardHeadstart;
			rewardMoreAmmo_                    = _rewardMoreAmmo;
			rewardPrecision_                   = _rewardPrecision;
			rewardRations_                     = _rewardRations;
			rewardSecondChance_                = _rewardSecondChance;
			rewardTripMine_                    = _rewardTripMine;
		}
	}
	public static WatchBonus GetWatchBonusAdded(Menu _menu)
	{
		return null;
	}
}
