/*
 * Adds scroll pages for item themes beyond the built-in ones, then tells the scroll view and shop
 * button to recompute their positions.
 */
using UnityEngine;

public class AddPageAuto : MonoBehaviour {

	public static AddPageAuto instan;
	[SerializeField]
	private GameObject obj_Page;
	void Awake(){
		if (instan == null) {
			instan = this;
		}
		DisplayIcon ();
	}

	public void DisplayIcon(){
		// CheckNumberPage runs 0.1 s later rather than inside Awake.
		Invoke ("CheckNumberPage", 0.1f);
	}

	private void CheckNumberPage(){
		// Endpage is the id of the last listed theme; without server data it is the highest i from
		// 4 to 49 that has a saved item_i_0 sprite, and stays 4 if none exists.
		int Endpage = 4;
		ThemseItems thems = JsonThemesItem.instan.GetThemesItem ();
		if (thems != null) {
			print("LisID: " + thems.lis_ID.Count);
			Endpage = int.Parse(thems.lis_ID[thems.lis_ID.Count - 1]);
		} else {
			for(int i = 4; i < 50; i++){
				if(LoadSprites.instan.GetSpriteByName("item_" + i + "_0") != null){
					Endpage = i;
				}
			}
		}
		// Pages are cloned for indexes 6 to Endpage-1; e.g. Endpage 9 creates page7, page8 and
		// page9 at local x 13.0, 18.2 and 23.4, with first children named 6, 7 and 8.
		int ad = Endpage - 6;
		if (ad > 0) {
			for (int i = 6; i < Endpage; i++) {
				GameObject obj = Instantiate (obj_Page, obj_Page.transform.position, Quaternion.identity) as GameObject;
				obj.transform.SetParent (this.gameObject.transform);
				obj.transform.localPosition = new Vector3 (2.6f + (i - 4) * 5.2f, obj_Page.transform.localPosition.y, obj_Page.transform.localPosition.z);
				obj.name = "page" + (i + 1);
				obj.transform.GetChild (0).gameObject.name = "" + i;
				obj.AddComponent<AnchorPoints> ();
			}
		}
		ScrollViewNormal.instan.SetListPosItem ();
		ButtonShop.instan.SetPosTickV ();
	}
}
