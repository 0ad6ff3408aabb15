/*
 * A component whose disable callback does nothing when the object is turned off.
 */
using UnityEngine;

public class ActiveWhenDisable : MonoBehaviour
{
    void OnDisable()
    {
    }
}
