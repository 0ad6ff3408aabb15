/*
 * Shows the armoury badge when any category enabled here has a pending saved-preference condition.
 * It re-checks on enable and whenever the app regains focus, which also marks a new armoury
 * session for the upgrade check.
 */
using UnityEngine;

public class AtentionMenuArmoury : MonoBehaviour {
	public bool Products;
	public bool Guns;
	public bool GunUpgrade;
	public bool Skins;
	public bool SkinsUnussed;
	public bool Coins;
	public bool DailyRevard;
	public GameObject Atention;
	public Config Konfig;
	
	void OnEnable() {
		UpdateAtention();
	}
	
	public void UpdateAtention() {
		Atention.SetActive(WillBeActive());
	}
	
	/// <summary>
	/// &amp;&amp; binds tighter than ||, so each flag gates only its own clause; the upgrade clause
	/// needs an upgrade, enough coins and a new session together.
	/// </summary>
	public bool WillBeActive() {
		if(PreviewLabs.PlayerPrefs.GetInt("Aten_Products", 0) == 1 && Products
		|| PreviewLabs.PlayerPrefs.GetInt("Aten_Guns",0) == 1 && Guns 
			|| ((Konfig.AnyUpgradeAvaiable() 
			&& PreviewLabs.PlayerPrefs.GetInt("Coins", 0) >= Konfig.AttentionUpgradeYourGuns)
			&& PreviewLabs.PlayerPrefs.GetInt("NewArmorySesion", 0) > 0 && GunUpgrade)
			|| ((PreviewLabs.PlayerPrefs.GetInt("DailyRevardActive", 0) > 0) && DailyRevard)
			|| ((PreviewLabs.PlayerPrefs.GetInt("PlaysAfterSkinSelect", 0) >= Konfig.SkinShopInfoWhenUnussed) && SkinsUnussed)
			|| PreviewLabs.PlayerPrefs.GetInt("Aten_Coins",0) == 1 && Coins) {
			
			return true;
		}
		return false;
	}
	
	void OnApplicationFocus(bool focusStatus) {
		if(focusStatus) {
			PreviewLabs.PlayerPrefs.SetInt("NewArmorySesion", 1);
			UpdateAtention();
		}
	}
}
