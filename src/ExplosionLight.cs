using UnityEngine;

/// <summary>
/// Fades the light from Power.x to Power.y over Timer seconds, then hides the parent.
/// </summary>
public class ExplosionLight : MonoBehaviour {

    public Light GlowLight;
    public float Timer;
    public Vector2 Power;

    private float Lerp;
	// Use this for initialization
	void OnEnable () {
        Lerp = 0;
        GlowLight.intensity = Power.x;
	}
	
	// Update is called once per frame
	void Update () 
    {
        Lerp += Time.deltaTime;

        // A Timer of zero gives an infinite ratio; the parent hides on the first frame.
        GlowLight.intensity = Mathf.Lerp(Power.x, Power.y, Lerp / Timer);

        if (Lerp > Timer)
            transform.parent.gameObject.SetActive(false);
	}
}
