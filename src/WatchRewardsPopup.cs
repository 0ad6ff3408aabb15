/*
 * Lays out a rewards popup. Each reward with a positive count is shown with an "x" count label,
 * the background height is set from how many are shown, and shown icons are placed in a two-column
 * grid below PivotTop. Rewards take grid slots in a fixed order, rations first and second chance
 * last, so the layout depends only on which counts are positive.
 */
using UnityEngine;

public class WatchRewardsPopup : MonoBehaviour {

	const float Size = 1.1f;
	const float Pading = 1.1f;
	const float Left = -1.62f;
	const float Right = 0.85f;
	const string num = "x";
	public MenuBar Bg;
	public Transform PivotTop;
	public Transform PivotBottom;
	public Transform RationsObj;
	public Transform StartWithGunObj;
	public Transform TripMineObj;
	public Transform MoreAmmoObj;
	public Transform HeadstartObj;
	public Transform AccuracyObj;
	public Transform SecoundChanceObj;
	
	public TextMesh RationsCount;
	public TextMesh StartWithGunCount;
	public TextMesh TripMineCount;
	public TextMesh MoreAmmoCount;
	public TextMesh HeadstartCount;
	public TextMesh AccuracyCount;
	public TextMesh SecoundChanceCount;
	
	void OnEnable() {
		
	}
	public void GenerateRewards(int rations=0, int StartWithGun=0, int TripMine=0, int MoreAmmo=0, int Headstart=0, int Accuracy=0, int SecoundChance=0)
	{
		int elementCount = 0;
		//Rations
		RationsObj.gameObject.SetActive(rations>0);
		// Hidden rewards still get their label, such as "x0".
		if(rations > 0) { elementCount++;}
		RationsCount.text  = num + rations;
		
		//SWG
		StartWithGunObj.gameObject.SetActive(StartWithGun>0);
		if(StartWithGun > 0) { elementCount++;}
		StartWithGunCount.text  = num + StartWithGun;
		
		//TM
		TripMineObj.gameObject.SetActive(TripMine>0);
		if(TripMine > 0) { elementCount++;}
		TripMineCount.text  = num + TripMine;
		
		//MoreAmmo
		MoreAmmoObj.gameObject.SetActive(MoreAmmo>0);
		if(MoreAmmo > 0) { elementCount++;}
		MoreAmmoCount.text  = num + MoreAmmo;
		
		//Headstart
		HeadstartObj.gameObject.SetActive(Headstart>0);
		if(Headstart > 0) { elementCount++;}
		HeadstartCount.text  = num + Headstart;
		
		//Accuracy
		AccuracyObj.gameObject.SetActive(Accuracy>0);
		if(Accuracy > 0) { elementCount++;}
		AccuracyCount.text  = num + Accuracy;
		
		//SecoundChance
		SecoundChanceObj.gameObject.SetActive(SecoundChance>0);
		if(SecoundChance > 0) { elementCount++;}
		SecoundChanceCount.text  = num + SecoundChance;
		
		// Each row of two icons adds 1.1 to the height: one or two rewards give 2.6, three or four
		// give 3.7, and seven give 5.9.
		if(elementCount <= 2) {
			Bg.Height = 2.6f;
		} else if(elementCount <=4) {
			Bg.Height = 3.7f;
		} else if(elementCount <=6) {
			Bg.Height = 4.8f;
		} else if(elementCount <=8) {
			Bg.Height = 5.9f;	
		}
		
		Bg.UpdateSize();
		// Icons are placed after the resize, reading the pivot positions at that point;
		// currentElem counts only shown rewards, so the slots stay packed.
		int currentElem = 0;
		
		if(rations > 0) {
			RationsObj.position = GetIconHeight(elementCount, currentElem);
			currentElem++;
		}
		if(StartWithGun > 0) {
			StartWithGunObj.position  = GetIconHeight(elementCount, currentElem);
			currentElem++;
		}
		if(TripMine > 0) {
			TripMineObj.position  = GetIconHeight(elementCount, currentElem);
			currentElem++;
		}
		if(MoreAmmo > 0) {
			MoreAmmoObj.position  = GetIconHeight(elementCount, currentElem);
			currentElem++;
		}
		if(Headstart > 0) {
			HeadstartObj.position  = GetIconHeight(elementCount, currentElem);
			currentElem++;
		}
		if(Accuracy > 0) {
			AccuracyObj.position  = GetIconHeight(elementCount, currentElem);
			currentElem++;
		}
		if(SecoundChance > 0) {
			SecoundChanceObj.position  = GetIconHeight(elementCount, currentElem);
			currentElem++;
		}
		
	}
	
	/// <summary>
	/// Slot ids fill left then right, row by row: row id/2 sits Size lower per row, with even ids
	/// at Left and odd ids at Right from this object's x. With rations, trip mine and accuracy
	/// shown, they take slots 0, 1 and 2: top-left, top-right, and left 1.1 below the top.
	/// </summary>
	Vector3 GetIconHeight(int count, int id)
	{
		float topY = PivotTop.position.y;
		float bottomY = PivotBottom.position.y;
		
		float YPosition = topY;
		
		if(id == 2 || id == 3) {
			YPosition -= Size;
		}
		if(id == 4 || id == 5) {
			YPosition -= Size * 2;
		}
		if(id == 6 || id == 7) {
			YPosition -= Size * 3;
		}
		
		if(id == 0 || id == 2 || id == 4
		   || id == 6 || id == 8) {
			return new Vector3(Left + this.transform.position.x, YPosition, 0);
		} else {
			return new Vector3(Right + this.transform.position.x, YPosition, 0);	
		}
	}
}
