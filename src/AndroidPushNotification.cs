/*
 * Sends Google Play notification requests to a native plugin object. Plugin caches the native
 * singleton in plugin_, and Call passes commands on only when that object exists.
 * IsGooglePlayAvailable stores its answer in isGooglePlayAvailable_, which is false when no plugin
 * is found.
 */
using UnityEngine;

namespace AndroidPushNotification {

/// <summary>
/// The studio's bridge to Google Play push and local notifications on the device. The device hands
/// its push token to MassPack.AndroidPushNotificationSetDeviceToken, which keeps it in deviceToken.
/// </summary>
public static class NotificationServices {
	public static string deviceToken;
	public static bool isGooglePlayAvailable_ = false;

	private static AndroidJavaObject plugin_ = null;

	/// <summary>
	/// If the lookup returns null, plugin_ stays null and the lookup runs again on the next call.
	/// </summary>
	private static AndroidJavaObject Plugin() {
		if (plugin_ == null) {
			using (AndroidJavaClass pluginClass = new AndroidJavaClass("com.solvavo.unityandroidpushnotification.NotificationServices")) {
				plugin_ = pluginClass.CallStatic<AndroidJavaObject>("instance");
			}
		}
		return plugin_;
	}

	private static void Call(string _method, params object[] _args) {
		if (Plugin() != null)
			plugin_.Call(_method, _args);
	}

	public static bool IsGooglePlayAvailable() {
		// Calls the plugin directly rather than through Call because a bool result is needed. The
		// flag is rewritten on every query.
		isGooglePlayAvailable_ = Plugin() != null && plugin_.Call<bool>("isGooglePlayAvailable");
		return isGooglePlayAvailable_;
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
