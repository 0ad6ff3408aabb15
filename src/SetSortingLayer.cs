/*
 * Copies the inspector's sorting layer name and order onto this object's renderer at start, and
 * again whenever UpdateThis is called.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetSortingLayer : MonoBehaviour
{
	public int sortingOrder = 0;
	public string sortingLayerName = "Default";

	void Start()
	{
		SetLayer ();
	}

	public void UpdateThis(){
		SetLayer ();
	}
	
	void SetLayer(){
		if (renderer != null) {
			renderer.sortingLayerName = sortingLayerName;
			renderer.sortingOrder = sortingOrder;
		}
	}
}
