using UnityEngine;

/// <summary>
/// Door cutscene shot: the camera swings round to look back at what bangs on the door, holds, then
/// returns and hands the run back to the player. Timer counts seconds times Speed.
/// </summary>
public class WhatIsThat : MonoBehaviour {

	public CameraLookAt CamControl;

	public float Speed = 1f;

	private float Timer;

	private Vector3 startPos;
	private Quaternion startRot;
	private float startFov;

	void Start(){
		CamControl.DisableLook();
		startPos = transform.localPosition;
		startRot = transform.localRotation;
		startFov = CamControl.Player.MainCam.camera.fieldOfView;
	}

	void LateUpdate(){
		Timer += Time.deltaTime*Speed;
		// 0-1 swing to the boss shot, 1-2.5 hold, 2.5-3.5 swing back, then the run goes on.
		float lerp = Timer < 2.5f ? Mathf.SmoothStep(0, 1, Timer) : Mathf.SmoothStep(1, 0, Timer-2.5f);
		Transform parent = transform.parent;
		Vector3 bossPos = parent ? parent.InverseTransformPoint(CamControl.BossTransform.position) : CamControl.BossTransform.position;
		Quaternion bossRot = parent ? Quaternion.Inverse(parent.rotation)*CamControl.BossTransform.rotation : CamControl.BossTransform.rotation;
		transform.localPosition = Vector3.Lerp(startPos, bossPos, lerp);
		transform.localRotation = Quaternion.Lerp(startRot, bossRot, lerp);
		CamControl.Player.MainCam.camera.fieldOfView = Mathf.Lerp(startFov, CamControl.BossFOV, lerp);
		if(Timer >= 3.5f){
			CamControl.ReturnToStart();
			CamControl.Player.Cutscene = false;
			Destroy(this);
		}
	}
}
