/*
 * Relays interstitial ad requests and ad-network event notifications from C# to a Java plugin
 * object on Android; on any other platform every public method returns at once. Each public method
 * hands its strings to a private twin. The twin runs Validate, calls InitPlugin if any of the
 * three static Java handles is missing, and validates again. It then posts the Java method of its
 * own name to the activity's UI thread. The handles are filled lazily and kept in static fields,
 * so the first call that reaches a twin does the setup and later calls reuse it.
 */
using UnityEngine;

public class MoPubBinding
{
	/// <summary>
	/// Cached Java plugin instance; Validate treats null as not ready, and InitPlugin fills it only
	/// once pluginClass_ exists.
	/// </summary>
	private static AndroidJavaObject androidMopubPlugin_ = null;
	#region PUBLIC_METHODS
	public static void requestInterstitialAd (string adUnitId, string keywords)
	{
		if (Application.platform != RuntimePlatform.Android) {
			return;
		}
		_moPubRequestInterstitialAd (adUnitId, keywords);
	}

	public static void showInterstitialAd (string adUnitId)
	{
		if (Application.platform != RuntimePlatform.Android) {
			return;
		}
		_moPubShowInterstitialAd (adUnitId);
	}

	/// <summary>
	/// From here on, each method relays an ad-network event for a location string to the Java
	/// method named like its private twin.
	/// </summary>
	public static void MoPub_Chartboost_didCacheInterstitial (string location)
	{
		if (Application.platform != RuntimePlatform.Android) {
			return;
		}
		_MoPub_Chartboost_didCacheInterstitial (location);
	}

	public static void MoPub_Chartboost_didFailToLoadInterstitial (string location)
	{
		if (Application.platform != RuntimePlatform.Android) {
			return;
		}
		_MoPub_Chartboost_didFailToLoadInterstitial (location);
	}

	public static void MoPub_Chartboost_didDismissInterstitial (string location)
	{
		if (Application.platform != RuntimePlatform.Android) {
			return;
		}
		_MoPub_Chartboost_didDismissInterstitial (location);
	}

	public static void MoPub_Chartboost_didClickInterstitial (string location)
	{
		if (Application.platform != RuntimePlatform.Android) {
			return;
		}
		_MoPub_Chartboost_didClickInterstitial (location);
	}

	public static void MoPub_Chartboost_didDisplayInterstitial (string location)
	{
		if (Application.platform != RuntimePlatform.Android) {
			return;
		}
		_MoPub_Chartboost_didDisplayInterstitial (location);
	}

	public static void MoPub_UnityAds_didFailToLoadInterstitial (string location)
	{
		if (Application.platform != RuntimePlatform.Android) {
			return;
		}
		_MoPub_UnityAds_didFailToLoadInterstitial (location);
	}

	public static void MoPub_UnityAds_didDismissInterstitial (string location)
	{
		if (Application.platform != RuntimePlatform.Android) {
			return;
		}
		_MoPub_UnityAds_didDismissInterstitial (location);
	}
	#endregion

