using UnityEngine;

/// <summary>
/// Switches the vignette: id 0 the normal one, 1 the dark one (the sick hero event).
/// </summary>
public class BlacknessSwitch : MonoBehaviour
{
	public GameObject[] Vinietes;

	public void ChangeBlack(int id)
	{
		for (int i = 0; i < Vinietes.Length; i++)
		{
			Vinietes[i].SetActive(i == id);
		}
	}
}
