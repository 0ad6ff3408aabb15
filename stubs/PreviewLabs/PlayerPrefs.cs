// Replacement for PreviewLabs.PlayerPrefs: the save file kept under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";

		static Dictionary<string, object> values;
		static string loadedFrom;
		static bool encrypted;

		public static void EnableEncryption(bool enabled) { encrypted = enabled; }

		// the values of the file under the current persistentDataPath, read on first use
		static Dictionary<string, object> Values
		{
			get
			{
				string path = Path.Combine(UnityEngine.Application.persistentDataPath, FileName);
				if (values != null && loadedFrom == path) return values;
				values = new Dictionary<string, object>();
				loadedFrom = path;
				if (!File.Exists(path)) return values;
				string text = File.ReadAllText(path);
				// written encoded while encryption was on
				if (!text.StartsWith("{")) text = Encoding.UTF8.GetString(Convert.FromBase64String(text));
				// Only this JSON layout is read, mapping each key to [type letter, value text],
				// not the library's own text format.
				foreach (KeyValuePair<string, string[]> e in JsonSerializer.Deserialize<Dictionary<string, string[]>>(text))
				{
					string v = e.Value[1];
					if (e.Value[0] == "i") values[e.Key] = int.Parse(v, CultureInfo.InvariantCulture);
					else if (e.Value[0] == "f") values[e.Key] = float.Parse(v, CultureInfo.InvariantCulture);
					else values[e.Key] = v;
				}
				return values;
			}
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }

		public static void Flush()
		{
			// The whole file is rewritten on each flush, changed or not, unlike the library, which
			// writes only after a change.
			Dictionary<string, string[]> file = new Dictionary<string, string[]>();
			foreach (KeyValuePair<string, object> e in Values)
			{
				string type = e.Value is int ? "i" : e.Value is float ? "f" : "s";
				file[e.Key] = new[] { type, Convert.ToString(e.Value, CultureInfo.InvariantCulture) };
			}
			string text = JsonSerializer.Serialize(file);
			if (encrypted) text = Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, text);
		}
	}
}
