/*
 * Builds the character room at runtime from Resources prefabs and connects its parts to the HUD
 * and the sound manager. Generate must run first: it spawns the room, copies its camera, voice
 * source and camera pivot into the HUD, and sets RoomObject, which the hero and skin methods all
 * read. GenerateHeroes then fills one controller hero slot per id and blanks that hero's renderer,
 * and GenerateHeroSkin or the ReloadSkin coroutine later supplies the mesh and materials.
 * GenerateAudioContainer must run before GenerateAudio, and Clean clears the HUD links that
 * Generate and GenerateAudio set.
 */
using UnityEngine;
using System.Collections;

using PreviewLabs;

/// <summary>
/// Generate characters room.
/// </summary>
public class GenerateCharactersRoom : MonoBehaviour
{
    /// <summary>
    /// The logan skin.
    /// </summary>
    private const string LoganSkin = "Characters/Mesh/Logan_Mesh";

    /// <summary>
    /// The megan skin.
    /// </summary>
    private const string MeganSkin = "Characters/Mesh/Megan_Mesh";

    /// <summary>
    /// The sgt skin.
    /// </summary>
    private const string SgtSkin = "Characters/Mesh/Sgt_Mesh";

    /// <summary>
    /// The HUD.
    /// </summary>
    public Hud HUD;

    /// <summary>
    /// The room object.
    /// </summary>
    public GameObject RoomObject;
    
    /// <summary>
    /// The hero object.
    /// </summary>
    public GameObject[] HeroObject;
	
    /// <summary>
    /// The last loaded skins.
    /// </summary>
    public int[] LastLoadedSkins;

    /// <summary>
    /// The audio container.
    /// </summary>
    public GameObject AudioContainer;

    /// <summary>
    /// The audio object.
    /// </summary>
    public GameObject AudioObject;

    /// <summary>
    /// The lightmap.
    /// </summary>
    public string Lightmap;

    /// <summary>
    /// The hero.
    /// </summary>
    public string Hero;

    /// <summary>
    /// The hero audio.
    /// </summary>
    public string HeroAudio;

    /// <summary>
    /// Generate the specified name and BundleId.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="BundleId">Bundle identifier.</param>
    public CharactersRoom Generate(string name, string BundleId = "ClassRooms")
    {
        // The room spawns at this object's position and rotation from "ClassRooms_Bundle/" plus
        // the name, and its prefab must carry a RoomInfo component.
        this.RoomObject = Instantiate(Resources.Load("ClassRooms_Bundle/" + name, typeof(GameObject)), this.transform.position, this.transform.rotation) as GameObject;
        this.HUD.RoomCamera = this.RoomObject.GetComponent<RoomInfo>().Kamera;
        this.HUD.Player.SFXManager.RoosterVoiceSource = this.RoomObject.GetComponent<RoomInfo>().VoiceSource;
        this.HUD.RomCamPosBeh = this.RoomObject.GetComponent<RoomInfo>().CamPivot;
        this.Lightmap = this.RoomObject.GetComponent<RoomInfo>().Lightmap;
        this.Hero = this.RoomObject.GetComponent<RoomInfo>().Hero;
        this.HeroAudio = this.RoomObject.GetComponent<RoomInfo>().HeroAudio;
        return this.RoomObject.GetComponent<RoomInfo>().Controler;
    }

    /// <summary>
    /// Generates the audio container.
    /// </summary>
    public void GenerateAudioContainer()
    {
        // GenerateAudio writes into this container's RoomInfo, so this must be called first.
        this.AudioContainer = Instantiate(Resources.Load("CharacterRoom_AudioContainer", typeof(GameObject)), this.transform.position, this.transform.rotation) as GameObject;
    }

    /// <summary>
    /// Generates the audio.
    /// </summary>
    /// <param name="name">Name.</param>
    public void GenerateAudio(string name, int id)
    {
        // Loads a prefab named from both arguments; for example, name "X" with id 2 loads "X_2".
        this.AudioObject = Instantiate(Resources.Load(name + "_" + id, typeof(GameObject)), this.transform.position, this.transform.rotation) as GameObject;

        // Only the sounds for slot id are copied, so the container's RoomInfo must already have an
        // entry at that index.
        this.AudioContainer.GetComponent<RoomInfo>().Heros[id].sounds = this.AudioObject.GetComponent<RoomInfo>().Heros[id].sounds;

        this.HUD.Player.SFXManager.CharactersRoom = this.AudioContainer.GetComponent<RoomInfo>();

        // The temporary prefab is discarded once its sound references have been copied into the
        // container.
        DestroyImmediate(this.AudioObject);
    }

