/*
 * Runs the skin store: nine pages, three per hero, where a page's hero comes from MeshHolderId and
 * its skin is the page minus 0, 3 or 6. Per-hero state lives in PlayerPrefs. "HeroSkin"+hero holds
 * the worn skin, and "HeroSkin"+hero+"State_"+skin holds 0 for not owned, 1 for rented and 2 for
 * bought; skin 0 is always wearable. Changing page slides the pivot out, swaps the mesh at the
 * midpoint through LoadHero and slides it back in. LoadHero ends in UpdateButtons, which sets the
 * Hero and OpenSkin values that RunFunction's actions read.
 */
using UnityEngine;
using System.Collections;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class GenerateSkinsPage : MonoBehaviour {
	
	/// <summary>
	/// Page count of three heroes times three skins; ChangePage clamps pages to 0..SkinCount-1.
	/// </summary>
	const int SkinCount = 9;
	
	Vector3 TouchBeginPos = new Vector3();
	public bool TouchActive = false;
	
	public TextMesh Name;
	public TextMesh SkinName;
	public TextConfig Texts;
	public Config Konfig;
	public StoryConfig Story;
	public Menu MenuBeh;
	public GenerateCharactersRoom CharactersRoomManger;
	public Pagination Pages;
	public int SelectedPage = 0;
	
	
	public GameObject Loading;
	
	public Transform Pivot;
	
	public GameObject LeftButton;
	public GameObject RightButton;
	
	public MoreRations Rations;
	
	/// <summary>
	/// Target yaw in degrees; Update eases Pivot toward it.
	/// </summary>
	float Rot = 180;
	
	/// <summary>
	/// Slide progress from 0 to 1; Active stays true while the slide runs.
	/// </summary>
	float Lerp = 0;
	bool HeroReloaded = false;
	int Dir = 0;
	
	public HeroMenuSkin[] SkinsObjects;
	
	public string[] Paths;
	public int[] MeshHolderId;
	public int[] SkinNameId;
	
	public bool Active = false;
	
	GameObject HatGear = null;
	
	public GameObject ButtonBuy;
	public GameObject ButtonWear;
	public GameObject ButtonRent;
	public GameObject ButtonRentWear;
	
	public TextMesh PriceText;
	
	public GameObject WearSelect;
	public GameObject WearSelected;
	public GameObject RentSelect;
	public GameObject RentSelected;
	
	float DestAlpha = 0;
	
	
	public SmoothVisibleSprite RotLeft;
	public SmoothVisibleSprite RotRight;
	
	void  OnEnable ()
	{
		
		MassPackCorridorActions.GenerateStoreSkinsPage(this);
		// Each hero's pages start at 0, 3 or 6.
		if(MenuBeh.Player.SelPlayer == 0)
		{
			this.SelectedPage = 0;
		}
		else if(MenuBeh.Player.SelPlayer == 1)
		{
			this.SelectedPage = 3;
		}
		else if(MenuBeh.Player.SelPlayer == 2)
		{
			this.SelectedPage = 6;
		}
		
		{
			// Opens on the first of skins 1 and 2 not yet bought, otherwise on the worn skin. For
			// example, hero 1 with skin 1 bought and skin 2 not bought gives SelectedSkin 2 and
			// page 5.
			if(PlayerPrefs.GetInt("HeroSkin"+MenuBeh.Player.SelPlayer+"State_"+1,0) < 2)
				SelectedSkin = 1;
			else if(PlayerPrefs.GetInt("HeroSkin"+MenuBeh.Player.SelPlayer+"State_"+2,0) < 2)
				SelectedSkin = 2;
			else
			SelectedSkin = PlayerPrefs.GetInt("HeroSkin"+MenuBeh.Player.SelPlayer,0);
			SelectedPage += SelectedSkin;
		}
		
		SkinsObjects = new HeroMenuSkin[3];
		
		// The three holders are spawned 100 units below the origin and then moved onto Pivot;
		// LoadHero only fills in their mesh and materials.
		SkinsObjects[0] = (Instantiate(Resources.Load("Characters/SkinSelect/character_01_skin_idle",typeof(GameObject)),Vector3.down * 100,Quaternion.identity) as GameObject).GetComponent<HeroMenuSkin>();
		SkinsObjects[1] = (Instantiate(Resources.Load("Characters/SkinSelect/character_02_skin_idle",typeof(GameObject)),Vector3.down * 100,Quaternion.identity) as GameObject).GetComponent<HeroMenuSkin>();
		SkinsObjects[2] = (Instantiate(Resources.Load("Characters/SkinSelect/character_03_skin_idle",typeof(GameObject)),Vector3.down * 100,Quaternion.identity) as GameObject).GetComponent<HeroMenuSkin>();
		
		
		SkinsObjects[0].transform.SetParent(Pivot,false);
		SkinsObjects[1].transform.SetParent(Pivot,false);
		SkinsObjects[2].transform.SetParent(Pivot,false);
		
		SkinsObjects[0].transform.localPosition = Vector3.zero;
		SkinsObjects[1].transform.localPosition = Vector3.zero;
		SkinsObjects[2].transform.localPosition = Vector3.zero;
		
		
		SkinsObjects[0].transform.localRotation = Quaternion.Euler(0,180,0);
		SkinsObjects[1].transform.localRotation = Quaternion.Euler(0,180,0);
		SkinsObjects[2].transform.localRotation = Quaternion.Euler(0,180,0);
		
		Pages.ChangePageCount(SkinCount,SelectedPage);
		
		// SelectedPage already equals the id here, so this only refreshes the arrows and
		// pagination without starting a slide.
		ChangePage(SelectedPage,true,true);
		
		
		StartCoroutine(LoadHero());
		
		// Cleared so Update does not animate a slide when the page opens.
		Active = false;
		
		Rot = 0;
		Pivot.localRotation = Quaternion.identity;
		
		if(SelectedPage <= 0){LeftButton.SetActive(false);}
		else{LeftButton.SetActive(true);}
		
		if(SelectedPage >= SkinCount-1){RightButton.SetActive(false);}
		else{RightButton.SetActive(true);}
	}
	
	void  OnDisable ()
	{
		// Destroys the holders built in OnEnable, then frees the assets they no longer reference.
		foreach(HeroMenuSkin skin in SkinsObjects)
		{
			Destroy(skin.gameObject);
		}
		
		SkinsObjects = null;
		
		Resources.UnloadUnusedAssets();
	}
	
	
	public void ChangePage(int id = 0, bool force = false, bool instant = false)
	{
		
		// Page changes are ignored while a hero is loading.
		if(Loading.activeSelf){return;}
		if(force)
		{
			
			if(SelectedPage != id)
			{
				// An instant jump sets Lerp to 1 and HeroReloaded, so Update ends the slide on the
				// next frame without loading a mesh; the id is not clamped on this path.
				if(instant)
				{
					SelectedPage = id;
					Lerp = 1;
					HeroReloaded = true;
					Active = true;
					
					HideButtons();
				}
				else
				{
					if(id < 0){id = 0;}
					else if(id >= SkinCount){id = SkinCount-1;}
					// Dir records the travel direction, so the old hero leaves on one side and the
					// new one enters from the other.
					if(SelectedPage > id)
					{
						Dir = -1;
					}
					else
					{
						Dir = 1;
					}
					SelectedPage = id;
					MenuBeh.Player.SFXManager.PlayMenu(4);
					
					Lerp = 0;
					HeroReloaded = false;
					Active = true;
					
					HideButtons();
				}
				
				
			}
		}
		else
		{
			// Relative step, where id is the offset. At page 8 a step of +1 clamps back to 8, and
			// like any clamp it starts no slide or sound.
			SelectedPage += id;
			if(SelectedPage < 0){SelectedPage = 0;}
			else if(SelectedPage >= SkinCount){SelectedPage = SkinCount-1;}
			else
			{
				Dir = id;
				MenuBeh.Player.SFXManager.PlayMenu(4);
				
				Lerp = 0;
				HeroReloaded = false;
				Active = true;
				
				HideButtons();
			}
		}
		
		// The arrows hide at either end of the page range.
		if(SelectedPage <= 0){LeftButton.SetActive(false);}
		else{LeftButton.SetActive(true);}
		
		if(SelectedPage >= SkinCount-1){RightButton.SetActive(false);}
		else{RightButton.SetActive(true);}
		
		Pages.ChangePage(SelectedPage);
		
	}
	
	void  Update (){
		
		if(TouchActive)
		{
			// Horizontal drag since the previous frame, clamped to ±0.3, so each frame turns the
			// target by at most 12 degrees.
			float tsgh = MapBeh.TouchPos().x - TouchBeginPos.x;
			
			tsgh = Mathf.Clamp(tsgh,-0.3f,0.3f);
			
			if(Mathf.Abs(tsgh) < 0.01f)
			{
				RotLeft.Off();
				RotRight.Off();
			}
			else if(tsgh < 0)
			{
				RotLeft.On();
				RotRight.Off();
			}
			else if(tsgh > 0)
			{
				RotLeft.Off();
				RotRight.On();
			}
			
			Rot -= tsgh * 40;
			
			
			// Resetting the start point makes the next frame read only new movement.
			TouchBeginPos = MapBeh.TouchPos();
		}
		
		// Unscaled time keeps the rotation and the slide independent of Time.timeScale.
		Pivot.localRotation = Quaternion.Slerp(Pivot.localRotation,Quaternion.Euler(Vector3.up * Rot),Time.unscaledDeltaTime*5.0f);
		
		if(Active == false){return;}
		
		// At 3 per second, the slide takes about a third of a second.
		Lerp += Time.unscaledDeltaTime * 3;
		
		// The first half moves the pivot to -10*Dir and the second half brings it in from +10*Dir.
		if(Lerp < 0.5f)
		{
			Pivot.localPosition = Vector3.Lerp(Vector3.zero,Vector3.right * -10 * Dir,Lerp * 2);
			
		}
		else
		{
			Pivot.localPosition = Vector3.Lerp(Vector3.right * 10 * Dir,Vector3.zero,(Lerp - 0.5f) * 2);
		}
		
		// The mesh swap happens once, at the midpoint, when the pivot is farthest out.
		if(Lerp >= 0.5f && HeroReloaded == false)
		{
			RemoveHero();
			StartCoroutine(LoadHero());
			HeroReloaded = true;
		}
		
		if(Lerp >= 1.0f)
		{
			Active = false;
		}
	}
	
	int Hero = 0;
	int SelectedSkin = 0;
	int OpenSkin = 0;
	
	public bool WaitForMovie = false;
	
	public int HeroMovieId = -1;
	public int SkinMovieId = -1;
	
	
	/// <summary>
	/// With the default false, this hides the current hero and blob and shows the loading object;
	/// true does the reverse.
	/// </summary>
	public void HideHero(bool on = false)
	{
		SkinsObjects[Hero].gameObject.SetActive(on);
		Blob.gameObject.SetActive(on);
		Loading.SetActive(!on);
	}
	
	public SpriteRenderer Blob;
	
	void RemoveHero()
	{
		// Strips the mesh and materials from every holder so the previous skin's assets can be
		// unloaded below.
		foreach(HeroMenuSkin skin in SkinsObjects)
		{
			skin.Rend.materials = new Material[0];
			skin.Rend.sharedMesh = null;
			skin.gameObject.SetActive(false);
		}
		if(HatGear != null)
		DestroyImmediate(HatGear);
		Resources.UnloadUnusedAssets();
	}
	
	IEnumerator LoadHero(){
		
		
		// Each load resets the drag rotation.
		Rot = 0;
		Pivot.localRotation = Quaternion.Euler(Vector3.up * Rot);
		Loading.SetActive(true);
		
		
		UpdateNames();
		
		// The yields spread the load, the mesh copy and the cleanup over separate frames while the
		// loading object is shown.
		yield return null;
		GameObject MeshLoad = Instantiate(Resources.Load(Paths[SelectedPage],typeof(GameObject)),Vector3.down * 100,Quaternion.identity) as GameObject;
		
		yield return null;
		// Only the holder for this page's hero gets the mesh; the others stay emptied by
		// RemoveHero.
		SkinsObjects[MeshHolderId[SelectedPage]].Rend.sharedMesh = MeshLoad.GetComponent<HeroMeshRes>().HeroMesh;
		SkinsObjects[MeshHolderId[SelectedPage]].Rend.sharedMaterials = MeshLoad.GetComponent<HeroMeshRes>().HeroMenuMats;
		
		// Headgear is reparented onto the holder's Head and kept in HatGear for RemoveHero to
		// destroy; layer 5 is Unity's built-in UI layer.
		if(MeshLoad.GetComponent<HeroMeshRes>().headgear)
		{
			HatGear = MeshLoad.GetComponent<HeroMeshRes>().headgear;
			HatGear.transform.SetParent(SkinsObjects[MeshHolderId[SelectedPage]].Head,false);
			HatGear.renderer.sharedMaterials = MeshLoad.GetComponent<HeroMeshRes>().headgearMenuMats;
			HatGear.layer = 5;
		}
		
		
		SkinsObjects[MeshHolderId[SelectedPage]].gameObject.SetActive(true);
		
		
		yield return null;
		
		
		DestroyImmediate(MeshLoad);
		Loading.SetActive(false);
		
		// Sets Hero and OpenSkin from the page just loaded, which RunFunction's actions depend on.
		UpdateButtons();
		
	}
	
	void UpdateNames()
	{
		// The hero name text is indexed by MeshHolderId and the skin name by SkinNameId.
		Name.text = Texts.Hero[Texts.LangId].Texts[MeshHolderId[SelectedPage]];
		SkinName.text = Texts.Hero[Texts.LangId].Texts[SkinNameId[SelectedPage]];
	}
	
	
	public void RotateHeroLeft()
	{
		// One step is 360*0.00333, about 1.2 degrees.
		Rot += 360 * 0.0033333333333333f;
	}
	
	public void RotateHeroRight()
	{
		Rot -= 360 * 0.0033333333333333f;
	}
	
	
	public void RunFunction(string func = "")
	{
		if(func.Contains("skinpage_"))
		{
			// Page buttons send 1-based names, so "skinpage_3" slides to page 2.
			int page = int.Parse(func.Replace("skinpage_",string.Empty));
			ChangePage(page-1,true);
		}
		else
		{
			
			
			// Skin currently worn by the hero set in the last UpdateButtons.
			int MyHero = PlayerPrefs.GetInt("HeroSkin" + (Hero),0);
			
			
			
			switch(func)
			{
				
				case "Rent":
				{
					// While a rental movie is pending, further Rent taps are ignored.
					if(WaitForMovie){return;}
					if(PlayerPrefs.GetInt("HeroSkin"+Hero + "State_"+ OpenSkin,0) == 0)
					{
						WaitForMovie = true;
				
				
						// The hero and skin are stored because the page, and with it Hero and
						// OpenSkin, may change before RentSuccess arrives.
						HeroMovieId = Hero;
						SkinMovieId = OpenSkin;
				
						MenuBeh.ShowSkinRentMovie();
					}
			
					UpdateButtons();
					break;
				}
				
				case "RentSuccess":
				{
					WaitForMovie = false;
					// Marks the stored skin as rented and wears it, then reloads that hero in the
					// characters room when the HUD reports InRooster.
					PlayerPrefs.SetInt("HeroSkin"+HeroMovieId + "State_"+ SkinMovieId,1);
			
					PlayerPrefs.SetInt("HeroSkin" + HeroMovieId,SkinMovieId);
					if(MenuBeh.HUD.InRooster)
					{
						MenuBeh.HUD.CharactersRoomManger.StartCoroutine(MenuBeh.HUD.CharactersRoomManger.ReloadSkin(HeroMovieId));
					}
					
					UpdateButtons();
			
					HeroMovieId = -1;
					SkinMovieId = -1;
					break;
				}
				
				case "RentWear":
				{
					// Only a rented skin that is not already worn gets put on.
					if(PlayerPrefs.GetInt("HeroSkin"+Hero + "State_"+ OpenSkin,0) == 1 && (PlayerPrefs.GetInt("HeroSkin" + Hero,0) != OpenSkin))
					{
						PlayerPrefs.SetInt("HeroSkin" + Hero,OpenSkin);
						if(MenuBeh.HUD.InRooster)
						{
							MenuBeh.HUD.CharactersRoomManger.StartCoroutine(MenuBeh.HUD.CharactersRoomManger.ReloadSkin(Hero));
						}
					}
				
					UpdateButtons();
					break;
				}
				
				case "Buy":
				{
					
					// Buying is allowed for skins not owned or only rented; the price comes from
					// SkinPrice for the current Hero and OpenSkin.
					if(PlayerPrefs.GetInt("HeroSkin"+Hero + "State_"+ OpenSkin,0) < 2)
					{
					
						if(PlayerPrefs.GetInt("Coins",0) >= SkinPrice())
						{
							
							// Coins are spent through AddCoins with a negative amount.
							MenuBeh.Data.AddCoins(-SkinPrice());
							
							
							PlayerPrefs.SetInt("HeroSkin"+Hero + "State_"+ OpenSkin,2);
							
							PlayerPrefs.SetInt("HeroSkin" + Hero,OpenSkin);
							if(MenuBeh.HUD.InRooster)
							{
								MenuBeh.HUD.CharactersRoomManger.StartCoroutine(MenuBeh.HUD.CharactersRoomManger.ReloadSkin(Hero));
							}
							
							Rations.AnimateToCurrent();
							// Also records the bought skin under the hero's "Previous" key.
							PlayerPrefs.SetInt("HeroSkin" + Hero + "Previous",OpenSkin);
							Debug.Log(PlayerPrefs.GetInt("HeroSkin" + Hero + "Previous",0));
						}
						else
						{
							Debug.Log("no coins");
							// Without enough coins, the hero is hidden and menu 11 opens with the
							// no-coins text.
							HideHero();
							MenuBeh.OpenMenu(11);
							MenuBeh.PopupNoCoinsText.ShowText(1);
						}
					}
					
					
					UpdateButtons();
					break;
				}
				
				case "Select":
				{
					// Wearing needs a bought skin or skin 0; choosing the skin already worn
					// changes nothing.
					if(PlayerPrefs.GetInt("HeroSkin"+Hero + "State_"+ OpenSkin,0) == 2 || OpenSkin == 0)
					{
						if(MyHero != OpenSkin)
						{
							PlayerPrefs.SetInt("HeroSkin" + Hero + "Previous",OpenSkin);
							Debug.Log(PlayerPrefs.GetInt("HeroSkin" + Hero + "Previous",0));
							PlayerPrefs.SetInt("HeroSkin" + Hero,OpenSkin);
							if(MenuBeh.HUD.InRooster)
							{
								MenuBeh.HUD.CharactersRoomManger.StartCoroutine(MenuBeh.HUD.CharactersRoomManger.ReloadSkin(Hero));
							}
						}
					}
				
					UpdateButtons();
					break;
				}
			}
		}
		
	}
	
	/// <summary>
	/// Price table per hero, indexed by OpenSkin; any Hero outside 0..2 gives 0.
	/// </summary>
	int SkinPrice()
	{
		switch(Hero)
		{
			case 0:
			{
				return Konfig.Hero1SkinPrices[OpenSkin];
			}
			
			case 1:
			{
				return Konfig.Hero2SkinPrices[OpenSkin];
			}
			
			case 2:
			{
				return Konfig.Hero3SkinPrices[OpenSkin];
			}
		}
		
		return 0;
	}
	
	void RemoveAllSkins()
	{
		// Resets all three heroes to skin 0 and clears the states of skins 1 and 2.
		PlayerPrefs.SetInt("HeroSkin" + (0),0);
		PlayerPrefs.SetInt("HeroSkin" + (1),0);
		PlayerPrefs.SetInt("HeroSkin" + (2),0);
		
		PlayerPrefs.SetInt("HeroSkin"+0 + "State_"+ 1,0);
		PlayerPrefs.SetInt("HeroSkin"+0 + "State_"+ 2,0);
		
		PlayerPrefs.SetInt("HeroSkin"+1 + "State_"+ 1,0);
		PlayerPrefs.SetInt("HeroSkin"+1 + "State_"+ 2,0);
		
		PlayerPrefs.SetInt("HeroSkin"+2 + "State_"+ 1,0);
		PlayerPrefs.SetInt("HeroSkin"+2 + "State_"+ 2,0);
	}
	
	public void UpdateButtons()
	{
		// Maps the page to a hero and skin: page 7 with MeshHolderId 2 gives Hero 2 and OpenSkin
		// 1.
		Hero = MeshHolderId[SelectedPage];
		SelectedSkin = PlayerPrefs.GetInt("HeroSkin" + Hero,0);
		OpenSkin = SelectedPage;
		if(Hero == 0)
		{
			
		}
		else if(Hero == 1)
		{
			OpenSkin -= 3;
		}
		else if(Hero == 2)
		{
			OpenSkin -= 6;
		}
		
		// Default blob tint; it turns red below when the shown skin is the worn one.
		Blob.color = new Color (0,0,0,0.4f);
		
		
		
		
		
		
		
		// Skin 0 or a bought skin shows Wear; a rented skin shows Buy and RentWear; any other
		// shows Buy and Rent.
		if(OpenSkin == 0 || (PlayerPrefs.GetInt("HeroSkin"+Hero + "State_"+ OpenSkin,0) > 1))
		{
			ButtonBuy.SetActive(false);
			ButtonWear.SetActive(true);
			ButtonRent.SetActive(false);
			ButtonRentWear.SetActive(false);
			if(OpenSkin == SelectedSkin)
			{
				WearSelect.SetActive(false);
				WearSelected.SetActive(true);
				Blob.color = new Color (1,0,0,0.6f);
			}
			else
			{
				WearSelect.SetActive(true);
				WearSelected.SetActive(false);
			}
		}
		else if(PlayerPrefs.GetInt("HeroSkin"+Hero + "State_"+ OpenSkin,0) == 1)
		{
			ButtonBuy.SetActive(true);
			ButtonWear.SetActive(false);
			ButtonRent.SetActive(false);
			ButtonRentWear.SetActive(true);
			if(OpenSkin == SelectedSkin)
			{
				RentSelect.SetActive(false);
				RentSelected.SetActive(true);
				Blob.color = new Color (1,0,0,0.6f);
			}
			else
			{
				RentSelect.SetActive(true);
				RentSelected.SetActive(false);
			}
			
		}
		else
		{
			ButtonBuy.SetActive(true);
			ButtonWear.SetActive(false);
			ButtonRent.SetActive(true);
			ButtonRentWear.SetActive(false);
		}
		// The price text updates in every case, including owned skins.
		PriceText.text = SkinPrice() + "";
	}
	
	public void HideButtons()
	{
		// Called when a slide starts, so no action button shows until LoadHero ends in
		// UpdateButtons.
		ButtonBuy.SetActive(false);
		ButtonWear.SetActive(false);
		ButtonRent.SetActive(false);
		ButtonRentWear.SetActive(false);
	}
	
	public void BeginTouch()
	{
		// Drag rotation runs in Update from here until EndTouch.
		TouchActive = true;
		TouchBeginPos = MapBeh.TouchPos();
	}
	
	public void EndTouch()
	{
		TouchActive = false;
		RotLeft.Off();
		RotRight.Off();
	}
}
