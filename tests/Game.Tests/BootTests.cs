using System;
using System.IO;
using UnityEngine;
using Xunit;

// Boot (Logo) and preload (Preload), from Start through the driver to the scene asked for.
public class BootTests : IDisposable
{
	public void Dispose()
	{
		GameServer.Stop();
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	// A new start, with the server up for the patcher that the boot runs first.
	static void Fresh()
	{
		Driver.Reset();
		Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid())).FullName;
		MassMoviePlayer.StopMovie();
		MassMoviePlayer.HideMovieImage();
		GameServer.Start();
	}

	// The boot scene: Logo on a camera, with the objects its fields name.
	internal static Logo BootScene()
	{
		GameObject go = new GameObject("Logo");
		go.AddComponent<Camera>();
		Logo logo = go.AddComponent<Logo>();
		logo.NextRun = Child(go, "NextRun");
		logo.Progress = Child(go, "Progress");
		logo.Failed = Child(go, "Failed");
		logo.DownloadProgress = Child(go, "DownloadProgress").AddComponent<TextMesh>();
		return logo;
	}

	// The preload scene: Preload on a camera, with its LoadYamlStoryConfig and the objects its fields name.
	static Preload PreloadScene()
	{
		GameObject go = new GameObject("Preload");
		go.AddComponent<Camera>();
		Preload preload = go.AddComponent<Preload>();
		preload.LoadingMesh = Child(go, "LoadingMesh").transform;
		preload.DownloadConfig = Child(go, "DownloadConfig").AddComponent<LoadYamlStoryConfig>();
		preload.ToHide = Child(go, "ToHide");
		preload.LoadIcon = Child(go, "LoadIcon");
		preload.DownloadingIcon = Child(go, "DownloadingIcon");
		preload.DownloadingProcent = Child(go, "DownloadingProcent").AddComponent<TextMesh>();
		return preload;
	}

	[Fact]
	public void FirstStartRunsThePatcherPlaysIntroMovieThenAsksPreloadAfterATenthOfASecond()
	{
		Fresh();
		Logo logo = BootScene();
		Assert.True(Driver.RunUntil(() => logo.DownloadProgress.text == "100%", 10));
		Assert.False(logo.Progress.activeSelf);
		Driver.Run(2);
		Assert.Empty(Driver.ScenesAsked);
		Driver.Run(2);
		Assert.Equal(new[] { "preload" }, Driver.ScenesAsked);
		Assert.Equal(0, PreviewLabs.PlayerPrefs.GetInt("IngoreMovie", -1));
		Assert.False(logo.NextRun.activeSelf);
		// No video player on this device: the movie fails to start, the loading image is up.
		Assert.Equal(MassMoviePlayer.MovieState.INITIALIZATION_FAILED, MassMoviePlayer.GetMovieState());
		Assert.True(PlayMovieCorridor.GetMovieImageState());
		Assert.InRange(PreviewLabs.PlayerPrefs.GetInt("SavedQuality", 0), 1, 3);
	}

	[Fact]
	public void StartAfterGameStartSkipsMovie()
	{
		Fresh();
		PreviewLabs.PlayerPrefs.SetInt("GameStart", 1);
		PreviewLabs.PlayerPrefs.SetInt("SavedQuality", 2);
		Logo logo = BootScene();
		Assert.True(Driver.RunUntil(() => Driver.ScenesAsked.Contains("preload"), 10));
		Assert.Equal(1, PreviewLabs.PlayerPrefs.GetInt("IngoreMovie", -1));
		Assert.True(logo.NextRun.activeSelf);
		Assert.Equal(MassMoviePlayer.MovieState.STOPPED, MassMoviePlayer.GetMovieState());
		Assert.False(PlayMovieCorridor.GetMovieImageState());
		Assert.Equal(2, PreviewLabs.PlayerPrefs.GetInt("SavedQuality", 0));
	}

	// With the server down the patcher fails and the boot stops on Failed; Try again, with the server up, goes on.
	[Fact]
	public void PatcherFailureShowsFailedAndTryAgainGoesOnToPreload()
	{
		Fresh();
		GameServer.Stop();
		Logo logo = BootScene();
		Assert.True(Driver.RunUntil(() => logo.Failed.activeSelf, 10));
		Driver.Run(10);
		Assert.Empty(Driver.ScenesAsked);
		Assert.False(logo.Progress.activeSelf);

		GameServer.Start();
		logo.TryAgain();
		Assert.True(Driver.RunUntil(() => Driver.ScenesAsked.Contains("preload"), 10));
		Assert.False(logo.Failed.activeSelf);
	}

	[Fact]
	public void PreloadStartsMassPackAndAsksRunner()
	{
		Fresh();
		PreviewLabs.PlayerPrefs.SetInt("IngoreMovie", 1);
		Time.timeScale = 0f;
		PreloadScene();
		Assert.True(Driver.RunUntil(() => Driver.ScenesAsked.Contains("runner"), 10));
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(MassPack)));
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(MassPackCorridor)));
		Assert.Equal(1, PreviewLabs.PlayerPrefs.GetInt("NewArmorySesion", 0));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(PlayMovieCorridor.GetMovieImageState());
	}

	[Fact]
	public void PreloadAfterFirstStartStopsTheFailedIntroMovie()
	{
		Fresh();
		BootScene();
		Driver.RunUntil(() => Driver.ScenesAsked.Contains("preload"), 10);
		PreloadScene();
		Assert.True(Driver.RunUntil(() => Driver.ScenesAsked.Contains("runner"), 10));
		Assert.Equal(MassMoviePlayer.MovieState.STOPPED, MassMoviePlayer.GetMovieState());
		Assert.False(PlayMovieCorridor.GetMovieImageState());
	}
}
