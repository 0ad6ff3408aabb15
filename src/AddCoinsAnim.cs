using UnityEngine;

/// <summary>
/// Shows the rations counter counting up from the balance before an award to the saved balance,
/// then hides itself after ShowTime seconds.
/// </summary>
public class AddCoinsAnim : MonoBehaviour
{
	public MoreRations Rations;
	public float ShowTime = 2.0f;

	public void ShowCoins(int from)
	{
		gameObject.SetActive(true);
		Rations.AnimateToValue(from, PreviewLabs.PlayerPrefs.GetInt("Coins", 0));
		CancelInvoke("Hide");
		Invoke("Hide", ShowTime);
	}

	private void Hide()
	{
		gameObject.SetActive(false);
	}
}
