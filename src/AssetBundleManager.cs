/*
 * Loads named assets from a versioned, cached asset bundle at a URL and reports progress to
 * subscribers through four events that carry a caller-chosen connection id. One manager lives on a
 * GameObject created on first access. Callers register handlers, then call StartLoadAssetBundle,
 * which raises Start, then Success or Fail, then Finish. The load runs as a coroutine on that
 * GameObject, so results arrive on later frames rather than during the start call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssetBundleManager : MonoBehaviour {

	public delegate void EventDelegateAssetBundleLoadSuccess(int _connectionId, List<Object> _assetBundle);
	private event EventDelegateAssetBundleLoadSuccess eventsAssetBundleLoadSuccess_;

	public delegate void EventDelegateAssetBundleLoadFail(int _connectionId, int _errorCode);
	private event EventDelegateAssetBundleLoadFail eventsAssetBundleLoadFail_;

	public delegate void EventDelegateAssetBundleLoadStart(int _connectionId);
	private event EventDelegateAssetBundleLoadStart eventsAssetBundleLoadStart_;

	public delegate void EventDelegateAssetBundleLoadFinish(int _connectionId);
	private event EventDelegateAssetBundleLoadFinish eventsAssetBundleLoadFinish_;

	/// <summary>
	/// Negative error codes handed to Fail handlers.
	/// </summary>
	public const int ERROR_ASSET_BUNDLE_LOAD_CONNECTION_FAILURE = -100;
	public const int ERROR_ASSET_BUNDLE_LOAD_NO_ASSET_BUNDLE = -200;
	public const int ERROR_ASSET_BUNDLE_LOAD_ASSET_NOT_FOUND = -250;
	public const int ERROR_ASSET_BUNDLE_LOAD_URL_IS_INVALID = -300;

	private static AssetBundleManager assetBundleManager_ = null;
	private static GameObject gameObject_ = null;

	/// <summary>
	/// Creates the manager lazily: the GameObject is made once and reused, and the component is
	/// added to it whenever no manager is stored yet.
	/// </summary>
	public static AssetBundleManager GetInstance()
	{
		if (assetBundleManager_ == null) {
			if (gameObject_ == null) {
				gameObject_ = new GameObject("AssetBundleManager");
			}

			gameObject_.AddComponent<AssetBundleManager>();
			assetBundleManager_ = gameObject_.GetComponent<AssetBundleManager>();
		}

		return assetBundleManager_;
	}

	/// <summary>
	/// Start fires first even for a null or empty URL, which then gets Fail with the invalid-URL
	/// code and Finish at once, with no coroutine. _connectionId defaults to 0 and is only passed
	/// through to handlers, so overlapping loads need distinct ids to be told apart.
	/// </summary>
	public void StartLoadAssetBundle<T>(string url, int version, List<string> names, int _connectionId = 0)
		where T : UnityEngine.Object
	{
		EventAssetBundleLoadStart (_connectionId);
		if (string.IsNullOrEmpty (url)) {
			EventAssetBundleLoadFail (_connectionId, AssetBundleManager.ERROR_ASSET_BUNDLE_LOAD_URL_IS_INVALID);
			EventAssetBundleLoadFinish (_connectionId);
			return;
		}

		StartCoroutine (LoadAssetBundle<T> (url, version, names, _connectionId));
	}

	private IEnumerator LoadAssetBundle<T>(string url, int version, List<string> names, int _connectionId) 
		where T : UnityEngine.Object
	{
		// Waits frame by frame until the cache system can serve LoadFromCacheOrDownload.
		while (!Caching.ready)
			yield return null;
		
		using (WWW www = WWW.LoadFromCacheOrDownload(url, version))
		{
			yield return www;

			if (!string.IsNullOrEmpty(www.error)) {
				EventAssetBundleLoadFail(_connectionId, AssetBundleManager.ERROR_ASSET_BUNDLE_LOAD_CONNECTION_FAILURE);
			}
			else {
				var assetBundle = www.assetBundle;

				if (assetBundle != null) {
					var getLoadedAssets= new List<Object>();
					// Assets load in list order and the result list matches names index for index,
					// so a name listed three times yields three entries. A name that isn't found
					// gives a null entry rather than a Fail event.
					foreach (string name in names) {
						var request = assetBundle.LoadAsync(name, typeof(T));
						yield return request;
						getLoadedAssets.Add(request.asset);
					}
					EventAssetBundleLoadSuccess(_connectionId, getLoadedAssets);
					// Unload(false) frees the bundle but keeps the already loaded assets usable,
					// after the Success handlers have run.
					assetBundle.Unload(false);
				} 
				else {
					EventAssetBundleLoadFail(_connectionId, AssetBundleManager.ERROR_ASSET_BUNDLE_LOAD_NO_ASSET_BUNDLE);
				}
			}
				
		}
		// Reached on the success, connection-failure and no-bundle paths alike, so each coroutine
		// run ends with Finish after its Success or Fail.
		EventAssetBundleLoadFinish (_connectionId);
	}

	//======================================Success=============================================
	public void AddEventAssetBundleLoadSuccessDelegate(EventDelegateAssetBundleLoadSuccess _delegate)
	{
		// Removing before adding keeps a handler from being registered twice, so repeated Add
		// calls still invoke it once per event; the other three Add methods follow the same
		// pattern.
		eventsAssetBundleLoadSuccess_ -= _delegate;
		eventsAssetBundleLoadSuccess_ += _delegate;
	}

	public void RemoveEventAssetBundleLoadSuccessDelegate(EventDelegateAssetBundleLoadSuccess _delegate)
	{
		eventsAssetBundleLoadSuccess_ -= _delegate;
	}

	private void EventAssetBundleLoadSuccess(int _connectionId, List<Object> _assetBundle)
	{
		// An event with no subscribers is null, so invoking it without this check would throw a
		// NullReferenceException.
		if (eventsAssetBundleLoadSuccess_ != null) {
			eventsAssetBundleLoadSuccess_ (_connectionId, _assetBundle);
		}
	}

	//======================================Fail=============================================
	public void AddEventAssetBundleLoadFailDelegate(EventDelegateAssetBundleLoadFail _delegate)
	{
		eventsAssetBundleLoadFail_ -= _delegate;
		eventsAssetBundleLoadFail_ += _delegate;
	}

	public void RemoveEventAssetBundleLoadFailDelegate(EventDelegateAssetBundleLoadFail _delegate)
	{
		eventsAssetBundleLoadFail_ -= _delegate;
	}

	private void EventAssetBundleLoadFail(int _connectionId, int _errorCode)
	{
		if (eventsAssetBundleLoadFail_ != null) {
			eventsAssetBundleLoadFail_ (_connectionId, _errorCode);
		}
	}

	//======================================Start=============================================
	public void AddEventAssetBundleLoadStartDelegate(EventDelegateAssetBundleLoadStart _delegate)
	{
		eventsAssetBundleLoadStart_ -= _delegate;
		eventsAssetBundleLoadStart_ += _delegate;
	}

	public void RemoveEventAssetBundleLoadStartDelegate(EventDelegateAssetBundleLoadStart _delegate)
	{
		eventsAssetBundleLoadStart_ -= _delegate;
	}

	private void EventAssetBundleLoadStart(int _connectionId)
	{
		if (eventsAssetBundleLoadStart_ != null) {
			eventsAssetBundleLoadStart_ (_connectionId);
		}
	}

	//======================================Finish=============================================
	public void AddEventAssetBundleLoadFinishDelegate(EventDelegateAssetBundleLoadFinish _delegate)
	{
		eventsAssetBundleLoadFinish_ -= _delegate;
		eventsAssetBundleLoadFinish_ += _delegate;
	}

	public void RemoveEventAssetBundleLoadFinishDelegate(EventDelegateAssetBundleLoadFinish _delegate)
	{
		eventsAssetBundleLoadFinish_ -= _delegate;
	}

	private void EventAssetBundleLoadFinish(int _connectionId)
	{
		if (eventsAssetBundleLoadFinish_ != null) {
			eventsAssetBundleLoadFinish_ (_connectionId);
		}
	}
}
