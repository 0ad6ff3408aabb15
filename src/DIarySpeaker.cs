/*
 * Pulses the speaker sprite between NormalColor and GlowColor about every 3.14 seconds, and
 * deactivates itself once its audio source stops playing.
 */
using UnityEngine;

public class DIarySpeaker : MonoBehaviour {

    public SpriteRenderer Rend;

    public Color NormalColor;
    public Color  GlowColor;

    public AudioSource SoundSource;

    void Update() {
        if (!SoundSource.isPlaying) {
            gameObject.SetActive(false);
            return;
        }

        // sin(2t) is mapped from -1..1 onto 0..1, giving one full color cycle every π seconds.
        Rend.color = Color.Lerp(NormalColor, GlowColor, Mathf.Sin(Time.time * 2f) * 0.5f + 0.5f);
	}
}
