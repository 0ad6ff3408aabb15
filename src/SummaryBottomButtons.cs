/*
 * Slides the object up from 1.95 units below to rest when enabled.
 */
using UnityEngine;

public class SummaryBottomButtons : MonoBehaviour {

	float Lerp;
	// Use this for initialization
	void OnEnable () {
		CancelInvoke();
		Lerp = 0;
		transform.localPosition = Vector3.down * 1.95f;
		InvokeRepeating("Animate", 0.016f, 0.016f);
	}
	void OnDisable() {
		CancelInvoke();
	}
	
	void Animate() {
		// At 0.08 per 0.016 s tick, the slide ends after 13 ticks.
		Lerp += 0.08f;
		transform.localPosition = Vector3.down * Mathf.SmoothStep(1.95f, 0f, Lerp);
		
		if(Lerp >= 1) { CancelInvoke(); }
	}
}
