/*
 * Blinks an LED sprite about 6.4 times per second, hiding it with a fully transparent black and
 * restoring the saved color at full alpha.
 */
using UnityEngine;

public class LedDotAlarm : MonoBehaviour 
{
    public SpriteRenderer Led;

    private Color Hold;

    private bool On;

    void Update () 
    {
        if (On && Mathf.Sin(Time.time * 40.0f) < 0)
        {
            On = false;
            Hold = Led.color;
            Led.color = new Color(0, 0, 0, 0);
        }
        else
            if (!On && Mathf.Sin(Time.time * 40.0f) > 0)
            {
                On = true;
                // Hold is refreshed only while the LED is visible, so the transparent black set
                // when off is never saved as its color.
                if (Led.color.a > 0)
                    Hold = Led.color;
                Led.color = new Color(Hold.r, Hold.g, Hold.b, 1);
            }
	}
}
