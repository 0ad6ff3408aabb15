/*
 * Drives an armoury carousel in which each gun holder slides to an x offset set by its sorting
 * distance from the selected gun, and spins in place. Two indexes run side by side: SelectedGun is
 * the sorting position used for layout, pagination and the arrow buttons, while SelectedConfigGun
 * is the matching Konfig.Guns index used for saves, texts, materials and statistics. OnEnable
 * rebuilds the new-gun flags, snaps the holders into place and opens position 0. ChangeGunPage
 * then refreshes the lock state, level text, prices and the four statistic bars on every move.
 */
using System;
using PreviewLabs;
using UnityEngine;

public class GunsList : MonoBehaviour
{
	/// <summary>
	/// A gun is flagged as new when its gun key holds exactly 1, and ChangeGunPage writes 2 once
	/// the gun is viewed. Index 0, and any index past 5, is never flagged.
	/// </summary>
	private void OnEnable()
	{
		MassPackCorridorActions.GenerateGunsList(this);
		this.GunAten = new bool[this.Konfig.Guns.Length];
		for (int i = 0; i < this.GunAten.Length; i++)
		{
			if (i == 0)
			{
				this.GunAten[i] = false;
			}
			else if (i == 1 && PreviewLabs.PlayerPrefs.GetInt("Gun_Desert", 0) == 1)
			{
				this.GunAten[i] = true;
			}
			else if (i == 2 && PreviewLabs.PlayerPrefs.GetInt("Gun_Revolver", 0) == 1)
			{
				this.GunAten[i] = true;
			}
			else if (i == 3 && PreviewLabs.PlayerPrefs.GetInt("Gun_Pump", 0) == 1)
			{
				this.GunAten[i] = true;
			}
			else if (i == 4 && PreviewLabs.PlayerPrefs.GetInt("Gun_Obrzyn", 0) == 1)
			{
				this.GunAten[i] = true;
			}
			else if (i == 5 && PreviewLabs.PlayerPrefs.GetInt("Gun_SMG", 0) == 1)
			{
				this.GunAten[i] = true;
			}
		}
		this.WpnDmg.EnableThis();
		this.WpnSpeed.EnableThis();
		this.WpnRange.EnableThis();
		this.WpnBullets.EnableThis();
		// Holders are snapped by raw index around the SelectedGun left from the previous visit,
		// before it is reset to 0 below; Update then eases them into sorting order.
		for (int j = 0; j < this.GunHolds.Length; j++)
		{
			if (j < this.SelectedGun)
			{
				this.GunHolds[j].localPosition = Vector3.right * -10f;
			}
			else if (j > this.SelectedGun)
			{
				this.GunHolds[j].localPosition = Vector3.right * 10f;
			}
			else
			{
				this.GunHolds[j].localPosition = Vector3.zero;
			}
			// Gun 0 always shows its real material; the others do only when their ConnectWithSave
			// key holds a positive value.
			if (PreviewLabs.PlayerPrefs.GetInt(this.ConnectWithSave[j], 0) > 0 || j == 0)
			{
				this.GunRenderers[j].sharedMaterial = this.GunMats[j];
			}
			else
			{
				this.GunRenderers[j].sharedMaterial = this.LockedMaterial;
			}
			this.GunHolds[j].localRotation = Quaternion.identity;
		}
		this.SelectedGun = 0;
		this.Page.ChangePage(0);
		// A relative step of 0 from position 0 lands inside the range, so opening the list also
		// plays menu sound 4.
		this.ChangeGunPage(0, false);
	}

