/*
 * Keeps a shadow blob flat on the ground under its parent and brightens it as the parent rises.
 */
using UnityEngine;

public class Blob : MonoBehaviour {

    public Transform Parent;
    public Vector2 Range;
    private float Ground = 0.004f;

    void LateUpdate()
    {
        if (!Parent)
            return;

        transform.position = new Vector3(Parent.position.x, Ground, Parent.position.z);
        // Brightness goes from black at height Range.x to white at Range.y; with Range (0, 2) and
        // the parent at y = 1 the result is mid grey, and Color.Lerp clamps heights outside the
        // range.
        renderer.material.SetColor("_Color", Color.Lerp(Color.black, Color.white, (Parent.position.y - Range.x) / (Range.y - Range.x)));
    }
}
