/*
 * Each enable shows the listed objects only once Player.AllTutorialsFinished is true, and hides
 * them otherwise.
 */
using UnityEngine;

public class HideWhenTutorial : MonoBehaviour
{
	private void OnEnable()
	{
		foreach (GameObject gameObject in this.Objts)
		{
			gameObject.SetActive(this.Player.AllTutorialsFinished);
		}
	}

	public PlayerBeh Player;

	public GameObject[] Objts;
}
