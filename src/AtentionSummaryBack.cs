/*
 * On enable, shows the badge if the armoury or locker badge would show, or a daily reward is
 * pending.
 */
using UnityEngine;

public class AtentionSummaryBack : MonoBehaviour {
	public GameObject Atention;
	public AtentionMenuArmoury Armoury;
	public AtentionMenuLocker Locker;
	
	void OnEnable() {
		Atention.SetActive(Armoury.WillBeActive() || Locker.WillBeActive()
			|| PreviewLabs.PlayerPrefs.GetInt("DailyRevardActive", 0) > 0);
	}
}
