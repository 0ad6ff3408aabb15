/*
 * At Start combines the listed roots for static batching with this object as the batch root; the
 * null check in BatchMeshesh matters only for other callers.
 */
using UnityEngine;

public class ForceStaticBatching : MonoBehaviour {
    public GameObject[] roots;
	// Use this for initialization
	void Start ()
    {
        BatchMeshesh(roots, gameObject);
	}

    public void BatchMeshesh(GameObject[] ListOfObjects, GameObject par)
    {
        if (par == null)
            return;

        StaticBatchingUtility.Combine(ListOfObjects, par);
    }
}
