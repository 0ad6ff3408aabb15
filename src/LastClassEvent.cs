/*
 * Plays a timed transition into the class scene, driven by a Timer that grows each LateUpdate. The
 * first frames darken the HUD overlay. A one-time step then rebuilds the level and resets the
 * player, the three pursuers and the boss. Later the summary menu opens, and finally the overlay
 * is cleared and the component removes itself. Throughout, the camera stays at ClassEntryTransform
 * and eases toward its look target.
 */
using UnityEngine;

public class LastClassEvent : MonoBehaviour
{
    public CameraLookAt CamControl;
    public float Timer;
    public float BeginAtDark;
    bool Loaded;
    bool Summary;
    public int Hero;

    void Start()
    {
    }

    void LateUpdate()
    {
        if (!CamControl)
            return;

        // Timer runs at twice real time, so the 16.0 end point comes after 8 seconds.
        Timer += Time.deltaTime * 2;
        if (Timer >= 16.0f)
        {
            // Clearing the overlay before Destroy keeps the screen visible once this component
            // stops updating.
            CamControl.Player.HUD.BlacknessTexture.color = new Color(0, 0, 0, 0);
            Destroy(this);
        }
        else if (Timer > 10.0f)
        {
            // This branch runs every frame from Timer 10 to 16, so the Summary flag makes the menu
            // call happen once.
            if (!Summary)
            {
                Summary = true;
                CamControl.Player.HUD.MenuBeh.SummaryPlayerReachClass();
                CamControl.Player.HUD.BlacknessTexture.color = new Color(0, 0, 0, 0);
            }
        }
        else if (Timer <= 2.0f)
        {
            if (Timer > 1.0f)
            {
                if (!Summary)
                {
                    // Loaded limits the rebuild to the first frame after Timer passes 1.0.
                    if (!Loaded)
                    {
                        Loaded = true;

                        CamControl.Player.CancelInvoke();
                        CamControl.Player.Level.RebuildLevelForClassEntry();

                        CamControl.Player.Playing = false;
                        CamControl.Player.Catched = false;
                        CamControl.Player.LastClassMissionDeath = true;

                        CamControl.Player.PlayerAnimator.Play("class_entry", 0, 0);
                        CamControl.Player.PlayerAnimator.speed = 1;

                        CamControl.Player.Persuits[0].PersuitBeh.Restart();
                        CamControl.Player.Persuits[1].PersuitBeh.Restart();
                        CamControl.Player.Persuits[2].PersuitBeh.Restart();
                        CamControl.Player.BossBeh.RemoveBoss();
                        CamControl.Player.Level.SpawnClassEntryAtPlayer();

                        CamControl.Active = false;
                        CamControl.transform.position = CamControl.ClassEntryTransform.position;
                        // Snapping the rotation here means the easing below starts at the new view
                        // instead of turning from the old one.
                        CamControl.SmoothRotation = Quaternion.LookRotation(CamControl.LookAtObject.position - CamControl.transform.position + CamControl.AdditionalPosition, CamControl.UpDir);
                        CamControl.transform.rotation = CamControl.SmoothRotation;

                        CamControl.Player.CameraAnimator.enabled = false;
                    }

                    // Lerp clamps t, so alpha drops from 0.5 at Timer 1.0 to 0 at Timer 1.5 and
                    // stays 0 until 2.0.
                    CamControl.Player.HUD.BlacknessTexture.color = new Color(0, 0, 0, Mathf.Lerp(0.5f, 0, (Timer - 1.0f) * 2.0f));
                }
            }
            else
            {
                if (!Summary)
                {
                    // For Timer 0 to 1, alpha moves from BeginAtDark to 0.6. The return skips
                    // camera placement until the rebuild has run.
                    CamControl.Player.HUD.BlacknessTexture.color = new Color(0, 0, 0, Mathf.Lerp(BeginAtDark, 0.6f, Timer));
                    return;
                }
            }
        }

        // Timer exactly 1.0 still returns above, so pinning begins only after the rebuild. The
        // pivot sits 1.210011 units ahead along world forward.
        if (Timer >= 1.0f)
        {
            CamControl.Player.transform.rotation = Quaternion.identity;
            CamControl.Player.CameraPivot.position = CamControl.Player.transform.position + Vector3.forward * 1.210011f;
            CamControl.Player.CameraPivot.rotation = Quaternion.identity;
        }

        CamControl.transform.position = CamControl.ClassEntryTransform.position;
        CamControl.SmoothRotation = Quaternion.LookRotation(CamControl.LookAtObject.position - CamControl.transform.position + CamControl.AdditionalPosition, CamControl.UpDir);
        // Position is set directly, but rotation eases toward the target by deltaTime*6 each
        // frame.
        CamControl.transform.rotation = Quaternion.Lerp(CamControl.transform.rotation, CamControl.SmoothRotation, Time.deltaTime * 6.0f);
    }
}
