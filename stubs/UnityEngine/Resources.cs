// Stand-in for the Unity engine: Resources (settings assets from JSON and texts from files beside the assembly; blank placeholders for art).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };

		static string FileOf(string path, string ext) { return Path.Combine(AppContext.BaseDirectory, "Resources", path + ext); }

		// Prefabs that the host holds for a path (Unity's asset database; the tests make them).
		public static readonly Dictionary<string, Object> Prefabs = new Dictionary<string, Object>();

		public static Object Load(string path, Type systemTypeInstance)
		{
			string name = Path.GetFileName(path);
			Object asset;
			if (Prefabs.TryGetValue(path, out asset)) return asset;
			if (typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance))
			{
				string file = FileOf(path, ".json");
				if (!File.Exists(file)) return null;
				asset = (Object)JsonSerializer.Deserialize(File.ReadAllText(file), systemTypeInstance, json);
			}
			else if (systemTypeInstance == typeof(TextAsset))
			{
				string file = FileOf(path, ".txt");
				if (!File.Exists(file)) return null;
				asset = new TextAsset(File.ReadAllText(file));
			}
			else if (systemTypeInstance == typeof(GameObject)) asset = new GameObject(name, false);
			else if (systemTypeInstance == typeof(Texture2D)) asset = new Texture2D(1, 1);
			else asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
			asset.name = name;
			return asset;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class TextAsset : Object
	{
		internal TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}
}
