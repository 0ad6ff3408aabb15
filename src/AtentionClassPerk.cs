/*
 * Shows or hides the badge object; called without an argument, it hides it.
 */
using UnityEngine;

public class AtentionClassPerk : MonoBehaviour {

	public GameObject Atention;
	
	public void UpdateAtention(bool active = false) {
		Atention.SetActive(active);
	}
}
