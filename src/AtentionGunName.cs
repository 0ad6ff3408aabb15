/*
 * Toggles the badge and puts it 0.16 right of the given x, keeping its y and z.
 */
using UnityEngine;

public class AtentionGunName : MonoBehaviour {
	
	public GameObject Atention;
	public void UpdateAtention(bool active, float PosX = 1) {
		Atention.SetActive(active);
		Atention.transform.localPosition = new Vector3(PosX+0.16f, Atention.transform.localPosition.y, Atention.transform.localPosition.z);
	}
}
