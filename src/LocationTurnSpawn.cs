using UnityEngine;

/// <summary>
/// Holds the begin and end transforms of a turn location, with no behavior.
/// </summary>
public class LocationTurnSpawn : MonoBehaviour {

    public Transform Begin;
    public Transform End;
}
