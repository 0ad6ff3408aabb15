/*
 * Shows Obj on enable only when the menu's LastMenuId is -1, and hides it otherwise.
 */
using UnityEngine;

public class ShowByLastMenu : MonoBehaviour 
{
	public Menu MenuBeh;
	public GameObject Obj;
	
	void OnEnable()
	{
		if(MenuBeh.LastMenuId == -1)
			Obj.SetActive(true);
		else
			Obj.SetActive(false);
	}
}
