using UnityEngine;

/// <summary>
/// Plays idle on enable and now and then crossfades to a random clip from Anims, polling through
/// Invoke until the animator is in idle, not transitioning and at least 95% through. InIdle sets
/// layer 1's weight to 1, and starting a random clip sets it to 0.
/// </summary>
public class SkinCharacterBeh : MonoBehaviour 
{
    public Animator Character;
    public string[] Anims;

    [HideInInspector]
    public GameObject HeadGear;

    /// <summary>
    /// Pending calls are dropped so that re-enabling starts a single fresh schedule.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke();
    }

    void OnEnable()
    {
        Character.Play("idle");

        Invoke("GoToRandomAnim", Random.Range(1.0f, 2.0f));
    }

    
	
    void GoToRandomAnim()
    {
        // Cancelling first keeps at most one pending call; outside idle or mid-transition it
        // retries in 1 to 2 s.
        CancelInvoke();
        if (Character.IsInTransition(0) || !Character.GetCurrentAnimatorStateInfo(0).IsName("idle"))
        {
            Invoke("GoToRandomAnim", Random.Range(1.0f, 2.0f)); 
            return;
        }
        // Waits for 95% of idle, then crossfades over 0.2 s into a random clip from its start and
        // tries again 6.5 to 10 s later.
        if (Character.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.95f)
        {
            Character.CrossFade(Anims[Random.Range(0, Anims.Length)], 0.2f, 0, 0);
            Character.SetLayerWeight(1, 0);
            Invoke("GoToRandomAnim", Random.Range(6.5f, 10.0f));           
        }
        else
        {
            // Both bounds are 0.05, so it polls every 0.05 s.
            Invoke("GoToRandomAnim", Random.Range(0.05f, 0.05f));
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
