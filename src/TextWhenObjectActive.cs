/*
 * Loads the localized store text picked by TextId[id] into a TextLines field and rewraps it.
 */
using UnityEngine;

public class TextWhenObjectActive : MonoBehaviour {
	
	public TextConfig LocText;
	
	public int[] TextId;
	public TextLines TextFieldObj;
	
	public void ShowText(int id=0) {
		TextFieldObj.String = LocText.Store[LocText.LangId].Texts[TextId[id]];
		TextFieldObj.UpdateText();
	}
}
