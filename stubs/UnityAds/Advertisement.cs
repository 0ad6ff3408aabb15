// Stand-in for Unity Ads (UnityEngine.Advertisements): supported, but never an ad ready.
using System;

namespace UnityEngine.Advertisements
{
	/// <summary>
	/// Only Failed exists here; Unity Ads also defines Finished and Skipped.
	/// </summary>
	public enum ShowResult { Failed }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool allowPrecache;
		public static bool isSupported { get { return true; } }
		public static bool isShowing { get { return false; } }

		public static void Initialize(string appId, bool testMode) { }
		public static bool isReady(string zoneId) { return false; }

		public static void Show(string zoneId, ShowOptions options)
		{
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Failed);
		}
	}

	public static class UnityAds
	{
		public static event Action<string, bool> OnVideoCompleted;
	}
}
