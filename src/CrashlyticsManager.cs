/*
 * Forwards two calls, crash-reporting setup and a deliberate crash, to a Java plugin object held
 * by MassPack, and does nothing off Android. Each public method checks the platform, then hands
 * off to a private twin that checks, retries and posts the call as described below.
 */
using UnityEngine;

public class CrashlyticsManager : MonoBehaviour
{
	#region JAVA_METHODS
	private static void _InitializeCrashlytics ()
	{
		QuaneRen.Log ("_InitializeCrashlytics 1");
		// A failed check triggers one init attempt; if the second check still fails, the method
		// returns quietly.
		if (!MassPack.ValidateMassPackPlugin ()) {
			QuaneRen.Log ("_InitializeCrashlytics 2");
			MassPack.InitMassPackPlugin ();
		}
		if (!MassPack.ValidateMassPackPlugin ()) {
			QuaneRen.Log ("_InitializeCrashlytics 3");
			return;
		}
		QuaneRen.Log ("_InitializeCrashlytics 4");
		// The Java call is posted to the activity's UI thread rather than made from Unity's
		// thread.
		MassPack.activityContext_.Call ("runOnUiThread", new AndroidJavaRunnable (() => {
			MassPack.androidMasspackPlugin_.Call ("_InitializeCrashlytics");
		}));
	}

	private static void _CrashlyticsCrash ()
	{
		QuaneRen.Log ("_CrashlyticsCrash 1");
		if (!MassPack.ValidateMassPackPlugin ()) {
			QuaneRen.Log ("_CrashlyticsCrash 2");
			MassPack.InitMassPackPlugin ();
		}
		if (!MassPack.ValidateMassPackPlugin ()) {
			QuaneRen.Log ("_CrashlyticsCrash 3");
			return;
		}
		QuaneRen.Log ("_CrashlyticsCrash 4");
		MassPack.activityContext_.Call ("runOnUiThread", new AndroidJavaRunnable (() => {
			MassPack.androidMasspackPlugin_.Call ("_CrashlyticsCrash");
		}));
	}
	#endregion

	#region STATIC_METHODS
	public static void InitializeCrashlytics ()
	{
		if (Application.platform != RuntimePlatform.Android) {
			return;
		}
		_InitializeCrashlytics ();
	}

	public static void CrashlyticsCrash ()
	{
		if (Application.platform != RuntimePlatform.Android) {
			return;
		}
		_CrashlyticsCrash ();
	}
	#endregion
}
