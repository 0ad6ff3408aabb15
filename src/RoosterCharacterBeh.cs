/*
 * Plays idle on enable and now and then crossfades to a random clip from Anims, polling through
 * Invoke until the animator is in idle, not transitioning and at least 80% through the state.
 * InIdle sets layer 1's weight to 1, and starting a random clip sets it to 0.
 */
using UnityEngine;

public class RoosterCharacterBeh : MonoBehaviour 
{
    public Animator Character;
    public string[] Anims;
    public SkinnedMeshRenderer Rend;
    public Transform Head;

    [HideInInspector]
    public GameObject HeadGear;

    void OnDisable()
    {
        // Pending calls are dropped so that re-enabling starts a single fresh schedule.
        CancelInvoke();
    }

    void OnEnable()
    {
        Character.Play("idle");

        Invoke("GoToRandomAnim", Random.Range(1.0f,2.0f));
    }

    
	
    void GoToRandomAnim()
    {
        // Cancelling first keeps at most one pending GoToRandomAnim call.
        CancelInvoke();
        // Outside idle or mid-transition it tries again in 1 to 2 s.
        if (Character.IsInTransition(0) || !Character.GetCurrentAnimatorStateInfo(0).IsName("idle"))
        {
            Invoke("GoToRandomAnim", Random.Range(1.0f, 2.0f)); 
            return;
        }
        // A switch waits until idle is at least 80% through; before that it polls every 0.1 to 0.2
        // s.
        if (Character.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.8f)
        {
            // A 0.04 s crossfade into a random clip that starts from its beginning, followed by
            // the next try 6.5 to 10 s later.
            Character.CrossFade(Anims[Random.Range(0, Anims.Length)], 0.04f, 0, 0);
            Character.SetLayerWeight(1, 0);
            Invoke("GoToRandomAnim", Random.Range(6.5f, 10.0f));           
        }
        else
        {
            Invoke("GoToRandomAnim", Random.Range(0.1f, 0.2f));
        }
    }

    public void InIdle()
    {
        // Calls made during a transition are ignored.
        if (Character.IsInTransition(0))
            return;

        Character.SetLayerWeight(1, 1);

    }

    
    
}
