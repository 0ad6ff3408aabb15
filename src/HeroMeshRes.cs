using UnityEngine;

/// <summary>
/// Holds a hero's mesh, in-game and menu materials, and headgear with its menu materials.
/// </summary>
public class HeroMeshRes : MonoBehaviour {

    public Mesh HeroMesh;
    public Material[] HeroMats;
    public Material[] HeroMenuMats;

    public GameObject headgear;
    public Material[] headgearMenuMats;
}
