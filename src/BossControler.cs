/*
 * Runs one boss encounter at a time for the player. SpawnBoss activates a random entry of Bosses
 * under this object, sets its HP from player.Konfig.BossHp, enables the trigger collider and
 * schedules UpdateBoss every 0.3 s to keep the boss animator at the player's animator speed.
 * Damage arrives through DealDMG, which calls KillBoss at zero HP. KillBoss, KillSecondChance and
 * KillByBoss each end the fight by cancelling UpdateBoss, disabling the collider and hiding the HP
 * bar, and KillBoss hands the final cleanup to RemoveBoss on a delay. SpawnBaseballTeam switches
 * to a group fight with its own HP pool, and OnTriggerEnter handles what the boss runs into.
 */
using UnityEngine;

public class BossControler : MonoBehaviour
{
    public PlayerBeh player;

    public int BossCounter;

    public float BossClose;

    public bool Boss;

    public bool BaseballTeam = false;

    public GameObject[] Bosses;

    public Animator CurrBoss;

    public int BossHP;

    /// <summary>
    /// Shared HP pool of the baseball group, filled by SpawnBaseballTeam and drained by
    /// DmgToBaseballTeam; it is kept apart from BossHP.
    /// </summary>
    int BossHPBaseball;

    /// <summary>
    /// Incremented each time a boss dies or the baseball group spawns, and reset to 0 only by
    /// Restart.
    /// </summary>
    public int BossID;
    public float BossSpawnLerp;

    public Vector3 BossSpawnPos;

    /// <summary>
    /// Raised by CatchPlayer and cleared by Restart and SpawnBoss.
    /// </summary>
    public bool KillPlayer;

    public bool EnemyKillPlayerAnim;

    public string[] GunHitAnims;
    public string[] GunDeathsAnims;

    public bool IsClose;

    /// <summary>
    /// Set to 6 by SpawnBaseballTeam and zeroed by Restart and SpawnBoss.
    /// </summary>
    public int EnemysToSpawn;

    public int EnemysToKill;

    void Start()
    {
        Restart();
    }

    /// <summary>
    /// RemoveBoss runs first and returns early when CurrBoss is null. After it, every boss object
    /// is deactivated, so none stays visible from an earlier run.
    /// </summary>
    public void Restart()
    {
        RemoveBoss();
        Boss = false;
        BaseballTeam = false;
        BossCounter = 0;
        BossID = 0;
        BaseballTeam = false;
        EnemysToSpawn = 0;
        foreach (GameObject g in Bosses)
        {
            g.SetActive(false);
        }
        EnemysToSpawn = 0;
        EnemyKillPlayerAnim = false;
        KillPlayer = false;
        BaseballTeam = false;
    }

    /// <summary>
    /// Driven by the InvokeRepeating in SpawnBoss. CancelInvoke with no name stops every pending
    /// invoke on this component, not only this repetition.
    /// </summary>
    void UpdateBoss()
    {
        if (!Boss)
            CancelInvoke();

        if (!CurrBoss) return;

        CurrBoss.speed = player.PlayerAnimator.speed;

    }

    /// <summary>
    /// Ignored when no boss is active. The shot blend parameters are randomized before the hit clip
    /// is replayed from its start on layer 1, so consecutive hits look different.
    /// </summary>
    public void DealDMG(int DMG, DamageType _damageType)
    {
        if (!CurrBoss) return;

        RandomShootAnim();

        // Adds a randomized amount to the stored Bloodshed total: 100 damage adds between 0.1 and
        // 0.3.
        PreviewLabs.PlayerPrefs.SetFloat("Bloodshed", PreviewLabs.PlayerPrefs.GetFloat("Bloodshed", 0f) + DMG * 0.002f * UnityEngine.Random.Range(0.5f, 1.5f));

        CurrBoss.Play("ShotBlend", 1, 0);
        player.SFXManager.ZombieeSound(1, CurrBoss.GetComponent<EnemyHitFX>().SoundId, 3);

        BossHP -= DMG;
        // The bar shows HP as a share of the configured maximum: 125 left of 500 gives 0.25, and
        // negative HP after an overkill clamps to 0.
        player.HUD.BossHp.UpdateHp(Mathf.Clamp01((float)BossHP / (float)player.Konfig.BossHp));
        if (BossHP <= 0)
        {
            // KillBoss detaches the boss but leaves CurrBoss set until the delayed RemoveBoss
            // runs, so the death particles can still be reached here.
            KillBoss(_damageType);
            CurrBoss.GetComponent<EnemyHitFX>().DieNormalPart.Play();
        }
        else
            CurrBoss.GetComponent<EnemyHitFX>().GunHit();
    }

