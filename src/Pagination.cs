/*
 * Draws a row of page indicator sprites and marks the current one by scaling it to 1.3, tinting it
 * Selected and turning off its collider so it cannot be pressed again. ChangePageCount rebuilds
 * the row from PagePrefab when the count differs, wires each new MenuButton to ButtonReciver, and
 * snaps sizes and colors at once. ChangePage instead starts a repeating UpdatePagination that
 * eases sizes and colors toward their targets. OnEnable snaps to Page unless IgnoreOnEnable is
 * set, and enabling, disabling and ChangePageCount all cancel a running animation.
 */
using UnityEngine;

public class Pagination : MonoBehaviour {
	
	public bool IgnoreOnEnable;
	
	public Color Selected;
	public Color Normal;
	
	public SpriteRenderer[] Pages;
	public int Page;
	
	/// <summary>
	/// Animation progress; UpdatePagination adds 0.02 per tick and cancels itself at 1, so a
	/// transition lasts about 50 ticks spaced 0.02 s apart.
	/// </summary>
	float Lerp;
	
	public GameObject PagePrefab;
	
	public string ButtonCodeIndex;
	public GameObject ButtonReciver;
	
	void OnEnable () {
		// Cancelling first keeps a leftover animation tick from overwriting the snapped state set
		// below.
		CancelInvoke();
		if(IgnoreOnEnable)
			return;
		foreach(SpriteRenderer page in Pages)
		{
			page.transform.localScale = Vector3.one * 0.75f;
			page.color = Normal;
		}
		Pages[Page].transform.localScale = Vector3.one * 1.3f;
		Pages[Page].color = Selected;
		Pages[Page].collider.enabled = false;
	}
	
	public void ChangePageCount(int count, int changeto)
	{
		CancelInvoke();
		
		if(Pages.Length != count)
		{
			foreach(SpriteRenderer page in Pages)
				Destroy(page.gameObject);
			
			Pages = new SpriteRenderer[count];
			for(int i = 0; i < count; ++i)
			{
				GameObject go = Instantiate(PagePrefab) as GameObject;
				go.transform.parent = transform;
				// Centres the row on the parent with 0.4 spacing; for count 3 the first offset is
				// -0.4 * 1 = -0.4, giving x = -0.4, 0 and 0.4.
				go.transform.localPosition = (Vector3.left * (0.4f * ((count - 1) / 2f))) + (Vector3.right * 0.4f * i);
				Pages[i] = go.GetComponent<SpriteRenderer>();
				
				// The button function is ButtonCodeIndex followed by the one-based page number, so
				// with ButtonCodeIndex "P" the first page gets "P1".
				go.GetComponent<MenuButton>().Function = ButtonCodeIndex + string.Empty + (i + 1);;
				go.GetComponent<MenuButton>().Reciver = ButtonReciver;
			}
		}
		
		// changeto must lie in 0..count-1, or the indexing below throws.
		Page = changeto;
		
		foreach(SpriteRenderer page in Pages)
		{
			page.transform.localScale = Vector3.one * 0.75f;
			page.color = Normal;
			page.collider.enabled = true;
		}
		Pages[Page].transform.localScale = Vector3.one * 1.3f;
		Pages[Page].color = Selected;
		Pages[Page].collider.enabled = false;
	}
	
	void UpdatePagination () {
		Lerp+=0.02f;
		for(int i = 0; i < Pages.Length; ++i)
		{
			if(i == Page)
			{
				Pages[i].transform.localScale = Vector3.Lerp(Pages[i].transform.localScale, Vector3.one * 1.3f, 0.08f);
				Pages[i].color = Color.Lerp(Pages[i].color, Selected, 0.08f);
			}
			else
			{
				Pages[i].transform.localScale = Vector3.Lerp(Pages[i].transform.localScale, Vector3.one * 0.75f, 0.08f);
				Pages[i].color = Color.Lerp(Pages[i].color, Normal, 0.08f); 
			}
		}
		if(Lerp >= 1)
			CancelInvoke();
	}
	
	void OnDisable () {
		CancelInvoke();
	}
	
	/// <summary>
	/// Only colliders switch immediately; scale and color follow through UpdatePagination, and Lerp
	/// restarts at 0 on each call.
	/// </summary>
	public void ChangePage (int changeto = 0) {
		foreach(SpriteRenderer page in Pages)
			page.collider.enabled = true;
		
			Pages[changeto].collider.enabled = false;
			Page = changeto;
		Lerp = 0;
		InvokeRepeating("UpdatePagination", 0.02f, 0.02f);
	}
}
