using UnityEngine;

/// <summary>
/// Shows the average frame rate over each updateInterval.
/// </summary>
public class fps : MonoBehaviour {

	public float updateInterval = 0.5f;
	
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	public TextMesh FPSText;
	
	// Use this for initialization
	void Start () {
		
		timeleft = updateInterval;  
	}
	
	// Update is called once per frame
	void Update () {
		timeleft -= Time.deltaTime;
		// Dividing timeScale by deltaTime gives unscaled frames per second for this frame.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
    	 
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			string format = System.String.Format("{0:F2} FPS",fps);
			FPSText.text = format;
			
			// The interval restarts at its full length, dropping any overshoot.
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
