/*
 * Shrinks the TextMesh font just enough to fit MaxWidth, starting each time from DefaultFontSize.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MaxTextSize : MonoBehaviour {
	
	public int DefaultFontSize;
	public float MaxWidth;
	
	public void Resize() {
		this.GetComponent<TextMesh>().fontSize = DefaultFontSize;
		
		if(this.GetComponent<TextMesh>().renderer.bounds.size.x > MaxWidth) {
			float BoundSize = this.GetComponent<TextMesh>().renderer.bounds.size.x;
			
			// Default 40 at width 12 with MaxWidth 10 gives 40/1.2, so 33.
			float diff = BoundSize / MaxWidth;
			
			this.GetComponent<TextMesh>().fontSize = (int)((float)DefaultFontSize / diff);
		}
	}
}
