/*
 * Builds the store list, one button per Konfig.StoreKitData_ entry, stacked downward by Distance.
 * Each entry's element count picks the prefab, and a single element picks it by item type. The
 * buttons live only while the object is enabled. OnEnable subscribes to the ad-free and
 * double-rations purchase events and generates the list. OnDisable unsubscribes and destroys the
 * buttons, and each of those purchase events rebuilds the whole list.
 */
using UnityEngine;
using static MassPackCorridor;

public class GenerateStoreKitsPage : MonoBehaviour {

    public TextConfig Texts;
    public Menu MainMenu;
	public TextConfig LocText;
	public Config Konfig;
	
	public Transform[] Menus;
	public GameObject[] LastList;
	public Camera MenuCamera;
	public Transform ScrollableEnd;
	public ScrollableMenu Scroll;

    public GameObject PrefabProductPack1;
    public GameObject PrefabProductPack2;
    public GameObject PrefabProductPack3;
    public GameObject PrefabProductPackSingle;
    public GameObject PrefabProductPackRestore;

	/// <summary>
	/// Vertical spacing between rows, in local units.
	/// </summary>
	public float Distance = 1.558f;


	void Awake()
	{
		
    }

    public void Generate()
    {
        // Runs before Konfig.StoreKitData_ is read.
        MassPackCorridorActions.GenerateStoreKitsPage(this);

        int count = Konfig.StoreKitData_.Length;

		LastList = new GameObject[count];
        ScrollableEnd.localPosition = Vector3.forward * -0.5f;

        for (int i = 0; i < count; i++)
        {
            if (i < Menus.Length)
            {
                // Row i sits at -Distance*i, so with 1.558, row 2 is at -3.116.
                Menus[i].localPosition = Vector3.forward * -0.5f + Vector3.up * -Distance * (i);
            }

				Config.StoreKitData storeKitData = Konfig.StoreKitData_[i];
				
            GameObject prefab = null;
				// Entries with any other element count get no prefab, leaving a null slot in
				// LastList that Remove skips.
				switch(storeKitData.elementData_.Length)
				{
					case 1:
					// Ad-free and double-rations items use the single layout, restore uses its
					// own, and any other type uses the one-item pack.
					switch(storeKitData.elementData_[0].type_)
					{
						case StoreItemType.AD_FREE:
						case StoreItemType.DOUBLE_RATIONS:
						prefab = Instantiate(PrefabProductPackSingle) as GameObject;
						break;
						case StoreItemType.RESTORE:
						prefab = Instantiate(PrefabProductPackRestore) as GameObject;
						break;
						default:
						prefab = Instantiate(PrefabProductPack1) as GameObject;
						break;
					}
					LastList[i] = prefab;
					ProductButton productFromConfigPrefab = prefab.GetComponent<ProductButton>();
					if(productFromConfigPrefab != null)
					{
						productFromConfigPrefab.GeneratePackFromConfig(
							Konfig.StoreKitData_[i],
							i,
							LocText);
						
						// Uses MainMenu's camera, not MenuCamera.
						productFromConfigPrefab.SetScreenPos(MainMenu.camera);
					}
					break;
					
					case 2:
						prefab =  Instantiate(PrefabProductPack2) as GameObject;
					LastList[i] = prefab;
					productFromConfigPrefab = prefab.GetComponent<ProductButton>();
					if(productFromConfigPrefab != null)
					{
						productFromConfigPrefab.GeneratePackFromConfig(
							Konfig.StoreKitData_[i],
							i,
							LocText);
						
						productFromConfigPrefab.SetScreenPos(MainMenu.camera);
					}
					break;
					
					case 3:
						prefab =  Instantiate(PrefabProductPack3) as GameObject;
					LastList[i] = prefab;
					productFromConfigPrefab = prefab.GetComponent<ProductButton>();
					if(productFromConfigPrefab != null)
					{
						productFromConfigPrefab.GeneratePackFromConfig(
							Konfig.StoreKitData_[i],
							i,
							LocText);
						
						productFromConfigPrefab.SetScreenPos(MainMenu.camera);
					}
					break;
				}
				
			

            if (i < Menus.Length)
            {
                if (prefab != null)
                {
                    prefab.transform.parent = Menus[i];
                    prefab.transform.localPosition = Vector3.zero;
                    prefab.transform.localRotation = Quaternion.identity;

                    ScrollableEnd.position = prefab.transform.position - Vector3.up * Distance;
                }
            }
            else
            {
                if (prefab != null)
                {
                    // Entries beyond Menus go under the last menu, each one Distance lower: with 4
                    // menus, i=5 sits 2*Distance below it.
                    prefab.transform.parent = Menus[Menus.Length - 1];
                    prefab.transform.localPosition = Vector3.zero - Vector3.up * Distance * (i + 1 - Menus.Length);
                    prefab.transform.localRotation = Quaternion.identity;

                    // Resets the scroll pivot to its origin.
                    Scroll.Pivot.localPosition = Vector3.zero;
                }
            }

            // Overwrites the ScrollableEnd set above on each pass, so after the loop it sits at
            // -Distance*count.
            ScrollableEnd.localPosition = Vector3.up * -Distance * (count);
        }
			
			// Recomputes the scroll bounds after all buttons are placed.
			Scroll.UpdateStart();
    }

	void Remove()
	{
		for(int i = 0; i < LastList.Length;i++)
		{
			
			if(LastList[i] != null) {Destroy(LastList[i]);}
		}

		LastList = null;
	}
	
	void  OnDisable ()
	{
		// Handlers are removed before the buttons are destroyed, so no purchase event rebuilds a
		// disabled page.
		MassPackCorridorActions.eventsPlayerBuyAdFree_ -= EventPlayerBuyAdFree;
        MassPackCorridorActions.eventsPlayerBuyDoubleRations_ -= EventPlayerBuyDoubleRations;
	
		Remove();
	}
	
	void  OnEnable ()
	{
		MassPackCorridorActions.eventsPlayerBuyAdFree_ += EventPlayerBuyAdFree;
        MassPackCorridorActions.eventsPlayerBuyDoubleRations_ += EventPlayerBuyDoubleRations;
		Generate();
	}

    void EventPlayerBuyAdFree()
    {
        // Rebuilds the list from scratch.
        Remove();
        Generate();
    }

    void EventPlayerBuyDoubleRations()
    {
        Remove();
        Generate();
    }
}
