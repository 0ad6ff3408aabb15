/*
 * At Start, for each assigned root, gathers its direct children whose own active flag is set and
 * combines them for static batching with that root as the batch root. Null roots are skipped.
 */
using UnityEngine;

public class DynamicStaticBatching : MonoBehaviour
{
    public GameObject[] roots;
	// Use this for initialization
	void Start ()
    {
        foreach(GameObject gm in roots)
        {
            if (gm != null)
            {
                // A first pass counts active children so the array can be sized exactly; a root
                // with 5 children, 2 of them inactive, gets an array of 3.
                int num = 0;
                for (int i = 0; i < gm.transform.childCount; i++)
                {
                    // activeSelf reads only the child's own flag, not whether its parents are
                    // active, and only direct children are visited here.
                    if (gm.transform.GetChild(i).gameObject.activeSelf == true)
                        num++;
                }
                // When every child is active the count matches childCount and all children are
                // copied in one pass.
                if (num != gm.transform.childCount)
                {
                    GameObject[] List = new GameObject[num];
                    num = 0;
                    for (int i = 0; i < gm.transform.childCount; i++)
                    {
                        if (gm.transform.GetChild(i).gameObject.activeSelf == true)
                        {
                            List[num] = gm.transform.GetChild(i).gameObject;
                            num++;
                        }
                    }
                    BatchMeshesh(List, gm);
                }
                else
                {
                    GameObject[] List = new GameObject[gm.transform.childCount];
                    for (int i = 0; i < gm.transform.childCount; i++)
                    {
                        List[i] = gm.transform.GetChild(i).gameObject;
                    }
                    BatchMeshesh(List, gm);
                }
            }
        }
	}

    /// <summary>
    /// Combines the given objects with par as the static batch root; nothing happens when par is
    /// null.
    /// </summary>
    public void BatchMeshesh(GameObject[] ListOfObjects, GameObject par)
    {
        if (par == null)
            return;

        StaticBatchingUtility.Combine(ListOfObjects, par);
    }
}
