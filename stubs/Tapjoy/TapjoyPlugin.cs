// Stand-in for the Tapjoy plugin (TapjoyPlugin): the connect fails, so there are no offers and no points.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TapjoyPlugin : MonoBehaviour
{
	public static event Action connectCallSucceeded;
	public static event Action connectCallFailed;
	public static event Action<int> getTapPointsSucceeded;
	public static event Action getTapPointsFailed;
	public static event Action<int> spendTapPointsSucceeded;
	public static event Action spendTapPointsFailed;
	public static event Action awardTapPointsSucceeded;
	public static event Action awardTapPointsFailed;
	public static event Action<int> tapPointsEarned;
	public static event Action getFullScreenAdSucceeded;
	public static event Action getFullScreenAdFailed;
	public static event Action videoAdStarted;
	public static event Action videoAdFailed;
	public static event Action videoAdCompleted;
	public static ViewEvent viewOpened = new ViewEvent();
	public static ViewEvent viewClosed = new ViewEvent();
	public static event Action showOffersFailed;

	// The view events take the game's TapjoyViewType (src/TapjoyAndroid.cs), which this assembly
	// cannot name: they hold the game's handlers as plain delegates. No view ever opens here.
	public sealed class ViewEvent
	{
		Delegate handlers;

		public static ViewEvent operator +(ViewEvent e, Delegate handler) { e.handlers = Delegate.Combine(e.handlers, handler); return e; }
		public static ViewEvent operator -(ViewEvent e, Delegate handler) { e.handlers = Delegate.Remove(e.handlers, handler); return e; }
	}

	public static void RequestTapjoyConnect(string appID, string secretKey, Dictionary<string, object> flags)
	{
		Later(() => { if (connectCallFailed != null) connectCallFailed(); });
	}

	public static void ShowOffers()
	{
		Later(() => { if (showOffersFailed != null) showOffersFailed(); });
	}

	public static void GetTapPoints()
	{
		Later(() => { if (getTapPointsFailed != null) getTapPointsFailed(); });
	}

	public static void SpendTapPoints(int points)
	{
		Later(() => { if (spendTapPointsFailed != null) spendTapPointsFailed(); });
	}

	public static int QueryTapPoints() { return 0; }

	public static void ActionComplete(string actionID) { }

	// The plugin answers on a later frame, through its object that the game puts in the scene.
	static void Later(Action answer) { ((TapjoyPlugin)FindObjectOfType(typeof(TapjoyPlugin))).StartCoroutine(NextFrame(answer)); }

	static IEnumerator NextFrame(Action answer)
	{
		yield return null;
		answer();
	}
}
