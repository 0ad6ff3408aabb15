/*
 * Word-wraps String into a TextMesh so no line exceeds a character limit, keeping newlines already
 * in the text. With Ipad set, the limit is blended between MaxChar and MaxCharIpad by the camera
 * aspect. Wrapping runs on enable, including in the editor, and whenever UpdateText is called
 * after String changes.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class TextLines : MonoBehaviour {
	TextMesh Tex;
	public string String;
	public int MaxChar;
	public bool Ipad;
	public int MaxCharIpad;
	public Camera CameraAspect;
	
	// Use this for initialization
	void OnEnable () {
		Tex = this.gameObject.GetComponent<TextMesh>();
		UpdateText();
	}
	
	public void UpdateText() {
		if(String.Length == 0 || Tex == null) { return; }
		
		int TempMaxChar = MaxChar;
		if(Ipad) {
			float Aspect = CameraAspect.aspect;
			Aspect -= 0.5633232f;
			// The aspect becomes a blend factor that Mathf.Lerp clamps: 0.5633232 gives MaxChar,
			// and 0.7502602 or wider gives MaxCharIpad.
			Aspect /= 0.186937f;
			
			TempMaxChar = (int)Mathf.Lerp((float)MaxChar, (float)MaxCharIpad, Aspect);
		}
		System.Char[] ArrayTest2 = " ".ToCharArray();
		System.Char[] ArrayTest3 = "\n".ToCharArray();
		string[] SplitedWords = String.Split(ArrayTest2);
		List<string> PerArrayList = new List<string>();
		
		PerArrayList.Add(string.Empty);
		Tex.text = string.Empty;
		int FullId = 0;
		// Each stored line begins with a space that is stripped when the text is written. A first
		// word on an empty line is taken even if longer than the limit. With a limit of 10, "aaa
		// bbb ccc" becomes "aaa bbb" and "ccc".
		for(int i=0; i<SplitedWords.Length;i++) {
			
			if(SplitedWords[i].Contains("\n")) {
				SplitedWords[i] = SplitedWords[i].Replace("\r", string.Empty);
				string[] SplitedN = SplitedWords[i].Split(ArrayTest3);
				for(int j=0; j<SplitedN.Length; j++) {
					if(SplitedN[j] == string.Empty) {
						FullId+=1;
						PerArrayList.Add(string.Empty);
						continue;
					}
					if((PerArrayList[FullId] + " " + SplitedN[j]).Length <= TempMaxChar) {
						// The piece after a word's last newline always starts a new line.
						if(j == SplitedN.Length-1) {
							FullId+=1;
							PerArrayList.Add(string.Empty);
							PerArrayList[FullId] += " " + SplitedN[j];
						} else {
							PerArrayList[FullId] += " " + SplitedN[j];	
						}
					} else {
						FullId+=1;
						PerArrayList.Add(string.Empty);
						PerArrayList[FullId] += " " + SplitedN[j];
					}
				}
				if(SplitedWords[i].EndsWith("\n") || SplitedWords[i].EndsWith("\r")) {
					FullId+=1;
					PerArrayList.Add(string.Empty);
				}
			} else if(PerArrayList[FullId].Length == 0 || (PerArrayList[FullId] + " " + SplitedWords[i]).Length <= TempMaxChar) {
				PerArrayList[FullId] += " " + SplitedWords[i];
			} else {
				FullId+=1;
				PerArrayList.Add(string.Empty);
				PerArrayList[FullId] += " " + SplitedWords[i];
			}
		}
		// When no line holds anything nothing is written and the text stays cleared.
		if(PerArrayList[0].Length > 0 || FullId > 0) {
			for(int i=0; i<PerArrayList.Count; i++) {
				if(PerArrayList[i].Length == 0) {
					Tex.text += "\n";
				} else if(i==0) {
					Tex.text += PerArrayList[i].Remove(0,1);
				} else {
					Tex.text += "\n" + PerArrayList[i].Remove(0, 1);
				}
			}
			string temp = Tex.text;
			Tex.text = string.Empty;
			Tex.text = temp;
		} else {
			return;
		}
	}
	
	public float TextHeight() {
		return Tex.renderer.bounds.size.y;
	}
}
