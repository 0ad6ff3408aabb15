/*
 * Runs the second-chance screen. Each enable resets a spinning bat, picks the offer buttons from
 * the stored use count, and shows either an owned count or a price, plus a continue description
 * taken from story progress. SelectBat then starts a fly-out with a fade to black. After that,
 * Update calls the menu's "SecoundChance" function once and hides the menu.
 */
using UnityEngine;

public class SecoundChanceMenu : MonoBehaviour 
{
	public Transform BatHoldRotation;
	/// <summary>
	/// Euler angles fed to BatHoldRotation; only Y grows, by 90 per second while idle, so one turn
	/// takes 4 s; reset to zero on each enable.
	/// </summary>
	Vector3 									BatHoldRot;
	public Transform BatPivot;
	public Transform BatEndAnimPos;

	public Menu MenuBeh;
	public Config Konfig;
	
	public TextMesh Price;
	public TextMesh Price2;
	
	public GameObject KeepRuning;
	
	public bool Selected = false;
	float LerpSelected = 0;
	
	Vector3 StartPos;
	Quaternion StartRot;
	
	public TextLines KeepRuningDesc;
	
	public GUITexture Blackness;
	
	public bool Finished = false;
	int SecondChanceCount = 0;
	
	public MoreRations Rations;
	
	public GameObject Free;
	public GameObject NotFree;
	public GameObject Free2;
	public GameObject NotFree2;
	
	public TextMesh FreeOwned;
	public TextMesh FreeOwned2;
	
	public GameObject ButtonsSimple;
	public GameObject ButtonsMovie;
		
	void OnEnable()
	{
		BatHoldRot = Vector3.zero;
		
		Selected = false;
		LerpSelected = 0;
		
		BatPivot.localRotation = Quaternion.Euler(new Vector3(-80, -30, 90));
		BatPivot.localPosition = Vector3.zero;
		
		// Second chances already used; 0 shows the movie buttons and selects the first price.
		SecondChanceCount = PreviewLabs.PlayerPrefs.GetInt("SecondChanceCount", 0);
		
		if(SecondChanceCount == 0)
		{
			ButtonsSimple.SetActive(false);
			ButtonsMovie.SetActive(true);
		}
		else
		{
			ButtonsSimple.SetActive(true);
			ButtonsMovie.SetActive(false);
		}
		
		// Owned second chances replace the price: the localized text gets the owned count in place
		// of '#'.
		if(PreviewLabs.PlayerPrefs.GetInt("SecondChanceOwned", 0) > 0)
		{
			Free.SetActive(true);
			NotFree.SetActive(false);
			Free2.SetActive(true);
			NotFree2.SetActive(false);
			FreeOwned.text = MenuBeh.LocText.Store[MenuBeh.LocText.LangId].Texts[46].Replace("#", "" + PreviewLabs.PlayerPrefs.GetInt("SecondChanceOwned", 0));
			FreeOwned2.text = FreeOwned.text;
		}
		else
		{
			Free.SetActive(false);
			NotFree.SetActive(true);
			Free2.SetActive(false);
			NotFree2.SetActive(true);
			
			
			// Counts 0, 1 and 2 take the x, y and z price; from 3 on no price is set and '...'
			// shows instead.
			if(SecondChanceCount == 0)
				Price.text = "" + Konfig.SecondChancePrices.x;
			else if(SecondChanceCount == 1)
				Price.text = "" + Konfig.SecondChancePrices.y;
			else if(SecondChanceCount == 2)
				Price.text = "" + Konfig.SecondChancePrices.z;
			else
				Price.text = "...";
			
			Price2.text = Price.text;
		}
		
		if(MenuBeh.MenuMap.Story.MissNotyShown || !MenuBeh.MenuMap.Story.IsGoodToContinue())
		{
			KeepRuningDesc.String = MenuBeh.LocText.Ingame[MenuBeh.LocText.LangId].Texts[13];
			KeepRuningDesc.UpdateText();
		}
		else
		{
			// Class and step are read under keys built from the save prefix, the selected hero's
			// name and a suffix, both defaulting to 0.
			int PClass = PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + MenuBeh.MenuMap.Story.Story1.HeroNames[MenuBeh.Player.SelPlayer] + "_class", 0);
			int PStep = PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + MenuBeh.MenuMap.Story.Story1.HeroNames[MenuBeh.Player.SelPlayer] + "_step", 0);
	        string left = MenuBeh.MenuMap.Story.GetLeftDesc(PClass, PStep, MenuBeh.Player.SelPlayer, false, true);
			
	        if (left.Length > 0)
			{
				KeepRuningDesc.String = MenuBeh.LocText.Ingame[MenuBeh.LocText.LangId].Texts[12].Replace("#", left);
				
				if(KeepRuningDesc.String.Length == 0)
					KeepRuningDesc.String = MenuBeh.LocText.Ingame[MenuBeh.LocText.LangId].Texts[13];
				
				KeepRuningDesc.UpdateText();
			}
			else
			{
				KeepRuningDesc.String = MenuBeh.LocText.Ingame[MenuBeh.LocText.LangId].Texts[13];
				KeepRuningDesc.UpdateText();
			}
		}
	}
	
	void Update() 
	{
		if(Selected)
		{
			LerpSelected += Time.deltaTime * 1.5f;
			
			// SmoothStep runs 0 to 2 on the squared clock and Lerp clamps at 1, so the bat lands
			// early: at clock 0.5 it is 2 × 0.156 ≈ 0.31 of the way while the fade alpha is 0.156.
			BatPivot.position = Vector3.Lerp(StartPos, BatEndAnimPos.position, Mathf.SmoothStep(0, 2, LerpSelected * LerpSelected));
			BatPivot.rotation = Quaternion.Lerp(StartRot, BatEndAnimPos.rotation, Mathf.SmoothStep(0, 2, LerpSelected * LerpSelected));
			
			Blackness.color = new Color(0, 0, 0, Mathf.SmoothStep(0, 1, LerpSelected * LerpSelected));
			
			// Selected stays true after the end, so Finished stops the menu function from running
			// again on later frames.
			if(LerpSelected > 1.0f && !Finished)
			{
				Finished = true;
				MenuBeh.RunFunction("SecoundChance");
				
				MenuBeh.gameObject.SetActive(false);
				MenuBeh.HUD.InMenu = false;
			}
		}
		else
		{
			BatHoldRot += Vector3.up * Time.deltaTime * 90;
			BatHoldRotation.localRotation = Quaternion.Euler(BatHoldRot);
		}
	}
	
	public void SelectBat()
	{
		LerpSelected = 0;
		
		// The start pose is taken from wherever the spin left the bat, so the fly-out starts
		// without a jump.
		StartPos = BatPivot.position;
		StartRot = BatPivot.rotation;
		
		Selected = true;
		
		ButtonsSimple.SetActive(false);
		ButtonsMovie.SetActive(false);
		
		MenuBeh.OverLay.enabled = true;
		Blackness.enabled = true;
		MenuBeh.MenuMap.ChangeMapPos(2, true, false);
		
		Finished = false;
		
		MenuBeh.SFXManager.PlayMenu(4, 0);
	}
}
