/*
 * Shakes the object around its local origin after Quake is called, fading the shake out and then
 * disabling itself.
 */
using UnityEngine;

public class SummaryQuake : MonoBehaviour {

	float Dist = 0.05f;
	public float Lerp;
	public Vector2 QuakePrevValues;
	public Vector2 QuakeNextValues;
	public float QuakeLerp;
	
	void Update () {
		Vector3 ToPos = Vector3.zero;
		
		// Random targets within ±0.05 x and ±0.025 y are replaced about every 1/60 s. Meanwhile
		// Lerp drops from 1 at 3.5 per second, ending the shake after about 0.29 s.
		QuakeLerp += Time.deltaTime*60;
		ToPos.x = Mathf.Lerp(QuakePrevValues.x, QuakeNextValues.x, Mathf.SmoothStep(0,1,QuakeLerp));
		ToPos.y = Mathf.Lerp(QuakePrevValues.y, QuakeNextValues.y, Mathf.SmoothStep(0,1,QuakeLerp));
		if(QuakeLerp >= 1) {
			
			QuakeLerp=0;
			QuakePrevValues = QuakeNextValues;
			QuakeNextValues.x = Random.Range(-Dist, Dist);
			QuakeNextValues.y = Random.Range(-Dist, Dist) * 0.5f;
		}
		Lerp-=Time.deltaTime*3.5f;
		
		this.transform.localPosition = Vector3.Lerp(Vector3.zero, ToPos, Lerp);
		
		if(Lerp <= 0) {
			this.enabled = false;
		}
	}
	
	public void Quake() {
		Lerp = 1;
		QuakeLerp=0;
		QuakePrevValues = QuakeNextValues;
		QuakeNextValues.x = Random.Range(-Dist, Dist);
		QuakeNextValues.y = Random.Range(-Dist, Dist) * 0.5f;
		this.enabled = true;
	}
}