	/// <summary>
	/// Each frame, finds the config gun at sorting position i (falling back to i when none matches)
	/// and eases its holder toward x = 10 * (i - SelectedGun). With SelectedGun 1, the gun at
	/// position 3 heads for x = 20. At 60 fps the factor deltaTime * 6 closes about 10% of the gap
	/// per frame.
	/// </summary>
	private void Update()
	{
		for (int i = 0; i < this.GunHolds.Length; i++)
		{
			int num = i;
			for (int j = 0; j < this.GunHolds.Length; j++)
			{
				if (this.Konfig.Guns[j].SortingId == i)
				{
					num = j;
					break;
				}
			}
			if (i < this.SelectedGun)
			{
				this.GunHolds[num].localPosition = Vector3.Lerp(this.GunHolds[num].localPosition, Vector3.right * 10f * (float)(i - this.SelectedGun), Time.deltaTime * 6f);
			}
			else if (i > this.SelectedGun)
			{
				this.GunHolds[num].localPosition = Vector3.Lerp(this.GunHolds[num].localPosition, Vector3.right * 10f * (float)(i - this.SelectedGun), Time.deltaTime * 6f);
			}
			else
			{
				this.GunHolds[num].localPosition = Vector3.Lerp(this.GunHolds[num].localPosition, Vector3.zero, Time.deltaTime * 6f);
			}
			this.GunHolds[num].RotateAround(this.GunHolds[num].position, Vector3.up, 40f * Time.deltaTime);
		}
	}

