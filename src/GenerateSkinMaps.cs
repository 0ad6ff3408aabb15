/*
 * Merges image pairs on key press: each Return runs LoadNextImage for the file at index LastFile
 * in Folder1Name, then advances LastFile. Its partner in Folder2Name has the same name with
 * File1Difference swapped for File2Difference. The output keeps the partner's pixels except the
 * 2048-square block at x 0, y 2048, which comes from the first image, and is saved as a JPG to
 * FolderOutput under a name using File3Difference.
 */
using UnityEngine;
using System.IO;

public class GenerateSkinMaps : MonoBehaviour {
	public string Folder1Name;
	public string Folder2Name;
	public string FolderOutput;
	public string File1Difference;
	public string File2Difference;
	public string File3Difference;

	/// <summary>
	/// Advances even when the partner file is missing, so each press moves past one file.
	/// </summary>
	public int LastFile;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if( Input.GetKeyDown( KeyCode.Return ) ) {
			LoadNextImage();
			LastFile++;
		}
	}

	private void LoadNextImage() {
		DirectoryInfo dir = new DirectoryInfo(Folder1Name);
		FileInfo[] info = dir.GetFiles();

		// Scans only to reach index LastFile; once LastFile reaches the file count, a press does
		// nothing.
		for( int i = 0; i < info.Length; i++ ) {
			if( i == LastFile ) {
				if( File.Exists( Folder2Name+"/"+info[i].Name.Replace( File1Difference, File2Difference ) ) ) {
					byte[] fileData1 = File.ReadAllBytes(Folder1Name+"/"+info[i].Name);
					byte[] fileData2 = File.ReadAllBytes(Folder2Name+"/"+info[i].Name.Replace( File1Difference, File2Difference  ) );
					
					Texture2D tex1 = new Texture2D(4096, 4096, TextureFormat.RGB24, false);
					tex1.LoadImage (fileData1);
					tex1.Apply();
					fileData1 = null;
					
					Texture2D tex2 = new Texture2D(4096, 4096, TextureFormat.RGB24, false);
					tex2.LoadImage (fileData2);
					tex2.Apply();
					fileData2 = null;
					
					

					Texture2D tex3 = new Texture2D(4096, 4096, TextureFormat.RGB24, false);
					tex3.SetPixels( tex2.GetPixels() );
					Color[] pix = tex1.GetPixels( 0, 2048, 2048, 2048 );
					tex3.SetPixels( 0, 2048, 2048, 2048, pix);
					tex3.Apply();
					
					byte[] textureData = tex3.EncodeToJPG(100);
					File.WriteAllBytes(FolderOutput+"/"+info[i].Name.Replace( File1Difference, File3Difference ), textureData );
					textureData = null;
					fileData1 = null;
					fileData2 = null;
					pix = null;
					
					DestroyObject( tex1 );
					DestroyObject( tex2 );
					DestroyObject( tex3 );
				}
				else {
					Debug.LogWarning( "File not exist: "+Folder2Name+"/"+info[i].Name.Replace( File1Difference, File2Difference) );
				}

				return;
			}
		}


	}
}
