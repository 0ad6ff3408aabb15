/*
 * Holds data only: the next link, a use flag, boost spawn points and the turn type.
 */
using UnityEngine;

public class PeaceCtrl : MonoBehaviour
{
	public Transform Next;
	public bool isUsed= false;
	public float NextSpawnOffset = 0;
	public GameObject boost;
	public Transform[] boostSpawnPoints;
	public LevelBeh.Turn TurnType;
}
