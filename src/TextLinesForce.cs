/*
 * Writes each Strings entry into the TextMesh on its own line, without a trailing newline; a null
 * or empty array leaves the text unchanged.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextLinesForce : MonoBehaviour {
	
	TextMesh Tex;
	public string[] Strings;
	
	// Use this for initialization
	void OnEnable () {
		Tex = this.gameObject.GetComponent<TextMesh>();
		UpdateText();
	}
	
	void UpdateText() {
		if(Strings == null || Tex == null) { return; }
		if(Strings.Length == 0) { return; }
		
		Tex.text = string.Empty;
		for(int i=0; i<Strings.Length; i++) {
			Tex.text += Strings[i];
			if(i<Strings.Length-1) {
				Tex.text += "\n";	
			}
		}
	}
	
	
}
