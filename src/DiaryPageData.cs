/*
 * Holds a diary page's text file name and voice clip.
 */
using UnityEngine;

public class DiaryPageData : MonoBehaviour {

    public string FileName;
    public AudioClip Voice;

}
