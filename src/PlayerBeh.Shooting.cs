/*
 * Resolves the player's attacks: shotgun and SMG shots, a wall barrel set off by a shotgun shot,
 * and a laser bomb. Each one damages either the boss or the pursuers in Persuits, slows pursuers,
 * and adds to per-hero counters in PreviewLabs PlayerPrefs, keyed by StoryConfig.GameSave plus the
 * selected hero's name. After each gun shot, newGunTarget picks a new random live target and sets
 * targetGunHold, which feeds the shot sound and the GunHold animator float. UpdateGunTarget
 * recomputes targetGunHold for the current target. Persuits and enemies share the index targetID,
 * and the ammo counts, gunTimer and the voice-line counters persist between calls.
 */
using UnityEngine;
using PreviewLabs;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public partial class PlayerBeh : MonoBehaviour {

	public void ShootShootGunNow(){
		// With no ammo the pending-shot flag is cleared, so the shot is dropped and not retried.
		if (ShootGun.Bullets <= 0) {
			shootgunShootActive = false;
			return;
		}
		// Counts only the other pursuers killed by spread damage; the main target's kill is never
		// added.
		int KillCounter = 0;
		EnemyMgr.NewShoot ();
		// While the player is at a wall explosion spot, the shotgun shot detonates the barrel
		// instead of hitting anyone, with a 1 second pursuit cooldown.
		if (InOnWallExplosion) {
			ExplodeBarel(1f, 100f);
			SFXManager.PlayExplosion(OnWallExplosionObj.transform.position);

		} else {
			
			// Base damage comes from the gun config and its saved upgrade level, which defaults to
			// 0. It is then lerped from dmg*Range at persuitClose 0 to full dmg at 1; Mathf.Lerp
			// clamps t. Example: dmg 50, Range 0.4, close 0.5 gives Lerp(20,50,0.5)=35.
			int dmg = Konfig.GunDmg(GunConfId,PlayerPrefs.GetInt("GunLevel" + GunConfId,0));
			// Add Fill dist modifier
			dmg = (int)Mathf.Lerp((float)dmg*Konfig.Guns[GunConfId].Range,(float)dmg,Persuits[targetID].persuitClose);
			// The fraction of dmg dealt to every non-target pursuer, lerped between Spread.x and
			// Spread.y by the target's closeness. Example: dmg 40, Spread (0.2,0.6), close 0.5
			// gives 0.4, so each other pursuer takes (int)16.
			float DmgFillDist = Mathf.Lerp(Konfig.Guns[GunConfId].Spread.x,Konfig.Guns[GunConfId].Spread.y,Persuits[targetID].persuitClose);
			// A pursuer counts as a headshot when its persuitClose is at least this value. Perk 0
			// lowers it by a per-gun amount, so headshots start farther out.
			float headshootDst = Konfig.GunHeadshoot(GunConfId,PlayerPrefs.GetInt("GunLevel" + GunConfId,0));
			if(ActivePerk[0]){
				headshootDst-=Konfig.Perks[0].Data[GunConfId];
			}
			// The boss takes the full damage; no pursuer is damaged or slowed in that case.
			if(BossBeh.Boss){
				BossBeh.DealDMG(dmg,BossControler.DamageType.Gun);
			}else{
				// Baseball team members get slowdown scaled by the headshot or normal baseball
				// factor, and only while the target was still alive.
				if(Persuits[targetID].PersuitBeh.BaseballTeamMember){
					if(Persuits[targetID].PersuitBeh.EnemyHP>0){
						Persuits[targetID].PersuitBeh.DealDMG(1,dmg,false,EnemyMgr.RandomGunDeathAnim(),0f);
						if(Persuits[targetID].persuitClose>=headshootDst){
							PersuitSlowDown((Konfig.Guns[ShootgunConfId].SlowDown*Konfig.BaseballHeadshootSlowdown),true,targetID);
						}else{
							PersuitSlowDown((Konfig.Guns[ShootgunConfId].SlowDown*Konfig.BaseballSlowDown),true,targetID);
						}
					}
					// Every other living pursuer takes spread damage and is tested against the
					// same headshot threshold using its own closeness; its non-headshot slowdown
					// is further cut to 60%.
					for(int i = 0;i<Persuits.Length;i++){
						if(i!=targetID&&Persuits[i].PersuitBeh.EnemyHP>0){
							Persuits[i].PersuitBeh.DealDMG(1,(int)((float)dmg*DmgFillDist),false,EnemyMgr.RandomGunDeathAnim(),0f);
							if(Persuits[i].persuitClose>=headshootDst){
								PersuitSlowDown((Konfig.Guns[ShootgunConfId].SlowDown*Konfig.BaseballHeadshootSlowdown*1.0f),true,i);
							}else{
								PersuitSlowDown((Konfig.Guns[ShootgunConfId].SlowDown*Konfig.BaseballSlowDown*0.60f),true,i);
							}
							// HP was above zero before the hit, so this counts only kills made by
							// this shot.
							if(Persuits[i].PersuitBeh.EnemyHP<=0){
								KillCounter++;
							}
						}
					}

				}else{
					// For ordinary pursuers the target gets the full gun slowdown, and bystanders
					// hit by the spread get 70% of it.
					if(Persuits[targetID].PersuitBeh.EnemyHP>0){
						Persuits[targetID].PersuitBeh.DealDMG(1,dmg,false,EnemyMgr.RandomGunDeathAnim(),0f);
						PersuitSlowDown((Konfig.Guns[ShootgunConfId].SlowDown*1f),true,targetID);

					}
					for(int i = 0;i<Persuits.Length;i++){
						if(i!=targetID&&Persuits[i].PersuitBeh.EnemyHP>0){
							Persuits[i].PersuitBeh.DealDMG(1,(int)((float)dmg*DmgFillDist),false,EnemyMgr.RandomGunDeathAnim(),0f);
							PersuitSlowDown((Konfig.Guns[ShootgunConfId].SlowDown*0.7f),true,i);
							if(Persuits[i].PersuitBeh.EnemyHP<=0){
								KillCounter++;
							}
						}
					}
				}
			}
		}
		// Two shot counters, InOne and InTotal, are incremented per shot. Which pair depends on
		// whether a boss, a baseball team or a normal chase is active.
		if(BossBeh.Boss){
			PlayerPrefs.SetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ShootsLunchInOne",PlayerPrefs.GetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ShootsLunchInOne",0)+1);
			PlayerPrefs.SetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ShootsLunchInTotal",PlayerPrefs.GetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ShootsLunchInTotal",0)+1);
		}else if(BossBeh.BaseballTeam){
			PlayerPrefs.SetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ShootsBaseballInOne",PlayerPrefs.GetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ShootsBaseballInOne",0)+1);
			PlayerPrefs.SetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ShootsBaseballInTotal",PlayerPrefs.GetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ShootsBaseballInTotal",0)+1);
		}else{
			PlayerPrefs.SetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ShootsInOne",PlayerPrefs.GetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ShootsInOne",0)+1);
			PlayerPrefs.SetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ShootsInTotal",PlayerPrefs.GetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ShootsInTotal",0)+1);
		}
		
		// Unlike the other counters this one is a float and is not keyed by hero.
		PlayerPrefs.SetFloat("BulletsShooted",PlayerPrefs.GetFloat("BulletsShooted",0)+1);
		// Stored as twice RunnedDistance, truncated to int.
		PlayerPrefs.SetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_LastShootDist",(int)(RunnedDistance*2f));
		ShootGun.Bullets--;
		shootgunShootActive = false;
		ShootGun.FX.Play();
		ShootGun.LightFX.Play();
		PlayerAnimator.Play("GunShoot",1,0);
		// Keeps the best record of simultaneous kills; a lower count never overwrites it.
		if (KillCounter > PlayerPrefs.GetInt (StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames [SelPlayer] + "_KillZombiesSimultaneously", 0)) {
			PlayerPrefs.SetInt (StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames [SelPlayer] + "_KillZombiesSimultaneously", KillCounter);
		}
		if (KillCounter > 0) {
			SFXManager.PlayerSound(6);
		}
		// The new target must be chosen before the shot sound and animator use targetGunHold. The
		// Lerp moves GunHold only one frame step toward it, about 0.067 of the gap at 60 fps.
		newGunTarget ();
		SFXManager.PlayPlayerShoot (targetGunHold);
		PlayerAnimator.SetFloat ("GunHold", Mathf.Lerp (PlayerAnimator.GetFloat ("GunHold"), targetGunHold, Time.deltaTime * 4));
		// Shots only count toward a voice line once the cooldown has run out. After
		// ShootVoiceBullets counted shots, an integer roll from 0 to 99 is made, and it passes
		// when it is at or below ShootVoiceChance. A chance of 30 therefore succeeds 31 times in
		// 100.
		if (ShootedCooldown <= 0f) {
			ShootedTimer = Konfig.Guns [ShootgunConfId].ShootVoiceTime;
			ShootedBullets++;
		}
		if (ShootedBullets >= Konfig.Guns [ShootgunConfId].ShootVoiceBullets) {
			ShootedBullets = 0;
			if (Random.Range (0, 100) <= Konfig.Guns [ShootgunConfId].ShootVoiceChance) {
				SFXManager.PlayerSound (Konfig.Guns [ShootgunConfId].SoundId);
				ShootedCooldown = Konfig.ShootingVoiceCooldown;
			}
		}
		// Counts shotgun shots for the reload cadence below.
		ShootgunBulletsShooted++;
		HUD.UpdateGunInfo(1,ShootGun.Bullets);
		// On the last bullet the shotgun is dropped, gun music is turned off and the count is
		// clamped to 0.
		if (ShootGun.Bullets <= 0) {
			HaveShootGun = false;
			Music.Gun=false;
			ShootGun.Bullets = 0;
			gunTimer = 0.3f;
			SFXManager.PlayPlayerNoAmmo ();
		} else {
			// Every ReloadAfter-th shot forces a reload with a longer stay time; with ReloadAfter
			// 2, that is the 2nd, 4th and later even shots. ReloadAfter must be nonzero, because
			// the modulo throws on zero.
			if (ShootgunBulletsShooted > 0 && ShootgunBulletsShooted % Konfig.Guns [ShootgunConfId].ReloadAfter == 0) {
				NeedReload = true;
				ShootGun.StayTimer = 1f;
			} else {
				NeedReload = false;
				ShootGun.StayTimer = 0.3f;
				gunTimer = 0.9f;
			}
		}
	}

	/// <summary>
	/// Detonates the current wall barrel. It throws back pursuers 0 to 2 and the player's own
	/// closeness to MaxFarOverDistance, which needs Persuits to hold at least three entries. It
	/// then hits the boss or all pursuers and records the extinguisher counters.
	/// </summary>
	public void ExplodeBarel(float culldown = 0, float damage = 0){
		PersuitCullDown = culldown;
		Persuits [0].persuitClose = MaxFarOverDistance;
		Persuits [1].persuitClose = MaxFarOverDistance;
		Persuits [2].persuitClose = MaxFarOverDistance;
		persuitClose = MaxFarOverDistance;
		SFXManager.FX.Explosion.transform.position = OnWallExplosionObj.transform.position;
		// Faces the explosion effect away from the player's right when the barrel lies within 90
		// degrees of transform.right, and along it otherwise.
		if(Vector3.Angle(transform.right,OnWallExplosionObj.transform.position - transform.position)<90f){
			SFXManager.FX.Explosion.transform.rotation = Quaternion.LookRotation(-transform.right,Vector3.up);
		}else{
			SFXManager.FX.Explosion.transform.rotation = Quaternion.LookRotation(transform.right,Vector3.up);
		}
		SFXManager.FX.Explosion.Play ();
		SFXManager.Explode.Play ();
		// Switches the barrel's visuals: the first collectable object is hidden and the second is
		// shown.
		OnWallExplosionObj.CollectableObjects [0].SetActive (false);
		OnWallExplosionObj.CollectableObjects [1].SetActive (true);
		// Clearing these stops the next shotgun shot from detonating the same barrel again.
		InOnWallExplosion = false;
		ExplosionObject = null;
		int KillCounter = 0;
		// The boss takes a fixed 200 barrel damage; it counts as a kill only if its HP reaches 0.
		if(BossBeh.Boss){
			BossBeh.DealDMG(200,BossControler.DamageType.Barrel);
			if(BossBeh.BossHP<=0){
				KillCounter++;
			}
		}else{
			// Living non-baseball pursuers are counted as kills before the 1000 damage is dealt.
			// Every pursuer, including dead ones and baseball members, is flagged and damaged.
			for(int i = 0;i<Persuits.Length;i++){
				if(Persuits[i].PersuitBeh.EnemyHP>0&&!Persuits[i].PersuitBeh.BaseballTeamMember){
					(KillCounter)++;
				}
				Persuits[i].PersuitBeh.ExtinguisherBomb = true;
				Persuits[i].PersuitBeh.DealDMG(1,1000,false,EnemyMgr.RandomGunDeathAnim(),2f);
			}

			if (KillCounter > PlayerPrefs.GetInt (StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames [SelPlayer] + "_KillZombiesSimultaneously", 0)) {
				PlayerPrefs.SetInt (StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames [SelPlayer] + "_KillZombiesSimultaneously", KillCounter);
			}
		}
		if (KillCounter > 0) {
			SFXManager.PlayerSound(6);
		}
		// The kill counters add the number of kills, and the usage counters add one per explosion.
		PlayerPrefs.SetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ExtinguisherKillInOne",PlayerPrefs.GetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ExtinguisherKillInOne",0)+KillCounter);
		PlayerPrefs.SetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ExtinguisherKillInTotal",PlayerPrefs.GetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ExtinguisherKillInTotal",0)+KillCounter);
		PlayerPrefs.SetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ExtinguisherInOne",PlayerPrefs.GetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ExtinguisherInOne",0)+1);
		PlayerPrefs.SetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ExtinguisherInTotal",PlayerPrefs.GetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ExtinguisherInTotal",0)+1);
	}



	/// <summary>
	/// Works like the barrel, but takes its values from perk 5 data: index 1 is the pursuit
	/// cooldown, 3 is the post-hit cooldown set on counted pursuers, and 4 is the boss damage.
	/// </summary>
	public void ExplodeLaserBomb(LaserBomb bomb){
		PersuitCullDown = Konfig.Perks [5].Data [1];
		Persuits [0].persuitClose = MaxFarOverDistance;
		Persuits [1].persuitClose = MaxFarOverDistance;
		Persuits [2].persuitClose = MaxFarOverDistance;
		persuitClose = MaxFarOverDistance;
		bomb.Explode ();
		int KillCounter = 0;
		if(BossBeh.Boss){
			BossBeh.DealDMG((int)Konfig.Perks [5].Data [4],BossControler.DamageType.LaserBomb);
			if(BossBeh.BossHP<=0){
				KillCounter++;
			}
		}else{
			for(int i = 0;i<Persuits.Length;i++){
				if(Persuits[i].PersuitBeh.EnemyHP>0&&!Persuits[i].PersuitBeh.BaseballTeamMember){
					(KillCounter)++;
					Persuits[i].PersuitBeh.AfterBossCooldown = Konfig.Perks [5].Data [3];
				}
				Persuits[i].PersuitBeh.LaserBomb = true;
				Persuits[i].PersuitBeh.DealDMG(1,1000,false,EnemyMgr.RandomGunDeathAnim(),0f);
			}
			// When OnlyGunKill is set, bomb kills update none of the simultaneous-kill records.
			if(!OnlyGunKill){
				if (KillCounter > PlayerPrefs.GetInt (StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames [SelPlayer] + "_KillZombiesSimultaneously", 0)) {
					PlayerPrefs.SetInt (StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames [SelPlayer] + "_KillZombiesSimultaneously", KillCounter);
				}
				// A kill of three increments both the 3 and the 2 counters, because both checks
				// run.
				if(KillCounter>=3){
					PlayerPrefs.SetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_KillSimultaneouslyOnce"+3,PlayerPrefs.GetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_KillSimultaneouslyOnce"+3,0)+1);
					PlayerPrefs.SetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_KillSimultaneouslyTotal"+3,PlayerPrefs.GetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_KillSimultaneouslyTotal"+3,0)+1);
				}
				if(KillCounter>=2){
					PlayerPrefs.SetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_KillSimultaneouslyOnce"+2,PlayerPrefs.GetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_KillSimultaneouslyOnce"+2,0)+1);
					PlayerPrefs.SetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_KillSimultaneouslyTotal"+2,PlayerPrefs.GetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_KillSimultaneouslyTotal"+2,0)+1);
				}
			}
		}
		if (KillCounter > 0) {
			SFXManager.PlayerSound(6);
		}
		PlayerPrefs.SetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_LaserBombKillInOne",PlayerPrefs.GetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_LaserBombKillInOne",0)+KillCounter);
		PlayerPrefs.SetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_LaserBombKillInTotal",PlayerPrefs.GetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_LaserBombKillInTotal",0)+KillCounter);
	}



	/// <summary>
	/// Resets all reload state, clears the reload animator layer, stops the reload sound and zeroes
	/// gunTimer. The animator check skips the animator calls when it is missing or destroyed.
	/// </summary>
	public void StopReload(){
		ReloadLerp = 0f;
		Reloading = false;
		ReloadAnim = false;
		if (PlayerAnimator) {
			PlayerAnimator.SetFloat ("Reload", 0f);
			PlayerAnimator.Play ("none", 2, 0);
		}
		SFXManager.PlayerShootgunReload.Stop ();
		Reloading = false;
		gunTimer = 0f;
	}



	/// <summary>
	/// Single-target shot: the damage falls off with distance as with the shotgun, but there is no
	/// spread to other pursuers.
	/// </summary>
	public void ShootSMGNow(){
		if (SMG.Bullets <= 0) {
			SMGShootActive = false;
			return;
		}
		EnemyMgr.NewShoot ();
		int dmg = Konfig.GunDmg(GunConfId,PlayerPrefs.GetInt("GunLevel" + GunConfId,0));
		// Add Fill dist modifier
		dmg = (int)Mathf.Lerp((float)dmg*Konfig.Guns[GunConfId].Range,(float)dmg,Persuits[targetID].persuitClose);
		//Damage to Boss and Persuit
		bool Killed = false;
		if(BossBeh.Boss){
			BossBeh.DealDMG(dmg,BossControler.DamageType.Gun);
		}else{
			// Records that the target was alive before the hit, so the kill sound plays only when
			// this shot is the one that kills it.
			if(Persuits[targetID].PersuitBeh.EnemyHP>0){
				Killed = true;
			}
			Persuits[targetID].PersuitBeh.DealDMG(targetID+1,dmg,false,string.Empty,0f);
			if(Killed&&Persuits[targetID].PersuitBeh.EnemyHP<=0){
				
				SFXManager.PlayerSound(6);
			}
		}
		//Save Counters
		if(BossBeh.Boss){
			PlayerPrefs.SetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ShootsLunchInOne",PlayerPrefs.GetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ShootsLunchInOne",0)+1);
			PlayerPrefs.SetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ShootsLunchInTotal",PlayerPrefs.GetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ShootsLunchInTotal",0)+1);
		}else if(BossBeh.BaseballTeam){
			PlayerPrefs.SetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ShootsBaseballInOne",PlayerPrefs.GetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ShootsBaseballInOne",0)+1);
			PlayerPrefs.SetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ShootsBaseballInTotal",PlayerPrefs.GetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ShootsBaseballInTotal",0)+1);
		}else{
			PlayerPrefs.SetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ShootsInOne",PlayerPrefs.GetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ShootsInOne",0)+1);
			PlayerPrefs.SetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ShootsInTotal",PlayerPrefs.GetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_ShootsInTotal",0)+1);
		}
		
		PlayerPrefs.SetFloat("BulletsShooted",PlayerPrefs.GetFloat("BulletsShooted",0)+1);
		PlayerPrefs.SetInt(StoryConfig.GameSave+HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[SelPlayer]+"_LastShootDist",(int)(RunnedDistance*2f));
		SMG.Bullets--;
		SMGShootActive = false;
		SMG.FX.Play();
		SMG.LightFX.Play ();
		PlayerAnimator.Play("SMGShoot",1,0);
		// Here the headshot threshold only changes the slowdown for baseball members; damage is
		// not affected.
		float headshootDst = Konfig.GunHeadshoot(GunConfId,PlayerPrefs.GetInt("GunLevel" + GunConfId,0));
		if(ActivePerk[0]){
			headshootDst-=Konfig.Perks[0].Data[GunConfId];
		}
		if(Persuits[targetID].PersuitBeh.BaseballTeamMember){
			if(Persuits[targetID].persuitClose>=headshootDst){
				PersuitSlowDown(Konfig.Guns[SmgConfId].SlowDown*Konfig.BaseballHeadshootSlowdown,true,targetID);
			}else{
				PersuitSlowDown(Konfig.Guns[SmgConfId].SlowDown*Konfig.BaseballSlowDown,true,targetID);
			}
		}else{
			PersuitSlowDown(Konfig.Guns[SmgConfId].SlowDown*1f,true,targetID);
		}
		// Unlike the shotgun, the SMG has no reload cadence; its stay timer is simply zeroed on
		// each shot.
		SMG.StayTimer = 0f;
		newGunTarget ();
		SFXManager.PlayPlayerShoot (targetGunHold);
		PlayerAnimator.SetFloat ("GunHold", Mathf.Lerp (PlayerAnimator.GetFloat ("GunHold"), targetGunHold, Time.deltaTime * 4));
		if (ShootedCooldown <= 0f) {
			ShootedTimer = Konfig.Guns [SmgConfId].ShootVoiceTime;
			ShootedBullets++;
		}
		if (ShootedBullets >= Konfig.Guns [SmgConfId].ShootVoiceBullets) {
			ShootedBullets = 0;
			if (Random.Range (0, 100) <= Konfig.Guns [SmgConfId].ShootVoiceChance) {
				SFXManager.PlayerSound (Konfig.Guns [SmgConfId].SoundId);
				ShootedCooldown = Konfig.ShootingVoiceCooldown;
			}
		}
		HUD.UpdateGunInfo(2,SMG.Bullets);
		// On the last bullet the SMG is dropped, using a shorter gunTimer than the shotgun.
		if (SMG.Bullets <= 0) {
			HaveSMG = false;
			Music.Gun=false;
			SMG.Bullets = 0;
			gunTimer = 0.15f;
			SFXManager.PlayPlayerNoAmmo();
		}
	}

	/// <summary>
	/// Picks a new random live target and sets how the gun is held. A random hold between 0.42 and
	/// 0.58 is used when there is no enemy object, when the target is dead or on its after-hit
	/// cooldown, or during a boss.
	/// </summary>
	void newGunTarget(){
		targetID = EnemyMgr.GetRandomLiveEnemy();
		if(!enemies[targetID]){
			Debug.LogError("No Enemy Target!");
			targetGunHold = Random.Range(0.42f,0.58f);
			return;
		}
		if(Persuits[targetID].PersuitBeh.EnemyHP<=0||Persuits[targetID].PersuitBeh.AfterBossCooldown>0){
			targetGunHold = Random.Range(0.42f,0.58f);
			return;
		}
		if (BossBeh.Boss) {
			targetGunHold = Random.Range (0.42f, 0.58f);
		} else if (Vector3.Distance (enemies [targetID].transform.position, transform.position) > 4) {
			targetGunHold = 0.5f;
		
		} else {
			// Maps the angle from the player's right to the enemy onto the hold value: 90 degrees
			// gives 0.5 and 99 degrees gives 0.6. A 0 degree angle gives -0.5, which is clamped to
			// 0.30.
			targetGunHold = (Vector3.Angle(transform.right,enemies [targetID].transform.position - transform.position)-90)/90f + 0.5f;
			targetGunHold = Mathf.Clamp(targetGunHold,0.30f,0.7f);
		}
	}

	/// <summary>
	/// Recomputes the hold for the current target without retargeting, and leaves it unchanged
	/// during a boss. It uses a wider clamp than newGunTarget, and returns to 0.5 when the target
	/// is close in space but its persuitClose is 0.2 or less.
	/// </summary>
	void UpdateGunTarget(){
		if (BossBeh.Boss) {
			return;
		}
		if (enemies [targetID]) {
			if (Vector3.Distance (enemies [targetID].transform.position, transform.position) > 4) {
				targetGunHold = 0.5f;
			} else if(Persuits[targetID].persuitClose>0.2f){
				targetGunHold =(Vector3.Angle(transform.right,enemies [targetID].transform.position - transform.position)-90)/90f + 0.5f;
				targetGunHold = Mathf.Clamp(targetGunHold,0.22f,0.72f);
			}else{
				targetGunHold= 0.5f;
			}
		} else {
			targetGunHold = 0.5f;
		}
	}

}
