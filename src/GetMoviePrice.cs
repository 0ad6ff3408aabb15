/*
 * Shows "+" and Konfig.WatchMoviePrice in this object's TextMesh on each enable.
 */
using UnityEngine;

public class GetMoviePrice : MonoBehaviour
{
	private void OnEnable()
	{
		base.gameObject.GetComponent<TextMesh>().text = "+" + this.Konfig.WatchMoviePrice + string.Empty;
	}

	public Config Konfig;
}
