/*
 * Builds a two-column statistics list from localized labels and saved values, and can zero every
 * listed saved value.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Statistics : MonoBehaviour {
	public TextConfig Texts;
	public TextMesh StatsField;
	public TextMesh StatsValuesField;
	public int[] StatTextId;
	public string[] StatSave;
	public string[] StatMetrics;
	// Use this for initialization
	void OnEnable () {
		// Rows pair by index across StatTextId, StatSave and StatMetrics; a negative id adds a
		// blank row to both columns. Values are truncated, so 12.7 shows as 12.
		if(!Texts || StatTextId.Length != StatSave.Length) { return; }
		StatsField.text = string.Empty;
		StatsValuesField.text = string.Empty;
		for(int i=0; i<StatTextId.Length; i++) {
			if(StatTextId[i] < 0) {
				StatsField.text += "\n";
				StatsValuesField.text += "\n";
			} else {
				StatsField.text += Texts.Statistics[Texts.LangId].Texts[StatTextId[i]] + " : \n";
				StatsValuesField.text += "" + (int)PreviewLabs.PlayerPrefs.GetFloat(StatSave[i], 0) + StatMetrics[i] + "\n";
			}
		}
	}
	
	public void ClearAllStats() {
		for(int i=0; i<StatSave.Length; i++) {
			PreviewLabs.PlayerPrefs.SetFloat(StatSave[i], 0);	
		}
		PreviewLabs.PlayerPrefs.Flush();
	}
}
