using UnityEngine;

/// <summary>
/// Cubic Bezier curve through four marker transforms that a chasing enemy follows around a corner.
/// </summary>
public class TurnBezierPath : MonoBehaviour {
	public Transform[] Points = new Transform[4];
	/// <summary>
	/// Speeds at the start and at the end of the curve; the walker speeds up or slows down linearly
	/// between them.
	/// </summary>
	public float StartSpeed = 1f;
	public float EndSpeed = 1f;

	/// <summary>
	/// Heading in degrees around Y of the last point asked for, relative to the curve's start
	/// direction.
	/// </summary>
	[HideInInspector]
	public float ObjectRotation;

	public Vector3 GetBezierPoint(float t){
		t = Mathf.Clamp01(t);
		float u = 1f-t;
		Vector3 p0 = Points[0].position, p1 = Points[1].position, p2 = Points[2].position, p3 = Points[3].position;
		Vector3 tangent = 3f*u*u*(p1-p0) + 6f*u*t*(p2-p1) + 3f*t*t*(p3-p2);
		Vector3 start = p1-p0;
		tangent.y = 0;
		start.y = 0;
		if(tangent.sqrMagnitude > 0 && start.sqrMagnitude > 0){
			float angle = Vector3.Angle(start, tangent);
			ObjectRotation = Vector3.Cross(start, tangent).y < 0 ? -angle : angle;
		}
		return u*u*u*p0 + 3f*u*u*t*p1 + 3f*u*t*t*p2 + t*t*t*p3;
	}

	/// <summary>
	/// Turns time progress 0..1 into path progress 0..1 for a speed going from StartSpeed to
	/// EndSpeed. Example: speeds 1 and 3 at half time give 0.375 of the path.
	/// </summary>
	public float GetLerpBasedOnSpeeds(float t){
		t = Mathf.Clamp01(t);
		float average = (StartSpeed+EndSpeed)*0.5f;
		if(average <= 0){
			return t;
		}
		return (StartSpeed*t + (EndSpeed-StartSpeed)*t*t*0.5f)/average;
	}
}
