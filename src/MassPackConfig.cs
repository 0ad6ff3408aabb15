/*
 * Holds, as a serialized asset, the build's target store, on/off switches for each feature and the
 * platform-specific ids for each third-party service, and answers lookups from the rest of the
 * game. Lookups take a logical id and a platform string: "DevicePlatformIos",
 * "DevicePlatformAndroid" or "DevicePlatformAmazon". They return the matching store field, or
 * null, false or -1 when the id or platform does not match. Paired Add and Remove methods grow a
 * list by one empty entry or drop its last entry. buildPlatform_ drives the Amazon-specific
 * overrides of the Crashlytics and OBB checks.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MassPackConfig : ScriptableObject
{
	public BuildPlatform buildPlatform_ = BuildPlatform.IPHONE;
	/// <summary>
	/// Selects which store the build targets; the isBuildPlatform checks compare against it, and
	/// the OBB and Crashlytics checks treat AMAZON specially.
	/// </summary>
	public enum BuildPlatform {IPHONE, ANDROID, AMAZON}

	public bool isGameCenterEnabled_ = false;

	/// <summary>
	/// One keyed entry: lookups match id_ with an exact, case-sensitive string comparison, and the
	/// other three fields hold the value returned for each platform string.
	/// </summary>
	[System.Serializable]
	public class Ids
	{
		public string id_;
		public string iosId_;
		public string androidId_;
		public string amazonId_;
	}

	/// <summary>
	/// Per-store values with no key; the single-value getters pick one field by platform string.
	/// </summary>
	[System.Serializable]
	public class SimpleIds
	{
		public string iosId_;
		public string androidId_;
		public string amazonId_;
	}

	/// <summary>
	/// Like Ids, plus a purchase type that GetIAPType returns for the matching id whatever the
	/// platform.
	/// </summary>
	[System.Serializable]
	public class IAPIds
	{
		public string id_;
		public IAPType type_;
		public string iosId_;
		public string androidId_;
		public string amazonId_;
	}

	/// <summary>
	/// Each store has separate phone and tablet values; GetMopubId picks the field from both a
	/// platform string and a device type string.
	/// </summary>
	[System.Serializable]
	public class MopubIds
	{
		public string id_;
		public string iosPhoneId_;
		public string iosTabletId_;
		public string androidPhoneId_;
		public string androidTabletId_;
		public string amazonPhoneId_;
		public string amazonTabletId_;
	}

	/// <summary>
	/// Settings for one platform; patcherData_ holds three of these, indexed by platform.
	/// </summary>
	[System.Serializable]
	public class PatcherData
	{
		public bool isPatcherEnabled_ = false;
		public string patcherUrl_;
		public int patcherVersion_;
	}

	// google play service
	public string GooglePlayAppId_ = string.Empty; // deprecated 150217

	/// <summary>
	/// Searched front to back by id_; when entries share an id_, the first one wins.
	/// </summary>
	public List<Ids> gameCenterLeaderboardId_ = new List<Ids>();

	public List<Ids> gameCenterAchievementId_ = new List<Ids>();

	public bool isAndroidUseObb_ = false;
	public string AndroidObbKey_; // Public key for the base64-encoded RSA public key

	// IAP 131218
	public bool isIAPEnabled_ = false;
	/// <summary>
	/// Searched front to back by id_ for both the store id and the purchase type; the first match
	/// wins.
	/// </summary>
	public List<IAPIds> IAPId_ = new List<IAPIds>();
	public enum IAPType {CONSUMABLE, NON_CONSUMABLE}

	// Mopub 131219
	public bool isMopubEnabled_ = false;
	public List<MopubIds> MopubId_ = new List<MopubIds>();

	// Free coins 151111
	public bool isFreeCoinsEnabled_ = false;

	// Analytics 131219
	public bool isAnalyticsEnabled_ = false;
	public SimpleIds UnityAnalyticsId_ = new SimpleIds(); // deprecated 150308 UnityAnalytics

	// Facebook 131219
	public bool isFacebookEnabled_ = false;
	public string FacebookAppId_ = string.Empty;
	public string FacebookAppName_ = string.Empty;
	/// <summary>
	/// Comma-separated list, built by AddFacebookPermission and reset by ClearFacebookPermissions.
	/// </summary>
	public string FacebookPermissions_ = string.Empty;
	public string FacebookScoreLeaderboardId_ = string.Empty; // deprecated 150215

	// 150527 Facebook Requests
	public string facebookInviteTitle_ = string.Empty;
	public string facebookInviteMessage_ = string.Empty;
	// ~150527

	// Chartboost 140211
	public bool isChartboostEnabled_ = false;
	public SimpleIds ChartboostAppId_ = new SimpleIds();
	public SimpleIds ChartboostAppSignature_ = new SimpleIds();

	// Tapjoy 140211
	public bool isTapjoyEnabled_ = false;
	public SimpleIds TapjoyAppId_ = new SimpleIds();
	public SimpleIds TapjoyAppSecret_ = new SimpleIds();
	public List<Ids> tapjoyActionId_ = new List<Ids>();

	// UnityAds 140626
	public bool isUnityAdsEnabled_ = false;
	public SimpleIds UnityAdsAppId_ = new SimpleIds();
	public SimpleIds UnityAdsRewardAdId_ = new SimpleIds();

	// Notification 140714 // deprecated 150303
	public bool isNotificationEnabled_ = false;
	public List<Ids> notificationSoundName_ = new List<Ids>();

	// 140729 GoogleCloudMessaging
	public string GoogleCloudMessagingSenderId_ = string.Empty;

	// 141101 Crashlytics
	public bool isCrashlyticsEnabled_ = false;
	public string FabricApiKey_ = string.Empty;
	public string FabricAndroidBuildId_ = string.Empty;

	/// <summary>
	/// Slot 0 is read for iOS, 1 for Android and 2 for Amazon; a null slot makes the patcher
	/// getters report false, a null url or version -1.
	/// </summary>
	public PatcherData[] patcherData_ = new PatcherData[3];


	public bool isBuildPlatformIphone()
	{
		return (buildPlatform_ == BuildPlatform.IPHONE);
	}

	public bool isBuildPlatformAndroid()
	{
		return (buildPlatform_ == BuildPlatform.ANDROID);
	}

	public bool isBuildPlatformAndroidAmazon()
	{
		return (buildPlatform_ == BuildPlatform.AMAZON);
	}

	/// <summary>
	/// True only when OBB use is switched on and the build is not Amazon, so an ANDROID or IPHONE
	/// build with the flag set both return true.
	/// </summary>
	public bool isAndroidObbDownloader()
	{
		if (isAndroidUseObb_ == true && isBuildPlatformAndroidAmazon() == false) {
			return true;
		} else {
			return false;
		}
	}

	public bool isGameCenterEnabled()
	{
		return isGameCenterEnabled_;
	}

	public void AddGameCenterLeaderboardId()
	{
		gameCenterLeaderboardId_.Add(new Ids());
	}

	/// <summary>
	/// Drops the last entry; on an empty list RemoveAt(-1) throws ArgumentOutOfRangeException. The
	/// other Remove methods behave the same way.
	/// </summary>
	public void RemoveGameCenterLeaderboardId()
	{
		gameCenterLeaderboardId_.RemoveAt(gameCenterLeaderboardId_.Count - 1);
	}

	/// <summary>
	/// Returns the platform field of the first entry whose id_ equals _id; for example, a matching
	/// entry with "DevicePlatformAndroid" returns its androidId_. If the id matches but _platform
	/// is none of the three strings, the switch falls through and the scan goes on, ending in null.
	/// The achievement, Tapjoy action and notification lookups follow the same pattern.
	/// </summary>
	public string GetGameCenterLeaderdoardId(string _id, string _platform)
	{
		if (string.IsNullOrEmpty(_id)) {
			return null;
		}

		for (int i = 0; i < gameCenterLeaderboardId_.Count; i++) {
			if (gameCenterLeaderboardId_[i].id_.Equals(_id)) {
				switch (_platform) {
				case "DevicePlatformIos":
					return gameCenterLeaderboardId_[i].iosId_;
				case "DevicePlatformAndroid":
					return gameCenterLeaderboardId_[i].androidId_;
				case "DevicePlatformAmazon":
					return gameCenterLeaderboardId_[i].amazonId_;
				}
			}
		}

		return null;
	}

	public void AddGameCenterAchievementId()
	{
		gameCenterAchievementId_.Add(new Ids());
	}

	public void RemoveGameCenterAchievementId()
	{
		gameCenterAchievementId_.RemoveAt(gameCenterAchievementId_.Count - 1);
	}

	public string GetGameCenterAchievementId(string _id, string _platform)
	{
		if (string.IsNullOrEmpty(_id)) {
			return null;
		}

		for (int i = 0; i < gameCenterAchievementId_.Count; i++) {
			if (gameCenterAchievementId_[i].id_.Equals(_id)) {
				switch (_platform) {
				case "DevicePlatformIos":
					return gameCenterAchievementId_[i].iosId_;
				case "DevicePlatformAndroid":
					return gameCenterAchievementId_[i].androidId_;
				case "DevicePlatformAmazon":
					return gameCenterAchievementId_[i].amazonId_;
				}
			}
		}

		return null;
	}

	public bool isIAPEnabled()
	{
		return isIAPEnabled_;
	}

	public void AddIAPId()
	{
		IAPId_.Add(new IAPIds());
	}

	public void RemoveIAPId()
	{
		IAPId_.RemoveAt(IAPId_.Count - 1);
	}

	public string GetIAPId(string _id, string _platform)
	{
		if (string.IsNullOrEmpty(_id)) {
			return null;
		}

		for (int i = 0; i < IAPId_.Count; i++) {
			if (IAPId_[i].id_.Equals(_id)) {
				switch (_platform) {
				case "DevicePlatformIos":
					return IAPId_[i].iosId_;
				case "DevicePlatformAndroid":
					return IAPId_[i].androidId_;
				case "DevicePlatformAmazon":
					return IAPId_[i].amazonId_;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Ignores _platform and returns the type of the first entry whose id_ matches; an empty id or
	/// no match yields CONSUMABLE.
	/// </summary>
	public IAPType GetIAPType(string _id, string _platform)
	{
		if (string.IsNullOrEmpty(_id)) {
			return IAPType.CONSUMABLE;
		}

		for (int i = 0; i < IAPId_.Count; i++) {
			if (IAPId_[i].id_.Equals(_id)) {
				return IAPId_[i].type_;
			}
		}

		return IAPType.CONSUMABLE;
	}

	public bool isMopubEnabled()
	{
		return isMopubEnabled_;
	}

	public void AddMopubId()
	{
		MopubId_.Add(new MopubIds());
	}

	public void RemoveMopubId()
	{
		MopubId_.RemoveAt(MopubId_.Count - 1);
	}

	/// <summary>
	/// Like the other keyed lookups, but a matching entry with a known platform returns at once:
	/// the phone or tablet field for "DeviceTypePhone" or "DeviceTypeTablet", and null for any
	/// other type string, without checking later entries.
	/// </summary>
	public string GetMopubId(string _id, string _platform, string _type)
	{
		if (string.IsNullOrEmpty(_id)) {
			return null;
		}

		for (int i = 0; i < MopubId_.Count; i++) {
			if (MopubId_[i].id_.Equals(_id)) {
				switch (_platform) {
				case "DevicePlatformIos":
					if (_type == "DeviceTypePhone") {
						return MopubId_[i].iosPhoneId_;
					} else if (_type == "DeviceTypeTablet") {
						return MopubId_[i].iosTabletId_;
					} else {
						return null;
					}
				case "DevicePlatformAndroid":
					if (_type == "DeviceTypePhone") {
						return MopubId_[i].androidPhoneId_;
					} else if (_type == "DeviceTypeTablet") {
						return MopubId_[i].androidTabletId_;
					} else {
						return null;
					}
				case "DevicePlatformAmazon":
					if (_type == "DeviceTypePhone") {
						return MopubId_[i].amazonPhoneId_;
					} else if (_type == "DeviceTypeTablet") {
						return MopubId_[i].amazonTabletId_;
					} else {
						return null;
					}
				}
			}
		}

		return null;
	}

	public bool isFreeCoinsEnabled()
	{
		return isFreeCoinsEnabled_;
	}

	public bool isAnalyticsEnabled()
	{
		return isAnalyticsEnabled_;
	}

	/// <summary>
	/// Like the other single-value getters, returns null for an unrecognized platform string.
	/// </summary>
	public string GetUnityAnalyticsId(string _platform)
	{
		switch (_platform) {
		case "DevicePlatformIos":
			return UnityAnalyticsId_.iosId_;
		case "DevicePlatformAndroid":
			return UnityAnalyticsId_.androidId_;
		case "DevicePlatformAmazon":
			return UnityAnalyticsId_.amazonId_;
		}

		return null;
	}

	public bool isFacebookEnabled()
	{
		return isFacebookEnabled_;
	}

	public void ClearFacebookPermissions()
	{
		FacebookPermissions_ = string.Empty;
	}

	/// <summary>
	/// Adds a comma only when text is already present: adding "a" then "b" to an empty list gives
	/// "a,b". Nothing checks for duplicates, so adding "a" twice gives "a,a".
	/// </summary>
	public void AddFacebookPermission(string _permission)
	{
		if (string.IsNullOrEmpty(FacebookPermissions_)) {
			FacebookPermissions_ = _permission;
		} else {
			FacebookPermissions_ += "," + _permission;
		}
	}

	public string GetFacebookPermissions()
	{
		return FacebookPermissions_;
	}

	/// <summary>
	/// _platform is not read; every platform gets the same app id, and GetFacebookAppName does the
	/// same with the app name.
	/// </summary>
	public string GetFacebookAppId(string _platform)
	{
		return FacebookAppId_;
	}

	public string GetFacebookAppName(string _platform)
	{
		return FacebookAppName_;
	}

	public string GetFacebookInviteTitle()
	{
		return facebookInviteTitle_;
	}

	public string GetFacebookInviteMessage()
	{
		return facebookInviteMessage_;
	}

	public bool isChartboostEnabled()
	{
		return isChartboostEnabled_;
	}

	public string GetChartboostAppId(string _platform)
	{
		switch (_platform) {
		case "DevicePlatformIos":
			return ChartboostAppId_.iosId_;
		case "DevicePlatformAndroid":
			return ChartboostAppId_.androidId_;
		case "DevicePlatformAmazon":
			return ChartboostAppId_.amazonId_;
		}

		return null;
	}

	public string GetChartboostAppSignature(string _platform)
	{
		switch (_platform) {
		case "DevicePlatformIos":
			return ChartboostAppSignature_.iosId_;
		case "DevicePlatformAndroid":
			return ChartboostAppSignature_.androidId_;
		case "DevicePlatformAmazon":
			return ChartboostAppSignature_.amazonId_;
		}
		
		return null;
	}

	public bool isTapjoyEnabled()
	{
		return isTapjoyEnabled_;
	}
	
	public string GetTapjoyAppId(string _platform)
	{
		switch (_platform) {
		case "DevicePlatformIos":
			return TapjoyAppId_.iosId_;
		case "DevicePlatformAndroid":
			return TapjoyAppId_.androidId_;
		case "DevicePlatformAmazon":
			return TapjoyAppId_.amazonId_;
		}
		
		return null;
	}
	
	public string GetTapjoyAppSecret(string _platform)
	{
		switch (_platform) {
		case "DevicePlatformIos":
			return TapjoyAppSecret_.iosId_;
		case "DevicePlatformAndroid":
			return TapjoyAppSecret_.androidId_;
		case "DevicePlatformAmazon":
			return TapjoyAppSecret_.amazonId_;
		}
		
		return null;
	}

	public void AddTapjoyActionId()
	{
		tapjoyActionId_.Add(new Ids());
	}
	
	public void RemoveTapjoyActionId()
	{
		tapjoyActionId_.RemoveAt(tapjoyActionId_.Count - 1);
	}
	
	public string GetTapjoyActionId(string _id, string _platform)
	{
		if (string.IsNullOrEmpty (_id)) {
			return null;
		}

		for (int i = 0; i < tapjoyActionId_.Count; i++) {
			if (tapjoyActionId_[i].id_.Equals(_id)) {
				switch (_platform) {
				case "DevicePlatformIos":
					return tapjoyActionId_[i].iosId_;
				case "DevicePlatformAndroid":
					return tapjoyActionId_[i].androidId_;
				case "DevicePlatformAmazon":
					return tapjoyActionId_[i].amazonId_;
				}
			}
		}
		
		return null;
	}

	public bool isUnityAdsEnabled()
	{
		return isUnityAdsEnabled_;
	}

	public string GetUnityAdsAppId(string _platform)
	{
		switch (_platform) {
		case "DevicePlatformIos":
			return UnityAdsAppId_.iosId_;
		case "DevicePlatformAndroid":
			return UnityAdsAppId_.androidId_;
		case "DevicePlatformAmazon":
			return UnityAdsAppId_.amazonId_;
		}
		
		return null;
	}

	public string GetUnityAdsRewardAdId(string _platform)
	{
		switch (_platform) {
		case "DevicePlatformIos":
			return UnityAdsRewardAdId_.iosId_;
		case "DevicePlatformAndroid":
			return UnityAdsRewardAdId_.androidId_;
		case "DevicePlatformAmazon":
			return UnityAdsRewardAdId_.amazonId_;
		}
		
		return null;
	}

	public bool isNotificationEnabled()
	{
		return isNotificationEnabled_;
	}

	public void AddNotificationSoundName()
	{
		notificationSoundName_.Add(new Ids());
	}
	
	public void RemoveNotificationSoundName()
	{
		notificationSoundName_.RemoveAt(notificationSoundName_.Count - 1);
	}

	/// <summary>
	/// The literal id "default" is checked before the list, so it returns "default" for any
	/// platform, even if an entry with that id exists.
	/// </summary>
	public string GetNotificationSoundName(string _id, string _platform)
	{
		if (string.IsNullOrEmpty(_id)) {
			return null;
		} else if (_id.Equals("default")) {
			return "default";
		}

		for (int i = 0; i < notificationSoundName_.Count; i++) {
			if (notificationSoundName_[i].id_.Equals(_id)) {
				switch (_platform) {
				case "DevicePlatformIos":
					return notificationSoundName_[i].iosId_;
				case "DevicePlatformAndroid":
					return notificationSoundName_[i].androidId_;
				case "DevicePlatformAmazon":
					return notificationSoundName_[i].amazonId_;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Amazon builds report false whatever isCrashlyticsEnabled_ holds; other builds return the
	/// flag.
	/// </summary>
	public bool isCrashlyticsEnabled()
	{
		if (isBuildPlatformAndroidAmazon()) { // 141229 우선 amazon에서는 false 시킴.
			return false;
		}
		
		return isCrashlyticsEnabled_;
	}

	/// <summary>
	/// Maps the platform string to patcherData_ slot 0, 1 or 2 and reads its flag; a null slot or
	/// an unknown platform gives false.
	/// </summary>
	public bool isPatcherEnabled(string _platform)
	{
		switch (_platform) {
		case "DevicePlatformIos":
			if (patcherData_[0] != null) {
				return patcherData_[0].isPatcherEnabled_;
			}
			return false;
		case "DevicePlatformAndroid":
			if (patcherData_[1] != null) {
				return patcherData_[1].isPatcherEnabled_;
			}
			return false;
		case "DevicePlatformAmazon":
			if (patcherData_[2] != null) {
				return patcherData_[2].isPatcherEnabled_;
			}
			return false;
		}
		
		return false;
	}

	/// <summary>
	/// A null slot or an unknown platform leaves the switch through break, so the final return
	/// supplies null.
	/// </summary>
	public string GetPatcherUrl(string _platform)
	{
		switch (_platform) {
		case "DevicePlatformIos":
			if (patcherData_[0] != null) {
				return patcherData_[0].patcherUrl_;
			}
			break;
		case "DevicePlatformAndroid":
			if (patcherData_[1] != null) {
				return patcherData_[1].patcherUrl_;
			}
			break;
		case "DevicePlatformAmazon":
			if (patcherData_[2] != null) {
				return patcherData_[2].patcherUrl_;
			}
			break;
		}
		
		return null;
	}

	public int GetPatcherVersion(string _platform)
	{
		switch (_platform) {
		case "DevicePlatformIos":
			if (patcherData_[0] != null) {
				return patcherData_[0].patcherVersion_;
			}
			break;
		case "DevicePlatformAndroid":
			if (patcherData_[1] != null) {
				return patcherData_[1].patcherVersion_;
			}
			break;
		case "DevicePlatformAmazon":
			if (patcherData_[2] != null) {
				return patcherData_[2].patcherVersion_;
			}
			break;
		}
		
		// -1 means no version, which keeps it apart from a configured version of 0.
		return -1;
	}
}
