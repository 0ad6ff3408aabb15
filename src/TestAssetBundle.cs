/*
 * Drives a sample load. A UI call subscribes four handlers and requests three copies of one
 * GameObject from a bundle. Progress is shown in a text field, and each loaded copy is parented
 * under a container that ClearAssets empties. The isLoadingAssetBundle_ flag, set by the Start
 * handler and cleared by Finish, stops a second request from starting while one runs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TestAssetBundle : MonoBehaviour {

	bool isLoadingAssetBundle_;
	public Text logText_;
	public RectTransform loadedObjects_;

	public void ClearAssets()
	{
		List<GameObject> children = new List<GameObject>();
		// Children are copied into a list first, so none are destroyed while the transform is
		// still being enumerated.
		foreach (Transform child in loadedObjects_.transform) {
			children.Add(child.gameObject);
		}

		// Destroy all of them
		children.ForEach(child => Destroy(child));

	}

	public void LoadAssetBundleIos()
	{
		// The flag is already set by the time StartLoadAssetBundle returns, because the Start
		// handler is subscribed beforehand and Start fires synchronously.
		if (isLoadingAssetBundle_) {
			return;
		}

		AssetBundleManager manager = AssetBundleManager.GetInstance ();
		manager.AddEventAssetBundleLoadSuccessDelegate (EventAssetBundleLoadSuccess);
		manager.AddEventAssetBundleLoadFailDelegate (EventAssetBundleLoadFail);
		manager.AddEventAssetBundleLoadStartDelegate (EventAssetBundleLoadStart);
		manager.AddEventAssetBundleLoadFinishDelegate (EventAssetBundleLoadFinish);

		string url = "http://203.0.113.10/www/corridor/AssetBundles/iOS/CharacterRoom1.unity3d";
		int version = 1;
		List<string> names = new List<string> ();
		names.Add ("CharacterRoom1");
		names.Add ("CharacterRoom1");
		names.Add ("CharacterRoom1");
		manager.StartLoadAssetBundle<GameObject> (url, version, names);
	}

	void EventAssetBundleLoadSuccess (int _connectionId, List<Object> _assetBundle)
	{
		logText_.text = "Load success...";
		if (_assetBundle != null) {
			foreach	(Object obj in _assetBundle){
				// Each loaded object is instantiated, placed at x = 20 and scaled to (5, 5, -5),
				// so all three copies share one spot.
				GameObject go = (GameObject)Instantiate (obj);
				if (go != null) {
					Vector3 position = Vector3.zero;
					position.x += 20.0f;
					go.transform.position = position;

					Vector3 scale = go.transform.localScale;
					scale = new Vector3(5.0f, 5.0f, -5.0f);
					go.transform.localScale = scale;

					go.transform.SetParent (loadedObjects_);
				}
			}
		}
	}

	void EventAssetBundleLoadFail (int _connectionId, int _errorCode)
	{
		logText_.text = "Load fail: " + _errorCode;
	}

	void EventAssetBundleLoadStart (int _connectionId)
	{
		isLoadingAssetBundle_ = true;
		logText_.text = "Load started...";
	}

	void EventAssetBundleLoadFinish (int _connectionId)
	{
		// Unsubscribing all four handlers here undoes the subscriptions made for each request, so
		// the next request subscribes afresh.
		AssetBundleManager manager = AssetBundleManager.GetInstance ();
		manager.RemoveEventAssetBundleLoadSuccessDelegate (EventAssetBundleLoadSuccess);
		manager.RemoveEventAssetBundleLoadFailDelegate (EventAssetBundleLoadFail);
		manager.RemoveEventAssetBundleLoadStartDelegate (EventAssetBundleLoadStart);
		manager.RemoveEventAssetBundleLoadFinishDelegate (EventAssetBundleLoadFinish);

		isLoadingAssetBundle_ = false;
	}
}
