using UnityEngine;

/// <summary>
/// Pulses a sprite between white and ColorGlow about every 1.57 s, keeping the sprite's alpha.
/// </summary>
public class HintInfoButton : MonoBehaviour {

    public SpriteRenderer Sprit;
    public Color ColorGlow;


    void Update()
    {
        Color hold = Color.Lerp(new Color(1.0f,1.0f, 1.0f, 1), ColorGlow, Mathf.Sin(Time.time * 4.0f) * 0.5f + 0.5f);
        Sprit.color = new Color(hold.r, hold.g, hold.b, Sprit.color.a);
    }
}
