using UnityEngine;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

/// <summary>
/// One chaser slot behind the player (PersuitID 0 middle, 1 left, 2 right). It runs one pooled
/// enemy model, AllEnemys, with EnemyHP hit points; a dead enemy is left behind and, after a
/// cooldown, a fresh one takes the slot. Baseball team members come from the team's pool until it
/// is used up.
/// </summary>
public class PersuitTriggerControl : MonoBehaviour {
	public PlayerBeh Player;
	public int PersuitID;
	public int EnemyHP;
	public EnemyHitFX AllEnemys;

	public bool BaseballTeamMember;
	public bool EnemyDeath;
	/// <summary>
	/// The slot is dead and has nothing left to send (baseball team used up).
	/// </summary>
	public bool AllDeath;
	public bool KillPlayer;
	public bool EnemyKillPlayerAnim;
	public bool SecoundChance;
	public bool ExtinguisherBomb;
	public bool LaserBomb;

	/// <summary>
	/// Seconds until a dead enemy is replaced; replacements wait while a boss is live.
	/// </summary>
	public float AfterBossCooldown;
	/// <summary>
	/// 1 at death, down to 0 as the body falls; the slot does not close in meanwhile.
	/// </summary>
	public float EnemyDeathPosLerp;

	public float RespawnCooldown = 3f;

	public void Play(){
		Spawn(Player.EnemyMgr.GetEnemy(AllEnemys), Player.EnemyMgr.EnemyStartHP, false);
	}

	public void PlayBaseballTeam(){
		Player.BossBeh.EnemysToSpawn--;
		Spawn(Player.EnemyMgr.GetBaseballTeamEnemy(AllEnemys), Player.EnemyMgr.BaseballStartHP, true);
	}

	void Spawn(EnemyHitFX enemy, int hp, bool baseball){
		Release();
		if(!enemy){
			return;
		}
		AllEnemys = enemy;
		enemy.Used = true;
		enemy.Control = this;
		enemy.TurnPlayed = false;
		enemy.transform.parent = transform;
		enemy.transform.localPosition = Vector3.zero;
		enemy.transform.localRotation = Quaternion.identity;
		enemy.gameObject.SetActive(true);
		enemy.ShowEnemyRenderer(true);
		Player.enemies[PersuitID] = enemy.Anims;
		enemy.Anims.Play("Run", 0, Random.value);
		EnemyHP = hp;
		BaseballTeamMember = baseball;
		EnemyDeath = AllDeath = KillPlayer = EnemyKillPlayerAnim = SecoundChance = false;
		EnemyDeathPosLerp = 0;
		AfterBossCooldown = 0;
	}

	/// <summary>
	/// Sends the current model back to the pool.
	/// </summary>
	void Release(){
		if(!AllEnemys){
			return;
		}
		AllEnemys.Used = false;
		AllEnemys.transform.parent = transform;
		AllEnemys.gameObject.SetActive(false);
	}

	public void Restart(){
		Release();
		EnemyHP = 0;
		BaseballTeamMember = false;
		EnemyDeath = AllDeath = KillPlayer = EnemyKillPlayerAnim = SecoundChance = ExtinguisherBomb = LaserBomb = false;
		AfterBossCooldown = 0;
		EnemyDeathPosLerp = 0;
	}

	/// <summary>
	/// from is 0 for hits that are not shots (boss, trap, second chance) and above 0 for shots;
	/// anim names the death animation (empty picks one); delay adds to the wait for a replacement.
	/// </summary>
	public void DealDMG(int from, int dmg, bool secondChance, string anim, float delay){
		bool bomb = LaserBomb;
		// The extinguisher's kills are counted by PlayerBeh, not as shots.
		bool extinguisher = ExtinguisherBomb;
		ExtinguisherBomb = LaserBomb = false;
		if(EnemyHP <= 0 || !AllEnemys){
			return;
		}
		int taken = Mathf.Min(dmg, EnemyHP);
		EnemyHP -= dmg;
		if(BaseballTeamMember){
			Player.BossBeh.DmgToBaseballTeam(taken);
		}
		if(EnemyHP > 0){
			AllEnemys.Anims.Play(Player.EnemyMgr.RandomGunHitAnim(), 1, 0);
			AllEnemys.GunHit();
			return;
		}
		EnemyHP = 0;
		EnemyDeath = true;
		EnemyDeathPosLerp = 1;
		AfterBossCooldown = Mathf.Max(AfterBossCooldown, RespawnCooldown + delay);
		// The body stays where it fell while the slot moves on.
		AllEnemys.transform.parent = null;
		AllEnemys.Anims.Play(anim == string.Empty ? Player.EnemyMgr.RandomGunDeathAnim() : anim, 0, 0);
		AllEnemys.DieNormalPart.Play();
		Player.SFXManager.ZombieeSound(2, AllEnemys.SoundId, PersuitID);
		Player.HUD.ZombiesKilled++;
		PlayerPrefs.SetFloat("TotalKills", PlayerPrefs.GetFloat("TotalKills", 0f) + 1);
		if(bomb){
			Player.EnemyMgr.AddLaserBombKill();
		}else if(secondChance){
			Player.EnemyMgr.AddSecondChanceKill();
		}else if(from > 0 && !extinguisher){
			Player.EnemyMgr.AddKillToLastShoot();
			Player.EnemyMgr.AddGunKill();
		}
		if(BaseballTeamMember){
			Player.BossBeh.EnemysToKill++;
		}
	}

