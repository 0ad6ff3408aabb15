using UnityEngine;

public class Loading : MonoBehaviour {

    void OnEnable()
    {
        transform.rotation = Quaternion.identity;
    }

	// Update is called once per frame
	void Update () 
    {
        // Fixed 20 degrees per frame, so speed depends on frame rate.
        transform.Rotate(Vector3.forward * 0.02f * -1000);
	}
}
