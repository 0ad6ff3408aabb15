/*
 * Runs the character-selection room: it works out which heroes are shown, labels the one picked
 * and tells the character menu whether it can be played. CheckIfHeroAvaiable creates the per-hero
 * class and step arrays that ShowName fills in later, so it has to run first. Clicks are raycast
 * onto objects tagged "Button" and handed to the HUD by name. Exit and Play drive a glow value
 * that Update fades up or down each frame. When an exit fade finishes, the room and classroom are
 * hidden and the HUD starts loading the chosen characters.
 */
using UnityEngine;

public class CharactersRoom : MonoBehaviour {

    public Hud HUD;
    public PlayerBeh Player;

    float GlowLerp = 0;

    public bool Exit = false;
    

    public GameplayButton LastGpButt;
    public GameObject[] Heroes;
    int[] HeroClass;
    int[] HeroStep;
    public TextMesh[] HeroNames;
    public TextMesh[] HeroNotInClass;

    public Color HeroNameColor;
    public Color HeroNameErrorColor;

    public GameObject Classroom;




    /// <summary>
    /// Bloom is added only above the lowest quality level, and only when no FastBloom is already on
    /// the object, so enabling the room again does not stack effects; quality above 1 also switches
    /// it to high resolution.
    /// </summary>
    void OnEnable() {
        if (QualitySettings.GetQualityLevel() > 0) {
            if (!gameObject.GetComponent<FastBloom>()) {
                gameObject.AddComponent<FastBloom>();
                FastBloom Fbil = gameObject.GetComponent<FastBloom>();
                Fbil.fastBloomShader = Shader.Find("Hidden/FastBloom");
                Fbil.threshhold = 0.319f;
                Fbil.intensity = 2.5f;
                Fbil.blurSize = 1.4f;
                Fbil.blurIterations = 2;

                if (QualitySettings.GetQualityLevel() > 1) {
                    Fbil.resolution = FastBloom.Resolution.High;
                }
            }
        }
    }

