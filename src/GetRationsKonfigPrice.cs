/*
 * Shows "+" and Konfig.RationsInCollectable in this object's TextMesh on each enable.
 */
using UnityEngine;

public class GetRationsKonfigPrice : MonoBehaviour
{
	private void OnEnable()
	{
		base.gameObject.GetComponent<TextMesh>().text = "+" + this.Konfig.RationsInCollectable + string.Empty;
	}

	public Config Konfig;
}
