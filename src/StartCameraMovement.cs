/*
 * Gives the camera an idle sway relative to the local rotation captured in Awake. Random target
 * angles are eased toward in two stages, DestRot and then FinalRot, and device tilt is layered on
 * top. Once FinalRot is within 0.05 degrees of its goal, a new target within ±rand per axis is
 * drawn.
 */
using UnityEngine;

public class StartCameraMovement : MonoBehaviour 
{
	Quaternion FinalRot, StartRot;
	public Vector3 DestRot, DestRotLerp;
	Vector3 AccRot;

	public float timer, angle, rand;
	public TextMesh DebugText;


	void Awake ()
	{
		StartRot = transform.localRotation;
		AccRot = new Vector3 (Input.acceleration.y * 4, Input.acceleration.x * -4, 0);
	}

	void Update()
	{
		AccRot = Vector3.Lerp (AccRot, new Vector3 (Input.acceleration.y * -4 - 2, Mathf.Clamp(Input.acceleration.x * -8,-5,5), 0), 
		                       Time.deltaTime * 2);

		DestRot = Vector3.Lerp (DestRot, 
		                        DestRotLerp, 
		                               Time.deltaTime * 1 * Mathf.Lerp(2, 0.3f, Mathf.Abs((DestRotLerp - DestRot).magnitude / 5)));
	
		
		angle = Quaternion.Angle (FinalRot, StartRot * Quaternion.Euler(DestRot));
		// The step shrinks as the gap widens: the factor is 1.5 at 0 degrees and 0.02 at 3 degrees
		// or more.
		FinalRot = Quaternion.Lerp(FinalRot, 
		                         StartRot * Quaternion.Euler(DestRot), 
		                               Mathf.Clamp(Time.deltaTime ,0.002f, 1.5f) * 1.8f * Mathf.Lerp(1.5f, 0.02f, angle / 3));


		transform.localRotation = FinalRot * Quaternion.Euler(AccRot);

		
		if (angle < 0.05f) 
		{
			DestRotLerp = new Vector3(Random.Range(-rand, rand), 
			                          Random.Range(-rand, rand),
			                          Random.Range(-rand, rand));
		}
	}
}
