using UnityEngine;

/// <summary>
/// Holds three float arrays, set in the inspector, with no behavior of its own.
/// </summary>
public class WorldConfig : MonoBehaviour {

    public float[] TurnCrossRun;
    public float[] TurnCrossRunLength;
    public float[] TurnEndAnim;
}
