/*
 * Wraps platform services for iOS, Android and Amazon builds in one singleton component:
 * Social-API leaderboards and achievements, in-app purchases, MoPub interstitials, rewarded
 * free-coins ads from Chartboost, Unity Ads and Tapjoy, Facebook, notifications, analytics,
 * Crashlytics and an asset-bundle patcher. Awake runs Initialize, which loads the MassPackConfig
 * resource and sets deviceData_.platform_ before any service starts, because most later checks
 * read both. Static entry points store the caller's callbacks in per-feature event fields,
 * overwriting earlier ones, and then switch on the platform string. Results come back through
 * Event helpers, which invoke those fields only when they are set.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Cloud.Analytics;
using UnityEngine.Advertisements;
using Facebook.MiniJSON;
using SolvaVo.Collections;
using ChartboostSDK;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class MassPack : Singleton<MassPack>
{
	/// <summary>
	/// Platform strings are compared by value in every switch and Equals check. SetActivePlatform
	/// assigns deviceData_.platform_ once from the configured build platform, and the field stays
	/// DEVICE_PLATFORM_UNKNOWN when that build platform is not one of the three handled cases.
	/// </summary>
	public const string DEVICE_PLATFORM_UNKNOWN = "DevicePlatformUnknown";
	public const string DEVICE_PLATFORM_IOS = "DevicePlatformIos";
	public const string DEVICE_PLATFORM_ANDROID = "DevicePlatformAndroid";
	public const string DEVICE_PLATFORM_AMAZON = "DevicePlatformAmazon";
	/// <summary>
	/// Device type strings. SetActiveDevice sets the phone value first and changes it to the tablet
	/// value only on an Android runtime whose plugin reports a tablet. The type also selects the
	/// MoPub unit id and is posted to the patcher server.
	/// </summary>
	public const string DEVICE_TYPE_UNKNOWN = "DeviceTypeUnknown";
	public const string DEVICE_TYPE_PHONE = "DeviceTypePhone";
	public const string DEVICE_TYPE_TABLET = "DeviceTypeTablet";

	/// <summary>
	/// Quiet period in seconds after the last restore callback before StopIAPRestoreProducts*
	/// closes the restore. Each callback restarts the timer, so with 1 second, callbacks at 0.0,
	/// 0.4 and 0.9 seconds end the restore at about 1.9 seconds.
	/// </summary>
	private const float STOP_IAP_RESTORE_PRODUCTS_ANDROID_TIME = 1f;
	private const float STOP_IAP_RESTORE_PRODUCTS_AMAZON_TIME = 1f;

	/// <summary>
	/// Codes passed to the patcher error callback. 0 means the requested interval since the last
	/// successful run has not passed. -10 means the patcher is disabled for this platform. 10 means
	/// the server config failed and the stored data cannot stand in for it. 20 means a bundle
	/// download failed.
	/// </summary>
	public const int PATCHER_ERROR_TIME_NOT_PASSED_FROM_LAST_PATCH = 0;
	public const int PATCHER_ERROR_NOT_ENABLED = -10;
	public const int PATCHER_ERROR_MUST_DOWNLOAD_PATCHER_CONFIG = 10;
	public const int PATCHER_ERROR_DOWNLOADING_ASSET_BUNDLE = 20;
	public const int PATCHER_ERROR_ASSET_BUNDLE_INVALID_URL = 30;

	/// <summary>
	/// Device facts filled by SetActivePlatform and SetActiveDevice. _ServerPatcherConfig posts
	/// each field only when it is non-empty. pushId_ is restored from PlayerPrefs at startup and is
	/// replaced through SetPushNotificationId.
	/// </summary>
	public class DeviceData
	{
		public string platform_ = DEVICE_PLATFORM_UNKNOWN;
		public string type_ = DEVICE_TYPE_UNKNOWN;
		public string uniqueId_;
		public string pushId_;
		public string platformName_;
		public string model_;
		public string name_;
		public string os_;
		/// <summary>
		/// UTC offset in whole seconds, for example 7200 for UTC+2. It is sent to the patcher
		/// server as device_time_zone.
		/// </summary>
		public int timeZone_;
	}
	public DeviceData deviceData_ = new DeviceData();

	/// <summary>
	/// Set by LoadConfig from Resources, and null if the asset is missing or of another type. The
	/// Initialize* methods skip their platform setup when it is null.
	/// </summary>
	private MassPackConfig massPackConfig_;

	/// <summary>
	/// Names a rewarded-ad provider in the freeCoinsShowAd_ priority list. UNKNOWN fills padded
	/// gaps and is passed over by FreeCoinsShow, because its switch has no case for it.
	/// </summary>
	public enum FreeCoinsType {
		UNITY_ADS = 0,
		CHARTBOOST,
		TAPJOY,
		UNKNOWN,
	};

	/// <summary>
	/// Per-provider lifecycle for rewarded ads. The *FreeCoinsInitialize methods move NOT_LOADED or
	/// SHOWING toward LOADING or LOADED, and the *FreeCoinsShow methods play an ad only from
	/// LOADED.
	/// </summary>
	public enum FreeCoinsState {
		NOT_LOADED = 0,
		LOADING,
		LOADED,
		SHOWING
	};

	/// <summary>
	/// JNI handles shared by every instance because they are static. InitMassPackPlugin fills them
	/// lazily, and ValidateMassPackPlugin accepts them only when all three are set.
	/// </summary>
	public static AndroidJavaObject androidMasspackPlugin_ = null;
	public static AndroidJavaObject activityContext_ = null;
	public static AndroidJavaClass androidMasspackPluginClass_ = null;

	/// <summary>
	/// One-shot guard for Authenticate callbacks. Each caller sets it true just before
	/// Authenticate, and the first callback to run clears it and acts. Any callback that runs while
	/// it is false returns without raising anything, so when two requests overlap only one of them
	/// reports a result.
	/// </summary>
	private bool gameCenterCanAuthenticate_ = false;
	/// <summary>
	/// Every GameCenter entry point assigns these fields with = rather than +=. A result that
	/// arrives late for an earlier call therefore goes to the callbacks of the most recent call.
	/// </summary>
	event Action<string, string> eventsMassPackGameCenterInitializeSuccess_;
	event Action<int> eventsMassPackGameCenterInitializeError_;

	event Action<string> eventsMassPackGameCenterShowLeaderboardSuccess_;
	event Action<int> eventsMassPackGameCenterShowLeaderboardError_;

	event Action eventsMassPackGameCenterShowAchievementsSuccess_;
	event Action<int> eventsMassPackGameCenterShowAchievementsError_;

	event Action<string, long> eventsMassPackGameCenterReportLeaderboardScoreSuccess_;
	event Action<int> eventsMassPackGameCenterReportLeaderboardScoreError_;

	event Action<string, double> eventsMassPackGameCenterReportAchievementProgressSuccess_;
	event Action<int> eventsMassPackGameCenterReportAchievementProgressError_;




	/// <summary>
	/// Products from the config that have a non-empty store id for the current platform, built in
	/// InitializePlatformIAP. SetIAPProductData fills title, price, description and currency once
	/// the store answers, and an empty price_ counts as not loaded.
	/// </summary>
	private List<MassPackIAPProduct> IAPProducts_;
	/// <summary>
	/// Purchase in progress, or the restored purchase the caller selected. StartActiveIAP replaces
	/// it with a fresh record, SetActiveIAPReceipt fills the receipt on success, and
	/// _SetActiveIAPRestore points it at an element of activeIAPRestore_, so both refer to the same
	/// object.
	/// </summary>
	private MassPackIAP activeIAP_ = new MassPackIAP();
	/// <summary>
	/// Purchases collected during one restore. ResetActiveIAPRestore replaces the list when a
	/// restore starts, and AddActiveIAPRestore appends to it.
	/// </summary>
	private List<MassPackIAP> activeIAPRestore_ = new List<MassPackIAP>();

	/// <summary>
	/// id_ is the config id that callers use, and platformId_ is the store id sent to the IAP
	/// layer. The remaining strings stay null until the store returns product data.
	/// </summary>
	public class MassPackIAPProduct
	{
		public string id_;
		public MassPackConfig.IAPType type_;
		public string platformId_ = null;
		public string title_ = null;
		public string price_ = null;
		public string description_ = null;
		public string currencyCode_ = null;
	}

	/// <summary>
	/// Receipt data for one purchase, as returned by the store callback. In the Amazon
	/// non-consumable fallback, receipt_ holds IAP.amazonUserId_ and signature_ holds the receipt
	/// token.
	/// </summary>
	public class MassPackIAP
	{
		public string id_;
		public string platformId_ = null;
		public string receipt_ = null;
		public string signature_ = null;
	}

	/// <summary>
	/// Set only inside the IAP.init callback. Until it becomes true, Android requests, purchases
	/// and restores fail with -1.
	/// </summary>
	private bool isIapAvailableAndroid_ = false;
	/// <summary>
	/// Restore callbacks are acted on only while this is true, and StopIAPRestoreProductsAndroid
	/// clears it.
	/// </summary>
	private bool isAndroidRestoreRunning_ = false;

	/// <summary>
	/// Set true synchronously in InitializePlatformIAP when the Amazon purchase service flag is on.
	/// </summary>
	private bool isIapAvailableAmazon_ = false;
	private bool isAmazonRestoreRunning_ = false;

	event Action eventsMassPackIAPRequestProductsSuccess_;
	event Action<int> eventsMassPackIAPRequestProductsError_;

	event Action<string> eventsMassPackIAPBuyProductSuccess_;
	event Action<string, int> eventsMassPackIAPBuyProductError_;

	event Action eventsMassPackIAPRestoreProductSuccess_;
	event Action<int> eventsMassPackIAPRestoreProductError_;

	/// <summary>
	/// Seconds from GetSystemSeconds at the last interstitial dismissal or rewarded payout.
	/// _MopubShowInterstitialAd spaces ads from it. It starts at 0, so the first show passes any
	/// realistic interval.
	/// </summary>
	public long MopubInterstitialAdLastShowTime_ = 0;

	/// <summary>
	/// One entry for each configured MoPub id whose unit id for this platform and device type is
	/// non-empty. InitializePlatformMopub creates the list, so it is null until config-based setup
	/// has run.
	/// </summary>
	private List<MopubInterstitialAd> MopubInterstitialAds_;

	/// <summary>
	/// NOT_LOADED becomes LOADING on request, LOADING becomes LOADED on the load event, and LOADED
	/// becomes SHOWING on show. A dismissal sets LOADING again and re-requests, while load failure
	/// or expiry returns the entry to NOT_LOADED.
	/// </summary>
	[System.Serializable]
	public class MopubInterstitialAd
	{
		public string id_;
		public string platformId_;
		public MopubInterstitialAdState state_;

		public MopubInterstitialAd() {
			id_ = string.Empty;
			platformId_ = string.Empty;
			state_ = MopubInterstitialAdState.NOT_LOADED;
		}
	}

	public enum MopubInterstitialAdState {
		NOT_LOADED = 0,
		LOADING,
		LOADED,
		SHOWING
	};

	event Action eventsMassPackMopubInitializeInterstitialAdsSuccess_;
	event Action<int> eventsMassPackMopubInitializeInterstitialAdsError_;

	event Action<string> eventsMassPackShowInterstitialAdSuccess_;
	event Action<string, int> eventsMassPackShowInterstitialAdError_;

	/// <summary>
	/// Loading state of each rewarded-ad provider. The SDK event handlers update them, and
	/// FreeCoinsShow reads them through each provider's Show method.
	/// </summary>
	private FreeCoinsState chartboostFreeCoinsState_ = FreeCoinsState.NOT_LOADED;
	private FreeCoinsState tapjoyFreeCoinsState_ = FreeCoinsState.NOT_LOADED;
	private FreeCoinsState unityAdsFreeCoinsState_ = FreeCoinsState.NOT_LOADED;
	/// <summary>
	/// Counts closed Unity Ads and Chartboost rewarded ads. Tapjoy closes also call
	/// freeCoinsAdWatched, but that method ignores the Tapjoy type.
	/// </summary>
	public int freeCoinsAdsWatched_ = 0;

	/// <summary>
	/// Provider priority for FreeCoinsShow, with index 0 tried first. Callers fill it through
	/// ResetFreeCoinsShowAd and SetFreeCoinsShowAd.
	/// </summary>
	private List<FreeCoinsType> freeCoinsShowAd_ = new List<FreeCoinsType>();

	event Action eventsMassPackFreeCoinsInitializeSuccess_;
	event Action<int> eventsMassPackFreeCoinsInitializeError_;

	event Action<int> eventsMassPackFreeCoinsShowSuccess_;
	event Action<int> eventsMassPackFreeCoinsShowError_;
	event Action<int> eventsMassPackFreeCoinsShowClose_;

	/// <summary>
	/// Set only by the FB.Init completion handler. Until then, login, invite, scores and photo
	/// calls report error 0 or return early.
	/// </summary>
	private bool isFacebookInitialized_ = false;
	/// <summary>
	/// Title and message of the last FacebookInvite call, kept on the instance after that call
	/// returns.
	/// </summary>
	private string facebookMessageText_ = string.Empty;
	private string facebookTitleText_ = string.Empty;

	event Action eventsMassPackFacebookInitSuccess_;
	event Action<int> eventsMassPackFacebookInitError_;

	event Action eventsMassPackFacebookLoginSuccess_;
	event Action<int> eventsMassPackFacebookLoginError_;

	event Action eventsMassPackFacebookLogoutSuccess_;

	public class FacebookFriendScore
	{
		public string id_;
		public string name_;
		public long score_;
	}
	event Action<List<FacebookFriendScore>> eventsMassPackFacebookGetFriendsScoresSuccess_;
	event Action<int> eventsMassPackFacebookGetFriendsScoresError_;

	event Action eventsMassPackFacebookInviteSuccess_;
	event Action<int> eventsMassPackFacebookInviteError_;

	event Action<string, Texture> eventsMassPackFacebookGetProfilePhotoSuccess_;
	event Action<string, int> eventsMassPackFacebookGetProfilePhotoError_;



	/// <summary>
	/// One asset bundle entry from the patcher JSON. name_ is the lookup key for
	/// PatcherResourcesLoad, version_ is the cache version, and size_ weights the progress
	/// calculation.
	/// </summary>
	public class PatcherFile {
		public string name_;
		public int version_;
		public string url_;
		public long size_;
	}

	/// <summary>
	/// version_ is the version of the parsed file list, and _ParsePatcherData rejects incoming data
	/// with a lower version.
	/// </summary>
	public class PatcherData {
		public List<PatcherFile> files_;
		public int version_;

		public PatcherData() {
			files_ = new List<PatcherFile>();
			version_ = 0;
		}
	}

	/// <summary>
	/// Starts empty at version 0. _LoadPatcherData fills it from PlayerPrefs during Initialize, and
	/// a newer server response replaces it.
	/// </summary>
	public PatcherData patcherData_ = new PatcherData();

	event Action<string, AssetBundle> eventsMassPackDownloadAssetBundleSuccess_;
	event Action<string, int> eventsMassPackDownloadAssetBundleError_;
	event Action<string, float> eventsMassPackDownloadAssetBundleProgress_;




	event Action<string, List<UnityEngine.Object>> eventsMassPackLoadAssetBundleSuccess_;
	event Action<string ,int> eventsMassPackLoadAssetBundleError_;


	event Action eventsMassPackPatcherRunSuccess_;
	event Action<int> eventsMassPackPatcherRunError_;
	event Action<float> eventsMassPackPatcherRunProgress_;

	/// <summary>
	/// Returns the live object, so changes the caller makes are seen by MassPack, including by the
	/// patcher form.
	/// </summary>
	public static DeviceData GetDeviceData()
	{
		return MassPack.Instance.deviceData_;
	}

	/// <summary>
	/// Compares against the platform string derived from the configured build platform, not the
	/// runtime, so an editor session reports the configured platform.
	/// </summary>
	public static bool IsDevicePlatformIos()
	{
		return MassPack.Instance.deviceData_.platform_.Equals(DEVICE_PLATFORM_IOS);
	}

	public static bool IsDevicePlatformAndroid()
	{
		return MassPack.Instance.deviceData_.platform_.Equals(DEVICE_PLATFORM_ANDROID);
	}

	public static bool IsDevicePlatformAmazon()
	{
		return MassPack.Instance.deviceData_.platform_.Equals(DEVICE_PLATFORM_AMAZON);
	}

	/// <summary>
	/// Awake runs the full setup, so the config and platform are in place before other scripts'
	/// Start methods call the static API.
	/// </summary>
	private void Awake()
	{
		Initialize();
	}

	/// <summary>
	/// LoadConfig must come first because SetActivePlatform reads the config. SetActivePlatform
	/// must run before every service, because each one dispatches on the platform string.
	/// SetActivePlatform also runs the notification services' availability checks before the
	/// notification and IAP setup read the is...Available_ flags. _LoadPatcherData runs last and
	/// restores the cached patcher list.
	/// </summary>
	public void Initialize()
	{   
		LoadConfig();
		SetActivePlatform();
		SetActiveDevice();

		InitializeNotification();
		InitializeGameCenter();
		InitializeIAP();
		InitializeAnalytics();
		InitializeFacebook();
		InitializeChartboost();
		InitializeUnityAds();
		InitializeTapjoy();
		InitializeFreeCoins();
		InitializeMopub();
		InitializeCrashlytics();
		_LoadPatcherData();
	}

	/// <summary>
	/// Subscribes SDK event handlers. The Chartboost and Tapjoy helpers remove their handlers
	/// before adding them, so repeated enables do not subscribe twice. OnDisable undoes these
	/// subscriptions.
	/// </summary>
	private void OnEnable()
	{
		OnEnableMopub();
		OnEnableChartboost();
		OnEnableTapjoy();
		OnEnableNotification();
	}

	private void OnDisable()
	{
		OnDisableMopub();
		OnDisableChartboost();
		OnDisableTapjoy();
		OnDisableNotification();
	}

	/// <summary>
	/// Resuming (pause false) clears both local and pending push notifications.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		OnApplicationPauseNotification(pause);
		OnApplicationPauseUnityAds(pause);
	}

	private void OnApplicationFocus(bool focus)
	{
		OnApplicationFocusUnityAds(focus);
	}

	/// <summary>
	/// IPHONE only sets the string. The Android and Amazon cases also call the availability checks.
	/// Any other build platform leaves the value unknown, so every later dispatch falls to its
	/// default case and reports error 0.
	/// </summary>
	private void SetActivePlatform()
	{
		switch (massPackConfig_.buildPlatform_)
		{
			case MassPackConfig.BuildPlatform.IPHONE:
				deviceData_.platform_ = DEVICE_PLATFORM_IOS;
				break;
			case MassPackConfig.BuildPlatform.ANDROID:
				deviceData_.platform_ = DEVICE_PLATFORM_ANDROID;
				AndroidPushNotification.NotificationServices.IsGooglePlayAvailable();
				break;
			case MassPackConfig.BuildPlatform.AMAZON:
				deviceData_.platform_ = DEVICE_PLATFORM_AMAZON;
				AmazonPushNotification.NotificationServices.IsAmazonGameCircleAvailable();
				AmazonPushNotification.NotificationServices.IsAmazonInAppPurchaseAvailable();
				AmazonPushNotification.NotificationServices.IsAmazonPushNotificationAvailable();
				break;
		}
	}

	/// <summary>
	/// Fills the static device facts from SystemInfo. The device type defaults to phone and is
	/// changed only in the Android runtime branch below.
	/// </summary>
	private void SetActiveDevice()
	{
		deviceData_.uniqueId_ = SystemInfo.deviceUniqueIdentifier;
		deviceData_.platformName_ = Application.platform.ToString();
		deviceData_.model_ = SystemInfo.deviceModel;
		deviceData_.name_ = SystemInfo.deviceName;
		deviceData_.os_ = SystemInfo.operatingSystem;
		// GetUtcOffset returns a TimeSpan, and the cast to int drops fractional seconds. For
		// example, UTC-5 gives -18000.
		deviceData_.timeZone_ = (int)TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalSeconds;
		QuaneRen.Log("time Zone: " + deviceData_.timeZone_);

		deviceData_.type_ = DEVICE_TYPE_PHONE;
		// Uses the runtime platform rather than the configured one. An Android-configured build
		// running in the editor therefore stays a phone and never touches JNI.
		if (Application.platform == RuntimePlatform.Android)
		{
			if (isAndroidTablet())
			{
				deviceData_.type_ = DEVICE_TYPE_TABLET;
			}
		}
	}

	private void LoadConfig()
	{
		// The as-cast yields null when the loaded asset is not a MassPackConfig, which the
		// Initialize* guards check for.
		massPackConfig_ = Resources.Load("MassPack/MassPackConfig", typeof(MassPackConfig)) as MassPackConfig;
	}
		
	/// <summary>
	/// Its only effect is evaluating MassPack.Instance. DoNothing has an empty body.
	/// </summary>
	public static void Initialization()
	{
		MassPack massPack = MassPack.Instance;
		massPack.DoNothing();
	}

	private void DoNothing()
	{
			
	}

	/// <summary>
	/// DateTime.Now.Ticks divided by TicksPerSecond gives whole seconds since year 1 in local time,
	/// for example 630000000000000000 ticks gives 63000000000. Local clock or time-zone changes can
	/// move it backwards, and both interval checks treat a current value below the stored one as
	/// elapsed.
	/// </summary>
	public static long GetSystemSeconds()
	{
		return (System.DateTime.Now.Ticks / System.TimeSpan.TicksPerSecond);	
	}

	/// <summary>
	/// True only when the activity, plugin class and plugin instance are all cached.
	/// </summary>
	public static bool ValidateMassPackPlugin()
	{
		if (androidMasspackPlugin_ == null) {
			return false;
		}

		if (activityContext_ == null) {
			return false;
		}

		if (androidMasspackPluginClass_ == null) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Fills only the handles that are missing. The using block disposes only the UnityPlayer class
	/// handle. The activity object is kept, and the plugin instance receives it through setContext
	/// once, when the instance is first created.
	/// </summary>
	public static void InitMassPackPlugin()
	{
		if(activityContext_ == null)
		{
			using (AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				activityContext_ = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
			}
		}

		if(androidMasspackPluginClass_ == null)
		{
			androidMasspackPluginClass_ = new AndroidJavaClass("com.solvavo.unityandroidmasspackplugin.MassPackPlugin");
		}

		if(androidMasspackPluginClass_ != null)
		{
			if(androidMasspackPlugin_ == null)
			{
				androidMasspackPlugin_ = androidMasspackPluginClass_.CallStatic<AndroidJavaObject>("instance");
				androidMasspackPlugin_.Call( "setContext", activityContext_ );
			}
		}

	}

	/// <summary>
	/// Tries one initialization if the handles are incomplete, and returns false when they are
	/// still incomplete. Otherwise the Java plugin's isTablet answer decides.
	/// </summary>
	private bool isAndroidTablet()
	{
		if (!ValidateMassPackPlugin() ) {
			InitMassPackPlugin();
		}
		if (!ValidateMassPackPlugin() ) {
			return false;
		}
		return androidMasspackPlugin_.Call<bool>( "isTablet" );
	}

	/// <summary>
	/// Only logs the configured id counts. Sign-in happens later in GameCenterInitialize.
	/// </summary>
	private void InitializeGameCenter()
	{
		if (massPackConfig_ != null) {
			QuaneRen.Log("gameCenterLeaderboardId_: " + massPackConfig_.gameCenterLeaderboardId_.Count);
			QuaneRen.Log("gameCenterAchievementId_: " + massPackConfig_.gameCenterAchievementId_.Count);
		}
	}

	/// <summary>
	/// Android requires the Google Play flag and Amazon requires the GameCircle flag. iOS and
	/// unknown platforms go straight to the config switch.
	/// </summary>
	bool isGameCenterAvailable()
	{
		if (deviceData_.platform_ == DEVICE_PLATFORM_ANDROID && !AndroidPushNotification.NotificationServices.isGooglePlayAvailable_) {
			return false;
		}

		if (deviceData_.platform_ == DEVICE_PLATFORM_AMAZON && !AmazonPushNotification.NotificationServices.isAmazonGameCircleAvailable_) {
		return false;
		}

		return massPackConfig_.isGameCenterEnabled();
	}
	
	/// <summary>
	/// All Event helpers follow this shape: they invoke the stored delegate only when it is
	/// non-null, so passing null callbacks turns results into no-ops.
	/// </summary>
	void EventMassPackGameCenterInitializeSuccess(string _id, string _name)
	{
		if (eventsMassPackGameCenterInitializeSuccess_ != null)
		{
			eventsMassPackGameCenterInitializeSuccess_(_id, _name);
		}
	}

	void EventMassPackGameCenterInitializeError(int _errorCode)
	{
		if (eventsMassPackGameCenterInitializeError_ != null)
		{
			eventsMassPackGameCenterInitializeError_(_errorCode);
		}
	}
	
	/// <summary>
	/// Only the Android and Amazon cases exist, so iOS and unknown platforms get error 0 at once.
	/// </summary>
	public static void GameCenterInitialize(Action<string, string> _successAction = null, Action<int> _errorAction = null)
	{
		MassPack massPack = MassPack.Instance;
	
		massPack.eventsMassPackGameCenterInitializeSuccess_ = _successAction;
		massPack.eventsMassPackGameCenterInitializeError_ = _errorAction;

		switch (massPack.deviceData_.platform_)
		{
		case DEVICE_PLATFORM_ANDROID:
			massPack.GameCenterInitializeAndroid();
			break;
		case DEVICE_PLATFORM_AMAZON:
			massPack.GameCenterInitializeAmazon();
			break;
		default:
			massPack.EventMassPackGameCenterInitializeError(0);
			break;
		}
	}

	void EventMassPackGameCenterShowLeaderboardSuccess(string _id)
	{
		if (eventsMassPackGameCenterShowLeaderboardSuccess_ != null)
		{
			eventsMassPackGameCenterShowLeaderboardSuccess_(_id);
		}
	}

	void EventMassPackGameCenterShowLeaderboardError(int _errorCode)
	{
		if (eventsMassPackGameCenterShowLeaderboardError_ != null)
		{
			eventsMassPackGameCenterShowLeaderboardError_(_errorCode);
		}
	}

	/// <summary>
	/// Passes a null id. The show path maps it through the config and hands the mapped value,
	/// possibly null, to the success callback. Social.ShowLeaderboardUI never receives an id.
	/// </summary>
	public static void GameCenterShowLeaderboards(Action<string> _successAction = null, Action<int> _errorAction = null)
	{
		GameCenterShowLeaderboard(null, _successAction, _errorAction);
	}

	public static void GameCenterShowLeaderboard(string _id, Action<string> _successAction = null, Action<int> _errorAction = null)
	{
		MassPack massPack = MassPack.Instance;
	
		massPack.eventsMassPackGameCenterShowLeaderboardSuccess_ = _successAction;
		massPack.eventsMassPackGameCenterShowLeaderboardError_ = _errorAction;

		switch (massPack.deviceData_.platform_)
		{
		case DEVICE_PLATFORM_ANDROID:
			massPack.GameCenterShowLeaderboardAndroid(_id);
			break;
		case DEVICE_PLATFORM_AMAZON:
			massPack.GameCenterShowLeaderboardAmazon(_id);
			break;
		default:
			massPack.EventMassPackGameCenterShowLeaderboardError(0);
			break;
		}
	}

	void EventMassPackGameCenterShowAchievementsSuccess()
	{
		if (eventsMassPackGameCenterShowAchievementsSuccess_ != null)
		{
			eventsMassPackGameCenterShowAchievementsSuccess_();
		}
	}

	void EventMassPackGameCenterShowAchievementsError(int _errorCode)
	{
		if (eventsMassPackGameCenterShowAchievementsError_ != null)
		{
			eventsMassPackGameCenterShowAchievementsError_(_errorCode);
		}
	}

	public static void GameCenterShowAchievements(Action _successAction = null, Action<int> _errorAction = null)
	{
		MassPack massPack = MassPack.Instance;

		massPack.eventsMassPackGameCenterShowAchievementsSuccess_ = _successAction;
		massPack.eventsMassPackGameCenterShowAchievementsError_ = _errorAction;

		switch (massPack.deviceData_.platform_)
		{
		case DEVICE_PLATFORM_ANDROID:
			massPack.GameCenterShowAchievementsAndroid();
			break;
		case DEVICE_PLATFORM_AMAZON:
			massPack.GameCenterShowAchievementsAmazon();
			break;
		default:
			massPack.EventMassPackGameCenterShowAchievementsError(0);
			break;
		}
	}

	void EventMassPackGameCenterReportLeaderboardScoreSuccess(string _id, long _score)
	{
		if (eventsMassPackGameCenterReportLeaderboardScoreSuccess_ != null)
		{
			eventsMassPackGameCenterReportLeaderboardScoreSuccess_(_id, _score);
		}
	}

	void EventMassPackGameCenterReportLeaderboardScoreError(int _errorCode)
	{
		if (eventsMassPackGameCenterReportLeaderboardScoreError_ != null)
		{
			eventsMassPackGameCenterReportLeaderboardScoreError_(_errorCode);
		}
	}

	/// <summary>
	/// Positive scores go to Facebook first, whatever happens on the platform. A score of 0 or less
	/// gets error -1 before dispatch and is not posted anywhere, for example score 0 gives -1.
	/// </summary>
	public static void GameCenterReportLeaderboardScore(string _id, long _score, Action<string, long> _successAction = null, Action<int> _errorAction = null)
	{
		MassPack massPack = MassPack.Instance;

		if (_score > 0) {
			FacebookSendScore(_id, _score);
		}

		massPack.eventsMassPackGameCenterReportLeaderboardScoreSuccess_ = _successAction;
		massPack.eventsMassPackGameCenterReportLeaderboardScoreError_ = _errorAction;

		if (_score <= 0)
		{
			massPack.EventMassPackGameCenterReportLeaderboardScoreError(-1);
			return;
		}

		switch (massPack.deviceData_.platform_)
		{
		case DEVICE_PLATFORM_ANDROID:
			massPack.GameCenterReportLeaderboardScoreAndroid(_id, _score);
			break;
		case DEVICE_PLATFORM_AMAZON:
			massPack.GameCenterReportLeaderboardScoreAmazon(_id, _score);
			break;
		default:
			massPack.EventMassPackGameCenterReportLeaderboardScoreError(0);
			break;
		}
	}

	void EventMassPackGameCenterReportAchievementProgressSuccess(string _id, double _progress)
	{
		if (eventsMassPackGameCenterReportAchievementProgressSuccess_ != null)
		{
			eventsMassPackGameCenterReportAchievementProgressSuccess_(_id, _progress);
		}
	}

	void EventMassPackGameCenterReportAchievementProgressError(int _errorCode)
	{
		if (eventsMassPackGameCenterReportAchievementProgressError_ != null)
		{
			eventsMassPackGameCenterReportAchievementProgressError_(_errorCode);
		}
	}

	public static void GameCenterReportAchievementProgress(string _id, double _progress, Action<string, double> _successAction = null, Action<int> _errorAction = null)
	{
		MassPack massPack = MassPack.Instance;

		massPack.eventsMassPackGameCenterReportAchievementProgressSuccess_ = _successAction;
		massPack.eventsMassPackGameCenterReportAchievementProgressError_ = _errorAction;

		// A progress value of 0 or less is rejected with -1 before any platform call.
		if (_progress <= 0)
		{
			massPack.EventMassPackGameCenterReportAchievementProgressError(-1);
			return;
		}

		switch (massPack.deviceData_.platform_)
		{
		case DEVICE_PLATFORM_ANDROID:
			massPack.GameCenterReportAchievementProgressAndroid(_id, _progress);
			break;
		case DEVICE_PLATFORM_AMAZON:
			massPack.GameCenterReportAchievementProgressAmazon(_id, _progress);
			break;
		default:
			massPack.EventMassPackGameCenterReportAchievementProgressError(0);
			break;
		}
	}

	//////////////////////////////// Android GameCenter
	private string GetGameCenterLeaderdoardIdAndroid(string _id)
	{
		// The config maps a logical id to this platform's id. The report paths treat a null result
		// as error 15, while the show paths pass it through unchecked.
		return massPackConfig_.GetGameCenterLeaderdoardId(_id, DEVICE_PLATFORM_ANDROID);
	}

	private string GetGameCenterAchievementIdAndroid(string _id)
	{
		return massPackConfig_.GetGameCenterAchievementId(_id, DEVICE_PLATFORM_ANDROID);
	}
	
	void GameCenterInitializeAndroid()
	{
		_GameCenterInitializeAndroid();
	}

	/// <summary>
	/// Error -1 means the service is unavailable. Activate makes Play Games the Social platform, so
	/// it must run before Social.localUser is read. An already signed-in user is reported at once.
	/// Otherwise Authenticate runs, and its failure raises 10.
	/// </summary>
	void _GameCenterInitializeAndroid()
	{
		if (!isGameCenterAvailable())
		{
			EventMassPackGameCenterInitializeError(-1);
			return;
		}

		PlayGamesPlatform.Activate ();
		if (Social.localUser.authenticated == true)
		{
			EventMassPackGameCenterInitializeSuccess(Social.localUser.id, Social.localUser.userName);
		}
		else
		{
			gameCenterCanAuthenticate_ = true;
			Social.localUser.Authenticate((bool success) =>
			{
				if (gameCenterCanAuthenticate_ == false) {
					return;
				}
				gameCenterCanAuthenticate_ = false;
				if (success == true)
				{
					EventMassPackGameCenterInitializeSuccess(Social.localUser.id, Social.localUser.userName);
				}
				else
				{
					EventMassPackGameCenterInitializeError(10);
				}
			});
		}   
	}
	
	/// <summary>
	/// Signs the user in on demand before opening the UI. The report methods instead fail with 10
	/// when no user is signed in.
	/// </summary>
	void GameCenterShowLeaderboardAndroid(string _id)
	{
		if (!isGameCenterAvailable())
		{
			EventMassPackGameCenterShowLeaderboardError(-1);
			return;
		}

		// _id now holds the mapped platform id, so the success callback receives the mapped id
		// rather than the caller's id.
		_id = GetGameCenterLeaderdoardIdAndroid(_id);

		if (Social.localUser.authenticated == true)
		{
			_GameCenterShowLeaderboardAndroid(_id);
		}
		else
		{
			gameCenterCanAuthenticate_ = true;
			Social.localUser.Authenticate((bool success) =>
			                              {
				if (gameCenterCanAuthenticate_ == false) {
					return;
				}
				gameCenterCanAuthenticate_ = false;
				if (success == true)
				{
					_GameCenterShowLeaderboardAndroid(_id);
				}
				else
				{
					EventMassPackGameCenterShowLeaderboardError(10);
				}
			});
		}
	}

	/// <summary>
	/// Success is raised before the UI opens, so it confirms only that the request was made.
	/// </summary>
	void _GameCenterShowLeaderboardAndroid(string _id)
	{
		EventMassPackGameCenterShowLeaderboardSuccess(_id);
		Social.ShowLeaderboardUI();
	}

	void GameCenterShowAchievementsAndroid()
	{
		if (!isGameCenterAvailable())
		{
			EventMassPackGameCenterShowAchievementsError(-1);
			return;
		}

		if (Social.localUser.authenticated == true)
		{
			_GameCenterShowAchievementsAndroid();
		}
		else
		{
			gameCenterCanAuthenticate_ = true;
			Social.localUser.Authenticate((bool success) =>
			                              {
				if (gameCenterCanAuthenticate_ == false) {
					return;
				}
				gameCenterCanAuthenticate_ = false;
				if (success == true)
				{
					_GameCenterShowAchievementsAndroid();
				}
				else
				{
					EventMassPackGameCenterShowAchievementsError(10);
				}
			});
		}
	}

	void _GameCenterShowAchievementsAndroid()
	{
		EventMassPackGameCenterShowAchievementsSuccess();
		Social.ShowAchievementsUI();
	}
	
	/// <summary>
	/// Error order: -1 service unavailable, 15 id not mapped, 10 not signed in, then 20 if
	/// Social.ReportScore reports failure.
	/// </summary>
	void GameCenterReportLeaderboardScoreAndroid(string _id, long _score)
	{
		if (!isGameCenterAvailable())
		{
			EventMassPackGameCenterReportLeaderboardScoreError(-1);
			return;
		}

		_id = GetGameCenterLeaderdoardIdAndroid(_id);

		if (_id == null)
		{
			EventMassPackGameCenterReportLeaderboardScoreError(15);
			return;
		}

		if (Social.localUser.authenticated == true)
		{
			_GameCenterReportLeaderboardScoreAndroid(_id, _score);
		}
		else
		{
			EventMassPackGameCenterReportLeaderboardScoreError(10);
		}
	}

	/// <summary>
	/// The success callback echoes the mapped platform id and the score that was sent.
	/// </summary>
	void _GameCenterReportLeaderboardScoreAndroid(string _id, long _score)
	{
		Social.ReportScore(_score, _id, (bool success) => {
			if (success == true)
			{
				EventMassPackGameCenterReportLeaderboardScoreSuccess(_id, _score);
			}
			else
			{
				EventMassPackGameCenterReportLeaderboardScoreError(20);
			}
		});
	}

	/// <summary>
	/// Same error order as score reporting: -1, 15, 10, then 20 from Social.ReportProgress.
	/// </summary>
	void GameCenterReportAchievementProgressAndroid(string _id, double _progress)
	{
		if (!isGameCenterAvailable())
		{
			EventMassPackGameCenterReportAchievementProgressError(-1);
			return;
		}

		_id = GetGameCenterAchievementIdAndroid(_id);

		if (_id == null)
		{
			EventMassPackGameCenterReportAchievementProgressError(15);
			return;
		}

		if (Social.localUser.authenticated == true)
		{
			_GameCenterReportAchievementProgressAndroid(_id, _progress);
		}
		else
		{
			EventMassPackGameCenterReportAchievementProgressError(10);
		}
	}

	void _GameCenterReportAchievementProgressAndroid(string _id, double _progress)
	{
		Social.ReportProgress(_id, _progress, (bool success) =>
		                      {
			if (success == true)
			{
				EventMassPackGameCenterReportAchievementProgressSuccess(_id, _progress);
			}
			else
			{
				EventMassPackGameCenterReportAchievementProgressError(20);
			}
		});
	}
	//////////////////////////////// Android GameCenter


	//////////////////////////////// Amazon GameCenter
	private string GetGameCenterLeaderdoardIdAmazon(string _id)
	{
		// Amazon counterpart of the id mapping. A null result leads to error 15 in the report
		// paths.
		return massPackConfig_.GetGameCenterLeaderdoardId(_id, DEVICE_PLATFORM_AMAZON);
	}
	
	private string GetGameCenterAchievementIdAmazon(string _id)
	{
		return massPackConfig_.GetGameCenterAchievementId(_id, DEVICE_PLATFORM_AMAZON);
	}

	/// <summary>
	/// Creates a GameCircleManager object only if none exists in the scene. It is parented under
	/// MassPack, so it is destroyed along with it.
	/// </summary>
	void CreateAmazonGameCircleSingleton()
	{
		var sceneObjects = FindObjectsOfType(typeof(GameCircleManager)) as GameCircleManager[];
		// See if there even are any
		if (sceneObjects.Length == 0)
		{
			// Okay, create a new one
			var singleton = new GameObject(typeof(GameCircleManager).Name, new[] { typeof(GameCircleManager) });
			singleton.transform.SetParent(MassPack.Instance.transform);
		}
	}

	void GameCenterInitializeAmazon()
	{
		_GameCenterInitializeAmazon();
	}
	
	/// <summary>
	/// Differs from the Android version by creating the manager and setting Social.Active to
	/// GameCircleSocial before Social.localUser is read.
	/// </summary>
	void _GameCenterInitializeAmazon()
	{
		if (!isGameCenterAvailable())
		{
			EventMassPackGameCenterInitializeError(-1);
			return;
		}

		CreateAmazonGameCircleSingleton();
		Social.Active = GameCircleSocial.Instance;

		if (Social.localUser.authenticated == true)
		{
			EventMassPackGameCenterInitializeSuccess(Social.localUser.id, Social.localUser.userName);
		}
		else
		{
			gameCenterCanAuthenticate_ = true;
			Social.localUser.Authenticate((bool success) =>
			                              {
				if (gameCenterCanAuthenticate_ == false) {
				return;
				}
				gameCenterCanAuthenticate_ = false;
				if (success == true)
				{
					EventMassPackGameCenterInitializeSuccess(Social.localUser.id, Social.localUser.userName);
				}
				else
				{
					EventMassPackGameCenterInitializeError(10);
				}
			});
		}   
	}
	
	/// <summary>
	/// Signs in on demand like the Android version, and hands the mapped id to the success
	/// callback.
	/// </summary>
	void GameCenterShowLeaderboardAmazon(string _id)
	{
		if (!isGameCenterAvailable())
		{
			EventMassPackGameCenterShowLeaderboardError(-1);
			return;
		}

		_id = GetGameCenterLeaderdoardIdAmazon(_id);

		if (Social.localUser.authenticated == true)
		{
			_GameCenterShowLeaderboardAmazon(_id);
		}
		else
		{
			gameCenterCanAuthenticate_ = true;
			Social.localUser.Authenticate((bool success) =>
			                              {
				if (gameCenterCanAuthenticate_ == false) {
						return;
				}
				gameCenterCanAuthenticate_ = false;
				if (success == true)
				{
					_GameCenterShowLeaderboardAmazon(_id);
				}
				else
				{
					EventMassPackGameCenterShowLeaderboardError(10);
				}
			});
		}
	}

	void _GameCenterShowLeaderboardAmazon(string _id)
	{
		EventMassPackGameCenterShowLeaderboardSuccess(_id);
		Social.ShowLeaderboardUI();
	}

	void GameCenterShowAchievementsAmazon()
	{
		if (!isGameCenterAvailable())
		{
			EventMassPackGameCenterShowAchievementsError(-1);
			return;
		}

		if (Social.localUser.authenticated == true)
		{
			_GameCenterShowAchievementsAmazon();
		}
		else
		{
			gameCenterCanAuthenticate_ = true;
			Social.localUser.Authenticate((bool success) =>
			                              {
				if (gameCenterCanAuthenticate_ == false) {
					return;
				}
				gameCenterCanAuthenticate_ = false;
				if (success == true)
				{
					_GameCenterShowAchievementsAmazon();
				}
				else
				{
					EventMassPackGameCenterShowAchievementsError(10);
				}
			});
		}
	}

	void _GameCenterShowAchievementsAmazon()
	{
		EventMassPackGameCenterShowAchievementsSuccess();
		Social.ShowAchievementsUI();
	}
	
	/// <summary>
	/// Same error order as the Android report path: -1, 15, 10, then 20 from the Social callback.
	/// </summary>
	void GameCenterReportLeaderboardScoreAmazon(string _id, long _score)
	{
		if (!isGameCenterAvailable())
		{
			EventMassPackGameCenterReportLeaderboardScoreError(-1);
			return;
		}

		_id = GetGameCenterLeaderdoardIdAmazon(_id);

		if (_id == null)
		{
			EventMassPackGameCenterReportLeaderboardScoreError(15);
			return;
		}

		if (Social.localUser.authenticated == true)
		{
			_GameCenterReportLeaderboardScoreAmazon(_id, _score);
		}
		else
		{
			EventMassPackGameCenterReportLeaderboardScoreError(10);
		}
	}

	void _GameCenterReportLeaderboardScoreAmazon(string _id, long _score)
	{
		Social.ReportScore(_score, _id, (bool success) => {
			if (success == true)
			{
				EventMassPackGameCenterReportLeaderboardScoreSuccess(_id, _score);
			}
			else
			{
				EventMassPackGameCenterReportLeaderboardScoreError(20);
			}
		});
	}

	/// <summary>
	/// Same order for achievement progress on Amazon, reusing the shared one-shot callback fields.
	/// </summary>
	void GameCenterReportAchievementProgressAmazon(string _id, double _progress)
	{
		if (!isGameCenterAvailable())
		{
			EventMassPackGameCenterReportAchievementProgressError(-1);
			return;
		}

		_id = GetGameCenterAchievementIdAmazon(_id);

		if (_id == null)
		{
			EventMassPackGameCenterReportAchievementProgressError(15);
			return;
		}

		if (Social.localUser.authenticated == true)
		{
			_GameCenterReportAchievementProgressAmazon(_id, _progress);
		}
		else
		{
			EventMassPackGameCenterReportAchievementProgressError(10);
		}
	}

	void _GameCenterReportAchievementProgressAmazon(string _id, double _progress)
	{
		Social.ReportProgress(_id, _progress, (bool success) =>
		                      {
			if (success == true)
			{
				EventMassPackGameCenterReportAchievementProgressSuccess(_id, _progress);
			}
			else
			{
				EventMassPackGameCenterReportAchievementProgressError(20);
			}
		});
	}
	//////////////////////////////// Amazon GameCenter

	void InitializeIAP()
	{
		// The product list is recreated on every call. The store setup and the product request run
		// only when the config loaded.
		IAPProducts_ = new List<MassPackIAPProduct>();

		if (massPackConfig_ != null) {
			QuaneRen.Log("IAPId_: " + massPackConfig_.IAPId_.Count);
			InitializePlatformIAP();
		}
	}

	/// <summary>
	/// iOS does nothing here. Android, with Google Play available, turns off automatic signature
	/// checks and learns availability through the init callback. Amazon switches IAP to its
	/// backend, marks itself available at once and makes sure the manager object exists.
	/// </summary>
	void InitializePlatformIAP()
	{
		switch (deviceData_.platform_)
		{
			case DEVICE_PLATFORM_IOS:
			break;
			case DEVICE_PLATFORM_ANDROID:
				if (AndroidPushNotification.NotificationServices.isGooglePlayAvailable_) {
					GoogleIAB.setAutoVerifySignatures(false);

					IAP.init(
						"No Verification so no ID necessary",
						(bool _isAvailableIAP) => {
						isIapAvailableAndroid_ = _isAvailableIAP;
						QuaneRen.Log("isIapAvailableAndroid_: " + isIapAvailableAndroid_);
					});
				}
			break;
			case DEVICE_PLATFORM_AMAZON:
				if (AmazonPushNotification.NotificationServices.isAmazonInAppPurchaseAvailable_) {
					IAP.SetAmazonIAP();
					isIapAvailableAmazon_ = true;
					CreateAmazonInAppPurchaseSingleton();
					IAP.init((string)null, (Action<bool>)null);
				}
			break;
		}

		// One product for each config entry that has a non-empty id for this platform. An entry
		// with an empty androidId_ on Android is skipped, so GetIAPProduct on that id returns null
		// and buying it fails with 15.
		for (int i = 0; i < massPackConfig_.IAPId_.Count; ++i)
		{
			MassPackIAPProduct massPackIAPProduct = new MassPackIAPProduct();

			massPackIAPProduct.id_ = massPackConfig_.IAPId_[i].id_;
			switch (deviceData_.platform_)
			{
			case DEVICE_PLATFORM_IOS:
				massPackIAPProduct.platformId_ = massPackConfig_.IAPId_[i].iosId_;
				break;
			case DEVICE_PLATFORM_ANDROID:
				massPackIAPProduct.platformId_ = massPackConfig_.IAPId_[i].androidId_;
				break;
			case DEVICE_PLATFORM_AMAZON:
				massPackIAPProduct.platformId_ = massPackConfig_.IAPId_[i].amazonId_;
				break;
			}
			massPackIAPProduct.type_ = massPackConfig_.IAPId_[i].type_;
			if (!string.IsNullOrEmpty(massPackIAPProduct.platformId_)) {
				IAPProducts_.Add(massPackIAPProduct);
			}
		}

		// Called with no callbacks, so it also clears any request callbacks that were stored
		// earlier.
		IAPRequestProducts();
	}
	
	/// <summary>
	/// Reads only the config switch. The store-level flags are checked separately by
	/// IAPAvailableAndroid and IAPAvailableAmazon.
	/// </summary>
	bool isIAPAvailable()
	{
		return massPackConfig_.isIAPEnabled();
	}

	List<MassPackIAPProduct> _GetIAPAllProducts()
	{
		return IAPProducts_;
	}

	public static List<MassPackIAPProduct> GetIAPAllProducts()
	{
		MassPack massPack = MassPack.Instance;
		return massPack._GetIAPAllProducts();
	}
	
	/// <summary>
	/// Linear search on the config id, returning the first match or null.
	/// </summary>
	MassPackIAPProduct _GetIAPProduct(string _id)
	{
		for(int i = 0; i < IAPProducts_.Count; ++i)
		{
			if (IAPProducts_[i].id_.Equals(_id))
			{
				return IAPProducts_[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Maps a store id back to its config product. Restore uses it to drop unknown ids.
	/// </summary>
	MassPackIAPProduct _GetIAPProductFromPlatformId(string _platformId)
	{
		for(int i = 0; i < IAPProducts_.Count; ++i)
		{
			if (IAPProducts_[i].platformId_.Equals(_platformId))
			{
				return IAPProducts_[i];
			}
		}
		return null;
	}

	public static MassPackIAPProduct GetIAPProduct(string _id)
	{
		MassPack massPack = MassPack.Instance;
		return massPack._GetIAPProduct(_id);
	}
	
	/// <summary>
	/// True when every product has a price. An empty list also gives true, so a non-forced request
	/// with no products succeeds without contacting the store.
	/// </summary>
	bool _IAPProductsLoaded()
	{
		for(int i = 0; i < IAPProducts_.Count; ++i)
		{
			if (String.IsNullOrEmpty(IAPProducts_[i].price_))
			{
				return false;
			}
		}
		return true;
	}

	public static bool IAPProductsLoaded()
	{
		MassPack massPack = MassPack.Instance;
		return massPack._IAPProductsLoaded();
	}

	/// <summary>
	/// Updates the first product with a matching store id. Ids the store returns that are not in
	/// IAPProducts_ are ignored.
	/// </summary>
	void SetIAPProductData(string _platformId, string _title, string _price, string _description, string _currencyCode)
	{
		for(int i = 0; i < IAPProducts_.Count; ++i)
		{
			if (IAPProducts_[i].platformId_.Equals(_platformId))
			{
				IAPProducts_[i].title_ = _title;
				IAPProducts_[i].price_ = _price;
				IAPProducts_[i].description_ = _description;
				IAPProducts_[i].currencyCode_ = _currencyCode;
				break;
			}
		}
	}

	void DebugPrintIAPProducts()
	{
		for(int i = 0; i < IAPProducts_.Count; ++i)
		{
			QuaneRen.Log("Product id: " + IAPProducts_[i].id_ + " platformId: " + IAPProducts_[i].platformId_ + " title: " + IAPProducts_[i].title_ + " price: " + IAPProducts_[i].price_ + " description: " + IAPProducts_[i].description_ + " currencyCode: " + IAPProducts_[i].currencyCode_);
		}
	}

	/// <summary>
	/// Returns the live record, so the receipt set by a later callback shows up in a reference the
	/// caller already holds.
	/// </summary>
	public MassPackIAP GetActiveIAP()
	{
		return activeIAP_;
	}
	
	void ResetActiveIAP()
	{
		activeIAP_ = new MassPackIAP();
	}

	/// <summary>
	/// Starts a fresh record carrying only the config id. platformId_ stays null for purchases
	/// started here, and only restored entries fill it.
	/// </summary>
	public void StartActiveIAP(string _id)
	{
		ResetActiveIAP();
		activeIAP_.id_ = _id;
	}

	public void SetActiveIAPReceipt(string _receipt, string _signature)
	{
		activeIAP_.receipt_ = _receipt;
		activeIAP_.signature_ = _signature;
	}

	public List<MassPackIAP> GetActiveIAPRestore()
	{
		return activeIAPRestore_;
	}
	
	void ResetActiveIAPRestore()
	{
		activeIAPRestore_ = new List<MassPackIAP>();
	}

	/// <summary>
	/// Indexes at or beyond Count return false, for example index 2 with two restored entries. A
	/// valid index makes activeIAP_ refer to that restored entry.
	/// </summary>
	bool _SetActiveIAPRestore(int _number)
	{
		if (_number >= activeIAPRestore_.Count)
		{
			return false;
		}

		activeIAP_ = activeIAPRestore_[_number];
		return true;
	}

	public static bool SetActiveIAPRestore(int _number)
	{
		return MassPack.Instance._SetActiveIAPRestore(_number);
	}

	/// <summary>
	/// Ignores empty store ids and ids that are not in IAPProducts_. Repeated ids are appended as
	/// separate entries.
	/// </summary>
	public void AddActiveIAPRestore(string _platformId, string _receipt, string _signature)
	{
		if (string.IsNullOrEmpty(_platformId))
		{
			return;
		}

		MassPackIAPProduct massPackIAPProduct = _GetIAPProductFromPlatformId(_platformId);
		if (massPackIAPProduct == null)
		{
			return;
		}

		MassPackIAP massPackIAP = new MassPackIAP();

		massPackIAP.id_ = massPackIAPProduct.id_;
		massPackIAP.platformId_ = _platformId;
		massPackIAP.receipt_ = _receipt;
		massPackIAP.signature_ = _signature;

		activeIAPRestore_.Add(massPackIAP);
	}

	public void SetActiveIAPRestoreResponse(string _platformId, bool _responseSuccess, string _response)
	{
	}








	/// <summary>
	/// Android and Amazon report their store flags, and every other platform gets false.
	/// </summary>
	public static bool IAPAvailable()
	{
		MassPack massPack = MassPack.Instance;
		switch (massPack.deviceData_.platform_)
		{
		case DEVICE_PLATFORM_ANDROID:
			return massPack.IAPAvailableAndroid();
		case DEVICE_PLATFORM_AMAZON:
			return massPack.IAPAvailableAmazon();
		}
		return false;
	}

	/// <summary>
	/// Depends only on the platform string, not on whether the store initialized.
	/// </summary>
	public static bool IAPRestoreAvailable()
	{
		MassPack massPack = MassPack.Instance;
		switch (massPack.deviceData_.platform_)
		{
			case DEVICE_PLATFORM_ANDROID:
				return true;
			case DEVICE_PLATFORM_AMAZON:
				return true;
		}
		return false;
	}
	
	void EventMassPackIAPRequestProductsSuccess()
	{
		if (eventsMassPackIAPRequestProductsSuccess_ != null)
		{
			eventsMassPackIAPRequestProductsSuccess_();
		}
	}

	void EventMassPackIAPRequestProductsError(int _errorCode)
	{
		if (eventsMassPackIAPRequestProductsError_ != null)
		{
			eventsMassPackIAPRequestProductsError_(_errorCode);
		}
	}

	public static void IAPRequestProducts(Action _successAction = null, Action<int> _errorAction = null)
	{
		IAPRequestProducts(false, _successAction, _errorAction);
	}

	/// <summary>
	/// Unless forced, already-loaded prices produce an immediate success without a store call.
	/// </summary>
	public static void IAPRequestProducts(bool _force, Action _successAction = null, Action<int> _errorAction = null)
	{
		MassPack massPack = MassPack.Instance;
		
		massPack.eventsMassPackIAPRequestProductsSuccess_ = _successAction;
		massPack.eventsMassPackIAPRequestProductsError_ = _errorAction;

		if (!_force && massPack._IAPProductsLoaded()) {
			massPack.EventMassPackIAPRequestProductsSuccess();
			return;
		}

		switch (massPack.deviceData_.platform_)
		{
		case DEVICE_PLATFORM_ANDROID:
			massPack.IAPRequestProductsAndroid();
			break;
		case DEVICE_PLATFORM_AMAZON:
			massPack.IAPRequestProductsAmazon();
			break;
		default:
			massPack.EventMassPackIAPRequestProductsError(0);
			break;
		}
	}

	void EventMassPackIAPBuyProductSuccess(string _id)
	{
		if (eventsMassPackIAPBuyProductSuccess_ != null)
		{
			eventsMassPackIAPBuyProductSuccess_(_id);
		}
	}

	void EventMassPackIAPBuyProductError(string _id, int _errorCode)
	{
		if (eventsMassPackIAPBuyProductError_ != null)
		{
			eventsMassPackIAPBuyProductError_(_id, _errorCode);
		}
	}

	/// <summary>
	/// StartActiveIAP runs before dispatch, so even an unsupported or failing attempt replaces
	/// activeIAP_.
	/// </summary>
	public static void IAPBuyProduct(string _id, Action<string> _successAction = null, Action<string, int> _errorAction = null)
	{
		MassPack massPack = MassPack.Instance;
		
		massPack.eventsMassPackIAPBuyProductSuccess_ = _successAction;
		massPack.eventsMassPackIAPBuyProductError_ = _errorAction;
		
		massPack.StartActiveIAP(_id);

		switch (massPack.deviceData_.platform_)
		{
		case DEVICE_PLATFORM_ANDROID:
			massPack.IAPBuyProductAndroid(_id);
			break;
		case DEVICE_PLATFORM_AMAZON:
			massPack.IAPBuyProductAmazon(_id);
			break;
		default:
			massPack.EventMassPackIAPBuyProductError(_id, 0);
			break;
		}
	}

	void EventMassPackIAPRestoreProductSuccess()
	{
		if (eventsMassPackIAPRestoreProductSuccess_ != null)
		{
			eventsMassPackIAPRestoreProductSuccess_();
		}
	}
	
	void EventMassPackIAPRestoreProductError(int _errorCode)
	{
		if (eventsMassPackIAPRestoreProductError_ != null)
		{
			eventsMassPackIAPRestoreProductError_(_errorCode);
		}
	}
	
	/// <summary>
	/// Dispatches to the platform restore. Its result arrives later, when the quiet-period timer
	/// fires.
	/// </summary>
	public static void IAPRestoreProducts(Action _successAction = null, Action<int> _errorAction = null)
	{
		MassPack massPack = MassPack.Instance;
		
		massPack.eventsMassPackIAPRestoreProductSuccess_ = _successAction;
		massPack.eventsMassPackIAPRestoreProductError_ = _errorAction;

		switch (massPack.deviceData_.platform_)
		{
			case DEVICE_PLATFORM_ANDROID:
				massPack.IAPRestoreProductsAndroid();
				break;
			case DEVICE_PLATFORM_AMAZON:
				massPack.IAPRestoreProductsAmazon();
				break;
			default:
				massPack.EventMassPackIAPRestoreProductError(0);
				break;
		}
	}



	//////////////////////////////// Android IAP
	bool IAPAvailableAndroid()
	{
		// Reflects the asynchronous IAP.init result and stays false until that callback runs.
		return isIapAvailableAndroid_;
	}

	/// <summary>
	/// Errors: -1 when the store is unavailable, 10 when there are no products, 20 when the store
	/// returns a null list. Otherwise every returned product is copied in and success is raised.
	/// </summary>
	void IAPRequestProductsAndroid()
	{
		if (!isIAPAvailable() || !IAPAvailableAndroid())
		{
			EventMassPackIAPRequestProductsError(-1);
			return;
		}

		List<string> buyIds = new List<string>();
		for(int i = 0; i < IAPProducts_.Count; ++i)
		{
			buyIds.Add(IAPProducts_[i].platformId_);
		}

		if (buyIds.Count <= 0)
		{
			EventMassPackIAPRequestProductsError(10);
			return;
		}

		IAP.requestProductData(null, buyIds.ToArray(), (List<IAPProduct> _productList) =>
		{
			if (_productList == null) {
				EventMassPackIAPRequestProductsError(20);
			} else {
				foreach(IAPProduct product in _productList){
					SetIAPProductData(product.productId, product.title, product.price, product.description, product.currencyCode);
				}
				DebugPrintIAPProducts();
				EventMassPackIAPRequestProductsSuccess();
			}
		});
	}

	/// <summary>
	/// Errors: -1 when the store is unavailable, 15 for an unknown config id, 20 when the purchase
	/// fails. On success the receipt and signature are stored on activeIAP_ before the success
	/// callback runs.
	/// </summary>
	void IAPBuyProductAndroid(string _id)
	{
		if (!isIAPAvailable() || !IAPAvailableAndroid())
		{
			EventMassPackIAPBuyProductError(_id, -1);
			return;
		}

		MassPackIAPProduct massPackIAPProduct = _GetIAPProduct(_id);
		if (massPackIAPProduct == null)
		{
			EventMassPackIAPBuyProductError(_id, 15);
			return;
		}

		if (massPackIAPProduct.type_ == MassPackConfig.IAPType.CONSUMABLE)
		{
			IAP.purchaseConsumableProduct(massPackIAPProduct.platformId_, 
				(bool didSucceed, string receipt, string signature) => {
				if (didSucceed)
				{
					QuaneRen.Log("purchase receipt: " + receipt + " signature: " + signature);
					SetActiveIAPReceipt(receipt, signature);
					EventMassPackIAPBuyProductSuccess(_id);
				}
				else
				{
					EventMassPackIAPBuyProductError(_id, 20);
				}
			});
		}
		else
		{
			IAP.purchaseNonconsumableProduct(massPackIAPProduct.platformId_, 
			     (bool didSucceed, string receipt, string signature) => {
				if (didSucceed)
				{
					QuaneRen.Log("purchase receipt: " + receipt + " signature: " + signature);
					SetActiveIAPReceipt(receipt, signature);
					EventMassPackIAPBuyProductSuccess(_id);
				}
				else
				{
					// When a non-consumable purchase fails but the store already holds a purchase
					// for that id, for example an item that is already owned, that purchase's
					// originalJson and signature are used and success is raised.
					GooglePurchase googlePurchase = IAP.GetGooglePurchaseFromPlatformId(massPackIAPProduct.platformId_);
					if (googlePurchase == null)
					{
						EventMassPackIAPBuyProductError(_id, 20);
					}
					else
					{
						SetActiveIAPReceipt(googlePurchase.originalJson, googlePurchase.signature);
						EventMassPackIAPBuyProductSuccess(_id);
					}

				}
			});
		}
	}

	/// <summary>
	/// Closes the collection window. Success is raised if at least one purchase was gathered,
	/// otherwise error 30.
	/// </summary>
	void StopIAPRestoreProductsAndroid()
	{
		isAndroidRestoreRunning_ = false;
		if (activeIAPRestore_.Count > 0)
		{
			EventMassPackIAPRestoreProductSuccess();
		}
		else
		{
			EventMassPackIAPRestoreProductError(30);
		}
	}

	void IAPRestoreProductsAndroid()
	{
		if (!isIAPAvailable() || !IAPRestoreAvailable() || !IAPAvailableAndroid())
		{
			EventMassPackIAPRestoreProductError(-1);
			return;
		}

		// Cancels a stop that is still pending from an earlier restore, so it cannot end this one
		// early with an emptied list.
		CancelInvoke("StopIAPRestoreProductsAndroid");
		ResetActiveIAPRestore();
		isAndroidRestoreRunning_ = true;

		List<string> buyIds = new List<string>();
		for(int i = 0; i < IAPProducts_.Count; ++i)
		{
			buyIds.Add(IAPProducts_[i].platformId_);
		}
		if (buyIds.Count <= 0)
		{
			EventMassPackIAPRequestProductsError(10);
			return;
		}

		// Each callback, whether it carries a product or an error, restarts the quiet timer. The
		// restore ends once callbacks stop arriving for STOP_IAP_RESTORE_PRODUCTS_ANDROID_TIME.
		IAP.restoreCompletedTransactionsAndroid(
			buyIds.ToArray(),
			(string _productId, string receipt, string signature) => {

			// Callbacks that arrive after the stop has run are dropped, because the flag is false
			// by then.
			if (isAndroidRestoreRunning_) {

				// A non-empty product id means a restored purchase. An empty id carries error text
				// in receipt, which is only logged.
				if (!string.IsNullOrEmpty(_productId)) {

				QuaneRen.Log("restore _productId: " + _productId);
				QuaneRen.Log("restore receipt: " + receipt);
				AddActiveIAPRestore(_productId, receipt, signature);
				CancelInvoke("StopIAPRestoreProductsAndroid");
				Invoke("StopIAPRestoreProductsAndroid", STOP_IAP_RESTORE_PRODUCTS_ANDROID_TIME);
				} else {
					QuaneRen.Log("restore error: " + receipt);
					CancelInvoke("StopIAPRestoreProductsAndroid");
					Invoke("StopIAPRestoreProductsAndroid", STOP_IAP_RESTORE_PRODUCTS_ANDROID_TIME);
				}
			}
		});
	}
	//////////////////////////////// Android IAP




	//////////////////////////////// Amazon IAP
	bool IAPAvailableAmazon()
	{
		// True once InitializePlatformIAP has enabled the Amazon backend.
		return isIapAvailableAmazon_;
	}

	/// <summary>
	/// Creates one AmazonIAPManager under MassPack when the scene has none, in the same way as the
	/// GameCircle manager.
	/// </summary>
	void CreateAmazonInAppPurchaseSingleton()
	{
		var sceneObjects = FindObjectsOfType(typeof(AmazonIAPManager)) as AmazonIAPManager[];
		// See if there even are any
		if (sceneObjects.Length == 0)
		{
			// Okay, create a new one
			var singleton = new GameObject(typeof(AmazonIAPManager).Name, new[] { typeof(AmazonIAPManager) });
			singleton.transform.SetParent(MassPack.Instance.transform);
		}
	}

	/// <summary>
	/// Same steps and error codes as the Android product request.
	/// </summary>
	void IAPRequestProductsAmazon()
	{
		if (!isIAPAvailable() || !IAPAvailableAmazon())
		{
			EventMassPackIAPRequestProductsError(-1);
			return;
		}
		
		List<string> buyIds = new List<string>();
		for(int i = 0; i < IAPProducts_.Count; ++i)
		{
			buyIds.Add(IAPProducts_[i].platformId_);
		}
		
		if (buyIds.Count <= 0)
		{
			EventMassPackIAPRequestProductsError(10);
			return;
		}
		
		IAP.requestProductData(null, buyIds.ToArray(), (List<IAPProduct> _productList) =>
		                       {
			if (_productList == null) {
				EventMassPackIAPRequestProductsError(20);
			} else {
				foreach(IAPProduct product in _productList){
					SetIAPProductData(product.productId, product.title, product.price, product.description, product.currencyCode);
				}
				DebugPrintIAPProducts();
				EventMassPackIAPRequestProductsSuccess();
			}
		});
	}
	
	/// <summary>
	/// Same error codes as the Android purchase: -1, 15 and 20.
	/// </summary>
	void IAPBuyProductAmazon(string _id)
	{
		if (!isIAPAvailable() || !IAPAvailableAmazon())
		{
			EventMassPackIAPBuyProductError(_id, -1);
			return;
		}
		
		MassPackIAPProduct massPackIAPProduct = _GetIAPProduct(_id);
		if (massPackIAPProduct == null)
		{
			EventMassPackIAPBuyProductError(_id, 15);
			return;
		}
		
		if (massPackIAPProduct.type_ == MassPackConfig.IAPType.CONSUMABLE)
		{
			IAP.purchaseConsumableProduct(massPackIAPProduct.platformId_, 
			                              (bool didSucceed, string receipt, string signature) => {
				if (didSucceed)
				{
					QuaneRen.Log("purchase receipt: " + receipt + " signature: " + signature);
					SetActiveIAPReceipt(receipt, signature);
					EventMassPackIAPBuyProductSuccess(_id);
				} else {
					EventMassPackIAPBuyProductError(_id, 20);
				}
			});
		}
		else
		{
			IAP.purchaseNonconsumableProduct(massPackIAPProduct.platformId_, 
			                                 (bool didSucceed, string receipt, string signature) => {
				if (didSucceed)
				{
					QuaneRen.Log("purchase receipt: " + receipt + " signature: " + signature);
					SetActiveIAPReceipt(receipt, signature);
					EventMassPackIAPBuyProductSuccess(_id);
				} else {
					AmazonReceipt amazonReceipt = IAP.GetAmazonPurchaseFromPlatformId(massPackIAPProduct.platformId_);
					if (amazonReceipt == null)
					{
						EventMassPackIAPBuyProductError(_id, 20);
					}
					else
					{
						// The Amazon fallback stores the Amazon user id as the receipt and the
						// receipt token as the signature, so consumers of activeIAP_ must read
						// these fields differently on Amazon.
						SetActiveIAPReceipt(IAP.amazonUserId_, amazonReceipt.token);
						EventMassPackIAPBuyProductSuccess(_id);
					}
				}
			});
		}
	}
	
	/// <summary>
	/// Same closing rule as on Android: success when anything was gathered, otherwise 30.
	/// </summary>
	void StopIAPRestoreProductsAmazon()
	{
		isAmazonRestoreRunning_ = false;
		if (activeIAPRestore_.Count > 0)
		{
			EventMassPackIAPRestoreProductSuccess();
		}
		else
		{
			EventMassPackIAPRestoreProductError(30);
		}
	}
	
	/// <summary>
	/// Mirrors the Android restore, using its own flag, timer method and quiet period.
	/// </summary>
	void IAPRestoreProductsAmazon()
	{
		if (!isIAPAvailable() || !IAPRestoreAvailable() || !IAPAvailableAmazon())
		{
			EventMassPackIAPRestoreProductError(-1);
			return;
		}
		
		CancelInvoke("StopIAPRestoreProductsAmazon");
		ResetActiveIAPRestore();
		isAmazonRestoreRunning_ = true;
		
		List<string> buyIds = new List<string>();
		for(int i = 0; i < IAPProducts_.Count; ++i)
		{
			buyIds.Add(IAPProducts_[i].platformId_);
		}
		if (buyIds.Count <= 0)
		{
			EventMassPackIAPRequestProductsError(10);
			return;
		}
		
		IAP.restoreCompletedTransactionsAmazon(
			buyIds.ToArray(),
			(string _productId, string receipt, string signature) => {
				
				if (isAmazonRestoreRunning_) {
				
					if (!string.IsNullOrEmpty(_productId)) {
					
						QuaneRen.Log("restore _productId: " + _productId);
						QuaneRen.Log("restore receipt: " + receipt);
						AddActiveIAPRestore(_productId, receipt, signature);
						CancelInvoke("StopIAPRestoreProductsAmazon");
						Invoke("StopIAPRestoreProductsAmazon", STOP_IAP_RESTORE_PRODUCTS_AMAZON_TIME);
					} else {
						QuaneRen.Log("restore error: " + receipt);
						CancelInvoke("StopIAPRestoreProductsAmazon");
						Invoke("StopIAPRestoreProductsAmazon", STOP_IAP_RESTORE_PRODUCTS_AMAZON_TIME);
					}
				}
			});
	}
	//////////////////////////////// Amazon IAP

	void InitializeMopub()
	{
		// Logs the configured count and builds the MoPub list only when the config is present.
		if (massPackConfig_ != null) {
			QuaneRen.Log("MopubId_: " + massPackConfig_.MopubId_.Count);
			InitializePlatformMopub();
		}
	}

	/// <summary>
	/// Builds the ad list and then requests every ad. The unit id depends on both platform and
	/// device type, so phones and tablets can use different MoPub units.
	/// </summary>
	void InitializePlatformMopub()
	{
		MopubInterstitialAds_ = new List<MopubInterstitialAd>();

		GameObject moPubManagerGameObject = MoPubManager.Instance.gameObject;
		if (moPubManagerGameObject == null) {
			QuaneRen.Log("MoPubManager gameObject not created");
		}
		
		for (int i = 0; i < massPackConfig_.MopubId_.Count; ++i)
		{
			MopubInterstitialAd mopubInterstitialAd = new MopubInterstitialAd();

			mopubInterstitialAd.id_ = massPackConfig_.MopubId_[i].id_;
			mopubInterstitialAd.platformId_ = massPackConfig_.GetMopubId(mopubInterstitialAd.id_, deviceData_.platform_, deviceData_.type_);
			if (!string.IsNullOrEmpty(mopubInterstitialAd.platformId_)) {
				MopubInterstitialAds_.Add(mopubInterstitialAd);
			}
		}

		// Called with no callbacks, so it clears any stored initialize callbacks.
		MopubInitializeInterstitialAds();
	}

	/// <summary>
	/// Finds an ad by config id. _MopubShowInterstitialAd uses it.
	/// </summary>
	MopubInterstitialAd GetMopupInterstitialAdFromId(string _id)
	{
		for (int i = 0; i < MopubInterstitialAds_.Count; ++i)
		{
			if (MopubInterstitialAds_[i].id_.Equals(_id))
			{
				return MopubInterstitialAds_[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Finds an ad by MoPub unit id. The SDK event handlers use it, and events for unknown units
	/// are ignored.
	/// </summary>
	MopubInterstitialAd GetMopupInterstitialAdFromPlatformId(string _platformId)
	{
		for (int i = 0; i < MopubInterstitialAds_.Count; ++i)
		{
			if (MopubInterstitialAds_[i].platformId_.Equals(_platformId))
			{
				return MopubInterstitialAds_[i];
			}
		}
		
		return null;
	}

	/// <summary>
	/// Requires the config switch and at least one ad with a unit id.
	/// </summary>
	bool isMopubAvailable()
	{
		return massPackConfig_.isMopubEnabled() && MopubInterstitialAds_.Count > 0;
	}

	/// <summary>
	/// MoPub events are static, so handlers stay attached until OnDisableMopub removes them.
	/// </summary>
	void OnEnableMopub()
	{
		MoPubManager.interstitialDidLoadAdEvent += MoPubManagerInterstitialDidLoadAdEvent;
		MoPubManager.interstitialDidFailToLoadAdEvent += MoPubManagerInterstitialDidFailToLoadAdEvent;
		MoPubManager.interstitialDidDismissEvent += MoPubManagerInterstitialDidDismissEvent;
		MoPubManager.interstitialDidExpireEvent += MoPubManagerInterstitialDidExpireEvent;
	}

	void OnDisableMopub()
	{
		MoPubManager.interstitialDidLoadAdEvent -= MoPubManagerInterstitialDidLoadAdEvent;
		MoPubManager.interstitialDidFailToLoadAdEvent -= MoPubManagerInterstitialDidFailToLoadAdEvent;
		MoPubManager.interstitialDidDismissEvent -= MoPubManagerInterstitialDidDismissEvent;
		MoPubManager.interstitialDidExpireEvent -= MoPubManagerInterstitialDidExpireEvent;
	}

	/// <summary>
	/// Marks the ad LOADED, even if it was LOADING or SHOWING.
	/// </summary>
	void MoPubManagerInterstitialDidLoadAdEvent(string adUnitId)
	{
		QuaneRen.Log("MoPubManagerInterstitialDidLoadAdEvent adUnitId: " + adUnitId);
		MopubInterstitialAd mopubInterstitialAd = GetMopupInterstitialAdFromPlatformId(adUnitId);
		if (mopubInterstitialAd == null) {
			return;
		}
		mopubInterstitialAd.state_ = MopubInterstitialAdState.LOADED;
	}

	/// <summary>
	/// A failure while the ad was SHOWING raises show error 50. The ad returns to NOT_LOADED and is
	/// not re-requested here, so the next show or initialize call requests it.
	/// </summary>
	void MoPubManagerInterstitialDidFailToLoadAdEvent(string adUnitId)
	{
		QuaneRen.Log("MoPubManagerInterstitialDidFailToLoadAdEvent adUnitId: " + adUnitId);
		MopubInterstitialAd mopubInterstitialAd = GetMopupInterstitialAdFromPlatformId(adUnitId);
		if (mopubInterstitialAd == null) {
			return;
		}
		if (mopubInterstitialAd.state_ == MopubInterstitialAdState.SHOWING) {
			EventMassPackShowInterstitialAdError(mopubInterstitialAd.id_, 50);
		}
		mopubInterstitialAd.state_ = MopubInterstitialAdState.NOT_LOADED;
	}

	/// <summary>
	/// Success is raised only when the ad was SHOWING. The next ad is requested at once, and the
	/// spacing clock restarts from the close time.
	/// </summary>
	void MoPubManagerInterstitialDidDismissEvent(string adUnitId)
	{
		QuaneRen.Log("MoPubManagerInterstitialDidDismissEvent adUnitId: " + adUnitId);
		MopubInterstitialAd mopubInterstitialAd = GetMopupInterstitialAdFromPlatformId(adUnitId);
		if (mopubInterstitialAd == null) {
			return;
		}
		if (mopubInterstitialAd.state_ == MopubInterstitialAdState.SHOWING) {
			EventMassPackShowInterstitialAdSuccess(mopubInterstitialAd.id_);
		}
		mopubInterstitialAd.state_ = MopubInterstitialAdState.LOADING;
		MoPubBinding.requestInterstitialAd(mopubInterstitialAd.platformId_, string.Empty);
		ResetMopubInterstitialAdLastShowTime();
	}

	/// <summary>
	/// An expired ad goes back to NOT_LOADED and is requested again by the next show or initialize
	/// call.
	/// </summary>
	void MoPubManagerInterstitialDidExpireEvent(string adUnitId)
	{
		QuaneRen.Log("MoPubManagerInterstitialDidExpireEvent adUnitId: " + adUnitId);
		MopubInterstitialAd mopubInterstitialAd = GetMopupInterstitialAdFromPlatformId(adUnitId);
		if (mopubInterstitialAd == null) {
			return;
		}
		mopubInterstitialAd.state_ = MopubInterstitialAdState.NOT_LOADED;
	}

	/// <summary>
	/// Also called on Chartboost and Unity Ads rewarded payouts, so those payouts restart the
	/// interstitial interval too.
	/// </summary>
	public void ResetMopubInterstitialAdLastShowTime()
	{
		var _secondsInt = GetSystemSeconds();
		MopubInterstitialAdLastShowTime_ = _secondsInt;
	}

	void EventMassPackMopubInitializeInterstitialAdsSuccess()
	{
		if (eventsMassPackMopubInitializeInterstitialAdsSuccess_ != null)
		{
			eventsMassPackMopubInitializeInterstitialAdsSuccess_();
		}
	}

	void EventMassPackMopubInitializeInterstitialAdsError(int _errorCode)
	{
		if (eventsMassPackMopubInitializeInterstitialAdsError_ != null)
		{
			eventsMassPackMopubInitializeInterstitialAdsError_(_errorCode);
		}
	}

	/// <summary>
	/// A null or empty _id requests every ad, and a given id limits the request to that ad. Unknown
	/// platforms get error 0.
	/// </summary>
	public static void MopubInitializeInterstitialAds(string _id = null, Action _successAction = null, Action<int> _errorAction = null)
	{
		MassPack massPack = MassPack.Instance;

		massPack.eventsMassPackMopubInitializeInterstitialAdsSuccess_ = _successAction;
		massPack.eventsMassPackMopubInitializeInterstitialAdsError_ = _errorAction;

		switch (massPack.deviceData_.platform_)
		{
			case DEVICE_PLATFORM_IOS:
			case DEVICE_PLATFORM_ANDROID:
			case DEVICE_PLATFORM_AMAZON:
			massPack._MopubInitializeInterstitialAds(_id);
				break;
			default:
				massPack.EventMassPackMopubInitializeInterstitialAdsError(0);
				break;
		}
	}
	
	void EventMassPackShowInterstitialAdSuccess(string _id)
	{
		if (eventsMassPackShowInterstitialAdSuccess_ != null)
		{
			eventsMassPackShowInterstitialAdSuccess_(_id);
		}
	}
	
	void EventMassPackShowInterstitialAdError(string _id, int _errorCode)
	{
		if (eventsMassPackShowInterstitialAdError_ != null)
		{
			eventsMassPackShowInterstitialAdError_(_id, _errorCode);
		}
	}

	/// <summary>
	/// The interval is in seconds since the last dismissal or rewarded payout. Success arrives
	/// later, through the dismiss event.
	/// </summary>
	public static void MopubShowInterstitialAd(string _id, int _timeFromLastAdInSeconds, Action<string> _successAction = null, Action<string, int> _errorAction = null)
	{
		MassPack massPack = MassPack.Instance;

		massPack.eventsMassPackShowInterstitialAdSuccess_ = _successAction;
		massPack.eventsMassPackShowInterstitialAdError_ = _errorAction;

		switch (massPack.deviceData_.platform_)
		{
			case DEVICE_PLATFORM_IOS:
			case DEVICE_PLATFORM_ANDROID:
			case DEVICE_PLATFORM_AMAZON:
			massPack._MopubShowInterstitialAd(_id, _timeFromLastAdInSeconds);
			break;
			default:
			massPack.EventMassPackShowInterstitialAdError(_id, 0);
			break;
		}
	}
	
	/// <summary>
	/// Only NOT_LOADED or SHOWING ads are requested, and LOADING or LOADED ones are left alone.
	/// Success is raised even when the id matched no ad.
	/// </summary>
	void _MopubInitializeInterstitialAds(string _id)
	{
		if (!isMopubAvailable())
		{
			EventMassPackMopubInitializeInterstitialAdsError(-1);
			return;
		}

		for(int i = 0; i < MopubInterstitialAds_.Count; ++i)
		{
			if (!string.IsNullOrEmpty(_id)) {
				if (!MopubInterstitialAds_[i].id_.Equals(_id)) {
					continue;
				}
			}
			switch(MopubInterstitialAds_[i].state_) {
				case MopubInterstitialAdState.NOT_LOADED:
				case MopubInterstitialAdState.SHOWING:
					MopubInterstitialAds_[i].state_ = MopubInterstitialAdState.LOADING;
					MoPubBinding.requestInterstitialAd(MopubInterstitialAds_[i].platformId_, string.Empty);
				break;
			}
		}

		EventMassPackMopubInitializeInterstitialAdsSuccess();
	}
	
	/// <summary>
	/// Errors: -1 unavailable, 15 unknown id, 20 ad not loaded (a request is started), 30 still
	/// loading, 40 interval not yet passed.
	/// </summary>
	void _MopubShowInterstitialAd(string _id, int _timeFromLastAdInSeconds)
	{
		if (!isMopubAvailable()) {
			EventMassPackShowInterstitialAdError(_id, -1);
			return;
		}

		MopubInterstitialAd mopubInterstitialAd = GetMopupInterstitialAdFromId(_id);
		if (mopubInterstitialAd == null) {
			EventMassPackShowInterstitialAdError(_id, 15);
			return;
		}
		
		switch(mopubInterstitialAd.state_) {
			case MopubInterstitialAdState.NOT_LOADED:
			case MopubInterstitialAdState.SHOWING:
				mopubInterstitialAd.state_ = MopubInterstitialAdState.LOADING;
				EventMassPackShowInterstitialAdError(_id, 20);
				MoPubBinding.requestInterstitialAd(mopubInterstitialAd.platformId_, string.Empty);
				break;
			case MopubInterstitialAdState.LOADING:
				EventMassPackShowInterstitialAdError(_id, 30);
				break;
			case MopubInterstitialAdState.LOADED:
				var _secondsInt = GetSystemSeconds();
				// Example: last show at 1000 and interval 120. At 1100, 100 is less than 120, so
				// error 40. At 1130 the ad shows. A clock that moved back below 1000 also lets it
				// show.
				if ((_secondsInt - MopubInterstitialAdLastShowTime_ >= _timeFromLastAdInSeconds) || (_secondsInt < MopubInterstitialAdLastShowTime_))
				{
					mopubInterstitialAd.state_ = MopubInterstitialAdState.SHOWING;
					MoPubBinding.showInterstitialAd(mopubInterstitialAd.platformId_);
				}
				else
				{
					EventMassPackShowInterstitialAdError(_id, 40);
				}
				break;
		}
	}

	/// <summary>
	/// Rewarded-ad setup runs only when the config loaded.
	/// </summary>
	void InitializeFreeCoins()
	{
		if (massPackConfig_ != null) {
			InitializePlatformFreeCoins();
		}
	}

	void InitializePlatformFreeCoins()
	{
		FreeCoinsInitialize();
	}

	bool isFreeCoinsAvailable()
	{
		return massPackConfig_.isFreeCoinsEnabled();
	}

	/// <summary>
	/// Only Unity Ads and Chartboost closes increase the counter, and Tapjoy falls to default.
	/// </summary>
	void freeCoinsAdWatched(FreeCoinsType _type)
	{
		switch(_type) {
			case FreeCoinsType.UNITY_ADS:
			case FreeCoinsType.CHARTBOOST:
			freeCoinsAdsWatched_++;
			break;
			default:
			break;
		}
	}

	/// <summary>
	/// Case-sensitive exact match, so for example "unityads" maps to UNKNOWN.
	/// </summary>
	public static FreeCoinsType StringToFreeCoinsType(string _text)
	{
		switch(_text) {
			case "UnityAds":
			return FreeCoinsType.UNITY_ADS;
			case "Chartboost":
			return FreeCoinsType.CHARTBOOST;
			case "Tapjoy":
			return FreeCoinsType.TAPJOY;
			default:
			return FreeCoinsType.UNKNOWN;
		}
	}

	public static void ResetFreeCoinsShowAd()
	{
		MassPack.Instance._ResetFreeCoinsShowAd();
	}

	void _ResetFreeCoinsShowAd()
	{
		freeCoinsShowAd_.Clear();
	}

	public static void SetFreeCoinsShowAd(int _position, FreeCoinsType _type)
	{
		MassPack.Instance._SetFreeCoinsShowAd(_position, _type);
	}

	/// <summary>
	/// Negative positions are ignored. The list is padded with UNKNOWN up to the position, for
	/// example position 2 CHARTBOOST on an empty list gives UNKNOWN, UNKNOWN, CHARTBOOST.
	/// </summary>
	void _SetFreeCoinsShowAd(int _position, FreeCoinsType _type)
	{
		if (_position < 0)
		{
			return;
		}

		while(freeCoinsShowAd_.Count <= _position) {
			freeCoinsShowAd_.Add(FreeCoinsType.UNKNOWN);
		}

		freeCoinsShowAd_[_position] = _type;
	}

	void EventMassPackFreeCoinsInitializeSuccess()
	{
		if (eventsMassPackFreeCoinsInitializeSuccess_ != null)
		{
			eventsMassPackFreeCoinsInitializeSuccess_();
		}
	}

	void EventMassPackFreeCoinsInitializeError(int _errorCode)
	{
		if (eventsMassPackFreeCoinsInitializeError_ != null)
		{
			eventsMassPackFreeCoinsInitializeError_(_errorCode);
		}
	}

	/// <summary>
	/// Starts every provider and reports success at once, whatever each provider did. The Show
	/// methods and the Chartboost close handler call it with no arguments, which clears callbacks
	/// the caller stored here.
	/// </summary>
	public static void FreeCoinsInitialize(Action _successAction = null, Action<int> _errorAction = null)
	{
		MassPack massPack = MassPack.Instance;

		massPack.eventsMassPackFreeCoinsInitializeSuccess_ = _successAction;
		massPack.eventsMassPackFreeCoinsInitializeError_ = _errorAction;

		ChartboostFreeCoinsInitialize();
		UnityAdsFreeCoinsInitialize();
		TapjoyFreeCoinsInitialize();

		massPack.EventMassPackFreeCoinsInitializeSuccess();
	}

	void EventMassPackFreeCoinsShowSuccess(int _coinsAdded)
	{
		if (eventsMassPackFreeCoinsShowSuccess_ != null)
		{
			eventsMassPackFreeCoinsShowSuccess_(_coinsAdded);
		}
	}

	void EventMassPackFreeCoinsShowError(int _errorCode)
	{
		if (eventsMassPackFreeCoinsShowError_ != null)
		{
			eventsMassPackFreeCoinsShowError_(_errorCode);
		}
	}

	void EventMassPackFreeCoinsShowClose(int _closeCode)
	{
		if (eventsMassPackFreeCoinsShowClose_ != null)
		{
			eventsMassPackFreeCoinsShowClose_(_closeCode);
		}
	}

	/// <summary>
	/// Tries providers in list order and stops at the first one that starts an ad. Providers that
	/// are not ready may trigger re-initialization as a side effect. If none starts, error 0 is
	/// raised, and the success and close results arrive later from SDK events.
	/// </summary>
	public static void FreeCoinsShow(Action<int> _successAction = null, Action<int> _errorAction = null, Action<int> _closeAction = null)
	{
		MassPack massPack = MassPack.Instance;

		massPack.eventsMassPackFreeCoinsShowSuccess_ = _successAction;
		massPack.eventsMassPackFreeCoinsShowError_ = _errorAction;
		massPack.eventsMassPackFreeCoinsShowClose_ = _closeAction;

		bool _isShow = false;

		for(int i = 0; i < massPack.freeCoinsShowAd_.Count; ++i) {
			switch(massPack.freeCoinsShowAd_[i]) {
				case FreeCoinsType.UNITY_ADS:
				if (UnityAdsFreeCoinsShow()) {
					_isShow = true;
				}
				break;
				case FreeCoinsType.CHARTBOOST:
				if (ChartboostFreeCoinsShow()) {
					_isShow = true;
				}
				break;
				case FreeCoinsType.TAPJOY:
				if (TapjoyFreeCoinsShow()) {
					_isShow = true;
				}
				break;
			}
			if (_isShow) {
				break;
			}
		}
		if (!_isShow) {
			massPack.EventMassPackFreeCoinsShowError(0);
		}
	}



	/// <summary>
	/// False when Tapjoy is disabled, and always false on Amazon.
	/// </summary>
	public static bool IsTapjoyFreeCoinsAvailable()
	{
		MassPack massPack = MassPack.Instance;
		if (!massPack.isTapjoyAvailable()) {
			return false;
		}

		if (massPack.deviceData_.platform_.Equals(MassPack.DEVICE_PLATFORM_AMAZON)) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Bypasses the priority list and tries Tapjoy alone, raising error 0 when the offer wall
	/// cannot open.
	/// </summary>
	public static void FreeCoinsShowTapjoy(Action<int> _successAction = null, Action<int> _errorAction = null, Action<int> _closeAction = null)
	{
		MassPack massPack = MassPack.Instance;
		
		massPack.eventsMassPackFreeCoinsShowSuccess_ = _successAction;
		massPack.eventsMassPackFreeCoinsShowError_ = _errorAction;
		massPack.eventsMassPackFreeCoinsShowClose_ = _closeAction;
		
		bool _isShow = false;

		if (TapjoyFreeCoinsShow()) {
			_isShow = true;
		}

		if (!_isShow) {
			massPack.EventMassPackFreeCoinsShowError(0);
		}

		QuaneRen.Log("FreeCoinsShowTapjoy _isShow: " + _isShow);
	}

	void InitializeAnalytics()
	{
		if (massPackConfig_ != null) {
			InitializePlatformAnalytics();
		}
	}

	void InitializePlatformAnalytics()
	{
		AnalyticsInitialize();
	}

	bool isAnalyticsAvailable()
	{
		return massPackConfig_.isAnalyticsEnabled();
	}

	/// <summary>
	/// Starts Unity Analytics only when analytics is enabled and the config has a non-empty app id
	/// for this platform.
	/// </summary>
	public static void AnalyticsInitialize()
	{
		MassPack massPack = MassPack.Instance;

		if (!massPack.isAnalyticsAvailable())
		{
			return;
		}

		string unityAnalyticsAppId = massPack.massPackConfig_.GetUnityAnalyticsId(massPack.deviceData_.platform_);
		if(string.IsNullOrEmpty(unityAnalyticsAppId))
		{
			return;
		}

		UnityAnalytics.StartSDK(unityAnalyticsAppId);
	}

	/// <summary>
	/// The tracking calls are silent no-ops while analytics is disabled.
	/// </summary>
	public static void AnalyticsTrackTransaction(string productId, decimal price, string currency, string receipt, string signature)
	{
		MassPack massPack = MassPack.Instance;
		
		if (!massPack.isAnalyticsAvailable())
		{
			return;
		}

		UnityAnalytics.Transaction(productId, price, currency, receipt, signature);
	}

	public static void AnalyticsTrackCustomEvent(string customEventName, IDictionary<string, object> eventData)
	{
		MassPack massPack = MassPack.Instance;
		
		if (!massPack.isAnalyticsAvailable())
		{
			return;
		}

		UnityAnalytics.CustomEvent(customEventName, eventData);
	}

	void InitializeNotification()
	{
		if (massPackConfig_ != null) {
			InitializePlatformNotification();
		}
	}

	/// <summary>
	/// Restores the push id saved by SetPushNotificationId before registering, so
	/// GetPushNotificationId has a value before the service reports a token.
	/// </summary>
	void InitializePlatformNotification()
	{
		deviceData_.pushId_ = PlayerPrefs.GetString("device_push_id");
		NotificationRegister();
	}
	
	/// <summary>
	/// Android requires the Google Play flag, and Amazon is gated on the GameCircle flag. Both then
	/// need the config switch, while iOS depends only on the config.
	/// </summary>
	bool isNotificationAvailable()
	{
		if (deviceData_.platform_ == DEVICE_PLATFORM_ANDROID && !AndroidPushNotification.NotificationServices.isGooglePlayAvailable_) {
			return false;
		}

		if (deviceData_.platform_ == DEVICE_PLATFORM_AMAZON && !AmazonPushNotification.NotificationServices.isAmazonGameCircleAvailable_) {
			return false;
		}

		return massPackConfig_.isNotificationEnabled();
	}

	void OnEnableNotification()
	{
		NotificationClearNotifiactions();
	}

	void OnDisableNotification()
	{
	}
	
	void OnApplicationPauseNotification(bool pause)
	{
		if (!pause)
		{
			NotificationClearNotifiactions();
		}
	}

	/// <summary>
	/// Registers local notifications first, then push. Both stop silently when notifications are
	/// unavailable.
	/// </summary>
	public static void NotificationRegister()
	{
		MassPack.Instance.LocalNotificationRegister();
		MassPack.Instance.PushNotificationRegister();
	}
	
	/// <summary>
	/// Runs on enable and on resume. Push notifications are cleared before local ones.
	/// </summary>
	void NotificationClearNotifiactions()
	{

		PushNotificationClearNotifiactions();
		LocalNotificationClearNotifiactions();
	}

	void LocalNotificationRegister()
	{
		if (!isNotificationAvailable()) {
			return;
		}
		
		
		switch (deviceData_.platform_)
		{
		case DEVICE_PLATFORM_ANDROID:
			LocalNotificationRegisterAndroid();
			break;
		case DEVICE_PLATFORM_AMAZON:
			LocalNotificationRegisterAmazon();
			break;
		default:
			// no platform;
			break;
		}

	}

	void PushNotificationRegister()
	{
		if (!isNotificationAvailable()) {
			return;
		}
		
		
		switch (deviceData_.platform_)
		{
		case DEVICE_PLATFORM_ANDROID:
			PushNotificationRegisterAndroid();
			break;
		case DEVICE_PLATFORM_AMAZON:
			PushNotificationRegisterAmazon();
			break;
		default:
			// no platform;
			break;
		}

	}

	void LocalNotificationClearNotifiactions()
	{
		if (!isNotificationAvailable()) {
			return;
		}
		
		switch (deviceData_.platform_)
		{
		case DEVICE_PLATFORM_ANDROID:
			LocalNotificationClearNotifiactionsAndroid();
			break;
		case DEVICE_PLATFORM_AMAZON:
			LocalNotificationClearNotifiactionsAmazon();
			break;
		default:
			// no platform;
			break;
		}

	}

	void PushNotificationClearNotifiactions()
	{
		if (!isNotificationAvailable()) {
			return;
		}
		
		switch (deviceData_.platform_)
		{
		case DEVICE_PLATFORM_ANDROID:
			PushNotificationClearNotifiactionsAndroid();
			break;
		case DEVICE_PLATFORM_AMAZON:
			PushNotificationClearNotifiactionsAmazon();
			break;
		default:
			// no platform;
			break;
		}
	}

	/// <summary>
	/// Refreshes from the service token first, then returns the stored id, or an empty string
	/// rather than null.
	/// </summary>
	public static string GetPushNotificationId()
	{
		MassPack massPack = MassPack.Instance;
	
		massPack.PushNotificationIdRefresh();

		if (!string.IsNullOrEmpty(massPack.deviceData_.pushId_)) {
			return massPack.deviceData_.pushId_;
		}
		return string.Empty;
	}

	public void PushNotificationIdRefresh()
	{
		if (!isNotificationAvailable()) {
			return;
		}
		
		switch (deviceData_.platform_)
		{
		case DEVICE_PLATFORM_ANDROID:
			PushNotificationIdRefreshAndroid();
			break;
		case DEVICE_PLATFORM_AMAZON:
			PushNotificationIdRefreshAmazon();
			break;
		default:
			// no platform;
			break;
		}
	}

	/// <summary>
	/// Persists under the same PlayerPrefs key that InitializePlatformNotification reads at
	/// startup.
	/// </summary>
	public void SetPushNotificationId(string _pushId)
	{	
		deviceData_.pushId_ = _pushId;
		PlayerPrefs.SetString("device_push_id", deviceData_.pushId_);
	}

	public static void LocalNotificationSendMessageWithId(int _id, string _message, int _seconds, string _sound = "default", int _badge = 1)
	{
		MassPack.Instance._LocalNotificationSendMessageWithId(_id, _message, _seconds, _sound, _badge);
	}

	/// <summary>
	/// Only Android and Amazon schedule anything. Other platforms and disabled notifications drop
	/// the message silently.
	/// </summary>
	void _LocalNotificationSendMessageWithId(int _id, string _message, int _seconds, string _sound, int _badge)
	{
		if (!isNotificationAvailable()) {
			return;
		}
		
		switch (deviceData_.platform_)
		{
		case DEVICE_PLATFORM_ANDROID:
			_LocalNotificationSendMessageWithIdAndroid(_id, _message, _seconds, _sound, _badge);
			break;
		case DEVICE_PLATFORM_AMAZON:
			_LocalNotificationSendMessageWithIdAmazon(_id, _message, _seconds, _sound, _badge);
			break;
		default:
			// no platform;
			break;
		}
	}

	public static void LocalNotificationCancelMessageWithId(int _id)
	{
		MassPack.Instance._LocalNotificationCancelMessageWithId(_id);
	}

	void _LocalNotificationCancelMessageWithId(int _id)
	{
		if (!isNotificationAvailable()) {
			return;
		}
		
		switch (deviceData_.platform_)
		{
		case DEVICE_PLATFORM_ANDROID:
			_LocalNotificationCancelMessageWithIdAndroid(_id);
			break;
		case DEVICE_PLATFORM_AMAZON:
			_LocalNotificationCancelMessageWithIdAmazon(_id);
			break;
		default:
			// no platform;
			break;
		}
	}
	
	
	// notification android
	
	void PushNotificationRegisterAndroid()
	{
		// Passes the configured sender id to the Android push registration.
		QuaneRen.Log("PushNotificationRegisterAndroid");
		AndroidPushNotification.NotificationServices.RegisterForRemoteNotificationTypes(massPackConfig_.GoogleCloudMessagingSenderId_);
	}
	
	void LocalNotificationRegisterAndroid()
	{
		QuaneRen.Log("LocalNotificationRegisterAndroid");
		AndroidPushNotification.NotificationServices.RegisterForLocalNotificationTypes();
	}
	
	void PushNotificationClearNotifiactionsAndroid()
	{
		QuaneRen.Log("PushNotificationClearNotifiactionsAndroid");
		AndroidPushNotification.NotificationServices.ClearRemoteNotifications();
	}
	
	/// <summary>
	/// Clears local notifications and then calls the badge reset helper.
	/// </summary>
	void LocalNotificationClearNotifiactionsAndroid()
	{
		QuaneRen.Log("LocalNotificationClearNotifiactionsAndroid");
		AndroidPushNotification.NotificationServices.ClearLocalNotifications();
		ResetAppBadgeIconAndroid();
	}
	
	void ResetAppBadgeIconAndroid()
	{
		
	}
	
	/// <summary>
	/// Public receiver for a device token. Empty tokens are ignored, and the stored token is copied
	/// into deviceData_ on the next refresh.
	/// </summary>
	public void AndroidPushNotificationSetDeviceToken(string deviceToken)
	{
		QuaneRen.Log("AndroidPushNotificationSetDeviceToken deviceToken: " + deviceToken);
		if (!string.IsNullOrEmpty(deviceToken)) {
			AndroidPushNotification.NotificationServices.deviceToken = deviceToken;
		}
	}
	
	/// <summary>
	/// Copies the service's token into the saved push id only when it is non-empty, so an older
	/// saved id is kept otherwise.
	/// </summary>
	void PushNotificationIdRefreshAndroid()
	{
		
		string deviceToken = AndroidPushNotification.NotificationServices.deviceToken;
		if (!string.IsNullOrEmpty(deviceToken)) {
			SetPushNotificationId(deviceToken);
		}
	}

	void _LocalNotificationSendMessageAndroid(string _message, int _seconds, string _sound, int _badge)
	{
		QuaneRen.Log("_LocalNotificationSendMessageIphone _message: " + _message + " _seconds: " + _seconds + " _sound: " + _sound + " _badge: " + _badge);
		
		// The config translates the logical sound name into the platform's sound name before
		// scheduling.
		string _soundFormattedName = massPackConfig_.GetNotificationSoundName(_sound, deviceData_.platform_);
		
		AndroidPushNotification.NotificationServices.ScheduleLocalNotification(_message, _seconds, _soundFormattedName, _badge);
	}
	
	/// <summary>
	/// Schedules with a caller-chosen id, so _LocalNotificationCancelMessageWithIdAndroid can
	/// cancel it later.
	/// </summary>
	void _LocalNotificationSendMessageWithIdAndroid(int _id, string _message, int _seconds, string _sound, int _badge)
	{
		QuaneRen.Log("_LocalNotificationSendMessageIphone _message: " + _message + " _seconds: " + _seconds + " _sound: " + _sound + " _badge: " + _badge);
		
		string _soundFormattedName = massPackConfig_.GetNotificationSoundName(_sound, deviceData_.platform_);
		
		AndroidPushNotification.NotificationServices.ScheduleLocalNotificationWithId(_id, _message, _seconds, _soundFormattedName, _badge);
	}
	
	void _LocalNotificationCancelMessageWithIdAndroid(int _id)
	{
		AndroidPushNotification.NotificationServices.CancelLocalNotificationWithId(_id);
	}
	
	
	// notification amazon
	
	void PushNotificationRegisterAmazon()
	{
		QuaneRen.Log("PushNotificationRegisterAmazon");
		AmazonPushNotification.NotificationServices.RegisterForRemoteNotificationTypes("TODO");
	}
	
	void LocalNotificationRegisterAmazon()
	{
		QuaneRen.Log("LocalNotificationRegisterAmazon");
		AmazonPushNotification.NotificationServices.RegisterForLocalNotificationTypes();
	}
	
	void PushNotificationClearNotifiactionsAmazon()
	{
		QuaneRen.Log("PushNotificationClearNotifiactionsAmazon");
		AmazonPushNotification.NotificationServices.ClearRemoteNotifications();
	}
	
	void LocalNotificationClearNotifiactionsAmazon()
	{
		QuaneRen.Log("LocalNotificationClearNotifiactionsAmazon");
		AmazonPushNotification.NotificationServices.ClearLocalNotifications();
		ResetAppBadgeIconAmazon();
	}
	
	void ResetAppBadgeIconAmazon()
	{
		
	}
	
	/// <summary>
	/// Amazon counterpart of the token receiver, which also ignores empty tokens.
	/// </summary>
	public void AmazonPushNotificationSetDeviceToken(string deviceToken)
	{
		QuaneRen.Log("AmazonPushNotificationSetDeviceToken deviceToken: " + deviceToken);
		if (!string.IsNullOrEmpty(deviceToken)) {
			AmazonPushNotification.NotificationServices.deviceToken = deviceToken;
		}
	}
	
	/// <summary>
	/// Copies the Amazon token into the saved push id when it is non-empty.
	/// </summary>
	void PushNotificationIdRefreshAmazon()
	{
		
		string deviceToken = AmazonPushNotification.NotificationServices.deviceToken;
		if (!string.IsNullOrEmpty(deviceToken)) {
			SetPushNotificationId(deviceToken);
		}
	}

	void _LocalNotificationSendMessageAmazon(string _message, int _seconds, string _sound, int _badge)
	{
		QuaneRen.Log("_LocalNotificationSendMessageIphone _message: " + _message + " _seconds: " + _seconds + " _sound: " + _sound + " _badge: " + _badge);
		
		string _soundFormattedName = massPackConfig_.GetNotificationSoundName(_sound, deviceData_.platform_);
		
		AmazonPushNotification.NotificationServices.ScheduleLocalNotification(_message, _seconds, _soundFormattedName, _badge);
	}
	
	void _LocalNotificationSendMessageWithIdAmazon(int _id, string _message, int _seconds, string _sound, int _badge)
	{
		QuaneRen.Log("_LocalNotificationSendMessageIphone _message: " + _message + " _seconds: " + _seconds + " _sound: " + _sound + " _badge: " + _badge);
		
		string _soundFormattedName = massPackConfig_.GetNotificationSoundName(_sound, deviceData_.platform_);
		
		AmazonPushNotification.NotificationServices.ScheduleLocalNotificationWithId(_id, _message, _seconds, _soundFormattedName, _badge);
	}
	
	void _LocalNotificationCancelMessageWithIdAmazon(int _id)
	{
		AmazonPushNotification.NotificationServices.CancelLocalNotificationWithId(_id);
	}

	void InitializeFacebook()
	{
		if (massPackConfig_ != null) {
			InitializePlatformFacebook();
		}
	}

	/// <summary>
	/// Maps each permission name to whether it was granted. The map is replaced whole by each
	/// successful permissions fetch and is empty until the first one, so every permission check
	/// fails before that.
	/// </summary>
	private static Dictionary<string, bool> userFacebookPermissions_ = new Dictionary<string, bool> ();
	
	void InitializePlatformFacebook()
	{
		FacebookInit();
	}

	/// <summary>
	/// Returns false before FB.Init completes, without asking the SDK.
	/// </summary>
	public static bool isFacebookLoggedIn()
	{
		MassPack massPack = MassPack.Instance;
		if (!massPack.isFacebookInitialized_) {
			return false;
		}
		return FB.IsLoggedIn;
	}

	/// <summary>
	/// Does not check initialization. It returns null when logged out, while GetFacebookUserId
	/// returns an empty string.
	/// </summary>
	public static string FacebookUserId()
	{
		if (FB.IsLoggedIn) {
			return FB.UserId;
		}
		return null;
	}

	/// <summary>
	/// Builds the Graph picture address for the id and photo type, and returns null for an empty
	/// id.
	/// </summary>
	public static string FacebookGetProfilePhotoUrl(string _facebookId, string _photoType = "normal")
	{
		if (!string.IsNullOrEmpty(_facebookId)) {
			return "https://graph.facebook.com/" + _facebookId + "/picture?type=" + _photoType;
		}
		return null;
	}

	void _FBInitCompleted()
	{
		isFacebookInitialized_ = true;
		EventMassPackFacebookInitSuccess();
	}

	
	void EventMassPackFacebookInitSuccess()
	{
		if (eventsMassPackFacebookInitSuccess_ != null)
		{
			eventsMassPackFacebookInitSuccess_();
		}
	}
	
	void EventMassPackFacebookInitError(int _errorCode)
	{
		if (eventsMassPackFacebookInitError_ != null)
		{
			eventsMassPackFacebookInitError_(_errorCode);
		}
	}

	/// <summary>
	/// Error 0 when Facebook is disabled in the config. Otherwise success comes from
	/// _FBInitCompleted, and the error callback is not raised by this path.
	/// </summary>
	public static void FacebookInit(Action _successAction = null, Action<int> _errorAction = null)
	{
		MassPack massPack = MassPack.Instance;
		
		massPack.eventsMassPackFacebookInitSuccess_ = _successAction;
		massPack.eventsMassPackFacebookInitError_ = _errorAction;

		if (!massPack.massPackConfig_.isFacebookEnabled())
		{
			massPack.EventMassPackFacebookInitError(0);
			return;
		}

		FB.Init(massPack._FBInitCompleted, null, null);
	}
	
	/// <summary>
	/// After a fresh login it refreshes permissions, reports success and opens an invite dialog
	/// with the configured texts. That FacebookInvite call replaces any invite callbacks stored
	/// earlier with null.
	/// </summary>
	void _FBLoginCallback(FBResult result)
	{
		if (FB.IsLoggedIn == true) { 
			GetFacebookUserPermissions();
			EventMassPackFacebookLoginSuccess();
			FacebookInvite(massPackConfig_.GetFacebookInviteTitle(), massPackConfig_.GetFacebookInviteMessage());
		} else {
			EventMassPackFacebookLoginError(0);
		}
	}
	
	public string _GetFacebookInviteTitle()
	{
		return massPackConfig_.GetFacebookInviteTitle();
	}
	
	public static string GetFacebookInviteTitle()
	{
		return MassPack.Instance._GetFacebookInviteTitle();
	}
	
	public string _GetFacebookInviteMessage()
	{
		return massPackConfig_.GetFacebookInviteMessage();
	}
	
	public static string GetFacebookInviteMessage()
	{
		return MassPack.Instance._GetFacebookInviteMessage();
	}

	public static string GetFacebookUserId()
	{
		MassPack massPack = MassPack.Instance;

		if (!massPack.isFacebookInitialized_) {
			return string.Empty;
		}

		if (FB.IsLoggedIn == false) { 
			return string.Empty;
		}
		return FB.UserId;
	}

	void EventMassPackFacebookLoginSuccess()
	{
		if (eventsMassPackFacebookLoginSuccess_ != null)
		{
			eventsMassPackFacebookLoginSuccess_();
		}
	}

	void EventMassPackFacebookLoginError(int _errorCode)
	{
		if (eventsMassPackFacebookLoginError_ != null)
		{
			eventsMassPackFacebookLoginError_(_errorCode);
		}
	}

	/// <summary>
	/// Error 0 before initialization. A user who is already logged in gets a permission refresh and
	/// immediate success, with no login prompt and no invite dialog.
	/// </summary>
	public static void FacebookLogin(Action _successAction = null, Action<int> _errorAction = null)
	{
		MassPack massPack = MassPack.Instance;
		
		massPack.eventsMassPackFacebookLoginSuccess_ = _successAction;
		massPack.eventsMassPackFacebookLoginError_ = _errorAction;

		if (!massPack.isFacebookInitialized_) {
			massPack.EventMassPackFacebookLoginError(0);
			return;
		}

		if (FB.IsLoggedIn == true) { 
			GetFacebookUserPermissions();
			massPack.EventMassPackFacebookLoginSuccess();
		} else {
			FB.Login(massPack.massPackConfig_.GetFacebookPermissions(), massPack._FBLoginCallback);
		}
	}

	void EventMassPackFacebookLogoutSuccess()
	{
		if (eventsMassPackFacebookLogoutSuccess_ != null)
		{
			eventsMassPackFacebookLogoutSuccess_();
		}
	}

	/// <summary>
	/// Does nothing at all, not even the callback, before initialization. Otherwise success is
	/// raised synchronously, with or without a logout.
	/// </summary>
	public static void FacebookLogout(Action _successAction = null)
	{
		MassPack massPack = MassPack.Instance;

		if (!massPack.isFacebookInitialized_) {
			return;
		}

		massPack.eventsMassPackFacebookLogoutSuccess_ = _successAction;
		
		if (FB.IsLoggedIn == false) { 
			massPack.EventMassPackFacebookLogoutSuccess();
		} else {
			FB.Logout();
			massPack.EventMassPackFacebookLogoutSuccess();
		}
	}

	/// <summary>
	/// Posts only when all of these hold: initialized, id equal to the configured Facebook
	/// leaderboard id, score above 0, logged in, and publish_actions granted in the cached map. The
	/// response is only logged.
	/// </summary>
	public static void FacebookSendScore(string _id, long _score)
	{
		MassPack massPack = MassPack.Instance;

		if (!massPack.isFacebookInitialized_) {
			QuaneRen.Log("FacebookSendScore facebook not initialized");
			return;
		}

		if (!_id.Equals(massPack.massPackConfig_.FacebookScoreLeaderboardId_)) {
			QuaneRen.Log("FacebookSendScore id not match");
			return;
		}

		if (_score <= 0) {
			return;
		}

		if (FB.IsLoggedIn == true) { 
			if (IsFacebookUserPermission("publish_actions")) {
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters["score"] = _score.ToString();
				
				FB.API("/me/scores", Facebook.HttpMethod.POST, (FBResult r) => {				
					QuaneRen.Log("Result: " + r.Text);
				}, parameters);
			} else {
				QuaneRen.Log("FacebookSendScore publish_actions not available");
			}
		} else {
			QuaneRen.Log("FacebookSendScore not logged in");
		}
	}

	/// <summary>
	/// Any error text raises 10. Otherwise each data entry becomes one FacebookFriendScore, with id
	/// and name left null when the entry has no user object. A response without data yields an
	/// empty list and still succeeds.
	/// </summary>
	void _FBGetFriendsScoresCallback(FBResult _result)
	{
		if (!String.IsNullOrEmpty(_result.Error)) {
			EventMassPackFacebookGetFriendsScoresError(10);
		} else {
			
			List<FacebookFriendScore> FbFriends = new List<FacebookFriendScore>();

			var dict = Json.Deserialize(_result.Text) as Dictionary<string, object>;
			if (dict != null) {
				var dataObject = QuaneRen.GetObjectFromDictionary(dict, "data");
				if (dataObject != null) {
					List<object> dataList = dataObject as List<object>;
					foreach (object c in dataList) {
						FacebookFriendScore facebookFriendScore = new FacebookFriendScore();

						var friendDict = c as Dictionary<string, object>;
						
						var userObject = QuaneRen.GetObjectFromDictionary(friendDict, "user");
						if (userObject != null) {
							var userDict = userObject as Dictionary<string, object>;
							facebookFriendScore.id_ = QuaneRen.GetStringValueFromDictionary(userDict, "id");
							facebookFriendScore.name_ = QuaneRen.GetStringValueFromDictionary(userDict, "name");
						}
						facebookFriendScore.score_ = QuaneRen.GetLongValueFromDictionary(friendDict, "score");
						FbFriends.Add(facebookFriendScore);
					}
				}
			}

			EventMassPackFacebookGetFriendsScoresSuccess(FbFriends);
		}
	}

	void EventMassPackFacebookGetFriendsScoresSuccess(List<FacebookFriendScore> _friendScoreList)
	{
		if (eventsMassPackFacebookGetFriendsScoresSuccess_ != null)
		{
			eventsMassPackFacebookGetFriendsScoresSuccess_(_friendScoreList);
		}
	}

	void EventMassPackFacebookGetFriendsScoresError(int _errorCode)
	{
		if (eventsMassPackFacebookGetFriendsScoresError_ != null)
		{
			eventsMassPackFacebookGetFriendsScoresError_(_errorCode);
		}
	}

	/// <summary>
	/// Error 0 when not initialized or logged out, and 10 without user_friends. The permission
	/// refresh is asynchronous, so the check reads the map from the previous completed fetch.
	/// </summary>
	public static void FacebookGetFriendsScores(Action<List<FacebookFriendScore>> _successAction = null, Action<int> _errorAction = null)
	{
		MassPack massPack = MassPack.Instance;
		
		massPack.eventsMassPackFacebookGetFriendsScoresSuccess_ = _successAction;
		massPack.eventsMassPackFacebookGetFriendsScoresError_ = _errorAction;

		if (!massPack.isFacebookInitialized_) {
			massPack.EventMassPackFacebookGetFriendsScoresError(0);
			return;
		}

		if (FB.IsLoggedIn == true) { 

			GetFacebookUserPermissions();

			if (IsFacebookUserPermission("user_friends")) {
				FB.API("/" + massPack.massPackConfig_.FacebookAppId_ + "/scores", Facebook.HttpMethod.GET, massPack._FBGetFriendsScoresCallback, null);
			} else {
				massPack.EventMassPackFacebookGetFriendsScoresError(10);
			}
		} else {
			massPack.EventMassPackFacebookGetFriendsScoresError(0);
		}
	}

	/// <summary>
	/// An error string raises 10 and unparseable text raises 40. A cancelled key raises 20, a
	/// request key means success, and neither key raises 30.
	/// </summary>
	void _FacebookInviteCallback(FBResult _result)
	{
		if (!String.IsNullOrEmpty(_result.Error))
		{
			QuaneRen.Log("Error Response:\n" + _result.Error);
			EventMassPackFacebookInviteError(10);
		}
		else
		{
			QuaneRen.Log("_FacebookInviteCallback Response:\n" + _result.Text);
			
			var dict = Json.Deserialize(_result.Text) as Dictionary<string, object>;
			if (dict == null) {
				EventMassPackFacebookInviteError(40);
				return;
			}
			var cancelledObject = QuaneRen.GetObjectFromDictionary(dict, "cancelled");
			var requestObject = QuaneRen.GetObjectFromDictionary(dict, "request");

			if (cancelledObject != null) {
				EventMassPackFacebookInviteError(20);
				return;
			} else if (requestObject != null) {
				EventMassPackFacebookInviteSuccess();
			} else {
				EventMassPackFacebookInviteError(30);
				return;
			}
			
		}
	}

	void FacebookInviteMessage(object _toObject, object _requestObject)
	{
		if (_toObject == null) {
			EventMassPackFacebookInviteError(40);
			return;
		}

		var toList = _toObject as List<object>;
		if (toList != null) {
			List<string> FriendList = new List<string>();
			foreach (object c in toList) {
				string _facebooId = string.Empty + c;
				if (!string.IsNullOrEmpty(_facebooId)) {
					FriendList.Add(_facebooId);
				}
			}
			if (FriendList.Count == 0) {
				EventMassPackFacebookInviteError(60);
			} else {
				FB.AppRequest(facebookMessageText_, FriendList.ToArray(), null, null, null, string.Empty, facebookTitleText_, _FacebookInviteCallbackMessage);
			}
		} else {
			EventMassPackFacebookInviteError(50);
		}
	}

	void _FacebookInviteCallbackMessage(FBResult _result)
	{
		if (!String.IsNullOrEmpty(_result.Error))
		{
			QuaneRen.Log("Error Response:\n" + _result.Error);
			EventMassPackFacebookInviteError(70);
		}
		else
		{
			EventMassPackFacebookInviteSuccess();
		}
	}

	void EventMassPackFacebookInviteSuccess()
	{
		if (eventsMassPackFacebookInviteSuccess_ != null)
		{
			eventsMassPackFacebookInviteSuccess_();
		}
	}
	
	void EventMassPackFacebookInviteError(int _errorCode)
	{
		if (eventsMassPackFacebookInviteError_ != null)
		{
			eventsMassPackFacebookInviteError_(_errorCode);
		}
	}

	/// <summary>
	/// Error 0 when not initialized or logged out. The title and message are stored, then an app
	/// request is sent with no preset recipients.
	/// </summary>
	public static void FacebookInvite(string _title, string _message, Action _successAction = null, Action<int> _errorAction = null)
	{
		MassPack massPack = MassPack.Instance;
		
		massPack.eventsMassPackFacebookInviteSuccess_ = _successAction;
		massPack.eventsMassPackFacebookInviteError_ = _errorAction;

		if (!massPack.isFacebookInitialized_) {
			massPack.EventMassPackFacebookInviteError(0);
			return;
		}

		if (FB.IsLoggedIn == true) { 
			massPack.facebookTitleText_ = _title;
			massPack.facebookMessageText_ = _message;

			FB.AppRequest(_message, null, null, null, null, string.Empty, _title, massPack._FacebookInviteCallback);
		} else {
			massPack.EventMassPackFacebookInviteError(0);
		}
	}

	void EventMassPackFacebookGetProfilePhotoSuccess(string _id, Texture _photo)
	{
		if (eventsMassPackFacebookGetProfilePhotoSuccess_ != null)
		{
			eventsMassPackFacebookGetProfilePhotoSuccess_(_id, _photo);
		}
	}
	
	void EventMassPackFacebookGetProfilePhotoError(string _id, int _errorCode)
	{
		if (eventsMassPackFacebookGetProfilePhotoError_ != null)
		{
			eventsMassPackFacebookGetProfilePhotoError_(_id, _errorCode);
		}
	}

	/// <summary>
	/// Error 0 when not initialized or when the id is empty. The result comes back through
	/// _FacebookGetProfilePhotoResult with the id passed along.
	/// </summary>
	public static void FacebookGetProfilePhoto(string _id, Action<string, Texture> _successAction = null, Action<string, int> _errorAction = null)
	{
		MassPack massPack = MassPack.Instance;
		
		massPack.eventsMassPackFacebookGetProfilePhotoSuccess_ = _successAction;
		massPack.eventsMassPackFacebookGetProfilePhotoError_ = _errorAction;

		if (!massPack.isFacebookInitialized_) {
			massPack.EventMassPackFacebookGetProfilePhotoError(_id, 0);
			return;
		}

		massPack._FacebookGetProfilePhoto(_id);
	}

	void _FacebookGetProfilePhoto(string _id)
	{
		string _url = FacebookGetProfilePhotoUrl(_id, "normal");
		if (string.IsNullOrEmpty(_url)) {
			EventMassPackFacebookGetProfilePhotoError(_id, 0);
			return;
		}
		
		WWW www = new WWW(_url);
		
		// The coroutine runs on this component, so deactivating its GameObject stops the download
		// and no callback follows.
		StartCoroutine(QuaneRen.WaitForRequest(www, _FacebookGetProfilePhotoResult, _id));
	}
	
	/// <summary>
	/// Error text gives 10, a texture gives success, and a response with no texture gives 20.
	/// </summary>
	void _FacebookGetProfilePhotoResult(FBResult _result, string _id)
	{
		if (!String.IsNullOrEmpty(_result.Error))
		{
			EventMassPackFacebookGetProfilePhotoError(_id, 10);
		} else if (_result.Texture != null) {
			EventMassPackFacebookGetProfilePhotoSuccess(_id, _result.Texture);
		} else {
			EventMassPackFacebookGetProfilePhotoError(_id, 20);
		}
	}

	public static bool IsFacebookUserPermission(string _permission)
	{
		return MassPack.Instance._IsFacebookUserPermission(_permission);
	}

	/// <summary>
	/// Missing permissions count as not granted.
	/// </summary>
	bool _IsFacebookUserPermission(string _permission)
	{
		bool isOK = false;
		if (userFacebookPermissions_.TryGetValue(_permission, out isOK))
		{
		return isOK;
		}
		return false;
	}

	public static void GetFacebookUserPermissions()
	{
		MassPack.Instance._GetFacebookUserPermissions();
	}

	/// <summary>
	/// Runs only when initialized and logged in. The response list replaces the whole map, entries
	/// missing a name or status are skipped, and any status other than "granted" is stored as
	/// false.
	/// </summary>
	void _GetFacebookUserPermissions()
	{
		if (!isFacebookInitialized_) {
			return;
		}
		if (FB.IsLoggedIn == true) { 
			// Get the latest permissions
			FB.API("/me/permissions", Facebook.HttpMethod.GET, delegate (FBResult result) {
				// Error check
				if (!String.IsNullOrEmpty(result.Error))
				{
					QuaneRen.Log("Error getting FB permissions: " + result.Error);
				}

				else
				{
					// No error
					QuaneRen.Log("Success getting FB permissions: " + result.Text);
					// Parse the JSON from string (result.Text) to dictionary
					var response = Json.Deserialize(result.Text) as Dictionary<string, object>;
					List<object> permList = response["data"] as List<object>;

					userFacebookPermissions_ = new Dictionary<string, bool>();

					// Iterate through each dictionary in the array and add
					foreach (object value in permList)
					{
						var permObj = value as Dictionary<string, object>;
						string permName     = QuaneRen.GetStringValueFromDictionary(permObj, "permission");
						string permStatus   = QuaneRen.GetStringValueFromDictionary(permObj, "status");

						// Make sure permissions and values are good
						if (String.IsNullOrEmpty(permName) ||
						    String.IsNullOrEmpty(permStatus))
						{
							continue;
						}

						// Add to dictionary (true/false reflects if its granted or not)
						else if (permStatus.Equals("granted"))
						{
							userFacebookPermissions_.Add(permName, true);
							
							QuaneRen.Log("Permission " + permName + " is granted.");
						}
						else
						{
							userFacebookPermissions_.Add(permName, false);
							QuaneRen.Log("Permission " + permName + " is failed.");
						}
					}
				}

			}, null);
		}
	}

	void InitializeChartboost()
	{
		if (massPackConfig_ != null) {
			InitializePlatformChartboost();
		}
	}

	/// <summary>
	/// Creates a Chartboost object under MassPack only when the scene has none, and marks it to
	/// survive scene loads.
	/// </summary>
	void CreateChartboostSingleton()
	{
		var sceneObjects = FindObjectsOfType(typeof(Chartboost)) as Chartboost[];
		// See if there even are any
		if (sceneObjects.Length == 0)
		{
			// Okay, create a new one
			var singleton = new GameObject(typeof(Chartboost).Name, new[] { typeof(Chartboost) });
			singleton.transform.SetParent(transform);
			DontDestroyOnLoad(singleton);
		}
	}

	/// <summary>
	/// Shared Chartboost location for all rewarded-video cache, check and show calls.
	/// </summary>
	static CBLocation chartboostFreeCoinsLocation_ = CBLocation.Default;

	void InitializePlatformChartboost()
	{
		if (!isChartboostAvailable())
		{
			return;
		}

		CreateChartboostSingleton();
	}

	bool isChartboostAvailable()
	{
		return massPackConfig_.isChartboostEnabled();
	}

	/// <summary>
	/// Does nothing while Chartboost is disabled. Otherwise it removes the handlers and adds them
	/// again, so every handler stays attached once.
	/// </summary>
	void OnEnableChartboost()
	{
		if (!isChartboostAvailable())
		{
			return;
		}

		RemoveChartboostListeners();
		AddChartboostListeners();
	}

	void OnDisableChartboost()
	{
		if (!isChartboostAvailable())
		{
			return;
		}
		
		RemoveChartboostListeners();
	}

	void AddChartboostListeners()
	{
		// Listen to all impression-related events
		Chartboost.didFailToLoadInterstitial += _Chartboost_didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial += _Chartboost_didDismissInterstitial;
		Chartboost.didCloseInterstitial += _Chartboost_didCloseInterstitial;
		Chartboost.didClickInterstitial += _Chartboost_didClickInterstitial;
		Chartboost.didCacheInterstitial += _Chartboost_didCacheInterstitial;
		Chartboost.shouldDisplayInterstitial += _Chartboost_shouldDisplayInterstitial;
		Chartboost.didDisplayInterstitial += _Chartboost_didDisplayInterstitial;

		// Listen to all ad-related events. There are not impression events for these scenarios.
		Chartboost.shouldDisplayMoreApps += _Chartboost_shouldDisplayMoreApps;
		
		// Listen to all rewarded video events
		Chartboost.didFailToLoadRewardedVideo += _Chartboost_didFailToLoadRewardedVideo;
		Chartboost.didCloseRewardedVideo += _Chartboost_didCloseRewardedVideo;
		Chartboost.didCacheRewardedVideo += _Chartboost_didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo += _Chartboost_shouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo += _Chartboost_didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo += _Chartboost_didDisplayRewardedVideo;
	}

	void RemoveChartboostListeners()
	{
		Chartboost.didFailToLoadInterstitial -= _Chartboost_didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial -= _Chartboost_didDismissInterstitial;
		Chartboost.didCloseInterstitial -= _Chartboost_didCloseInterstitial;
		Chartboost.didClickInterstitial -= _Chartboost_didClickInterstitial;
		Chartboost.didCacheInterstitial -= _Chartboost_didCacheInterstitial;
		Chartboost.shouldDisplayInterstitial -= _Chartboost_shouldDisplayInterstitial;
		Chartboost.didDisplayInterstitial -= _Chartboost_didDisplayInterstitial;

		Chartboost.shouldDisplayMoreApps -= _Chartboost_shouldDisplayMoreApps;
		
		Chartboost.didFailToLoadRewardedVideo -= _Chartboost_didFailToLoadRewardedVideo;
		Chartboost.didCloseRewardedVideo -= _Chartboost_didCloseRewardedVideo;
		Chartboost.didCacheRewardedVideo -= _Chartboost_didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo -= _Chartboost_shouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo -= _Chartboost_didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo -= _Chartboost_didDisplayRewardedVideo;
	}

	/// <summary>
	/// The mute flag makes the disable and enable calls pair up. Example: volume 0.8 is saved on
	/// display and set to 0 with timeScale 0. On close, 0.8 comes back and timeScale becomes 1,
	/// whatever it was before.
	/// </summary>
	bool chartboostMute_ = false;
	float chartboostMuteVolume_ = 0;

	void ChartboostEnableSound()
	{ 
		if (chartboostMute_) {
			chartboostMute_ = false;
			AudioListener.volume = chartboostMuteVolume_;
			Time.timeScale = 1f;
		}
	}

	void ChartboostDisableSound()
	{ 
		if (!chartboostMute_) {
			chartboostMuteVolume_ = AudioListener.volume;
			chartboostMute_ = true;
			AudioListener.volume = 0;
			Time.timeScale = 0f;
		}
	}

	/// <summary>
	/// Interstitial events are forwarded to MoPubBinding by location name, so the MoPub side
	/// receives Chartboost interstitial results.
	/// </summary>
	void _Chartboost_didFailToLoadInterstitial(CBLocation location, CBImpressionError error) {
		QuaneRen.Log(String.Format("_Chartboost_didFailToLoadInterstitial: {0} at location {1}", error, location));
		MoPub_Chartboost_didFailToLoadInterstitial(location.ToString());
	}

	void _Chartboost_didDismissInterstitial(CBLocation location) {
		ChartboostEnableSound();
		QuaneRen.Log("_Chartboost_didDismissInterstitial: " + location);
		MoPub_Chartboost_didDismissInterstitial(location.ToString());
	}

	void _Chartboost_didCloseInterstitial(CBLocation location) {
		QuaneRen.Log("_Chartboost_didCloseInterstitial: " + location);
	}

	void _Chartboost_didClickInterstitial(CBLocation location) {
		QuaneRen.Log("_Chartboost_didClickInterstitial: " + location);
		MoPub_Chartboost_didClickInterstitial(location.ToString());
	}

	void _Chartboost_didCacheInterstitial(CBLocation location) {
		QuaneRen.Log("_Chartboost_didCacheInterstitial: " + location);
		MoPub_Chartboost_didCacheInterstitial(location.ToString());
	}

	/// <summary>
	/// Always allows display. The rewarded and more-apps hooks below do the same.
	/// </summary>
	bool _Chartboost_shouldDisplayInterstitial(CBLocation location) {
		QuaneRen.Log("_Chartboost_shouldDisplayInterstitial: " + location);
		return true;
	}

	void _Chartboost_didDisplayInterstitial(CBLocation location) {
		ChartboostDisableSound();
		QuaneRen.Log("_Chartboost_didDisplayInterstitial: " + location);
		MoPub_Chartboost_didDisplayInterstitial(location.ToString());
	}

	bool _Chartboost_shouldDisplayMoreApps(CBLocation location) {
		QuaneRen.Log(String.Format("_Chartboost_shouldDisplayMoreApps at location: {0}", location));
		return true;
	}

	/// <summary>
	/// Resets to NOT_LOADED without raising an error to the caller. The next show or initialize
	/// call re-caches.
	/// </summary>
	void _Chartboost_didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error) {
		QuaneRen.Log(String.Format("_Chartboost_didFailToLoadRewardedVideo: {0} at location {1}", error, location));
		chartboostFreeCoinsState_ = FreeCoinsState.NOT_LOADED;
	}

	/// <summary>
	/// Restores sound, marks the ad NOT_LOADED, re-initializes every provider (which clears the
	/// stored initialize callbacks), counts the watch and raises close code 10.
	/// </summary>
	void _Chartboost_didCloseRewardedVideo(CBLocation location) {
		QuaneRen.Log("_Chartboost_didCloseRewardedVideo: " + location);
		ChartboostEnableSound();
		chartboostFreeCoinsState_ = FreeCoinsState.NOT_LOADED;
		FreeCoinsInitialize();
		freeCoinsAdWatched(FreeCoinsType.CHARTBOOST);
		EventMassPackFreeCoinsShowClose(10);
	}

	/// <summary>
	/// Keeps SHOWING when a cache arrives during playback, so the state does not read LOADED while
	/// the video is open.
	/// </summary>
	void _Chartboost_didCacheRewardedVideo(CBLocation location) {
		QuaneRen.Log("_Chartboost_didCacheRewardedVideo: " + location);
		if (chartboostFreeCoinsState_ != FreeCoinsState.SHOWING) {
			chartboostFreeCoinsState_ = FreeCoinsState.LOADED;
		}
	}

	bool _Chartboost_shouldDisplayRewardedVideo(CBLocation location) {
		QuaneRen.Log("_Chartboost_shouldDisplayRewardedVideo: " + location);
		return true;
	}

	/// <summary>
	/// The reward amount from Chartboost is passed straight to the success callback and restarts
	/// the interstitial interval.
	/// </summary>
	void _Chartboost_didCompleteRewardedVideo(CBLocation location, int reward) {
		ResetMopubInterstitialAdLastShowTime();
		QuaneRen.Log(String.Format("_Chartboost_didCompleteRewardedVideo: reward {0} at location {1}", reward, location));
		EventMassPackFreeCoinsShowSuccess(reward);
	}

	void _Chartboost_didDisplayRewardedVideo(CBLocation location) {
		ChartboostDisableSound();
		QuaneRen.Log("_Chartboost_didDisplayRewardedVideo: " + location);
		chartboostFreeCoinsState_ = FreeCoinsState.SHOWING;
	}

	/// <summary>
	/// If the interstitial is already cached, MoPub is told at once. Otherwise a cache request
	/// starts, and the cache event reports it later.
	/// </summary>
	public void MoPub_Chartboost_LoadInterstitial(string _location)
	{
		if (Chartboost.hasInterstitial(CBLocation.locationFromName(_location))) {
			MoPub_Chartboost_didCacheInterstitial(_location);
		} else {
			Chartboost.cacheInterstitial(CBLocation.locationFromName(_location));
		}
	}
	
	/// <summary>
	/// Shows only a cached interstitial. Otherwise MoPub receives a failure for that location.
	/// </summary>
	public void MoPub_Chartboost_ShowInterstitial(string _location) {
		if (Chartboost.hasInterstitial(CBLocation.locationFromName(_location))) {
			Chartboost.showInterstitial(CBLocation.locationFromName(_location));
		} else {
			MoPub_Chartboost_didFailToLoadInterstitial(_location);
		}
	}

	void MoPub_Chartboost_didCacheInterstitial(string location)
	{
		MoPubBinding.MoPub_Chartboost_didCacheInterstitial(location);
	}
	
	void MoPub_Chartboost_didFailToLoadInterstitial(string location)
	{
		MoPubBinding.MoPub_Chartboost_didFailToLoadInterstitial(location);
	}
	
	void MoPub_Chartboost_didDismissInterstitial(string location)
	{
		MoPubBinding.MoPub_Chartboost_didDismissInterstitial(location);
	}
	
	void MoPub_Chartboost_didClickInterstitial(string location)
	{
		MoPubBinding.MoPub_Chartboost_didClickInterstitial(location);
	}
	
	void MoPub_Chartboost_didDisplayInterstitial(string location)
	{
		MoPubBinding.MoPub_Chartboost_didDisplayInterstitial(location);
	}

	/// <summary>
	/// Returns true only when it starts a new cache request. A video that is already cached moves
	/// the state straight to LOADED and returns false, and LOADING or LOADED states are left as
	/// they are.
	/// </summary>
	public static bool ChartboostFreeCoinsInitialize()
	{
		MassPack massPack = MassPack.Instance;
		
		if (massPack.isChartboostAvailable()) {
			switch (massPack.chartboostFreeCoinsState_) {
			case FreeCoinsState.NOT_LOADED:
			case FreeCoinsState.SHOWING:
				QuaneRen.Log("Chartboost.cacheRewardedVideo CBLocation.Default");
				if (Chartboost.hasRewardedVideo(chartboostFreeCoinsLocation_))
				{
					massPack.chartboostFreeCoinsState_ = FreeCoinsState.LOADED;
					return false;
				}
				massPack.chartboostFreeCoinsState_ = FreeCoinsState.LOADING;
				Chartboost.cacheRewardedVideo(chartboostFreeCoinsLocation_);
				return true;
			case FreeCoinsState.LOADING:
				QuaneRen.Log("ChartboostFreeCoinsInitialize FreeCoinsState.LOADING");
				return false;
			case FreeCoinsState.LOADED:
				QuaneRen.Log("ChartboostFreeCoinsInitialize FreeCoinsState.LOADED");
				return false;
			}
		} else {
			QuaneRen.Log("ChartboostFreeCoinsInitialize !isChartboostAvailable");
		}
		return false;
	}
	
	/// <summary>
	/// Plays only from LOADED with a cached video. LOADED without a cached video returns false and
	/// keeps the state. NOT_LOADED or SHOWING re-initializes every provider.
	/// </summary>
	public static bool ChartboostFreeCoinsShow()
	{
		MassPack massPack = MassPack.Instance;

		if (!massPack.isChartboostAvailable()) {
			QuaneRen.Log("ChartboostFreeCoinsShow !isChartboostAvailable");
			return false;
		}

		if (massPack.chartboostFreeCoinsState_ == FreeCoinsState.LOADED) {
			if (Chartboost.hasRewardedVideo(chartboostFreeCoinsLocation_)) {
				Chartboost.showRewardedVideo(chartboostFreeCoinsLocation_);
				QuaneRen.Log("ChartboostFreeCoinsShow showRewardedVideo");
				return true;		
			} else {
				QuaneRen.Log("ChartboostFreeCoinsShow !hasRewardedVideo");
			}
		} else if (massPack.chartboostFreeCoinsState_ == FreeCoinsState.SHOWING || massPack.chartboostFreeCoinsState_ == FreeCoinsState.NOT_LOADED) {
			QuaneRen.Log("ChartboostFreeCoinsShow initialize again");
			FreeCoinsInitialize();
		} else {
			QuaneRen.Log("ChartboostFreeCoinsShow FreeCoinsState.LOADING");
		}

		return false;
	}


	void InitializeUnityAds()
	{
		if (massPackConfig_ != null) {
			InitializePlatformUnityAds();
		}
	}

	/// <summary>
	/// Unity Ads is initialized with the platform's app id and test mode off.
	/// </summary>
	void InitializePlatformUnityAds()
	{
		if (!isUnityAdsAvailable())
		{
			return;
		}

		Advertisement.allowPrecache = true;
		Advertisement.Initialize(massPackConfig_.GetUnityAdsAppId(deviceData_.platform_), false);
	}
	
	/// <summary>
	/// Requires both SDK support on this platform and the config switch.
	/// </summary>
	bool isUnityAdsAvailable()
	{
		return Advertisement.isSupported && massPackConfig_.isUnityAdsEnabled();
	}
	
	void OnEnableUnityAds()
	{
		if (!isUnityAdsAvailable())
		{
			return;
		}

	}
	
	void OnDisableUnityAds()
	{
		if (!isUnityAdsAvailable())
		{
			return;
		}

	}

	/// <summary>
	/// Pays only when the reward text is non-empty, the video was not skipped and the parsed value
	/// is positive. For example "25" gives 25 coins, while a skipped video or "0" gives nothing.
	/// </summary>
	void _unityAdsVideoCompletedWithReward(string rewardText, bool _skipped)
	{
		QuaneRen.Log("unityAdsVideoCompletedWithReward rewardText: " + rewardText);
		if (string.IsNullOrEmpty(rewardText)) {
		} else {
			if (!_skipped) {
				int _freeCoinsCount = QuaneRen.GetIntValueFromString(rewardText);
				if (_freeCoinsCount > 0) {
					ResetMopubInterstitialAdLastShowTime();
					EventMassPackFreeCoinsShowSuccess(_freeCoinsCount);
				}
			}
		}
	}

	/// <summary>
	/// Location of the last Unity Ads interstitial, used when its dismissal is reported.
	/// </summary>
	string lastUnityAdsInterstitialLocation_ = string.Empty;

	/// <summary>
	/// Called by InvokeRepeating while an interstitial plays. The first poll that finds no ad
	/// showing reports the dismissal.
	/// </summary>
	public void UnityAdsInterstitialHackCheckIsShowing() {
		if (!Advertisement.isShowing) {
			UnityAdsInterstitialStopHack();
		}
	}

	/// <summary>
	/// Polling starts after 0.5 seconds and repeats every 0.1 seconds. CancelInvoke first stops any
	/// poll that is still running.
	/// </summary>
	void UnityAdsInterstitialStartHack(string _location)
	{
		lastUnityAdsInterstitialLocation_ = _location;
		QuaneRen.Log("UnityAdsInterstitialStartHack");
		CancelInvoke("UnityAdsInterstitialHackCheckIsShowing");
		InvokeRepeating("UnityAdsInterstitialHackCheckIsShowing", 0.5f, 0.1f);	
	}
	
	void UnityAdsInterstitialStopHack()
	{
		MoPub_UnityAds_didDismissInterstitial(lastUnityAdsInterstitialLocation_);
		QuaneRen.Log("UnityAdsInterstitialStopHack");
		CancelInvoke("UnityAdsInterstitialHackCheckIsShowing");
	}

	/// <summary>
	/// Shows the placement if it is ready. Dismissal is reported by whichever comes first, the
	/// result callback or the poll. An unready placement reports a load failure to MoPub.
	/// </summary>
	public void MoPub_UnityAds_ShowInterstitial(string _location)
	{
		if (Advertisement.isReady(_location)) {
			QuaneRen.Log("UnityAdsFreeCoinsShow iAdvertisement.isReady");
			UnityAdsInterstitialStartHack(_location);
			Advertisement.Show(_location, new ShowOptions {
				pause = true,
				resultCallback = result => {
					UnityAdsInterstitialStopHack();
				}
			});
		} else {
			MoPub_UnityAds_didFailToLoadInterstitial(_location);
			QuaneRen.Log("UnityAdsFreeCoinsShow !iAdvertisement.isReady");
		}
	}

	void MoPub_UnityAds_didFailToLoadInterstitial(string location)
	{
		MoPubBinding.MoPub_UnityAds_didFailToLoadInterstitial(location);
	}
	
	void MoPub_UnityAds_didDismissInterstitial(string location)
	{
		MoPubBinding.MoPub_UnityAds_didDismissInterstitial(location);
	}

	/// <summary>
	/// Moves NOT_LOADED or SHOWING straight to LOADED without any SDK call, and returns true only
	/// then. Readiness is checked at show time through Advertisement.isReady.
	/// </summary>
	public static bool UnityAdsFreeCoinsInitialize()
	{
		MassPack massPack = MassPack.Instance;
		
		if (massPack.isUnityAdsAvailable()) {
			switch (massPack.unityAdsFreeCoinsState_) {
			case FreeCoinsState.NOT_LOADED:
			case FreeCoinsState.SHOWING:
				massPack.unityAdsFreeCoinsState_ = FreeCoinsState.LOADED;
				return true;
			case FreeCoinsState.LOADING:
				QuaneRen.Log("UnityAdsFreeCoinsInitialize FreeCoinsState.LOADING");
				return false;
			case FreeCoinsState.LOADED:
				QuaneRen.Log("UnityAdsFreeCoinsInitialize FreeCoinsState.LOADED");
				return false;
			}
		} else {
			QuaneRen.Log("UnityAdsFreeCoinsInitialize !isChartboostAvailable");
		}
		return false;
	}

	void OnApplicationPauseUnityAds(bool paused)
	{
		if (paused)
		{
			
		}
		else
		{

		}
	}

	void OnApplicationFocusUnityAds(bool focus)
	{

	}

	/// <summary>
	/// When the ad is no longer showing, it counts the watch, raises close code 20 and stops
	/// polling. While the ad shows it only logs.
	/// </summary>
	public void UnityAdsHackCheckIsShowing()
	{
		if (!Advertisement.isShowing) {
			freeCoinsAdWatched(FreeCoinsType.UNITY_ADS);
			EventMassPackFreeCoinsShowClose(20);
			UnityAdsStopHack();
			QuaneRen.Log("UnityAdsHackCheckIsShowing !Advertisement.isShowing");
		} else {
			QuaneRen.Log("UnityAdsHackCheckIsShowing Advertisement.isShowing");
		}
	}
	
	/// <summary>
	/// The reward handler is attached only while an ad plays, and UnityAdsStopHack removes it.
	/// </summary>
	void UnityAdsStartHack()
	{
		UnityAds.OnVideoCompleted += _unityAdsVideoCompletedWithReward;
		QuaneRen.Log("UnityAdsStartHack");
		CancelInvoke("UnityAdsHackCheckIsShowing");
		InvokeRepeating("UnityAdsHackCheckIsShowing", 0.5f, 0.1f);	
	}
	
	void UnityAdsStopHack()
	{
		UnityAds.OnVideoCompleted -= _unityAdsVideoCompletedWithReward;
		QuaneRen.Log("UnityAdsStopHack");
		CancelInvoke("UnityAdsHackCheckIsShowing");
	}

	/// <summary>
	/// Needs Unity Ads available, a reward placement id for the platform, LOADED state and a ready
	/// placement. The state stays LOADED after showing, and coins arrive through
	/// _unityAdsVideoCompletedWithReward.
	/// </summary>
	public static bool UnityAdsFreeCoinsShow()
	{
		MassPack _massPack = MassPack.Instance;
		
		if (!_massPack.isUnityAdsAvailable()) {
			QuaneRen.Log("UnityAdsFreeCoinsShow !isUnityAdsAvailable");
			return false;
		}
		
		string _unityAdsRewardId = _massPack.massPackConfig_.GetUnityAdsRewardAdId(_massPack.deviceData_.platform_);
		if (string.IsNullOrEmpty(_unityAdsRewardId)) {
			QuaneRen.Log("UnityAdsFreeCoinsShow _unityAdsRewardId == null");
			return false;
		}
		
		if (_massPack.unityAdsFreeCoinsState_ == FreeCoinsState.LOADED) {
			if (Advertisement.isReady(_unityAdsRewardId)) {
				QuaneRen.Log("UnityAdsFreeCoinsShow iAdvertisement.isReady");
				_massPack.UnityAdsStartHack();
				Advertisement.Show(_unityAdsRewardId, new ShowOptions {
					pause = true,
					resultCallback = result => {
						_massPack.UnityAdsStopHack();
						_massPack.freeCoinsAdWatched(FreeCoinsType.UNITY_ADS);
						_massPack.EventMassPackFreeCoinsShowClose(20);
						QuaneRen.Log("Advertisement.Show: " + result.ToString());
					}
				});
				return true;
			} else {
				QuaneRen.Log("UnityAdsFreeCoinsShow !iAdvertisement.isReady");
			}
		} else if (_massPack.unityAdsFreeCoinsState_ == FreeCoinsState.SHOWING || _massPack.unityAdsFreeCoinsState_ == FreeCoinsState.NOT_LOADED) {
			QuaneRen.Log("UnityAdsFreeCoinsShow initialize again");
			FreeCoinsInitialize();
		} else {
			QuaneRen.Log("UnityAdsFreeCoinsShow FreeCoinsState.LOADING");
		}
		return false;
	}

	void InitializeTapjoy()
	{
		if (massPackConfig_ != null) {
			InitializePlatformTapjoy();
		}
	}
	
	/// <summary>
	/// Creates a TapjoyPlugin object under MassPack when the scene has none, and marks it to
	/// survive scene loads.
	/// </summary>
	void CreateTapjoySingleton()
	{
		var sceneObjects = FindObjectsOfType(typeof(TapjoyPlugin)) as TapjoyPlugin[];
		// See if there even are any
		if (sceneObjects.Length == 0)
		{
			// Okay, create a new one
			var singleton = new GameObject(typeof(TapjoyPlugin).Name, new[] { typeof(TapjoyPlugin) });
			singleton.transform.SetParent(transform);
			DontDestroyOnLoad(singleton);
		}
	}

	/// <summary>
	/// Logging flag key for each OS. The connect flags use the one matching the runtime platform.
	/// </summary>
	private static string TAPJOY_ENABLE_LOGGING_IOS = "TJC_OPTION_ENABLE_LOGGING";
	private static string TAPJOY_ENABLE_LOGGING_ANDROID = "enable_logging";
	
	/// <summary>
	/// Sets LOADING before connecting, so TapjoyFreeCoinsInitialize returns false while the connect
	/// is pending. The connect handlers later set LOADED or NOT_LOADED.
	/// </summary>
	void InitializePlatformTapjoy()
	{
		if (!isTapjoyAvailable())
		{
			return;
		}
		
		CreateTapjoySingleton();
		
		if (Application.platform == RuntimePlatform.Android)
		{
			// Attaches the current thread to the JVM before the Android Tapjoy calls.
			AndroidJNI.AttachCurrentThread();
		}
		
		Dictionary<string, object> connectFlags = new Dictionary<string, object>();
		
		if (Application.platform == RuntimePlatform.Android)
		{
			connectFlags.Add(TAPJOY_ENABLE_LOGGING_ANDROID, true);
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			connectFlags.Add(TAPJOY_ENABLE_LOGGING_IOS, true);
			connectFlags.Add("TJC_OPTION_COLLECT_MAC_ADDRESS", "1");
		}

		tapjoyFreeCoinsState_ = FreeCoinsState.LOADING;

		TapjoyPlugin.RequestTapjoyConnect(massPackConfig_.GetTapjoyAppId(deviceData_.platform_), massPackConfig_.GetTapjoyAppSecret(deviceData_.platform_), connectFlags);
	}
	
	bool isTapjoyAvailable()
	{
		return massPackConfig_.isTapjoyEnabled();
	}
	
	void OnEnableTapjoy()
	{
		if (!isTapjoyAvailable())
		{
			return;
		}
		
		RemoveTapjoyListeners();
		AddTapjoyListeners();
	}
	
	void OnDisableTapjoy()
	{
		if (!isTapjoyAvailable())
		{
			return;
		}
		
		RemoveTapjoyListeners();
	}
	
	void AddTapjoyListeners()
	{
		TapjoyPlugin.connectCallSucceeded += _Tapjoy_HandleTapjoyConnectSuccess;
		TapjoyPlugin.connectCallFailed += _Tapjoy_HandleTapjoyConnectFailed;
		TapjoyPlugin.getTapPointsSucceeded += _Tapjoy_HandleGetTapPointsSucceeded;
		TapjoyPlugin.getTapPointsFailed += _Tapjoy_HandleGetTapPointsFailed;
		TapjoyPlugin.spendTapPointsSucceeded += _Tapjoy_HandleSpendTapPointsSucceeded;
		TapjoyPlugin.spendTapPointsFailed += _Tapjoy_HandleSpendTapPointsFailed;
		TapjoyPlugin.awardTapPointsSucceeded += _Tapjoy_HandleAwardTapPointsSucceeded;
		TapjoyPlugin.awardTapPointsFailed += _Tapjoy_HandleAwardTapPointsFailed;
		TapjoyPlugin.tapPointsEarned += _Tapjoy_HandleTapPointsEarned;
		TapjoyPlugin.getFullScreenAdSucceeded += _Tapjoy_HandleGetFullScreenAdSucceeded;
		TapjoyPlugin.getFullScreenAdFailed += _Tapjoy_HandleGetFullScreenAdFailed;
		TapjoyPlugin.videoAdStarted += _Tapjoy_HandleVideoAdStarted;
		TapjoyPlugin.videoAdFailed += _Tapjoy_HandleVideoAdFailed;
		TapjoyPlugin.videoAdCompleted += _Tapjoy_HandleVideoAdCompleted;
		TapjoyPlugin.viewOpened += _Tapjoy_HandleViewOpened;
		TapjoyPlugin.viewClosed += _Tapjoy_HandleViewClosed;
		TapjoyPlugin.showOffersFailed += _Tapjoy_HandleShowOffersFailed;
	}
	
	void RemoveTapjoyListeners()
	{
		TapjoyPlugin.connectCallSucceeded -= _Tapjoy_HandleTapjoyConnectSuccess;
		TapjoyPlugin.connectCallFailed -= _Tapjoy_HandleTapjoyConnectFailed;
		TapjoyPlugin.getTapPointsSucceeded -= _Tapjoy_HandleGetTapPointsSucceeded;
		TapjoyPlugin.getTapPointsFailed -= _Tapjoy_HandleGetTapPointsFailed;
		TapjoyPlugin.spendTapPointsSucceeded -= _Tapjoy_HandleSpendTapPointsSucceeded;
		TapjoyPlugin.spendTapPointsFailed -= _Tapjoy_HandleSpendTapPointsFailed;
		TapjoyPlugin.awardTapPointsSucceeded -= _Tapjoy_HandleAwardTapPointsSucceeded;
		TapjoyPlugin.awardTapPointsFailed -= _Tapjoy_HandleAwardTapPointsFailed;
		TapjoyPlugin.tapPointsEarned -= _Tapjoy_HandleTapPointsEarned;
		TapjoyPlugin.getFullScreenAdSucceeded -= _Tapjoy_HandleGetFullScreenAdSucceeded;
		TapjoyPlugin.getFullScreenAdFailed -= _Tapjoy_HandleGetFullScreenAdFailed;
		TapjoyPlugin.videoAdStarted -= _Tapjoy_HandleVideoAdStarted;
		TapjoyPlugin.videoAdFailed -= _Tapjoy_HandleVideoAdFailed;
		TapjoyPlugin.videoAdCompleted -= _Tapjoy_HandleVideoAdCompleted;
		TapjoyPlugin.viewOpened -= _Tapjoy_HandleViewOpened;
		TapjoyPlugin.viewClosed -= _Tapjoy_HandleViewClosed;
		TapjoyPlugin.showOffersFailed -= _Tapjoy_HandleShowOffersFailed;
	}
	
	/// <summary>
	/// Same save-and-restore pairing as Chartboost, but the time scale is left alone.
	/// </summary>
	bool tapjoyMute_ = false;
	float tapjoyMuteVolume_ = 0;
	
	void TapjoyEnableSound()
	{ 
		if (tapjoyMute_) {
			tapjoyMute_ = false;
			AudioListener.volume = tapjoyMuteVolume_;
		}
	}
	
	void TapjoyDisableSound()
	{ 
		if (!tapjoyMute_) {
			tapjoyMuteVolume_ = AudioListener.volume;
			tapjoyMute_ = true;
			AudioListener.volume = 0;
		}
	}

	//////////////////////////////////////////////////////////////
	// Tapjoy Event Callbacks
	//////////////////////////////////////////////////////////////

	public void  _Tapjoy_HandleTapjoyConnectSuccess()
	{
		// A successful connect enables the offer wall by marking Tapjoy LOADED.
		QuaneRen.Log("C#: _Tapjoy_HandleTapjoyConnectSuccess");
		tapjoyFreeCoinsState_ = FreeCoinsState.LOADED;
	}
	
	/// <summary>
	/// A failed connect returns the state to NOT_LOADED, so the next initialize reconnects.
	/// </summary>
	public void  _Tapjoy_HandleTapjoyConnectFailed()
	{
		QuaneRen.Log("C#: _Tapjoy_HandleTapjoyConnectFailed");
		tapjoyFreeCoinsState_ = FreeCoinsState.NOT_LOADED;
	}
	
	/// <summary>
	/// Last positive point balance that was fetched. A view close queries the balance, a positive
	/// balance is spent in full, and the spend success reports that amount as coins, for example 50
	/// points give success(50).
	/// </summary>
	int tapjoyPointsToSpend_ = 0;

	void _Tapjoy_HandleGetTapPointsSucceeded(int points)
	{
		QuaneRen.Log("C#: _Tapjoy_HandleGetTapPointsSucceeded: " + points);
		if (points > 0) {
			tapjoyPointsToSpend_ = points;
			TapjoyPlugin.SpendTapPoints(points);
		}
	}
	
	public void  _Tapjoy_HandleGetTapPointsFailed () 
	{
		QuaneRen.Log("C#: _Tapjoy_HandleGetTapPointsFailed");
	}
	
	public void  _Tapjoy_HandleSpendTapPointsSucceeded (int points)
	{
		QuaneRen.Log("C#: _Tapjoy_HandleSpendTapPointsSucceeded: " + points + " Total TapPoints: " + TapjoyPlugin.QueryTapPoints() + " tapjoyPointsToSpend_: " + tapjoyPointsToSpend_);
		if (tapjoyPointsToSpend_ > 0) {
			EventMassPackFreeCoinsShowSuccess(tapjoyPointsToSpend_);
		}
	}
	
	public void  _Tapjoy_HandleSpendTapPointsFailed () 
	{
		QuaneRen.Log("C#: _Tapjoy_HandleSpendTapPointsFailed");
	}
	
	public void  _Tapjoy_HandleAwardTapPointsSucceeded () 
	{
		QuaneRen.Log("C#: _Tapjoy_HandleAwardTapPointsSucceeded Total TapPoints: " + TapjoyPlugin.QueryTapPoints());
	}
	
	public void  _Tapjoy_HandleAwardTapPointsFailed () 
	{
		QuaneRen.Log("C#: _Tapjoy_HandleAwardTapPointsFailed");
	}
	
	public void  _Tapjoy_HandleTapPointsEarned (int points)
	{
		QuaneRen.Log("C#: _Tapjoy_CurrencyEarned: " + points);
	}
	
	public void  _Tapjoy_HandleGetFullScreenAdSucceeded () 
	{
		QuaneRen.Log("C#: _Tapjoy_HandleGetFullScreenAdSucceeded");
	}
	
	public void  _Tapjoy_HandleGetFullScreenAdFailed () 
	{
		QuaneRen.Log("C#: _Tapjoy_HandleGetFullScreenAdFailed");
	}
	
	public void _Tapjoy_HandleVideoAdStarted()
	{
		QuaneRen.Log("C#: _Tapjoy_HandleVideoAdStarted");
	}
	
	public void _Tapjoy_HandleVideoAdFailed()
	{
		QuaneRen.Log("C#: _Tapjoy_HandleVideoAdFailed");
	}
	
	public void _Tapjoy_HandleVideoAdCompleted() 
	{
		QuaneRen.Log("C#: _Tapjoy_HandleVideoAdCompleted");
	}
	
	public void  _Tapjoy_HandleViewOpened(TapjoyViewType viewType)
	{
		QuaneRen.Log("C#: _Tapjoy_HandleViewOpened");
		TapjoyDisableSound();
	}
	
	/// <summary>
	/// Restores sound, queries the point balance to start the spend chain, and raises close code
	/// 30. The watch counter ignores Tapjoy.
	/// </summary>
	public void  _Tapjoy_HandleViewClosed(TapjoyViewType viewType)
	{
		TapjoyEnableSound();
		QuaneRen.Log("C#: _Tapjoy_HandleViewClosed");
		TapjoyPlugin.GetTapPoints();
		freeCoinsAdWatched(FreeCoinsType.TAPJOY);
		EventMassPackFreeCoinsShowClose(30);
	}
	
	/// <summary>
	/// Reports error -1 to the free-coins error callback.
	/// </summary>
	public void  _Tapjoy_HandleShowOffersFailed()
	{
		QuaneRen.Log("C#: _Tapjoy_HandleShowOffersFailed");
		EventMassPackFreeCoinsShowError(-1);
	}

	/// <summary>
	/// NOT_LOADED reconnects through InitializeTapjoy and returns true. SHOWING returns true with
	/// no action, and LOADING or LOADED return false.
	/// </summary>
	public static bool TapjoyFreeCoinsInitialize()
	{
		MassPack massPack = MassPack.Instance;
		
		if (massPack.isTapjoyAvailable()) {
			switch (massPack.tapjoyFreeCoinsState_) {
				case FreeCoinsState.NOT_LOADED:
				massPack.InitializeTapjoy();
				return true;
				case FreeCoinsState.SHOWING:
				return true;
				case FreeCoinsState.LOADING:
				QuaneRen.Log("TapjoyFreeCoinsInitialize FreeCoinsState.LOADING");
				return false;
				case FreeCoinsState.LOADED:
				QuaneRen.Log("TapjoyFreeCoinsInitialize FreeCoinsState.LOADED");
				return false;
			}
		} else {
			QuaneRen.Log("TapjoyFreeCoinsInitialize !isTapjoyAvailable");
		}
		return false;
	}

	/// <summary>
	/// Opens the offer wall only from LOADED and leaves the state unchanged, so it can be opened
	/// again. NOT_LOADED or SHOWING re-initializes the providers.
	/// </summary>
	public static bool TapjoyFreeCoinsShow()
	{
		MassPack massPack = MassPack.Instance;

		if (!massPack.isTapjoyAvailable()) {
			QuaneRen.Log("TapjoyFreeCoinsShow !isTapjoyAvailable");
			return false;
		}
		
		if (massPack.tapjoyFreeCoinsState_ == FreeCoinsState.LOADED) {
			TapjoyPlugin.ShowOffers();
			return true;
		} else if (massPack.tapjoyFreeCoinsState_ == FreeCoinsState.SHOWING || massPack.tapjoyFreeCoinsState_ == FreeCoinsState.NOT_LOADED) {
			QuaneRen.Log("TapjoyFreeCoinsShow initialize again");
			FreeCoinsInitialize();
		} else {
			QuaneRen.Log("TapjoyFreeCoinsShow FreeCoinsState.LOADING");
		}
		return false;
	}

	/// <summary>
	/// The config maps a logical action id to this platform's Tapjoy id. An empty result is only
	/// logged and nothing is sent.
	/// </summary>
	void _TapjoyPayPerEngagmentAction(string _actionId)
	{
		if (!isTapjoyAvailable()) {
			QuaneRen.Log("_TapjoyPayPerEngagmentAction isTapjoyAvailable not");
			return;
		}

		string _tapjoyActionId = massPackConfig_.GetTapjoyActionId(_actionId, deviceData_.platform_);
		if (string.IsNullOrEmpty(_tapjoyActionId)) {
			QuaneRen.Log("_TapjoyPayPerEngagmentAction _tapjoyActionId is null");
			return;
		}
		QuaneRen.Log("_TapjoyPayPerEngagmentAction _tapjoyActionId: " + _tapjoyActionId);
		TapjoyPlugin.ActionComplete(_tapjoyActionId);
	}

	public static void PayPerEngagmentAction(string _actionId)
	{
		MassPack massPack = MassPack.Instance;
		massPack._TapjoyPayPerEngagmentAction(_actionId);
	}

	void EventMassPackDownloadAssetBundleSuccess(string _url, AssetBundle _assetBundle)
	{
		if (eventsMassPackDownloadAssetBundleSuccess_ != null)
		{
			eventsMassPackDownloadAssetBundleSuccess_(_url, _assetBundle);
		}
	}

	void EventMassPackDownloadAssetBundleError(string _url, int _errorCode)
	{
		if (eventsMassPackDownloadAssetBundleError_ != null)
		{
			eventsMassPackDownloadAssetBundleError_(_url, _errorCode);
		}
	}

	void EventMassPackDownloadAssetBundleProgress(string _url, float _progress)
	{
		if (eventsMassPackDownloadAssetBundleProgress_ != null)
		{
			eventsMassPackDownloadAssetBundleProgress_(_url, _progress);
		}
	}

	/// <summary>
	/// Replaces the download callbacks. The patcher passes its own handlers here, so a direct call
	/// during a patcher run takes over that run's callbacks.
	/// </summary>
	public static void DownloadAssetBundle(string _url, int _version, Action<string, AssetBundle> _successAction = null, Action<string, int> _errorAction = null, Action<string, float> _progressAction = null)
	{
		MassPack massPack = MassPack.Instance;
		
		massPack.eventsMassPackDownloadAssetBundleSuccess_ = _successAction;
		massPack.eventsMassPackDownloadAssetBundleError_ = _errorAction;
		massPack.eventsMassPackDownloadAssetBundleProgress_ = _progressAction;

		massPack.StartCoroutine(massPack._DownloadAssetBundle(_url, _version));
	}

	/// <summary>
	/// Error 0 for an empty url. The coroutine waits for the cache, then uses
	/// LoadFromCacheOrDownload, which serves the cached copy when the version matches. Progress is
	/// reported each frame, a download error raises 10 and a missing bundle raises 20.
	/// </summary>
	IEnumerator _DownloadAssetBundle(string _url, int _version)
	{
		if (string.IsNullOrEmpty(_url)) {
			EventMassPackDownloadAssetBundleError(_url, 0);
			yield break;
		}

		while (!Caching.ready) {
			yield return null;
		}

		var download = WWW.LoadFromCacheOrDownload(_url, _version);

		while (!download.isDone) { 
			EventMassPackDownloadAssetBundleProgress(_url, download.progress);
			yield return null;
		}
		if (!String.IsNullOrEmpty(download.error)) {
			EventMassPackDownloadAssetBundleError(_url, 10);
			yield break;
		}

		// A final progress of 1 is sent before success, because the frame loop stops reporting
		// once isDone is true.
		EventMassPackDownloadAssetBundleProgress(_url, 1f);
		AssetBundle assetBundle = download.assetBundle;
		if (assetBundle == null) {
			EventMassPackDownloadAssetBundleError(_url, 20);
			yield break;
		}
		EventMassPackDownloadAssetBundleSuccess(_url, null);
		// Unload(false) releases the bundle but leaves loaded objects alive. The downloaded
		// version stays in the cache for PatcherResourcesLoad.
		assetBundle.Unload(false);
	}

	void EventMassPackLoadAssetBundleSuccess(string _url, List<UnityEngine.Object> _assetBundleObjects)
	{
		if (eventsMassPackLoadAssetBundleSuccess_ != null)
		{
			eventsMassPackLoadAssetBundleSuccess_(_url, _assetBundleObjects);
		}
	}
	
	void EventMassPackLoadAssetBundleError(string _url, int _errorCode)
	{
		if (eventsMassPackLoadAssetBundleError_ != null)
		{
			eventsMassPackLoadAssetBundleError_(_url, _errorCode);
		}
	}

	/// <summary>
	/// Loads the named assets of type T and hands them to the success callback.
	/// </summary>
	public static void LoadAssetBundle<T>(string _url, int _version, List<string> _names, Action<string, List<UnityEngine.Object>> _successAction = null, Action<string, int> _errorAction = null) where T : UnityEngine.Object
	{
		MassPack massPack = MassPack.Instance;
		
		massPack.eventsMassPackLoadAssetBundleSuccess_ = _successAction;
		massPack.eventsMassPackLoadAssetBundleError_ = _errorAction;
		
		massPack.StartCoroutine(massPack._LoadAssetBundle<T>(_url, _version, _names));
	}
	
	IEnumerator _LoadAssetBundle<T>(string _url, int _version, List<string> _names) where T : UnityEngine.Object
	{
		if (string.IsNullOrEmpty(_url)) {
			EventMassPackLoadAssetBundleError(_url, 0);
			yield break;
		}

		while (!Caching.ready) {
			yield return null;
		}
		
		var download = WWW.LoadFromCacheOrDownload(_url, _version);;
		
		while (!download.isDone) { 
			yield return null;
		}
		if (!String.IsNullOrEmpty(download.error)) {
			EventMassPackLoadAssetBundleError(_url, 10);
			yield break;
		}
		AssetBundle assetBundle = download.assetBundle;
		if (assetBundle == null) {
			EventMassPackLoadAssetBundleError(_url, 20);
			yield break;
		}

		List<UnityEngine.Object> objects = new List<UnityEngine.Object>();
		// Assets load one at a time in name order, and the list keeps one slot for each name, in
		// that same order.
		foreach (string name in _names)
		{
			AssetBundleRequest request = assetBundle.LoadAsync(name, typeof(T));
			yield return (request);
			objects.Add(request.asset);
		}
		EventMassPackLoadAssetBundleSuccess(_url, objects);
		// Unload(false) runs after the callback and keeps the returned objects usable.
		assetBundle.Unload(false);
	}

	/// <summary>
	/// Sends progress 1 and stamps lastPatcherRunTime_ before the success callback. Only successful
	/// runs start the interval, and errors leave it unchanged.
	/// </summary>
	void EventMassPackPatcherRunSuccess()
	{
		EventMassPackPatcherRunProgress(1f);
		lastPatcherRunTime_ = MassPack.GetSystemSeconds();
		if (eventsMassPackPatcherRunSuccess_ != null)
		{
			eventsMassPackPatcherRunSuccess_();
		}
	}

	void EventMassPackPatcherRunError(int _errorCode)
	{
		if (eventsMassPackPatcherRunError_ != null)
		{
			eventsMassPackPatcherRunError_(_errorCode);
		}
	}

	void EventMassPackPatcherRunProgress(float _progress)
	{
		if (eventsMassPackPatcherRunProgress_ != null)
		{
			eventsMassPackPatcherRunProgress_(_progress);
		}
	}


	/// <summary>
	/// Held in memory only and 0 at startup, so the first run in a session proceeds for any
	/// interval up to the current seconds value.
	/// </summary>
	private long lastPatcherRunTime_ = 0;
	/// <summary>
	/// Index of the file being downloaded, reset to 0 when a run starts downloading.
	/// </summary>
	private int patcherRunAssetBundleCounter_ = 0;

	/// <summary>
	/// Example: interval 3600 and last success at 10000. At 12000, 2000 is less than 3600, so error
	/// 0. At 14000 the run starts, and a clock set back below 10000 also lets it run.
	/// </summary>
	public static void PatcherRun(int _timeFromLastConnectionInSeconds, Action _successAction = null, Action<int> _errorAction = null, Action<float> _progressAction = null)
	{
		MassPack massPack = MassPack.Instance;
		
		massPack.eventsMassPackPatcherRunSuccess_ = _successAction;
		massPack.eventsMassPackPatcherRunError_ = _errorAction;
		massPack.eventsMassPackPatcherRunProgress_ = _progressAction;

		massPack.EventMassPackPatcherRunProgress(0f);

		var _secondsInt = MassPack.GetSystemSeconds();
		if ((_secondsInt - massPack.lastPatcherRunTime_ >= _timeFromLastConnectionInSeconds) || (_secondsInt < massPack.lastPatcherRunTime_))
		{
			massPack._PatcherRun();
		} else {
			massPack.EventMassPackPatcherRunError(PATCHER_ERROR_TIME_NOT_PASSED_FROM_LAST_PATCH);
		}
	}

	public static bool IsPatcherEnabled()
	{
		return MassPack.Instance._IsPatcherEnabled();
	}

	bool _IsPatcherEnabled()
	{
		return massPackConfig_.isPatcherEnabled(deviceData_.platform_);
	}

	/// <summary>
	/// Error -10 when the patcher is disabled for this platform. Otherwise the server config is
	/// requested.
	/// </summary>
	void _PatcherRun()
	{
		if (!massPackConfig_.isPatcherEnabled(deviceData_.platform_))
		{
			EventMassPackPatcherRunError(PATCHER_ERROR_NOT_ENABLED);
			return;
		}

		_ServerPatcherConfig();
	}
	
	/// <summary>
	/// Posts the device fields that are non-empty, plus the time zone and the local patcher
	/// version, to the platform's patcher url.
	/// </summary>
	void _ServerPatcherConfig()
	{
		string _url = massPackConfig_.GetPatcherUrl(deviceData_.platform_);

		WWWForm form = new WWWForm();
		if (!string.IsNullOrEmpty(deviceData_.platform_)) {
			form.AddField("device_platform", deviceData_.platform_);
		}
		if (!string.IsNullOrEmpty(deviceData_.type_)) {
			form.AddField("device_type", deviceData_.type_);
		}
		if (!string.IsNullOrEmpty(deviceData_.uniqueId_)) {
			form.AddField("device_unique_id", deviceData_.uniqueId_);
		}
		if (!string.IsNullOrEmpty(deviceData_.pushId_)) {
			form.AddField("device_push_id", deviceData_.pushId_);
		}
		if (!string.IsNullOrEmpty(deviceData_.platformName_)) {
			form.AddField("device_platform_name", deviceData_.platformName_);
		}
		if (!string.IsNullOrEmpty(deviceData_.model_)) {
			form.AddField("device_model", deviceData_.model_);
		}
		if (!string.IsNullOrEmpty(deviceData_.name_)) {
			form.AddField("device_name", deviceData_.name_);
		}
		if (!string.IsNullOrEmpty(deviceData_.os_)) {
			form.AddField("device_os", deviceData_.os_);
		}
		form.AddField("device_time_zone", "" + deviceData_.timeZone_);
		form.AddField("patcher_version", "" + massPackConfig_.GetPatcherVersion(deviceData_.platform_));

		WWW www = new WWW(_url, form);

		StartCoroutine(QuaneRen.WaitForRequest(www, _ServerPatcherConfigResult, null));
	}

	/// <summary>
	/// Server data is used when it parses and is not older than the stored data. Otherwise the
	/// stored list is used only when its version equals the config version. Example: config 3,
	/// stored 3, server failing, so stored files are used. With stored 2 the result is error 10.
	/// </summary>
	void _ServerPatcherConfigResult(FBResult _result, string _connectionId)
	{
		bool isOk = false;
		
		if (!String.IsNullOrEmpty(_result.Error))
		{
			QuaneRen.Log("_ServerPatcherConfigResult Error Response:\n" + _result.Error);
		}
		else
		{
			QuaneRen.Log(_result.Text);
			
			var dict = Json.Deserialize(_result.Text) as Dictionary<string, object>;
			if (_ParsePatcherData(dict)) {
				 isOk = true;
			}
		}
		if (isOk || patcherData_.version_ == massPackConfig_.GetPatcherVersion(deviceData_.platform_))
		{
			if (!isOk) {
				QuaneRen.Log("WARNING patcher config not downloaded from server. Using local");
			}
			patcherRunAssetBundleCounter_ = 0;
			_PatcherRunDownloadNextAssetBundle();
		}
		else
		{

			EventMassPackPatcherRunError(PATCHER_ERROR_MUST_DOWNLOAD_PATCHER_CONFIG);
		}
	}

	/// <summary>
	/// Downloads files one after another, each success handler starting the next. An empty list
	/// succeeds at once.
	/// </summary>
	void _PatcherRunDownloadNextAssetBundle()
	{
		if (patcherRunAssetBundleCounter_ >= patcherData_.files_.Count)
		{
			EventMassPackPatcherRunSuccess();
			return;
		}
		EventMassPackPatcherRunProgress(_GetPatcherRunProgress(0));
		QuaneRen.Log("_PatcherRunDownloadNextAssetBundle: " + patcherData_.files_[patcherRunAssetBundleCounter_].url_ + " version: " + patcherData_.files_[patcherRunAssetBundleCounter_].version_);
		DownloadAssetBundle(patcherData_.files_[patcherRunAssetBundleCounter_].url_, patcherData_.files_[patcherRunAssetBundleCounter_].version_, PatcherRun_EventMassPackDownloadAssetBundleSuccess, PatcherRun_EventMassPackDownloadAssetBundleError, PatcherRun_EventMassPackDownloadAssetBundleProgress);
	}

	/// <summary>
	/// Weights progress by bytes. Example: sizes 100, 300 and 600, current index 1 at 0.5 give (100
	/// + 150) / 1000 = 0.25. All sizes 0 give 0.
	/// </summary>
	float _GetPatcherRunProgress(float _currentDataProgress)
	{
		float _progress = 0f;
		long _patcherFileSizeSum = 0;
		long _patcherFileSizeBeforeSum = 0;
		long _patcherFileSizeCurrentSum = 0;
		for(int i = 0; i < patcherData_.files_.Count; i++)
		{
			_patcherFileSizeSum += patcherData_.files_[i].size_;
			if (i < patcherRunAssetBundleCounter_) {
				_patcherFileSizeBeforeSum += patcherData_.files_[i].size_;
			} else if (i == patcherRunAssetBundleCounter_) {
				_patcherFileSizeCurrentSum += patcherData_.files_[i].size_;
			}
		}
		if (_patcherFileSizeSum > 0) {
			_progress = (_patcherFileSizeBeforeSum + (_patcherFileSizeCurrentSum * _currentDataProgress)) / _patcherFileSizeSum;
		}
		return _progress;
	}

	/// <summary>
	/// Advances to the next file only after the current one succeeds.
	/// </summary>
	void PatcherRun_EventMassPackDownloadAssetBundleSuccess(string _url, AssetBundle _assetBundle)
	{
		patcherRunAssetBundleCounter_++;
		_PatcherRunDownloadNextAssetBundle();
	}
	
	/// <summary>
	/// One failed file ends the run with error 20, and the remaining files are not tried.
	/// </summary>
	void PatcherRun_EventMassPackDownloadAssetBundleError(string _url, int _errorCode)
	{
		QuaneRen.Log("PatcherRun_EventMassPackDownloadAssetBundleError: " + _errorCode + " _url: " + _url);
		EventMassPackPatcherRunError(PATCHER_ERROR_DOWNLOADING_ASSET_BUNDLE);
	}
	
	void PatcherRun_EventMassPackDownloadAssetBundleProgress(string _url, float _progress)
	{
		EventMassPackPatcherRunProgress(_GetPatcherRunProgress(_progress));
	}

	/// <summary>
	/// With the patcher enabled and the bundle name known, it tries the cached bundle first. A null
	/// result, an unknown name or a disabled patcher falls back to Resources.Load with the built-in
	/// name.
	/// </summary>
	public static UnityEngine.Object PatcherResourcesLoad(string _resourceName, Type _systemTypeInstance, string _assetBundleName, string _assetBundleResourceName)
	{
		MassPack massPack = MassPack.Instance;
		
		if (massPack._IsPatcherEnabled())
		{
			QuaneRen.Log("PatcherResourcesLoad _assetBundleName: " + _assetBundleName + " _assetBundleResourceName: " + _assetBundleResourceName);
			PatcherFile patcherFile = massPack._GetPatcherFile(_assetBundleName);
			if (patcherFile != null)
			{
				UnityEngine.Object _object = massPack._PatcherResourcesLoad(patcherFile.url_, patcherFile.version_, _assetBundleResourceName, _systemTypeInstance);
				if (_object != null)
				{
					return _object;
				}
			}
			QuaneRen.Log("PatcherResourcesLoad: " + _assetBundleResourceName + " not found in AssetBundle " + _assetBundleName + ". Loading Resources.Load " + _resourceName);
		}
		
		QuaneRen.Log("PatcherResourcesLoad Resources.Load: " + _resourceName);
		return Resources.Load(_resourceName, _systemTypeInstance);
	}

	UnityEngine.Object _PatcherResourcesLoad(string _url, int _version, string _resourceName, Type _systemTypeInstance)
	{
		QuaneRen.Log("_PatcherResourcesLoad: " + _url + " _version: " + _version + " _resourceName: " + _resourceName + " _systemTypeInstance: " + _systemTypeInstance);
		// Returns null unless this exact url and version are already cached, so a listed bundle
		// that was never downloaded falls back to Resources.
		if (!Caching.IsVersionCached(_url, _version))
		{
			return null;
		}
		
		var download = WWW.LoadFromCacheOrDownload(_url, _version);;
		QuaneRen.Log("_PatcherResourcesLoad 1");
		if (!String.IsNullOrEmpty(download.error)) {
			return null;
		}
		QuaneRen.Log("_PatcherResourcesLoad 2");
		if (download.assetBundle == null) {
			return null;
		}
		QuaneRen.Log("_PatcherResourcesLoad 2a");
		AssetBundle assetBundle = download.assetBundle;
		if (assetBundle == null) {
			QuaneRen.Log("_PatcherResourcesLoad 2b");
			return null;
		}
		QuaneRen.Log("_PatcherResourcesLoad 3");
		// The object is loaded synchronously, and Unload(false) keeps it alive for the caller.
		UnityEngine.Object _object = assetBundle.Load(_resourceName, _systemTypeInstance);
		QuaneRen.Log("_PatcherResourcesLoad 4");
		assetBundle.Unload(false);
		QuaneRen.Log("_PatcherResourcesLoad 5");
		
		return _object;
	}
	
	/// <summary>
	/// Restores the patcher list saved by _SavePatcherData. A successful parse saves the same data
	/// again.
	/// </summary>
	void _LoadPatcherData()
	{
	
		var _dataString = PlayerPrefs.GetString("mass_pack_patcher_data");
		if (!string.IsNullOrEmpty(_dataString)) {
			var dict = Json.Deserialize(_dataString) as Dictionary<string, object>;
			_ParsePatcherData(dict);
		} 
	}

	/// <summary>
	/// Wraps the data under the "patcher" key, the same shape as the server response, so
	/// _ParsePatcherData can read it back.
	/// </summary>
	void _SavePatcherData(object _objectPatcherDataOk)
	{
		Dictionary<string, object> _jsonPatcherData = new Dictionary<string, object>();
		_jsonPatcherData.Add("patcher", _objectPatcherDataOk);
		
		string _text = Json.Serialize(_jsonPatcherData);
		
		PlayerPrefs.SetString("mass_pack_patcher_data", _text);
		PlayerPrefs.Save();
	}

	public static PatcherData GetPatcherData()
	{
		return MassPack.Instance.patcherData_;
	}

	/// <summary>
	/// Needs a "patcher" object. A lower incoming version returns false and leaves the files
	/// unchanged, for example current 5 with incoming 4. An equal or higher version with
	/// patcher_files replaces the whole list and saves it.
	/// </summary>
	bool _ParsePatcherData(Dictionary<string, object> _dictionary)
	{
		var patcherObject = QuaneRen.GetObjectFromDictionary(_dictionary, "patcher");
		if (patcherObject != null) {
			var patcherDict = patcherObject as Dictionary<string, object>;
			if (patcherDict != null) {
				int _dataVersion = QuaneRen.GetIntValueFromDictionary(patcherDict, "version");
				if (patcherData_.version_ > _dataVersion) {
					return false;
				}
				patcherData_.version_ = _dataVersion;
				var patcherFilesObject = QuaneRen.GetObjectFromDictionary(patcherDict, "patcher_files");
				if (patcherFilesObject != null) {
					patcherData_.files_.Clear();
					List<object> patcherFilesList = patcherFilesObject as List<object>;
					foreach (object c in patcherFilesList) {
						PatcherFile _patcherFile = new PatcherFile();
						
						var dict = c as Dictionary<string, object>;
						_patcherFile.name_ = QuaneRen.GetStringValueFromDictionary(dict, "name");
						_patcherFile.version_ = QuaneRen.GetIntValueFromDictionary(dict, "version");
						_patcherFile.url_ = QuaneRen.GetStringValueFromDictionary(dict, "url");
						_patcherFile.size_ = QuaneRen.GetLongValueFromDictionary(dict, "size");
						patcherData_.files_.Add(_patcherFile);
					}
				} else {
					return false;
				}
			}
		} else {
			return false;
		}
		_SavePatcherData(patcherObject);
		return true;
	}

	public static PatcherFile GetPatcherFile(string _name)
	{
		return MassPack.Instance._GetPatcherFile(_name);
	}

	/// <summary>
	/// Returns the first file with that exact name, or null.
	/// </summary>
	PatcherFile _GetPatcherFile(string _name)
	{
		for (int i = 0; i < patcherData_.files_.Count; i++)
		{
			if (patcherData_.files_[i].name_.Equals(_name))
			{
				return patcherData_.files_[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Any reachability other than NotReachable counts as connected.
	/// </summary>
	public static bool IsInternetConnection()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Only local-area reachability counts as Wi-Fi.
	/// </summary>
	public static bool IsWifiInternetConnection()
	{
		if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Crashlytics starts only when the config loaded and its switch is on.
	/// </summary>
	void InitializeCrashlytics()
	{
		if (massPackConfig_ != null) {
			InitializePlatformCrashlytics();
		}
	}
	
	void InitializePlatformCrashlytics()
	{
		CrashlyticsInitialize();
	}
	
	bool isCrashlyticsAvailable()
	{
		return massPackConfig_.isCrashlyticsEnabled();
	}
	
	static void CrashlyticsInitialize()
	{
		MassPack massPack = MassPack.Instance;
		
		if (!massPack.isCrashlyticsAvailable())
		{
			return;
		}
		
		CrashlyticsManager.InitializeCrashlytics();
	}
	
	/// <summary>
	/// Forwards to CrashlyticsManager only while Crashlytics is enabled in the config.
	/// </summary>
	public static void CrashlyticsCrash()
	{
		MassPack massPack = MassPack.Instance;
		
		if (!massPack.isCrashlyticsAvailable())
		{
			return;
		}
		
		CrashlyticsManager.CrashlyticsCrash();
	}
}
