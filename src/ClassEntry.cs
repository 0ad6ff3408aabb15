/*
 * Opens the doors by playing the Open clip at normal speed.
 */
using UnityEngine;

public class ClassEntry : MonoBehaviour
{
    public Animation Anim;

    public void PlayDoors()
    {
        Anim["Open"].speed = 1;
        Anim.Play("Open");
    }
}