	#region PRIVATE_METHODS
	/// <summary>
	/// Returns true only when all three static handles are set; any null sends the caller into
	/// InitPlugin.
	/// </summary>
	private static bool Validate ()
	{
		if (androidMopubPlugin_ == null) {
			return false;
		}
		if (activityContext_ == null) {
			return false;
		}
		if (pluginClass_ == null) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Fills only the handles that are still null, so repeated calls never replace a handle already
	/// cached.
	/// </summary>
	private static void InitPlugin ()
	{
		if (activityContext_ == null) {
			// The using block disposes the UnityPlayer class wrapper once the current activity has
			// been read from it; the activity object itself stays cached.
			using (var activityClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				activityContext_ = activityClass.GetStatic<AndroidJavaObject> ("currentActivity");
			}
		}
		if (pluginClass_ == null) {
			pluginClass_ = new AndroidJavaClass ("com.solvavo.unityandroidmopubplugin.MopubPlugin");
		}
		// Runs after the activity lookup so setContext receives the activity just cached; the
		// plugin object comes from the class's static instance method.
		if (pluginClass_ != null && androidMopubPlugin_ == null) {
			androidMopubPlugin_ = pluginClass_.CallStatic<AndroidJavaObject> ("instance");
			androidMopubPlugin_.Call ("setContext", activityContext_);
		}
	}

	private static void _moPubRequestInterstitialAd (string adUnitId, string keywords)
	{
		if (!Validate ()) {
			InitPlugin ();
		}
		// Second check: if InitPlugin still left a handle null, the request is dropped without
		// error or log.
		if (!Validate ()) {
			return;
		}

		// adUnitId and keywords are captured by the lambda and passed to the Java method when the
		// UI thread runs it.
		activityContext_.Call ("runOnUiThread", new AndroidJavaRunnable (() => {
			androidMopubPlugin_.Call ("_moPubRequestInterstitialAd", adUnitId, keywords);
		}));
	}

	private static void _moPubShowInterstitialAd (string adUnitId)
	{
		if (!Validate ()) {
			InitPlugin ();
		}
		if (!Validate ()) {
			return;
		}

		activityContext_.Call ("runOnUiThread", new AndroidJavaRunnable (() => {
			androidMopubPlugin_.Call ("_moPubShowInterstitialAd", adUnitId);
		}));
	}

	private static void _MoPub_Chartboost_didCacheInterstitial (string location)
	{
		if (!Validate ()) {
			InitPlugin ();
		}
		if (!Validate ()) {
			return;
		}

		activityContext_.Call ("runOnUiThread", new AndroidJavaRunnable (() => {
			androidMopubPlugin_.Call ("_MoPub_Chartboost_didCacheInterstitial", location);
		}));
	}

	private static void _MoPub_Chartboost_didFailToLoadInterstitial (string location)
	{
		if (!Validate ()) {
			InitPlugin ();
		}
		if (!Validate ()) {
			return;
		}

		activityContext_.Call ("runOnUiThread", new AndroidJavaRunnable (() => {
			androidMopubPlugin_.Call ("_MoPub_Chartboost_didFailToLoadInterstitial", location);
		}));
	}

	private static void _MoPub_Chartboost_didDismissInterstitial (string location)
	{
		if (!Validate ()) {
			InitPlugin ();
		}
		if (!Validate ()) {
			return;
		}

		activityContext_.Call ("runOnUiThread", new AndroidJavaRunnable (() => {
			androidMopubPlugin_.Call ("_MoPub_Chartboost_didDismissInterstitial", location);
		}));
	}

	private static void _MoPub_Chartboost_didClickInterstitial (string location)
	{
		if (!Validate ()) {
			InitPlugin ();
		}
		if (!Validate ()) {
			return;
		}

		activityContext_.Call ("runOnUiThread", new AndroidJavaRunnable (() => {
			androidMopubPlugin_.Call ("_MoPub_Chartboost_didClickInterstitial", location);
		}));
	}

	private static void _MoPub_Chartboost_didDisplayInterstitial (string location)
	{
		if (!Validate ()) {
			InitPlugin ();
		}
		if (!Validate ()) {
			return;
		}

		activityContext_.Call ("runOnUiThread", new AndroidJavaRunnable (() => {
			androidMopubPlugin_.Call ("_MoPub_Chartboost_didDisplayInterstitial", location);
		}));
	}

	private static void _MoPub_UnityAds_didFailToLoadInterstitial (string location)
	{
		if (!Validate ()) {
			InitPlugin ();
		}
		if (!Validate ()) {
			return;
		}

		activityContext_.Call ("runOnUiThread", new AndroidJavaRunnable (() => {
			androidMopubPlugin_.Call ("_MoPub_UnityAds_didFailToLoadInterstitial", location);
		}));
	}

	private static void _MoPub_UnityAds_didDismissInterstitial (string location)
	{
		if (!Validate ()) {
			InitPlugin ();
		}
		if (!Validate ()) {
			return;
		}

		activityContext_.Call ("runOnUiThread", new AndroidJavaRunnable (() => {
			androidMopubPlugin_.Call ("_MoPub_UnityAds_didDismissInterstitial", location);
		}));
	}
	#endregion

	#region JAVA_MEMBERS
	/// <summary>
	/// Current Unity activity, shared by every method here as both the setContext argument and the
	/// target of runOnUiThread.
	/// </summary>
	static AndroidJavaObject activityContext_;
	/// <summary>
	/// Java class handle used to obtain the plugin instance; Validate also requires it to be set.
	/// </summary>
	static AndroidJavaClass pluginClass_;
	#endregion
}
