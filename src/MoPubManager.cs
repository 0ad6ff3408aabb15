using UnityEngine;
using System;
using SolvaVo.Collections;

/// <summary>
/// Receives native callbacks by method name, so these public method names must not change. Each
/// handler raises its static event only when someone has subscribed.
/// </summary>
public class MoPubManager : Singleton<MoPubManager>
{
	// Called when the ad view failed to load.
	public static event Action adViewDidFailToLoadAdEvent;
	
	// Called when the ad view successfully loaded.
	public static event Action adViewDidLoadAdEvent;
	
	// Called when the interstitial successfully loaded.
	public static event Action<string> interstitialDidLoadAdEvent;
	
	// Called when the interstital failed to load.
	public static event Action<string> interstitialDidFailToLoadAdEvent;
	
	// Called when the interstitial disappeared.
	public static event Action<string> interstitialDidDismissEvent;
	
	// Called when the interstitial expired.
	public static event Action<string> interstitialDidExpireEvent;
	
	/// <summary>
	/// The string argument is ignored; the event carries no data.
	/// </summary>
	public void adViewDidFailToLoadAd (string empty)
	{
		if (adViewDidFailToLoadAdEvent != null) {
			adViewDidFailToLoadAdEvent ();
		}
	}
	
	public void adViewDidLoadAd (string empty)
	{
		if (adViewDidLoadAdEvent != null) {
			adViewDidLoadAdEvent ();
		}
	}
	
	/// <summary>
	/// The ad unit id is passed unchanged to subscribers, so one handler can serve several units.
	/// </summary>
	public void interstitialDidLoadAd (string adUnitId)
	{
		if (interstitialDidLoadAdEvent != null) {
			interstitialDidLoadAdEvent (adUnitId);
		}
	}
	
	public void interstitialDidFailToLoadAd (string adUnitId)
	{
		if (interstitialDidFailToLoadAdEvent != null) {
			interstitialDidFailToLoadAdEvent (adUnitId);
		}
	}
	
	public void interstitialDidDismiss (string adUnitId)
	{
		if (interstitialDidDismissEvent != null) {
			interstitialDidDismissEvent (adUnitId);
		}
	}
	
	public void interstitialDidExpire (string adUnitId)
	{
		if (interstitialDidExpireEvent != null) {
			interstitialDidExpireEvent (adUnitId);
		}
	}
}
