/*
 * Wraps a native Android plugin object so the game can ask whether Amazon push, GameCircle and
 * in-app purchases are available, register for notifications, and schedule, clear or cancel local
 * ones. Every request goes through Call or Ask, which get the plugin from Plugin and keep it in
 * plugin_. If no plugin object comes back, commands do nothing and queries return false. The two
 * availability queries also store their answer in the public flags.
 */
using UnityEngine;

namespace AmazonPushNotification {

/// <summary>
/// The studio's bridge to Amazon device messaging, local notifications, GameCircle and in-app
/// purchase checks on the device. The device hands its push token to
/// MassPack.AmazonPushNotificationSetDeviceToken, which keeps it in deviceToken.
/// </summary>
public static class NotificationServices {
	public static string deviceToken;
	public static bool isAmazonGameCircleAvailable_ = false;
	public static bool isAmazonInAppPurchaseAvailable_ = false;

	private static AndroidJavaObject plugin_ = null;

	/// <summary>
	/// Finds the plugin's singleton through its static instance method only while plugin_ is still
	/// null. The AndroidJavaClass handle is disposed afterwards, while the returned object stays in
	/// plugin_ for later calls.
	/// </summary>
	private static AndroidJavaObject Plugin() {
		if (plugin_ == null) {
			using (AndroidJavaClass pluginClass = new AndroidJavaClass("com.solvavo.unityamazonpushnotification.NotificationServices")) {
				plugin_ = pluginClass.CallStatic<AndroidJavaObject>("instance");
			}
		}
		return plugin_;
	}

	private static void Call(string _method, params object[] _args) {
		if (Plugin() != null)
			plugin_.Call(_method, _args);
	}

	/// <summary>
	/// Short-circuits, so a missing plugin gives false without calling into Java.
	/// </summary>
	private static bool Ask(string _method) {
		return Plugin() != null && plugin_.Call<bool>(_method);
	}

	public static bool IsAmazonGameCircleAvailable() {
		isAmazonGameCircleAvailable_ = Ask("isAmazonGameCircleAvailable");
		return isAmazonGameCircleAvailable_;
	}

	public static bool IsAmazonInAppPurchaseAvailable() {
		isAmazonInAppPurchaseAvailable_ = Ask("isAmazonInAppPurchaseAvailable");
		return isAmazonInAppPurchaseAvailable_;
	}

	public static bool IsAmazonPushNotificationAvailable() {
		return Ask("isAmazonPushNotificationAvailable");
	}

	public static void RegisterForRemoteNotificationTypes(string _senderId) {
		Call("registerForRemoteNotifications", _senderId);
	}

	public static void RegisterForLocalNotificationTypes() {
		Call("registerForLocalNotifications");
	}

	public static void ClearRemoteNotifications() {
		Call("clearRemoteNotifications");
	}

	public static void ClearLocalNotifications() {
		Call("clearLocalNotifications");
	}

	public static void ScheduleLocalNotification(string _message, int _seconds, string _sound, int _badge) {
		Call("scheduleLocalNotification", _message, _seconds, _sound, _badge);
	}

	public static void ScheduleLocalNotificationWithId(int _id, string _message, int _seconds, string _sound, int _badge) {
		Call("scheduleLocalNotificationWithId", _id, _message, _seconds, _sound, _badge);
	}

	public static void CancelLocalNotificationWithId(int _id) {
		Call("cancelLocalNotificationWithId", _id);
	}
}

}
