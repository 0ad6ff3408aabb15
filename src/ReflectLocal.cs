using UnityEngine;

/// <summary>
/// Mirrors Other across the Parent's local YZ plane each frame, in the editor too; local (2, 1, 3)
/// becomes (-2, 1, 3).
/// </summary>
[ExecuteInEditMode]
public class ReflectLocal : MonoBehaviour
{
	public Transform Parent;
	public Transform Other;

	void Update()
	{
		transform.position = Parent.TransformPoint(Vector3.Reflect(Parent.InverseTransformPoint(Other.position), Vector3.right));
	}
}
