/*
 * Builds a vertically stacked store list of either coin packs or perks by spawning one row prefab
 * per Perks entry under the Menus transforms. On the perk page, Awake first reorders Perks and
 * Unlocks together into sorting order. Each enable runs Generate, which instantiates rows into
 * LastList, fills in their texts, icons and buttons, then calls UpdatePerkList and refreshes the
 * scroll. OnDisable destroys all rows, so every enable rebuilds the page from scratch.
 */
using System;
using UnityEngine;

public class GenerateStorePage : MonoBehaviour
{
	/// <summary>
	/// Reorders Perks and Unlocks in parallel so that display slot i holds the entry whose
	/// Konfig.Perks[ConfigId].SortingId equals i. For example, SortingIds 2, 0, 1 on entries A, B,
	/// C give the order B, C, A. A slot that no entry sorts into stays null, and when SortingIds
	/// repeat the last match wins. Unlocks must have at least Perks.Length entries, because it is
	/// read at the same index j.
	/// </summary>
	private void Awake()
	{
		if (!this.Coins)
		{
			GenerateStorePage.StoreObj[] array = this.Perks;
			StoryConfig.UnlockObjts[] array2 = this.Unlocks;
			this.Perks = new GenerateStorePage.StoreObj[array.Length];
			this.Unlocks = new StoryConfig.UnlockObjts[array2.Length];
			for (int i = 0; i < this.Perks.Length; i++)
			{
				for (int j = 0; j < this.Perks.Length; j++)
				{
					if (this.Konfig.Perks[array[j].ConfigId].SortingId == i)
					{
						this.Perks[i] = array[j];
						this.Unlocks[i] = array2[j];
					}
				}
			}
		}
	}

	public void Generate()
	{
		MassPackCorridorActions.GenerateStorePage(this);
		this.LastList = new PerkObject[this.Perks.Length];
		this.ScrollableEnd.localPosition = Vector3.forward * -0.5f;
		for (int i = 0; i < this.Perks.Length; i++)
		{
			// The first Menus.Length rows each get their own menu transform, spaced Distance apart
			// downward; any further rows are stacked under the last menu.
			if (i < this.Menus.Length)
			{
				this.Menus[i].transform.localPosition = Vector3.forward * -0.5f + Vector3.up * -this.Distance * (float)i;
				GameObject gameObject;
				// A row uses the locked prefab only when ConnectWithSave names a save key whose
				// stored value is zero or absent; an empty key counts as unlocked.
				if (string.IsNullOrEmpty(this.Perks[i].ConnectWithSave))
				{
					gameObject = (Instantiate(this.Prefab) as GameObject);
					this.LastList[i] = gameObject.GetComponent<PerkObject>();
					this.SetObjectParameters(i);
				}
				else if (PreviewLabs.PlayerPrefs.GetInt(this.Perks[i].ConnectWithSave, 0) > 0)
				{
					gameObject = (Instantiate(this.Prefab) as GameObject);
					this.LastList[i] = gameObject.GetComponent<PerkObject>();
					this.SetObjectParameters(i);
				}
				else
				{
					gameObject = (Instantiate(this.PrefabLocked) as GameObject);
					this.LastList[i] = gameObject.GetComponent<PerkObject>();
					this.SetObjectParameters(i);
				}
				gameObject.transform.parent = this.Menus[i];
				gameObject.transform.localPosition = Vector3.zero;
				gameObject.transform.localRotation = Quaternion.identity;
				this.ScrollableEnd.position = gameObject.transform.position - Vector3.up * this.Distance;
			}
			else
			{
				GameObject gameObject2;
				if (string.IsNullOrEmpty(this.Perks[i].ConnectWithSave))
				{
					gameObject2 = (Instantiate(this.Prefab) as GameObject);
					this.LastList[i] = gameObject2.GetComponent<PerkObject>();
					this.SetObjectParameters(i);
				}
				else if (PreviewLabs.PlayerPrefs.GetInt(this.Perks[i].ConnectWithSave, 0) > 0)
				{
					gameObject2 = (Instantiate(this.Prefab) as GameObject);
					this.LastList[i] = gameObject2.GetComponent<PerkObject>();
					this.SetObjectParameters(i);
				}
				else
				{
					gameObject2 = (Instantiate(this.PrefabLocked) as GameObject);
					this.LastList[i] = gameObject2.GetComponent<PerkObject>();
					this.SetObjectParameters(i);
				}
				gameObject2.transform.parent = this.Menus[this.Menus.Length - 1];
				// Overflow rows continue the spacing below the last menu: with 3 menus and
				// Distance 1.558, row index 4 sits 2 * 1.558 = 3.116 units beneath it.
				gameObject2.transform.localPosition = Vector3.zero - Vector3.up * this.Distance * (float)(i + 1 - this.Menus.Length);
				gameObject2.transform.localRotation = Quaternion.identity;
				this.Scroll.Pivot.localPosition = Vector3.zero;
			}
			// This is reassigned on every pass, so the final value puts the scroll end Distance *
			// Perks.Length below the origin; 5 rows give -7.79.
			this.ScrollableEnd.localPosition = Vector3.up * -this.Distance * (float)this.Perks.Length;
			if (this.LastList[i].Left)
			{
				this.LastList[i].Left.HudCamera = this.MenuCamera;
				this.LastList[i].Left.UpdatePos();
			}
			if (this.LastList[i].Right)
			{
				this.LastList[i].Right.HudCamera = this.MenuCamera;
				this.LastList[i].Right.UpdatePos();
			}
			if (this.LastList[i].RightProp)
			{
				this.LastList[i].RightProp.HudCamera = this.MenuCamera;
				this.LastList[i].RightProp.UpdatePos();
			}
			if (this.LastList[i].Rights.Length > 0)
			{
				for (int j = 0; j < this.LastList[i].Rights.Length; j++)
				{
					this.LastList[i].Rights[j].HudCamera = this.MenuCamera;
					this.LastList[i].Rights[j].UpdatePos();
				}
			}
			this.LastList[i].UpdateSale();
			this.LastList[i].Icon.sprite = this.Perks[i].Icon;
			this.LastList[i].Name.text = this.Texts.Store[this.Texts.LangId].Texts[this.Perks[i].NameId];
			this.LastList[i].Desc.String = this.Texts.Store[this.Texts.LangId].Texts[this.Perks[i].DescId];
			this.LastList[i].Desc.UpdateText();
			if (this.LastList[i].Atention)
			{
				this.LastList[i].Atention.UpdateAtention(this.MainMenu.MenuMap.Story.MissionNeedPerk(i));
			}
			if (this.LastList[i].BuyButt)
			{
				// All three buttons share the entry's ButtonFunction string, and UpdatePerkList
				// later decides which of them is visible.
				this.LastList[i].BuyButt.Function = this.Perks[i].ButtonFunction;
			}
			if (this.LastList[i].FreeButt)
			{
				this.LastList[i].FreeButt.Function = this.Perks[i].ButtonFunction;
			}
			if (this.LastList[i].UnequipButt)
			{
				this.LastList[i].UnequipButt.Function = this.Perks[i].ButtonFunction;
			}
		}
		this.UpdatePerkList();
		this.Scroll.UpdateStart();
	}