	public void CatchPlayer(){
		if(EnemyHP > 0 && AllEnemys){
			KillPlayer = true;
		}
	}

	/// <summary>
	/// With every chaser dead, the middle slot sends in a fresh enemy just to catch the player.
	/// </summary>
	public void ForceCatchPlayer(){
		if(PersuitID != 0){
			return;
		}
		Spawn(Player.EnemyMgr.GetEnemy(AllEnemys), 0, false);
		KillPlayer = AllEnemys;
	}

	public void PlayTurnAnims(int dir){
		if(EnemyHP <= 0 || !AllEnemys){
			return;
		}
		// Middle takes the wide turn, the inner side the tight one, the outer side the middle one;
		// these match the curves PlayerBeh picks from Beziers.
		int turn = PersuitID == 0 ? 1 : ((PersuitID == 1) == (dir == 0) ? 3 : 2);
		AllEnemys.Anims.CrossFade("turn_" + turn + (dir == 1 ? "_mir" : ""), 0.1f, 0, 0f);
	}

	/// <summary>
	/// After a boss, slots whose enemy died wait a full cooldown before a new one comes.
	/// </summary>
	public void CleanPersuitAfterBoss(){
		AllDeath = false;
		if(EnemyDeath){
			BaseballTeamMember = false;
			AfterBossCooldown = RespawnCooldown;
		}
	}

	void Update(){
		if(!Player.Playing){
			return;
		}
		if(EnemyDeathPosLerp > 0){
			EnemyDeathPosLerp -= Time.deltaTime;
			if(EnemyDeathPosLerp <= 0 && EnemyDeath && !SecoundChance){
				Release();
			}
		}
		if(KillPlayer && !EnemyKillPlayerAnim && Player.Persuits[PersuitID].persuitClose >= 0.8f){
			EnemyKillPlayerAnim = true;
			AllEnemys.Anims.CrossFade("catch_0", 0.1f, 0, 0f);
			Player.SFXManager.ZombieeSound(3, AllEnemys.SoundId, PersuitID);
		}
		if(!EnemyDeath || AllDeath || Player.BossBeh.Boss || Player.Catched){
			return;
		}
		AfterBossCooldown -= Time.deltaTime;
		if(AfterBossCooldown > 0){
			return;
		}
		Player.Persuits[PersuitID].persuitClose = Player.MaxFarOverDistance;
		if(!BaseballTeamMember){
			Play();
		}else if(Player.BossBeh.EnemysToSpawn > 0){
			PlayBaseballTeam();
		}else{
			AllDeath = true;
			foreach(PlayerBeh.PersuitElement p in Player.Persuits){
				if(!p.PersuitBeh.AllDeath){
					return;
				}
			}
			// The whole team is down.
			Player.BossBeh.BaseballTeam = false;
			Player.HUD.BossHp.Hide();
			Player.HUD.BossKilled(1);
			foreach(PlayerBeh.PersuitElement p in Player.Persuits){
				p.PersuitBeh.CleanPersuitAfterBoss();
			}
		}
	}

	/// <summary>
	/// Running into a knocked-over obstacle trips the enemy: it is hurt and falls back.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if(other.tag != "EnemyTrap" || EnemyHP <= 0){
			return;
		}
		other.enabled = false;
		EnemyTrigerControl trap = other.GetComponent<EnemyTrigerControl>();
		bool top = trap && trap.ObstacleType == EnemyTrigerControl.ObstacleTypes.above_01;
		EnemyManager mgr = Player.EnemyMgr;
		DealDMG(0, (int)Random.Range(mgr.normalObstacleDMG.x, mgr.normalObstacleDMG.y), false, top ? mgr.RandomTopDeathAnim() : mgr.RandomDeathAnim(), 0);
		if(EnemyHP > 0){
			AllEnemys.Anims.CrossFade(top ? mgr.RandomTopObstacleHitAnim() : mgr.RandomObstacleHitAnim(), 0.1f, 0, 0f);
		}
		Player.PersuitTrapSlowDown(Random.Range(Player.Konfig.PersuitSlowDown.x, Player.Konfig.PersuitSlowDown.y), PersuitID);
	}
}
