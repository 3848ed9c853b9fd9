using UnityEngine;
using TMPro;

/// <summary>
/// Clicks in a shop: Refresh and Find items in the play scene, theme pages in the start scene. A
/// theme page holds child 0 named by its theme index, which chooses it, and child 1, its buy button.
/// </summary>
public class ButtonShop : MonoBehaviour {
	public static ButtonShop instan;
	[SerializeField]
	private Transform tra_Tick, tra_Pages;
	[SerializeField]
	private TextMeshPro tex_ItemRefresh, tex_ItemFind;
	[SerializeField]
	private string nameButtonClose = "B_CloseShop", nameButtonBuy = "B_Buy";
	[SerializeField]
	private float epsilon = 0.1f;
	private RaycastHit hit;
	private static readonly Vector3 posNone = new Vector3 (-10000, -10000, -10000);
	private Vector3 posMouseDown = posNone;
	void Awake(){
		if (instan == null) {
			instan = this;
		}
	}

	/// <summary>
	/// Puts the tick on the page of the chosen theme, hides the buy button of every theme already
	/// downloaded and shows the downloaded icon of every theme from 4 up.
	/// </summary>
	public void SetPosTickV(){
		for (int i = 0; i < tra_Pages.childCount; i++) {
			Transform page = tra_Pages.GetChild (i);
			int themes = int.Parse (page.GetChild (0).gameObject.name);
			if (themes >= 4 && IsThemesOnDisk (themes)) {
				page.GetChild (1).gameObject.SetActive (false);
			}
			Sprite icon = themes >= 4 ? LoadSprites.instan.GetSpriteByName ("icon_" + (themes + 1)) : null;
			if (icon != null) {
				page.GetChild (0).GetComponent<SpriteRenderer> ().sprite = icon;
			}
			if (themes == SaveGame.GetThemes ()) {
				tra_Tick.SetParent (page);
				tra_Tick.localPosition = new Vector3 (1.5f, 1.5f, -0.1f);
			}
		}
	}

	private bool IsThemesOnDisk(int themes){
		return LoadSprites.instan.GetSpriteByName ("item_" + (themes + 1) + "_0") != null;
	}

	void Update(){
		GetComponent<DisplayMoneyShop> ().DisplayTextMoney (false);
		// A click is a press and a release less than epsilon apart, as in ScrollViewNormal, so a
		// swipe through the pages only scrolls.
		Vector3 mouseWorldPosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		if (Input.GetMouseButtonDown (0)) {
			posMouseDown = PopupController.instan.isPopup ? posNone : mouseWorldPosition;
		}
		if (!Input.GetMouseButtonUp (0)) {
			return;
		}
		bool isClick = Vector2.Distance (posMouseDown, mouseWorldPosition) < epsilon;
		posMouseDown = posNone;
		if (!isClick || !Physics.Raycast (Camera.main.ScreenPointToRay (Input.mousePosition), out hit)) {
			return;
		}
		GameObject obj = hit.collider.gameObject;
		int themes;
		if (obj.name == ButtonByItemsName.buttonByRefresh || obj.name == ButtonByItemsName.buttonByFind) {
			SoundController.instan.PlaySound (TypeOnOffSound.SoundSingle, GetAudioClip.instan.clip_Select);
			if (Pay (SpecialParameters.priseItemFind)) {
				if (obj.name == ButtonByItemsName.buttonByRefresh) SaveGame.AddNumberItemRefresh (1);
				else SaveGame.AddNumberItemFind (1);
				tex_ItemRefresh.text = string.Empty + SaveGame.GetNumberItemRefesh ();
				tex_ItemFind.text = string.Empty + SaveGame.GetNumberItemFind ();
			}
		} else if (obj.name == nameButtonClose) {
			SoundController.instan.PlaySound (TypeOnOffSound.SoundSingle, GetAudioClip.instan.clip_Select);
			gameObject.SetActive (false);
		} else if (obj.name == nameButtonBuy) {
			SoundController.instan.PlaySound (TypeOnOffSound.SoundSingle, GetAudioClip.instan.clip_Select);
			GameObject objChose = obj.transform.parent.GetChild (0).gameObject;
			themes = int.Parse (objChose.name);
			ThemseItems thems = JsonThemesItem.instan.GetThemesItem ();
			if (thems == null || themes >= thems.lis_Prise.Count) {
				PopupController.instan.DisplayPobup (TypeText.str_InterNet);
			} else if (Pay (int.Parse (thems.lis_Prise [themes]))) {
				LoadSprites.instan.LoadSpriteInThemes (themes, objChose, obj);
			}
		} else if (int.TryParse (obj.name, out themes) && tra_Pages != null && obj.transform.parent != null && obj.transform.parent.parent == tra_Pages) {
			if (themes <= 3 || IsThemesOnDisk (themes)) {
				SoundController.instan.PlaySound (TypeOnOffSound.SoundSingle, GetAudioClip.instan.clip_Select);
				SaveGame.SetThemes (themes);
				SetPosTickV ();
			}
		}
	}

	private bool Pay(int prise){
		if (SaveGame.GetMoneyInGame () < prise) {
			PopupController.instan.DisplayPobup (TypeText.str_NotEnoughMoney);
			return false;
		}
		SaveGame.AddMoneyInGame (-prise);
		GetComponent<DisplayMoneyShop> ().DisplayTextMoney (true);
		return true;
	}
}