	/// <summary>
	/// Fills the price fields of row id, which must already be stored in LastList. On the coin page
	/// the row reads Konfig.InAppsCoins at the same display index for amount, price and sale text.
	/// On the perk page, only rows with a buy button get a price, taken from MainMenu.Konfig
	/// through the entry's ConfigId.
	/// </summary>
	private void SetObjectParameters(int id)
	{
		if (this.Coins)
		{
			this.LastList[id].Amount.text = "+" + this.Konfig.InAppsCoins[id].Value + string.Empty;
			this.LastList[id].Price.text = this.Konfig.InAppsCoins[id].Price + string.Empty;
			if (this.LastList[id].Price.GetComponent<MaxTextSize>())
			{
				this.LastList[id].Price.GetComponent<MaxTextSize>().Resize();
			}
			this.LastList[id].SaleText = this.Konfig.InAppsCoins[id].SaleText;
			return;
		}
		if (this.LastList[id].BuyButt)
		{
			this.LastList[id].Price.text = string.Empty + this.MainMenu.Konfig.Perks[this.Perks[id].ConfigId].Price;
		}
	}

	/// <summary>
	/// Destroys every spawned row and clears LastList; a second call returns at the null check.
	/// </summary>
	private void Remove()
	{
		if (this.LastList == null)
		{
			return;
		}
		if (this.LastList.Length > 0)
		{
			for (int i = 0; i < this.LastList.Length; i++)
			{
				if (this.LastList[i] != null)
				{
					UnityEngine.Object.Destroy(this.LastList[i].gameObject);
				}
			}
		}
		this.LastList = null;
	}

	private void OnDisable()
	{
		this.Remove();
	}

	private void OnEnable()
	{
		this.Generate();
	}

