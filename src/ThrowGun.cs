using UnityEngine;

/// <summary>
/// Tosses an emptied weapon out of the hand; Reset puts it back in the hand, hidden.
/// </summary>
public class ThrowGun : MonoBehaviour {
	public float FlyTime = 1f;

	[HideInInspector]
	public bool Flying;

	private Transform hand;
	private Vector3 handPos;
	private Quaternion handRot;
	private Vector3 velocity;
	private float timer;

	public void Throw(Vector3 dir, float force){
		if(Flying){
			return;
		}
		hand = transform.parent;
		handPos = transform.localPosition;
		handRot = transform.localRotation;
		// The force is the throw speed per 1/10 s, e.g. 0.23 sends it at 2.3 units a second.
		velocity = dir*force*10f;
		timer = FlyTime;
		Flying = true;
		transform.parent = null;
	}

	void Update(){
		if(!Flying){
			return;
		}
		velocity += Vector3.down*9.81f*Time.deltaTime;
		transform.position += velocity*Time.deltaTime;
		transform.rotation = Quaternion.Euler(Vector3.right*720f*Time.deltaTime)*transform.rotation;
		timer -= Time.deltaTime;
		if(timer <= 0){
			Reset();
		}
	}

	public void Reset(){
		if(!Flying){
			return;
		}
		Flying = false;
		transform.parent = hand;
		transform.localPosition = handPos;
		transform.localRotation = handRot;
		GetComponent<powerupRenderers>().ChangeRenderers(false);
	}
}
