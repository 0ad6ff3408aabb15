/*
 * Wires a locker and a page reader into the runner scene's menu and registers a button prefab and
 * one DiaryPageData prefab per page name. It then unlocks a page and walks from the locker list
 * through reading that page to closing it, checking the saved DiaryPage values along the way. A
 * second test checks TextLines wrapping on its own.
 */
using System.IO;
using UnityEngine;
using Xunit;
using PP = PreviewLabs.PlayerPrefs;

// Diary pages collected in runs, read in the locker.
public class DiaryTests
{
	[Fact]
	public void LockerListsFoundPagesAndTheReaderShowsAndMarksOne()
	{
		Driver.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory("diary-tests").FullName;
		RunnerScene scene = new RunnerScene();
		Menu menu = scene.Menu();
		menu.gameObject.SetActive(true);
		Driver.Frame();
		GenerateLocker locker = scene.OnScreen<GenerateLocker>(menu, 12);
		DiaryPageReader reader = scene.OnScreen<DiaryPageReader>(menu, 13);
		GameObject text = RunnerScene.Child(reader, "text");
		text.AddComponent<TextMesh>();
		text.AddComponent<MeshRenderer>();
		reader.ContentText = text.AddComponent<TextLines>();
		reader.ContentText.String = "";
		reader.ContentText.MaxChar = 40;
		locker.PagesResource = new[] { "Page01", "Page02", "Page03" };
		locker.LocText.Menu[0].Texts[30] = "Pages found:";
		DiaryPageBtn button = RunnerScene.Prefab("button", typeof(BoxCollider), typeof(DiaryPageBtn)).GetComponent<DiaryPageBtn>();
		button.PageGfx = RunnerScene.Child(button, "gfx").AddComponent<SpriteRenderer>().transform;
		button.PageGfxPress = RunnerScene.Child(button, "press").transform;
		button.Name = RunnerScene.Child(button, "name").AddComponent<TextMesh>();
		button.New = RunnerScene.Child(button, "new");
		locker.Prefab = button.gameObject;
		foreach (string page in locker.PagesResource)
			RunnerScene.Prefab("Diary/" + page, typeof(DiaryPageData)).GetComponent<DiaryPageData>().FileName = page;
		// Page 0 is saved as 2, the value the test later expects for a page just read; the unlock
		// then adds page 1 as unread, giving 2 of 3 found.
		PP.SetInt("DiaryPage_0", 2);
		// Collected in a run: the next page, unread.
		locker.UnlockNextPage();

		menu.HUD.ButtonFunction("Locker");
		Assert.True(locker.gameObject.activeInHierarchy);
		Assert.Equal("Pages found: 2/3", locker.PagesFoundText.text);
		// Page 1 shows its new marker, and page 2, not yet found, has its collider switched off.
		Assert.True(locker.LastList[1].New.activeSelf);
		Assert.False(locker.LastList[2].GetComponent<BoxCollider>().enabled);

		// The page's button (MenuButton) hands its id to the menu, then runs DiaryPage.
		menu.DiaryId = locker.LastList[1].Id;
		menu.RunFunction("DiaryPage");
		// The page text arrives over several frames; the wait allows up to 60.
		Assert.True(Driver.RunUntil(() => text.GetComponent<TextMesh>().text != "", 60));
		Assert.Equal("Diary page 02.", text.GetComponent<TextMesh>().text.Trim());
		Assert.Equal(2, PP.GetInt("DiaryPage_1", 0));

		menu.RunFunction("DiaryClose");
		Assert.False(locker.LastList[1].New.activeSelf);
	}

	// A page's text wraps at its line length, and a first word longer than the line still shows.
	[Fact]
	public void PageTextWrapsAndKeepsAFirstWordLongerThanTheLine()
	{
		Driver.Reset();
		GameObject text = new GameObject("text");
		// The object is kept inactive while MaxChar and String are set, so the wrapped text is
		// checked once it is switched on.
		text.SetActive(false);
		text.AddComponent<TextMesh>();
		TextLines lines = text.AddComponent<TextLines>();
		// With 8 characters a line, "Wednesday," (10 characters) still takes the whole first line,
		// and "we ran" (6) fits on the second.
		lines.MaxChar = 8;
		lines.String = "Wednesday, we ran";
		text.SetActive(true);
		Assert.Equal("Wednesday,\nwe ran", text.GetComponent<TextMesh>().text);
	}
}
