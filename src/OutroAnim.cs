using UnityEngine;

/// <summary>
/// Plays the "OutroAnim" clip on the attached Animation each time the object is enabled.
/// </summary>
public class OutroAnim : MonoBehaviour {

    void OnEnable()
    {
        animation.Play("OutroAnim");
    }

}
