using UnityEngine;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

/// <summary>
/// Counts what one run does and sends it, with the saved per-run keys, as the player result
/// when the summary is shown. The counters start again after each send.
/// </summary>
public class PlayerStatistics : MonoBehaviour
{
	public PlayerBeh Player;
	public string AppVersion;
	public bool DevelopmentMode;
	public int MissionComplitedDistance;
	public float PlayStartTime;

	int sideObstacles, topObstacles, overturned, dropped, turns, secoundChances;
	int[] bosses = new int[3];
	int deathTurn, deathZombie, deathBoss1, deathBoss2;
	// Per gun config id: 0 Glock, 1 Desert Eagle, 2 Revolver, 3 Pump, 4 Obrzyn, 5 SMG.
	int[] guns = new int[6];

	public void SpawnObstacle(bool left, bool right, bool top)
	{
		if (left || right)
			sideObstacles++;
		if (top)
			topObstacles++;
	}

	public void SpawnTurn()
	{
		turns++;
	}

	// Level logic 1 is the lunch lady, 2 the baseball team; 0 ends a boss.
	public void SpawnBoss(int logic)
	{
		if (logic > 0)
			bosses[logic]++;
	}

	public void ObstacleOverturn()
	{
		overturned++;
	}

	public void ObstacleDrop()
	{
		dropped++;
	}

	public void GunCollected(int gunId)
	{
		guns[gunId]++;
	}

	public void Secound()
	{
		secoundChances++;
	}

	// reason 1 is a death in a turn; otherwise the pursuers, the boss or the baseball team caught the player.
	public void PlayerDeath(int reason, bool boss, bool baseball)
	{
		if (reason == 1)
			deathTurn++;
		else if (baseball)
			deathBoss2++;
		else if (boss)
			deathBoss1++;
		else
			deathZombie++;
	}

	public void ShowFreeCoinsMovie()
	{
		Player.HUD.MenuBeh.ShowFreeCoinsMovie();
	}

	public void ShowFreeCoinsMovieTapjoy()
	{
		Player.HUD.MenuBeh.ShowFreeCoinsMovieTapjoy();
	}

	public void SendStatistics()
	{
		string hero = Player.HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[Player.SelPlayer];
		string save = StoryConfig.GameSave + hero;
		Config k = Player.Konfig;
		int distance = (int)Player.HUD.score;
		int kills = Player.HUD.ZombiesKilled;
		int points = (int)(distance * k.SummaryDistanceToScore) + (int)(kills * k.SummaryKillsToScore);
		int found = PlayerPrefs.GetInt(save + "_CollectRationsInOne", 0);
		int earned = ((int)(points * k.SummaryScoreToRations) + found * k.RationsInCollectable) * (Menu.IsDoubleRations() ? 2 : 1);
		bool[] perk = Player.ActivePerk;

		MassPackCorridor.ServerSendPlayerResult(distance, kills, PlayerPrefs.GetInt(save + "_HeadsInOne", 0),
			sideObstacles, overturned, topObstacles, dropped, turns, bosses[1], bosses[2],
			deathTurn, deathZombie, deathBoss1, deathBoss2, secoundChances,
			Flag(perk, 2), Flag(perk, 5), Flag(perk, 1), Flag(perk, 3), Flag(perk, 0),
			found, earned, PlayerPrefs.GetInt("Coins", 0), points, PlayerPrefs.GetInt(save + "_CollectDiary", 0),
			guns[0], GunLevel(0), guns[3], GunLevel(3), guns[5], GunLevel(5),
			guns[2], GunLevel(2), guns[1], GunLevel(1), guns[4], GunLevel(4),
			PlayerPrefs.GetInt(save + "_class", 0), PlayerPrefs.GetInt(save + "_step", 0), hero,
			PlayerPrefs.GetInt("MovieAdsShowed", 0), AppVersion, (int)(Time.time - PlayStartTime),
			MissionComplitedDistance > 0 ? 1 : 0, MissionComplitedDistance);

		sideObstacles = topObstacles = overturned = dropped = turns = secoundChances = 0;
		deathTurn = deathZombie = deathBoss1 = deathBoss2 = MissionComplitedDistance = 0;
		bosses = new int[3];
		guns = new int[6];
	}

	static int Flag(bool[] flags, int i)
	{
		return flags != null && i < flags.Length && flags[i] ? 1 : 0;
	}

	static int GunLevel(int gunId)
	{
		return PlayerPrefs.GetInt("GunLevel" + gunId, 0);
	}
}
