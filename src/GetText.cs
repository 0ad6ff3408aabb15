using UnityEngine;

/// <summary>
/// Puts localized text Id of the Type table into the TextMesh beside it when enabled; a caller
/// that writes its own text turns this off first.
/// </summary>
public class GetText : MonoBehaviour
{
	public TextConfig LocText;
	public TextConfig.LocTypes Type;
	public int Id;

	void OnEnable()
	{
		TextConfig.Language[][] tables = { LocText.Menu, LocText.Tutorial, LocText.Hero, LocText.Statistics, LocText.Store, LocText.Ingame };
		GetComponent<TextMesh>().text = tables[(int)Type][LocText.LangId].Texts[Id];
	}
}
