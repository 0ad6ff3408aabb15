/*
 * Drives the background music as a state machine keyed by ID. State 0 plays the intro and hands
 * over to the menu loop (state 1). State 3 chains gameplay loops chosen by the Boss, Gun and Far
 * flags, 20 plays the death clip, 30 plays a hold clip and then calls EndGame, and 40 plays the
 * class entry clip. Public methods stop the current sources, set ID and start a clip, while Update
 * polls LastMusic each frame to see when it is about to end. Each clip is started at the shared
 * level vol.
 */
using UnityEngine;
 
public class MusicManager : MonoBehaviour 
{ 
  public PlayerBeh Player;

  /// <summary>
  /// Current music state; Update branches on 0, 1, 3, 20, 30 and 40.
  /// </summary>
  public int ID;
  
  /// <summary>
  /// Stored Music setting (default 1) times Sound setting (default 1) times IngameVolume, so a
  /// Sound of 0 mutes all music; e.g. Music 0.5, Sound 1 and IngameVolume 0.7 give 0.35.
  /// </summary>
  private float vol;

  public AudioSource Begin; 
   
 
  public AudioSource MenuLoop; 
 
  public AudioSource GameplayStart; 
  
  public AudioSource[] GameplayLoop; 
  
  public AudioSource ActionEnd; 
  
  public AudioSource FasterHold;
  
  public AudioSource[] GameplayFasterLoop;
  
  public AudioSource[] GameplayHeavyLoop;
  
  public AudioSource[] GameplayActionLoop;
  
  public AudioSource[] GameplayPeacefullLoop;
  
  public AudioSource ClassEntry;
  
  public AudioSource Death;
   
  /// <summary>
  /// Index into whichever loop array was last chosen. NextLoop resets it to 0 when it passes the
  /// end of the newly chosen array.
  /// </summary>
  private int LoopSelected; 
  
  private int prev;
  
  /// <summary>
  /// Source whose end Update watches; states 0, 1, 3 and 30 read it, so it must be assigned before
  /// they run.
  /// </summary>
  public AudioSource LastMusic; 
  
	public float IngameVolume = 0.7f;
	public float RoosterVolume = 0.4f;
  
	public bool Boss;
	public bool BossDeath;
	public bool Gun;
	public bool Far;
	
	public int FarDistance;
	
	public void Start() 
	{ 
		
		vol = PreviewLabs.PlayerPrefs.GetFloat("Music", 1) * PreviewLabs.PlayerPrefs.GetInt("Sound", 1) * IngameVolume;
		
		if (LastMusic) 
			LastMusic.Stop(); 
		
		MenuLoop.Stop(); 
		Begin.Stop();
		 
		// Only state 0 starts the intro here; any other starting ID waits for Update or a method
		// call.
		if(ID==0)
		{
			if (LastMusic) 
				LastMusic.Stop();
			
			Begin.volume = vol;
			Begin.Play(); 
			LastMusic = Begin;
		}
	} 
	static bool Firstrun = true;
	/// <summary>
	/// After focus returns, both menu sources are stopped, so in states 0 and 1 Update sees
	/// LastMusic not playing and starts MenuLoop from the beginning.
	/// </summary>
	void OnApplicationFocus(bool focusStatus)
	{
		if (focusStatus)
		{
			MenuLoop.Stop();
			Begin.Stop();
		}
	}
	
	void Update()
	{    
	if (ID == 0) 
	{ 
	    // A clip counts as ended when it has stopped or less than one frame's time remains, so the
	    // next clip starts without a gap; e.g. a 30 s clip at 29.99 s with deltaTime 0.016
	    // switches this frame.
	    if (LastMusic.isPlaying == false || LastMusic.clip.length - LastMusic.time <= Time.deltaTime) 
	    { 
			Begin.Stop();
			MenuLoop.Stop(); 
			ID = 1; 
			MenuLoop.volume = vol;
			MenuLoop.Play(); 
			LastMusic = MenuLoop; 
	    } 
	} 
	else if (ID == 1) 
	{ 
		// MenuLoop is restarted here rather than set to loop; LastMusic already points at it.
		if(LastMusic.isPlaying == false || LastMusic.clip.length - LastMusic.time <= Time.deltaTime)
		{
	      Begin.Stop();
	      MenuLoop.Stop(); 
		  MenuLoop.volume = vol;
	      MenuLoop.Play(); 
		}
	} 
	else if (ID == 3) 
	{ 
	    if (LastMusic.isPlaying == false || LastMusic.clip.length - LastMusic.time <= Time.deltaTime) 
	    { 
			// Flags are checked in the order Boss with Gun, Boss, Gun, Far, then none, and each
			// ended loop is followed by the next entry of the chosen array.
			if(Boss && Gun)
			{
				LastMusic.Stop();
				NextLoop(GameplayHeavyLoop.Length);
				LastMusic = GameplayHeavyLoop[LoopSelected]; 
				LastMusic.volume = vol;
				LastMusic.Play();
			}
			else if(Boss)
			{
				LastMusic.Stop();
				NextLoop(GameplayActionLoop.Length);
				LastMusic = GameplayActionLoop[LoopSelected]; 
				LastMusic.volume = vol;
				LastMusic.Play();
			}
			else if(Gun)
			{
				LastMusic.Stop();
				NextLoop(GameplayActionLoop.Length);
				LastMusic = GameplayActionLoop[LoopSelected]; 
				LastMusic.volume = vol;
				LastMusic.Play();
			}
			else if(Far)
			{
				LastMusic.Stop();
				NextLoop(GameplayFasterLoop.Length);
				LastMusic = GameplayFasterLoop[LoopSelected]; 
				LastMusic.volume = vol;
				LastMusic.Play();
			}
			else
			{
				LastMusic.Stop();
				NextLoop(GameplayLoop.Length);
				LastMusic = GameplayLoop[LoopSelected]; 
				LastMusic.volume = vol;
				LastMusic.Play();
			}
	    } 
	}
	else if (ID == 20) 
	{ 
	    if (Death.isPlaying == false) 
	    { 
	    } 
	} 
	else if (ID == 30) 
	{ 
		// The hold clip from Outro1 leads straight into the death clip.
		if(LastMusic.isPlaying == false || LastMusic.clip.length - LastMusic.time <= Time.deltaTime)
		{
			EndGame();
		}
	} 
	else if (ID == 40) 
	{ 
		if(LastMusic.isPlaying == false)
		{
		}
	} 
	} 
	
