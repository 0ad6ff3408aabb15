/*
 * Fades a white sprite in and out with smoothstep easing on unscaled time, so fades run while time
 * is scaled to zero. On starts a fade-in; Off marks the sprite to be deactivated on the next
 * Update, after which it fades out.
 */
using UnityEngine;

public class SmoothVisibleSprite : MonoBehaviour {

    public SpriteRenderer Sprit;
    public bool Active;

    private float Lerp;

    bool DisableInNextFrame;
    /// <summary>
    /// Static, so every instance shares this speed.
    /// </summary>
    static float speed = 5f;
	// Update is called once per frame
	void Update () 
    {
        if (Active)
        {
            if (Lerp < 1)
            {
                // Fade-in runs at 7.5 per second, about 0.13 s; fade-out at 5 per second takes 0.2
                // s.
                Lerp += Time.unscaledDeltaTime * speed * 1.5f;
                Lerp = Mathf.Clamp01(Lerp);
                // The color is forced to white, replacing any tint; only alpha varies.
                Sprit.color = new Color(1, 1, 1, Mathf.SmoothStep(0, 1, Lerp));
            }

            // The Off flag is handled after the fade-in step, so the fade-out starts on the
            // following frame.
            if (DisableInNextFrame)
            {
                DisableInNextFrame = false;
                Active = false;
            }
        }
        else
        {
            if (Lerp > 0)
            {
                Lerp -= Time.unscaledDeltaTime * speed;
                Lerp = Mathf.Clamp01(Lerp);

                Sprit.color = new Color(1, 1, 1, Mathf.SmoothStep(0, 1, Lerp));
            }
        }

	}


    public void On()
    {
        // Clearing the flag cancels an Off that has not yet taken effect.
        DisableInNextFrame = false;
        Active = true;
    }
    public void Off()
    {
        DisableInNextFrame = true;
    }
}
