/*
 * Fills a store tile from kit data. GeneratePackFromConfig picks a layout by the number of
 * elements in the kit (1, 2 or 3; any other count leaves the tile untouched), maps each element
 * type to an index into Icons and a localized name, and passes them to GeneratePack1, 2 or 3 along
 * with a button function "StoreBuyKit" plus the kit id. Those methods write into fixed slots of
 * Names, Ammounts, IconsRend and Objects whose meaning differs per layout, so each prefab's arrays
 * must match its layout. SetScreenPos hands the HUD camera to every ScreenPos anchor and
 * repositions it.
 */
using UnityEngine;

public class ProductButton : MonoBehaviour {
	
	/// <summary>
	/// Each flag records that the matching generator filled this tile; they are set here but never
	/// cleared.
	/// </summary>
	public bool Pack3;
	public bool Pack2;
	public bool Pack1;
	
	public Sprite[] Icons;
	public MenuButton ButtonFunc;
	public SpriteRenderer[] IconsRend;
	public TextMesh[] Names;
	public TextMesh[] Ammounts;
	public GameObject[] Objects;
	public GameObject[] HideWhenLocked;
	public Renderer BgRenderer;
	public Material UnlockedMaterial, LockedMaterial;
	public ScreenPos[] ScreenPos;
	
	/// <summary>
	/// Text tables cached from the last GeneratePackFromConfig call.
	/// </summary>
	TextConfig LocText_;
	
	void OnEnable()
	{
	}
	