	public void UpdateVolume(float TempVol = 1)
	{
		// The Sound setting is applied here as in Start. With Music 1, Sound 1, IngameVolume 0.7
		// and TempVol 0.5 the result is 0.35.
		vol = PreviewLabs.PlayerPrefs.GetFloat("Music", 1) * PreviewLabs.PlayerPrefs.GetInt("Sound", 1) * IngameVolume * TempVol;
		
		// Only the current and intro sources are changed now; the others take vol when they are
		// next started.
		if (LastMusic) 
			LastMusic.volume = vol;
		
		if (Begin) 
			Begin.volume = vol;
	}
	
	public void StartGameplay() 
	{ 
		ID = 3; 
		MenuLoop.Stop(); 
		Begin.Stop();
		// GameplayStart plays once, then state 3 picks a loop. NextLoop increments first, so the
		// first loop is index 1 when the array has two or more entries.
		LoopSelected = 0;
		GameplayStart.volume = vol;
		GameplayStart.Play(); 
		LastMusic = GameplayStart; 
	} 
	
	public void StartSecondChance() 
	{ 
		ID = 3; 
		MenuLoop.Stop(); 
		Begin.Stop();
		LoopSelected = 0;
		GameplayStart.volume = vol;
		GameplayStart.Play(); 
		LastMusic = GameplayStart; 
	} 
	
	/// <summary>
	/// Clearing the flags makes the next gameplay run start with the plain loop. State 20 starts
	/// nothing after Death.
	/// </summary>
	public void EndGame() 
	{ 
		MenuLoop.Stop(); 
		Begin.Stop();
		GameplayStart.Stop();
		LastMusic.Stop(); 
		BossDeath = false;
		Boss = false;
		Gun = false;
		Far = false;
					
		ID = 20;
		Death.volume = vol;
		Death.Play();
	} 
	
	public void ReturnToMenu() 
	{ 
		Death.Stop(); 
		if (LastMusic)
			LastMusic.Stop(); 
		
		// Pointing LastMusic at Begin lets state 0 track the intro and then hand over to MenuLoop.
		LastMusic = Begin;		
		BossDeath = false;
		Boss = false;
		Gun = false;
		Far = false;
						
		ID = 0;
		Begin.volume = vol;
		Begin.Play();
	}
	
	/// <summary>
	/// Advances by one and wraps at max; with max 3, starting from 0, it gives 1, 2, 0.
	/// </summary>
	private void NextLoop(int max)
	{
		LoopSelected++;
		if(LoopSelected >= max)
		{
			LoopSelected = 0;
		}
	}
	
	/// <summary>
	/// Switches at once instead of waiting for the current clip. Setting Far makes later state 3
	/// loops come from the faster array unless Gun is set.
	/// </summary>
	public void BossDeathMusic()
	{
		LastMusic.Stop();
		NextLoop(GameplayPeacefullLoop.Length);
		LastMusic = GameplayPeacefullLoop[LoopSelected]; 
		LastMusic.volume = vol;
		LastMusic.Play();
		
		BossDeath = false;
		Boss = false;
		Far = true;
	}
	
	public void Outro1() 
	{ 
		MenuLoop.Stop(); 
		Begin.Stop();
		Death.Stop();
		GameplayStart.Stop();
		LastMusic.Stop(); 
		BossDeath = false;
		Boss = false;
		Gun = false;
		Far = false;
						
		// Update calls EndGame once FasterHold ends.
		ID = 30;
		FasterHold.volume = vol;
		FasterHold.Play(); 
		LastMusic = FasterHold; 
	} 
	
	public void PlayClassEntry() 
	{ 
		MenuLoop.Stop(); 
		Begin.Stop();
		GameplayStart.Stop();
		LastMusic.Stop(); 
		BossDeath = false;
		Boss = false;
		Gun = false;
		Far = false;
						
		// Update starts nothing after ClassEntry ends.
		ID = 40;
		LastMusic = this.ClassEntry; 
		this.ClassEntry.volume = vol;
		this.ClassEntry.Play(); 
	}
	
	public void PauseVolume(bool active)
	{
		if (active)
		{
			// The setting is changed only while it is above 0, so a muted setting stays muted.
			// Unpausing sets any positive value to 1, whatever it was before.
			if (PreviewLabs.PlayerPrefs.GetFloat("Music", 1) > 0)
			{
				PreviewLabs.PlayerPrefs.SetFloat("Music", 0.05f);
				// Firstrun is static, so the first change in the app's run is not flushed here;
				// every later one is.
				if (Firstrun) Firstrun = false; else PreviewLabs.PlayerPrefs.Flush();
			}
		}
		else if (PreviewLabs.PlayerPrefs.GetFloat("Music", 1) > 0)
		{
			PreviewLabs.PlayerPrefs.SetFloat("Music", 1);
			if (Firstrun) Firstrun = false; else PreviewLabs.PlayerPrefs.Flush();
		}
		UpdateVolume();
	}
}
