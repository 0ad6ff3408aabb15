/*
 * Plays game sound effects and voice lines through assigned AudioSources, scaling each by the SFX
 * preference from PreviewLabs.PlayerPrefs and by per-category multipliers. Start applies the
 * volume and, when DefaultEnviro is set, takes obstacle, door, lamp, explosion and cutscene
 * sources from it. Hero voice lines go through PlayerSound, which holds a VoiceActive lock
 * released by a timed Invoke. Zombie voices use numbered source slots, where ZombieIsClose and
 * LastZombiesId drive InvokedZombieRunN callbacks that restart a looping run sound. The stop
 * methods cancel every pending Invoke, and PauseVolume rewrites the stored preference and then
 * reapplies it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SoundManager : MonoBehaviour {
	public PlayerBeh Player;
	public fxmanager FX;
	public SoundEnvironment DefaultEnviro;
	/// <summary>
	/// Per-category multipliers that the play methods apply on top of SFXVolume. For example, Steps
	/// 0.2 with SFXVolume 1 plays footsteps at volume 0.2.
	/// </summary>
	public float VoiceIngame = 1;
	public float VoiceRooster = 1;
	public float Steps = 0.2f;
	public float Shoots = 0.7f;
	public float Zombiee = 1;
	public float ZombieeFootball = 1;
	public float Boss = 1;
	public float Cutscene = 1;
	/// <summary>
	/// In ZombieeSound, x is the camera distance up to which zombie voices play at full weight, and
	/// y is the further distance over which they fade to zero.
	/// </summary>
	public Vector2 ZombiePan;
	public float Ambient;
	public float flare;
	public float Obstacles;
	
	public AudioSource[] Clicks;
	public AudioSource[] Menu;
	public AudioSource[] CutsceneSounds;
	public AudioSource ZombieeAmbient;
	public AudioSource[] ZombieeAttak;
	public AudioSource[] ZombieeDie;
	public AudioSource[] ZombieeHit;
	public AudioSource[] BossSpawn;
	
	public GunSound PlayerShoot;
	public RoomInfo CharactersRoom;
	public AudioSource[] PlayerFoot;
	public AudioSource[] PlayerJump;
	public AudioSource[] PlayerLand;
	public AudioSource[] PlayerTurnHit;
	public AudioSource PlayerNoAmmo;
	public AudioSource PlayerShootgunReload;
	public AudioSource[] PlayerShellFall;
	public AudioSource[] PlayerBatFall;
	public AudioSource[] PlayerGunFall;
	public AudioSource[] CollectSFX;
	
	public AudioSource[] PlayerHitBat;
	public AudioSource[] BloodSplat;
	public AudioSource LampHit;
	public AudioSource CollectPoint;
	/// <summary>
	/// Progress through the collect-point pitch sweep, from 0 to 1, raised by 0.2 on each
	/// UpdateCollectPoint tick.
	/// </summary>
	private float CollectProgress;
	public AudioSource CoinsReward;
	public AudioSource[] HeavyRun;
	public AudioSource OpenDoor;
	public AudioSource[] Explosion;

	/// <summary>
	/// A group of interchangeable obstacle sources paired with a delay value. Start may replace the
	/// arrays of these with DefaultEnviro's.
	/// </summary>
	[System.Serializable]
	public class ObstacleSFX{
		public float Delay;
		public AudioSource[] Sounds;
	}
	public ObstacleSFX[] ObstaclesFlor;
	public ObstacleSFX[] ObstaclesTop;
	public AudioSource Explode;
	public AudioSource SpeakerClick;
	public AudioSource[] FlareSfx;
	/// <summary>
	/// Clip sets for a hero's voice categories. PlayerSound picks a random clip from the same-named
	/// arrays reached through Player.HeroAnimEvent.Sounds.
	/// </summary>
	[System.Serializable]
	public class HeroSounds{
		public AudioClip[] Roster;
		public AudioClip[] Start;
		public AudioClip[] Collect;
		public AudioClip[] Effort;
		public AudioClip[] Shooting;
		public AudioClip[] SmgLongShooting;
		public AudioClip[] Kill;
		public AudioClip[] Die;
		public AudioClip[] DieInTurn;
	}

	/// <summary>
	/// One entry per zombie kind in ZombieesConfig, indexed by ZombieeSound's zombie argument. The
	/// Id argument chooses which array is drawn from.
	/// </summary>
	[System.Serializable]
	public class ZombieSounds{
		public AudioClip[] Running;
		public AudioClip[] Hit;
		public AudioClip[] Die;
		public AudioClip[] Attack;
		public AudioClip[] Turn;
	}

	/// <summary>
	/// A cooldown timestamp shared by PlayPlayerFoot and PlayBloodSplat, so a blood splat also
	/// silences footsteps until it runs out, and the reverse.
	/// </summary>
	private float PlayerTimer1;
	private float MusicVolume;
	/// <summary>
	/// Cached by UpdateVolume, with a default of 1 when no preference is stored. Play methods
	/// multiply source volumes by it.
	/// </summary>
	[HideInInspector]
	public float SFXVolume;
	/// <summary>
	/// Overwritten from Player.HUD.MenuBeh.PlayerId each time PlayerSound(0) runs.
	/// </summary>
	public int PlayerID;
	public AudioSource PlayerVoiceSource;
	public AudioSource[] RoosterVoiceSource;
	public AudioSource[] ZombieeVoiceSource;
	public ZombieSounds[] ZombieesConfig;
	/// <summary>
	/// One flag per zombie voice slot, matching InvokedZombieRun0 to InvokedZombieRun3. Both stop
	/// methods clear all four. A source index above 3 would overrun LastZombiesId.
	/// </summary>
	public bool[] ZombieIsClose = new bool[4];
	private int[] LastZombiesId = new int[4];
	/// <summary>
	/// While true, PlayerSound drops every id except 4, 5, 7, 8 and 9. RemoveVoiceLock clears it.
	/// </summary>
	private bool VoiceActive = false;


	void Start (){
		UpdateVolume();
		// The environment's Explosion array needs at least one entry, because Explode takes its
		// first element.
		if(DefaultEnviro){
			ObstaclesFlor = DefaultEnviro.ObstaclesFlor;
			ObstaclesTop = DefaultEnviro.ObstaclesTop;
			OpenDoor = DefaultEnviro.OpenDoor;
			LampHit = DefaultEnviro.LampHit;
			Explosion = DefaultEnviro.Explosion;
			Explode = DefaultEnviro.Explosion[0];
			CutsceneSounds = DefaultEnviro.CutsceneSounds;
		}
	}

	/// <summary>
	/// Sets volume directly only on the ambient, click and flare sources, skipping null entries.
	/// The other sources get their volume when they are played.
	/// </summary>
	public void UpdateVolume(){
		SFXVolume = PreviewLabs.PlayerPrefs.GetFloat("SFX", 1f);
		if(ZombieeAmbient){
			ZombieeAmbient.volume = SFXVolume * Ambient;
		}
		foreach(AudioSource pula in Clicks){
			if(pula){
			pula.volume = SFXVolume;
			}
		}
		foreach(AudioSource pulla in FlareSfx){
			if(pulla){
			pulla.volume = SFXVolume * flare;
			}
		}
	}
	
	/// <summary>
	/// The volume is reset on every call, so a changed preference takes effect even before
	/// UpdateVolume runs again.
	/// </summary>
	public void PlayClick (int id){	
		Clicks[id].volume = SFXVolume;
		Clicks[id].Play();
	}
	
	/// <summary>
	/// A positive invok delays the start by that many seconds. For id 11, the one-second
	/// StopMenuAscend timer counts from this call, not from when a delayed sound begins.
	/// </summary>
	public void PlayMenu (int id, float invok = 0){	
		Menu[id].volume = SFXVolume;
		if (invok > 0) {
			Menu[id].PlayDelayed(invok);
		}else{
			Menu[id].Play();
		}
		if (id == 11) {Invoke("StopMenuAscend", 1f);}
	}
	
	/// <summary>
	/// Moves the boss source to the player's position before playing, so a positioned source is
	/// heard at the player.
	/// </summary>
	public void PlayBossSpawn (int id, float invok = 0){	
		BossSpawn[id].transform.position = Player.transform.position;
		BossSpawn[id].volume = SFXVolume;
		if (invok > 0) {
			BossSpawn[id].PlayDelayed(invok);
		}else{
			BossSpawn[id].Play();
		}
	}
	
	/// <summary>
	/// Starts or stops Menu[10] at whatever volume it already has; no volume is set here.
	/// </summary>
	public void PlayCounter (bool on){	
		if(on){
			Menu[10].Play();
		}else{
			Menu[10].Stop();
		}
	}
	
	public void StopMenuAscend (){	
		Menu[11].Stop();
	}
	
	public void PlaySpeakerClick (){
		SpeakerClick.Play();
	}

	public void ZombieeAmbientFX (float distance){
	}
	
	/// <summary>
	/// Shot volume is Shoots times SFXVolume, for example 0.7 at the full setting. Every shot also
	/// plays a random shell-drop sound.
	/// </summary>
	public void PlayPlayerShoot(float balans = 0.5f){
		PlayerShoot.PlayShoot(Shoots * SFXVolume);
		PlayPlayerShellFall();
	}
	
	public void PlayPlayerNoAmmo(){
		PlayerNoAmmo.volume = 1 * SFXVolume;
		PlayerNoAmmo.Play();
	}
	
	public void PlayCollect(){
		// Picks a source that is not already playing, giving up after 10 tries and playing the
		// last pick.
		if(CollectSFX.Length <= 0){ return; }
		int rand = Random.Range(0, CollectSFX.Length);
		int limit = 10;
		while(CollectSFX[rand].isPlaying && limit > 0 ){
			rand = Random.Range(0, CollectSFX.Length);
			limit -= 1;
		}
		CollectSFX[rand].volume = 1 * SFXVolume;
		CollectSFX[rand].Play();
	}
	
	public void PlayPlayerShellFall(){
		if(PlayerShellFall.Length <= 0){ return; }
		int rand = Random.Range(0, PlayerShellFall.Length);
		// Shell drops play at half the SFX volume.
		PlayerShellFall[rand].volume = SFXVolume * 0.5f;
		PlayerShellFall[rand].Play();
	}
	
	public void PlayPlayerBatFall(){
		if(PlayerBatFall.Length <= 0){ return; }
		int rand = Random.Range(0, PlayerBatFall.Length);
		PlayerBatFall[rand].volume = SFXVolume;
		PlayerBatFall[rand].Play();
	}
	
	public void PlayPlayerGunFall(){
		if(PlayerGunFall.Length <= 0){ return; }
		int rand = Random.Range(0, PlayerGunFall.Length);
		PlayerGunFall[rand].volume = SFXVolume;
		PlayerGunFall[rand].Play();
	}
	
	public void PlayPlayerFoot(){
		// At most one footstep every 0.1 s. The shared timer can also hold footsteps back for up
		// to 1.1 s after a blood splat.
		if(PlayerTimer1 > Time.time){ return;}
		// PlayerFoot needs at least one entry, since Random.Range(0, 0) returns 0 and indexing
		// would then fail. The same holds for the other arrays used here without a length check.
		int rand = Random.Range(0, PlayerFoot.Length);
		PlayerFoot[rand].volume = Steps * SFXVolume;
		PlayerFoot[rand].Play();
		PlayerTimer1 = Time.time + 0.1f;
	}

	public void PlayPlayerJump(){
		int rand = Random.Range(0, PlayerJump.Length);
		PlayerJump[rand].volume = 1 * SFXVolume;
		PlayerJump[rand].Play();
	}
	
	public void PlayPlayerLand(){
		int rand = Random.Range(0, PlayerLand.Length);
		PlayerLand[rand].volume = 1 * SFXVolume;
		PlayerLand[rand].Play();
	}
	public void PlayPlayerTurnHit(){
		int rand = Random.Range(0, PlayerTurnHit.Length);
		PlayerTurnHit[rand].volume = 0.7f * SFXVolume;
		PlayerTurnHit[rand].Play();
	}
	
	public void PlayZombieeAttak(){
		Debug.LogError("Bad sound!");
		int rand = Random.Range(0, ZombieeAttak.Length);
		ZombieeAttak[rand].Play();
	}
	
	public void PlayZombieeDie(float distance){
		int rand = Random.Range(0, ZombieeDie.Length);
		int limit = 10;
		while(ZombieeDie[rand].isPlaying && limit > 0 ){
			rand = Random.Range(0, ZombieeDie.Length);
			limit -= 1;
		}
		ZombieeDie[rand].volume = 1 * SFXVolume;
		ZombieeDie[rand].Play();
	}
	
	public void PlayZombieeHit(float distance){
	}
	
	public void PlayBloodSplat(){
		if(PlayerTimer1 > Time.time){ return;}
		int rand = Random.Range(0, BloodSplat.Length);
		// Each splat gets a random volume between 0.6 and 0.8 of SFXVolume and then sets a random
		// 0.55–1.1 s cooldown.
		BloodSplat[rand].volume = Random.Range(0.6f, 0.8f) * SFXVolume;
		BloodSplat[rand].Play();
		PlayerTimer1 = Time.time + Random.Range(0.55f, 1.1f);
	}
	
	public void PlayLamphit(float volume = 1){
		LampHit.volume = volume * SFXVolume;
		LampHit.Play();
	}
	
	/// <summary>
	/// Starts a pitch sweep in which UpdateCollectPoint runs every 0.08 s. Calling again during a
	/// sweep resets progress and adds a second repeating invoke; the by-name CancelInvoke stops
	/// both once progress reaches 1.
	/// </summary>
	public void PlayCollectPoint(float pitch = 1){
		CollectProgress = 0;
		CollectPoint.volume = SFXVolume;
		CollectPoint.Play();
		InvokeRepeating("UpdateCollectPoint", 0.08f,0.08f);
	}
	
	private void UpdateCollectPoint(){
		// Pitch runs from 0.9 toward 1.1. The first ticks give 0.9, 0.94 and 0.98, and the sound
		// stops after about five ticks, or roughly 0.4 s.
		CollectPoint.pitch = Mathf.Lerp(0.9f, 1.1f, CollectProgress);
		CollectPoint.volume = SFXVolume;
		CollectProgress += 0.2f;
		if(CollectProgress >= 1){
			CollectPoint.Stop();
			CancelInvoke("UpdateCollectPoint");
		}
	}
	
	public void PlayCoinsReward(){
		CoinsReward.Play();
	}
	
	/// <summary>
	/// Nothing plays unless the player is playing. close is clamped by Lerp to 0–1 and maps to a
	/// volume of 0.6–1, for example 0.8 at close 0.5.
	/// </summary>
	public void PlayHeavyRun(float close = 0){
		if(!Player.Playing){ return; }
		int rand = Random.Range(0, HeavyRun.Length);
		HeavyRun[rand].Play();
		HeavyRun[rand].volume = Mathf.Lerp(0.6f, 1, close) * SFXVolume;
	}
	
	public void PlayOpenDoor(){
		OpenDoor.volume = 1 * SFXVolume;
		OpenDoor.Play();
	}
	
	public void PlayExplosion(Vector3 position){
		int rand = Random.Range(0, Explosion.Length);
		Explosion[rand].transform.position = position;
		Explosion[rand].volume = 1 * SFXVolume;
		Explosion[rand].Play();
	}
	
	/// <summary>
	/// Moves a random source from pula to the hit position and turns it like the player before
	/// playing it. pula must not be empty, but pula2, the matching ambient particles, may be.
	/// </summary>
	public void PlayObstacle(AudioSource[] pula, Vector3 position, AmbientParticle[] pula2){
		int rand = Random.Range(0, pula.Length);
		pula[rand].transform.position = position;
		pula[rand].transform.rotation = Player.transform.rotation;
		pula[rand].volume = SFXVolume * Obstacles;
		pula[rand].Play();
		if(pula2.Length > 0){
			rand = Random.Range(0, pula2.Length);
			pula2[rand].transform.position = position;
			pula2[rand].transform.rotation = Player.transform.rotation;
			pula2[rand].Play();
		}
	}
	
	public void PlayShootgunReload(){
		PlayerShootgunReload.volume = SFXVolume;
		PlayerShootgunReload.Play();
	}
	
	/// <summary>
	/// enemys and PlayerHitBat each need three entries. All three true plays sources 0, 1 and 2 at
	/// 0.55, 1.1 and 1.75 s. Any two true plays sources 0 and 2 at 0.55 and 1.05 s. Anything else
	/// plays only source 2 at 0.48 s.
	/// </summary>
	public void PlayBatHit(bool[] enemys){

		PlayerHitBat[0].volume = SFXVolume;
		PlayerHitBat[1].volume = SFXVolume;
		PlayerHitBat[2].volume = SFXVolume;
		if(enemys[0] && enemys[1] && enemys[2]){
			PlayerHitBat[0].PlayDelayed(0.55f);
			PlayerHitBat[1].PlayDelayed(0.55f + 0.55f);
			PlayerHitBat[2].PlayDelayed(0.55f + 0.55f + 0.65f);
		}else if(enemys[0] && enemys[1] && !enemys[2]){
			PlayerHitBat[0].PlayDelayed(0.55f);
			PlayerHitBat[2].PlayDelayed(0.55f + 0.5f);
		}else if(enemys[0] && !enemys[1] && enemys[2]){
			PlayerHitBat[0].PlayDelayed(0.55f);
			PlayerHitBat[2].PlayDelayed(0.55f + 0.5f);
		}else if(!enemys[0] && enemys[1] && enemys[2]){
			PlayerHitBat[0].PlayDelayed(0.55f);
			PlayerHitBat[2].PlayDelayed(0.55f + 0.5f);
		}else{
			PlayerHitBat[2].PlayDelayed(0.55f - 0.07f);
		}
	}
	
	
	
	public void PlayerSound(int Id){
		if(VoiceActive && (Id != 7 && Id != 8  && Id != 4  && Id != 5  && Id != 9))
		{
			return;
		}
		
		// This is set even for id 0, which plays through the rooster source instead.
		PlayerVoiceSource.volume = SFXVolume * VoiceIngame;
		int rand = 0;
		float clip_length = 0;
		switch(Id){
		case 0:
			// Id 0 plays a roster line on the rooster source of the hero chosen in the menu. It
			// does nothing if the room or the sources are not assigned.
			if(RoosterVoiceSource == null || CharactersRoom == null){ return; }
			PlayerID = Player.HUD.MenuBeh.PlayerId;
			rand = Random.Range(0, CharactersRoom.Heros[PlayerID].sounds.Length);
			RoosterVoiceSource[PlayerID].clip = CharactersRoom.Heros[PlayerID].sounds[rand];
			RoosterVoiceSource[PlayerID].volume = SFXVolume * VoiceRooster;
			clip_length = RoosterVoiceSource[PlayerID].clip.length;
			RoosterVoiceSource[PlayerID].Play();
			break;
		case 1:
			rand = Random.Range(0, Player.HeroAnimEvent.Sounds.Start.Length);
			PlayerVoiceSource.clip = Player.HeroAnimEvent.Sounds.Start[rand];
			// The start line plays after 1.2 s, and the lock is held for the clip length plus that
			// delay.
			PlayerVoiceSource.PlayDelayed(1.2f);
			clip_length = PlayerVoiceSource.clip.length  + 1.2f;
			break;
		case 2:
			rand = Random.Range(0, Player.HeroAnimEvent.Sounds.Collect.Length);
			PlayerVoiceSource.clip = Player.HeroAnimEvent.Sounds.Collect[rand];
			PlayerVoiceSource.Play();
			clip_length = PlayerVoiceSource.clip.length;
			break;
		case 3:
			// Random.Range(0, 100) yields 0–99, so effort lines play on 0–80, which is 81% of
			// calls. An early return sets no lock.
			rand = Random.Range(0, 100);
			if(rand > 80){ return; }
			rand = Random.Range(0, Player.HeroAnimEvent.Sounds.Effort.Length);
			PlayerVoiceSource.clip = Player.HeroAnimEvent.Sounds.Effort[rand];
			PlayerVoiceSource.Play();
			clip_length = PlayerVoiceSource.clip.length;
			break;
		case 4:
			rand = Random.Range(0, Player.HeroAnimEvent.Sounds.Shooting.Length);
			PlayerVoiceSource.clip = Player.HeroAnimEvent.Sounds.Shooting[rand];
			PlayerVoiceSource.Play();
			clip_length = PlayerVoiceSource.clip.length;
			break;
		case 5:
			rand = Random.Range(0, Player.HeroAnimEvent.Sounds.SmgLongShooting.Length);
			PlayerVoiceSource.clip = Player.HeroAnimEvent.Sounds.SmgLongShooting[rand];
			PlayerVoiceSource.Play();
			clip_length = PlayerVoiceSource.clip.length;
			break;
		case 6:
			// Kill lines play only for 0–15, which is 16% of calls, after a 0.3 s delay.
			rand = Random.Range(0, 100);
			if(rand > 15){ return; }
			rand = Random.Range(0, Player.HeroAnimEvent.Sounds.Kill.Length);
			PlayerVoiceSource.clip = Player.HeroAnimEvent.Sounds.Kill[rand];
			PlayerVoiceSource.PlayDelayed(0.3f);
			clip_length = PlayerVoiceSource.clip.length + 0.3f;
			break;
		case 7:
			if(Player.HeroAnimEvent.Sounds.Die.Length == 0){ return;}
			rand = Random.Range(0, Player.HeroAnimEvent.Sounds.Die.Length);
			PlayerVoiceSource.clip = Player.HeroAnimEvent.Sounds.Die[rand];
			PlayerVoiceSource.Play();
			clip_length = PlayerVoiceSource.clip.length;
			break;
		case 8:
			if(Player.HeroAnimEvent.Sounds.DieInTurn.Length == 0){ return; }
			rand = Random.Range(0, Player.HeroAnimEvent.Sounds.DieInTurn.Length);
			PlayerVoiceSource.clip = Player.HeroAnimEvent.Sounds.DieInTurn[rand];
			PlayerVoiceSource.Play();
			clip_length = PlayerVoiceSource.clip.length;
			break;
		case 9:
			rand = Random.Range(0, Player.HeroAnimEvent.Sounds.Start.Length);
			PlayerVoiceSource.clip = Player.HeroAnimEvent.Sounds.Start[rand];
			PlayerVoiceSource.PlayDelayed(0.2f);
			clip_length = PlayerVoiceSource.clip.length + 0.2f;
			break;
		}
		// An Id outside 0–9 leaves clip_length at 0, so the lock is set and released by an Invoke
		// with no delay.
		VoiceActive = true;
		Invoke("RemoveVoiceLock", clip_length);
	}
	
	/// <summary>
	/// Id 0 plays the looping run sound, 1 a hit, 2 death, 3 attack, 4 a hit with a softer falloff,
	/// and 5 a turn. A slot that is already playing is interrupted only by ids 2, 3 and 5.
	/// </summary>
	public void ZombieeSound(int Id = 0,int zombie = 0,int source = 0){
		if(ZombieeVoiceSource[source].isPlaying && (Id != 3 && Id != 2 && Id != 5)){
			return;
		}		
		// Lerp clamps the factor to 0–1. With ZombiePan (2, 10), a source 7 units from the camera
		// gives (10 − 5) / 10 = 0.5. At 2 units or less it gives 1, and at 12 or more it gives 0.
		float panMultiplier = Mathf.Lerp(0f, 1f, (ZombiePan.y - (Vector3.Distance(ZombieeVoiceSource[source].transform.position,Camera.main.transform.position) - ZombiePan.x)) / ZombiePan.y );
		// Slot 3 uses the Boss multiplier. Other slots use ZombieeFootball when the boss is a
		// baseball team, and Zombiee otherwise.
		if(source == 3){
			ZombieeVoiceSource[source].volume = (SFXVolume * Boss) * panMultiplier;
		}else if(Player.BossBeh.BaseballTeam){
			ZombieeVoiceSource[source].volume = (SFXVolume * ZombieeFootball) * panMultiplier;
		}else{
			ZombieeVoiceSource[source].volume = (SFXVolume * Zombiee) * panMultiplier;
		}
		
		// Remembers the zombie kind so that a later InvokedZombieRun restarts the same kind's run
		// sound.
		LastZombiesId[source] = zombie;
		int rand = 0;
		float delay = 0;
		switch(Id){
		case 0:
			rand = Random.Range(0, ZombieesConfig[zombie].Running.Length);
			ZombieeVoiceSource[source].clip = ZombieesConfig[zombie].Running[rand];
			ZombieeVoiceSource[source].loop = true;
			ZombieeVoiceSource[source].Play();
			// Enables UpdateSourceVolume, which then sets this slot's volume every frame from
			// distance. Returning here keeps the final line of the method from disabling it again.
			ZombieeVoiceSource[source].GetComponent<UpdateSourceVolume>().enabled = true;
			return;
		case 1:
			rand = Random.Range(0, 100);
			if(rand > 60){ return; }

			rand = Random.Range(0, ZombieesConfig[zombie].Hit.Length);
			ZombieeVoiceSource[source].clip = ZombieesConfig[zombie].Hit[rand];
			ZombieeVoiceSource[source].loop = false;
			delay = Random.Range(0f,0.2f);
			ZombieeVoiceSource[source].PlayDelayed(delay);
			// If the slot's zombie is close, the run loop restarts after this clip's length; the
			// random start delay is not added to that time. The Invoke name is built from the slot
			// number.
			if(ZombieIsClose[source]){
				Invoke("InvokedZombieRun" + source, ZombieeVoiceSource[source].clip.length);
			}else{
				// If the zombie is not close, distance-driven volume is switched off and any
				// pending run restart is cancelled.
				if(ZombieeVoiceSource[source].GetComponent<UpdateSourceVolume>().enabled){
					ZombieeVoiceSource[source].GetComponent<UpdateSourceVolume>().enabled = false;
					CancelInvoke("InvokedZombieRun" + source);
				}
			}
			break;
		case 2:
			rand = Random.Range(0, ZombieesConfig[zombie].Die.Length);
			ZombieeVoiceSource[source].clip = ZombieesConfig[zombie].Die[rand];
			ZombieeVoiceSource[source].loop = false;
			ZombieeVoiceSource[source].Play();
			if(ZombieIsClose[source]){
				Invoke("InvokedZombieRun" + source, ZombieeVoiceSource[source].clip.length);
			}else{
				if(ZombieeVoiceSource[source].GetComponent<UpdateSourceVolume>().enabled){
					ZombieeVoiceSource[source].GetComponent<UpdateSourceVolume>().enabled = false;
					CancelInvoke("InvokedZombieRun" + source);
				}
			}
			break;
		case 3:
			rand = Random.Range(0, ZombieesConfig[zombie].Attack.Length);
			ZombieeVoiceSource[source].clip = ZombieesConfig[zombie].Attack[rand];
			ZombieeVoiceSource[source].loop = false;
			ZombieeVoiceSource[source].Play();
			// An attack always cancels a pending run restart, whether or not the zombie is close.
			CancelInvoke("InvokedZombieRun" + source);
			ZombieeVoiceSource[source].GetComponent<UpdateSourceVolume>().enabled = false;
			break;
		case 4:
			rand = Random.Range(0, 100);
			if(rand > 60){ return; }
			
			rand = Random.Range(0, ZombieesConfig[zombie].Hit.Length);
			ZombieeVoiceSource[source].clip = ZombieesConfig[zombie].Hit[rand];
			// Half the pan factor plus 0.5 keeps this hit at no less than half volume, for example
			// 0.5 at pan 0. It always uses the Zombiee multiplier.
			ZombieeVoiceSource[source].volume = (SFXVolume * Zombiee) * (panMultiplier*0.5f + 0.5f);
			ZombieeVoiceSource[source].Play();
			if(ZombieIsClose[source]){
				Invoke("InvokedZombieRun" + source, ZombieeVoiceSource[source].clip.length);
			}else{
				if(ZombieeVoiceSource[source].GetComponent<UpdateSourceVolume>().enabled){
					ZombieeVoiceSource[source].GetComponent<UpdateSourceVolume>().enabled = false;
					CancelInvoke("InvokedZombieRun" + source);
				}
			}
		break;
		case 5:
			rand = Random.Range(0, 100);
			if(rand > 60){ return; }
			rand = Random.Range(0, ZombieesConfig[zombie].Turn.Length);
			ZombieeVoiceSource[source].clip = ZombieesConfig[zombie].Turn[rand];
			ZombieeVoiceSource[source].loop = false;
			delay = Random.Range(0f,0.2f);
			ZombieeVoiceSource[source].PlayDelayed(delay);
			if(ZombieIsClose[source]){
				Invoke("InvokedZombieRun" + source, ZombieeVoiceSource[source].clip.length);
			}else{
				if(ZombieeVoiceSource[source].GetComponent<UpdateSourceVolume>().enabled){
					ZombieeVoiceSource[source].GetComponent<UpdateSourceVolume>().enabled = false;
					CancelInvoke("InvokedZombieRun" + source);
				}
			}
			break;
		}
		// Every case except 0 reaches this line, so any one-shot zombie sound ends distance-driven
		// volume on its slot.
		ZombieeVoiceSource[source].GetComponent<UpdateSourceVolume>().enabled = false;
	}	
	
	/// <summary>
	/// Closeness is checked again when the timer fires, so a zombie that is no longer close does
	/// not restart its run loop.
	/// </summary>
	private void InvokedZombieRun0 (){
		if(ZombieIsClose[0]){
			ZombieeSound(0, LastZombiesId[0], 0);
		}
	}
	
	private void InvokedZombieRun1 (){
		if(ZombieIsClose[1]){
			ZombieeSound(0, LastZombiesId[1], 1);
		}
	}
	
	private void InvokedZombieRun2 (){
		if(ZombieIsClose[2]){
			ZombieeSound(0, LastZombiesId[2], 2);
		}
	}
	
	private void InvokedZombieRun3 (){
		if(ZombieIsClose[3]){
			ZombieeSound(0, LastZombiesId[3], 3);
		}
	}
	
	/// <summary>
	/// Only pending run restarts are cancelled. The sources keep playing and the ZombieIsClose
	/// flags stay as they are.
	/// </summary>
	public void DisableAllZombieeClose(){
		for(int i = 0; i < ZombieeVoiceSource.Length; i += 1){
			CancelInvoke("InvokedZombieRun" + i);
		}
	}
	
	/// <summary>
	/// The source is stopped only while it is in run-loop mode, shown by UpdateSourceVolume being
	/// enabled, so a one-shot hit or death sound still finishes.
	/// </summary>
	public void RemoveZombieeClose(int source){
		CancelInvoke("InvokedZombieRun" + source);
		if(ZombieeVoiceSource[source].GetComponent<UpdateSourceVolume>().enabled){
			ZombieeVoiceSource[source].loop = false;
			ZombieeVoiceSource[source].Stop();
		}
		ZombieeVoiceSource[source].GetComponent<UpdateSourceVolume>().enabled = false;
	}
	
	public void RemoveVoiceLock(){
		VoiceActive = false;
	}

	/// <summary>
	/// CancelInvoke() with no name drops every pending Invoke on this component, including the
	/// voice-lock release, the collect sweep and the menu-ascend stop, not just zombie restarts.
	/// </summary>
	public void StopAllGameplaySounds(){
		foreach(AudioSource pula1 in BloodSplat){
			pula1.Stop();
		}
		PlayerVoiceSource.Stop();
		foreach(AudioSource pul in ZombieeVoiceSource){
			pul.Stop();
		}
		foreach(AudioSource puli in FlareSfx){
			puli.Stop();
		}
		ZombieIsClose[0] = false;
		ZombieIsClose[1] = false;
		ZombieIsClose[2] = false;
		ZombieIsClose[3] = false;
		CancelInvoke();
	}
	
	/// <summary>
	/// Does the same work as StopAllGameplaySounds except that PlayerVoiceSource keeps playing.
	/// </summary>
	public void StopGameplaySounds(){
		ZombieIsClose[0] = false;
		ZombieIsClose[1] = false;
		ZombieIsClose[2] = false;
		ZombieIsClose[3] = false;
		CancelInvoke();
		foreach(AudioSource pul in ZombieeVoiceSource){
			pul.Stop();
		}
		foreach(AudioSource puli in FlareSfx){
			puli.Stop();
		}
		foreach(AudioSource pula1 in BloodSplat){
			pula1.Stop();
		}
	}
	
	/// <summary>
	/// PlayDelayed(0) starts at once, so the default inv plays immediately.
	/// </summary>
	public void PlayCutsceneSound(int id = 0, float vlm = 1, float inv = 0){
		CutsceneSounds[id].volume = SFXVolume * Cutscene * vlm;
		CutsceneSounds[id].PlayDelayed(inv);
	}
	
	/// <summary>
	/// The call is ignored while this cutscene source is already playing, so repeated triggers
	/// don't restart it.
	/// </summary>
	public void PlayCutsceneSound3D(int id, float vlm, float inv, Vector3 pos){
		if(CutsceneSounds[id].isPlaying){
			return;
		}		
		CutsceneSounds[id].transform.position = pos;
		CutsceneSounds[id].volume = SFXVolume * Cutscene * vlm;
		if(inv > 0){
			CutsceneSounds[id].PlayDelayed(inv);
		}else{
			CutsceneSounds[id].Play();
		}
	}
	
	/// <summary>
	/// Pausing stores 0.5 and resuming stores 1, unless the stored value is 0, which is left alone.
	/// A stored value of 0.3, for example, becomes 0.5 on pause and 1 on resume.
	/// </summary>
	public void PauseVolume(bool active)
	{
		if(active)
		{
			if (PreviewLabs.PlayerPrefs.GetFloat ("SFX", 1f) > 0)
			{
				PreviewLabs.PlayerPrefs.SetFloat("SFX", 0.5f);
				PreviewLabs.PlayerPrefs.Flush();
			}
		}
		else
		{
			if (PreviewLabs.PlayerPrefs.GetFloat ("SFX", 1f) > 0)
			{
				PreviewLabs.PlayerPrefs.SetFloat("SFX", 1f);
				PreviewLabs.PlayerPrefs.Flush();
			}
		}
		UpdateVolume();
	}
	
}
