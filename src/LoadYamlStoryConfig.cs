/*
 * Download gets the URL from MassPackCorridor and saves the body under StoryConfigYaml when it
 * succeeds. It then always runs Load, so a failed download falls back to the copy saved earlier.
 * Load parses the first YAML document and passes it to Fill, which walks the node tree by
 * reflection: scalars are converted, sequences become arrays, and mappings set public fields by
 * name. New builds objects that don't exist yet. LoadAlreadyWorking is set around the parse.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using YamlDotNet.RepresentationModel;

/// <summary>
/// Downloads the story config (YAML at the store's config_story_url), keeps it in PlayerPrefs and
/// loads it into Story.Story1. Keys name the fields of StoryConfig.Story and its classes; values
/// not in the file keep what the scene set.
/// </summary>
public class LoadYamlStoryConfig : MonoBehaviour
{
	public StoryConfig Story;

	public bool LoadAlreadyWorking;

	const string SAVE_KEY = "StoryConfigYaml";

	public IEnumerator Download()
	{
		string url = MassPackCorridor.GetConfigStoryUrl();
		if (!string.IsNullOrEmpty(url))
		{
			WWW www = new WWW(url);
			yield return www;
			if (string.IsNullOrEmpty(www.error))
			{
				PlayerPrefs.SetString(SAVE_KEY, www.text);
				PlayerPrefs.Save();
			}
			else
			{
				Debug.Log("Story config download failed: " + www.error);
			}
		}
		yield return StartCoroutine(Load());
	}

	public IEnumerator Load()
	{
		string text = PlayerPrefs.GetString(SAVE_KEY, string.Empty);
		// With nothing saved or no StoryConfig, the values from the scene stay as they are.
		if (Story == null || string.IsNullOrEmpty(text))
		{
			yield break;
		}
		LoadAlreadyWorking = true;
		YamlStream yaml = new YamlStream();
		yaml.Load(new StringReader(text));
		Story.Story1 = (StoryConfig.Story)Fill(typeof(StoryConfig.Story), yaml.Documents[0].RootNode, Story.Story1);
		Debug.Log("Story config loaded: " + Story.Story1.Name);
		LoadAlreadyWorking = false;
	}

	static object Fill(Type type, YamlNode node, object current)
	{
		YamlScalarNode scalar = node as YamlScalarNode;
		if (scalar != null)
		{
			if (type.IsEnum)
			{
				// Enum scalars must match a member name. Other scalars are parsed with the
				// invariant culture, so 1.5 reads the same on any device locale.
				return Enum.Parse(type, scalar.Value);
			}
			return Convert.ChangeType(scalar.Value, type, CultureInfo.InvariantCulture);
		}

		YamlSequenceNode sequence = node as YamlSequenceNode;
		if (sequence != null)
		{
			Type element = type.GetElementType();
			Array old = current as Array;
			Array array = Array.CreateInstance(element, sequence.Children.Count);
			for (int i = 0; i < array.Length; i++)
			{
				// Each element is filled on top of the old element at the same index. For example,
				// a three-item list over an old two-item array reuses the first two objects and
				// builds the third.
				array.SetValue(Fill(element, sequence.Children[i], old != null && i < old.Length ? old.GetValue(i) : null), i);
			}
			return array;
		}

		object target = current ?? New(type);
		foreach (var entry in ((YamlMappingNode)node).Children)
		{
			// Keys that name no public field are skipped.
			FieldInfo field = type.GetField(((YamlScalarNode)entry.Key).Value);
			if (field != null)
			{
				field.SetValue(target, Fill(field.FieldType, entry.Value, field.GetValue(target)));
			}
		}
		return target;
	}

	// A new object gets its nested classes and arrays made, as Unity's serializer gives them.
	static object New(Type type)
	{
		object target = Activator.CreateInstance(type);
		foreach (FieldInfo field in type.GetFields())
		{
			Type fieldType = field.FieldType;
			if (field.GetValue(target) == null && fieldType != typeof(string) && !typeof(UnityEngine.Object).IsAssignableFrom(fieldType))
			{
				field.SetValue(target, fieldType.IsArray ? Array.CreateInstance(fieldType.GetElementType(), 0) : New(fieldType));
			}
		}
		return target;
	}
}
