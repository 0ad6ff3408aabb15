/*
 * Tracks each hero's progress through story classes, steps and missions, keeping every counter in
 * PlayerPrefs under keys made of GameSave, the hero name and a stat suffix. During a run
 * CheckMission writes the live distance and kill counts, asks GetMissionProcent for a 0 to 1 value
 * and, once that reaches 1, sets MissNotyShown and shows the completion window. After the run
 * CheckProgress tests the saved counters again, or takes MissNotyShown as proof, and moves the
 * hero's step on; SetSummarySkipTask then fills the summary screen and grants any class-finish
 * reward and unlock. GetMissionDesc, GetLeftDesc and GetMissionSprite turn the same mission config
 * into text and icons, filling the '#', '@', '$' and '%' placeholders. When Data.Event1 is set,
 * several methods read an event mission from Events instead of the story, and the last class is an
 * endless one whose single step LoadEndGameMission rewrites from EndGameMissions.
 */
using UnityEngine;
using PreviewLabs;
using System.Linq;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

[ExecuteInEditMode]
public class StoryConfig : MonoBehaviour
{

	/// <summary>
	/// Source of live run state read here: HUD (score, kills, summary screen), EnemyMgr (shot and
	/// kill history), RunnedDistance, SelPlayer, ActivePerk and Konfig.
	/// </summary>
	public PlayerBeh Player;
	/// <summary>
	/// Supplies the Event1 flag that switches several methods to event missions, plus the save and
	/// clear helpers called after progress changes.
	/// </summary>
	public PlayerData Data;
	/// <summary>
	/// Event mission list and target table: PlayerPrefs keys hold indexes into MissionsEvent1 and
	/// into Event1SelectedParams(), not the targets themselves.
	/// </summary>
	public GameEventConfig Events;
	/// <summary>
	/// Localized text tables, each indexed first by LangId and then by entry number; mission
	/// templates and icons are looked up by the MissionType value cast to int.
	/// </summary>
	public TextConfig LocText;

	/// <summary>
	/// Read by UnlockBeginValues, which switches on the starting perks chosen here.
	/// </summary>
	public BeginVariables BeginUnlocks;
	/// <summary>
	/// Indexed by the UnlockObjts value cast to int to get the icon shown on the summary screen for
	/// a class-finish unlock.
	/// </summary>
	public UnlockableObject[] UnlocksConfig;

	/// <summary>
	/// Story config: HeroNames position is the hero id, and a mission is addressed as
	/// Klasy[class].Steps[step].Misje[hero], so every Misje array is ordered like HeroNames.
	/// </summary>
	public Story Story1;
	/// <summary>
	/// Pool for the endless last class; the saved EndgameLevel holds a 1-based index into it, with
	/// 0 meaning none chosen yet.
	/// </summary>
	public MisjaEndgame[] EndGameMissions;

	/// <summary>
	/// Shows the completion popup; CheckMission calls it once per completed mission with the
	/// mission title and icon.
	/// </summary>
	public  MissionComplited MissComplNoty; // Mission complited window
	/// <summary>
	/// Set by CheckMission when the mission completes during a run. While it is true,
	/// GetMissionProcent returns 1, CheckMission returns at once and CheckProgress treats the
	/// mission as done; CheckProgress clears it again.
	/// </summary>
	public bool MissNotyShown=false;

	/// <summary>
	/// When true, the ShootBulletsinDistance cases report the mission as done (progress 1, nothing
	/// left); SetSummarySkipTask resets it on a class change.
	/// </summary>
	bool MissionFinishedInDistance;

	//Local name for file sistem, we can use
	public static string GameSave = "Story1_";

