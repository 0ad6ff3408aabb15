// Stand-in for the Facebook SDK for Unity (FB, FBResult, Facebook.HttpMethod and delegates): never logged in.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST }

	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate(FBResult result);
}

public sealed class FB
{
	const string NotLoggedIn = "not logged in";

	public static bool IsLoggedIn { get { return false; } }
	public static string UserId { get { return ""; } }

	public static void Init(Facebook.InitDelegate onInitComplete, Facebook.HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		// onInitComplete runs at once, inside Init, where the SDK calls it once it has
		// initialized; onHideUnity is never called.
		if (onInitComplete != null) onInitComplete();
	}

	public static void Login(string scope = "", Facebook.FacebookDelegate callback = null)
	{
		// No dialog opens: the callback gets the error result at once.
		if (callback != null) callback(new FBResult(null, NotLoggedIn));
	}

	public static void Logout() { }

	public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		if (callback != null) callback(new FBResult(null, NotLoggedIn));
	}

	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", Facebook.FacebookDelegate callback = null)
	{
		if (callback != null) callback(new FBResult(null, NotLoggedIn));
	}
}

public class FBResult
{
	public FBResult(WWW www)
	{
		Text = www.text;
		Error = www.error;
	}

	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }
	public string Error { get; private set; }
	// no image decoding here: a downloaded picture gives no texture
	public Texture2D Texture { get { return null; } }
}
