/*
 * Each time it is enabled, sets the title from menu text 125, with "#" replaced by the name of the
 * hero stored under GameEvent1LastSick.
 */
using UnityEngine;

public class EventComplitedTexts : MonoBehaviour {

    public TextConfig LocText;

    public TextMesh Title;



    void OnEnable() {
        string HeroName =LocText.Hero[LocText.LangId].Texts[0 + PreviewLabs.PlayerPrefs.GetInt("GameEvent1LastSick",0)];

        Title.text = LocText.Menu[LocText.LangId].Texts[125].Replace("#", HeroName);
    }
}
