/*
 * Represents one diary page button, whose look and clickability come from the saved DiaryPage_<Id>
 * value: 0 is locked, 1 is new, and any other value is unlocked.
 */
using UnityEngine;

public class DiaryPageBtn : MonoBehaviour {

    public int Id;
    
    public Transform PageGfx;
    public Transform PageGfxPress;
    public TextMesh Name;
    public GameObject New;

    void OnEnable() {
    }




    public void SetPage(int id, string nam) {
        Id = id;
        Name.text = nam;
        // Each page is tilted up to 5 degrees around z by a fixed amount per id; id 0 gives
        // sin(0.3) × 5 ≈ 1.48 degrees.
        PageGfx.localRotation = Quaternion.Euler(Vector3.forward * Mathf.Sin(id * 1.8f + .3f) * 5f);
        PageGfxPress.localRotation = PageGfx.localRotation;
        // SetPage only sets the New marker, or greys out and disables a locked page; it does not
        // turn the collider or colors back on.
        if (PreviewLabs.PlayerPrefs.GetInt("DiaryPage_" + Id, 0) == 1) {
            New.SetActive(true);
        } else if (PreviewLabs.PlayerPrefs.GetInt("DiaryPage_" + Id, 0) == 0) {
            New.SetActive(false);
            GetComponent<BoxCollider>().enabled = false;
            PageGfx.GetComponent<SpriteRenderer>().color = new Color(.4f, .4f, .4f, 1f);
            Name.color = new Color(1f, 1f, 1f, .4f);
        } else {
            New.SetActive(false);
        }
    }

    /// <summary>
    /// UpdatePage handles both states, turning the collider and full colors back on for any
    /// unlocked value, so a page that was greyed out can be restored.
    /// </summary>
    public void UpdatePage() {

        if (PreviewLabs.PlayerPrefs.GetInt("DiaryPage_" + Id, 0) == 0) {
            New.SetActive(false);
            GetComponent<BoxCollider>().enabled = false;
            PageGfx.GetComponent<SpriteRenderer>().color = new Color(.4f, .4f, .4f, 1f);
            Name.color = new Color(1f, 1f, 1f, .4f);
        } else {
            if (PreviewLabs.PlayerPrefs.GetInt("DiaryPage_" + Id, 0) == 1) {
                New.SetActive(true);
            } else {
                New.SetActive(false);
            }
            GetComponent<BoxCollider>().enabled = true;
            PageGfx.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            Name.color = new Color(1f, 1f, 1f, 1f);
        }

       

    }
}
