using UnityEngine;

/// <summary>
/// A class frame on the story map: its number and the mark shown once the class is done.
/// </summary>
public class MapFrame : MonoBehaviour
{
	public GameObject Complited;
	public TextMesh Numer;
}
