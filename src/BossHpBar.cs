using UnityEngine;

/// <summary>
/// HUD bar with the icon of the boss being fought and its remaining hit points.
/// </summary>
public class BossHpBar : MonoBehaviour {
	/// <summary>
	/// One icon per boss id: 0 lunch lady, 1 baseball team.
	/// </summary>
	public GameObject[] BossIcons;
	/// <summary>
	/// Scaled along x from 0 (dead) to 1 (full).
	/// </summary>
	public Transform Fill;

	public void ShowBoss(int id){
		gameObject.SetActive(true);
		for(int i=0;i<BossIcons.Length;i++){
			BossIcons[i].SetActive(i == id);
		}
		UpdateHp(1f);
	}

	public void UpdateHp(float hp){
		Fill.localScale = new Vector3(Mathf.Clamp01(hp), 1f, 1f);
	}

	public void Hide(){
		gameObject.SetActive(false);
	}
}
