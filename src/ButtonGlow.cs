/*
 * Pulses a sprite between two colors, one full cycle about every 1.57 s, keeping its current
 * alpha.
 */
using UnityEngine;

public class ButtonGlow : MonoBehaviour 
{
    public SpriteRenderer Rend;
    public Color Col1;
    public Color Col2;

    void Update () 
    {
        Color hold = Color.Lerp(Col1, Col2, Mathf.Sin(Time.time * 4.0f) * 0.5f + 0.5f);
        hold.a = Rend.color.a;
        Rend.color = hold;
	}
}
