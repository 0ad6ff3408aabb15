using UnityEngine;

/// <summary>
/// Animatic static batching.
/// </summary>
public class AnimaticStaticBatching : MonoBehaviour
{
    /// <summary>
    /// The roots.
    /// </summary>
    public GameObject[] roots;

    /// <summary>
    /// The animation speed.
    /// </summary>
    public float AnimSpeed = 1F;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        foreach (GameObject iterator in this.roots)
        {
            if (iterator != null)
            {
                GameObject[] NewListOfObjects = new GameObject[1];

                NewListOfObjects[0] = iterator;

                // Each root is combined on its own, with itself as the batch root, so one root's
                // meshes are never merged with another's.
                this.BatchMeshesh(NewListOfObjects, iterator);
            }
        }

        // Runs only when an Animation component is present, and that component must hold a state
        // named Play.
        if (this.animation == true)
        {
            this.animation["Play"].speed = this.AnimSpeed;
        }
    }

    /// <summary>
    /// Batchs the meshesh.
    /// </summary>
    /// <param name="ListOfObjects">List of objects.</param>
    public void BatchMeshesh(GameObject[] ListOfObjects, GameObject par)
    {
        // Combining needs a root, so a null root is skipped.
        if (par == null)
        {
            return;
        }

        StaticBatchingUtility.Combine(ListOfObjects, par);
    }

    /// <summary>
    /// Restarts the animation.
    /// </summary>
    public void RestartAnims()
    {
        this.animation.Stop();
        this.animation.Play();
    }
}
