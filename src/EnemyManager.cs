/*
 * Pools enemy objects and hands out inactive, unused ones at random, supplies random animation
 * names from inspector arrays, and keeps kill statistics for the current run that mission checks
 * read back. Awake and StartGame load the saved lifetime kill totals per hero and gun from
 * PreviewLabs.PlayerPrefs, Restart and ClearTempSave drop the run-only lists, and
 * AddKillToLastShoot writes the totals back. NewShoot must run before AddKillToLastShoot, because
 * each kill is credited to the newest entry of KillsInShoot. Only NewShoot adds to
 * ShootsInDistance and KillsInShoot, so index i of one pairs with index i of the other, and the
 * distance queries walk both backwards from the newest shot.
 */
using UnityEngine;

using System.Collections.Generic;
using System;

using PreviewLabs;

public class EnemyManager : MonoBehaviour {
	
	public int EnemyStartHP;
	public int BaseballStartHP;
	
	public Vector2 normalObstacleDMG;
	
	public string[] GunHitAnims;
	public string[] GunDeathsAnims;
	
	public string[] ObstacleHitAnims;
	public string[] TopObstacleHitAnims;
	
	public string[] DeathsAnims;
	public string[] DeathsTopAnims;
	public string[] KillByBoss;
	
	public EnemyHitFX[] AllEnemys;
	public EnemyHitFX[] FutboolEnemys;
	
	public PersuitTriggerControl[] AllPersuit;
	
	public ParticleSystem EyesFX;
	
	public PlayerBeh Player;
	
	//Statistic
	public List<int> KillsInShoot = new List<int>();
	/// <summary>
	/// Indexed as [Player.SelPlayer, Player.GunConfId], so SelPlayer must be 0 to 2 and GunConfId 0
	/// to 5. This array counts kills in the current run, while KillsFromGunTotal mirrors the saved
	/// keys "KillsFromGun_{hero}_{gun}".
	/// </summary>
	public int[,] KillsFromGun = new int[3,6];
	public int[,] KillsFromGunTotal = new int[3,6];
	
	/// <summary>
	/// One entry per shot, holding Player.RunnedDistance*2 at the moment of the shot. All distances
	/// in this class use that doubled scale.
	/// </summary>
	public List<float> ShootsInDistance = new List<float>();
	
	/// <summary>
	/// One entry per kill recorded by AddGunKill, AddSecondChanceKill or AddLaserBombKill, tagged
	/// with type_ 0, 10 or 20. The WithSecondChance queries only count the entries and never read
	/// type_.
	/// </summary>
	public List<KillConfig> KillsInDistance_ = new List<KillConfig>();
	
	[Serializable]
	public struct KillConfig{
		public float distance_;
		public int type_;
	}
	
	public StoryConfig Story;
	public ParticleSystem Heads;
	
	void Awake () {
		UpdateData();
	}
	
	/// <summary>
	/// Clears the run counts and reloads every lifetime total from its saved key, using 0 when the
	/// key is missing.
	/// </summary>
	public void UpdateData(){
		KillsFromGun = new int[3,6];
		KillsFromGunTotal = new int[3,6];
		
		KillsFromGunTotal[0,0] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_0_0", 0);
		KillsFromGunTotal[0,1] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_0_1", 0);
		KillsFromGunTotal[0,2] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_0_2", 0);
		KillsFromGunTotal[0,3] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_0_3", 0);
		KillsFromGunTotal[0,4] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_0_4", 0);
		KillsFromGunTotal[0,5] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_0_5", 0);
		
		KillsFromGunTotal[1,0] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_1_0", 0);
		KillsFromGunTotal[1,1] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_1_1", 0);
		KillsFromGunTotal[1,2] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_1_2", 0);
		KillsFromGunTotal[1,3] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_1_3", 0);
		KillsFromGunTotal[1,4] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_1_4", 0);
		KillsFromGunTotal[1,5] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_1_5", 0);
		
		KillsFromGunTotal[2,0] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_2_0", 0);
		KillsFromGunTotal[2,1] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_2_1", 0);
		KillsFromGunTotal[2,2] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_2_2", 0);
		KillsFromGunTotal[2,3] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_2_3", 0);
		KillsFromGunTotal[2,4] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_2_4", 0);
		KillsFromGunTotal[2,5] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_2_5", 0);
	}
	
