/*
 * Shows one diary page at a time. Each page's prefab is loaded by index from the locker's
 * PagesResource list, and its text and voice are taken from that prefab. Turning a page slides the
 * pivot off to one side over a fixed number of timer ticks, then LoadDiary replaces the previous
 * page object, lays out the text and plays the voice. Loading is true while the reader is loading
 * or unloading. Opening a page saves it as read (2), and the reader lowers the music and SFX
 * volume prefs while it is enabled and sets them back to 1 when disabled.
 */
using UnityEngine;
using System.Collections;

public class DiaryPageReader : MonoBehaviour {

    public GenerateLocker Locker;

    public Menu MenuBeh;


    private float Lerp;

    public Transform Pivot;
    private int dir = 0;

    public MusicManager Music;
    public SoundManager Sfx;

    public AudioSource VoiceSource;

    public GameObject LastLoadedObject;
    public TextAsset tex;

    public TextLines ContentText;
    public TextMesh PageInfo;
    public bool Loading = false;


    public Transform EndPivot;

    public GameObject Speaker;

    void OnEnable() {
        // The pivot starts 10 units to the left and the first load waits 0.38 s; LoadDiary returns
        // the pivot to zero when it finishes.
        dir = -10;
        Pivot.localPosition = Vector3.right * dir;
        Invoke("LoadAtStart", .38f);

        Loading = false;
        
        PageInfo.text = Locker.LocText.Menu[Locker.LocText.LangId].Texts[31].Replace("#", "" + (MenuBeh.DiaryId + 1));
        // Saving 2 marks the page as read, which DiaryPageBtn shows as unlocked without the New
        // marker.
        PreviewLabs.PlayerPrefs.SetInt("DiaryPage_" + MenuBeh.DiaryId, 2);

        // While the reader is open, music is set to 0.3 and SFX to 0.5; OnDisable sets both back
        // to 1.
        PreviewLabs.PlayerPrefs.SetFloat("Music", .3f);
        PreviewLabs.PlayerPrefs.SetFloat("SFX", .5f);
        Music.UpdateVolume(1f);
        Sfx.UpdateVolume();

        
    }

    void OnDisable() {
        CancelInvoke();

        PreviewLabs.PlayerPrefs.SetFloat("Music", 1f);
        PreviewLabs.PlayerPrefs.SetFloat("SFX", 1f);
        Music.UpdateVolume(1f);
        Sfx.UpdateVolume();
    }

    void LoadAtStart() {
        // A coroutine cannot start on an inactive object, so a delayed call that arrives after
        // deactivation does nothing.
        if (!gameObject.activeInHierarchy)
            return;
        Loading = true;
        StartCoroutine("LoadDiary");
    }

    public void NextPage() {
        // Paging forward stops at the last resource and at any next page whose saved value is
        // still 0 (locked).
        if (MenuBeh.DiaryId >= Locker.PagesResource.Length - 1)
            return;
        
        if (PreviewLabs.PlayerPrefs.GetInt("DiaryPage_" + (MenuBeh.DiaryId + 1), 0) == 0)
            return;
        
        // Cancelling any earlier invokes stops a page turn that is still running before the new
        // one starts.
        CancelInvoke();
        VoiceSource.Stop();
        Lerp = 0;
        Pivot.localPosition = Vector3.zero;
        dir = -10;
        MenuBeh.DiaryId++;
        PreviewLabs.PlayerPrefs.SetInt("DiaryPage_" + MenuBeh.DiaryId, 2);
        PageInfo.text = Locker.LocText.Menu[Locker.LocText.LangId].Texts[31].Replace("#", "" + (MenuBeh.DiaryId + 1));
        // Each tick adds 0.05 to Lerp, so a turn takes 20 ticks of 0.02 s, about 0.4 s, before
        // LoadDiary starts.
        InvokeRepeating("Animating", .02f, .02f);
    }

