/*
 * Animates three shadow values on a door material, blending from the last set of values to a
 * randomly chosen next set and choosing a new target whenever a random timer runs out.
 * ChangeShader swaps the material between the animated shader and a plain unlit one and enables
 * this script only for the animated one.
 */
using UnityEngine;

public class DoorShadowAnim : MonoBehaviour {

    public Material DoorMat;
    public float Lerp;
    public float Timer;
    public int ID;
    /// <summary>
    /// Previous holds the start and Next the target of the blend for _Shadow1, _Shadow2 and
    /// _Shadow3.
    /// </summary>
    public float[] Previous = new float[3];
    public float[] Next = new float[3];

	// Use this for initialization
	void Start () {
        // Starting with Lerp 1 and Timer 0 makes the first Update pick a target at once.
        Lerp = 1;
        Timer = 0;
        ID = 0;
        Previous[0] = 0;
        Previous[1] = 0;
        Previous[2] = 0;

	}

    public void ChangeShader(bool on)
    {
        enabled = on;

        if (on)
        {
            DoorMat.shader = Shader.Find("Custom/DoorWindow");
        }
        else
        {
            DoorMat.shader = Shader.Find("Unlit/Texture");
        }
    }
	
	// Update is called once per frame
	void Update () 
    {

        if (Timer <= 0)
        {
            RandomizeNextShadow();
	    }
        Timer -= Time.deltaTime;

        // At 1.1 per second a blend takes about 0.91 s; Mathf.Lerp clamps beyond 1, so the values
        // then hold until the timer picks again.
        Lerp += Time.deltaTime * 1.1f;

        DoorMat.SetFloat("_Shadow1", Mathf.Lerp(Previous[0], Next[0], Lerp));
        DoorMat.SetFloat("_Shadow2", Mathf.Lerp(Previous[1], Next[1], Lerp));
        DoorMat.SetFloat("_Shadow3", Mathf.Lerp(Previous[2], Next[2], Lerp));
	}

    private void RandomizeNextShadow()
    {
        Previous[0] = Next[0];
        Previous[1] = Next[1];
        Previous[2] = Next[2];

        // ID 0 means all shadows off; the integer Random.Range excludes its upper bound, so after
        // an off phase 1 to 3 is forced and an off phase never follows another.
        if (ID == 0)
            ID = Random.Range(1, 4);
        else
        {
            ID = Random.Range(0, 4); 
        }

        // An off phase lasts 2 to 5 s, a shadow phase 1 to 4 s.
        if (ID == 0)
        {
            Timer = Random.Range(2.0f, 5.0f);
            Next[0] = 0;
            Next[1] = 0;
            Next[2] = 0;
        }
        else
        {
            Timer = Random.Range(1.0f, 4.0f);

            for (int i = 0; i < 3; i++)
            {
                // Only shadow ID-1 gets a strong value; for ID 2 the targets are roughly [0 to
                // 0.2, 0.8 to 1, 0 to 0.2].
                if (i == ID - 1)
                    Next[i] = Random.Range(0.8f, 1.0f);
                else
                    Next[i] = Random.Range(0.0f, 0.2f);

            }
        }

        // Restarting the blend at 0 makes it begin from the values just copied into Previous.
        Lerp = 0;

    }
}
