/*
 * The badge follows Locker.AnyUnreadedPage on enable; WillBeActive gives the same answer without
 * touching the badge.
 */
using UnityEngine;

public class AtentionMenuLocker : MonoBehaviour {
	public GameObject Atention;
	public GenerateLocker Locker;
	void OnEnable() {
		UpdateAtention();
	}
	
	public void UpdateAtention() {
		Atention.SetActive(Locker.AnyUnreadedPage());
	}
	public bool WillBeActive() {
		return Locker.AnyUnreadedPage();	
	}
}
