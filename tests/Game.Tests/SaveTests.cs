using System.Collections.Generic;
using System.IO;
using Facebook.MiniJSON;
using UnityEngine;
using Xunit;
using PP = PreviewLabs.PlayerPrefs;

// Save and restore progress; the server answers the game reads back.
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

	// A server answer as the game reads it: MiniJSON's whole numbers are long, others double,
	// and QuaneRen's readers turn them into the game's types.
	[Fact]
	public void ServerAnswerSurvivesAJsonRoundTripThroughTheGameReaders()
	{
		string answer = "{\"error\":{\"code\":7},\"player\":{\"key_id\":\"k-1\",\"coins\":1500,\"vip\":true,"
			+ "\"ratio\":2.5,\"next_reward_in_seconds\":86400000000,\"kits\":[1,\"two\",null]}}";
		Dictionary<string, object> read = Json.Deserialize(Json.Serialize(Json.Deserialize(answer))) as Dictionary<string, object>;
		Dictionary<string, object> player = (Dictionary<string, object>)QuaneRen.GetObjectFromDictionary(read, "player");

		Assert.Equal(7, QuaneRen.GetServerErrorCode(read));
		Assert.Equal("k-1", QuaneRen.GetStringValueFromDictionary(player, "key_id"));
		Assert.Equal(1500, QuaneRen.GetIntValueFromDictionary(player, "coins"));
		Assert.True(QuaneRen.GetBoolValueFromDictionary(player, "vip"));
		Assert.Equal(2.5f, QuaneRen.GetFloatValueFromDictionary(player, "ratio"));
		Assert.Equal(86400000000L, QuaneRen.GetLongValueFromDictionary(player, "next_reward_in_seconds"));
		Assert.Equal(new List<object> { 1L, "two", null }, player["kits"]);
		Assert.Null(Json.Deserialize("<html>502 Bad Gateway</html>"));
	}
}
