using UnityEngine;

/// <summary>
/// A pooled obstacle, pickup or wall boost that LevelBeh moves onto the track. Top, Bottom, Left,
/// Right and Tap say which swipe clears it. isUsed marks it placed; Used marks it dealt with by the
/// player or the boss. Each placement shows one of its Obstacles variants, UsedID.
/// </summary>
public class ObstacleCtrl : MonoBehaviour {
	public bool Top;
	public bool Bottom;
	public bool Left;
	public bool Right;
	public bool Tap;

	public bool Used;
	public bool isUsed;
	public bool FarAway;
	public int UsedID;

	public ObstacleVariant[] Obstacles = new ObstacleVariant[0];

	public GameObject[] CollectableObjects = new GameObject[0];
	public bool CollectablePowerup;

	private bool[] collectableStart;

	[System.Serializable]
	public class ObstacleVariant {
		public Animation anim;
		/// <summary>
		/// Trap that trips the chasers once the player has knocked this variant over.
		/// </summary>
		public GameObject EnemyTrigger;
		/// <summary>
		/// Index into the obstacle sound and dust configs (SoundManager, fxmanager).
		/// </summary>
		public int SoundId;
	}

	void Awake(){
		collectableStart = new bool[CollectableObjects.Length];
		for(int i=0;i<CollectableObjects.Length;i++){
			collectableStart[i] = CollectableObjects[i].activeSelf;
		}
	}

	public void ChangeUsed(bool used){
		isUsed = used;
		Used = false;
		FarAway = false;
		if(Obstacles.Length == 0){
			return;
		}
		if(used){
			UsedID = Random.Range(0, Obstacles.Length);
		}
		for(int i=0;i<Obstacles.Length;i++){
			Obstacles[i].EnemyTrigger.SetActive(false);
			if(Obstacles[i].anim){
				Obstacles[i].anim.gameObject.SetActive(used && i == UsedID);
				Obstacles[i].anim.Stop();
			}
		}
	}

	public int GetSoundId(int id){
		return Obstacles[id].SoundId;
	}

	/// <summary>
	/// The player knocks the obstacle over. z is how far ahead of the player it stands; one already
	/// passed (z below 0) starts its fall that much further on.
	/// </summary>
	public void PlayAnim(float z, float speed){
		ObstacleVariant v = Obstacles[UsedID];
		v.anim["Play"].speed = speed;
		v.anim.Play("Play");
		v.anim["Play"].normalizedTime = Mathf.Clamp01(-z);
		v.EnemyTrigger.SetActive(true);
	}

	/// <summary>
	/// The boss smashes through it: it falls, but lays no trap for the chasers.
	/// </summary>
	public void PlayBossAnim(float speed){
		ObstacleVariant v = Obstacles[UsedID];
		v.anim["Play"].speed = speed;
		v.anim.Play("Play");
	}

	public void HideCollactable(){
		foreach(GameObject g in CollectableObjects){
			g.SetActive(false);
		}
	}

	public void ResetCollactable(){
		for(int i=0;i<CollectableObjects.Length;i++){
			CollectableObjects[i].SetActive(collectableStart[i]);
		}
	}

	public void StartCollectable(){
		foreach(GameObject g in CollectableObjects){
			if(g.activeSelf && g.animation){
				g.animation.Play();
			}
		}
	}
}