    /// <summary>
    /// A hero is shown unless it is hidden by the sick-hero event or has finished every step of its
    /// class; if at least three heroes have completed the story, all heroes are shown.
    /// </summary>
    public void CheckIfHeroAvaiable() {
        // Both arrays are sized from the story's hero names and are written by index in the loop
        // below and in ShowName.
        HeroClass = new int[HUD.MenuBeh.MenuMap.Story.Story1.HeroNames.Length];
        HeroStep = new int[HUD.MenuBeh.MenuMap.Story.Story1.HeroNames.Length];
        if (HUD.MenuBeh.MenuMap.Story.AllHeroComplited() >= 3) {
            for (int i = 0; i < Heroes.Length; i++) {
                Heroes[i].SetActive(true);
            }
        } else if (HUD.Player.Data.Event1) {
            for (int i = 0; i < Heroes.Length; i++) {
                // While Event1 is active, only the hero whose index is stored under
                // GameEvent1IsSick is hidden, and story progress is not checked.
                if (PreviewLabs.PlayerPrefs.GetInt("GameEvent1IsSick", 0) == i) {
                    Heroes[i].SetActive(false);
                } else {
                    Heroes[i].SetActive(true);
                }
                    
            }
        } else {
            for (int i = 0; i < Heroes.Length; i++) {
                    
                HeroClass[i] = PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[i] + "_class", 0);
                HeroStep[i] = PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[i] + "_step", 0);
                // A saved class index past the configured classes leaves the hero visible;
                // otherwise the hero is hidden once its saved step reaches the step count of that
                // class.
                if (HeroClass[i] >= HUD.MenuBeh.MenuMap.Story.Story1.Klasy.Length) {
                    Heroes[i].SetActive(true);

                } else if (HeroStep[i] >= HUD.MenuBeh.MenuMap.Story.Story1.Klasy[HeroClass[i]].Steps.Length) {
                    Heroes[i].SetActive(false);
                } else {
                    Heroes[i].SetActive(true);
                }
            }
        }

    }


    /// <summary>
    /// GlowLerp climbs while Exit is set and drops otherwise, and the glow is redrawn from it on
    /// every change.
    /// </summary>
    void Update() {
        Controls();

        if (Exit && GlowLerp < 1) {
            // At 1.75 per second, a glow starting from 0 reaches 1 in about 0.57 s.
            GlowLerp += Time.deltaTime * 1.75f;
            // Mathf.Lerp clamps its factor to 0..1, so the glow stays at 0 until GlowLerp passes
            // 0.2; for example, GlowLerp 0.6 gives (0.6 - 0.2) / 0.8 = 0.5.
            HUD.RoomGlowFx.UpdateVsible(Mathf.Lerp(0f, 1f, (GlowLerp - 0.2f) / 0.8f));

            

            if (GlowLerp >= 1) {
                gameObject.SetActive(false);
                Classroom.SetActive(false);
                HUD.LoadingCamera.SetActive(true);
                // The coroutine is started on the HUD because this object was deactivated two
                // lines earlier, and Unity cannot start a coroutine on an inactive object.
                HUD.StartCoroutine("LoadSelectedCharacters");
            }
        } else if (GlowLerp > 0) {
            // Without Exit set, the glow fades out at 1.5 per second, so a full glow clears in
            // about 0.67 s.
            GlowLerp -= Time.deltaTime * 1.5f;
            HUD.RoomGlowFx.UpdateVsible(Mathf.Lerp(0f, 1f, (GlowLerp - 0.2f) / 0.8f));
        }
    }

    /// <summary>
    /// Starts the glow fully lit and clears Exit, so Update fades the glow away as the classroom
    /// appears.
    /// </summary>
    public void Play() {
        Exit = false;
        GlowLerp = 1f;
        HUD.RoomGlowFx.UpdateVsible(Mathf.Lerp(0f, 1f, (GlowLerp - 0.2f) / 0.8f));
        Classroom.SetActive(true);
    }

    void Controls() {
        if (Input.GetMouseButtonDown(0)) {
            // The ray comes from the Camera on this object and only counts hits within 15 units on
            // the HUD's layer mask.
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            
            if (Physics.Raycast(ray, out hit, 15, HUD.mask)) {
                if (hit.collider.gameObject.tag == "Button") {
                    LastGpButt = hit.collider.gameObject.GetComponent<GameplayButton>();
                    // The hit button's Function string is handed to the HUD by name; LastGpButt
                    // holds the button only for the length of that call.
                    HUD.ButtonFunction(LastGpButt.Function);
                    LastGpButt = null;
                }
            }
        }
    }

    /// <summary>
    /// Every name and "not in class" label is hidden first, so only the label for this id can be
    /// left showing; the hero's class and step are then read again from saved prefs.
    /// </summary>
    public void ShowName(int id) {
            foreach (TextMesh T in HeroNames)
                T.gameObject.SetActive(false);

            foreach (TextMesh T in HeroNotInClass)
                T.gameObject.SetActive(false);
           
            HeroNames[id].gameObject.SetActive(true);

            bool IsPlayerCanPlayAsThisHero = true;

            HeroClass[id] = PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[id] + "_class", 0);
            HeroStep[id] = PreviewLabs.PlayerPrefs.GetInt(StoryConfig.GameSave + HUD.MenuBeh.MenuMap.Story.Story1.HeroNames[id] + "_step", 0);
            
            
            // A class index past the configured classes only logs a warning, so the name stays
            // shown without new text and the hero remains selectable.
            if (HeroClass[id] >= HUD.MenuBeh.MenuMap.Story.Story1.Klasy.Length) {
                Debug.LogWarning("name warning");
            } else if (HUD.Player.Data.Event1) {
                // The sick hero gets the localized text 21 plus a child label made from text 20
                // with "#" replaced by the hero's name; that child's GetText component is disabled
                // before its text is set directly.
                if (PreviewLabs.PlayerPrefs.GetInt("GameEvent1IsSick", 0) == id) {
                    HeroNames[id].gameObject.SetActive(false);
                    HeroNotInClass[id].text = HUD.MenuBeh.LocText.Hero[HUD.MenuBeh.LocText.LangId].Texts[21];
                    HeroNotInClass[id].transform.GetChild(0).GetComponent<GetText>().enabled = false;
                    HeroNotInClass[id].transform.GetChild(0).GetComponent<TextMesh>().text = HUD.MenuBeh.LocText.Hero[HUD.MenuBeh.LocText.LangId].Texts[20].Replace("#", HUD.MenuBeh.LocText.Hero[HUD.MenuBeh.LocText.LangId].Texts[id]);
                    HeroNotInClass[id].gameObject.SetActive(true);
                    IsPlayerCanPlayAsThisHero = false;
                } else {
                    HeroNames[id].gameObject.SetActive(true);
                    HeroNotInClass[id].gameObject.SetActive(false);
                    HeroNames[id].text = HUD.MenuBeh.LocText.Hero[HUD.MenuBeh.LocText.LangId].Texts[id];
                }
            } else if (HeroStep[id] >= HUD.MenuBeh.MenuMap.Story.Story1.Klasy[HeroClass[id]].Steps.Length) {
                // A hero that has finished every step of its class shows text 10 with its name in
                // place of "#" and keeps its name label hidden.
                HeroNames[id].gameObject.SetActive(false);
                HeroNotInClass[id].text = HUD.MenuBeh.LocText.Hero[HUD.MenuBeh.LocText.LangId].Texts[10].Replace("#", HUD.MenuBeh.LocText.Hero[HUD.MenuBeh.LocText.LangId].Texts[id]);
                HeroNotInClass[id].transform.GetChild(0).GetComponent<GetText>().enabled = true;
                HeroNotInClass[id].gameObject.SetActive(true);
            } else {
                HeroNames[id].gameObject.SetActive(true);
                HeroNotInClass[id].gameObject.SetActive(false);
                HeroNames[id].text = HUD.MenuBeh.LocText.Hero[HUD.MenuBeh.LocText.LangId].Texts[id];
            }
            // The hero can be played only if its name label is still active and the sick-hero case
            // did not apply.
            HUD.MenuBeh.CharacterSelectMenu.PlayerIsEnabled(HeroNames[id].gameObject.activeSelf && IsPlayerCanPlayAsThisHero);
        }

    void OnDestroy() {
        // Assets with no remaining references are released when the room is destroyed.
        Resources.UnloadUnusedAssets();
    }
}
