/*
 * Turns touches seen through this object's camera into button presses and, when Swipe is set, into
 * menu swipes. A starting touch raycasts up to 100 units, releases any held button without firing,
 * and sends OnTouchDown to the collider hit. An ending touch fires the held MenuButton only if it
 * lands on that same button. With Swipe, one finger is tracked by fingerId. Once it moves more
 * than 25 pixels, it sends one swipe direction, streams per-frame deltas to MenuBeh.MoveSwipe and
 * cancels the held button.
 */
using UnityEngine;

public class OnTouchEvent : MonoBehaviour
{
	public Menu MenuBeh;
	
	public bool Swipe;
	private Vector2 SwipeBegin;
	private float touchHoldTimer;
	
	/// <summary>
	/// −1 means no finger is being tracked for swiping.
	/// </summary>
	private int HudFingerID = -1;
	
	public MenuButton LastButt;
	
	public bool Moveing;
	private Vector2 LastMove;
	
	private void Update()
	{
		if (camera.enabled == false)
			return;
		
		// Input is skipped only when MenuBeh is set and its HUD reports IgnoreInputAtStart.
		if (MenuBeh && MenuBeh.Player.HUD.IgnoreInputAtStart)
			return;
		
		if (Input.touchCount == 0)
		{
			return;
		}

		foreach (Touch TO in Input.touches)
		{
			if (TO.phase == TouchPhase.Began)
			{
				Vector3 CastPos = new Vector3(TO.position.x, TO.position.y, 0.0f);
				Ray ray = camera.ScreenPointToRay(CastPos);
				RaycastHit hit;
				
				if (Physics.Raycast(ray, out hit, 100.0f))
				{
					if (LastButt)
						LastButt.OnTouchUp(false);
					// LastButt becomes null when the hit object has no MenuButton, but OnTouchDown
					// is still sent to that object.
					LastButt = hit.collider.gameObject.GetComponent<MenuButton>();
					
					hit.collider.SendMessage("OnTouchDown", null, SendMessageOptions.DontRequireReceiver);
				}
				if (Swipe)
				{
					if (LastButt)
					{
						MenuBeh.ButStartFunc = LastButt.Function;
					}
					else
					{
						MenuBeh.ButStartFunc = string.Empty;
					}
				}
			}
			else if (TO.phase == TouchPhase.Ended || TO.phase == TouchPhase.Canceled)
			{
				if (Swipe && Moveing)
				{
					MenuBeh.FreeSwipe();
				}
				
				Vector3 CastPos = new Vector3(TO.position.x, TO.position.y, 0.0f);
				Ray ray = camera.ScreenPointToRay(CastPos);
				RaycastHit hit;

				if (Physics.Raycast(ray, out hit, 100.0f))
				{
					// A release over a different collider, or over nothing, cancels the press
					// without firing.
					if (LastButt && LastButt == hit.collider.gameObject.GetComponent<MenuButton>())
					{
						LastButt.OnTouchUp(true);
					}
					else if (LastButt)
					{
						LastButt.OnTouchUp(false);
					}
				}
				else if (LastButt)
				{
					LastButt.OnTouchUp(false);
				}
				
				LastButt = null;
				Moveing = false;
			}
		}
		
		if (Swipe)
		{
			if (Input.touchCount > 0 && HudFingerID == -1)
			{
				foreach (Touch T in Input.touches)
				{
					if (T.phase == TouchPhase.Began)
					{
						HudFingerID = T.fingerId;
						touchHoldTimer = 0.12f;
						
						SwipeBegin = T.position;
					}
				}
			}
			else if (Input.touchCount > 0 && HudFingerID > -1)
			{
				foreach (Touch T in Input.touches)
				{
					if (T.phase == TouchPhase.Ended || T.phase == TouchPhase.Canceled)
					{
						if (T.fingerId == HudFingerID)
						{
							HudFingerID = -1;
							touchHoldTimer = 0.0f;
							
							Moveing = false;
						}
					}

					if (T.phase == TouchPhase.Stationary || T.phase == TouchPhase.Moved)
					{
						if (T.fingerId == HudFingerID)
						{
							touchHoldTimer -= Time.deltaTime;
							
							if (Moveing)
							{
								MenuBeh.MoveSwipe(T.position - LastMove);
								LastMove = T.position;
							}
							
							else if (Vector2.Distance(SwipeBegin, T.position) > 25.0f)
							{
								// The 25-pixel threshold lets small jitter still count as a tap,
								// and the swipe direction is judged only once from the start
								// point.
								SwipeInput(T.position);
								
								LastMove = T.position;

								Moveing = true;
							
								if (LastButt)
								{
									// A button with IgnoreMoveing makes Update return here, so the
									// button stays pressed and the remaining touches are skipped
									// this frame.
									if (LastButt.IgnoreMoveing)
										return;

									LastButt.OnTouchUp(false);
									LastButt = null;
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Drags within 45° of up or down are ignored. A drag within 45° of right calls SwipeLeft, and
	/// one within 45° of left calls SwipeRight. Example: a drag of (100, 20) is about 11° from
	/// right, so SwipeLeft runs.
	/// </summary>
	private void SwipeInput(Vector2 pos = new Vector2())
	{
		Vector2 dir = pos - SwipeBegin;
		float angle = Vector2.Angle(Vector2.right, dir);
		float angle2 = Vector2.Angle(Vector2.up, dir);
		
		if (angle2 <= 45.0f)
		{
			return;
		}
		
		if (angle <= 45.0f)
		{
			MenuBeh.SwipeLeft();
			return;
		}

		if (angle2 >= 135.0f)
		{
			return;
		}
		
		if (angle >= 135.0f)
		{
			MenuBeh.SwipeRight();
			return;
		}
	}
}
