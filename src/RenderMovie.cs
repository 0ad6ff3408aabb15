using UnityEngine;
using System.Collections;
using System.IO;

public class RenderMovie : MonoBehaviour
{
	public bool StartOnAwake;
	
	public bool EnterKeyStart;
	
	public bool ForceAnimator;
	
	public string[] AnimatorState;
	
	int AnimatorId;
	
	//for jpg fromats
	public int JpgQuality = 100;
	
	//Width of screenshots
	public int Width  = 1080;
	
	//Height of screenshots
	public int Height = 1920;
	
	//0 - .png; 
	//1 - .jpg;
	public enum FormatTypes{PNG, JPG};
	
	public FormatTypes Format;
	
	//Name file
	public string Name;
	
	//Number of digits in file number
	public int Pading = 1;
	
	// Record the number of frames
	int Counter;
	
	// Toggles to record
	bool Record;
		
	// Speed animation
	public float SlowDown = 0.1f;
	
	// frame count
	public int RecordFrames = 100;
	
	// Number of frames per second
	public int RecordFramerate = 30;
	
	// Timer value for the number of frames
	float Timer;
	
	//Get string name + _000 + Counter
	public string ScreenShotName(string nam="", int id=0)
	{
		// Pading sets the minimum digit count, and values below 1 count as 1. With nam
		// "Video/Run", id 7 and Pading 3 the result is "Video/Run_007".
		string Format = string.Empty;
		if (Pading<1) 
			Format = "0";
		else 
			for (int i = 0; i < Pading; i++)
				Format += "0";
			
		return nam + "_" + id.ToString(Format);
	}

	// Record animation
	void ActivateRecord()
	{
		Counter = 0;
		Timer = 0;
		Record = true;
		
		// Slowing time lets each capture finish before the game moves far. Timer adds scaled
		// deltaTime, so captures are spaced in game time: with RecordFramerate 30 and SlowDown 0.1
		// that is one every 1/30 game second, about every third of a real second.
		Time.timeScale = SlowDown;
	}
	
	void Start(){
		
		AnimatorId = 0;
		if( StartOnAwake ) {
			Invoke ( "ActivateRecord", 0.1f); 
		}
	}
	
		// Update time to record frames
	void LateUpdate()
	{
		if( Input.GetKeyDown(KeyCode.Return) && Record == false && EnterKeyStart && StartOnAwake == false ) {
			ActivateRecord();
		}
		
		if(Record)
		{
			Timer += Time.deltaTime;
			// At most one capture starts per LateUpdate, so a slow frame delays captures instead
			// of skipping them. Frames 0 through RecordFrames are all saved, so 100 gives 101
			// files.
			if (Timer > (1.0f / RecordFramerate) * Counter)
			{
				StartCoroutine(TakeShoot(Counter) );
				Counter++;
				if (Counter > RecordFrames){
					Record = false;
					Time.timeScale = 1;
			
					AnimatorId++;
					Debug.LogWarning("Finished recording animation " + "\""+ Name +"\"");
				}
			}
		}
	}
	
	IEnumerator TakeShoot(int id)
	{
		// Wait until frame is complete
		yield return new WaitForEndOfFrame();
		
		int newWidht = Width;
		int newHeight = Height;
		
		// Create texture for shooting
		RenderTexture rt = new RenderTexture(newWidht, newHeight, 24);
		// The camera renders again into an offscreen target, so the image size follows Width and
		// Height, not the screen.
		camera.targetTexture = rt;
		Texture2D screenShot = new Texture2D(newWidht, newHeight, TextureFormat.RGB24, false);
		camera.Render();
		RenderTexture.active = rt;
		screenShot.ReadPixels(new Rect(0, 0, newWidht, newHeight), 0, 0);
		
		// Back back texture camera
		camera.targetTexture = null;
		RenderTexture.active = null;
		// The texture is only freed after ReadPixels has copied its contents into screenShot.
		DestroyImmediate(rt);
	
			// Encoding data to the selected format
		string filename = string.Empty;
		
		// The path is relative to the working directory. WriteAllBytes throws if the Video folder
		// does not exist.
		filename = ScreenShotName( "Video/" + Name , id);
				
		byte[] bytes;
		
		switch(Format)
		{
		case FormatTypes.PNG:
			bytes = screenShot.EncodeToPNG();
			filename += ".png";
			File.WriteAllBytes (filename, bytes);
			break;	
		case FormatTypes.JPG:
			bytes = screenShot.EncodeToJPG(JpgQuality);
			filename += ".jpg";
			File.WriteAllBytes (filename, bytes);
			break;		
		}
		
		DestroyImmediate(screenShot);
		bytes = null;
	}
}
