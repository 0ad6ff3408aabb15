// Stand-in for Amazon GameCircle (GameCircleSocial, GameCircleManager): the player is never signed in.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameCircleManager : MonoBehaviour
{
}

public class GameCircleSocial : ISocialPlatform, ILocalUser
{
	static readonly GameCircleSocial instance = new GameCircleSocial();

	public static GameCircleSocial Instance { get { return instance; } }

	public ILocalUser localUser { get { return this; } }
	public string userName { get { return ""; } }
	public string id { get { return ""; } }
	public bool authenticated { get { return false; } }

	public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
	public void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
	public void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }
	public void ShowAchievementsUI() { }
	public void ShowLeaderboardUI() { }
}
