/*
 * Fades two glow sprites by Lerp, enabling this camera only while Lerp is above zero; depth 10
 * draws it after depth 1.
 */
using UnityEngine;

public class WhiteAdditiveGlow : MonoBehaviour {
	public SpriteRenderer Rend;
	public SpriteRenderer Rend2;
	public float Lerp;
	
	public void UpdateVsible(float lerpChange = 0) {
		Lerp = lerpChange;
		// The first alpha peaks at 0.1 at Lerp 0.5; the second sprite appears only above 0.85.
		Rend.color = new Color(Lerp, Lerp, Lerp, Mathf.Sin(Lerp * Mathf.PI)*0.1f);
		Rend2.color = new Color(1f, 1f, 1f, Mathf.SmoothStep(0f, 0.4f, (Lerp - 0.85f)/0.15f));
		
		if(Lerp > 0) {
			this.camera.enabled = true;	
		} else {
			this.camera.enabled = false;
		}
	}
	public void MoveToBack() {
		this.camera.depth = 1;	
	}
	public void MoveToFront() {
		this.camera.depth = 10;
	}
}
