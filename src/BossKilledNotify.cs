using UnityEngine;

/// <summary>
/// "Boss killed" popup shown over the summary.
/// </summary>
public class BossKilledNotify : MonoBehaviour {
	public void HideIfActive(){
		if(gameObject.activeSelf){
			gameObject.SetActive(false);
		}
	}
}