	/// <summary>
	/// Returns an index into Icons; any unlisted type falls back to 0, the same icon as
	/// PERK_START_WITH_GUN, and _amount is not read.
	/// </summary>
	int GetIconIdFromType(MassPackCorridor.StoreItemType _type, int _amount = 0)
	{
		switch(_type)
		{
		case MassPackCorridor.StoreItemType.RATIONS:
			return 6;
		case MassPackCorridor.StoreItemType.SECOND_CHANCE:
			return 5;
		case MassPackCorridor.StoreItemType.PERK_START_WITH_GUN:
			return 0;
		case MassPackCorridor.StoreItemType.PERK_LASER_TRIP_MINE:
			return 1;
		case MassPackCorridor.StoreItemType.PERK_MORE_BULLETS:
			return 2;
		case MassPackCorridor.StoreItemType.PERK_HEADSTART:
			return 3;
		case MassPackCorridor.StoreItemType.PERK_PRECISION:
			return 4;
		case MassPackCorridor.StoreItemType.AD_FREE:
			return 11;
		case MassPackCorridor.StoreItemType.DOUBLE_RATIONS:
			return 12;
		case MassPackCorridor.StoreItemType.RESTORE:
			return 13;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Names come from the Store table for the current LangId, at consecutive indices 110 to 119 in
	/// the same order as the cases.
	/// </summary>
	string GetNameFromType(MassPackCorridor.StoreItemType _type, TextConfig _LocText)
	{
		switch(_type)
		{
		case MassPackCorridor.StoreItemType.RATIONS:
			return _LocText.Store[_LocText.LangId].Texts[110];
		case MassPackCorridor.StoreItemType.SECOND_CHANCE:
			return _LocText.Store[_LocText.LangId].Texts[111];
		case MassPackCorridor.StoreItemType.PERK_START_WITH_GUN:
			return _LocText.Store[_LocText.LangId].Texts[112];
		case MassPackCorridor.StoreItemType.PERK_LASER_TRIP_MINE:
			return _LocText.Store[_LocText.LangId].Texts[113];
		case MassPackCorridor.StoreItemType.PERK_MORE_BULLETS:
			return _LocText.Store[_LocText.LangId].Texts[114];
		case MassPackCorridor.StoreItemType.PERK_HEADSTART:
			return _LocText.Store[_LocText.LangId].Texts[115];
		case MassPackCorridor.StoreItemType.PERK_PRECISION:
			return _LocText.Store[_LocText.LangId].Texts[116];
		case MassPackCorridor.StoreItemType.AD_FREE:
			return _LocText.Store[_LocText.LangId].Texts[117];
		case MassPackCorridor.StoreItemType.DOUBLE_RATIONS:
			return _LocText.Store[_LocText.LangId].Texts[118];
		case MassPackCorridor.StoreItemType.RESTORE:
			return _LocText.Store[_LocText.LangId].Texts[119];
		}
		
		return "TODO";
	}
	
	public void GeneratePackFromConfig(Config.StoreKitData _kitData, int _kitId, TextConfig _LocText)
	{
		LocText_ = _LocText;
		
		switch(_kitData.elementData_.Length)
		{
		case 1:
			// Only single-element kits can be locked: when the element is AD_FREE and Menu reports
			// ad-free, or DOUBLE_RATIONS and Menu reports double rations.
			bool locked = 
				((_kitData.elementData_[0].type_ == MassPackCorridor.StoreItemType.AD_FREE) && Menu.IsAdFree()) ||
			    ((_kitData.elementData_[0].type_ == MassPackCorridor.StoreItemType.DOUBLE_RATIONS) && Menu.IsDoubleRations());
			// A positive rationsPrice_ is shown as that number and marks the tile as not in-app;
			// otherwise the price_ string is shown and inapp is true. Example: rationsPrice_ 250
			// gives price "250", inapp false.
			GeneratePack1("StoreBuyKit" + _kitId, _kitData.elementData_[0].amount_, GetIconIdFromType(_kitData.elementData_[0].type_, _kitData.elementData_[0].amount_),
				GetNameFromType(_kitData.elementData_[0].type_, LocText_),
				(_kitData.elementData_[0].type_ == MassPackCorridor.StoreItemType.RATIONS),
				(_kitData.rationsPrice_ > 0) ? (_kitData.rationsPrice_ + string.Empty): _kitData.price_,
				_kitData.rationsPrice_ == 0, locked, _kitData.saleDescription_);
			break;
		case 2:
			// The rations flag checks only the last element, which is the one drawn with the
			// highlight color and a "+" prefix.
			GeneratePack2("StoreBuyKit" + _kitId, _kitData.elementData_[0].amount_, GetIconIdFromType(_kitData.elementData_[0].type_),
				GetNameFromType(_kitData.elementData_[0].type_, LocText_),
				_kitData.elementData_[1].amount_, GetIconIdFromType(_kitData.elementData_[1].type_, _kitData.elementData_[1].amount_),
				GetNameFromType(_kitData.elementData_[1].type_, LocText_),
				(_kitData.elementData_[1].type_ == MassPackCorridor.StoreItemType.RATIONS),
				(_kitData.rationsPrice_ > 0) ? (_kitData.rationsPrice_ + string.Empty): _kitData.price_,
				_kitData.rationsPrice_ == 0, _kitData.saleDescription_);
			break;
		case 3:
			GeneratePack3("StoreBuyKit" + _kitId, _kitData.elementData_[0].amount_, GetIconIdFromType(_kitData.elementData_[0].type_),
				GetNameFromType(_kitData.elementData_[0].type_, LocText_),
				_kitData.elementData_[1].amount_, GetIconIdFromType(_kitData.elementData_[1].type_),
				GetNameFromType(_kitData.elementData_[1].type_, LocText_),
				_kitData.elementData_[2].amount_, GetIconIdFromType(_kitData.elementData_[2].type_, _kitData.elementData_[2].amount_),
				GetNameFromType(_kitData.elementData_[2].type_, LocText_),
				(_kitData.elementData_[2].type_ == MassPackCorridor.StoreItemType.RATIONS),
				(_kitData.rationsPrice_ > 0) ? (_kitData.rationsPrice_ + string.Empty): _kitData.price_,
				_kitData.rationsPrice_ == 0, _kitData.saleDescription_);
			break;
		}
	}
	
	/// <summary>
	/// Slots: rows 0 to 2 of Names, IconsRend and Ammounts hold the items; Ammounts[3] with
	/// Objects[0] is the in-app price, Ammounts[4] with Objects[1] the rations price, Ammounts[5]
	/// with Objects[2] the sale label.
	/// </summary>
	public void GeneratePack3(string button, int count1, int icon1, string name1, int count2, int icon2, string name2, int count3, int icon3, string name3, 
		bool rations = false, string price = "", bool inapp = false, string sale = "")
	{
		Pack3 = true;
		
		ButtonFunc.Function = button;
		IconsRend[0].sprite = Icons[icon1];
		IconsRend[1].sprite = Icons[icon2];
		IconsRend[2].sprite = Icons[icon3];
		Names[0].text = name1;
		Names[1].text = name2;
		Names[2].text = name3;
		// A rations row gets its own color and shows "+N" instead of "xN", e.g. count3 50 becomes
		// "+50".
		if(rations)
			Names[2].color = new Color(1, 0.76f, 0.2f, 1);
		else
			Names[2].color = new Color(0.8745f, 0.894f, 0.635f, 1);
		
		Ammounts[0].text = "x"+count1;
		Ammounts[1].text = "x"+count2;
		if(rations)
			Ammounts[2].text = "+"+count3;
		else
			Ammounts[2].text = "x"+count3;
		
		// Empty sale text hides the sale object; non-empty text is written without reactivating
		// the object, so it keeps its current active state.
		if(!string.IsNullOrEmpty(sale))
		{
			Ammounts[5].text = sale;
		}
		else
		{
			Objects[2].SetActive(false);
		}
		
		if(inapp)
		{
			Objects[0].SetActive(true);
			Objects[1].SetActive(false);
			Ammounts[3].text = price;
			// MaxTextSize is optional; Resize runs only when the price mesh carries one, after the
			// new text is set.
			if(Ammounts[3].GetComponent<MaxTextSize>())
				Ammounts[3].GetComponent<MaxTextSize>().Resize();
		}
		else
		{
			Objects[0].SetActive(false);
			Objects[1].SetActive(true);
			Ammounts[4].text = price;
			if(Ammounts[4].GetComponent<MaxTextSize>())
				Ammounts[4].GetComponent<MaxTextSize>().Resize();
		}
	}
	
	/// <summary>
	/// Same slot layout as the three-item tile, with two item rows and the rations highlight on the
	/// second.
	/// </summary>
	public void GeneratePack2(string button, int count1, int icon1, string name1, int count2, int icon2, string name2,
		bool rations = false, string price = "", bool inapp = false, string sale = "")
	{
		Pack2 = true;
		
		ButtonFunc.Function = button;
		IconsRend[0].sprite = Icons[icon1];
		IconsRend[1].sprite = Icons[icon2];
		Names[0].text = name1;
		Names[1].text = name2;
		if(rations)
			Names[1].color = new Color(1, 0.76f, 0.2f, 1);
		else
			Names[1].color = new Color(0.8745f, 0.894f, 0.635f, 1);
		
		Ammounts[0].text = "x"+count1;
		if(rations)
			Ammounts[1].text = "+"+count2;
		else
			Ammounts[1].text = "x"+count2;
		
		if(!string.IsNullOrEmpty(sale))
		{
			Ammounts[5].text = sale;
		}
		else
		{
			Objects[2].SetActive(false);
		}
		
		if(inapp)
		{
			Objects[0].SetActive(true);
			Objects[1].SetActive(false);
			Ammounts[3].text = price;
			if(Ammounts[3].GetComponent<MaxTextSize>())
				Ammounts[3].GetComponent<MaxTextSize>().Resize();
		}
		else
		{
			Objects[0].SetActive(false);
			Objects[1].SetActive(true);
			Ammounts[4].text = price;
			if(Ammounts[4].GetComponent<MaxTextSize>())
				Ammounts[4].GetComponent<MaxTextSize>().Resize();
		}
	}
	
	/// <summary>
	/// Single-item slots differ: Ammounts[0]/Objects[0] show a "+N" rations amount,
	/// Ammounts[1]/Objects[1] an "xN" amount, Ammounts[2]/Objects[2] the in-app price,
	/// Ammounts[3]/Objects[3] the rations price, Ammounts[4]/Objects[4] the sale label. Only this
	/// layout handles locking.
	/// </summary>
	public void GeneratePack1(string button, int count1, int icon1, string name1, 
		bool rations = false, string price = "", bool inapp = false, bool locked = false, string sale = "")
	{
		Pack1 = true;
		
		ButtonFunc.Function = button;
		IconsRend[0].sprite = Icons[icon1];
		Names[0].text = name1;
		
		if(rations)
		{
			Ammounts[0].text = "+"+count1;
			Objects[0].SetActive(true);
			Objects[1].SetActive(false);
		}
		else
		{
			Ammounts[1].text = "x"+count1;
			Objects[0].SetActive(false);
			Objects[1].SetActive(true);
		}
		
		if(inapp)
		{
			Objects[2].SetActive(true);
			Objects[3].SetActive(false);
			Ammounts[2].text = price;
			if(Ammounts[2].GetComponent<MaxTextSize>())
				Ammounts[2].GetComponent<MaxTextSize>().Resize();
		}
		else
		{
			Objects[2].SetActive(false);
			Objects[3].SetActive(true);
			Ammounts[3].text = price;
			if(Ammounts[3].GetComponent<MaxTextSize>())
				Ammounts[3].GetComponent<MaxTextSize>().Resize();
		}
		
		if(!string.IsNullOrEmpty(sale))
		{
			Ammounts[4].text = sale;
		}
		else
		{
			Objects[4].SetActive(false);
		}
		
		// Locking hides HideWhenLocked, swaps the background to LockedMaterial and halves the
		// icon's alpha; the else branch restores all three, so a reused tile can switch back.
		if(locked)
		{
			if(HideWhenLocked.Length > 0)
				foreach(GameObject go in HideWhenLocked)
					go.SetActive(false);
			
			if(BgRenderer)
				BgRenderer.material = LockedMaterial;
			
			IconsRend[0].color = new Color(1, 1, 1, 0.5f);
		}
		else
		{
			if(HideWhenLocked.Length > 0)
				foreach(GameObject go in HideWhenLocked)
				go.SetActive(true);
			if(BgRenderer)
				BgRenderer.material = UnlockedMaterial;
				
			IconsRend[0].color = new Color(1, 1, 1, 1);
		}
	}
	
	public void SetScreenPos(Camera cam)
	{
		// An empty anchor array returns at once.
		if(ScreenPos.Length == 0)
			return;
		
		foreach(ScreenPos pos in ScreenPos)
		{
			pos.HudCamera = cam;
			pos.UpdatePos();
		}
	}
}
