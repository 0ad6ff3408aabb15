/*
 * On enable, shows exactly one of three platform button sets: Amazon first, then Android,
 * otherwise the Apple one.
 */
using UnityEngine;

public class ShowGamecenterButtons : MonoBehaviour 
{
	public GameObject Apple;
	public GameObject Gp;
	public GameObject Amazon;
	
	void OnEnable()
	{
		if(MassPack.IsDevicePlatformAmazon())
		{
			Apple.SetActive(false);
			Gp.SetActive(false);
			Amazon.SetActive(true);
		}
		else if(MassPack.IsDevicePlatformAndroid())
		{
			Apple.SetActive(false);
			Gp.SetActive(true);
			Amazon.SetActive(false);
		}
		else
		{
			Apple.SetActive(true);
			Gp.SetActive(false);
			Amazon.SetActive(false);
		}
	}
}
