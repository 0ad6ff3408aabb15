using UnityEngine;

/// <summary>
/// Holds no logic.
/// </summary>
public class AtentionGun : MonoBehaviour {
	
	// Use this for Initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
