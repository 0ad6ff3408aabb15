/*
 * Points the camera at LookAtObject, easing its rotation toward a look rotation at a rate of
 * deltaTime times 6 while Active. DisableLook freezes the current pose as the start for LerpToTurn
 * and LerpToDeath, which blend toward TurnTransform or DeathTransform as the caller passes a 0 to
 * 1 progress. LerpFromDeath and LerpFromTurn blend from a fixed local pose toward the
 * second-chance targets. OnEnable sets the pivot depth from the screen aspect, and the Start
 * methods add event components that take over for cutscenes.
 */
using UnityEngine;

public class CameraLookAt : MonoBehaviour
{
    public PlayerBeh Player;

    public Transform MainPivot;
    public Transform Prop4x3;
    public Transform Prop16x9;
    /// <summary>
    /// Interpolation factor derived from the camera aspect in OnEnable.
    /// </summary>
    public float savedProp;

    public Transform LookAtObject;
    public Vector3 AdditionalPosition;

    [HideInInspector]
    public  Quaternion SmoothRotation;

    /// <summary>
    /// Pose captured when following stops; LerpToTurn and LerpToDeath start from it.
    /// </summary>
    Quaternion TurnDeathRotation;
    Vector3 TurnDeathPosition;
    Vector3 StartPosition;
    

    public Transform TurnTransform;
    public float TurnFOV;

    public Transform DeathTransform;
    public float DeathFOV;
    

    public Transform SecoundDeathTransform;
    public float SecoundDeathFOV;

    public Transform SecoundTurnTransform;
    public float SecoundTurnhFOV;

    public Transform BossTransform;
    public float BossFOV;

    public Transform Boss2Transform;
    public float Boss2FOV;

    public bool Active;

    [HideInInspector]
    public Vector3 UpDir;

    public Transform ClassEntryTransform;
    public Transform OutroTransform;
    public Transform OutroTransform2;
    public Transform[] HeadStartTransforms;

    void Start()
    {
        UpDir = transform.up;

        StartPosition = transform.localPosition;
        if (LookAtObject)
        {
            SmoothRotation = Quaternion.LookRotation(LookAtObject.position - transform.position + AdditionalPosition, UpDir);
        }
        transform.rotation = Quaternion.Lerp(transform.rotation, SmoothRotation, Time.deltaTime * 6.0f);
        Active = true;
    }

    /// <summary>
    /// Multiplies the aspect by 1.5, then rescales it so 0.8449848 maps to 0 and 1 maps to 1: an
    /// aspect of 0.6 gives 0.9, then about 0.355. Mathf.Lerp clamps, so values outside [0, 1] land
    /// on the 16:9 or 4:3 depth.
    /// </summary>
    void OnEnable()
    {
        savedProp = Player.HUD.GameplayCamera.aspect;
        savedProp /= 1.0f / 1.5f;
        savedProp -= 0.8449848f;
        savedProp /= 1.0f - 0.8449848f;

        MainPivot.localPosition = Vector3.forward * Mathf.Lerp(Prop16x9.localPosition.z, Prop4x3.localPosition.z, savedProp);
    }

    void Update()
    {
        if (!LookAtObject)
            return;


        if (Active)
        {
            SmoothRotation = Quaternion.LookRotation(LookAtObject.position - transform.position + AdditionalPosition, UpDir);
            transform.rotation = Quaternion.Lerp(transform.rotation, SmoothRotation, Time.deltaTime * 6.0f);
            // Refreshed only while following, so after DisableLook it holds the last followed
            // position.
            TurnDeathPosition = transform.position;
        }
    }

    /// <summary>
    /// Stores the rotation as the transition start; Update then stops steering.
    /// </summary>
    public void DisableLook()
    {
        TurnDeathRotation = transform.rotation;
        Active = false;
    }

    public void ReturnToStart()
    {
        // A zero StartPosition means Start has not recorded one, and the reset is skipped.
        if (StartPosition == Vector3.zero) return;

        transform.rotation = Quaternion.Lerp(transform.rotation, SmoothRotation, Time.deltaTime * 6.0f);
        transform.localPosition = StartPosition;
        SmoothRotation = Quaternion.LookRotation(LookAtObject.position - transform.position + AdditionalPosition, UpDir);
        Active = true;
    }
    /// <summary>
    /// Performs the same reset as ReturnToStart but leaves following off, so the second-chance
    /// lerps control the camera.
    /// </summary>
    public void SecoundChanceReturn()
    {
        if (StartPosition == Vector3.zero) return;

        transform.rotation = Quaternion.Lerp(transform.rotation, SmoothRotation, Time.deltaTime * 6.0f);
        transform.localPosition = StartPosition;
        SmoothRotation = Quaternion.LookRotation(LookAtObject.position - transform.position + AdditionalPosition, UpDir);
        Active = false;
    }

    /// <summary>
    /// The final pose eases both position and rotation with SmoothStep: a lerp of 0.25 moves
    /// 15.625% of the way.
    /// </summary>
    public void LerpToTurn(float lerp = 0)
    {
       
        transform.rotation = Quaternion.Lerp(TurnDeathRotation, TurnTransform.rotation, lerp);
        transform.position = Vector3.Lerp(TurnDeathPosition, TurnTransform.position, lerp);

        Vector3 _tPos = TurnDeathPosition;
        _tPos.x = Mathf.SmoothStep(TurnDeathPosition.x, TurnTransform.position.x, lerp);
        _tPos.y = Mathf.SmoothStep(TurnDeathPosition.y, TurnTransform.position.y, lerp);
        _tPos.z = Mathf.SmoothStep(TurnDeathPosition.z, TurnTransform.position.z, lerp);

        transform.position = _tPos;

        float _tLerp = Mathf.SmoothStep(0, 1, lerp);
        transform.rotation = Quaternion.Lerp(TurnDeathRotation, TurnTransform.rotation, _tLerp);
    }

