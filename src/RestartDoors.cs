using UnityEngine;

/// <summary>
/// Rewinds a door animation by playing its "reset" clip when Restart is called.
/// </summary>
public class RestartDoors : MonoBehaviour
{
    public Animation Anim;
    public void Restart()
    {
        Anim.Play("reset");
    }
}
