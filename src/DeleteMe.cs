/*
 * Destroys the assigned GameObject on request, and does nothing when none is assigned.
 */
using UnityEngine;

public class DeleteMe : MonoBehaviour {

	public GameObject gameObject_;

	public void DeleteGameObject()
	{
		if (gameObject_ != null) {
			Destroy (gameObject_);
		}
	}
}
