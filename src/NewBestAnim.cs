/*
 * Pops in a text by fading it in while shrinking it from 4x to 1x over a quarter second after each
 * enable. After that it pulses its scale between 1 and 0.85 indefinitely.
 */
using UnityEngine;

public class NewBestAnim : MonoBehaviour
{
	public TextMesh Rend;
	
	private float lerp;

	private void OnEnable()
	{
		lerp = 0.0f;
	}
	
	void Update ()
	{
		if (lerp <= 1.0f)
		{
			lerp += Time.deltaTime * 4.0f;
			
			Rend.color = new Color(1.0f, 1.0f, 1.0f, lerp);
			transform.localScale = Vector3.one * Mathf.Lerp(4.0f, 1.0f, lerp);
		}
		else
		{
			lerp += Time.deltaTime;
			
			// The sine gives a pulse period of 2π/5, about 1.26 s.
			transform.localScale = Vector3.one * Mathf.Lerp(1.0f, 0.85f, Mathf.Sin((lerp - 1.0f) * 5.0f) * 0.5f + 0.5f);
		}
	}
}
