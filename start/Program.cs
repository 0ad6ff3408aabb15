// The start: Unity's part for the boot and preload scenes, run through the engine stand-in's
// driver, up to the scene whose objects are not written ("runner").
using System;
using UnityEngine;

/// <summary>
/// Starts a local game server, then builds the boot object with its Logo fields wired and steps the
/// driver until a "preload" scene is asked, then repeats this with Preload until "runner" is asked.
/// The boot object is destroyed before Preload is built. Finally it prints the server requests, the
/// cached catalogue flag, asked scenes, chosen preference values and the movie state.
/// </summary>
static class Program
{
	static void Main()
	{
		GameServer.Start();

		GameObject boot = new GameObject("Logo");
		boot.AddComponent<Camera>();
		Logo logo = boot.AddComponent<Logo>();
		logo.NextRun = Child(boot, "NextRun");
		logo.Progress = Child(boot, "Progress");
		logo.Failed = Child(boot, "Failed");
		logo.DownloadProgress = Child(boot, "DownloadProgress").AddComponent<TextMesh>();
		// Ends when Logo asks for "preload", not after a fixed time.
		Driver.RunUntil(() => Driver.ScenesAsked.Contains("preload"), 300);
		Console.WriteLine("patcher progress: " + logo.DownloadProgress.text);
		UnityEngine.Object.Destroy(boot);

		GameObject scene = new GameObject("Preload");
		scene.AddComponent<Camera>();
		Preload preload = scene.AddComponent<Preload>();
		preload.LoadingMesh = Child(scene, "LoadingMesh").transform;
		preload.DownloadConfig = Child(scene, "DownloadConfig").AddComponent<LoadYamlStoryConfig>();
		preload.ToHide = Child(scene, "ToHide");
		preload.LoadIcon = Child(scene, "LoadIcon");
		preload.DownloadingIcon = Child(scene, "DownloadingIcon");
		preload.DownloadingProcent = Child(scene, "DownloadingProcent").AddComponent<TextMesh>();
		Driver.RunUntil(() => Driver.ScenesAsked.Contains("runner"), 300);
		// Runs five more steps after "runner" is asked, before results are read.
		Driver.Run(5);

		foreach (GameServer.Request request in GameServer.Requests)
			Console.WriteLine("server answered: /" + request.Path);
		// Prints only whether the cached catalogue string is non-empty.
		Console.WriteLine("store catalogue cached: " + (PlayerPrefs.GetString("mass_pack_corridor_store", "") != ""));

		Console.WriteLine("scenes asked: " + string.Join(", ", Driver.ScenesAsked));
		foreach (string key in new[] { "GameStart", "IngoreMovie", "SavedQuality", "DevicePower", "NewArmorySesion" })
			Console.WriteLine(key + " = " + PreviewLabs.PlayerPrefs.GetInt(key, 0));
		Console.WriteLine("movie: " + MassMoviePlayer.GetMovieState());
		GameServer.Stop();
	}

	/// <summary>
	/// Because the child is parented, destroying the parent also removes it.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}
}
