/*
 * Plays gunshots through a pool of AudioSources so that shots can overlap. ChangeGun copies the
 * chosen gun's clip to every source. PlayShoot looks for an idle source, first with up to 10
 * random picks, then with an ordered scan, and finally restarts source 0. Each source's pitch is
 * taken from GunParams[gun].Pitch at that source's index, so the Pitch array needs an entry for
 * every source.
 */
using UnityEngine;

using System;

using PreviewLabs;

public class GunSound : MonoBehaviour {

	public AudioSource[] Sources;
	public AudioSource[] Guns;
	int GunShoot;

	[Serializable]
	public class GunParam{
		public float[] Pitch;
	}
	public GunParam[] GunParams;
	
	public void ChangeGun(int id){
		GunShoot = id;
		for(int i = 0; i < Sources.Length; ++i){
			Sources[i].clip = Guns[id].clip;
			// This pitch holds only until the next PlayShoot, which sets the pitch from GunParams
			// instead.
			Sources[i].pitch = Guns[id].pitch;
		}
	}

	public void PlayShoot(float Volume){
		int id = UnityEngine.Random.Range(0, Sources.Length);
		for(int i = 0; i < 10; ++i){
			id = UnityEngine.Random.Range(0, Sources.Length);
			if(!Sources[id].isPlaying){
				Sources[id].volume = Volume;
				Sources[id].pitch = GunParams[GunShoot].Pitch[id];
				Sources[id].Play();
				return;
			}
		}
		
		for(int i = 0; i < Sources.Length; ++i){
			if(!Sources[i].isPlaying){
				Sources[i].volume = Volume;
				Sources[i].pitch = GunParams[GunShoot].Pitch[i];
				Sources[i].Play();
				return;
			}
		}
		
		Sources[0].volume = Volume;
		Sources[0].pitch = GunParams[GunShoot].Pitch[0];
		Sources[0].Play();
	}
}
