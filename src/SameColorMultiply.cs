using UnityEngine;

/// <summary>
/// Each frame gives ToRend FromRend's color multiplied component by component by Multiply, alpha
/// included.
/// </summary>
public class SameColorMultiply : MonoBehaviour {

    public SpriteRenderer FromRend;
    public SpriteRenderer ToRend;
    public Color Multiply;
    void Update()
    {
        ToRend.color = FromRend.color * Multiply;
    }
}
