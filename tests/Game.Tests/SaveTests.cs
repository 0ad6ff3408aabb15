using System.IO;
using UnityEngine;
using Xunit;
using PP = PreviewLabs.PlayerPrefs;

// Job 3: save and restore progress.
public class SaveTests
{
	[Fact]
	public void WhatTheGameFlushesIsReadBackEncryptedAtTheNextStart()
	{
		Driver.Reset();
		string device = Directory.CreateTempSubdirectory("save-tests").FullName;
		Application.persistentDataPath = device;
		BootTests.BootScene();
		Driver.Frame();
		int quality = PP.GetInt("SavedQuality", 0);
		new GameObject("Data").AddComponent<PlayerData>().AddCoins(250);

		Assert.DoesNotContain("Coins", File.ReadAllText(Path.Combine(device, "PlayerPrefs.txt")));

		// Another device has nothing; back on this one the saves are read again from its file.
		Application.persistentDataPath = Directory.CreateTempSubdirectory("save-tests").FullName;
		Assert.Equal(0, PP.GetInt("Coins", 0));
		Application.persistentDataPath = device;
		Assert.Equal(250, PP.GetInt("Coins", 0));
		Assert.NotEqual(0, quality);
		Assert.Equal(quality, PP.GetInt("SavedQuality", 0));
	}
}
