// Stand-in for the Unity engine: UnityEngine.PlayerPrefs, kept in memory and written to persistentDataPath on Save.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Stores only string values, read lazily from a JSON file. DeleteAll is internal here, unlike
	/// Unity's public one.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				return values;
			}
		}

		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string s) ? s : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }

		internal static void DeleteAll() { values = new Dictionary<string, string>(); }
	}
}
