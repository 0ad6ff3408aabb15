using UnityEngine;

/// <summary>
/// Holds the skinned renderer and head transform of a menu hero, with no behavior.
/// </summary>
public class HeroMenuSkin : MonoBehaviour {

    public SkinnedMeshRenderer Rend;
    public Transform Head;
}