	/// <summary>
	/// Maps a sorting position to a Konfig.Guns index by SortingId, searching only the first
	/// GunHolds.Length guns and returning id unchanged when none matches.
	/// </summary>
	private int KonfigGunForId(int id)
	{
		int result = id;
		for (int i = 0; i < this.GunHolds.Length; i++)
		{
			if (this.Konfig.Guns[i].SortingId == id)
			{
				result = i;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// With force set, id is an absolute sorting position. Otherwise it is a step added to
	/// SelectedGun and clamped to the holder range, and the menu sound plays only when no clamping
	/// was needed.
	/// </summary>
	public void ChangeGunPage(int id, bool force = false)
	{
		bool flag = false;
		if (force)
		{
			this.SelectedGun = id;
		}
		else
		{
			this.SelectedGun += id;
			if (this.SelectedGun < 0)
			{
				this.SelectedGun = 0;
			}
			else if (this.SelectedGun >= this.GunHolds.Length)
			{
				this.SelectedGun = this.GunHolds.Length - 1;
			}
			else
			{
				this.MenuBeh.Player.SFXManager.PlayMenu(4, 0f);
			}
		}
		this.SelectedConfigGun = this.SelectedGun;
		for (int i = 0; i < this.GunHolds.Length; i++)
		{
			if (this.Konfig.Guns[i].SortingId == this.SelectedGun)
			{
				this.SelectedConfigGun = i;
				break;
			}
		}
		if (string.IsNullOrEmpty(this.ConnectWithSave[this.SelectedConfigGun]))
		{
			this.Unlock.SetActive(true);
			this.Locked.SetActive(false);
		}
		else if (PreviewLabs.PlayerPrefs.GetInt(this.ConnectWithSave[this.SelectedConfigGun], 0) > 0)
		{
			// Viewing an unlocked gun rewrites its ConnectWithSave key to 2. The lock checks here
			// only test for a positive value, so the gun stays unlocked.
			PreviewLabs.PlayerPrefs.SetInt(this.ConnectWithSave[this.SelectedConfigGun], 2);
			this.Unlock.SetActive(true);
			this.Locked.SetActive(false);
		}
		else
		{
			this.Unlock.SetActive(false);
			this.Locked.SetActive(true);
			this.LockedText.String = this.Texts.Store[this.Texts.LangId].Texts[101].Replace("#", string.Empty + this.Story.CheckWhenUnlock(this.Unlocks[this.SelectedConfigGun]));
			this.LockedText.UpdateText();
		}
		this.Name.text = this.Texts.Store[this.Texts.LangId].Texts[55 + this.SelectedConfigGun];
		this.Atention.UpdateAtention(this.GunAten[this.SelectedConfigGun], this.Name.renderer.bounds.size.x / 2f);
		// Viewing a flagged gun clears its flag and writes 2 to its gun key. Aten_Guns is then
		// recomputed: 1 if any gun is still flagged, otherwise 0.
		if (this.GunAten[this.SelectedConfigGun])
		{
			this.GunAten[this.SelectedConfigGun] = false;
			if (this.SelectedConfigGun == 1)
			{
				PreviewLabs.PlayerPrefs.SetInt("Gun_Desert", 2);
			}
			if (this.SelectedConfigGun == 2)
			{
				PreviewLabs.PlayerPrefs.SetInt("Gun_Revolver", 2);
			}
			if (this.SelectedConfigGun == 3)
			{
				PreviewLabs.PlayerPrefs.SetInt("Gun_Pump", 2);
			}
			if (this.SelectedConfigGun == 4)
			{
				PreviewLabs.PlayerPrefs.SetInt("Gun_Obrzyn", 2);
			}
			if (this.SelectedConfigGun == 5)
			{
				PreviewLabs.PlayerPrefs.SetInt("Gun_SMG", 2);
			}
			PreviewLabs.PlayerPrefs.SetInt("Aten_Guns", 0);
			for (int j = 0; j < this.GunAten.Length; j++)
			{
				if (this.GunAten[j])
				{
					PreviewLabs.PlayerPrefs.SetInt("Aten_Guns", 1);
					break;
				}
				PreviewLabs.PlayerPrefs.SetInt("Aten_Guns", 0);
			}
		}
		else
		{
			PreviewLabs.PlayerPrefs.SetInt("Aten_Guns", 0);
		}
		this.Page.ChangePage(this.SelectedGun);
		if (this.SelectedGun <= 0)
		{
			this.PrevGunButton.SetActive(false);
			this.NextGunButton.SetActive(true);
		}
		else if (this.SelectedGun >= this.GunHolds.Length - 1)
		{
			this.PrevGunButton.SetActive(true);
			this.NextGunButton.SetActive(false);
		}
		else
		{
			this.PrevGunButton.SetActive(true);
			this.NextGunButton.SetActive(true);
		}
		this.NextGunButtonAtention.SetActive(false);
		// An arrow's marker lights when any flagged gun lies after (or before) the current sorting
		// position; positions are mapped to config indexes to read GunAten.
		for (int k = 0; k < this.GunAten.Length; k++)
		{
			if (k > this.SelectedGun && this.GunAten[this.KonfigGunForId(k)])
			{
				this.NextGunButtonAtention.SetActive(true);
				break;
			}
		}
		this.PrevGunButtonAtention.SetActive(false);
		for (int l = 0; l < this.GunAten.Length; l++)
		{
			if (l < this.SelectedGun && this.GunAten[this.KonfigGunForId(l)])
			{
				this.PrevGunButtonAtention.SetActive(true);
				break;
			}
		}
		// The saved level is capped at Upgrade_Count, which marks the gun as maxed. Below the cap,
		// the text counts one-based over Upgrade_Count + 1 levels, so level 2 of 4 shows "3 / 5".
		int num = PreviewLabs.PlayerPrefs.GetInt("GunLevel" + this.SelectedConfigGun, 0);
		int num2 = this.Konfig.Guns[this.SelectedConfigGun].Upgrade_Count;
		if (num >= num2)
		{
			num = num2;
			flag = true;
			this.LevelDesc.text = this.Texts.Store[this.Texts.LangId].Texts[65];
		}
		else
		{
			this.LevelDesc.text = num + 1 + " / " + (num2 + 1);
		}
		if (PreviewLabs.PlayerPrefs.GetInt(this.ConnectWithSave[this.SelectedConfigGun], 0) > 0 || this.SelectedConfigGun == 0)
		{
			this.GunRenderers[this.SelectedConfigGun].sharedMaterial = this.GunMats[this.SelectedConfigGun];
			if (num == num2)
			{
				// SetTexture changes the shared GunMats material, so every renderer using it
				// switches between the gold and standard matcap.
				this.GunMats[this.SelectedConfigGun].SetTexture("_MatCap", this.GoldTexture);
			}
			else
			{
				this.GunMats[this.SelectedConfigGun].SetTexture("_MatCap", this.StandardTexture);
			}
			this.UpgradePrice.text = this.Konfig.NextUpgradePrice(this.SelectedConfigGun) + string.Empty;
		}
		else
		{
			this.GunRenderers[this.SelectedConfigGun].sharedMaterial = this.LockedMaterial;
		}
		this.FullPrice.text = this.Konfig.FullUpgradePrice(this.SelectedConfigGun);
		this.FullPrice.GetComponent<MaxTextSize>().Resize();
		// Each bar receives the value at the current level, at the next level and at the cap; the
		// damage bar shows damage multiplied by range.
		this.WpnDmg.ChangeGun(this.Konfig.GunDmg(this.SelectedConfigGun, num) * this.Konfig.GunRange(this.SelectedConfigGun, num), this.Konfig.GunDmg(this.SelectedConfigGun, num + 1) * this.Konfig.GunRange(this.SelectedConfigGun, num + 1), this.Konfig.GunDmg(this.SelectedConfigGun, num2) * this.Konfig.GunRange(this.SelectedConfigGun, num2), flag);
		if (this.SelectedConfigGun == 3 || this.SelectedConfigGun == 4)
		{
			// Guns 3 and 4 scale speed by Bullets / (ReloadAfter * 2) in floating point; for
			// example, 8 bullets reloading after 2 give a factor of 2.
			float @float = (float)this.Konfig.Guns[this.SelectedConfigGun].Bullets / (float)(this.Konfig.Guns[this.SelectedConfigGun].ReloadAfter * 2);
			this.WpnSpeed.ChangeGun(this.Konfig.GunSpeed(this.SelectedConfigGun, num) * @float, this.Konfig.GunSpeed(this.SelectedConfigGun, num + 1) * @float, this.Konfig.GunSpeed(this.SelectedConfigGun, num2) * @float, flag);
		}
		else
		{
			this.WpnSpeed.ChangeGun(this.Konfig.GunSpeed(this.SelectedConfigGun, num), this.Konfig.GunSpeed(this.SelectedConfigGun, num + 1), this.Konfig.GunSpeed(this.SelectedConfigGun, num2), flag);
		}
		this.WpnRange.ChangeGun(this.Konfig.GunHeadshoot(this.SelectedConfigGun, num), this.Konfig.GunHeadshoot(this.SelectedConfigGun, num + 1), this.Konfig.GunHeadshoot(this.SelectedConfigGun, num2), flag);
		this.WpnBullets.ChangeGun(this.Konfig.GunBullets(this.SelectedConfigGun, num), this.Konfig.GunBullets(this.SelectedConfigGun, num + 1), this.Konfig.GunBullets(this.SelectedConfigGun, num2), flag);
		if (flag)
		{
			this.Unlock.SetActive(false);
		}
		else if (!this.Locked.activeSelf)
		{
			this.Unlock.SetActive(true);
		}
	}

	public TextConfig Texts;

	public Config Konfig;

	public StoryConfig Story;

	public TextMesh Name;

	public Transform[] GunHolds;

	public int SelectedGun;

	public Pagination Page;

	public Menu MenuBeh;

	public string[] ConnectWithSave;

	public StoryConfig.UnlockObjts[] Unlocks;

	public GameObject Unlock;

	public GameObject Locked;

	public TextLines LockedText;

	public int[] UnlockInClass;

	public WeaponStatistics WpnDmg;

	public WeaponStatistics WpnSpeed;

	public WeaponStatistics WpnRange;

	public WeaponStatistics WpnBullets;

	public Renderer[] GunRenderers;

	public Material[] GunMats;

	public Texture GoldTexture;

	public Texture StandardTexture;

	public Material LockedMaterial;

	public bool[] GunAten;

	public AtentionGunName Atention;

	public AtentionMenuArmoury AtentionUpgrade;

	public TextMesh LevelDesc;

	public TextMesh UpgradePrice;

	public TextMesh FullPrice;

	public int SelectedConfigGun;

	public GameObject PrevGunButton;

	public GameObject NextGunButton;

	public GameObject PrevGunButtonAtention;

	public GameObject NextGunButtonAtention;
}