	/// <summary>
	/// Sets each perk row's amount text and chooses which of the free, price and unequip objects is
	/// active, using the saved count under Save and the flag under Save + "_equip". Coin pages skip
	/// this. LastList must already have been built by Generate, with the same length as Perks.
	/// </summary>
	public void UpdatePerkList()
	{
		if (this.Coins)
		{
			return;
		}
		for (int i = 0; i < this.Perks.Length; i++)
		{
			int num = i;
			// Locked rows show store text 36 with '#' replaced by the value CheckWhenUnlock
			// returns for this slot's Unlocks entry.
			if (this.LastList[i].Locked)
			{
				this.LastList[i].Amount.text = this.LocText.Store[this.LocText.LangId].Texts[36].Replace("#", this.MainMenu.MenuMap.Story.CheckWhenUnlock(this.Unlocks[i]) + string.Empty);
			}
			else
			{
				if (PreviewLabs.PlayerPrefs.GetInt(this.Perks[num].Save + "_equip", 0) == 0)
				{
					if (PreviewLabs.PlayerPrefs.GetInt(this.Perks[num].Save, 0) > 0)
					{
						this.LastList[num].Amount.text = this.LocText.Store[this.LocText.LangId].Texts[35] + ": " + PreviewLabs.PlayerPrefs.GetInt(this.Perks[num].Save, 0);
						if (this.LastList[num].EquipFree)
						{
							this.LastList[num].EquipFree.SetActive(true);
						}
						if (this.LastList[num].EquipPrice)
						{
							this.LastList[num].EquipPrice.SetActive(false);
						}
						if (this.LastList[num].UnEquip)
						{
							this.LastList[num].UnEquip.SetActive(false);
						}
					}
					else
					{
						this.LastList[num].Amount.text = string.Empty;
						if (this.LastList[num].EquipFree)
						{
							this.LastList[num].EquipFree.SetActive(false);
						}
						if (this.LastList[num].EquipPrice)
						{
							this.LastList[num].EquipPrice.SetActive(true);
						}
						if (this.LastList[num].UnEquip)
						{
							this.LastList[num].UnEquip.SetActive(false);
						}
					}
				}
				else if (PreviewLabs.PlayerPrefs.GetInt(this.Perks[num].Save, 0) > 0)
				{
					// When the perk is equipped, the displayed count is the saved count minus one,
					// so 3 saved shows 2.
					this.LastList[num].Amount.text = this.LocText.Store[this.LocText.LangId].Texts[35] + ": " + (PreviewLabs.PlayerPrefs.GetInt(this.Perks[num].Save, 0) - 1);
					if (this.LastList[num].EquipFree)
					{
						this.LastList[num].EquipFree.SetActive(false);
					}
					if (this.LastList[num].EquipPrice)
					{
						this.LastList[num].EquipPrice.SetActive(false);
					}
					if (this.LastList[num].UnEquip)
					{
						this.LastList[num].UnEquip.SetActive(true);
					}
				}
				else
				{
					this.LastList[num].Amount.text = string.Empty;
					if (this.LastList[num].EquipFree)
					{
						this.LastList[num].EquipFree.SetActive(false);
					}
					if (this.LastList[num].EquipPrice)
					{
						this.LastList[num].EquipPrice.SetActive(false);
					}
					if (this.LastList[num].UnEquip)
					{
						this.LastList[num].UnEquip.SetActive(true);
					}
				}
				if (this.LastList[num].Atention)
				{
					// The attention marker appears only when the mission needs this perk and the
					// unequip object is inactive, which happens only on the unequipped branches
					// above.
					this.LastList[num].Atention.UpdateAtention(this.MainMenu.MenuMap.Story.MissionNeedPerk(num) && !this.LastList[num].UnEquip.activeSelf);
				}
			}
		}
	}

	public bool Coins;

	public TextConfig Texts;

	public Menu MainMenu;

	public GameObject Prefab;

	public GameObject PrefabLocked;

	public TextConfig LocText;

	public Config Konfig;

	public Transform[] Menus;

	public float Distance = 1.558f;

	public GenerateStorePage.StoreObj[] Perks;

	/// <summary>
	/// Spawned rows, indexed like Perks; this is null while the page is disabled.
	/// </summary>
	public PerkObject[] LastList;

	public Camera MenuCamera;

	public Transform ScrollableEnd;

	public ScrollableMenu Scroll;

	public StoryConfig.UnlockObjts[] Unlocks;

	/// <summary>
	/// A serialized store entry. Save holds the owned count and Save + "_equip" its equip flag,
	/// ConnectWithSave gates the locked prefab, ConfigId indexes Konfig.Perks, and NameId and
	/// DescId index the store texts.
	/// </summary>
	[Serializable]
	public class StoreObj
	{
		public string Save;

		public Sprite Icon;

		public int NameId;

		public int DescId;

		public string ButtonFunction;

		public int ConfigId;

		public string ConnectWithSave;
	}
}
