/*
 * Holds the references for one perk entry in a menu: icon, texts, buttons and screen anchors.
 * UpdateSale shows the Sale mesh with SaleText when that text is non-empty, hides it otherwise,
 * and does nothing when no Sale mesh is assigned.
 */
using UnityEngine;

public class PerkObject : MonoBehaviour {
	
	public bool Locked;
	public SpriteRenderer Icon;
	public TextMesh Amount;
	public string SaveName;
	public ScreenPos Left, Right, RightProp;
	public ScreenPos[] Rights;
	public TextLines Desc;
	public TextMesh Name;
	
	public MenuButton BuyButt, FreeButt, UnequipButt;
	public TextMesh Price, Sale;
	
	public string SaleText;
	
	public GameObject EquipPrice, EquipFree, UnEquip;
	
	public AtentionClassPerk Atention;
	
	public void UpdateSale()
	{
		if(!Sale)
			return;
		
		if(!string.IsNullOrEmpty(SaleText))
		{
			Sale.text = SaleText;
			Sale.gameObject.SetActive(true);
		}
		else
		{
			Sale.gameObject.SetActive(false);
		}
	}
}
