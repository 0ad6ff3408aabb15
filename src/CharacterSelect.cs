using UnityEngine;

/// <summary>
/// Hero select screen: the select button is shown only for a hero that can be played.
/// </summary>
public class CharacterSelect : MonoBehaviour
{
	public Menu MenuBeh;
	public GameObject SelectButton;

	/// <summary>
	/// Re-reads the heroes' progress after it was changed and shows the current hero again.
	/// </summary>
	public void UpdateData()
	{
		MenuBeh.HUD.CharactersRoomCtrl.CheckIfHeroAvaiable();
		MenuBeh.HUD.CharactersRoomCtrl.ShowName(MenuBeh.PlayerId);
	}

	public void PlayerIsEnabled(bool on)
	{
		SelectButton.SetActive(on);
	}
}