	//To reset not working enemies
	void Start(){
		foreach(var a in AllEnemys){
			a.gameObject.SetActive(false);
		}
		
		foreach(var a in FutboolEnemys){
			a.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Deactivates every pooled enemy and clears its TurnPlayed flag, then empties the run
	/// statistics. KillsFromGunTotal keeps its loaded values. Heads is stopped here and started
	/// again by StartGame.
	/// </summary>
	public void Restart(){
		foreach(var a in AllEnemys){
			a.gameObject.SetActive(false);
			a.TurnPlayed = false;
		}
		foreach(var a in FutboolEnemys){
			a.gameObject.SetActive(false);
			a.TurnPlayed = false;
		}
		KillsInShoot = new List<int>();
		Heads.Stop();
		KillsFromGun = new int[3,6];
		
		ShootsInDistance = new List<float>();
		KillsInDistance_ = new List<KillConfig>();
	}
	
	public void StartGame(){
		KillsFromGun = new int[3,6];
		
		KillsFromGunTotal = new int[3,6];
		
		KillsFromGunTotal[0,0] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_0_0", 0);
		KillsFromGunTotal[0,1] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_0_1", 0);
		KillsFromGunTotal[0,2] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_0_2", 0);
		KillsFromGunTotal[0,3] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_0_3", 0);
		KillsFromGunTotal[0,4] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_0_4", 0);
		KillsFromGunTotal[0,5] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_0_5", 0);
		
		KillsFromGunTotal[1,0] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_1_0", 0);
		KillsFromGunTotal[1,1] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_1_1", 0);
		KillsFromGunTotal[1,2] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_1_2", 0);
		KillsFromGunTotal[1,3] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_1_3", 0);
		KillsFromGunTotal[1,4] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_1_4", 0);
		KillsFromGunTotal[1,5] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_1_5", 0);
		
		KillsFromGunTotal[2,0] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_2_0", 0);
		KillsFromGunTotal[2,1] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_2_1", 0);
		KillsFromGunTotal[2,2] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_2_2", 0);
		KillsFromGunTotal[2,3] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_2_3", 0);
		KillsFromGunTotal[2,4] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_2_4", 0);
		KillsFromGunTotal[2,5] = PreviewLabs.PlayerPrefs.GetInt("KillsFromGun_2_5", 0);
		
		Heads.Play();
	}
	
	/// <summary>
	/// Makes up to 50 random picks for an enemy that is inactive in the hierarchy, is not prev and
	/// is not Used. If every pick fails, it scans from index 0 instead. AllEnemys must not be
	/// empty, because index 0 is always read.
	/// </summary>
	public EnemyHitFX GetEnemy(EnemyHitFX prev = null){
		int trying = 50;
		int id = UnityEngine.Random.Range(0, AllEnemys.Length);
		while(trying > 0){
			--trying;
			if(!AllEnemys[id].gameObject.activeInHierarchy && AllEnemys[id] != prev && !AllEnemys[id].Used){
				break;
			}
			id = UnityEngine.Random.Range(0, AllEnemys.Length);
		}
		// A match found on the fiftieth pick also leaves trying at 0, so the scan still runs and
		// may return a different enemy that also qualifies.
		if(trying <= 0){
			id = 0;
			Debug.LogWarning("Cant find new random enemy");
			for(int i = 0; i < AllEnemys.Length; ++i){
				if(!AllEnemys[i].gameObject.activeInHierarchy  && AllEnemys[i] != prev && !AllEnemys[i].Used){
					id = i;
					break;
				}
			}
			
			// If the scan found nothing, id is still 0, so this check is what separates "index 0
			// qualifies" from "no enemy is available".
			if(AllEnemys[id].gameObject.activeInHierarchy || AllEnemys[id] == prev || AllEnemys[id].Used){
				Debug.LogError("No avaiable enemy!");
				return null;
			}
			
		}
		
		return AllEnemys[id];
	}
	
	/// <summary>
	/// Does the same search as GetEnemy, but over FutboolEnemys.
	/// </summary>
	public EnemyHitFX GetBaseballTeamEnemy(EnemyHitFX prev = null){
		int trying = 50;
		int id = UnityEngine.Random.Range(0, FutboolEnemys.Length);
		while(trying > 0){
			--trying;
			if(!FutboolEnemys[id].gameObject.activeInHierarchy && FutboolEnemys[id] != prev && !FutboolEnemys[id].Used){
				break;
			}
			id = UnityEngine.Random.Range(0, FutboolEnemys.Length);
		}
		if(trying <= 0){
			id = 0;
			Debug.LogWarning("Cant find new random enemy");
			for(int i = 0; i < FutboolEnemys.Length; ++i){
				if(!FutboolEnemys[i].gameObject.activeInHierarchy  && FutboolEnemys[i] != prev && !FutboolEnemys[i].Used){
					id = i;
					break;
				}
			}
			
			if(FutboolEnemys[id].gameObject.activeInHierarchy || FutboolEnemys[id] == prev || FutboolEnemys[id].Used){
				Debug.LogError("No avaiable enemy!");
				return null;
			}
			
		}
		
		return FutboolEnemys[id];
	}
	
	/// <summary>
	/// Despite its name, this is not random. It returns the index of the living enemy closest to
	/// the player along the player's local z axis. Zeroing x and y and taking Abs means an enemy at
	/// z -3 beats one at z 5. If no enemy is alive, the result stays 0. Player.enemies and
	/// Player.Persuits are read in parallel by the same index.
	/// </summary>
	public int GetRandomLiveEnemy(){
        int result = 0;
        float dist = 10000f;
        for (int i = 0; i < Player.enemies.Length; ++i) {
            if (Player.enemies[i] && Player.Persuits[i].PersuitBeh.EnemyHP > 0) {
                Vector3 v = Player.transform.InverseTransformPoint(Player.enemies[i].transform.position);
                v.x = 0;
                v.y = 0;
                float f = Mathf.Abs(v.z);
                if (f < dist) {
                    dist = f;
                    result = i;
                }
            }
        }
        return result;
	}
	
	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so every index is valid. An empty
	/// array throws an exception, and the same holds for the six methods below.
	/// </summary>
	public string RandomGunHitAnim(){
		return GunHitAnims[ UnityEngine.Random.Range(0, GunHitAnims.Length) ];
	}
	
	public string RandomGunDeathAnim(){
		return GunDeathsAnims[ UnityEngine.Random.Range(0, GunDeathsAnims.Length) ];
	}
	
	public string RandomObstacleHitAnim(){
		return ObstacleHitAnims[ UnityEngine.Random.Range(0, ObstacleHitAnims.Length) ];
	}
	
	public string RandomTopObstacleHitAnim(){
		return TopObstacleHitAnims[ UnityEngine.Random.Range(0, TopObstacleHitAnims.Length) ];
	}
	
	public string RandomDeathAnim(){
		return DeathsAnims[ UnityEngine.Random.Range(0, DeathsAnims.Length) ];
	}
	
	public string RandomTopDeathAnim(){
		return DeathsTopAnims[ UnityEngine.Random.Range(0, DeathsTopAnims.Length) ];
	}
	
	public string RandomKillByBossAnim(){
		return KillByBoss[ UnityEngine.Random.Range(0, KillByBoss.Length) ];
	}
	
	//Statistic
	public void NewShoot(){
		KillsInShoot.Add(0);
		
		ShootsInDistance.Add(Player.RunnedDistance*2);
	}
	
	/// <summary>
	/// Records one kill with type 0 at the current doubled distance. The two methods below differ
	/// only in the type code.
	/// </summary>
	public void AddGunKill(){
		Debug.LogWarning("GunKill");
		
		KillConfig c = new KillConfig();
		c.distance_ = Player.RunnedDistance*2;
		c.type_ = 0;
		KillsInDistance_.Add(c);
	}
	
	public void AddSecondChanceKill(){
		Debug.LogWarning("SecKill");
		
		KillConfig c = new KillConfig();
		c.distance_ = Player.RunnedDistance*2;
		c.type_ = 10;
		KillsInDistance_.Add(c);
	}
	
	public void AddLaserBombKill(){
		Debug.LogWarning("BombKill");
		
		KillConfig c = new KillConfig();
		c.distance_ = Player.RunnedDistance*2;
		c.type_ = 20;
		KillsInDistance_.Add(c);
	}
	
	/// <summary>
	/// The first step throws an exception if NewShoot has not run since the lists were last
	/// cleared, because Count-1 is then -1. Each kill raises the run counter and the lifetime
	/// counter for this hero and gun and saves the lifetime value at once.
	/// </summary>
	public void AddKillToLastShoot(){
		KillsInShoot[KillsInShoot.Count - 1]++;
		
		Player.CheckRunMission();
		
		KillsFromGun[Player.SelPlayer, Player.GunConfId]++;
		KillsFromGunTotal[Player.SelPlayer, Player.GunConfId]++;
		PreviewLabs.PlayerPrefs.SetInt("KillsFromGun_"+Player.SelPlayer+"_"+Player.GunConfId, KillsFromGunTotal[Player.SelPlayer, Player.GunConfId]);
		
		// The hero name, joined to StoryConfig.GameSave, forms the prefix of the per-hero mission
		// keys.
		string hero = Story.Story1.HeroNames[Player.SelPlayer];
		if(Player.Konfig.MaxGunLevel(Player.GunConfId)){
			PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + hero + "_KillsUpgradedGunInOne", 
				PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + hero + "_KillsUpgradedGunInOne", 0) + 1);
			PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + hero + "_KillsUpgradedGunInTotal", 
				PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + hero + "_KillsUpgradedGunInTotal", 0) + 1);
		}
		
		// The second kill of a shot adds to the "2" keys, and the third and every later kill adds
		// to the "3" keys. A shot with 4 kills therefore adds 1 to Once2 and 2 to Once3.
		if(KillsInShoot[KillsInShoot.Count - 1] >= 3){
			PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + hero + "_KillSimultaneouslyOnce3", 
				PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + hero + "_KillSimultaneouslyOnce3", 0) + 1);
			PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + hero + "_KillSimultaneouslyTotal3", 
				PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + hero + "_KillSimultaneouslyTotal3", 0) + 1);
		}else if(KillsInShoot[KillsInShoot.Count - 1] >= 2){
			PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + hero + "_KillSimultaneouslyOnce2", 
				PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + hero + "_KillSimultaneouslyOnce2", 0) + 1);
			PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + hero + "_KillSimultaneouslyTotal2", 
				PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + hero + "_KillSimultaneouslyTotal2", 0) + 1);
		}
	}
	
	/// <summary>
	/// Resets only the run statistics. It leaves the enemies and Heads alone, unlike Restart.
	/// </summary>
	public void ClearTempSave(){
		KillsFromGun = new int[3,6];
		KillsInShoot = new List<int>();
		
		ShootsInDistance = new List<float>();
		KillsInDistance_ = new List<KillConfig>();
	}
	
	/// <summary>
	/// Adds up kills from the newest shot backwards while each shot lies no more than MaxDistance
	/// behind the current doubled distance, and caps the sum at NeedKills. Example: at 200, shots
	/// at 190 (1 kill), 150 (2) and 80 (3), with MaxDistance 100 and NeedKills 5, the gaps are 10
	/// (1), 50 (3), then 120 &gt; 100, which returns 3.
	/// </summary>
	public int KillOnDistanceProcent(float MaxDistance, int NeedKills){
		if(ShootsInDistance.Count == 0 || KillsInShoot.Count == 0)
			return 0;
		
		float dist = 0;
		int kills = 0;
		for(int i = ShootsInDistance.Count-1; i >= 0; --i){
			dist = Player.RunnedDistance*2 - ShootsInDistance[i];
			
			if(dist > MaxDistance)
				return kills;
			
			kills += KillsInShoot[i];
			
			if(kills >= NeedKills)
				return NeedKills;
		}
		
		return kills;
	}
	
	/// <summary>
	/// Uses the same window as KillOnDistanceProcent, but counts each recorded kill as 1, so kills
	/// that do not come from shots also count.
	/// </summary>
	public int KillOnDistanceProcentWithSecondChance(float MaxDistance, int NeedKills){
		int kills = 0;
		
		if(KillsInDistance_.Count == 0)
			return 0;
		
		float dist = 0;
		for(int i = KillsInDistance_.Count-1; i >= 0; --i){
			dist = Player.RunnedDistance*2 - KillsInDistance_[i].distance_;
			
			if(dist > MaxDistance)
				return kills;
			
			kills += 1;
			
			if(kills >= NeedKills)
				return NeedKills;
		}
		
		return kills;
	}
	
	/// <summary>
	/// Returns how far back the oldest counted shot lies, as a truncated int, stopping when
	/// NeedKills is reached or the window is exceeded. With the example above and NeedKills 3, it
	/// returns 50.
	/// </summary>
	public int KillOnDistanceDistLeft(float MaxDistance, int NeedKills){
		if(ShootsInDistance.Count == 0 || KillsInShoot.Count == 0)
			return 0;
		
		float dist = 0;
		int kills = 0;
		for(int i = ShootsInDistance.Count-1; i >= 0; --i){
			
			// The window is checked before dist is updated, so an out-of-window shot returns the
			// previous shot's gap, or 0 if the newest shot is already outside.
			if(Player.RunnedDistance*2 - ShootsInDistance[i] > MaxDistance)
				return (int) dist;
			
			dist = Player.RunnedDistance*2 - ShootsInDistance[i];
			
			kills += KillsInShoot[i];
			
			if(kills >= NeedKills)
				return (int) dist;
		}
		
		return (int) dist;
	}
	
	/// <summary>
	/// With no shots, the goal is met only by distance. Otherwise the loop measures how far back,
	/// in doubled units, each shot lies from the current distance.
	/// </summary>
	public bool DistanceWithLessKills(float NeedDistance, float MaxKills){
		if(ShootsInDistance.Count == 0){
			if(Player.RunnedDistance*2 >= NeedDistance)
				return true;
			else
				return false;
		}
		
		float dist = 0;
		int kills = 0;
		// Fails as soon as the summed kills exceed MaxKills. It succeeds at the first shot at
		// least NeedDistance back, and that shot's own kills are included. Example: at 300, shots
		// at 250 (1 kill) and 120 (0), with NeedDistance 150 and MaxKills 1, the gaps are 50 (1
		// kill, continue), then 180, which returns true.
		for(int i = ShootsInDistance.Count-1; i >= 0; --i){
			dist = Player.RunnedDistance*2 - ShootsInDistance[i];
			kills += KillsInShoot[i];
			
			if(kills > MaxKills)
				return false;
			if(dist >= NeedDistance && kills <= MaxKills) return true;
			if(dist >= NeedDistance && kills > MaxKills) return false;
		}
		
		// Every shot lies within NeedDistance and the kills stayed within the limit, so the whole
		// run counts if it is long enough.
		if(Player.RunnedDistance*2 >= NeedDistance) return true;
		
		return false;
	}
	
	/// <summary>
	/// Here dist is the shot's absolute doubled distance, not a gap. It returns that position when
	/// the kills exceed MaxKills, returns NeedDistance once a shot at least NeedDistance back is
	/// reached within the limit, and returns 0 otherwise.
	/// </summary>
	public int DistanceFromLastMaxKills(float NeedDistance, int MaxKills){
		if(ShootsInDistance.Count == 0)
			return 0;
		
		float dist = 0;
		int kills = 0;
		for(int i = ShootsInDistance.Count-1; i >= 0; --i){
			dist = ShootsInDistance[i];
			kills += KillsInShoot[i];
			
			if(kills > MaxKills){
				return (int) dist;
			}
			
			if(Player.RunnedDistance*2 - dist >= NeedDistance && kills <= MaxKills){
				return (int) NeedDistance;
			}
			
			if(Player.RunnedDistance*2 - dist >= NeedDistance && kills > MaxKills){
				return (int) dist;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Uses the same logic as DistanceFromLastMaxKills, but over the kill records, each counting as
	/// one kill.
	/// </summary>
	public int DistanceFromLastMaxKillsWithSecondChance(float NeedDistance, int MaxKills){
		int kills = 0;
		
		float dist = 0;
		
		if(KillsInDistance_.Count == 0)
			return 0;
		
		for(int i = KillsInDistance_.Count-1; i >= 0; --i){
			dist = KillsInDistance_[i].distance_;
			
			kills += 1;
			
			if(kills > MaxKills){
				return (int) dist;
			}
			
			if(Player.RunnedDistance*2 - dist >= NeedDistance && kills <= MaxKills){
				return (int) NeedDistance;
			}
			
			if(Player.RunnedDistance*2 - dist >= NeedDistance && kills > MaxKills){
				return (int) dist;
			}
		}
		
		return 0;
	}
	//end Statistic
	
}
