/*
 * Holds a badge plus references to the armoury and locker badge components.
 */
using UnityEngine;

public class AtentionSummaryRun : MonoBehaviour {
	public GameObject Atention;
	public AtentionMenuArmoury Armoury;
	public AtentionMenuLocker Locker;
	
	// Use this for initialization
	void OnEnable()
	{
		
	}
	
	
}
