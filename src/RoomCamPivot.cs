/*
 * Moves a camera pivot between preset points with smoothstep easing. On enable it snaps to point
 * 0, then heads for the saved selected player's index plus one, so Points needs one more entry
 * than there are players.
 */
using UnityEngine;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class RoomCamPivot : MonoBehaviour 
{
    public Transform[] Points;
    public Transform Pivot;

    private float Lerp;

    private int NextPoint;
    private Vector3 MoveFromPos;
    private Quaternion MoveFromRot;
    void OnEnable()
    {
        Pivot.position = Points[0].position;
        Pivot.rotation = Points[0].rotation;

        MoveTo(PlayerPrefs.GetInt("SelectedPlayer", 0) + 1);
    }

    // Update is called once per frame
    void Update ()
    {
        if (Lerp < 1)
        {
            // At 1.75 per second a move takes about 0.57 s.
            Lerp += 1.75f * Time.deltaTime;
            Pivot.position = Vector3.Lerp(MoveFromPos, Points[NextPoint].position, Mathf.SmoothStep(0, 1, Lerp));
            // SmoothStep clamps its factor, so a negative Lerp holds the pivot at the start pose.
            Pivot.rotation = Quaternion.Lerp(MoveFromRot, Points[NextPoint].rotation, Mathf.SmoothStep(0, 1, Lerp));
        }
	}

    public void MoveTo(int id, float delay = 0)
    {
        // Starting from the current pose lets a new move begin mid-transition without a jump.
        MoveFromPos = Pivot.position;
        MoveFromRot = Pivot.rotation;
        NextPoint = id;
        // A negative Lerp works as a delay: with delay 0.5 the pivot waits about 0.29 s before it
        // moves.
        Lerp = -delay;
    }
}
