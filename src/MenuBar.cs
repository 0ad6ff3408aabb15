/*
 * Lays out a horizontal menu bar whose width follows the screen's aspect ratio. On enable it
 * stretches the background sprite and places the top and bottom frames half of Height above and
 * below centre. When Title or Footer is set, it also moves those frames to the matching edge.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MenuBar : MonoBehaviour
{
	public float Height;

	public Transform   ScaleBg;
	public Transform   TopFrame;
	public Transform   BottomFrame;
	
	public bool        Title;
	public Transform   TitleFrame;
	
	public bool        Footer;
	public Transform   FooterFrame;
	
	private void OnEnable ()
	{
		UpdateSize();
	}
	
	public void UpdateSize()
	{
		// Guards the division below; a zero-height screen leaves every transform as it was.
		if (Screen.height <= 0)
		{
			Debug.LogWarning("Resize ignored");
			return;
		}
		
		// Aspect ratio divided by 0.6, so a 600x1000 screen gives 1.0 and a 1200x1000 screen gives
		// 2.0; the frames scale by this and the background by six times it.
		float offset = (float)Screen.width / (float)Screen.height;
		offset /= 0.6f;
		
		ScaleBg.localScale  = new Vector3(offset * 6.0f, Height, ScaleBg.localScale.z);
		
		TopFrame.localPosition = Vector3.up * Height * 0.5f;
		BottomFrame.localPosition = Vector3.up * -Height * 0.5f;
		
		TopFrame.localScale    = new Vector3(offset, 1.0f, 1.0f);
		BottomFrame.localScale = new Vector3(offset, 1.0f, 1.0f);
		
		if (Title)
		{
			// The edge is measured from this object's own local y, not from the title frame's
			// current y.
			TitleFrame.localPosition = new Vector3(TitleFrame.localPosition.x,
			                                       transform.localPosition.y + Height * 0.5f,
			                                       TitleFrame.localPosition.z);
		}
		if (Footer)
		{
			FooterFrame.localPosition = new Vector3(FooterFrame.localPosition.x,
			                                        transform.localPosition.y - Height * 0.5f,
			                                        FooterFrame.localPosition.z);
		}
	}
}
