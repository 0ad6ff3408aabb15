/*
 * Sets this object's TextMesh on each enable to the localized menu label for the device platform,
 * with Android also choosing by Leaderboards.
 */
using UnityEngine;

public class SetGameCenterName : MonoBehaviour
{
	public TextConfig                           LocText;
	public bool                                 Leaderboards = false;
	
	void OnEnable()
	{
		TextMesh myTextMesh = gameObject.GetComponent<TextMesh>();
		
		if(myTextMesh != null && LocText != null)
		{
			// Amazon is tested before Android, so it wins if both hold; any other platform gets
			// the last label.
			if(MassPack.IsDevicePlatformAmazon())
				myTextMesh.text = LocText.Menu[LocText.LangId].Texts[108];
			else if(MassPack.IsDevicePlatformAndroid())
			{
				if(Leaderboards)
					myTextMesh.text = LocText.Menu[LocText.LangId].Texts[107];
				else
					myTextMesh.text = LocText.Menu[LocText.LangId].Texts[106];
			}
			else
				myTextMesh.text = LocText.Menu[LocText.LangId].Texts[60];
		}
	
	}
}
