/*
 * Scrolls Pivot vertically toward the target LerpPos.y: while dragging through UpdatePos the pivot
 * follows quickly, and after Free it keeps the last gap as a throw and is pulled back inside
 * MinMax. MinMax.y (0) is the top rest position and MinMax.x the furthest scroll, derived in
 * UpdateStart from how far End lies beyond EndPivot and never below 0. Reset sends it back to the
 * top at double speed.
 */
using UnityEngine;

public class ScrollableMenu : MonoBehaviour {

	public Transform Pivot;
	public Transform End;
	public Transform EndPivot;
	public Vector3 LerpPos;
	
	bool Hold;
	float Velocity;
	public Vector2 MinMax;
	
	float MoveSpeed = 9;
	
	void OnEnable () {
		UpdateStart();
	}
	
	public void UpdateStart()
	{
		MoveSpeed = 9;
		
		Pivot.localPosition = Vector3.zero;
		LerpPos = Vector3.zero;
		Velocity = 0;
		MinMax = new Vector2(End.localPosition.y - transform.InverseTransformPoint(EndPivot.position).y, 0);
		
		if(MinMax.x < 0)
			MinMax.x = 0;
	}
	
	void Update () {
		if(Hold)
		{
			Velocity = LerpPos.y - Pivot.localPosition.y;
			Pivot.localPosition = Vector3.Lerp(Pivot.localPosition, LerpPos, Time.deltaTime * 16);
		}
		else
		{
			Pivot.localPosition = Vector3.Lerp(Pivot.localPosition, LerpPos, Time.deltaTime * MoveSpeed);
			
			if(LerpPos.y < MinMax.y)
			{
				if(Mathf.Abs(LerpPos.y - MinMax.y) < 0.01f)
					LerpPos.y = MinMax.y;
				else
					LerpPos.y = Mathf.Lerp(LerpPos.y, MinMax.y, Time.deltaTime * 10);
			}
			else if(LerpPos.y > MinMax.x)
			{
				if(Mathf.Abs(LerpPos.y - MinMax.x) < 0.01f)
					LerpPos.y = MinMax.x;
					LerpPos.y = Mathf.Lerp(LerpPos.y, MinMax.x, Time.deltaTime * 10);
			}
		}
	}
	
	public void UpdatePos(float move)
	{	
		// Drag pixels become 12 units per screen height: 100 px on a 1200 px screen moves 1 unit.
		// Past a bound, movement is damped by the overshoot; 0.5 units past scales it by 0.8, and
		// 2.5 units past stops it.
		move /= Screen.height;
		move *= 12;
		
		Hold = true;
		
		if(LerpPos.y > MinMax.x)
			LerpPos.y += move * Mathf.Lerp(1,0, (LerpPos.y - MinMax.x) * 0.4f);
		else if(LerpPos.y < MinMax.y)
			LerpPos.y += move * Mathf.Lerp(1,0, (MinMax.y - LerpPos.y) * 0.4f);
		else 
			LerpPos.y += move;
	}
	
	public void Free()
	{
		Hold = false;
		// Velocity is the last held frame's gap between target and pivot, scaled by 1.6 into a
		// throw.
		LerpPos.y += Velocity * 1.6f;
	}
	
	public void ForceFree()
	{
		Hold = false;
	}
	
	public void Reset()
	{
		Hold = false;
		LerpPos.y = MinMax.y;
		MoveSpeed = 18;
	}
}