    public void LerpToDeath(float lerp = 0)
    {
        Vector3 _tPos = TurnDeathPosition;
        _tPos.x = Mathf.SmoothStep(TurnDeathPosition.x, DeathTransform.position.x, lerp);
        _tPos.y = Mathf.SmoothStep(TurnDeathPosition.y, DeathTransform.position.y, lerp);
        _tPos.z = Mathf.SmoothStep(TurnDeathPosition.z, DeathTransform.position.z, lerp);

        transform.position = _tPos;

        float _tLerp = Mathf.SmoothStep(0, 1, lerp);
        transform.rotation = Quaternion.Lerp(TurnDeathRotation, DeathTransform.rotation, _tLerp);
    }

    public void LerpFromDeath(float lerp = 0)
    {
        float _localLerp = Mathf.SmoothStep(0, 1, lerp);

        Vector3 _tPos = TurnDeathPosition;
        // Easing is applied twice, once to the progress and again per axis, starting from the
        // fixed local pose (0, 0.6587, 0.8719).
        _tPos.x = Mathf.SmoothStep(0, SecoundDeathTransform.localPosition.x, _localLerp);
        _tPos.y = Mathf.SmoothStep(0.6587f, SecoundDeathTransform.localPosition.y, _localLerp);
        _tPos.z = Mathf.SmoothStep(0.8719f, SecoundDeathTransform.localPosition.z, _localLerp);

        transform.localPosition = _tPos;

        // Rotation blends from a fresh look at the target toward the second-chance pose.
        SmoothRotation = Quaternion.LookRotation(LookAtObject.position - transform.position + AdditionalPosition, UpDir);

        transform.rotation = Quaternion.Lerp(SmoothRotation, SecoundDeathTransform.rotation, _localLerp);
    }

    /// <summary>
    /// lerp drives position and lerp2 drives rotation independently. The start point is the fixed
    /// local pose converted to world space through the parent.
    /// </summary>
    public void LerpFromTurn(float lerp = 0, float lerp2 = 0)
    {
        float _localLerp = Mathf.SmoothStep(0, 1, lerp);
        float _localLerp2 = Mathf.SmoothStep(0, 1, lerp2);

        Vector3 _tPos = TurnDeathPosition;
        Vector3 _startPos = transform.parent.TransformPoint(new Vector3(0, 0.6587f, 0.8719f));

        _tPos.x = Mathf.SmoothStep(_startPos.x, SecoundTurnTransform.position.x, _localLerp);
        _tPos.y = Mathf.SmoothStep(_startPos.y, SecoundTurnTransform.position.y, _localLerp);
        _tPos.z = Mathf.SmoothStep(_startPos.z, SecoundTurnTransform.position.z, _localLerp);

        transform.position = _tPos;

        SmoothRotation = Quaternion.LookRotation(LookAtObject.position - transform.position + AdditionalPosition, UpDir);

        transform.rotation = Quaternion.Lerp(SmoothRotation, SecoundTurnTransform.rotation, _localLerp2);
    }


    /// <summary>
    /// Adds the WhatIsThat event only once and hands it this controller and the player's animation
    /// speed.
    /// </summary>
    public void StartWhatIsThat()
    {
        if (gameObject.GetComponent<WhatIsThat>())
            return;

        gameObject.AddComponent("WhatIsThat");

        gameObject.GetComponent<WhatIsThat>().CamControl = this;
        gameObject.GetComponent<WhatIsThat>().Speed = Player.PlayerAnimator.speed;

    }


    public void StartHeadStart()
    {
        gameObject.AddComponent("HeadStartEvent");

        gameObject.GetComponent<HeadStartEvent>().CamControl = this;
        gameObject.GetComponent<HeadStartEvent>().Speed = Player.PlayerAnimator.speed;

    }

    public void StartReachNextClass(int hero, float startAt = 0)
    {
        Debug.Log("next class");
        // Returns while an outro or class-entry event is already on this object, so neither of the
        // two starts while the other is present.
        if (gameObject.GetComponent<OutroEvent>())
            return;

        if (gameObject.GetComponent<LastClassEvent>())
            return;

        gameObject.AddComponent("LastClassEvent");

        gameObject.GetComponent<LastClassEvent>().CamControl = this;
        gameObject.GetComponent<LastClassEvent>().Hero = hero;
        gameObject.GetComponent<LastClassEvent>().BeginAtDark = startAt;

        Player.SFXManager.StopAllGameplaySounds();
        Player.Music.PlayClassEntry();

    }

    public void StartOutro(int hero, int id)
    {
        // Takes the same guard as StartReachNextClass before adding the outro event with the hero
        // and finished ids.
        Debug.LogError("outro");
        if (gameObject.GetComponent<OutroEvent>())
            return;

        if (gameObject.GetComponent<LastClassEvent>())
            return;

        gameObject.AddComponent("OutroEvent");

        gameObject.GetComponent<OutroEvent>().CamControl = this;
        gameObject.GetComponent<OutroEvent>().HeroId = hero;
        gameObject.GetComponent<OutroEvent>().FinishedId = id;


        Player.SFXManager.StopAllGameplaySounds();

    }



}