    /// <summary>
    /// Generates the hero.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="id">Unique ID.</param>
    public void GenerateHeroes(string name, int id)
    {
        // Guarantees at least three slots; a shorter array is replaced outright, which drops any
        // heroes it already referenced.
        if (this.HeroObject == null)
        {
            this.HeroObject = new GameObject[3];
        }
        else if (this.HeroObject.Length < 3)
        {
            this.HeroObject = new GameObject[3];
        }

        // This uses the same naming as GenerateAudio, so id also picks the array slot and must be
        // below its length.
        this.HeroObject[id] = Instantiate(Resources.Load(name + "_" + id, typeof(GameObject)), this.transform.position, this.transform.rotation) as GameObject;

        // The prefab's RoomInfo lists heroes by slot, and only the entry at this id is copied into
        // the room controller.
        this.RoomObject.GetComponent<RoomInfo>().Controler.Heroes[id] = this.HeroObject[id].GetComponent<RoomInfo>().Heros[id].HeroObject;

        if (this.HeroObject[id].GetComponent<RoomInfo>().RosterEvents)
        {
            // Expects at least three EventObjects: index 0 is the plate, 2 the open event and 1
            // the close event.
            this.HeroObject[id].GetComponent<RoomInfo>().RosterEvents.MetalPlate = this.RoomObject.GetComponent<RoomInfo>().EventObjects[0];
            this.HeroObject[id].GetComponent<RoomInfo>().RosterEvents.MetalPlateOpen = this.RoomObject.GetComponent<RoomInfo>().EventObjects[2];
            this.HeroObject[id].GetComponent<RoomInfo>().RosterEvents.MetalPlateClose = this.RoomObject.GetComponent<RoomInfo>().EventObjects[1];
        }

        // The renderer is emptied so nothing shows until GenerateHeroSkin assigns a skin.
        this.RoomObject.GetComponent<RoomInfo>().Controler.Heroes[id].GetComponent<RoosterCharacterBeh>().Rend.sharedMesh = null;
        this.RoomObject.GetComponent<RoomInfo>().Controler.Heroes[id].GetComponent<RoosterCharacterBeh>().Rend.materials = new Material[0];
    }

    /// <summary>
    /// Reloads the skin.
    /// </summary>
    public IEnumerator ReloadSkin(int id)
    {
        // Drops the mesh, materials and headgear so the old skin's assets lose these references
        // before unloading.
        this.RoomObject.GetComponent<RoomInfo>().Controler.Heroes[id].GetComponent<RoosterCharacterBeh>().Rend.sharedMesh = null;
        this.RoomObject.GetComponent<RoomInfo>().Controler.Heroes[id].GetComponent<RoosterCharacterBeh>().Rend.materials = new Material[0];
        DestroyImmediate(this.RoomObject.GetComponent<RoomInfo>().Controler.Heroes[id].GetComponent<RoosterCharacterBeh>().HeadGear);

        // Runs as a coroutine; it waits a frame, then waits for UnloadUnusedAssets to finish
        // before loading the new skin.
        yield return null;

        AsyncOperation _async = Resources.UnloadUnusedAssets();
        yield return _async;

        this.GenerateHeroSkin(id);

        yield return null;
    }
	
    /// <summary>
    /// Generates the hero skin.
    /// </summary>
    public void GenerateHeroSkin(int id)
    {
        // Refresh skin
        string path = string.Empty;

        // The saved choice is read per hero; id 1 reads key "HeroSkin1" and falls back to 0.
        int Skin = PreviewLabs.PlayerPrefs.GetInt("HeroSkin" + id, 0);

        // LastLoadedSkins must be longer than id.
        this.LastLoadedSkins[id] = Skin;

        // Only ids 0, 1 and 2 set a path; any other id leaves it empty.
        switch (id)
        {
            case 0:
                // For example, skin 2 gives "Characters/Mesh/Logan_Mesh2".
                path = LoganSkin + Skin.ToString();

                break;

            case 1:
                path = MeganSkin + Skin.ToString();

                break;

            case 2:
                path = SgtSkin + Skin.ToString();

                break;
        }
            
        // The skin prefab is spawned 100 units below the origin and serves only as a carrier for
        // its assets.
        GameObject RefreshSkin = Instantiate(Resources.Load(path, typeof(GameObject)), Vector3.down * 100, Quaternion.identity) as GameObject;

        this.RoomObject.GetComponent<RoomInfo>().Controler.Heroes[id].GetComponent<RoosterCharacterBeh>().Rend.sharedMesh = RefreshSkin.GetComponent<HeroMeshRes>().HeroMesh;

        this.RoomObject.GetComponent<RoomInfo>().Controler.Heroes[id].GetComponent<RoosterCharacterBeh>().Rend.sharedMaterials = RefreshSkin.GetComponent<HeroMeshRes>().HeroMats;

        // The headgear is re-parented under the hero's head with its local pose kept, so it
        // survives the carrier's destruction below.
        if (RefreshSkin.GetComponent<HeroMeshRes>().headgear)
        {
            RefreshSkin.GetComponent<HeroMeshRes>().headgear.transform.SetParent(this.RoomObject.GetComponent<RoomInfo>().Controler.Heroes[id].GetComponent<RoosterCharacterBeh>().Head, false);

            this.RoomObject.GetComponent<RoomInfo>().Controler.Heroes[id].GetComponent<RoosterCharacterBeh>().HeadGear = RefreshSkin.GetComponent<HeroMeshRes>().headgear;
        }

        // The carrier is destroyed; the mesh and materials it referenced stay assigned to the
        // hero's renderer.
        DestroyImmediate(RefreshSkin);
    }

    /// <summary>
    /// Clean this instance.
    /// </summary>
    public void Clean()
    {
        // Undoes the HUD and sound-manager links made by Generate and GenerateAudio.
        this.HUD.Player.SFXManager.RoosterVoiceSource = null;

        this.HUD.Player.SFXManager.CharactersRoom = null;

        this.HUD.RoomCamera = null;

        this.HUD.RomCamPosBeh = null;
    }
}
