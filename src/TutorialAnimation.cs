using UnityEngine;

/// <summary>
/// Tutorial panel with one arrow (swipe or tap hint) per tutorial step; DisableTutorial lets the
/// panel play out before it hides, ForceDisable hides it at once.
/// </summary>
public class TutorialAnimation : MonoBehaviour {
	public GameObject[] Arrows;
	public Animation Anim;
	public float HideTime = 0.3f;

	public void ShowTutorialArrow(int id){
		CancelInvoke("ForceDisable");
		gameObject.SetActive(true);
		for(int i=0;i<Arrows.Length;i++){
			Arrows[i].SetActive(i == id);
		}
		if(Anim){
			Anim.Play("Show");
		}
	}

	public void DisableTutorial(){
		if(Anim){
			Anim.Play("Hide");
			Invoke("ForceDisable", HideTime);
		}else{
			ForceDisable();
		}
	}

	public void ForceDisable(){
		CancelInvoke("ForceDisable");
		gameObject.SetActive(false);
	}
}
