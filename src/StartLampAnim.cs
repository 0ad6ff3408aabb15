/*
 * Swings a lamp between two idle rotations and, after Hit, blends toward a faster wobble between
 * two hit rotations that later fades out. During BeginHit, LerpHit ramps to 1 while HitTimer eases
 * to zero. Afterwards LerpHit decays and HitTimer advances, driving the wobble phase. The glow
 * pivot faces the main camera each frame.
 */
using UnityEngine;

public class StartLampAnim : MonoBehaviour 
{
	public float LerpHit, HitTimer;
	public Vector3 Normal0Rotation, Normal1Rotation;
	public Vector3 Hit0Rotation, Hit1Rotation;
	public Transform GlowPivot, MainCam;
	bool BeginHit;
	
	void Update()
	{
		if (LerpHit > 0 || BeginHit) 
		{

			if (BeginHit)
			{
				LerpHit += Time.deltaTime * 6;
				
				if(HitTimer > 0)
				{
					HitTimer -= Time.deltaTime * 20;
					if(HitTimer < 0){HitTimer = 0;}
				}

				if(HitTimer < 0)
				{
					HitTimer += Time.deltaTime* 20;
					if(HitTimer > 0){HitTimer = 0;}
				}

				LerpHit = Mathf.Clamp01(LerpHit);

				if( LerpHit >= 1  && HitTimer == 0)
				{
					LerpHit = 1;
					BeginHit = false;
				}

			}
			else
			{
				LerpHit -= Time.deltaTime * Mathf.Lerp(0.01f, 0.2f, LerpHit);
				HitTimer += Time.deltaTime* Mathf.Lerp(3f,6f, LerpHit);
			}


			transform.rotation = Quaternion.Lerp(
				Quaternion.Lerp(Quaternion.Euler(Normal0Rotation), Quaternion.Euler(Normal1Rotation),
								Mathf.Sin(Time.time * 1.2f) * 0.5f + 0.5f),


			               Quaternion.Lerp(Quaternion.Euler(Hit0Rotation), Quaternion.Euler(Hit1Rotation),
		                               Mathf.Cos(HitTimer)* 0.5f + 0.5f),
		             		Mathf.SmoothStep(0,1, LerpHit));

		} 
		
		else 
		{
			transform.rotation = Quaternion.Lerp(Quaternion.Euler(Normal0Rotation), 
			                       Quaternion.Euler(Normal1Rotation),
			                       Mathf.Sin (Time.time * 1.2f) * 0.5f + 0.5f);
		}
		
		GlowPivot.rotation = Quaternion.LookRotation(MainCam.position - GlowPivot.position, Vector3.up);
		
		
	}
	
	public void Hit()
	{
		BeginHit = true;
		// Wraps the phase into [-π, π) so the ease toward zero takes the short way; for example,
		// 7.0 becomes about 0.72.
		HitTimer = HitTimer % (2 *Mathf.PI);
		if (HitTimer >= Mathf.PI) 
		{
			HitTimer -= 2 *Mathf.PI;
		}
	}
}
