/*
 * On each enable, puts '+' and the daily-reward ration count in place of '#' in a localized menu
 * text on this object's TextMesh.
 */
using UnityEngine;

public class SetDailyRewardAmountText : MonoBehaviour
{
	public TextConfig                           LocText;
	
	void OnEnable()
	{
		TextMesh myTextMesh = gameObject.GetComponent<TextMesh>();
		
		if(myTextMesh != null && LocText != null)
		{
			myTextMesh.text = LocText.Menu[LocText.LangId].Texts[39].Replace("#", "+" + MassPackCorridor.GetCollectDailyRewardRations());
		}
	
	}
}
