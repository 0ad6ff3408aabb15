/*
 * Plays an enemy's hit, footstep, turn and spawn effects, mostly through a shared fxmanager whose
 * pooled particle systems and sound helper it reuses. Footstep finds the lowest foot, picks a
 * pooled particle that is not playing, and throttles its sound with a timer, and ShowEnemyRenderer
 * switches between two renderer variants based on the saved quality.
 */
using UnityEngine;

public class EnemyHitFX : MonoBehaviour {
	/// <summary>
	/// Passed to the FX sound helper as the sound index for the wall hit.
	/// </summary>
	public int SoundId;

    public bool IgnoreTraps;

    public bool Faster;

	public bool Baseball;

    public PersuitTriggerControl Control;

    public ParticleSystem GunHitPart;
    public ParticleSystem GunHeadHitPart;
    public ParticleSystem DieNormalPart;
    public ParticleSystem BlodPart;
    public Transform Center;
    public int ID;
    public fxmanager FX;
    public bool Boss;

    public Transform[] Foots;
    public Transform[] Hands;
    public Transform[] FXPivots;

    public AudioSource[] FootstepSFX;

    /// <summary>
    /// Time.time before which footstep sounds are skipped; particles still play on every step.
    /// </summary>
    private float FootTimer;
    public bool Used;

    public bool TurnPlayed;

    public ParticleSystem HeadPart;
    public AudioSource HeadSFX;

    public Animator Anims;

    public SkinnedMeshRenderer[] EnemyRenderer;
	void OnEnable () 
    {
        // Looks up the manager by tag only when none is assigned, which needs an object tagged
        // "FX" carrying an fxmanager.
        if (!FX)
			FX = GameObject.FindGameObjectWithTag("FX").GetComponent<fxmanager>();
	}
	
    public void GunHit()
    {
        GunHitPart.Play();
    }

    public void GunHit2()
    {
        // Places the blood effect at a random local offset, x within ±0.07, y within 0.39 to 0.52,
        // z within -0.25 to 0.03.
        BlodPart.transform.localPosition = new Vector3(Random.Range(0.07f, -0.07f), Random.Range(0.39f, 0.52f), Random.Range(0.03f, -0.25f));
        BlodPart.Play();
        // Rotating after placement points the effect away from Center, so the spray faces outward
        // from the body.
        BlodPart.transform.rotation = Quaternion.LookRotation(BlodPart.transform.position - Center.position, Vector3.up);
    }

    public void BossWallHit()
    {
        FX.SFX.ZombieeSound(3, SoundId, 3);
    }

    public void PlayHeadshoot()
    {
        // The head particle is optional, and the sound plays only when the particle exists as
        // well.
        if (!HeadPart)
            return;

        HeadPart.Play();

        if (!HeadSFX)
            return;

        HeadSFX.Play();
    }

    public void Footstep()
    {
        // This local ID hides the field of the same name; it picks the foot with the lowest world
        // height, which needs at least one foot.
        int ID = 0;
        for (int i = 1; i < Foots.Length; i++ )
        {
            if (Foots[i].position.y < Foots[ID].position.y)
                ID = i;
        }
        // Up to 10 retries look for a pooled particle that is not playing; after that the last
        // pick is reused even if it is still playing.
        int NumTimes = 10;
        int TMPID = 0;
        if (Boss)
        {
            TMPID = Random.Range(0, FX.BossFootstepFX.Length);
            while (NumTimes>0 && FX.BossFootstepFX[TMPID].isPlaying)
            {
                NumTimes--;
                TMPID = Random.Range(0, FX.BossFootstepFX.Length);
            }
            // The effect sits under the chosen foot in x and z but at the enemy root's height.
            FX.BossFootstepFX[TMPID].transform.position = new Vector3(Foots[ID].position.x, transform.position.y, Foots[ID].position.z);
            FX.BossFootstepFX[TMPID].Play();
            // The particle plays on every call, but boss sounds play at most every 0.05 s and
            // other enemies' at most every 0.1 s.
            if (FootTimer > Time.time)
                return;

            FX.SFX.PlayHeavyRun(FX.SFX.Player.BossClose);
            FootTimer = Time.time + 0.05f;

            // The same Player.BossClose value feeds the heavy run sound and the weight of camera
            // animator layer 1, where the HeavyFoot state restarts from time 0.
            FX.SFX.Player.CameraAnimator.SetLayerWeight(1, FX.SFX.Player.BossClose);
            FX.SFX.Player.CameraAnimator.Play("HeavyFoot", 1, 0);
        }
        else
        {
            TMPID = Random.Range(0, FX.EnemyFootstepFX.Length);
            while (NumTimes > 0 && FX.EnemyFootstepFX[TMPID].isPlaying)
            {
                NumTimes--;
                TMPID = Random.Range(0, FX.EnemyFootstepFX.Length);
            }
            FX.EnemyFootstepFX[TMPID].transform.position = new Vector3(Foots[ID].position.x, transform.position.y, Foots[ID].position.z);
            FX.EnemyFootstepFX[TMPID].Play();
            if (FootTimer > Time.time)
                return;

			int SFXID = Random.Range(0, FootstepSFX.Length);
			// Volume is 0.2 scaled by the global SFX volume.
			FootstepSFX[SFXID].volume = 0.2f * FX.SFX.SFXVolume;
			FootstepSFX[SFXID].Play();

            FootTimer = Time.time + 0.1f;
        }
    }

    public void TurnHandsHit()
    {
        // Uses the midpoint of the first two hands, so Hands needs at least two entries.
        Vector3 FXPos = (Hands[0].position + Hands[1].position) / 2;

        Quaternion Rot;

        // When the hands' midpoint lies on the enemy's right side (angle below 90 degrees) the
        // effect faces left, otherwise it faces right.
        if (Vector3.Angle(transform.right, FXPos - transform.position) < 90)
        {
            Rot = Quaternion.LookRotation(-transform.right);
        }
        else
        {
            Rot = Quaternion.LookRotation(transform.right);            
        }

        int ID = Random.Range(0, FX.EnemyTurnHansFX.Length);
        FX.EnemyTurnHansFX[ID].transform.position = FXPos;
        FX.EnemyTurnHansFX[ID].transform.rotation = Rot;
        FX.EnemyTurnHansFX[ID].Play();
    }

    public void ObstacleKnee()
    {
    }

    public void ObstaclePelvis()
    {
    }

    public void ShowEnemyRenderer(bool on)
    {
        // Quality above 0 (saved as level+1) uses renderer 0 and hides 1; missing or 0 uses
        // renderer 1. The array needs at least two entries.
        if (PreviewLabs.PlayerPrefs.GetInt("SavedQuality", 0) > 1)
        {
            // The variant not in use is hidden both as an object and as a component.
            EnemyRenderer[1].gameObject.SetActive(false);
            EnemyRenderer[1].enabled = false;
            EnemyRenderer[0].enabled = on;
            EnemyRenderer[0].gameObject.SetActive(on);
        }
        else
        {
            EnemyRenderer[0].gameObject.SetActive(false);
            EnemyRenderer[0].enabled = false;
            EnemyRenderer[1].enabled = on;
            EnemyRenderer[1].gameObject.SetActive(on);
        }

        // The animator runs only while the enemy is shown.
        Anims.enabled = on;
    }

    void OnTriggerEnter(Collider other)
    {
      
    }

    public void BossSpawnSfx(int id)
    {
        FX.SFX.PlayBossSpawn(id, 0.0f);
    }
}
