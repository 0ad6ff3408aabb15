/*
 * Builds the diary-page grid and tracks each page's progress in PlayerPrefs keys "DiaryPage_" plus
 * the page index. Enabling creates one button per PagesResource entry and counts the found pages.
 * Disabling destroys the buttons, so LastList is only valid while the object is enabled. A key
 * value of 0 means the page is not found, 1 shows the page's New marker and 2 hides it. When
 * ReadPageAtStart is set, enabling also picks a page for MainMenu and opens it once.
 */
using UnityEngine;
using PreviewLabs;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class GenerateLocker : MonoBehaviour 
{
	public bool ReadPageAtStart = false;
	public Menu MainMenu;
	public TextConfig LocText;
	public DiaryPageReader DiaryReader;
	public Transform ScrollableEnd;
	public Transform[] Menus;
	public Vector2 Margins;
	
	public TextMesh PagesFoundText;
	public Transform EndPivot;
	
	public GameObject Prefab;
	
	
	public string[] PagesResource;
	
	public DiaryPageBtn[] LastList;
	
	public void Generate()
	{				
		// Index i of LastList is the button for page i, which UpdateReadedPages relies on.
		LastList = new DiaryPageBtn[PagesResource.Length];
		ScrollableEnd.localPosition = Vector3.forward * -0.5f;
		
		float perl = 5.0f;
		
		int j = 0;
		int found = 0;
		for(int i = 0; i < PagesResource.Length;i++)
		{
			GameObject prefabTemp = Instantiate(Prefab) as GameObject;
			LastList[i] = prefabTemp.GetComponent<DiaryPageBtn>();
			LastList[i].SetPage(i,LocText.Menu[LocText.LangId].Texts[31].Replace("#",string.Empty+(i+1)));
			if(PlayerPrefs.GetInt("DiaryPage_"+i,0) > 0){found++;}
			
			// Row index, five buttons per row: i=0..4 give ceil(1..5/5)-1 = 0, and i=5 gives
			// ceil(6/5)-1 = 1.
			j = Mathf.CeilToInt((i+1)/perl);
			
			j--;
			if(j < 0){j = 0;}
			
			if(j < Menus.Length)
			{
				Menus[j].localPosition = Vector3.forward * -0.2f + Vector3.down * Margins.y * j + Vector3.down * 0.6f;
				prefabTemp.transform.parent = Menus[j];
				// Columns are centred: the left shift is (5-1)*Margins.x/2, so columns i-j*5 =
				// 0..4 land at -2, -1, 0, 1 and 2 times Margins.x.
				prefabTemp.transform.localPosition = Vector3.zero + Vector3.left * ((perl - 1) * Margins.x * 0.5f) + Vector3.right * Margins.x * (i - j*5);
				prefabTemp.transform.localRotation = Quaternion.identity;
				
				// Reassigned on every iteration, so after the loop the scroll end follows the last
				// placed button.
				ScrollableEnd.localPosition = Vector3.up * prefabTemp.transform.localPosition.y - Vector3.up * Margins.y * (j-1);
			}
			else
			{
				
				// Rows past the available Menus hang off the last one, shifted down one Margins.y
				// for each extra row.
				prefabTemp.transform.parent = Menus[Menus.Length-1];
				prefabTemp.transform.localPosition = Vector3.zero + Vector3.left * ((perl -1)* Margins.x * 0.5f) + Vector3.right * Margins.x * (i - j*5) + Vector3.down * Margins.y * (j - (Menus.Length-1));
				prefabTemp.transform.localRotation = Quaternion.identity;
				ScrollableEnd.localPosition = Vector3.up * prefabTemp.transform.localPosition.y  - Vector3.up * Margins.y * (j-1);
				
			}
		}
		
		// found counts every page whose key is above zero, whether it has been read or not.
		PagesFoundText.text = LocText.Menu[LocText.LangId].Texts[30] + " " + found + "/" + PagesResource.Length;
		
	}
	
	void Remove()
	{
		for(int i = 0; i < LastList.Length;i++)
		{
			Destroy(LastList[i].gameObject);
		}
		
		LastList = null;
	}
	
	void OnDisable()
	{
		Remove();
		
	}
	
	void  OnEnable ()
	{
		Generate();
		if(ReadPageAtStart == true)
		{
			
			
			// With at least two reward pages, it opens the page before the last unlocked one
			// instead of the last one.
			if(MainMenu.HUD.Summary.RevardDiaryCount >= 2)
			{
				MainMenu.DiaryId = SearchLastUnlockedPage() - 1;
			}
			else
			{
				MainMenu.DiaryId = SearchLastUnlockedPage();
			}
			
			
			
			
			MainMenu.RunFunction("DiaryPage");
			// Cleared so later enables only rebuild the grid.
			ReadPageAtStart = false;
		}
	}
	
	
	public int SearchLastUnlockedPage()
	{
			// Returns the page before the first one with key 0. If pages 0 and 1 are found and
			// page 2 is not, it returns 1. It returns -1 if page 0 is not found, and the last
			// index when all pages are found.
			for(int i = 0; i < PagesResource.Length;i++)
			{
				if(PlayerPrefs.GetInt("DiaryPage_"+i,0) == 0)
				{
					return i - 1;
				}
				
			}
			return PagesResource.Length - 1;
	}
	
	public void UnlockNextPage()
	{
		// Marks the first page that is not found as 1, so it counts as found and shows its New
		// marker.
		PlayerPrefs.SetInt("DiaryPage_" + (SearchLastUnlockedPage()+1),1);
	
	}
	
	public bool AnyUnreadedPage()
	{
		for(int i = 0; i < PagesResource.Length;i++)
		{
			if(PlayerPrefs.GetInt("DiaryPage_"+i,0) == 1)
			{
				return true;
			}
			
		}
		return false;
	}
	
	public void UpdateReadedPages()
	{
		// Walks LastList, so Generate must have run first; a page with value 0 keeps its marker as
		// it is.
		for(int i = 0; i < LastList.Length;i++)
		{
			if(PlayerPrefs.GetInt("DiaryPage_"+i,0) == 2)
			{
				LastList[i].New.SetActive(false);
			}
			else if(PlayerPrefs.GetInt("DiaryPage_"+i,0) == 1)
			{
				LastList[i].New.SetActive(true);
			}
			else{}
		}
	
		// Writes the PreviewLabs preferences to storage; UnlockNextPage does not do this itself.
		PlayerPrefs.Flush();
	}
	/// <summary>
	/// Determines whether this instance can spawn another diary page
	/// </summary>
	/// <returns><c>true</c> if instance can spawn diary page; otherwise, <c>false</c>.</returns>
	public bool AllowSpawnDiary()
	{
		// Compares against MainMenu.Locker's page list rather than this instance's. For example, 8
		// pages collected plus 4 mission pages against 12 pages returns false.
		if( (PlayerPrefs.GetInt("DiaryPagesCollectedIngame",0) + MainMenu.Konfig.DiaryPagesForMissions) >= MainMenu.Locker.PagesResource.Length)
		{
			
			return false;
		}
		
		
		
		
		return true;
	}
}
