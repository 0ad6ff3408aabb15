/*
 * Moves a metal plate between its closed and open poses. PlayMetalPlate and ReleaseMetalPlate each
 * cancel any running move and start a repeating step every 0.02 s that lerps position and
 * rotation. Each step adds about 0.1, so a move takes roughly ten steps, about 0.2 s.
 */
using UnityEngine;

public class RusterAnimEvents : MonoBehaviour {

    public Transform MetalPlate;
    public Transform MetalPlateOpen;
    public Transform MetalPlateClose;

    private float lerp;

    public void PlayMetalPlate()
    {
        CancelInvoke();
        // Each move restarts at 0 from its own start pose, Close for opening and Open for closing.
        lerp = 0;
        InvokeRepeating("Opening", 0.02f, 0.02f);
    }

    public void ReleaseMetalPlate()
    {
        CancelInvoke();
        lerp = 0;
        InvokeRepeating("Closing", 0.02f, 0.02f);
    }
    /// <summary>
    /// Stops the repeating step when the component is disabled or destroyed.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke();
    }

    void OnDestroy()
    {
        CancelInvoke();
    }
    
    void Opening()
    {
        // A missing plate ends the repeating step instead of moving it.
        if (!MetalPlate)
        {
            CancelInvoke();
            return;
        }
        lerp += 0.099999994f;
        MetalPlate.transform.position = Vector3.Lerp(MetalPlateClose.position, MetalPlateOpen.position, lerp);
        MetalPlate.transform.rotation = Quaternion.Lerp(MetalPlateClose.rotation, MetalPlateOpen.rotation, lerp);
        // Lerp clamps its factor, so a last step past 1 leaves the plate exactly on the target
        // pose.
        if (lerp >= 1)
            CancelInvoke();
    }

    void Closing()
    {
        if (!MetalPlate)
        {
            CancelInvoke();
            return;
        }
        lerp += 0.099999994f;
        MetalPlate.transform.position = Vector3.Lerp(MetalPlateOpen.position, MetalPlateClose.position, lerp);
        MetalPlate.transform.rotation = Quaternion.Lerp(MetalPlateOpen.rotation, MetalPlateClose.rotation, lerp);
        if (lerp >= 1)
            CancelInvoke();
    }
}
