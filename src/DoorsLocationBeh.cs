/*
 * Swings a pair of doors: Reset opens both to DoorOpen degrees in mirrored directions and rewinds
 * optional animations, and Close plays the closing clip at a chosen speed. Closing eases the door
 * angles from open to shut one step per call and cancels this component's pending invokes once it
 * reaches the end.
 */
using UnityEngine;

public class DoorsLocationBeh : MonoBehaviour {

    public Transform DoorLeft;
    public Transform DoorRight;

    float Lerp;

    public enum BossType
    {
        LunchLady,
		BaseballTeam
    }
    public BossType SpawnBosType;

    public Animation AnimContrl;
    public Animation Debris;

    public float DoorOpen = 106;

    void Start () 
    {
        Reset();
    }

    public void Reset()
    {
        // The left door opens to +DoorOpen around Y and the right door to -DoorOpen, so they
        // mirror each other.
        DoorLeft.localRotation = Quaternion.Euler(new Vector3(0, DoorOpen, 0));
        DoorRight.localRotation = Quaternion.Euler(new Vector3(0, -DoorOpen, 0));
        if (AnimContrl)
        {
            AnimContrl.Play("reset");
        }
        if (Debris)
        {
            Debris.Play("anim");
            // Playing the debris clip and jumping to 0.999 of its length shows its near-final pose
            // right away.
            Debris["anim"].normalizedTime = 0.999f;
        }
    }
    public void Close(float speed = 1)
    {
        // Lerp restarts at 0 so a later Closing sequence eases from fully open.
        Lerp = 0;
        if (AnimContrl)
        {
            // The speed multiplies clip playback; a speed of 2 plays the closing clip twice as
            // fast.
            AnimContrl["anim"].speed = speed;
            AnimContrl.Play("anim");
        }
    }

    void Closing()
    {
        // Each call adds 0.06, so about 17 calls go from open to shut; SmoothStep eases the start
        // and end of the swing.
        Lerp += 0.06f;
        DoorLeft.localRotation = Quaternion.Euler(new Vector3(0, Mathf.SmoothStep(DoorOpen, 0, Lerp), 0));
        DoorRight.localRotation = Quaternion.Euler(new Vector3(0, -Mathf.SmoothStep(DoorOpen, 0, Lerp), 0));
        if (Lerp >= 1)
            CancelInvoke();
    }
}
