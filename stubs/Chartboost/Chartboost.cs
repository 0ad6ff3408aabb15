// Stand-in for the Chartboost SDK (Chartboost, CBLocation, CBImpressionError): no ad is ever found.
using System;
using System.Collections;
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBImpressionError { NO_AD_FOUND }

	public sealed class CBLocation
	{
		readonly string name;

		CBLocation(string name) { this.name = name; }

		public static readonly CBLocation Default = new CBLocation("Default");

		public static CBLocation locationFromName(string name) { return new CBLocation(name); }

		public override string ToString() { return name; }
	}

	public class Chartboost : MonoBehaviour
	{
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation> didCloseInterstitial;
		public static event Action<CBLocation> didClickInterstitial;
		public static event Action<CBLocation> didCacheInterstitial;
		public static event Func<CBLocation, bool> shouldDisplayInterstitial;
		public static event Action<CBLocation> didDisplayInterstitial;
		public static event Func<CBLocation, bool> shouldDisplayMoreApps;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Action<CBLocation> didCloseRewardedVideo;
		public static event Action<CBLocation> didCacheRewardedVideo;
		public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation> didDisplayRewardedVideo;

		/// <summary>
		/// Always false for every location, where the SDK reports whether an ad is cached there.
		/// </summary>
		public static bool hasInterstitial(CBLocation location) { return false; }
		public static bool hasRewardedVideo(CBLocation location) { return false; }

		public static void cacheInterstitial(CBLocation location)
		{
			Later(() => { if (didFailToLoadInterstitial != null) didFailToLoadInterstitial(location, CBImpressionError.NO_AD_FOUND); });
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
			Later(() => { if (didFailToLoadRewardedVideo != null) didFailToLoadRewardedVideo(location, CBImpressionError.NO_AD_FOUND); });
		}

		/// <summary>
		/// Nothing is ever shown here: showing only reports a failed load a frame later, so the
		/// display, click, close, dismiss, cache and reward events are never raised.
		/// </summary>
		public static void showInterstitial(CBLocation location) { cacheInterstitial(location); }
		public static void showRewardedVideo(CBLocation location) { cacheRewardedVideo(location); }

		// The SDK answers on a later frame, through its object that the game puts in the scene.
		static void Later(Action answer) { ((Chartboost)FindObjectOfType(typeof(Chartboost))).StartCoroutine(NextFrame(answer)); }

		static IEnumerator NextFrame(Action answer)
		{
			yield return null;
			answer();
		}
	}
}
