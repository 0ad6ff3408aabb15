using UnityEngine;

/// <summary>
/// Holds localized texts by section as arrays of named languages, each with a text array, plus
/// per-language default mission settings; Awake sets LangId to 0.
/// </summary>
public class TextConfig : MonoBehaviour {

    /// <summary>
    /// Its six values match the names of six of the Language arrays; Hints and the mission arrays
    /// have no entry.
    /// </summary>
    public enum LocTypes
    {
        Menu,
        Tutorial,
        Hero,
        Statistics,
        Store,
        Ingame
    }
    public int LangId;

    /// <summary>
    /// Serializable lets these nested classes be edited in the inspector as array elements.
    /// </summary>
    [System.Serializable]
    public class Language
    {
        public string Name;
        public string[] Texts;
    }

    [System.Serializable]
    public class LanguageMission
    {
        public string Name;
        /// <summary>
        /// Default mission settings for each language, using StoryConfig's mission type.
        /// </summary>
        public StoryConfig.MissionTypeConfig[] DefaultMissionParames;
    }


    public Language[] Menu;
    public Language[] Tutorial;
    public Language[] Hero;
    public Language[] Statistics;
    public Language[] Store;
    public Language[] Ingame;
    public Language[] Hints;
    public LanguageMission[] MissionsDefault;
    public Language[] MissionsCustom;
    public Language[] MissionsHint;

    void Awake()
    {
        // Overrides any inspector value each time the component loads.
        LangId = 0;
    }
}
