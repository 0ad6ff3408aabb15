/*
 * Registers the prefabs the room is to be built from, starts Hud's GenerateRoom coroutine by name
 * and steps frames until LoadingAssets clears. It then checks the result: a new controller, the
 * room's camera as Hud.RoomCamera, each hero's saved skin mesh, the voices and the hero room
 * screen.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using PP = PreviewLabs.PlayerPrefs;

// The characters room, built by Hud.GenerateRoom from the prefabs of the class, heroes,
// voices and skins.
public class RoomTests
{
	/// <summary>
	/// Registers a prefab at the path with a RoomInfo, no dynamic lights and the given number of
	/// hero entries, each with an empty sounds array.
	/// </summary>
	static RoomInfo Info(string path, int heroes)
	{
		RoomInfo info = RunnerScene.Prefab(path, typeof(RoomInfo)).GetComponent<RoomInfo>();
		info.DynamicLights = new Light[0];
		info.Heros = new RoomInfo.RoosterHero[heroes];
		for (int i = 0; i < heroes; i++) info.Heros[i] = new RoomInfo.RoosterHero { sounds = new AudioClip[0] };
		return info;
	}

	[Fact]
	public void RoomOfTheHerosClassIsBuiltWithEachHerosSavedSkin()
	{
		Driver.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory("room-tests").FullName;
		RunnerScene scene = new RunnerScene();
		Menu menu = scene.Menu();
		Hud hud = menu.HUD;
		hud.gameObject.AddComponent<LoadYamlStoryConfig>();
		hud.GameplayCamera.gameObject.AddComponent<AudioListener>();
		hud.GameplayCamera.gameObject.AddComponent<GUILayer>();
		hud.RoomGlowFx.gameObject.AddComponent<Camera>();
		foreach (GameObject frame in menu.MenuMap.MapPrefabs)
			scene.Fill(frame.AddComponent<MapFrame>(), 1);
		menu.MenuMap.Story.Story1.Klasy[0].Class = "Class1";
		// Skin 2 for hero 1: Megan gets Megan_Mesh2, while Logan and Sgt, with no saved skin, get
		// Mesh0, as the skins list sets out.
		PP.SetInt("HeroSkin1", 2);

		RoomInfo room = Info("ClassRooms_Bundle/Class1", 0);
		room.Kamera = RunnerScene.Child(room, "camera").AddComponent<Camera>();
		room.VoiceSource = new AudioSource[0];
		room.CamPivot = RunnerScene.Child(room, "pivot").AddComponent<RoomCamPivot>();
		room.EventObjects = new Transform[0];
		room.Lightmap = "Class1_light";
		room.Hero = "Hero";
		room.HeroAudio = "Voice";
		room.Controler = scene.Fill(RunnerScene.Child(room, "controler").AddComponent<CharactersRoom>(), 1);
		room.Controler.Heroes = new GameObject[3];
		Info("CharacterRoom_AudioContainer", 3);
		string[] skins = { "Characters/Mesh/Logan_Mesh0", "Characters/Mesh/Megan_Mesh2", "Characters/Mesh/Sgt_Mesh0" };
		for (int i = 0; i < 3; i++)
		{
			// Each voice prefab gives a clip only to its own hero, so hero 1 ends with exactly one
			// sound.
			Info("Voice_" + i, 3).Heros[i].sounds = new[] { new AudioClip() };
			RoomInfo hero = Info("Hero_" + i, 3);
			RoosterCharacterBeh beh = RunnerScene.Child(hero, "hero").AddComponent<RoosterCharacterBeh>();
			beh.Rend = beh.gameObject.AddComponent<SkinnedMeshRenderer>();
			hero.Heros[i].HeroObject = beh.gameObject;
			HeroMeshRes mesh = RunnerScene.Prefab(skins[i], typeof(HeroMeshRes)).GetComponent<HeroMeshRes>();
			mesh.HeroMesh = new Mesh();
			mesh.HeroMats = new Material[0];
		}
		hud.gameObject.SetActive(true);
		menu.gameObject.SetActive(true);
		Driver.Frame();

		hud.StartCoroutine("GenerateRoom");
		Assert.True(hud.LoadingAssets);
		Assert.True(Driver.RunUntil(() => !hud.LoadingAssets, 300));

		CharactersRoom built = hud.CharactersRoomCtrl;
		// The built controller is a new instance, not the prefab's own.
		Assert.NotSame(room.Controler, built);
		Assert.True(built.gameObject.activeSelf);
		Assert.Same(built.transform.parent.GetComponent<RoomInfo>().Kamera, hud.RoomCamera);
		for (int i = 0; i < 3; i++)
			Assert.Same(((GameObject)Resources.Prefabs[skins[i]]).GetComponent<HeroMeshRes>().HeroMesh, built.Heroes[i].GetComponent<RoosterCharacterBeh>().Rend.sharedMesh);
		Assert.Single(menu.Player.SFXManager.CharactersRoom.Heros[1].sounds);
		Assert.True(menu.Screens[1].activeSelf);
	}
}