	//Mission texts
	public string GetMissionDesc(int klass=0, int step=0, int hero=0)
	{
		// Builds the mission title. Past the last class or step it returns a fixed menu text
		// (entry 131 during the event, else 32 or 33). Otherwise it picks a custom or default
		// template and fills '#' with parameter and '@' with either a store text or parameter2.
		string desc = string.Empty;
		if (klass >= Story1.Klasy.Length)
		{
			if(Data.Event1){return LocText.Menu[LocText.LangId].Texts[131];}
			return LocText.Menu[LocText.LangId].Texts[32];
		}
		if(step >= Story1.Klasy[klass].Steps.Length)
		{
			if(Data.Event1){return LocText.Menu[LocText.LangId].Texts[131];}
			return LocText.Menu[LocText.LangId].Texts[33];
		}

		// In the event the three saved values are positions in Event1SelectedParams(), so
		// GameEvent1Mission_pills = 2 puts Event1SelectedParams()[2] in place of '@'; '#' and '$'
		// are filled the same way for bandages and water.
		if(Data.Event1)
		{
			int id = PlayerPrefs.GetInt("GameEvent1MissionId",0);
			int bid = PlayerPrefs.GetInt("GameEvent1Mission_bandages",0);
			int pid = PlayerPrefs.GetInt("GameEvent1Mission_pills",0);
			int wid = PlayerPrefs.GetInt("GameEvent1Mission_water",0);

			desc = LocText.MissionsDefault[LocText.LangId].DefaultMissionParames[(int)Events.MissionsEvent1[id].Kind].DefaultName;
			desc = desc.Replace("#",""+Events.Event1SelectedParams()[bid]);
			desc = desc.Replace("@",""+Events.Event1SelectedParams()[pid]);
			desc = desc.Replace("$",""+Events.Event1SelectedParams()[wid]);
			return desc;
		}
		// CustomDesc picks a free text by CustomDescId; otherwise the default name is taken by
		// (int)Kind, so DefaultMissionParames must keep the same order as MissionType.
		if(Story1.Klasy[klass].Steps[step].Misje[hero].CustomDesc)
		{
			desc = LocText.MissionsCustom[LocText.LangId].Texts[Story1.Klasy[klass].Steps[step].Misje[hero].CustomDescId];
		}
		else
		{
			desc = LocText.MissionsDefault[LocText.LangId].DefaultMissionParames[(int)Story1.Klasy[klass].Steps[step].Misje[hero].Kind].DefaultName;
		}

		// parameter is a float and goes through float formatting in both branches, so a target of
		// 500 prints as "500" and 2.5 as "2.5".
		if((int)Story1.Klasy[klass].Steps[step].Misje[hero].Kind == 0 || Story1.Klasy[klass].Steps[step].Misje[hero].Kind == MissionType.RunDistanceTotal)
		{
			desc = desc.Replace ("#", ""+Story1.Klasy[klass].Steps[step].Misje[hero].parameter);
		}
		else
		{
			desc = desc.Replace ("#", ""+Story1.Klasy[klass].Steps[step].Misje[hero].parameter);
		}

		// For these gun kinds parameter2 is a gun index, so '@' becomes store text 55 plus that
		// index; parameter2 = 2 reads Texts[57].
		if(Story1.Klasy[klass].Steps[step].Misje[hero].Kind == MissionType.KillWithGunTotal)
		{
			desc=desc.Replace ("@", ""+LocText.Store[LocText.LangId].Texts[55+(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2]);
		}
		else if(Story1.Klasy[klass].Steps[step].Misje[hero].Kind == MissionType.KillWithGunOnce)
		{
			desc=desc.Replace ("@", ""+LocText.Store[LocText.LangId].Texts[55+(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2]);
		}
		else if(Story1.Klasy[klass].Steps[step].Misje[hero].Kind == MissionType.HeadshotsWithGunOnce)
		{
			desc=desc.Replace ("@", ""+LocText.Store[LocText.LangId].Texts[55+(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2]);
		}
		else if(Story1.Klasy[klass].Steps[step].Misje[hero].Kind == MissionType.HeadshotsWithGunTotal)
		{
			desc=desc.Replace ("@", ""+LocText.Store[LocText.LangId].Texts[55+(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2]);
		}
		else if(Story1.Klasy[klass].Steps[step].Misje[hero].Kind == MissionType.HeadshotsWithGunInRow)
		{
			desc=desc.Replace ("@", ""+LocText.Store[LocText.LangId].Texts[55+(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2]);
		}
		else
		{
			// Every other kind puts the raw parameter2 value into '@'; templates without '@' are
			// left unchanged by Replace.
			desc=desc.Replace ("@", ""+Story1.Klasy[klass].Steps[step].Misje[hero].parameter2);
		}

		return desc;
	}

	/// <summary>
	/// Hold the live calorie figures computed at the start of GetLeftDesc and GetMissionProcent:
	/// the saved counter plus score/100*25*0.3 (score times 0.075). With 200 saved and a score of
	/// 1000 the value is 200 + 75 = 275.
	/// </summary>
	int KaloriesTotal;
	int KaloriesOnce;

	/// <summary>
	/// Returns the "left to do" text: the ToGo template, or KeepRunning when KeepRuning is set,
	/// with '#' as the remaining main amount and '@' as the remaining second amount, both clamped
	/// to 0..100000. forceComplited shows zeros, and past the last class or step the text is
	/// "100%".
	/// </summary>
	public string GetLeftDesc(int klass=0, int step=0, int hero=0, bool forceComplited = false, bool KeepRuning = false)
	{
		string desc=string.Empty;

		// Event branch: each remaining amount is its target minus the collected count, floored at
		// 0. '%' sums the remainders only for items that isEvent1*(true) reports as part of the
		// mission. With targets 10/5/8 and 4/5/2 collected, where bandages and water count, '#'=6,
		// '@'=0, '$'=6 and '%'=12.
		if(Data.Event1)
		{
			if(KeepRuning){desc = LocText.MissionsDefault[LocText.LangId].DefaultMissionParames[(int)Events.MissionsEvent1[PlayerPrefs.GetInt("GameEvent1MissionId",0)].Kind].KeepRunning;}
			else {desc = LocText.MissionsDefault[LocText.LangId].DefaultMissionParames[(int)Events.MissionsEvent1[PlayerPrefs.GetInt("GameEvent1MissionId",0)].Kind].ToGo;}

			int parama=0;
			int paramp=0;
			int paramw=0;

			parama=Events.Event1SelectedParams()[PlayerPrefs.GetInt("GameEvent1Mission_bandages",0)];
			parama -= PlayerPrefs.GetInt("Event1__Bandages",0);
			paramp=Events.Event1SelectedParams()[PlayerPrefs.GetInt("GameEvent1Mission_pills",0)];
			paramp -= PlayerPrefs.GetInt("Event1__Pills",0);
			paramw=Events.Event1SelectedParams()[PlayerPrefs.GetInt("GameEvent1Mission_water",0)];
			paramw -= PlayerPrefs.GetInt("Event1__Water",0);

			// Over-collection would give a negative remainder, so each is held at 0 before it is
			// shown or summed.
			if(parama < 0){parama = 0;}
			if(paramp < 0){paramp = 0;}
			if(paramw < 0){paramw = 0;}

			desc = desc.Replace("#",parama.ToString());
			desc = desc.Replace("@",paramp.ToString());
			desc = desc.Replace("$",paramw.ToString());

			int total=0;
			// Items with a result of 0 from these checks are left out of the '%' total, though
			// their own placeholder is still filled.
			if(Events.isEvent1Bandages(true) > 0){total+=parama;}
			if(Events.isEvent1Pills(true) > 0){total+=paramp;}
			if(Events.isEvent1Water(true) > 0){total+=paramw;}

			desc = desc.Replace("%",total.ToString());

			return desc;
		}
		// A finished story, or a class with no step left, shows "100%" instead of a template.
		if (klass >= Story1.Klasy.Length)
		{
			//GameEnded
			Debug.Log("Game ender mission");
			return "100%";
		}
		if(step >= Story1.Klasy[klass].Steps.Length)
		{
			return "100%";
		}


		//Add hint values
		KaloriesOnce = (int)(PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KaloriesInOne",0)+(Player.HUD.score/100f*25f)*0.3f);
		// Both calorie fields add the live score term so calorie missions move during a run before
		// the saved counters are updated.
		KaloriesTotal = (int)(PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KaloriesInTotal",0)+(Player.HUD.score/100f*25f)*0.3f);

		// KeepRunning and ToGo are two templates of the same mission kind; which one is used
		// depends only on the caller's flag.
		if (KeepRuning)
		{
			desc = LocText.MissionsDefault[LocText.LangId].DefaultMissionParames[(int)Story1.Klasy[klass].Steps[step].Misje[hero].Kind].KeepRunning;
		}
		else
		{
			desc = LocText.MissionsDefault[LocText.LangId].DefaultMissionParames[(int)Story1.Klasy[klass].Steps[step].Misje[hero].Kind].ToGo;
		}


		// Returns before any counter is read, so a completed mission shows 0 left even if the
		// counters were already cleared.
		if (forceComplited)
		{
			desc = desc.Replace ("#", ""+0);
			desc = desc.Replace ("@", ""+0);
			return desc;
		}

		// Both start at 0, so kinds that never set paramter2 show 0 for '@'.
		int paramater=0;
		int paramter2=0;
		switch(Story1.Klasy[klass].Steps[step].Misje[hero].Kind)
		{	
		// The tutorial text shows the whole target with nothing subtracted; its real progress is
		// tracked only in GetMissionProcent and CheckProgress.
		case MissionType.FinishTutorial:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			break;
		// "Once" kinds subtract per-run counters. CheckMission keeps _RunnedDistanceInOne and
		// _KillsInOne current during a run by writing the live values each time it runs.
		case MissionType.RunDistanceOnce:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -=  PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInOne",0);
			paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			break;
		// "Total" kinds add the live run amount on top of the saved total. With parameter 5000, a
		// saved total of 3000 and RunnedDistance 400, the result is 5000 - (3000 + 800) = 1200.
		case MissionType.RunDistanceTotal:	
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -=  PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInTotal",0)+(int)(Player.RunnedDistance*2);
			paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			break;

		case MissionType.KillOnce:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -=  PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillsInOne",0);
			paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			break;
		// Same pattern for kills: the saved total plus HUD.ZombiesKilled from the current run.
		case MissionType.KillTotal:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -=  PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillsInTotal",0)+Player.HUD.ZombiesKilled;
			paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			break;

		case MissionType.ShootBulletsOnce:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -=  PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ShootsInOne",0);
			break;
		case MissionType.ShootBulletsTotal:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -=  PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ShootsInTotal",0);
			break;
		// Counts the recorded shot distances that lie beyond RunnedDistance*2 - parameter2,
		// walking back from the newest entry and lowering '#' for each. '@' then shows how much of
		// the window is left before the oldest counted shot drops out of it.
		case MissionType.ShootBulletsinDistance:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			if (MissionFinishedInDistance)
			{
				paramater = 0;
				paramter2 = 0;
			}
			else if (Player.EnemyMgr.ShootsInDistance.Count > 0)
			{
					// Example: parameter 3, parameter2 100, RunnedDistance*2 = 500, shots at [350,
					// 420, 480]. The loop counts 480 and 420 and stops at i = 0; 350 is outside
					// the window, so i moves back to 1. '@' = 100 - (500 - 420) = 20 and '#' = 1.
					int i = Player.EnemyMgr.ShootsInDistance.Count-1;
					while (Player.EnemyMgr.ShootsInDistance[i]>Player.RunnedDistance*2-(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2 && paramater >= 0 && i > 0)
					{
						paramater--;
						i--;
					}
					// The loop stops before testing index 0 or at the first entry outside the
					// window, so the entry at i still needs its own test.
					if (Player.EnemyMgr.ShootsInDistance[i] > Player.RunnedDistance*2-(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2 && paramater >= 0)
					{
						paramater--;
					}
					else if(i < Player.EnemyMgr.ShootsInDistance.Count-1)
					{
						i++;
					}

					paramter2 = (int)(Story1.Klasy[klass].Steps[step].Misje[hero].parameter2 -(Player.RunnedDistance*2-Player.EnemyMgr.ShootsInDistance[i]));

					if (paramater < 0)
					{
						paramater = 0;
					}
					// When no shot lies in the window, '#' is still the full count and '@' shows
					// the whole window instead of a partial one.
					if (paramater >= (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
					}
					else if(paramter2 < 0)
					{
						paramter2 = 0;
					}
					else if(paramter2 > (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2)
					{
						paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
					}
			}

			break;

		// Shows the whole group size; success here is all or nothing and is checked in
		// GetMissionProcent and CheckProgress.
		case MissionType.KillZombiesSimultaneously:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			break;
		// Sums the last parameter2 entries of KillsInShoot, newest first, and skips positions past
		// the start of the list. With parameter2 3 and the list [1, 0, 2, 1], the sum is 1 + 2 + 0
		// = 3.
		case MissionType.KillinXShoots:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			int kils=0;
			for (int i =0; i<Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;i++)
			{
				if (Player.EnemyMgr.KillsInShoot.Count <= i)
				{
					continue;
				}
				kils += (int)Player.EnemyMgr.KillsInShoot[Player.EnemyMgr.KillsInShoot.Count-1-i];
			}
			paramater -= kils;
			break;

		// Per-gun kill tables are indexed by [hero, gun index]; the total version uses
		// MenuBeh.PlayerId and the per-run version uses SelPlayer.
		case MissionType.KillWithGunTotal:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= (int)Player.EnemyMgr.KillsFromGunTotal[Player.HUD.MenuBeh.PlayerId, (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2];
			break;
		case MissionType.KillWithGunOnce:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= (int)Player.EnemyMgr.KillsFromGun[Player.SelPlayer,(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2];
			break;

		case MissionType.StartWithGun:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_StartWithGun",0);
			break;

		case MissionType.OverturnOnce:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInOne",0);
			break;
		case MissionType.OverturnTotal:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInTotal",0);
			break;

		case MissionType.DropOnce:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInOne",0);
			break;
		case MissionType.DropTotal:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInTotal",0);
			break;

		case MissionType.TakeTurnOnce:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_TurnInOne",0);
			break;
		case MissionType.TakeTurnTotal:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_TurnInTotal",0);
			break;

		case MissionType.CollectRationsOnce:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			// The counter holds pickups, not rations, so it is multiplied by RationsInCollectable;
			// 4 pickups of 5 rations each take 20 off the target.
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_CollectRationsInOne",0)*Player.Konfig.RationsInCollectable;
			break;
		case MissionType.CollectRationsTotal:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_CollectRationsInTotal",0)*Player.Konfig.RationsInCollectable;
			break;

		// Once the completion popup has been shown, calorie missions report 0 left even though the
		// saved calorie counter may still be under the target.
		case MissionType.BurnKaloriesOnce:
			if(MissNotyShown)
			{
				paramater = 0;
			}
			else
			{
				paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
				paramater -= KaloriesOnce;
			}
			break;
		case MissionType.BurnKaloriesTotal:
			if(MissNotyShown)
			{
				paramater = 0;
			}
			else
			{
				paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
				paramater -= KaloriesTotal;
			}
			break;

		case MissionType.KillLunch:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LunchLadyInOne",0);
			paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			break;

		case MissionType.KillLunchTotal:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LunchLadyInTotal",0);
			paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			break;
		
		case MissionType.KillLunchWithGun:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LunchLadyInOneWithGun",0);
			paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			break;
			
		case MissionType.KillLunchWithGunTotal:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LunchLadyInTotalWithGun",0);
			paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			break;

		case MissionType.KillBaseballWithGun:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_BaseballInOneWithGun",0);
			paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			break;
			
		case MissionType.KillBaseballTotalWithGun:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_BaseballInTotalWithGun",0);
			paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			break;
			
		case MissionType.KillLunchXShoots:
			// Once more shots than parameter2 have been used this run, '#' and '@' both stay at
			// their full values. Otherwise kills without a second chance and shots used are
			// subtracted.
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ShootsLunchInOne",0) > (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2)
			{
				paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			}
			else
			{
				paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LunchLadyInOneWithoutSecondChance",0);
				paramter2 -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ShootsLunchInOne",0);
			}
			break;

		case MissionType.KillBaseball:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_BaseballInOne",0);
			paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			break;

		case MissionType.KillBaseballTotal:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_BaseballInTotal",0);
			paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			break;

		// The branch for too many shots is empty, but paramter2 already holds the full limit, so
		// the text ends up the same as for the lunch variant.
		case MissionType.KillBaseballXShoots:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ShootsBaseballInOne",0) > (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2)
			{
			}
			else
			{
				paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_BaseballInOneWithoutSecondChance",0);
				paramter2 -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ShootsBaseballInOne",0);
			}
			break;

		case MissionType.OverturnOnceWithGun:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInOneWithGun",0);
			break;
		case MissionType.OverturnTotalWithGun:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInTotalWithGun",0);
			break;

		case MissionType.DropOnceWithGun:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInOneWithGun",0);
			break;
		case MissionType.DropTotalWithGun:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInTotalWithGun",0);
			break;

		case MissionType.TakeTurnOnceWithGun:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_TurnInOneWithGun",0);
			break;
		case MissionType.TakeTurnTotalWithGun:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_TurnInTotalWithGun",0);
			break;

		// Distance run since the last obstacle use: this run's distance minus the distance saved
		// at that use.
		case MissionType.RunWithoutObstacles:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -=  PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInOne",0)-PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LastObstacleDist",0);
			break;
		// Uses the live distance, not the saved per-run key, minus the distance saved at the last
		// shot.
		case MissionType.RunWithoutGuns:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -=  (int)(Player.RunnedDistance*2)-PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LastShootDist",0);
			break;

		case MissionType.KillHeadshootOnce:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -=  PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_HeadsInOne",0);
			break;
		case MissionType.KillHeadshootTotal:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -=  PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_HeadsInTotal",0);
			break;

		case MissionType.KillExtinguisherOnce:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -=  PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ExtinguisherKillInOne",0);
			break;
		case MissionType.KillExtinguisherTotal:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -=  PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ExtinguisherKillInTotal",0);
			break;
		case MissionType.FireExtinguisherOnce:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -=  PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ExtinguisherInOne",0);
			break;
		case MissionType.FireExtinguisherTotal:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -=  PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ExtinguisherInTotal",0);
			break;

		// parameter is the group size and becomes part of the key, while parameter2 is the number
		// of times needed; a group size of 3 reads _KillSimultaneouslyOnce3. The gun-kill variants
		// below read the same keys.
		case MissionType.KillSimultaneouslyYtimesOnce:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillSimultaneouslyOnce" + (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter, 0);
			break;
		case MissionType.KillSimultaneouslyYtimesTotal:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillSimultaneouslyTotal" + (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter, 0);
			break;

			
		case MissionType.GunkillSimultaneouslyYtimesOnce:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillSimultaneouslyOnce" + (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter, 0);
			break;
		case MissionType.GunkillSimultaneouslyYtimesTotal:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillSimultaneouslyTotal" + (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter, 0);
			break;

		case MissionType.RunLunchroomXtimesTotal:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -=  PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunThruLunchRoom",0);
			break;

		case MissionType.RunLockerroomXtimesTotal:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -=  PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunThruLockerRoom",0);
			break;
		
		case MissionType.RunLunchroomXtimesOnce:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -=  PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunThruLunchRoomOnce",0);
			break;

		case MissionType.RunLockerroomXtimesOnce:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -=  PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunThruLockerRoomOnce",0);
			break;

		// Overturns and drops both count as obstacle uses, so the two counters are subtracted one
		// after the other.
		case MissionType.UseObstaclesOnce:
			paramater =(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInOne",0);
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInOne",0);
			break;
		case MissionType.UseObstaclesTotal:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInTotal",0);
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInTotal",0);
			break;

		case MissionType.DoorsOpenOnce:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DoorOpenInOne",0);
			break;
		case MissionType.DoorsOpenTotal:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DoorOpenInTotal",0);
			break;

		case MissionType.DoorsCloseOnce:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DoorClosedInOne",0);
			break;
		case MissionType.DoorsCloseTotal:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DoorClosedInTotal",0);
			break;

		case MissionType.CollectDiaryPage:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_CollectDiary",0);
			break;

		case MissionType.UseObstaclesOnceWithGun:
			paramater =(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInOneWithGun",0);
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInOneWithGun",0);
			break;
		case MissionType.UseObstaclesTotalWithGun:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInTotalWithGun",0);
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInTotalWithGun",0);
			break;

		// Two goals at once: '#' is the distance left and '@' the kills left, each from its own
		// counter.
		case MissionType.RunDistanceAndKillOnce:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			
			paramater -=  PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInOne",0);
			paramter2 -=  PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillsInOne",0);
			break;
		case MissionType.RunDistanceAndKillTotal:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			
			paramater -=  PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInTotal",0)+(int)(Player.RunnedDistance*2);
			paramter2 -=  PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillsInTotal",0)+Player.HUD.ZombiesKilled;
			break;

		case MissionType.KillWithUpgradedWeaponOnce:
			paramater =(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillsUpgradedGunInOne",0);
			break;
		case MissionType.KillWithUpgradedWeaponTotal:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillsUpgradedGunInTotal",0);
		    break;

		// EnemyMgr returns how many kills met the distance rule and how far that streak has gone.
		// When nothing counts yet, '@' shows the full distance; otherwise it is held within
		// 0..parameter2.
		case MissionType.KillZombiesOnDistanceOnce:
			paramater = (int)((Story1.Klasy[klass].Steps[step].Misje[hero].parameter) - Player.EnemyMgr.KillOnDistanceProcentWithSecondChance(Story1.Klasy[klass].Steps[step].Misje[hero].parameter2,(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter));
			paramter2 = (int)((Story1.Klasy[klass].Steps[step].Misje[hero].parameter2) - Player.EnemyMgr.KillOnDistanceDistLeft(Story1.Klasy[klass].Steps[step].Misje[hero].parameter2,(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter));
			if (paramater == (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
			{
				paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			}
			else if(paramter2 < 0)
			{
				paramter2 = 0;
			}
			else if(paramter2 > (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2)
			{
				paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			}
			break;

		case MissionType.GunkillOnDistance:
			paramater =(int)((Story1.Klasy[klass].Steps[step].Misje[hero].parameter)-Player.EnemyMgr.KillOnDistanceProcent(Story1.Klasy[klass].Steps[step].Misje[hero].parameter2,(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter));
			paramter2 =(int)((Story1.Klasy[klass].Steps[step].Misje[hero].parameter2)-Player.EnemyMgr.KillOnDistanceDistLeft(Story1.Klasy[klass].Steps[step].Misje[hero].parameter2,(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter));
			if (paramater == (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
			{
				paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			}
			else if(paramter2 < 0)
			{
				paramter2 = 0;
			}
			else if(paramter2 > (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2)
			{
				paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;
			}
			break;

		// max is a distance from EnemyMgr; what is left is parameter minus the distance run since
		// that point, e.g. 500 - (900 - 600) = 200.
		case MissionType.RunDistanceKillingMaxOnce:
			int max =  Player.EnemyMgr.DistanceFromLastMaxKillsWithSecondChance(Story1.Klasy[klass].Steps[step].Misje[hero].parameter,(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2);
			paramater = (int)(Story1.Klasy[klass].Steps[step].Misje[hero].parameter-(PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInOne",0)-max));
			break;

		case MissionType.CollectGunsOnce:
			paramater =(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_GunsCollectedInOne",0);
			break;
		case MissionType.CollectGunsTotal:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_GunsCollectedInTotal",0);
			break;

		// Only distance run beyond the headstart perk (Perks[3].Data[0]*2) counts, and only with
		// that perk active. If Data[0] is 50, 100 is ignored, so a 350 run against a 500 target
		// leaves 500 - 250 = 250.
		case MissionType.RunAfterHeadstart:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			if(Player.ActivePerk.Length > 0 && Player.ActivePerk[3] && PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInOne",0) >= (int)Player.Konfig.Perks[3].Data[0]*2)
			{
				paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInOne",0) - (int)Player.Konfig.Perks[3].Data[0]*2;
			}
			break;

		case MissionType.UseSecondChance:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_SecondChanceUsed",0);
			break;

		// Kills count only while the run distance is at most parameter2; after that the text goes
		// back to the full target.
		case MissionType.KillAtFirstMeters:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInOne",0) <= (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2)
			{
				paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillsInOne",0);
			}
			break;

		case MissionType.GunkillAtFirstMeters:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInOne",0) <= (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2)
			{
				paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_GunkillInOne",0);
			}
			break;

		case MissionType.BlowUpOnce:
			paramater =(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LaserBombKillInOne",0);
			break;
		case MissionType.BlowUpTotal:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LaserBombKillInTotal",0);
			break;

		case MissionType.GetHeadshotsInRow:
			paramater =(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_HeadsInRow",0);
			break;

		case MissionType.HeadshotsWithGunOnce:
			paramater =(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_HeadsGunInOne" + (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2,0);
			break;
		case MissionType.HeadshotsWithGunTotal:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_HeadsGunInTotal" + (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2,0);
			break;

		case MissionType.OverturnInRow:
			paramater =(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInRow",0);
			break;
		case MissionType.DropInRow:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInRow",0);
			break;
		case MissionType.UseInRow:
			paramater =(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_UseInRow",0);
			break;

		case MissionType.GunkillOnce:
			paramater =(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_GunkillInOne",0);
			break;
		case MissionType.GunkillTotal:
			paramater =(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_GunkillInTotal",0);
			break;
			
		case MissionType.HeadshotsWithGunInRow:
			paramater =(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			paramater -= PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_HeadsGunInRow" + (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2,0);
			break;


		}

		// Over-achieved missions would go negative, so both values are held to 0..100000 before
		// formatting; -40 shows as 0.
		paramater = Mathf.Clamp(paramater, 0, 100000);
		paramter2 = Mathf.Clamp(paramter2, 0, 100000);

		desc = desc.Replace ("#", ""+paramater);
		desc = desc.Replace ("@", ""+paramter2);

		return desc;
	}

	//Mission procents
	public float GetMissionProcent(int klass=0, int step=0, int hero=0)
	{
		// Returns mission completion from 0 to 1. A shown completion popup short-circuits to 1,
		// the event path averages its items, and a finished story or class counts as 1. Otherwise
		// most kinds divide a saved or live counter by the target, and the result is clamped at
		// the end.
		float procent = 0;

		if(MissNotyShown)
		{
			return 1;
		}

		// Each item that counts adds its clamped ratio, and the sum is divided by how many
		// counted; with none the result stays 0. Bandages at 4/10 and water at 8/8 give (0.4 + 1)
		// / 2 = 0.7.
		if(Data.Event1)
		{
			float paraA =0;
			float paraP =0;
			float paraW =0;
			int added = 0;
			if(Events.isEvent1Bandages(false) > 0)
			{
				paraA = (float)PlayerPrefs.GetInt("Event1__Bandages",0)/(float)Events.Event1SelectedParams()[PlayerPrefs.GetInt("GameEvent1Mission_bandages",0)];
				paraA = Mathf.Clamp01(paraA);
				added++;
			}
			if(Events.isEvent1Pills(false) > 0)
			{
				paraP = (float)PlayerPrefs.GetInt("Event1__Pills",0)/(float)Events.Event1SelectedParams()[PlayerPrefs.GetInt("GameEvent1Mission_pills",0)];
				paraP = Mathf.Clamp01(paraP);
				added++;
			}
			if(Events.isEvent1Water(false) > 0)
			{
				paraW = (float)PlayerPrefs.GetInt("Event1__Water",0)/(float)Events.Event1SelectedParams()[PlayerPrefs.GetInt("GameEvent1Mission_water",0)];
				paraW = Mathf.Clamp01(paraW);
				added++;
			}
			if(added > 0)
			{
				procent = (paraA+paraP+paraW)/added;
			}
			return procent;
		}
		if (klass >= Story1.Klasy.Length)
		{
			//GameEnded
			return 1;
		}
		if(step >= Story1.Klasy[klass].Steps.Length)
		{
			return 1;
		}

		//Add hint values
		KaloriesOnce = (int)(PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KaloriesInOne",0)+(Player.HUD.score/100f*25f)*0.3f);
		KaloriesTotal = (int)(PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KaloriesInTotal",0)+(Player.HUD.score/100f*25f)*0.3f);

		// Targets are read once here; most cases below divide by paramater, while the Y-times
		// kinds use paramter2 as the count and paramater as the group size in the key.
		int paramater=0;
		int paramter2=0;

		paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
		paramter2 = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;

		switch(Story1.Klasy[klass].Steps[step].Misje[hero].Kind)
		{
		case MissionType.FinishTutorial:
			// The tutorial reads as complete once it has been finished at least once. Otherwise
			// each recorded tutorial flag adds one, TutorialTurn adds its own count, and the value
			// is count / 8. For example, three flags give 3/8 = 0.375.
			if (PlayerPrefs.GetInt("TutorialFinishedTimes",0) > 0)
			{
				procent = 1;
			}
			else
			{
				procent = 0;
				if (PlayerPrefs.GetInt("TutorialLeft",0) > 0){procent ++;}
				if (PlayerPrefs.GetInt("TutorialRight",0) > 0){procent ++;}
				if (PlayerPrefs.GetInt("TutorialTop",0) > 0){procent ++;}
				if (PlayerPrefs.GetInt("TutorialCollect",0) > 0){procent ++;}
				if (PlayerPrefs.GetInt("TutorialShoot",0) > 0){procent ++;}
				if (PlayerPrefs.GetInt("TutorialTurn",0) > 0){procent += PlayerPrefs.GetInt("TutorialTurn",0);}

				procent /=8f;
			}
			break;
		case MissionType.RunDistanceOnce:
			// A ratio of counter to target, e.g. 350 of 500 metres gives 0.7; anything over 1 is
			// clamped at the end.
			procent = (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInOne",0))/(float)paramater; 
			break;
		case MissionType.RunDistanceTotal:	
			// As in GetLeftDesc, the live run distance is added to the saved total so the bar
			// moves during the run.
			procent = (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInTotal",0)+(int)(Player.RunnedDistance*2))/(float)paramater; 
			break;
			
		case MissionType.KillOnce:
			procent = (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillsInOne",0))/(float)paramater; 
			break;
		case MissionType.KillTotal:
			procent = (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillsInTotal",0)+Player.HUD.ZombiesKilled)/(float)paramater; 
			break;
			
		case MissionType.ShootBulletsOnce:
			procent = (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ShootsInOne",0))/(float)paramater; 
			break;
		case MissionType.ShootBulletsTotal:
			procent = (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ShootsInTotal",0))/(float)paramater; 
			break;

		// Adds 1/parameter for each shot in the window. Unlike GetLeftDesc it uses >=, so a shot
		// exactly on the edge counts here; 3 shots against a target of 4 give 0.75.
		case MissionType.ShootBulletsinDistance:
			procent = 0;
			if (MissionFinishedInDistance)
			{
				procent = 1;
			}
			else if (Player.EnemyMgr.ShootsInDistance.Count > 0)
			{
				int i = Player.EnemyMgr.ShootsInDistance.Count-1;
				while (Player.EnemyMgr.ShootsInDistance[i]>=Player.RunnedDistance*2-(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2 && paramater >= 0 && i > 0)
				{
					
					procent += 1f/(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
					i--;
				}
				if (Player.EnemyMgr.ShootsInDistance[i] >= Player.RunnedDistance*2-(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2 && paramater >= 0)
				{
					procent += 1f/(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
				}
			}
			 
			break;
		// All or nothing: 0 until the saved best group reaches the target, then 1.
		case MissionType.KillZombiesSimultaneously:
			if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillZombiesSimultaneously",0) < paramater)
			{
				procent = 0;
			}
			else
			{
				procent = 1;
			}
			
			break;
		// Uses the same newest-first sum over the last parameter2 entries of KillsInShoot as
		// GetLeftDesc.
		case MissionType.KillinXShoots:
			int kils=0;
			for (int i =0; i<Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;i++)
			{
				if (Player.EnemyMgr.KillsInShoot.Count <= i)
				{
					continue;
				}
				kils += (int)Player.EnemyMgr.KillsInShoot[Player.EnemyMgr.KillsInShoot.Count-1-i];
			}
			procent = kils/(float)paramater;
			break;
			
		case MissionType.KillWithGunTotal:
			procent = (float)Player.EnemyMgr.KillsFromGunTotal[Player.HUD.MenuBeh.PlayerId , (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2]/(float)paramater;
			break;
		case MissionType.KillWithGunOnce:
			procent = (float)Player.EnemyMgr.KillsFromGun[Player.SelPlayer,(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2]/(float)paramater;
			break;

		case MissionType.StartWithGun:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_StartWithGun",0)/(float)paramater;
			break;

		case MissionType.OverturnOnce:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInOne",0)/(float)paramater;
			break;
		case MissionType.OverturnTotal:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInTotal",0)/(float)paramater;
			break;


		case MissionType.DropOnce:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInOne",0)/(float)paramater;
			break;
		case MissionType.DropTotal:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInTotal",0)/(float)paramater;
			break;


		case MissionType.TakeTurnOnce:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_TurnInOne",0)/(float)paramater;
			break;
		case MissionType.TakeTurnTotal:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_TurnInTotal",0)/(float)paramater;
			break;


		// Pickups times rations per pickup over the target, e.g. 4 * 5 / 40 = 0.5.
		case MissionType.CollectRationsOnce:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_CollectRationsInOne",0)*Player.Konfig.RationsInCollectable/(float)paramater;
			break;
		case MissionType.CollectRationsTotal:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_CollectRationsInTotal",0)*Player.Konfig.RationsInCollectable/(float)paramater;
			break;


		case MissionType.BurnKaloriesOnce:
			if(MissNotyShown)
			{
				procent = 1;
			}
			else
			{
				// Uses the calorie value with the live score term added at the top of this method.
				procent = (float)(KaloriesOnce)/(float)paramater;
			}
			break;
		case MissionType.BurnKaloriesTotal:
			if(MissNotyShown)
			{
				procent = 1;
			}
			else
			{
				procent = (float)(KaloriesTotal)/(float)paramater;
			}
			break;


		case MissionType.KillLunch:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LunchLadyInOne",0)/(float)paramater;
			break;

		case MissionType.KillLunchTotal:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LunchLadyInTotal",0)/(float)paramater;
			break;
		
		case MissionType.KillLunchWithGun:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LunchLadyInOneWithGun",0)/(float)paramater;
			break;
			
		case MissionType.KillLunchWithGunTotal:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LunchLadyInTotalWithGun",0)/(float)paramater;
			break;

		case MissionType.KillBaseballWithGun:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_BaseballInOneWithGun",0)/(float)paramater;
			break;
			
		case MissionType.KillBaseballTotalWithGun:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_BaseballInTotalWithGun",0)/(float)paramater;
			break;
			
		// Using more shots than parameter2 drops progress to 0 for this run, whatever the kill
		// count.
		case MissionType.KillLunchXShoots:
			if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ShootsLunchInOne",0) > (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2)
			{
				procent = 0;
			}
			else
			{
				procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LunchLadyInOneWithoutSecondChance",0)/(float)paramater;
			}
			break;

		case MissionType.KillBaseball:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_BaseballInOne",0)/(float)paramater;
			break;

		case MissionType.KillBaseballTotal:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_BaseballInTotal",0)/(float)paramater;
			break;

		case MissionType.KillBaseballXShoots:
			if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ShootsBaseballInOne",0) > (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2)
			{
				procent = 0;
			}
			else
			{
				procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_BaseballInOneWithoutSecondChance",0)/(float)paramater;
			}
			break;

		case MissionType.OverturnOnceWithGun:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInOneWithGun",0)/(float)paramater;
			break;
		case MissionType.OverturnTotalWithGun:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInTotalWithGun",0)/(float)paramater;
			break;


		case MissionType.DropOnceWithGun:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInOneWithGun",0)/(float)paramater;
			break;
		case MissionType.DropTotalWithGun:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInTotalWithGun",0)/(float)paramater;
			break;


		case MissionType.TakeTurnOnceWithGun:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_TurnInOneWithGun",0)/(float)paramater;
			break;
		case MissionType.TakeTurnTotalWithGun:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_TurnInTotalWithGun",0)/(float)paramater;
			break;
			

		case MissionType.RunWithoutObstacles:
			procent = (float)(PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInOne",0)-PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LastObstacleDist",0))/(float)paramater;
			break;
		case MissionType.RunWithoutGuns:
			procent = (float)((int)(Player.RunnedDistance*2)-PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LastShootDist",0))/(float)paramater;
			break;


		case MissionType.KillHeadshootOnce:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_HeadsInOne",0)/(float)paramater;
			break;
		case MissionType.KillHeadshootTotal:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_HeadsInTotal",0)/(float)paramater;
			break;


		case MissionType.KillExtinguisherOnce:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ExtinguisherKillInOne",0)/(float)paramater;
			break;
		case MissionType.KillExtinguisherTotal:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ExtinguisherKillInTotal",0)/(float)paramater;
			break;
		case MissionType.FireExtinguisherOnce:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ExtinguisherInOne",0)/(float)paramater;
			break;
		case MissionType.FireExtinguisherTotal:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ExtinguisherInTotal",0)/(float)paramater;
			break;

		case MissionType.KillSimultaneouslyYtimesOnce:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillSimultaneouslyOnce" + paramater,0) / (float)paramter2;
			break;
		case MissionType.KillSimultaneouslyYtimesTotal:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillSimultaneouslyTotal" + paramater,0) / (float)paramter2;
			break;

		case MissionType.GunkillSimultaneouslyYtimesOnce:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillSimultaneouslyOnce" + paramater,0) / (float)paramter2;
			break;
		case MissionType.GunkillSimultaneouslyYtimesTotal:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillSimultaneouslyTotal" + paramater,0) / (float)paramter2;
			break;

		case MissionType.RunLunchroomXtimesTotal:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunThruLunchRoom",0)/(float)paramater;
			break;

		case MissionType.RunLockerroomXtimesTotal:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunThruLockerRoom",0)/(float)paramater;
			break;
		
		case MissionType.RunLunchroomXtimesOnce:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunThruLunchRoomOnce",0)/(float)paramater;
			break;

		case MissionType.RunLockerroomXtimesOnce:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunThruLockerRoomOnce",0)/(float)paramater;
			break;

		case MissionType.UseObstaclesOnce:
			procent =(float)(PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInOne",0)+PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInOne",0))/(float)paramater;
			break;
		case MissionType.UseObstaclesTotal:
			procent = (float)(PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInTotal",0)+PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInTotal",0))/(float)paramater;
			break;

		case MissionType.DoorsOpenOnce:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DoorOpenInOne",0)/(float)paramater;
			break;
		case MissionType.DoorsOpenTotal:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DoorOpenInTotal",0)/(float)paramater;
			break;

		case MissionType.DoorsCloseOnce:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DoorClosedInOne",0)/(float)paramater;
			break;
		case MissionType.DoorsCloseTotal:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DoorClosedInTotal",0)/(float)paramater;
			break;

		case MissionType.CollectDiaryPage:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_CollectDiary",0)/(float)paramater;
			break;

		case MissionType.UseObstaclesOnceWithGun:
			procent =(float)(PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInOneWithGun",0)+PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInOneWithGun",0))/(float)paramater;
			break;
		case MissionType.UseObstaclesTotalWithGun:
			procent =(float)(PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInTotalWithGun",0)+PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInTotalWithGun",0))/(float)paramater;
			break;

		// Each half is clamped before averaging, so an over-run goal cannot make up for the other.
		// Distance 600/500 gives 1 and kills 10/20 give 0.5, for 0.75.
		case MissionType.RunDistanceAndKillOnce:
			procent =  Mathf.Clamp01((float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInOne",0)/(float)paramater);
			procent += Mathf.Clamp01((float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillsInOne",0)/(float)paramter2);
			procent /= 2;
			break;
		case MissionType.RunDistanceAndKillTotal:
			procent =  Mathf.Clamp01((float)(PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInTotal",0)+Player.RunnedDistance*2)/(float)paramater);
			procent += Mathf.Clamp01((float)(PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillsInTotal",0)+Player.HUD.ZombiesKilled)/(float)paramter2);
			procent /= 2;
			break;

		case MissionType.KillWithUpgradedWeaponOnce:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillsUpgradedGunInOne",0)/(float)paramater;
			break;
		case MissionType.KillWithUpgradedWeaponTotal:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillsUpgradedGunInTotal",0)/(float)paramater;
			break;

		// The EnemyMgr count of kills meeting the distance rule, divided by the kill target.
		case MissionType.KillZombiesOnDistanceOnce:
			procent = (float)((Player.EnemyMgr.KillOnDistanceProcentWithSecondChance((int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2,(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter))/(float)paramater);
			break;

		case MissionType.GunkillOnDistance:
			procent =(float)((Player.EnemyMgr.KillOnDistanceProcent((int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2,(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter))/(float)paramater);
			break;

		// Uses the live distance where GetLeftDesc uses _RunnedDistanceInOne; CheckMission writes
		// the first into the second, so both agree during a run.
		case MissionType.RunDistanceKillingMaxOnce:
			int max =  Player.EnemyMgr.DistanceFromLastMaxKillsWithSecondChance((int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter,(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2);
			procent = (float)(int)(Player.RunnedDistance*2-max)/(float)paramater;
			break;

		case MissionType.CollectGunsOnce:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_GunsCollectedInOne",0)/(float)paramater;
			break;
		case MissionType.CollectGunsTotal:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_GunsCollectedInTotal",0)/(float)paramater;
			break;

		// Progress is 0 unless the headstart perk (slot 3) is active; then only the distance
		// beyond the headstart length counts.
		case MissionType.RunAfterHeadstart:
			paramater = (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter;
			if (Player.ActivePerk.Length > 0)
			{
				if(Player.ActivePerk[3])
				{
					procent = ((PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInOne",0)-(int)Player.Konfig.Perks[3].Data[0]*2)/(float)paramater);
				}
				else
				{
					procent = 0;
				}
			}
			else
			{
				procent = 0;
			}
			break;

		case MissionType.UseSecondChance:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_SecondChanceUsed",0)/(float)paramater;
			break;

		// Kills count only within the first parameter2 metres; past that the progress drops to 0.
		case MissionType.KillAtFirstMeters:
			if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInOne",0) <= (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2)
			{
				procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillsInOne",0)/(float)paramater;
			}
			else
			{
				procent = 0;
			}
			break;

		case MissionType.GunkillAtFirstMeters:
			if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInOne",0) <= (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2)
			{
				procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_GunkillInOne",0)/(float)paramater;
			}
			else
			{
				procent = 0;
			}
			break;

		case MissionType.BlowUpOnce:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LaserBombKillInOne",0)/(float)paramater;
			break;
		case MissionType.BlowUpTotal:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LaserBombKillInTotal",0)/(float)paramater;
			break;


		case MissionType.GetHeadshotsInRow:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_HeadsInRow",0)/(float)paramater;
			break;

		case MissionType.HeadshotsWithGunOnce:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_HeadsGunInOne" + (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2,0)/(float)paramater;
			break;
		case MissionType.HeadshotsWithGunTotal:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_HeadsGunInTotal" + (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2,0)/(float)paramater;
			break;

		case MissionType.OverturnInRow:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInRow",0)/(float)paramater;
			break;
		case MissionType.DropInRow:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInRow",0)/(float)paramater;
			break;
		case MissionType.UseInRow:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_UseInRow",0)/(float)paramater;
			break;

		case MissionType.GunkillOnce:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_GunkillInOne",0)/(float)paramater;
			break;
			case MissionType.GunkillTotal:
				procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_GunkillInTotal",0)/(float)paramater;
			break;
			
		case MissionType.HeadshotsWithGunInRow:
			procent = (float)PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_HeadsGunInRow" + (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2,0)/(float)paramater;
			break;
		}	

		// Clamping hides over-run and negative values such as a distance measured from a later
		// obstacle, so callers always get 0..1.
		return Mathf.Clamp01(procent);
	}
	//Mission icons
	public Sprite GetMissionSprite(int klass=0, int step=0, int hero=0)
	{
		// Icons come from the same per-kind table as the default titles; a finished story or class
		// shows entry 0's icon, and the event uses its current event mission's kind.
		if(Data.Event1){return LocText.MissionsDefault[LocText.LangId].DefaultMissionParames[(int)Events.MissionsEvent1[PlayerPrefs.GetInt("GameEvent1MissionId",0)].Kind].icon;}
		if (klass >= Story1.Klasy.Length || step >= Story1.Klasy[klass].Steps.Length)
		{
			return LocText.MissionsDefault[LocText.LangId].DefaultMissionParames[0].icon;
		}
		return LocText.MissionsDefault[LocText.LangId].DefaultMissionParames[(int)Story1.Klasy[klass].Steps[step].Misje[hero].Kind].icon;
	}


	/// <summary>
	/// Resets the per-run counters ("InOne", "InRow" and last-use distances) for every hero and
	/// leaves the totals alone. It then commits the writes and clears Data's and EnemyMgr's own
	/// temporary state. The key names must match those read by the progress methods, or stale
	/// values survive into the next run.
	/// </summary>
	public void ClearTempSave()
	{
		for(int h=0;h<Story1.HeroNames.Length;h++)
		{
			string heroName = Story1.HeroNames[h];

			PlayerPrefs.SetInt(GameSave + heroName + "_RunnedDistanceInOne",0);
			
			PlayerPrefs.SetInt(GameSave + heroName + "_KillsInOne",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_HeadsInOne",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_ShootsInOne",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_BossKilledInOne",0);
			
			PlayerPrefs.SetInt(GameSave + heroName + "_LunchLadyInOne",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_LunchLadyInOneWithGun",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_LunchLadyInOneWithoutSecondChance",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_BaseballInOne",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_BaseballInOneWithGun",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_BaseballInOneWithoutSecondChance",0);
			
			PlayerPrefs.SetInt(GameSave + heroName + "_OverturnInOne",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_DropInOne",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_TurnInOne",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_CollectRationsInOne",0);
			
			PlayerPrefs.SetInt(GameSave + heroName + "_KaloriesInOne",0);
			
			PlayerPrefs.SetInt(GameSave + heroName + "_KillZombiesSimultaneously",0);
			// Only group sizes 2 and 3 are reset, as these are the key suffixes built from a
			// Y-times mission's parameter.
			PlayerPrefs.SetInt(GameSave + heroName + "_KillSimultaneouslyOnce2",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_KillSimultaneouslyOnce3",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_ShootsLunchInOne",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_ShootsLunchInTotal",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_ShootsBaseballInOne",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_ShootsBaseballInTotal",0);	
			PlayerPrefs.SetInt(GameSave + heroName + "_OverturnInOneWithGun",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_DropInOneWithGun",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_TurnInOneWithGun",0);

			PlayerPrefs.SetInt(GameSave + heroName + "_LastObstacleDist",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_LastShootDist",0);

			PlayerPrefs.SetInt(GameSave + heroName + "_RunThruLunchRoomOnce",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_RunThruLockerRoomOnce",0);

			PlayerPrefs.SetInt(GameSave + heroName + "_ExtinguisherKillInOne",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_ExtinguisherInOne",0);

			PlayerPrefs.SetInt(GameSave + heroName + "_DoorOpenInOne",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_DoorClosedInOne",0);

			PlayerPrefs.SetInt(GameSave + heroName + "_KillsUpgradedGunInOne",0);

			PlayerPrefs.SetInt(GameSave + heroName + "_GunsCollectedInOne",0);

			PlayerPrefs.SetInt(GameSave + heroName + "_LaserBombKillInOne",0);

			PlayerPrefs.SetInt(GameSave + heroName + "_HeadsInRow",0);
			// One per-gun headshot key per entry in Konfig.Guns, so the gun index suffix matches
			// parameter2 of the gun headshot missions.
			for (int i=0; i<Player.Konfig.Guns.Length;i++)
			{
				PlayerPrefs.SetInt(GameSave + heroName + "_HeadsGunInOne" + (int)i,0);	
				PlayerPrefs.SetInt(GameSave + heroName + "_HeadsGunInRow" + (int)i,0);
			}

			PlayerPrefs.SetInt(GameSave + heroName + "_OverturnInRow",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_DropInRow",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_UseInRow",0);

			PlayerPrefs.SetInt(GameSave + heroName + "_GunkillInOne",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_DropInRow",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_OverturnInRow",0);
			PlayerPrefs.SetInt(GameSave + heroName + "_UseInRow",0);
		}

		// The writes are committed before the other components clear their state.
		PlayerPrefs.Flush();

		//Clear other things
		Data.ClearTempData();
		Player.EnemyMgr.ClearTempSave();
	}

	/// <summary>
	/// Wipes every per-run and total counter for hero h, plus that hero's six KillsFromGun entries,
	/// and sets ClearData to 0. It leaves the hero's _class and _step as they are, so story
	/// position survives the wipe. EnemyMgr then reloads its data and Data clears its mission-end
	/// state.
	/// </summary>
	public void ClearAllSaves(int h)
	{
		PlayerPrefs.SetInt("ClearData",0);

		string heroName = Story1.HeroNames[h];

		PlayerPrefs.SetInt(GameSave + heroName + "_RunnedDistanceInOne",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_RunnedDistanceInTotal",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_KillsInOne",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_KillsInTotal",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_HeadsInOne",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_HeadsInTotal",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_ShootsInOne",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_ShootsInTotal",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_StartWithGun",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_ShootsLunchInOne",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_ShootsLunchInTotal",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_ShootsBaseballInOne",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_ShootsBaseballInTotal",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_BossKilledInOne",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_BossKilledInTotal",0);
		
		PlayerPrefs.SetInt(GameSave + heroName + "_LunchLadyInOne",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_LunchLadyInOneWithoutSecondChance",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_LunchLadyInTotal",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_LunchLadyInOneWithGun",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_LunchLadyInTotalWithGun",0);
		
		PlayerPrefs.SetInt(GameSave + heroName + "_BaseballInOne",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_BaseballInOneWithoutSecondChance",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_BaseballInTotal",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_BaseballInOneWithGun",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_BaseballInTotalWithGun",0);
		
		PlayerPrefs.SetInt(GameSave + heroName + "_OverturnInOne",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_OverturnInTotal",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_DropInOne",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_DropInTotal",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_TurnInOne",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_TurnInTotal",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_CollectRationsInOne",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_CollectRationsInTotal",0);
		
		PlayerPrefs.SetInt(GameSave + heroName + "_KaloriesInOne",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_KaloriesInTotal",0);
		
		PlayerPrefs.SetInt(GameSave + heroName + "_KillZombiesSimultaneously",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_KillSimultaneouslyOnce2",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_KillSimultaneouslyTotal2",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_KillSimultaneouslyOnce3",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_KillSimultaneouslyTotal3",0);
		
		PlayerPrefs.SetInt(GameSave + heroName + "_OverturnInOneWithGun",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_OverturnInTotalWithGun",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_DropInOneWithGun",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_DropInTotalWithGun",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_TurnInOneWithGun",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_TurnInTotalWithGun",0);

		PlayerPrefs.SetInt(GameSave + heroName + "_LastObstacleDist",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_LastShootDist",0);
		
		PlayerPrefs.SetInt(GameSave + heroName + "_ExtinguisherKillInOne",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_ExtinguisherKillInTotal",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_ExtinguisherInOne",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_ExtinguisherInTotal",0);
		
		PlayerPrefs.SetInt(GameSave + heroName + "_RunThruLunchRoom",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_RunThruLockerRoom",0);

		PlayerPrefs.SetInt(GameSave + heroName + "_RunThruLunchRoomOnce",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_RunThruLockerRoomOnce",0);

		PlayerPrefs.SetInt(GameSave + heroName + "_DoorOpenInOne",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_DoorOpenInTotal",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_DoorClosedInOne",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_DoorClosedInTotal",0);

		PlayerPrefs.SetInt(GameSave + heroName + "_CollectDiary",0);

		PlayerPrefs.SetInt(GameSave + heroName + "_KillsUpgradedGunInOne",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_KillsUpgradedGunInTotal",0);

		PlayerPrefs.SetInt(GameSave + heroName + "_GunsCollectedInOne",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_GunsCollectedInTotal",0);

		PlayerPrefs.SetInt(GameSave + heroName + "_SecondChanceUsed",0);

		PlayerPrefs.SetInt(GameSave + heroName + "_LaserBombKillInOne",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_LaserBombKillInTotal",0);
		
		PlayerPrefs.SetInt(GameSave + heroName + "_HeadsInRow",0);
		for (int i=0; i<Player.Konfig.Guns.Length;i++)
		{
			PlayerPrefs.SetInt(GameSave + heroName + "_HeadsGunInOne" + (int)i,0);
			PlayerPrefs.SetInt(GameSave + heroName + "_HeadsGunInTotal" + (int)i,0);
			PlayerPrefs.SetInt(GameSave + heroName + "_HeadsGunInRow" + (int)i,0);
		}

		PlayerPrefs.SetInt(GameSave + heroName + "_OverturnInRow",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_DropInRow",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_UseInRow",0);

		PlayerPrefs.SetInt(GameSave + heroName + "_GunkillInOne",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_GunkillInTotal",0);

		// These keys use the hero index, not the name, and cover gun indexes 0 to 5 only, matching
		// what SaveTotalDataAtStart snapshots.
		PlayerPrefs.SetInt("KillsFromGun_" + h + "_0",0);
		PlayerPrefs.SetInt("KillsFromGun_" + h + "_1",0);
		PlayerPrefs.SetInt("KillsFromGun_" + h + "_2",0);
		PlayerPrefs.SetInt("KillsFromGun_" + h + "_3",0);
		PlayerPrefs.SetInt("KillsFromGun_" + h + "_4",0);
		PlayerPrefs.SetInt("KillsFromGun_" + h + "_5",0);

		PlayerPrefs.SetInt(GameSave + heroName + "_DropInRow",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_OverturnInRow",0);
		PlayerPrefs.SetInt(GameSave + heroName + "_UseInRow",0);

		PlayerPrefs.SetInt(GameSave + heroName + "_GameLostForSkip",0);

		PlayerPrefs.Flush();
		//Clear other things
		Player.EnemyMgr.UpdateData();
		Data.ClearMissionEndData();
	}

	//Class stuff
	public bool CheckProgress()
	{
		// Decides after a run whether the selected hero's current mission is done and, if so,
		// moves the hero on. It returns true only when an advance happened. In the story,
		// advancing sets the step and fills the summary via SetSummarySkipTask; otherwise totals
		// are saved and false is returned.
		int hero = Player.SelPlayer;
		int klass = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_class",0);
		int step = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_step",0);
		bool forceAdvance = false;

		if(Data.Event1)
		{
			// Only the EventBandage kind is tested against its counter here; the other event kinds
			// finish only through MissNotyShown.
			int misid = PlayerPrefs.GetInt("GameEvent1MissionId",0);
			if(MissNotyShown){forceAdvance=true;}
			else
			switch (Events.MissionsEvent1[misid].Kind)
			{
				case MissionType.EventBandage:
					if(PlayerPrefs.GetInt("Event1__Bandages",0) >= Events.Event1SelectedParams()[PlayerPrefs.GetInt("GameEvent1Mission_bandages",0)])
					{
						forceAdvance=true;
					}
				break;
			}

			if(forceAdvance)
			{
				// A finished event always shows as a standard advance with no ration reward, and
				// Data.FinishGameEvent1 closes the event.
				Player.HUD.Summary.StandardAdvance=true;
				Player.HUD.Summary.RevardRations=false;

				MissNotyShown = false;
				Data.FinishGameEvent1();
				return true;
			}
		}
		else if (step >= Story1.Klasy[klass].Steps.Length)
		{
		//Player finished level before
			Debug.LogError("Player is already complited for this class " + klass + " " + step + " " + hero);
			// A hero already past the last step of the class is logged and not advanced; the flag
			// is still cleared so the next run starts clean.
			MissNotyShown = false;
		}
		else
		{
			// A mission completed during the run skips the counter checks below.
			if(MissNotyShown) // Mission if forced
			{
				forceAdvance = true;
			}
			else
			{
				// The "Total" cases compare saved counters only; unlike GetMissionProcent they do
				// not add the live distance or HUD kills.
				switch(Story1.Klasy[klass].Steps[step].Misje[hero].Kind)
				{
				case MissionType.FinishTutorial:
					if (PlayerPrefs.GetInt("TutorialFinishedTimes",0) > 0)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.RunDistanceOnce:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInOne",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.RunDistanceTotal:	
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInTotal",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
					
				case MissionType.KillOnce:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillsInOne",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.KillTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillsInTotal",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
					
				case MissionType.ShootBulletsOnce:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ShootsInOne",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.ShootBulletsTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ShootsInTotal",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
					
				case MissionType.ShootBulletsinDistance:
					if (MissionFinishedInDistance)
					{
						forceAdvance = true;
					}
					break;
					
				case MissionType.KillZombiesSimultaneously:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillZombiesSimultaneously",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				// Same newest-first sum as the progress methods, so the popup and this check agree
				// on the same shot history.
				case MissionType.KillinXShoots:
					int kils=0;
					for (int i =0; i<Story1.Klasy[klass].Steps[step].Misje[hero].parameter2;i++)
					{
						if (Player.EnemyMgr.KillsInShoot.Count <= i)
						{
							continue;
						}
						kils += (int)Player.EnemyMgr.KillsInShoot[Player.EnemyMgr.KillsInShoot.Count-1-i];
					}
					
					if (kils >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
					
				case MissionType.KillWithGunTotal:
					if (Player.EnemyMgr.KillsFromGunTotal[Player.HUD.MenuBeh.PlayerId , (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2] >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						Debug.LogWarning("GunComplited: " + Player.HUD.MenuBeh.PlayerId + ", " + Story1.Klasy[klass].Steps[step].Misje[hero].parameter2 + ", " + Story1.Klasy[klass].Steps[step].Misje[hero].parameter);
						forceAdvance = true;
					}
					break;
				case MissionType.KillWithGunOnce:
					if (Player.EnemyMgr.KillsFromGun[Player.SelPlayer,(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2] >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
					
				case MissionType.StartWithGun:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_StartWithGun",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
					
				case MissionType.OverturnOnce:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInOne",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.OverturnTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInTotal",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
					
				case MissionType.DropOnce:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInOne",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.DropTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInTotal",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
					
				case MissionType.TakeTurnOnce:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_TurnInOne",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.TakeTurnTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_TurnInTotal",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
					
				case MissionType.CollectRationsOnce:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_CollectRationsInOne",0)*Player.Konfig.RationsInCollectable >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.CollectRationsTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_CollectRationsInTotal",0)*Player.Konfig.RationsInCollectable >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
					
				// Compares the saved calorie counter alone, without the live score term used for
				// the progress bar.
				case MissionType.BurnKaloriesOnce:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KaloriesInOne",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.BurnKaloriesTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KaloriesInTotal",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
					
				case MissionType.KillLunch:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LunchLadyInOne",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
					
				case MissionType.KillLunchTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LunchLadyInTotal",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				
				case MissionType.KillLunchWithGun:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LunchLadyInOneWithGun",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
					
				case MissionType.KillLunchWithGunTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LunchLadyInTotalWithGun",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
					
				case MissionType.KillBaseballWithGun:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_BaseballInOneWithGun",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
					
				case MissionType.KillBaseballTotalWithGun:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_BaseballInTotalWithGun",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
					
				case MissionType.KillLunchXShoots:
					// Both the kill count and the shot limit must hold; too many shots fail the
					// mission whatever the kills.
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LunchLadyInOneWithoutSecondChance",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter
						&& PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ShootsLunchInOne",0) <= Story1.Klasy[klass].Steps[step].Misje[hero].parameter2)
					{
						forceAdvance = true;
					}
					break;
					
				case MissionType.KillBaseball:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_BaseballInOne",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
					
				case MissionType.KillBaseballTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_BaseballInTotal",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
					
				case MissionType.KillBaseballXShoots:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_BaseballInOneWithoutSecondChance",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter
						&& PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ShootsBaseballInOne",0) <= Story1.Klasy[klass].Steps[step].Misje[hero].parameter2)
					{
						forceAdvance = true;
					}
					break;
					
				case MissionType.OverturnOnceWithGun:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInOneWithGun",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.OverturnTotalWithGun:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInTotalWithGun",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
					
				case MissionType.DropOnceWithGun:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInOneWithGun",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.DropTotalWithGun:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInTotalWithGun",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
					
				case MissionType.TakeTurnOnceWithGun:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_TurnInOneWithGun",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.TakeTurnTotalWithGun:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_TurnInTotalWithGun",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
					
				case MissionType.RunWithoutObstacles:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInOne",0) - PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LastObstacleDist",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.RunWithoutGuns:
					if ((int)(Player.RunnedDistance*2) - PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LastShootDist",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.KillHeadshootOnce:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_HeadsInOne",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.KillHeadshootTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_HeadsInTotal",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.KillExtinguisherOnce:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ExtinguisherKillInOne",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.KillExtinguisherTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ExtinguisherKillInTotal",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.FireExtinguisherOnce:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ExtinguisherInOne",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.FireExtinguisherTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_ExtinguisherInTotal",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.KillSimultaneouslyYtimesOnce:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillSimultaneouslyOnce" + (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter,0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter2)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.KillSimultaneouslyYtimesTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillSimultaneouslyTotal" + (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter,0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter2)
					{
						forceAdvance = true;
					}
					break;

					
				case MissionType.GunkillSimultaneouslyYtimesOnce:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillSimultaneouslyOnce" + (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter,0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter2)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.GunkillSimultaneouslyYtimesTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillSimultaneouslyTotal" + (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter,0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter2)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.RunLunchroomXtimesTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunThruLunchRoom",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.RunLockerroomXtimesTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunThruLockerRoom",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.RunLunchroomXtimesOnce:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunThruLunchRoomOnce",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.RunLockerroomXtimesOnce:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunThruLockerRoomOnce",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.UseObstaclesOnce:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInOne",0)+PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInOne",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.UseObstaclesTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInTotal",0)+PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInTotal",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.DoorsOpenOnce:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DoorOpenInOne",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.DoorsOpenTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DoorOpenInTotal",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.DoorsCloseOnce:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DoorClosedInOne",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.DoorsCloseTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DoorClosedInTotal",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.CollectDiaryPage:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_CollectDiary",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.UseObstaclesOnceWithGun:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInOneWithGun",0)+PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInOneWithGun",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.UseObstaclesTotalWithGun:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInTotalWithGun",0)+PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInTotalWithGun",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.RunDistanceAndKillOnce:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInOne",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter
						&& PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillsInOne",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter2)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.RunDistanceAndKillTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInTotal",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter
						&& PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillsInTotal",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter2)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.KillWithUpgradedWeaponOnce:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillsUpgradedGunInOne",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.KillWithUpgradedWeaponTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillsUpgradedGunInTotal",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.KillZombiesOnDistanceOnce:
					if (Player.EnemyMgr.KillOnDistanceProcentWithSecondChance(Story1.Klasy[klass].Steps[step].Misje[hero].parameter2,(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.GunkillOnDistance:
					if (Player.EnemyMgr.KillOnDistanceProcent(Story1.Klasy[klass].Steps[step].Misje[hero].parameter2,(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.RunDistanceKillingMaxOnce:
					int max =  Player.EnemyMgr.DistanceFromLastMaxKillsWithSecondChance(Story1.Klasy[klass].Steps[step].Misje[hero].parameter,(int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2);
					// Uses the live distance from the player, so this check depends on the run
					// state still being in place when it is called.
					if ((int)(Player.RunnedDistance*2) - max >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.CollectGunsOnce:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_GunsCollectedInOne",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.CollectGunsTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_GunsCollectedInTotal",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.RunAfterHeadstart:
					// Uses a strict > here, while the other distance checks accept reaching the
					// target exactly.
					if (Player.ActivePerk[3] && PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInOne",0) - (int)Player.Konfig.Perks[3].Data[0]*2 > Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.UseSecondChance:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_SecondChanceUsed",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.KillAtFirstMeters:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInOne",0) <= (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2 &&
						PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_KillsInOne",0) >= (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.GunkillAtFirstMeters:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_RunnedDistanceInOne",0) <= (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2 &&
						PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_GunkillInOne",0) >= (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.BlowUpOnce:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LaserBombKillInOne",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.BlowUpTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_LaserBombKillInTotal",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.GetHeadshotsInRow:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_HeadsInRow",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.HeadshotsWithGunOnce:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_HeadsGunInOne" + (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2,0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.HeadshotsWithGunTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_HeadsGunInTotal" + (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2,0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.OverturnInRow:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_OverturnInRow",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.DropInRow:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_DropInRow",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.UseInRow:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_UseInRow",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;

				case MissionType.GunkillOnce:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_GunkillInOne",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				case MissionType.GunkillTotal:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_GunkillInTotal",0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
					
				case MissionType.HeadshotsWithGunInRow:
					if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_HeadsGunInRow" + (int)Story1.Klasy[klass].Steps[step].Misje[hero].parameter2,0) >= Story1.Klasy[klass].Steps[step].Misje[hero].parameter)
					{
						forceAdvance = true;
					}
					break;
				}
			}

			// Cleared whatever the outcome, so the next run starts with checks enabled again.
			MissNotyShown = false;
			if (forceAdvance)
			{
				Debug.LogWarning("Advance player: " + hero);
				// ClearData is set to 1 when advancing and to 0 otherwise.
				PlayerPrefs.SetInt("ClearData",1);
				string heroName = Story1.HeroNames[hero];
				int klassId = PlayerPrefs.GetInt(GameSave + heroName + "_class",0);

				// A hero in the last (endless) class keeps step 0, so the same single step
				// repeats. A new endgame mission is generated and 100 coins are added as the
				// ration reward. Any other class moves the step on by one.
				if (klassId >= Story1.Klasy.Length-1)
				{
					PlayerPrefs.SetInt(GameSave + Story1.HeroNames[hero] + "_step", 0); //For logic
					GenerateNextEndGameMission();
					Player.HUD.Summary.RevardRations = true;
					Player.HUD.Summary.RevardNumer= 100;
					Player.Data.AddCoins(Player.HUD.Summary.RevardNumer);
				}
				else
				{
					PlayerPrefs.SetInt(GameSave + Story1.HeroNames[hero] + "_step", PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_step",0)+1);
				}

				// SetSummarySkipTask saves the totals itself, so this path returns without
				// reaching the save at the end.
				SetSummarySkipTask();
				return true;
			}
			else
			{
				PlayerPrefs.SetInt("ClearData",0);
				PlayerPrefs.Flush();
			}
		}
		
		// Reached when nothing advanced, or during an event that is not finished.
		Data.SaveAllTotalData();
		return false;
	}

	/// <summary>
	/// Fills the summary screen after the selected hero's step has moved on. Once the step reaches
	/// the end of the class it marks a class advance, pays the FinishUnlocks reward chosen by how
	/// many heroes have finished, and applies that entry's unlock. Otherwise it marks a standard
	/// advance. Totals are saved in either case.
	/// </summary>
	public void SetSummarySkipTask()
	{
		int hero = Player.SelPlayer;
		PlayerPrefs.SetInt("ClearData",1);
		string heroName = Story1.HeroNames[hero];
		int klassId = PlayerPrefs.GetInt(GameSave + heroName + "_class",0);

		// Passing the last step means the class is finished; the step is pinned to exactly
		// Steps.Length so the finished tests elsewhere see it.
		if ( PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_step",0) >= Story1.Klasy[PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_class",0)].Steps.Length) 
		{

			PlayerPrefs.SetInt(GameSave + Story1.HeroNames[hero] + "_step", // For logic
			                   Story1.Klasy[PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_class",0)].Steps.Length);

			/**Class advance! * */
			Player.HUD.Summary.StandardAdvance=false;
			Player.HUD.Summary.ClassAdvance=true;

			//If there is class change during one distance mission, cancel this complition
			//Happens when player go rond units when mission is complited
			MissionFinishedInDistance=false;

			//Class finished
			int finishedHeros = AllHeroComplited()-1;
			// FinishUnlocks is indexed by finishing order: AllHeroComplited already counts this
			// hero, so the first hero to finish gets entry 0 and the second entry 1.
			if (Story1.Klasy[PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_class",0)].FinishUnlocks[finishedHeros].Reward > 0)
			{
				Player.HUD.Summary.RevardRations= true;
				Player.HUD.Summary.RevardNumer = Story1.Klasy[PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_class",0)].FinishUnlocks[finishedHeros].Reward;
				Player.Data.AddCoins(Player.HUD.Summary.RevardNumer);
			}
			else
			{
				Player.HUD.Summary.RevardRations=false;
			}

			//Sets Unlocks

			UnlockObjts unlock = Story1.Klasy[PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_class",0)].FinishUnlocks[finishedHeros].Unlock;
			// The icon comes from UnlocksConfig by unlock value. Each gun or perk branch sets its
			// Aten_ flag only if the item was still locked, then marks it unlocked and shows its
			// store name.
			if (unlock != UnlockObjts.None)
			{
				Player.HUD.Summary.RevardUnlock = true;
				Player.HUD.Summary.UnlockSprite = UnlocksConfig[(int)Story1.Klasy[klassId].FinishUnlocks[finishedHeros].Unlock].icon;

				if (unlock == UnlockObjts.DesertEagle)
				{
					if ( PlayerPrefs.GetInt("Gun_Desert",0) == 0)
					{
						PlayerPrefs.SetInt("Aten_Guns",1);
					}
					
					Player.HUD.Summary.UnlockIsPerk = false;
					PlayerPrefs.SetInt("Gun_Desert",1);
					Player.HUD.Summary.UnlockName = LocText.Store[LocText.LangId].Texts[56];
				}
				else if (unlock == UnlockObjts.Revolver)
				{
					if ( PlayerPrefs.GetInt("Gun_Revolver",0) == 0)
					{
						PlayerPrefs.SetInt("Aten_Guns",1);
					}
					Player.HUD.Summary.UnlockIsPerk = false;
					PlayerPrefs.SetInt("Gun_Revolver",1);
					Player.HUD.Summary.UnlockName = LocText.Store[LocText.LangId].Texts[57];
				}
				else if (unlock == UnlockObjts.PumpShootgun)
				{
					if ( PlayerPrefs.GetInt("Gun_Pump",0) == 0)
					{
						PlayerPrefs.SetInt("Aten_Guns",1);
					}
					Player.HUD.Summary.UnlockIsPerk = false;
					PlayerPrefs.SetInt("Gun_Pump",1);
					Player.HUD.Summary.UnlockName = LocText.Store[LocText.LangId].Texts[58];
				}
				else if (unlock == UnlockObjts.Obrzyn)
				{
					if ( PlayerPrefs.GetInt("Gun_Obrzyn",0) == 0)
					{
						PlayerPrefs.SetInt("Aten_Guns",1);
					}
					Player.HUD.Summary.UnlockIsPerk = false;
					PlayerPrefs.SetInt("Gun_Obrzyn",1);
					Player.HUD.Summary.UnlockName = LocText.Store[LocText.LangId].Texts[59];
				}
				else if (unlock == UnlockObjts.SMG)
				{
					if ( PlayerPrefs.GetInt("Gun_SMG",0) == 0)
					{
						PlayerPrefs.SetInt("Aten_Guns",1);
					}
					Player.HUD.Summary.UnlockIsPerk = false;
					PlayerPrefs.SetInt("Gun_SMG",1);
					Player.HUD.Summary.UnlockName = LocText.Store[LocText.LangId].Texts[60];
				}
				else if (unlock == UnlockObjts.PerkHeadstart)
				{
					if ( PlayerPrefs.GetInt("Perk_Headstart",0) == 0)
					{
						PlayerPrefs.SetInt("Aten_Perks",1);
					}
					Player.HUD.Summary.UnlockIsPerk = true;
					PlayerPrefs.SetInt("Perk_Headstart",1);
					Player.HUD.Summary.UnlockName = LocText.Store[LocText.LangId].Texts[0];
					// Perk unlocks replace the UnlocksConfig icon with the perk's own icon from
					// Konfig.
					Player.HUD.Summary.UnlockSprite = Player.Konfig.Perks[3].Icon;
				}
				else if (unlock == UnlockObjts.PerkPrecision)
				{
					if ( PlayerPrefs.GetInt("Perk_Precision",0) == 0)
					{
						PlayerPrefs.SetInt("Aten_Perks",1);
					}
					Player.HUD.Summary.UnlockIsPerk = true;
					PlayerPrefs.SetInt("Perk_Precision",1);
					Player.HUD.Summary.UnlockName = LocText.Store[LocText.LangId].Texts[2];
					Player.HUD.Summary.UnlockSprite = Player.Konfig.Perks[0].Icon;
				}
				else if (unlock == UnlockObjts.PerkAmmo)
				{
					if ( PlayerPrefs.GetInt("Perk_Ammo",0) == 0)
					{
						PlayerPrefs.SetInt("Aten_Perks",1);
					}
					Player.HUD.Summary.UnlockIsPerk = true;
					PlayerPrefs.SetInt("Perk_Ammo",1);
					Player.HUD.Summary.UnlockName = LocText.Store[LocText.LangId].Texts[4];
					Player.HUD.Summary.UnlockSprite = Player.Konfig.Perks[1].Icon;
				}
				else if (unlock == UnlockObjts.PerkLaserTrip)
				{
					if ( PlayerPrefs.GetInt("Perk_Laser",0) == 0)
					{
						PlayerPrefs.SetInt("Aten_Perks",1);
					}
					Player.HUD.Summary.UnlockIsPerk = true;
					PlayerPrefs.SetInt("Perk_Laser",1);
					Player.HUD.Summary.UnlockName = LocText.Store[LocText.LangId].Texts[6];
					Player.HUD.Summary.UnlockSprite = Player.Konfig.Perks[5].Icon;
				}
				else if (unlock == UnlockObjts.PerkStartGun)
				{
					if ( PlayerPrefs.GetInt("Perk_StartGun",0) == 0)
					{
						PlayerPrefs.SetInt("Aten_Perks",1);
					}
					Player.HUD.Summary.UnlockIsPerk = true;
					PlayerPrefs.SetInt("Perk_StartGun",1);
					Player.HUD.Summary.UnlockName = LocText.Store[LocText.LangId].Texts[8];
					Player.HUD.Summary.UnlockSprite = Player.Konfig.Perks[2].Icon;
				}
				else if (unlock == UnlockObjts.DiaryPage)
				{
					// A diary page is not an item unlock: the summary shows a diary reward
					// instead, its count goes up and the next locker page is opened.
					Player.HUD.Summary.RevardUnlock = false;
					Player.HUD.Summary.RevardDiary=true;
					Player.HUD.Summary.RevardDiaryCount++;
					Player.HUD.MenuBeh.Locker.UnlockNextPage();
				}

			}
			else
			{
				Player.HUD.Summary.RevardUnlock = false;
			}
		}
		else
		{
			Player.HUD.Summary.StandardAdvance=true;
			Player.HUD.Summary.ClassAdvance=false;
		}

		Data.SaveAllTotalData();
	}

	//kolik postav je kompletne
	public int AllHeroComplited()
	{
		// Counts heroes whose step has reached the end of their class. With three heroes and two
		// at the end, it returns 2. Any hero whose class index is past the last class makes it
		// return 0 at once.
		int heroCompl=0;
		for (int hero=0; hero < Story1.HeroNames.Length; hero++)
		{
			if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_class",0) >= Story1.Klasy.Length)
			{
				return 0;
			}
			if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_step",0) >= Story1.Klasy[PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_class",0)].Steps.Length) 
			{
				heroCompl++;
			}
		}
		return heroCompl;
	}

	//posune vsechny hrace do novych trid
	public void AdvancePlayersToNewClass()
	{
		// Moves every hero to the next class at step 0. A hero pushed past the last class is held
		// on it with step = Steps.Length, the finished state. Hero 0's class is then passed to
		// MassPackCorridorActions.
		for (int hero=0; hero < Story1.HeroNames.Length; hero++)
		{
			PlayerPrefs.SetInt(GameSave + Story1.HeroNames[hero] + "_class",PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_class",0)+1);
			PlayerPrefs.SetInt(GameSave + Story1.HeroNames[hero] + "_step",0);

			if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_class",0) >= Story1.Klasy.Length)
			{
				PlayerPrefs.SetInt(GameSave + Story1.HeroNames[hero] + "_class",Story1.Klasy.Length-1);
				PlayerPrefs.SetInt(GameSave + Story1.HeroNames[hero] + "_step",Story1.Klasy[Story1.Klasy.Length-1].Steps.Length);
			}
		}
		MassPackCorridorActions.AdvancePlayersToNextClass(PlayerPrefs.GetInt(GameSave + Story1.HeroNames[0] + "_class",0));
	}

	/// <summary>
	/// True only when the class index is valid and the step has reached the end of that class; a
	/// class past the last one gives false.
	/// </summary>
	public bool HeroComplited(int hero)
	{
		if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_class",0) >= Story1.Klasy.Length)
		{
			return false;
		}
		if (PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_step",0) >= Story1.Klasy[PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_class",0)].Steps.Length) 
		{
			return true;
		}
		return false;
	}

	//Miression check
	public void CheckMission(int heroId, string PlayerSave)
	{

		// Runs during play for hero heroId while writing live values under PlayerSave's keys; once
		// the mission has been flagged complete it does nothing more this run.
		if(MissNotyShown)
			return;

		int klass = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[heroId] + "_class",0);
		int step = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[heroId] + "_step",0);
		bool forceAdvance = false;

		// These two writes make the per-run distance and kill keys current, so GetMissionProcent
		// and GetLeftDesc see this run's values.
		PlayerPrefs.SetInt(GameSave + PlayerSave + "_RunnedDistanceInOne",(int)(Player.RunnedDistance*2));
		PlayerPrefs.SetInt(GameSave + PlayerSave + "_KillsInOne",Player.HUD.ZombiesKilled);

		float procent = GetMissionProcent(klass,step,heroId);
		Player.HUD.MissionInfo.UpdateBar(procent);

		// Completion is judged by the same clamped value the bar shows, so the bar full and the
		// popup happen together.
		if (procent >= 1f)
		{
			forceAdvance = true;
		}

		if (forceAdvance)
		{
			Player.HUD.Stats.MissionComplitedDistance = (int)(Player.RunnedDistance*2);
			// In the class's last mission the player is flagged to carry on after completing it.
			if (Player.LastClassMission)
			{// Last class mission, toset player to continue
				Player.LastClassMissionComplited = true;
			}
			// Set before the texts are built, so GetLeftDesc already shows calorie missions as 0
			// left, and all later checks this run return at once.
			MissNotyShown = true;
			MissComplNoty.ShowMissionComplited(GetMissionDesc(klass,step,heroId),GetMissionSprite(klass,step,heroId));

			//Visual for updated for player continuing
			Player.HUD.MenuBeh.MenuMap.ChangeMapPos(2,false,false);
			// The map text is built with default flags, so it shows the ToGo template with the
			// remaining amounts, usually 0 after clamping.
			Player.HUD.MenuBeh.MenuMap.GameBeginDesc = GetLeftDesc(klass,step,heroId,false,false);
		}
	}

	//Used  for mass pack, but could be usefull anywhere, when it is needed to unlock something definted
	public void ForceAllUnlocksForClass(int klass=0)
	{
		// Rebuilds unlocks as if every class below klass had been finished. All five guns and five
		// perks are locked first, each FinishUnlocks entry is then applied, and diary pages are
		// opened for diary unlocks and for each CollectDiaryPage mission. The starting perks are
		// applied last. klass 0 leaves only the starting perks.
		PlayerPrefs.SetInt("Gun_Desert",0);
		PlayerPrefs.SetInt("Gun_Revolver",0);
		PlayerPrefs.SetInt("Gun_Pump",0);
		PlayerPrefs.SetInt("Gun_Obrzyn",0);
		PlayerPrefs.SetInt("Gun_SMG",0);

		PlayerPrefs.SetInt("Perk_Headstart",0);
		PlayerPrefs.SetInt("Perk_Precision",0);
		PlayerPrefs.SetInt("Perk_Ammo",0);
		PlayerPrefs.SetInt("Perk_Laser",0);
		PlayerPrefs.SetInt("Perk_StartGun",0);

		//Find all
		for(int i=0;i<klass;i++)
		{
			// Every entry is applied, one per finishing hero, so a class whose three entries
			// unlock items unlocks all three.
			for (int fi =0; fi < Story1.Klasy[i].FinishUnlocks.Length; fi++)
			{
				if (Story1.Klasy[i].FinishUnlocks[fi].Unlock == UnlockObjts.None)
				{
					continue;
				}

				UnlockObjts unlock = Story1.Klasy[i].FinishUnlocks[fi].Unlock;
				if (unlock == UnlockObjts.DesertEagle)
				{
					if ( PlayerPrefs.GetInt("Gun_Desert",0) == 0)
					{
						PlayerPrefs.SetInt("Aten_Guns",1);
					}
					PlayerPrefs.SetInt("Gun_Desert",1);
				}
				else if (unlock == UnlockObjts.Revolver)
				{
					if ( PlayerPrefs.GetInt("Gun_Revolver",0) == 0)
					{
						PlayerPrefs.SetInt("Aten_Guns",1);
					}
					PlayerPrefs.SetInt("Gun_Revolver",1);
				}
				else if (unlock == UnlockObjts.PumpShootgun)
				{
					if ( PlayerPrefs.GetInt("Gun_Pump",0) == 0)
					{
						PlayerPrefs.SetInt("Aten_Guns",1);
					}
					PlayerPrefs.SetInt("Gun_Pump",1);
				}
				else if (unlock == UnlockObjts.Obrzyn)
				{
					if ( PlayerPrefs.GetInt("Gun_Obrzyn",0) == 0)
					{
						PlayerPrefs.SetInt("Aten_Guns",1);
					}
					PlayerPrefs.SetInt("Gun_Obrzyn",1);
				}
				else if (unlock == UnlockObjts.SMG)
				{
					if ( PlayerPrefs.GetInt("Gun_SMG",0) == 0)
					{
						PlayerPrefs.SetInt("Aten_Guns",1);
					}
					PlayerPrefs.SetInt("Gun_SMG",1);
				}
				else if (unlock == UnlockObjts.PerkHeadstart)
				{
					if ( PlayerPrefs.GetInt("Perk_Headstart",0) == 0)
					{
						PlayerPrefs.SetInt("Aten_Perks",1);
					}
					PlayerPrefs.SetInt("Perk_Headstart",1);
				}
				else if (unlock == UnlockObjts.PerkPrecision)
				{
					if ( PlayerPrefs.GetInt("Perk_Precision",0) == 0)
					{
						PlayerPrefs.SetInt("Aten_Perks",1);
					}
					PlayerPrefs.SetInt("Perk_Precision",1);
				}
				else if (unlock == UnlockObjts.PerkAmmo)
				{
					if ( PlayerPrefs.GetInt("Perk_Ammo",0) == 0)
					{
						PlayerPrefs.SetInt("Aten_Perks",1);
					}
					PlayerPrefs.SetInt("Perk_Ammo",1);
				}
				else if (unlock == UnlockObjts.PerkLaserTrip)
				{
					if ( PlayerPrefs.GetInt("Perk_Laser",0) == 0)
					{
						PlayerPrefs.SetInt("Aten_Perks",1);
					}
					PlayerPrefs.SetInt("Perk_Laser",1);
				}
				else if (unlock == UnlockObjts.PerkStartGun)
				{
					if ( PlayerPrefs.GetInt("Perk_StartGun",0) == 0)
					{
						PlayerPrefs.SetInt("Aten_Perks",1);
					}
					PlayerPrefs.SetInt("Perk_StartGun",1);
				}
				else if (unlock == UnlockObjts.DiaryPage)
				{
					Player.HUD.MenuBeh.Locker.UnlockNextPage();
				}
			}

			//Find all diaries
			for (int i1=0;i1 < Story1.Klasy[i].Steps.Length;i1++)
			{
				// One page is opened per mission entry, so a step where all three heroes collect a
				// diary page opens three pages.
				for (int i2=0;i2 < Story1.Klasy[i].Steps[i1].Misje.Length; i2++)
				{
					if (Story1.Klasy[i].Steps[i1].Misje[i2].Kind == MissionType.CollectDiaryPage)
					{
						Player.HUD.MenuBeh.Locker.UnlockNextPage();
					}
				}
			}
		}

		UnlockBeginValues();
	}

	/// <summary>
	/// Returns the 1-based number of the first class whose finish unlocks include unl, or 0 if none
	/// does; a match in Klasy[2] returns 3.
	/// </summary>
	public int CheckWhenUnlock(UnlockObjts unl)
	{
		for (int i=0; i < Story1.Klasy.Length; i++)
		{
			for (int i1=0; i1< Story1.Klasy[i].FinishUnlocks.Length; i1++)
			{
				if (Story1.Klasy[i].FinishUnlocks[i1].Unlock == unl)
				{
					return (i+1); // Klasa finished
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// Perk numbers map as 0 start gun, 1 laser, 2 ammo, 3 headstart and 4 precision, the same
	/// order as MissionNeedPerk ids. It only switches perks on and never locks one.
	/// </summary>
	public void UnlockBeginValues() // Mass pack and avoid crash.
	{
		if (BeginUnlocks.UnlockPerk0)
		{
			PlayerPrefs.SetInt("Perk_StartGun",1);
		}
		if (BeginUnlocks.UnlockPerk1)
		{
			PlayerPrefs.SetInt("Perk_Laser",1);
		}
		if (BeginUnlocks.UnlockPerk2)
		{
			PlayerPrefs.SetInt("Perk_Ammo",1);
		}
		if (BeginUnlocks.UnlockPerk3)
		{
			PlayerPrefs.SetInt("Perk_Headstart",1);
		}
		if (BeginUnlocks.UnlockPerk4)
		{
			PlayerPrefs.SetInt("Perk_Precision",1);
		}
	}



	/// <summary>
	/// Says whether the current mission prefers perk id (0 start gun, 1 laser, 2 ammo, 3 headstart,
	/// 4 precision). The hero comes from the first menu pagination page, not SelPlayer. Bad
	/// indexes, the endless class and finished classes give false.
	/// </summary>
	public bool MissionNeedPerk(int id)
	{

		int selPlayer = Player.HUD.MenuBeh.Paginations[0].Page;
		int klass = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_class",0);
		int step = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_step",0);

		if(Data.Event1)
		{
			int misid = PlayerPrefs.GetInt("GameEvent1MissionId",0);
			// During the event the event mission's preferences are used; an id outside 0..4 falls
			// through to the story checks below.
			switch (id)
			{
			//start gun
			case 0:
				return Events.MissionsEvent1[misid].PreferedPerks.StartWithGun;
			//laser
			case 1:
				return Events.MissionsEvent1[misid].PreferedPerks.LaserTrip;
			//amo
			case 2:
				return Events.MissionsEvent1[misid].PreferedPerks.MoreAmmo;
			//Headstart
			case 3:
				return Events.MissionsEvent1[misid].PreferedPerks.Headstart;
			//precision
			case 4:
				return Events.MissionsEvent1[misid].PreferedPerks.Precision;
			}
		}

		if (klass < 0 || step < 0 || selPlayer < 0)
		{
			Debug.LogError("wrong parameter! : " + klass + ", " + step + ", " + selPlayer);
			return false;
		}
		// Using Length-1 also rules out the endless last class, so its missions never ask for a
		// perk here.
		if (klass >= Story1.Klasy.Length-1)
		{
			Debug.LogWarning("WrongNeedPerk klass");
			return false;
		}
		if(step >= Story1.Klasy[klass].Steps.Length)
		{
			return false;
		}
		if (selPlayer >= Story1.Klasy[klass].Steps[step].Misje.Length)
		{
			Debug.LogWarning("WrongNeedPerk hero");
			return false;
		}





		switch (id)
		{
			//start gun
		case 0:
			return Story1.Klasy[klass].Steps[step].Misje[selPlayer].PreferedPerks.StartWithGun;
			//laser
		case 1:
			return Story1.Klasy[klass].Steps[step].Misje[selPlayer].PreferedPerks.LaserTrip;
			//amo
		case 2:
			return Story1.Klasy[klass].Steps[step].Misje[selPlayer].PreferedPerks.MoreAmmo;
			//Headstart
		case 3:
			return Story1.Klasy[klass].Steps[step].Misje[selPlayer].PreferedPerks.Headstart;
			//precision
		case 4:
			return Story1.Klasy[klass].Steps[step].Misje[selPlayer].PreferedPerks.Precision;
		}
		return false;
	}

	public void SaveTotalDataAtStart()
	{
		// Takes a snapshot of the selected hero's 48 total counters, so LoadSavedTotalData can
		// write them back later. The index of each key must match in both methods.
		SaveTotalData = new int[48];
		string heroName = Story1.HeroNames[Player.SelPlayer];
		SaveTotalData[0] = PlayerPrefs.GetInt(GameSave + heroName + "_RunnedDistanceInTotal",0);
		SaveTotalData[1] = PlayerPrefs.GetInt(GameSave + heroName + "_KillsInTotal",0);
		SaveTotalData[2] = PlayerPrefs.GetInt(GameSave + heroName + "_HeadsInTotal",0);
		SaveTotalData[3] = PlayerPrefs.GetInt(GameSave + heroName + "_ShootsInTotal",0);
		SaveTotalData[4] = PlayerPrefs.GetInt(GameSave + heroName + "_StartWithGun",0);
		SaveTotalData[5] = PlayerPrefs.GetInt(GameSave + heroName + "_ShootsLunchInTotal",0);
		SaveTotalData[6] = PlayerPrefs.GetInt(GameSave + heroName + "_ShootsBaseballInTotal",0);
		SaveTotalData[7] = PlayerPrefs.GetInt(GameSave + heroName + "_BossKilledInTotal",0);
		
		SaveTotalData[8] = PlayerPrefs.GetInt(GameSave + heroName + "_LunchLadyInTotal",0);
		SaveTotalData[9] = PlayerPrefs.GetInt(GameSave + heroName + "_BaseballInTotal",0);
		
		SaveTotalData[10] = PlayerPrefs.GetInt(GameSave + heroName + "_OverturnInTotal",0);
		SaveTotalData[11] = PlayerPrefs.GetInt(GameSave + heroName + "_DropInTotal",0);
		SaveTotalData[12] = PlayerPrefs.GetInt(GameSave + heroName + "_TurnInTotal",0);
		SaveTotalData[13] = PlayerPrefs.GetInt(GameSave + heroName + "_CollectRationsInTotal",0);
		
		SaveTotalData[14] = PlayerPrefs.GetInt(GameSave + heroName + "_KaloriesInTotal",0);
		
		SaveTotalData[15] = PlayerPrefs.GetInt(GameSave + heroName + "_KillSimultaneouslyTotal2",0);
		SaveTotalData[16] = PlayerPrefs.GetInt(GameSave + heroName + "_KillSimultaneouslyTotal3",0);
		
		SaveTotalData[17] = PlayerPrefs.GetInt(GameSave + heroName + "_OverturnInTotalWithGun",0);
		SaveTotalData[18] = PlayerPrefs.GetInt(GameSave + heroName + "_DropInTotalWithGun",0);
		SaveTotalData[19] = PlayerPrefs.GetInt(GameSave + heroName + "_TurnInTotalWithGun",0);
		
		SaveTotalData[20] = PlayerPrefs.GetInt(GameSave + heroName + "_LastObstacleDist",0);
		SaveTotalData[21] = PlayerPrefs.GetInt(GameSave + heroName + "_LastShootDist",0);
		
		SaveTotalData[22] = PlayerPrefs.GetInt(GameSave + heroName + "_ExtinguisherKillInTotal",0);
		SaveTotalData[23] = PlayerPrefs.GetInt(GameSave + heroName + "_ExtinguisherInTotal",0);
		
		SaveTotalData[24] = PlayerPrefs.GetInt(GameSave + heroName + "_RunThruLunchRoom",0);
		SaveTotalData[25] = PlayerPrefs.GetInt(GameSave + heroName + "_RunThruLockerRoom",0); 
		
		SaveTotalData[26] = PlayerPrefs.GetInt(GameSave + heroName + "_DoorOpenInTotal",0);
		SaveTotalData[27] = PlayerPrefs.GetInt(GameSave + heroName + "_DoorClosedInTotal",0);
		
		// Per-gun kills use the hero index and guns 0 to 5, the same keys that ClearAllSaves
		// resets.
		SaveTotalData[28] = PlayerPrefs.GetInt("KillsFromGun_" + Player.SelPlayer.ToString() + "_" + 0,0);
		SaveTotalData[29] = PlayerPrefs.GetInt("KillsFromGun_" + Player.SelPlayer.ToString() + "_" + 1,0);
		SaveTotalData[30] = PlayerPrefs.GetInt("KillsFromGun_" + Player.SelPlayer.ToString() + "_" + 2,0);
		SaveTotalData[31] = PlayerPrefs.GetInt("KillsFromGun_" + Player.SelPlayer.ToString() + "_" + 3,0);
		SaveTotalData[32] = PlayerPrefs.GetInt("KillsFromGun_" + Player.SelPlayer.ToString() + "_" + 4,0);
		SaveTotalData[33] = PlayerPrefs.GetInt("KillsFromGun_" + Player.SelPlayer.ToString() + "_" + 5,0);
		SaveTotalData[34] = PlayerPrefs.GetInt(GameSave + heroName + "_KillsUpgradedGunInTotal",0);
		SaveTotalData[35] = PlayerPrefs.GetInt(GameSave + heroName + "_GunsCollectedInTotal",0);

		SaveTotalData[36] = PlayerPrefs.GetInt(GameSave + heroName + "_SecondChanceUsed",0);

		SaveTotalData[37] = PlayerPrefs.GetInt(GameSave + heroName + "_LaserBombKillInTotal",0);
		
		// Slots 38 and 39 read the same keys as 15 and 16; on load they are written last, and
		// since both were read at the same time the values agree.
		SaveTotalData[38] = PlayerPrefs.GetInt(GameSave + heroName + "_KillSimultaneouslyTotal2",0);
		SaveTotalData[39] = PlayerPrefs.GetInt(GameSave + heroName + "_KillSimultaneouslyTotal3",0);
		
		SaveTotalData[40] = PlayerPrefs.GetInt(GameSave + heroName + "_HeadsGunInTotal" + "0",0);
		SaveTotalData[41] = PlayerPrefs.GetInt(GameSave + heroName + "_HeadsGunInTotal" + "1",0);
		SaveTotalData[42] = PlayerPrefs.GetInt(GameSave + heroName + "_HeadsGunInTotal" + "2",0);
		SaveTotalData[43] = PlayerPrefs.GetInt(GameSave + heroName + "_HeadsGunInTotal" + "3",0);
		SaveTotalData[44] = PlayerPrefs.GetInt(GameSave + heroName + "_HeadsGunInTotal" + "4",0);
		SaveTotalData[45] = PlayerPrefs.GetInt(GameSave + heroName + "_HeadsGunInTotal" + "5",0);

		SaveTotalData[46] = PlayerPrefs.GetInt(GameSave + heroName + "_GunkillInTotal",0);

		SaveTotalData[47] = PlayerPrefs.GetInt(GameSave + heroName + "_CollectDiary",0);
	}

	public void LoadSavedTotalData()
	{
		// Without a snapshot nothing is written back, so a second load after the first logs an
		// error instead of writing old totals again.
		if (SaveTotalData == null)
		{
			Debug.LogError("Can't load total data");
			return;
		}
		if (SaveTotalData.Length < 47)
		{
			Debug.LogError("Can't load total data");
			return;
		}
		string heroName = Story1.HeroNames[Player.SelPlayer];
		PlayerPrefs.SetInt(GameSave + heroName + "_RunnedDistanceInTotal", SaveTotalData[0]); 
		PlayerPrefs.SetInt(GameSave + heroName + "_KillsInTotal",SaveTotalData[1]);
		PlayerPrefs.SetInt(GameSave + heroName + "_HeadsInTotal",SaveTotalData[2]);
		PlayerPrefs.SetInt(GameSave + heroName + "_ShootsInTotal",SaveTotalData[3]);
		PlayerPrefs.SetInt(GameSave + heroName + "_StartWithGun",SaveTotalData[4]);
		PlayerPrefs.SetInt(GameSave + heroName + "_ShootsLunchInTotal",SaveTotalData[5]);
		PlayerPrefs.SetInt(GameSave + heroName + "_ShootsBaseballInTotal",SaveTotalData[6]);
		PlayerPrefs.SetInt(GameSave + heroName + "_BossKilledInTotal",SaveTotalData[7]);
		
		PlayerPrefs.SetInt(GameSave + heroName + "_LunchLadyInTotal",SaveTotalData[8]);
		PlayerPrefs.SetInt(GameSave + heroName + "_BaseballInTotal",SaveTotalData[9]); 
		
		PlayerPrefs.SetInt(GameSave + heroName + "_OverturnInTotal",SaveTotalData[10]);
		PlayerPrefs.SetInt(GameSave + heroName + "_DropInTotal",SaveTotalData[11]);
		PlayerPrefs.SetInt(GameSave + heroName + "_TurnInTotal",SaveTotalData[12]);
		PlayerPrefs.SetInt(GameSave + heroName + "_CollectRationsInTotal",SaveTotalData[13]);
		
		PlayerPrefs.SetInt(GameSave + heroName + "_KaloriesInTotal",SaveTotalData[14]);
		
		PlayerPrefs.SetInt(GameSave + heroName + "_KillSimultaneouslyTotal2",SaveTotalData[15]);
		PlayerPrefs.SetInt(GameSave + heroName + "_KillSimultaneouslyTotal3",SaveTotalData[16]);
		
		PlayerPrefs.SetInt(GameSave + heroName + "_OverturnInTotalWithGun",SaveTotalData[17]);
		PlayerPrefs.SetInt(GameSave + heroName + "_DropInTotalWithGun",SaveTotalData[18]);
		PlayerPrefs.SetInt(GameSave + heroName + "_TurnInTotalWithGun",SaveTotalData[19]);
		
		PlayerPrefs.SetInt(GameSave + heroName + "_LastObstacleDist",SaveTotalData[20]);
		PlayerPrefs.SetInt(GameSave + heroName + "_LastShootDist",SaveTotalData[21]); 
		
		PlayerPrefs.SetInt(GameSave + heroName + "_ExtinguisherKillInTotal",SaveTotalData[22]);
		PlayerPrefs.SetInt(GameSave + heroName + "_ExtinguisherInTotal",SaveTotalData[23]);
		
		PlayerPrefs.SetInt(GameSave + heroName + "_RunThruLunchRoom",SaveTotalData[24]);
		PlayerPrefs.SetInt(GameSave + heroName + "_RunThruLockerRoom",SaveTotalData[25]); 
		
		PlayerPrefs.SetInt(GameSave + heroName + "_DoorOpenInTotal",SaveTotalData[26]); 
		PlayerPrefs.SetInt(GameSave + heroName + "_DoorClosedInTotal",SaveTotalData[27]);
		
		// The six per-gun kill totals go back under the selected hero's index.
		PlayerPrefs.SetInt("KillsFromGun_" + Player.SelPlayer.ToString() + "_" + 0,SaveTotalData[28]);
		PlayerPrefs.SetInt("KillsFromGun_" + Player.SelPlayer.ToString() + "_" + 1,SaveTotalData[29]);
		PlayerPrefs.SetInt("KillsFromGun_" + Player.SelPlayer.ToString() + "_" + 2,SaveTotalData[30]);
		PlayerPrefs.SetInt("KillsFromGun_" + Player.SelPlayer.ToString() + "_" + 3,SaveTotalData[31]);
		PlayerPrefs.SetInt("KillsFromGun_" + Player.SelPlayer.ToString() + "_" + 4,SaveTotalData[32]);
		PlayerPrefs.SetInt("KillsFromGun_" + Player.SelPlayer.ToString() + "_" + 5,SaveTotalData[33]);
		PlayerPrefs.SetInt(GameSave + heroName + "_KillsUpgradedGunInTotal",SaveTotalData[34]); 
		PlayerPrefs.SetInt(GameSave + heroName + "_GunsCollectedInTotal",SaveTotalData[35]);
		
		PlayerPrefs.SetInt(GameSave + heroName + "_SecondChanceUsed",SaveTotalData[36]); 
		
		PlayerPrefs.SetInt(GameSave + heroName + "_LaserBombKillInTotal",SaveTotalData[37]); 
		
		PlayerPrefs.SetInt(GameSave + heroName + "_KillSimultaneouslyTotal2",SaveTotalData[38]);
		PlayerPrefs.SetInt(GameSave + heroName + "_KillSimultaneouslyTotal3",SaveTotalData[39]);
		
		PlayerPrefs.SetInt(GameSave + heroName + "_HeadsGunInTotal" + "0",SaveTotalData[40]);
		PlayerPrefs.SetInt(GameSave + heroName + "_HeadsGunInTotal" + "1",SaveTotalData[41]);
		PlayerPrefs.SetInt(GameSave + heroName + "_HeadsGunInTotal" + "2",SaveTotalData[42]);
		PlayerPrefs.SetInt(GameSave + heroName + "_HeadsGunInTotal" + "3",SaveTotalData[43]);
		PlayerPrefs.SetInt(GameSave + heroName + "_HeadsGunInTotal" + "4",SaveTotalData[44]);
		PlayerPrefs.SetInt(GameSave + heroName + "_HeadsGunInTotal" + "5",SaveTotalData[45]); 
		
		PlayerPrefs.SetInt(GameSave + heroName + "_GunkillInTotal",SaveTotalData[46]);

		PlayerPrefs.SetInt(GameSave + heroName + "_CollectDiary",SaveTotalData[47]);

		PlayerPrefs.Flush();

		// The snapshot is dropped after one use, so each save pairs with at most one load.
		CleanSavedTotalData();
	}

	public void CleanSavedTotalData()
	{
		SaveTotalData = null;
	}

	/// <summary>
	/// Holds the totals taken by SaveTotalDataAtStart; null when no snapshot is pending.
	/// </summary>
	int[] SaveTotalData;

	public bool IsOnceMission()
	{
		// Tells whether the current mission must be done within one run. It is false during the
		// event and true when the story or class is finished. Every kind not listed falls to
		// false.
		if (Data.Event1)
		{
			return false;
		}

		int selPlayer = Player.SelPlayer;
		int klass = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_class",0);
		int step = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_step",0);
		// A finished story or class counts as a one-run mission here, unlike the other
		// mission-kind checks, which return false in that case.
		if (klass >= Story1.Klasy.Length)
		{
			return true;
		}
		if(step >= Story1.Klasy[klass].Steps.Length)
		{
			return true;
		}

		switch(Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind )
		{
		case MissionType.RunDistanceOnce:return true;break;

		case MissionType.KillOnce:return true;break;
		case MissionType.ShootBulletsinDistance:return true;break; 

		case MissionType.KillZombiesSimultaneously:return true;break; 
		case MissionType.KillinXShoots:return true;break;

		case MissionType.OverturnOnce:return true;break;

		case MissionType.DropOnce:return true;break;

		case MissionType.TakeTurnOnce:return true;break;

		case MissionType.CollectRationsOnce:return true;break;

		case MissionType.BurnKaloriesOnce:return true;break;

		case MissionType.KillLunch:return true;break;
		case MissionType.KillLunchXShoots:return true;break;

		case MissionType.KillBaseball:return true;break;
		case MissionType.KillBaseballXShoots:return true;break;

		case MissionType.KillBaseballWithGun:return true;break;
		case MissionType.KillLunchWithGun:return true;break;

		case MissionType.OverturnOnceWithGun:return true;break;
			
		case MissionType.DropOnceWithGun:return true;break;

		case MissionType.TakeTurnOnceWithGun:return true;break;


		case MissionType.RunWithoutObstacles:return true;break;
		case MissionType.RunWithoutGuns:return true;break;


		case MissionType.KillWithGunOnce:return true;break;

		case MissionType.KillHeadshootOnce:return true;break;


		case MissionType.FireExtinguisherOnce:return true;break;
		case MissionType.KillSimultaneouslyYtimesOnce:return true;break;


		case MissionType.UseObstaclesOnce:return true;break;

		case MissionType.DoorsOpenOnce:return true; break;
		case MissionType.DoorsCloseOnce:return true;break;

		case MissionType.KillExtinguisherOnce:return true; break;

		case MissionType.UseObstaclesOnceWithGun:return true;break;
		case MissionType.KillWithUpgradedWeaponOnce:return true; break;

		case MissionType.RunDistanceAndKillOnce:return true;break;
		case MissionType.KillZombiesOnDistanceOnce:return true;break;

		case MissionType.RunDistanceKillingMaxOnce:return true;break;
		case MissionType.CollectGunsOnce:return true; break;

		case MissionType.RunAfterHeadstart:return true; break;

		case MissionType.KillAtFirstMeters:return true; break; 

		case MissionType.BlowUpOnce:return true; break;

		case MissionType.GetHeadshotsInRow: return true; break;

		case MissionType.HeadshotsWithGunOnce: return true; break;

		case MissionType.OverturnInRow:return true; break;
		case MissionType.DropInRow:return true; break;
		case MissionType.UseInRow:return true; break;

		case MissionType.GunkillOnce: return true; break;

		case MissionType.HeadshotsWithGunInRow: return true; break;

		default: return false;break;
		}
	}

	/// <summary>
	/// True only for the four gun-kill kinds listed; false for every other kind and when the story
	/// or class is finished.
	/// </summary>
	public bool OnlyGunsMission()
	{
		int selPlayer = Player.SelPlayer;
		int klass = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_class",0);
		int step = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_step",0);
		
		if (klass >= Story1.Klasy.Length)
		{
			//GameEnded
			return false;
		}
		if(step >= Story1.Klasy[klass].Steps.Length)
		{
			return false;
		}
		
		switch(Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind)
		{
		case MissionType.GunkillSimultaneouslyYtimesOnce : return true; break;
		case MissionType.GunkillSimultaneouslyYtimesTotal : return true; break;

		case MissionType.GunkillOnDistance : return true; break;
		case MissionType.GunkillAtFirstMeters : return true; break;;
		default: return false;break;
		}
	}


	/// <summary>
	/// Same lookup as the other kind checks: the selected hero's current mission, with false once
	/// the story or class is finished.
	/// </summary>
	public bool IsDiaryMission()
	{
		int selPlayer = Player.SelPlayer;
		int klass = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_class",0);
		int step = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_step",0);
		
		if (klass >= Story1.Klasy.Length)
		{
			//GameEnded
			return false;
		}
		if(step >= Story1.Klasy[klass].Steps.Length)
		{
			return false;
		}
		if (Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.CollectDiaryPage)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// True for the one-run and total ration-collecting kinds only.
	/// </summary>
	public bool IsCollectableMission()
	{
		int selPlayer = Player.SelPlayer;
		int klass = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_class",0);
		int step = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_step",0);
		
		if (klass >= Story1.Klasy.Length)
		{
			//GameEnded
			return false;
		}
		if(step >= Story1.Klasy[klass].Steps.Length)
		{
			return false;
		}
		
		if (Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.CollectRationsOnce || Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.CollectRationsTotal)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// True for the seven lunch-lady and lunchroom kinds listed.
	/// </summary>
	public bool IsLunchMisssion()
	{
		int selPlayer = Player.SelPlayer;
		int klass = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_class",0);
		int step = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_step",0);
		
		if (klass >= Story1.Klasy.Length)
		{
			//GameEnded
			return false;
		}
		if(step >= Story1.Klasy[klass].Steps.Length)
		{
			return false;
		}
		
		if (Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.KillLunch || Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.KillLunchTotal || Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.KillLunchXShoots
		    || Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.RunLunchroomXtimesTotal|| Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.RunLunchroomXtimesOnce
		    || Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.KillLunchWithGun|| Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.KillLunchWithGunTotal)

		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// True for the seven baseball and locker-room kinds listed.
	/// </summary>
	public bool IsLockerMisssion()
	{
		int selPlayer = Player.SelPlayer;
		int klass = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_class",0);
		int step = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_step",0);
		
		if (klass >= Story1.Klasy.Length)
		{
			//GameEnded
			return false;
		}
		if(step >= Story1.Klasy[klass].Steps.Length)
		{
			return false;
		}
		
		if (Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.KillBaseball || Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.KillBaseballTotal || Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.KillBaseballXShoots
		    || Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.RunLockerroomXtimesTotal|| Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.RunLockerroomXtimesOnce
		    || Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.KillBaseballWithGun|| Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.KillBaseballTotalWithGun)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The current mission's MinimumTrails value, or 0 when the story or class is finished.
	/// </summary>
	public int SkipTaskCount()
	{
		int selPlayer = Player.SelPlayer;
		int klass = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_class",0);
		int step = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_step",0);
		
		if (klass >= Story1.Klasy.Length)
		{
			//GameEnded
			return 0;
		}
		if(step >= Story1.Klasy[klass].Steps.Length)
		{
			return 0;
		}
		return Story1.Klasy[klass].Steps[step].Misje[selPlayer].MinimumTrails;
	}

	/// <summary>
	/// The current mission's SkipPrice, or 0 when the story or class is finished.
	/// </summary>
	public int SkipTaskPrice()
	{
		int selPlayer = Player.SelPlayer;
		int klass = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_class",0);
		int step = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_step",0);
		
		if (klass >= Story1.Klasy.Length)
		{
			//GameEnded
			return 0;
		}
		if(step >= Story1.Klasy[klass].Steps.Length)
		{
			return 0;
		}
		return Story1.Klasy[klass].Steps[step].Misje[selPlayer].SkipPrice;
	}

	public bool LastPlayerMission()
	{
		// The event counts as a last mission; in the story, true on the last step or beyond. With
		// 4 steps, step 3 gives true.
		if (Data.Event1){return true;}

		int selPlayer = Player.SelPlayer;
		int klass = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_class",0);
		int step = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_step",0);
		
		if (klass >= Story1.Klasy.Length)
		{
			//GameEnded
			return false;
		}
		if(step >= Story1.Klasy[klass].Steps.Length - 1)
		{
			return true;
		}
		return false;
	}
	//used for reset wave - skip for long run
	public bool IsLastClass()
	{
		// True only in the class just before the endless one; with 6 classes that is class index
		// 4.
		if(PlayerPrefs.GetInt(GameSave + Story1.HeroNames[Player.SelPlayer] + "_class",0) == Story1.Klasy.Length -2 )
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// True in the endless last class or beyond.
	/// </summary>
	public bool IsEndlessClass()
	{
		if(PlayerPrefs.GetInt(GameSave + Story1.HeroNames[Player.SelPlayer] + "_class",0) >= Story1.Klasy.Length -1 )
		{
			return true;
		}
		return false;
	}
	public bool IsFirstCLass()
	{
		// Reads hero 0's key with a literal prefix, so it matches the other keys only while
		// GameSave keeps its initial value.
		if(PlayerPrefs.GetInt("Story1_" + Story1.HeroNames[0] + "_class",0) == 0 )
		{
			return true;
		}
		return false;
	}

	public bool IsBeginingOfGame() // Ad recomendation for start game.
	{

		// Both conditions must hold: class 0 or 1, and a stored Doorsopen count below
		// Konfig.ShowAdsAfterPlays.
		if (PlayerPrefs.GetInt("Story1_" + Story1.HeroNames[Player.SelPlayer] + "_class",0) <= 1 && PlayerPrefs.GetFloat("Doorsopen",0) < Player.Konfig.ShowAdsAfterPlays)
		{
			return true;
		}
		return false;
	}

	public int IsHintsCLass()
	{
		// One less than the selected hero's class, so class 0 gives -1.
		return PlayerPrefs.GetInt("Story1_" + Story1.HeroNames[Player.SelPlayer] + "_class",0) -1;
	}

	public int GunMissionID()
	{
		// Returns the gun index (parameter2) for gun-specific kinds, -2 for the extinguisher and
		// simultaneous-kill kinds, and -1 for anything else. A finished story or class returns 0.
		int selPlayer = Player.SelPlayer;
		int klass = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_class",0);
		int step = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_step",0);
		
		if (klass >= Story1.Klasy.Length)
		{
			//GameEnded
			return 0;
		}
		if(step >= Story1.Klasy[klass].Steps.Length)
		{
			return 0;
		}

		if (Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.KillWithGunTotal 
		    || Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.KillWithGunOnce 
		    || Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.HeadshotsWithGunInRow 
		    || Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.HeadshotsWithGunOnce
		    || Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.HeadshotsWithGunTotal
		    || Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.KillLunchWithGun
		    || Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.KillLunchWithGunTotal
		    || Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.KillBaseballWithGun
		    || Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.KillBaseballTotalWithGun)
		{
			return (int)Story1.Klasy[klass].Steps[step].Misje[selPlayer].parameter2;
		}
		if (Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.FireExtinguisherOnce 
		    || Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.FireExtinguisherTotal
		    || Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.KillExtinguisherOnce
		    || Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.KillExtinguisherTotal 
		    || Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.KillSimultaneouslyYtimesOnce 
		    || Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.KillSimultaneouslyYtimesTotal
		    || Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.GunkillSimultaneouslyYtimesOnce
		    || Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.GunkillSimultaneouslyYtimesTotal 
		    || Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind == MissionType.KillZombiesSimultaneously )
		{
			return -2;
		}

		return -1;
	}

	public void GenerateNextEndGameMission()
	{
		// b is the 1-based endgame mission, 0 meaning none yet, and i is the difficulty round.
		// Each mission keeps its own round counter under EndgameLevelStep plus its number.
		int b = PlayerPrefs.GetInt("EndgameLevel",0);
		int i = PlayerPrefs.GetInt("EndgameStep",0);

		if (b == 0)
		{
			// Random.Range with int bounds excludes the upper bound, so this picks 1..Length; all
			// six counters then start at the current round.
			b = Random.Range(1, EndGameMissions.Length+1);
			PlayerPrefs.SetInt("EndgameLevelStep1",i);
			PlayerPrefs.SetInt("EndgameLevelStep2",i);
			PlayerPrefs.SetInt("EndgameLevelStep3",i);
			PlayerPrefs.SetInt("EndgameLevelStep4",i);
			PlayerPrefs.SetInt("EndgameLevelStep5",i);
			PlayerPrefs.SetInt("EndgameLevelStep6",i);
		}
		else
		{
			// Records that mission b was played once more in this round.
			PlayerPrefs.SetInt("EndgameLevelStep"+b,PlayerPrefs.GetInt("EndgameLevelStep"+b,0)+1);

			// j counts missions already past round i. When all have been played, a new random
			// mission starts round i+1; otherwise the next mission in order is taken, wrapping
			// from Length back to 1.
			int j=0;
			for (int save=0;save<EndGameMissions.Length;save++)
			{
				if ( PlayerPrefs.GetInt("EndgameLevelStep" + (save+1),0) > i)
				{
					j++;
				}
			}

			// Example with 3 missions from round 0: start at 2, then 3, then wrap to 1. Once
			// mission 1's counter also passes 0, j reaches 3, a random mission is drawn and the
			// round becomes 1.
			if (j >= EndGameMissions.Length)
			{
				b = Random.Range(1, EndGameMissions.Length+1);
				i++;
			}
			else
			{
				b++;
				if (b >= EndGameMissions.Length+1)
				{
					b = 1; //Starts from 1
				}
			}
		}
		PlayerPrefs.SetInt("EndgameLevel",b);
		PlayerPrefs.SetInt("EndgameStep",i);
		Debug.Log("Generate new random mission: " + b);
		PlayerPrefs.Flush();

		LoadEndGameMission();
	}

	public void LoadEndGameMission()
	{
		// mode is the 0-based index into EndGameMissions; -1 means no mission chosen yet, so one
		// is generated and that call loads it.
		int mode = PlayerPrefs.GetInt("EndgameLevel",0) -1;
		int step = PlayerPrefs.GetInt("EndgameStep",0);

		if (mode == -1)
		{
			GenerateNextEndGameMission();
			return;
		}
		
		// The endless class has one step, and hero 0's entry is rewritten from the chosen endgame
		// mission.
		Story1.Klasy[Story1.Klasy.Length-1].Steps[0].Misje[0].CustomDesc = EndGameMissions[mode].CustomDesc;
		Story1.Klasy[Story1.Klasy.Length-1].Steps[0].Misje[0].CustomDescId = EndGameMissions[mode].CustomDescId;
		
		// Targets grow with the round: x + y*step. With x 500, y 100 and round 3 the target is
		// 800.
		Story1.Klasy[Story1.Klasy.Length-1].Steps[0].Misje[0].parameter = (int)(EndGameMissions[mode].parameter.x + EndGameMissions[mode].parameter.y*step);
		Story1.Klasy[Story1.Klasy.Length-1].Steps[0].Misje[0].parameter2 = (int)(EndGameMissions[mode].parameter2.x + EndGameMissions[mode].parameter2.y*step);
		
		Story1.Klasy[Story1.Klasy.Length-1].Steps[0].Misje[0].Kind = EndGameMissions[mode].Kind;
		
		// Misja is a class, so heroes 1 and 2 now share hero 0's object; any later change to one
		// changes all three.
		Story1.Klasy[Story1.Klasy.Length-1].Steps[0].Misje[1] = Story1.Klasy[Story1.Klasy.Length-1].Steps[0].Misje[0];
		Story1.Klasy[Story1.Klasy.Length-1].Steps[0].Misje[2] = Story1.Klasy[Story1.Klasy.Length-1].Steps[0].Misje[0];
	}

	/// <summary>
	/// True only when the current mission has a hint and asks for it at the start; false when the
	/// story or class is finished.
	/// </summary>
	public bool IsHintAtStart(int player)
	{
		int selPlayer = player;
		int klass = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_class",0);
		int step = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_step",0);
		
		if (klass >= Story1.Klasy.Length)
		{
			return false;
		}
		if(step >= Story1.Klasy[klass].Steps.Length)
		{
			return false;
		}
		if (Story1.Klasy[klass].Steps[step].Misje[selPlayer].Hint == false)
		{
			return false;
		}
		return Story1.Klasy[klass].Steps[step].Misje[selPlayer].HintShowAtStart;
	}

	/// <summary>
	/// The current mission's hint id, or -1 when there is no hint or the story or class is
	/// finished.
	/// </summary>
	public int HintId(int player)
	{
		int selPlayer = player;
		int klass = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_class",0);
		int step = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_step",0);
		
		if (klass >= Story1.Klasy.Length)
		{
			return -1;
		}
		if(step >= Story1.Klasy[klass].Steps.Length)
		{
			return -1;
		}
		if (Story1.Klasy[klass].Steps[step].Misje[selPlayer].Hint == false)
		{
			return -1;
		}
		return Story1.Klasy[klass].Steps[step].Misje[selPlayer].HintId;
	}

	/// <summary>
	/// Says whether carrying on can still help complete the mission. In the event it is true while
	/// progress is under 1. First-meter kinds give false past parameter2 metres and bomb kinds give
	/// false without perk slot 5; every other kind gives true.
	/// </summary>
	public bool IsGoodToContinue()
	{
		if(Data.Event1){if(GetMissionProcent(0,0,0) < 1){return true;}return false;}
		int selPlayer = Player.SelPlayer;
		int klass = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_class",0);
		int step = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[selPlayer] + "_step",0);
		
		if (klass >= Story1.Klasy.Length)
		{
			//GameEnded
			return false;
		}
		if(step >= Story1.Klasy[klass].Steps.Length)
		{
			return false;
		}

		switch(Story1.Klasy[klass].Steps[step].Misje[selPlayer].Kind)
		{
		case MissionType.KillAtFirstMeters:
			if (Player.RunnedDistance*2 > Story1.Klasy[klass].Steps[step].Misje[selPlayer].parameter2)
			{
				return false;
			}
			break;
		case MissionType.GunkillAtFirstMeters:
			if (Player.RunnedDistance*2 > Story1.Klasy[klass].Steps[step].Misje[selPlayer].parameter2)
			{
				return false;
			}
			break;
		case MissionType.BlowUpOnce:
			if (Player.ActivePerk[5] == false)
			{
				return false;
			}
			break;
		case MissionType.BlowUpTotal:
			if (Player.ActivePerk[5] == false)
			{
				return false;
			}
			break;
		}
		return true;
	}

	/// <summary>
	/// Counts heroes whose step has reached the end of their current class; unlike AllHeroComplited
	/// it does not check the class index first.
	/// </summary>
	public int HeroFinishedClass()
	{
		int finished=0;
		for (int i=0; i < Story1.HeroNames.Length; i++)
		{
			int klass = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[i] + "_class",0);
			int step = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[i] + "_step",0);

			if(step >= Story1.Klasy[klass].Steps.Length)
			{
				finished++;
			}
		}
		
		return finished;
	}

	/// <summary>
	/// True when the hero's step has reached the end of its current class.
	/// </summary>
	public bool IsHeroClassComplited(int hero)
	{
		int klass = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_class",0);
		int step = PlayerPrefs.GetInt(GameSave + Story1.HeroNames[hero] + "_step",0);
		
		if(step >= Story1.Klasy[klass].Steps.Length)
		{
			return true;
		}
		return false;
	}


	/// <summary>
	/// Root of the story config: HeroNames sets the hero ids, and each class holds steps with one
	/// mission per hero.
	/// </summary>
	[System.Serializable]
	public class Story
	{
		public string Name;
		public string[] HeroNames;
		public Klasa[] Klasy;
	}
	//Zakladni stuff pro trideni vice tridami
	[System.Serializable]
	public class Klasa
	{
		public string Class="";

		public int ClassNumer;
		public Color AmbientColor;

		public Color LightColor;
		public Color MenuLightColor;
		public Color MenuDarkColor;

		public Color LampTint;

		/// <summary>
		/// Indexed by finishing order among heroes (see SetSummarySkipTask), so it needs an entry
		/// for every hero that can finish the class.
		/// </summary>
		public UnlockConf[] FinishUnlocks;

		/// <summary>
		/// Heroes advance through these in order; a step equal to Steps.Length means the class is
		/// finished.
		/// </summary>
		public Step[] Steps;
	}



	/// <summary>
	/// One step of a class: Misje holds one mission per hero in HeroNames order.
	/// </summary>
	[System.Serializable]
	public  class Step
	{
		[HideInInspector]
		public string StepName;
		public Misja[] Misje;
	}

	/// <summary>
	/// Config for one hero's mission; how parameter and parameter2 are read depends on Kind.
	/// </summary>
	[System.Serializable]
	public class Misja
	{
		[HideInInspector]
		public string HeroName;

		private string Desc;
		public bool CustomDesc;
		public int CustomDescId;
		public UnlockConf Unlock;

		public MissionType Kind;
		/// <summary>
		/// Usually the target amount; for the simultaneous Y-times kinds it is the group size used
		/// as a key suffix.
		/// </summary>
		public float parameter;
		/// <summary>
		/// Second value whose role varies by kind: gun index, metre limit, shot limit, distance
		/// window or required count.
		/// </summary>
		public float parameter2;

		public PreferedPerk PreferedPerks; 
		/// <summary>
		/// Returned by SkipTaskCount; SkipPrice below is returned by SkipTaskPrice.
		/// </summary>
		public int MinimumTrails;
		public int SkipPrice;
		/// <summary>
		/// When false, IsHintAtStart and HintId ignore HintId and HintShowAtStart.
		/// </summary>
		public bool Hint;
		public int HintId;
		public bool HintShowAtStart;
	}

	/// <summary>
	/// Template for the endless mission: in each Vector2, x is the base value and y the growth per
	/// round, applied by LoadEndGameMission.
	/// </summary>
	[System.Serializable]
	public class MisjaEndgame
	{
		[HideInInspector]
		public string HeroName;

		public bool CustomDesc;
		public int CustomDescId;

		public Vector2 Rations;

		public MissionType Kind;
		public Vector2 parameter;
		public Vector2 parameter2;
		
		public PreferedPerk PreferedPerks; 
	}
	/// <summary>
	/// The int value of each kind indexes DefaultMissionParames for titles, templates and icons,
	/// and Unity stores enum fields by value. A kind inserted or moved in the middle would
	/// therefore change both the text lookup and the kinds saved in the config.
	/// </summary>
	public enum MissionType
	{
		RunDistanceOnce,
		RunDistanceTotal,

		KillOnce,
		KillTotal,
		/// <summary>
		/// No method here has a case for the two Ignore_ kinds, so they get the default paths and
		/// stay at 0 progress.
		/// </summary>
		Ignore_KillBossX,
		Ignore_KillBossWithXShoots,

		ShootBulletsOnce,
		ShootBulletsTotal,
		ShootBulletsinDistance,

		KillZombiesSimultaneously,
		KillinXShoots,

		KillWithGunTotal,
		StartWithGun,

		OverturnOnce,
		OverturnTotal,
		DropOnce,
		DropTotal,
		TakeTurnOnce,
		TakeTurnTotal,

		CollectRationsOnce,
		CollectRationsTotal,

		BurnKaloriesOnce,
		BurnKaloriesTotal,
		KillLunch,
		KillLunchTotal,
		KillLunchXShoots,
		KillBaseball,
		KillBaseballTotal,
		KillBaseballXShoots,
		
		OverturnOnceWithGun,
		OverturnTotalWithGun,
		DropOnceWithGun,
		DropTotalWithGun,
		TakeTurnOnceWithGun,
		TakeTurnTotalWithGun,
		
		RunWithoutObstacles,
		RunWithoutGuns,
		
		KillWithGunOnce,
		KillHeadshootOnce,
		KillHeadshootTotal,
		
		FireExtinguisherOnce,
		FireExtinguisherTotal,
		
		KillSimultaneouslyYtimesOnce,
		KillSimultaneouslyYtimesTotal,
		
		RunLunchroomXtimesTotal,
		RunLockerroomXtimesTotal,
		
		UseObstaclesOnce,
		UseObstaclesTotal,
		
		DoorsOpenOnce,
		DoorsOpenTotal,
		DoorsCloseOnce,
		DoorsCloseTotal,
		
		KillExtinguisherOnce,
		KillExtinguisherTotal,
		
		CollectDiaryPage,
		
		UseObstaclesOnceWithGun,
		UseObstaclesTotalWithGun,
		
		KillWithUpgradedWeaponOnce,
		
		RunDistanceAndKillOnce,
		RunDistanceAndKillTotal,
		
		KillWithUpgradedWeaponTotal,
		
		KillZombiesOnDistanceOnce,
		
		RunDistanceKillingMaxOnce,
		
		CollectGunsOnce,
		CollectGunsTotal,
		
		RunAfterHeadstart,

		UseSecondChance,
		KillAtFirstMeters,
		
		FinishTutorial,
		
		BlowUpOnce,
		BlowUpTotal,
		
		GetHeadshotsInRow,
		HeadshotsWithGunOnce,
		HeadshotsWithGunTotal,
		OverturnInRow,
		DropInRow,
		UseInRow,
		
		GunkillOnce,
		GunkillTotal,

		GunkillSimultaneouslyYtimesOnce,
		GunkillSimultaneouslyYtimesTotal,

		GunkillOnDistance,
		GunkillAtFirstMeters,

		RunLunchroomXtimesOnce,
		RunLockerroomXtimesOnce,

		HeadshotsWithGunInRow,

		KillLunchWithGun,
		KillLunchWithGunTotal,

		KillBaseballWithGun,
		KillBaseballTotalWithGun,
//GameEvent1
		EventBandage,
		EventPills,
		EventWater,
		EventBandagePills,
		EventBandageWater,
		EventPillsWater,
		EventBandagePillsWater
	}

	/// <summary>
	/// Per-kind texts and icon: DefaultName fills '#', '@' and '$'; ToGo and KeepRunning also take
	/// '%' in the event.
	/// </summary>
	[System.Serializable]
	public class MissionTypeConfig
	{
		public Sprite icon;
		public string DefaultName;
		public string ToGo;
		public string KeepRunning;
	}

	/// <summary>
	/// Reward is added as coins when greater than 0; Unlock names the item granted.
	/// </summary>
	[System.Serializable]
	public class UnlockConf
	{
		public int Reward;
		public UnlockObjts Unlock;
	}
	/// <summary>
	/// Each value also indexes UnlocksConfig for its icon; None means no unlock.
	/// </summary>
	public enum UnlockObjts
	{
		None,
		Glock,
		DesertEagle,
		Revolver,
		PumpShootgun,
		Obrzyn,
		SMG,
		PerkHeadstart,
		PerkPrecision,
		PerkAmmo,
		PerkLaserTrip,
        PerkStartGun,
		DiaryPage
	}

	/// <summary>
	/// UnlockPerk0..4 map to start gun, laser, ammo, headstart and precision in UnlockBeginValues.
	/// </summary>
	[System.Serializable]
	public class BeginVariables
	{
		public bool UnlockPerk0;
		public bool UnlockPerk1;
		public bool UnlockPerk2;
		public bool UnlockPerk3;
		public bool UnlockPerk4;

		public SaveVariable[] Ints;
		public SaveVariable[] Floats;
		public SaveVariable[] Strings;
	}

	[System.Serializable]
	public class SaveVariable
	{
		public string Name;
		public string StringValue;
		public float FloatValue;
		public int IntValue;
	}

	/// <summary>
	/// One entry per UnlockObjts value, in the same order, since the enum value is used as the
	/// index.
	/// </summary>
	[System.Serializable]
	public class UnlockableObject
	{
		public string Name;
		public Sprite icon;
	}

	/// <summary>
	/// Read by MissionNeedPerk, where ids 0..4 pick these fields in order.
	/// </summary>
	[System.Serializable]
	public class PreferedPerk
	{
		public bool StartWithGun;
		public bool LaserTrip;
		public bool MoreAmmo;
		public bool Headstart;
		public bool Precision;
	}
}
