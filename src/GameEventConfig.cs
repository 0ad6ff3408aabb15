/*
 * Describes the first timed game event: its mission list, goal tables, hour range and item icons.
 * It also reports how many bandages, pills or water the current event mission needs. Each query
 * reads the active mission index from "GameEvent1MissionId" and looks up that mission's Kind. A
 * Kind that does not use the item returns 0. Otherwise the goal comes from the table
 * Event1SelectedParams picks, at the index stored for that item. That stored index must be valid
 * for the chosen table.
 */
using UnityEngine;
	
public class GameEventConfig : MonoBehaviour {
	
	public StoryConfig Story;
	
	public int[] Event1Parameters;
	public int[] Event1Parameters2;
	public int[] Event1Parameters3;
	[System.Serializable]
	public class MisjaEvent1
	{
		/// <summary>
		/// Hidden from the inspector, so it is filled at runtime.
		/// </summary>
		[HideInInspector] public string HeroName;
		public bool CustomDesc;
		public int CustomDescId;
		public Vector2	Rations;
		public StoryConfig.MissionType Kind;
		public StoryConfig.PreferedPerk PreferedPerks;
	}
	
	public MisjaEvent1[] MissionsEvent1;
	public string ClassEvent1;
	
	public int Event1HourMin;
	public int Event1HourMax;
	
	public Sprite EventIconBandages;
	public Sprite EventIconMeds;
	public Sprite EventIconWater;
	
	#region functions
	
	public void GenerateEventMissions() {
	}
	
	public void LoadEventMissions() {
	}
	
	/// <summary>
	/// With Collected true (the default), returns the remaining amount: goal minus the stored
	/// "Event1__Bandages" count. With Collected false, it returns the goal itself. For example,
	/// goal 20 with 7 collected gives 13. The result goes negative if more than the goal was
	/// collected.
	/// </summary>
	public int isEvent1Bandages(bool Collected = true)
	{
		int Id = PreviewLabs.PlayerPrefs.GetInt("GameEvent1MissionId", 0);
		switch(MissionsEvent1[Id].Kind)
		{
			case StoryConfig.MissionType.EventPills:
				return 0;
			case StoryConfig.MissionType.EventPillsWater:
				return 0;
			case StoryConfig.MissionType.EventWater:
				return 0;
		}
		
		if(Collected)
			return Event1SelectedParams()[PreviewLabs.PlayerPrefs.GetInt("GameEvent1Mission_bandages", 0)] 
				- PreviewLabs.PlayerPrefs.GetInt("Event1__Bandages", 0);
		else
			return Event1SelectedParams()[PreviewLabs.PlayerPrefs.GetInt("GameEvent1Mission_bandages", 0)];
	}
	
	/// <summary>
	/// Same scheme as bandages, using the pills index and the "Event1__Pills" count. Bandage-only,
	/// bandage+water and water-only missions return 0.
	/// </summary>
	public int isEvent1Pills(bool Collected = true)
	{
		int Id = PreviewLabs.PlayerPrefs.GetInt("GameEvent1MissionId", 0);
		switch(MissionsEvent1[Id].Kind)
		{
			case StoryConfig.MissionType.EventBandage:
				return 0;
			case StoryConfig.MissionType.EventBandageWater:
				return 0;
			case StoryConfig.MissionType.EventWater:
				return 0;
		}
		
		if(Collected)
			return Event1SelectedParams()[PreviewLabs.PlayerPrefs.GetInt("GameEvent1Mission_pills", 0)] 
				- PreviewLabs.PlayerPrefs.GetInt("Event1__Pills", 0);
		else
			return Event1SelectedParams()[PreviewLabs.PlayerPrefs.GetInt("GameEvent1Mission_pills", 0)];
	}
	
	/// <summary>
	/// Same scheme for water, using "Event1__Water". Bandage-only, bandage+pills and pills-only
	/// missions return 0.
	/// </summary>
	public int isEvent1Water(bool Collected = true)
	{
		int Id = PreviewLabs.PlayerPrefs.GetInt("GameEvent1MissionId", 0);
		switch(MissionsEvent1[Id].Kind)
		{
			case StoryConfig.MissionType.EventBandage:
				return 0;
			case StoryConfig.MissionType.EventBandagePills:
				return 0;
			case StoryConfig.MissionType.EventPills:
				return 0;		
		}
		
		if(Collected)
			return Event1SelectedParams()[PreviewLabs.PlayerPrefs.GetInt("GameEvent1Mission_water", 0)] 
				- PreviewLabs.PlayerPrefs.GetInt("Event1__Water", 0);
		else
			return Event1SelectedParams()[PreviewLabs.PlayerPrefs.GetInt("GameEvent1Mission_water", 0)];
	}
	
	/// <summary>
	/// Single-item kinds read Event1Parameters, two-item kinds read Event1Parameters2, and any
	/// other kind falls through to Event1Parameters3.
	/// </summary>
	public int[] Event1SelectedParams()
	{
		int Kind = PreviewLabs.PlayerPrefs.GetInt("GameEvent1MissionId", 0);
		switch(MissionsEvent1[Kind].Kind)
		{
			case StoryConfig.MissionType.EventBandage:
				return Event1Parameters;
			case StoryConfig.MissionType.EventPills:
				return Event1Parameters;
			case StoryConfig.MissionType.EventWater:
				return Event1Parameters;
			case StoryConfig.MissionType.EventBandagePills:
				return Event1Parameters2;
			case StoryConfig.MissionType.EventPillsWater:
				return Event1Parameters2;
			case StoryConfig.MissionType.EventBandageWater:
				return Event1Parameters2;
		}
		
		return Event1Parameters3;
	}
	
	#endregion
	
}
