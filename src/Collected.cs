/*
 * Plays a pop effect whenever the object is enabled: the pivot shrinks from 4x to 1x while text
 * and an optional sprite fade in, then everything holds, fades out and the object turns itself
 * off.
 */
using UnityEngine;

public class Collected : MonoBehaviour 
{
    public Transform Pivot;
    public float Lerp;
    public TextMesh Text;
    public SpriteRenderer Sprit;
    void OnEnable()
    {
        // Resetting scale, Lerp and alpha here lets the effect replay from the start each time the
        // object is re-enabled.
        Pivot.localScale = Vector3.one * 4;
        Lerp = 0;
        Text.color = new Color(Text.color.r, Text.color.g, Text.color.b, (Lerp));

        if (Sprit)
        {
            Sprit.color = new Color(Sprit.color.r, Sprit.color.g, Sprit.color.b, (Lerp));
        }
        
    }
	void Update () 
    {
        // Lerp rises 1.3 per second, so fade-in ends near 0.31 s, fade-out starts near 0.77 s and
        // the object disables itself near 1.15 s.
        Lerp += 1.3f * Time.deltaTime;

        if (Lerp <= 0.4f)
        {
            Text.color = new Color(Text.color.r, Text.color.g, Text.color.b, (Lerp * 3));
            if (Sprit)
            {
                Sprit.color = new Color(Sprit.color.r, Sprit.color.g, Sprit.color.b, (Lerp * 3));
            }
            
            // Mathf.Lerp clamps its factor, so the scale reaches 1 once Lerp passes 0.33 and stays
            // there.
            Pivot.localScale = Vector3.one * Mathf.Lerp(4, 1, Lerp * 3);
        }
        else if (Lerp > 1)
        {
            // Alpha falls from 1 at Lerp 1 to 0 at Lerp 1.5; between Lerp 0.4 and 1 nothing
            // changes.
            Text.color = new Color(Text.color.r, Text.color.g, Text.color.b, (1- (Lerp - 1) * 2));
            if (Sprit)
            {
                Sprit.color = new Color(Sprit.color.r, Sprit.color.g, Sprit.color.b, (1 - (Lerp - 1) * 2));
            }
        }

        if (Lerp > 1.5f)
        {
            gameObject.SetActive(false);
        }

	}
}