    /// <summary>
    /// This mirrors NextPage but slides the page to the right and has no lock check, since earlier
    /// pages have already been opened.
    /// </summary>
    public void PreviousPage() {
        if (MenuBeh.DiaryId <= 0)
            return;
        
        CancelInvoke();
        VoiceSource.Stop();
        Lerp = 0;
        Pivot.localPosition = Vector3.zero;
        dir = 10;
        MenuBeh.DiaryId--;
        PreviewLabs.PlayerPrefs.SetInt("DiaryPage_" + MenuBeh.DiaryId, 2);
        PageInfo.text = Locker.LocText.Menu[Locker.LocText.LangId].Texts[31].Replace("#", "" + (MenuBeh.DiaryId + 1));
        InvokeRepeating("Animating", .02f, .02f);
    }

    public void StopAll() {
        Loading = true;
        VoiceSource.Stop();
        StartCoroutine("UnloadDiary");
    }

    void Animating() {
        Lerp += .05f;
        // SmoothStep eases the slide from 0 toward dir, which is -10 when paging forward and +10
        // when paging back.
        Pivot.localPosition = Vector3.right * Mathf.Lerp(0f, dir, Mathf.SmoothStep(0f, 1f, Lerp));
        if (Lerp >= 1f) {
            CancelInvoke();
            Lerp = 0;
            StartCoroutine("LoadDiary");

        }
    }

    public IEnumerator LoadDiary() {
        if (LastLoadedObject) {
            // The previous page object is destroyed and tex cleared before UnloadUnusedAssets
            // runs, so that page's assets have no references left and can be released.
            DestroyImmediate(LastLoadedObject);
            tex = null;


            yield return new WaitForSeconds(.02f);
        }
        AsyncOperation _async = Resources.UnloadUnusedAssets();
        yield return _async;
        yield return new WaitForSeconds(.02f);

        // DiaryId is clamped back into the range of PagesResource before it is used to index it.
        if (MenuBeh.DiaryId >= Locker.PagesResource.Length) {
            MenuBeh.DiaryId = Locker.PagesResource.Length - 1;
            Debug.Log("almost crashed cause pages");
        } else if (MenuBeh.DiaryId < 0) {
            MenuBeh.DiaryId = 0;
        }


        yield return StartCoroutine(GetObjectsAsync());
        ContentText.String = tex.text;
        ContentText.UpdateText();

        // The end marker is placed just below the text, but never higher than -7.05: a text height
        // of 3 gives -3.15, which clamps to -7.05, while a height of 20 gives -20.15.
        EndPivot.localPosition = Vector3.up * Mathf.Clamp(-.15f - 1f * ContentText.TextHeight(), -100f, -7.05f);

        MenuBeh.ScrollMenus[4].UpdateStart();


        // The voice clip comes from the DiaryPageData on the page object just created.
        VoiceSource.clip = LastLoadedObject.GetComponent<DiaryPageData>().Voice;
        VoiceSource.Play();

        Speaker.SetActive(true);

        PageInfo.text = Locker.LocText.Menu[Locker.LocText.LangId].Texts[31].Replace("#", "" + (MenuBeh.DiaryId + 1));


        dir = 0;
        Pivot.localPosition = Vector3.zero;

        Loading = false;
    }

    IEnumerator GetObjectsAsync() {

        // The page prefab named in PagesResource is loaded and instantiated at the reader's
        // position; the name of its text asset is then read from its DiaryPageData and loaded from
        // the Diary/English folder.
        LastLoadedObject = Instantiate(MassPack.PatcherResourcesLoad("Diary/" + Locker.PagesResource[MenuBeh.DiaryId], typeof(GameObject), "Diary", Locker.PagesResource[MenuBeh.DiaryId]), transform.position, transform.rotation) as GameObject;
        string TextName = LastLoadedObject.GetComponent<DiaryPageData>().FileName;
        tex = MassPack.PatcherResourcesLoad("Diary/English/" + TextName, typeof(TextAsset), "Diary", TextName) as TextAsset;
        yield return null;
    }

    /// <summary>
    /// Stops and clears the voice, destroys the current page and releases unused assets, then
    /// clears Loading.
    /// </summary>
    public IEnumerator UnloadDiary() {
        VoiceSource.Stop();
        VoiceSource.clip = null;
        if (LastLoadedObject) {
            DestroyImmediate(LastLoadedObject);
            tex = null;
        }
        AsyncOperation _async = Resources.UnloadUnusedAssets();
        yield return _async;
        yield return new WaitForSeconds(.01f);
        Loading = false;
    }
}