    /// <summary>
    /// Ends the fight without dealing HP damage. Unlike KillBoss, it records no WithoutSecondChance
    /// or gun counters, reports the kill through AddSecondChanceKill and schedules no RemoveBoss.
    /// </summary>
    public void KillSecondChance()
    {
        if (!CurrBoss) return;
        BossHP = 0;

        // Detaching lets the death animation play independently of this object's transform.
        CurrBoss.transform.transform.parent = null;

        CurrBoss.Play("secondchance_death_mid");

        player.SFXManager.ZombieeSound(2, CurrBoss.GetComponent<EnemyHitFX>().SoundId, 3);

        Boss = false;
        player.HUD.ZombiesKilled++;

        BossID++;

        player.Music.BossDeathMusic();

        // True only when every pursuer reports AllDeath; with no pursuers it stays true.
        bool _allDeath = true;
        for (int i = 0; i < player.Persuits.Length; i++)
        {
            if (!player.Persuits[i].PersuitBeh.AllDeath)
            {
                _allDeath = false;
                break;
            }
        }

        PreviewLabs.PlayerPrefs.SetFloat("TotalKills", PreviewLabs.PlayerPrefs.GetFloat("TotalKills", 0f) + 1);

        // Per-hero counters are keyed by the save prefix, the selected hero's name and a suffix.
        // Each is read with 0 as the default and written back plus one.
        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + player.HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[player.SelPlayer] + "_LunchLadyInOne", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + player.HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[player.SelPlayer] + "_LunchLadyInOne", 0) + 1);
        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + player.HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[player.SelPlayer] + "_LunchLadyInTotal", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + player.HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[player.SelPlayer] + "_LunchLadyInTotal", 0) + 1);

        if (_allDeath)
        {
            for (int i = 0; i < player.Persuits.Length; i++)
            {
                // When all pursuers are dead, each one gets the same 2.2 value.
                player.Persuits[i].PersuitCullDown = 2.2f;
            }
        }

        player.SFXManager.PlayHeavyRun(0);
        CancelInvoke("UpdateBoss");

        collider.enabled = false;

        BossCounter = 0;

        player.inTrap = false;
        player.WaitForTrap = false;

        for (int i = 0; i < player.Persuits.Length; i++)
        {
            player.Persuits[i].PersuitBeh.CleanPersuitAfterBoss();
        }
        player.HUD.BossHp.Hide();

        player.HUD.BossKilled(0);
        player.EnemyMgr.AddSecondChanceKill();

    }

    /// <summary>
    /// Cross-fades over 0.1 s on layer 0 into the turn clip, starting 3.8% into it; the left turn
    /// uses the unmirrored clip.
    /// </summary>
    public void PlayTurnAnims(bool left = false)
    {
        if (!CurrBoss) return;

        float frac = 0.038f;
        if (left)
        {
            CurrBoss.CrossFade("turn_2", 0.1f, 0, frac);
        }
        else
        {
            CurrBoss.CrossFade("turn_2_mir", 0.1f, 0, frac);
        }
    }

    public void SpawnBoss()
    {
        Boss = true;

        BossCounter = 0;
        BossSpawnLerp = 0;
        EnemysToSpawn = 0;
        EnemyKillPlayerAnim = false;
        KillPlayer = false;

        BaseballTeam = false;

        // Places the pivot 3 units beyond the level length on negative z: a LevelSize.y of 10 puts
        // it at local z = -13.
        player.BossPivot.localPosition = new Vector3(0, 0, -player.Konfig.LevelSize.y - 3.0f);

        transform.position = player.BossPivot.position;
        transform.rotation = player.BossPivot.rotation;

        // Integer Random.Range excludes its upper bound, so any entry of Bosses can be picked; an
        // empty array fails here.
        CurrBoss = Bosses[Random.Range(0, Bosses.Length)].GetComponent<Animator>();
        CurrBoss.gameObject.SetActive(true);

        CurrBoss.enabled = true;
        CurrBoss.speed = player.PlayerAnimator.speed;

        // The spawn clip starts 23% of the way in.
        CurrBoss.Play("boss_spawn", 0, 0.23f);

        player.Level.Level4Destruction.Play("anim");
        player.Level.Level4Destruction["anim"].speed = player.PlayerAnimator.speed * 1;
        player.Level.Level4Destruction["anim"].normalizedTime = 0;

        // With a zero local pose the boss sits on the pivot and follows this object, which was
        // just moved there.
        CurrBoss.transform.parent = transform;
        CurrBoss.transform.localPosition = Vector3.zero;
        CurrBoss.transform.localRotation = Quaternion.identity;
        CurrBoss.GetComponent<EnemyHitFX>().ShowEnemyRenderer(true);

        BossHP = player.Konfig.BossHp;

        player.BossClose = 0;

        // The first UpdateBoss runs 0.3 s after spawn, then every 0.3 s until cancelled.
        InvokeRepeating("UpdateBoss", 0.3f, 0.3f);

        collider.enabled = true;

        player.ClearPlayersBossData();

        // This last assignment wins, so the player is left with BossClose at -0.2 after
        // ClearPlayersBossData.
        player.BossClose = -0.2f;
        // The spawn position is 6.5 units ahead along the player's facing.
        BossSpawnPos = player.transform.position + player.transform.forward * 6.5f;

        player.HUD.BossHp.ShowBoss(0);
    }

    /// <summary>
    /// Returns the boss to its rest pose under this object, hides and deactivates it, and nulls
    /// CurrBoss so the guarded methods become no-ops. Reached from Restart and, with a delay, from
    /// KillBoss.
    /// </summary>
    public void RemoveBoss()
    {
        if (!CurrBoss) return;
        Boss = false;
        CurrBoss.transform.parent = transform;
        CurrBoss.transform.localPosition = Vector3.zero;
        CurrBoss.transform.localRotation = Quaternion.identity;
        CurrBoss.GetComponent<EnemyHitFX>().ShowEnemyRenderer(false);
        CurrBoss.gameObject.SetActive(false);
        // Parks this object at (0, 0, -8).
        transform.position = Vector3.back * 8;
        CurrBoss.enabled = false;
        CurrBoss = null;

        player.SFXManager.PlayHeavyRun(0);
        CancelInvoke("UpdateBoss");

        collider.enabled = false;

        BossCounter = 0;

        player.Music.BossDeathMusic();

        player.HUD.BossHp.Hide();
    }

    /// <summary>
    /// Ends the fight with the player caught and resets the player's pursuit and defense state.
    /// CurrBoss must be set, because its sound id is read without a null check.
    /// </summary>
    public void KillByBoss()
    {
        player.persuitClose = 1;
        player.Defense = false;
        player.PlayerStatus = PlayerBeh.Status.Standard;
        player.SFXManager.PlayHeavyRun(0);
        CancelInvoke("UpdateBoss");

        collider.enabled = false;

        BossCounter = 0;
        Debug.LogWarning("Play boss attack");

        player.SFXManager.ZombieeSound(3, CurrBoss.GetComponent<EnemyHitFX>().SoundId, 3);

        player.HUD.BossHp.Hide();
    }

    /// <summary>
    /// Needs CurrBoss set: DealDMG checks CurrBoss before calling, and SpawnBaseballTeam checks
    /// Boss.
    /// </summary>
    public void KillBoss(DamageType _damageType)
    {
        CurrBoss.transform.parent = null;

        CurrBoss.Play("death_shot_01");

        player.SFXManager.ZombieeSound(2, CurrBoss.GetComponent<EnemyHitFX>().SoundId, 3);

        Boss = false;
        // The cleanup waits 2 s of animation time: at player speed 1.5 it runs after about 1.33 s.
        Invoke("RemoveBoss", 2 / player.PlayerAnimator.speed);
        player.HUD.ZombiesKilled++;

        BossID++;

        player.Music.BossDeathMusic();

        bool _allDeath = true;
        for (int i = 0; i < player.Persuits.Length; i++)
        {
            if (!player.Persuits[i].PersuitBeh.AllDeath)
            {
                _allDeath = false;
                break;
            }
        }

        PreviewLabs.PlayerPrefs.SetFloat("TotalKills", PreviewLabs.PlayerPrefs.GetFloat("TotalKills", 0f) + 1);
        
        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + player.HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[player.SelPlayer] + "_LunchLadyInOne", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + player.HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[player.SelPlayer] + "_LunchLadyInOne", 0) + 1);
        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + player.HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[player.SelPlayer] + "_LunchLadyInOneWithoutSecondChance", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + player.HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[player.SelPlayer] + "_LunchLadyInOneWithoutSecondChance", 0) + 1);
        PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + player.HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[player.SelPlayer] + "_LunchLadyInTotal", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + player.HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[player.SelPlayer] + "_LunchLadyInTotal", 0) + 1);
        
        // Gun kills add to two extra per-hero counters.
        if (_damageType == DamageType.Gun)
        {
            PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + player.HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[player.SelPlayer] + "_LunchLadyInOneWithGun", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + player.HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[player.SelPlayer] + "_LunchLadyInOneWithGun", 0) + 1);
            PreviewLabs.PlayerPrefs.SetInt(StoryConfig.GameSave + player.HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[player.SelPlayer] + "_LunchLadyInTotalWithGun", PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + player.HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[player.SelPlayer] + "_LunchLadyInTotalWithGun", 0) + 1);
        }

        // Every damage type other than Gun, Unknown included, is reported as a laser bomb kill.
        player.EnemyMgr.AddKillToLastShoot();
        if (_damageType == DamageType.Gun)
            player.EnemyMgr.AddGunKill();
        else
            player.EnemyMgr.AddLaserBombKill();
       

        if (_allDeath)
        {
            for (int i = 0; i < player.Persuits.Length; i++)
            {
                player.Persuits[i].PersuitCullDown = 2.2f;
            }
        }

        player.SFXManager.PlayHeavyRun(0);
        CancelInvoke("UpdateBoss");

        collider.enabled = false;

        BossCounter = 0;
        player.inTrap = false;
        player.WaitForTrap = false;

        for (int i = 0; i < player.Persuits.Length; i++)
        {
            player.Persuits[i].PersuitBeh.CleanPersuitAfterBoss();
        }

        player.HUD.BossHp.Hide();
        player.HUD.BossKilled(0);
    }

    /// <summary>
    /// A boss that is still alive is killed with DamageType.Unknown first, so its cleanup and kill
    /// stats run before the group starts.
    /// </summary>
    public void SpawnBaseballTeam()
    {
        if (Boss)
            KillBoss(DamageType.Unknown);
        Debug.Log("Spawn baseball team");
        BaseballTeam = true;
        EnemysToSpawn = 6;
        EnemysToKill = 0;
        BossID++;

        player.Level.Level5Destruction.Play("anim");
        player.Level.Level5Destruction["anim"].speed = player.PlayerAnimator.speed * 1;
        player.Level.Level5Destruction["anim"].normalizedTime = 0;

        // The spawn sound delay shrinks as the player speeds up: 0.4 s at speed 1, 0.2 s at speed
        // 2.
        player.SFXManager.PlayBossSpawn(4, 0.4f / player.PlayerAnimator.speed);

        player.HUD.BossHp.ShowBoss(1);

        // One pool covers all six members: a BaseballStartHP of 40 gives 240.
        BossHPBaseball = player.EnemyMgr.BaseballStartHP * 6;

    }

    /// <summary>
    /// Picks a uniformly random clip name. An empty array throws, since Random.Range(0, 0) returns
    /// 0.
    /// </summary>
    public string RandomGunHitAnim()
    {
        return GunHitAnims[Random.Range(0, GunHitAnims.Length)];
    }
    public string RandomGunDeathAnim()
    {
        return GunDeathsAnims[Random.Range(0, GunDeathsAnims.Length)];
    }

    /// <summary>
    /// Only raises KillPlayer and plays the attack sound; unlike KillByBoss, it leaves the
    /// collider, HP bar and UpdateBoss running. CurrBoss must be set.
    /// </summary>
    public void CatchPlayer()
    {

        KillPlayer = true;
        Debug.LogWarning("Play boss attack");
        player.SFXManager.ZombieeSound(3, CurrBoss.GetComponent<EnemyHitFX>().SoundId, 3);

    }

    /// <summary>
    /// Dispatches on the tag of whatever enters this object's trigger collider.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.tag == "Zombiee")
        {
            // A pursuer collider must be a child of an object carrying PersuitTriggerControl. A
            // living pursuer takes 1000 damage with a random kill-by-boss animation.
            if (other.transform.parent.gameObject.GetComponent<PersuitTriggerControl>())
            {
                if (!other.transform.parent.gameObject.GetComponent<PersuitTriggerControl>().EnemyDeath)

                    other.transform.parent.gameObject.GetComponent<PersuitTriggerControl>().DealDMG(0, 1000, false, player.EnemyMgr.RandomKillByBossAnim(), 0);

                if (CurrBoss)
                {
                    // The layer 2 reaction plays only when that layer is neither in a Throw-tagged
                    // state nor mid-transition, so it does not cut off a throw.
                    if (!CurrBoss.GetCurrentAnimatorStateInfo(2).IsTag("Throw") && !CurrBoss.IsInTransition(2))
                    {
                        if (Random.Range(0, 2) == 0)
                            CurrBoss.CrossFade("obstacle_left", 0.2f, 2);
                        else
                            CurrBoss.CrossFade("obstacle_right", 0.2f, 2);
                    }
                }
            }

        }

        else if (other.gameObject.tag == "Obstacle")
        {
            ObstacleCtrl _baseBall = other.gameObject.GetComponent<ObstacleCtrl>();
            // Used makes each obstacle trigger the reaction once. Left is checked before Right,
            // and an obstacle flagged as neither stays unused.
            if (!_baseBall.Used)
            {
                if (_baseBall.Left)
                {
                    if (CurrBoss)
                        CurrBoss.CrossFade("obstacle_left", 0.2f, 2);
                    _baseBall.Used = true;
                    _baseBall.PlayBossAnim(player.PlayerAnimator.speed);
                }
                else if (_baseBall.Right)
                {
                    if (CurrBoss)
                        CurrBoss.CrossFade("obstacle_right", 0.2f, 2);
                    _baseBall.Used = true;
                    _baseBall.PlayBossAnim(player.PlayerAnimator.speed);
                }
            }
        }
        else if (other.gameObject.tag == "LaserBomb")
        {
            player.ExplodeLaserBomb(other.gameObject.GetComponent<LaserBomb>());
        }
        

        else if (other.gameObject.tag == "EnemyTrap")
        {
            Debug.Log("boss trap");
            // Each trap lowers player.BossClose by 0.1 within [MaxFarOverDistance, 1]: 0.05
            // becomes -0.05 unless the floor is higher.
            player.BossClose -= 0.1f;
            player.BossClose = Mathf.Clamp(player.BossClose, player.MaxFarOverDistance, 1.0f);
			// Disabling the trap's collider keeps it from firing again.
			other.collider.enabled = false;
            // Random.Range(0, 2) yields 0 or 1, which picks one of the two trip clips; CurrBoss is
            // used here without a check.
            int _rand = Random.Range(0, 2);
            if (_rand == 0)
            {
                CurrBoss.CrossFade("obstacle_trip_01", 0.15f, 0);
            }
            else  if (_rand == 1)
            {
                CurrBoss.CrossFade("obstacle_trip_02", 0.15f, 0);
            }

        }

    }

    /// <summary>
    /// Sets both trip blend parameters to independent values in [-1, 1].
    /// </summary>
    void RandomTripAnim()
    {
        CurrBoss.SetFloat("TripHor", Random.Range(-1.0f, 1.0f));
        CurrBoss.SetFloat("TripVert", Random.Range(-1.0f, 1.0f));
    }
    void RandomShootAnim()
    {
        CurrBoss.SetFloat("ShotHor", Random.Range(-1.0f, 1.0f));
        CurrBoss.SetFloat("ShotVert", Random.Range(-1.0f, 1.0f));
    }

    /// <summary>
    /// Only lowers the pool and the bar, and no kill step runs at zero. Clamp01 holds the bar at 0
    /// below that, and 60 left of 240 shows 0.25.
    /// </summary>
    public void DmgToBaseballTeam(int dmg)
    {
        BossHPBaseball -= dmg;
        player.HUD.BossHp.UpdateHp(Mathf.Clamp01((float)BossHPBaseball / ((float)player.EnemyMgr.BaseballStartHP * 6.0f)));
    }


    /// <summary>
    /// KillBoss tells only Gun apart; it handles the other values alike.
    /// </summary>
    public enum DamageType
    {
        Gun,
        SecondChance,
        Barrel,
        LaserBomb,
        Unknown
    }

}
