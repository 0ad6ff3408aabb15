/*
 * Pulses the object's scale each frame; Turn swaps one renderer's colour and two renderers'
 * sprites between on and off values.
 */
using UnityEngine;



public class SpeakerLed : MonoBehaviour 
{
	public Vector2 GlowingSize;
	public Color OnColor, OffColor;
	public SpriteRenderer Rend, Normal, Press;
	public Sprite On, Off;

	void Update()
	{
		// The sine is remapped to 0..1, so a full cycle takes about 1.57 seconds.
		transform.localScale = Vector3.one * Mathf.Lerp (GlowingSize.x, GlowingSize.y, Mathf.Sin(Time.time * 4) * 0.5f + 0.5f);
	}

	public void Turn(bool on = true)
	{
		if (on) 
		{
			Rend.color = OnColor;
			Normal.sprite = On;
			Press.sprite = On;
		} 
		else 
		{
			Rend.color = OffColor;
			Normal.sprite = Off;
			Press.sprite = Off;
		}
	}

}
