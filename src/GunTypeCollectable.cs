/*
 * Stores a selection value and a gun type, and shows only the SelectedGfx entry at index id, which
 * must be in range.
 */
using UnityEngine;


using PreviewLabs;

public class GunTypeCollectable : MonoBehaviour {
	public int GunType = 0;
	
	public int Selected;
	public GameObject[] SelectedGfx;
	
	public void ChangeSelected(int id, int sel, int typ){
		Selected = sel;
		GunType = typ;
		
		foreach(var a in SelectedGfx){
			a.SetActive(false);
		}
		
		SelectedGfx[id].SetActive(true);
	}
}
