/*
 * On each enable, shows the free-coins object only when MassPack reports it available.
 */
using UnityEngine;

public class GenerateFreeCoinsMenu : MonoBehaviour {

	public GameObject tapjoyFreeCoins_;

	void  OnEnable ()
	{
		tapjoyFreeCoins_.SetActive( MassPack.IsTapjoyFreeCoinsAvailable() );
	}
	
	void OnDisable ()
	{
	}
}
