/*
 * Animates four horizontal bars showing a gun's standard, golden and max stats as fractions of
 * MinValue..MaxValue. Each bar keeps an x start and a y target. ChangeGun turns old targets into
 * starts and tweens to new ones, while EnableThis snaps all bars to zero.
 */
using UnityEngine;

public class WeaponStatistics : MonoBehaviour {
	
	public Transform Golden;
	public Transform Standard;
	public Transform Max;
	public Transform Full;
	float Lerp;
	public float MinValue;
	public float MaxValue = 1.0f;
	public bool Inverted;
	Vector2 GoldenAnim = Vector2.zero;
	Vector2 StandardAnim = Vector2.zero;
	Vector2 MaxAnim = Vector2.zero;
	Vector2 FullAnim = Vector2.zero;
	
	public void EnableThis() {
		CancelInvoke();
		GoldenAnim.y=0;
		StandardAnim.y=0;
		MaxAnim.y=0;
		FullAnim.y=0;
		
		Golden.localScale = new Vector3(0,1,1);
		Standard.localScale = new Vector3(0,1,1);
		Max.localScale = new Vector3(0,1,1);
		Full.localScale = new Vector3(0,1,1);
	}
	
	void OnDisable () {
		CancelInvoke();
	}
	
	public void ChangeGun(float stand, float gold, float max, bool hideStandard = false) {
		CancelInvoke();
		// Starts are the previous targets, not the width currently shown, so an interrupted tween
		// restarts from where the last one was headed.
		GoldenAnim.x = GoldenAnim.y;
		StandardAnim.x = StandardAnim.y;
		MaxAnim.x = MaxAnim.y;
		FullAnim.x = FullAnim.y;
		
		// MaxValue must differ from MinValue. With range 0..10 and stand 4, the target is 0.4, or
		// 0.6 when Inverted. hideStandard moves the max fraction to Full.
		if(Inverted) {
			if(hideStandard) {
				StandardAnim.y = 0f;
				FullAnim.y = (MaxValue - max) / (MaxValue - MinValue);
			} else {
				StandardAnim.y = (MaxValue - stand) / (MaxValue - MinValue);
				FullAnim.y = 0f;
			}
			GoldenAnim.y = (MaxValue - gold) / (MaxValue - MinValue);
			MaxAnim.y = (MaxValue - max) / (MaxValue - MinValue);
		} else {
			if(hideStandard) {
				StandardAnim.y = 0f;
				FullAnim.y = (max - MinValue) / (MaxValue - MinValue);
			} else {
				StandardAnim.y = (stand - MinValue) / (MaxValue - MinValue);
				FullAnim.y = 0f;
			}
			GoldenAnim.y = (gold - MinValue) / (MaxValue - MinValue);
			MaxAnim.y = (max - MinValue) / (MaxValue - MinValue);
		}
		
		Lerp = 0;
		InvokeRepeating("Updating", 0.02f, 0.02f);
	}
	
	void Updating() {
		// Golden and Standard reach their targets after 25 ticks of 0.02 s; Max and Full, at 1.5
		// times the rate, get there after 17.
		Lerp += 0.04f;
		Vector3 scal = Vector3.one;
		scal.x = Mathf.Lerp(GoldenAnim.x, GoldenAnim.y, Mathf.SmoothStep(0,1,Lerp));
		scal.x = Mathf.Clamp01(scal.x);
		Golden.localScale = scal;
		scal.x = Mathf.Lerp(StandardAnim.x, StandardAnim.y, Mathf.SmoothStep(0,1,Lerp));
		scal.x = Mathf.Clamp01(scal.x);
		Standard.localScale = scal;
		scal.x = Mathf.Lerp(MaxAnim.x, MaxAnim.y, Mathf.SmoothStep(0,1,Lerp*1.5f));
		scal.x = Mathf.Clamp01(scal.x);
		Max.localScale = scal;
		scal.x = Mathf.Lerp(FullAnim.x, FullAnim.y, Mathf.SmoothStep(0,1,Lerp*1.5f));
		scal.x = Mathf.Clamp01(scal.x);
		Full.localScale = scal;
		
	}
}
