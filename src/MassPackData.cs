/*
 * Serializable container for a list of leaderboard entries, each with one key and three
 * per-platform values, plus private methods that append an empty entry or remove one by index.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MassPackData
{
	[System.Serializable]
	public class GameCenterLeaderboardId
	{
		public string id_;
		public string iosId_;
		public string androidId_;
		public string amazonId_;
	}

	public List<GameCenterLeaderboardId> GameCenterLeaderboardIdList_ = new List<GameCenterLeaderboardId>(3);

	// add game center leaderboard id
	private void AddGameCenterLeaderboardId()
	{
		GameCenterLeaderboardIdList_.Add(new GameCenterLeaderboardId());
	}

	// remove game center leaderboard id
	private void RemoveGameCenterLeaderboardId(int index)
	{
		GameCenterLeaderboardIdList_.RemoveAt(index);
	}

}
