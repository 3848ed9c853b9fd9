using UnityEngine;
using System.Collections.Generic;

public class UIButton : MonoBehaviour {
	public static UIButton instan;
	[SerializeField]
	private List<Sprite> lis_FeatureGamePlay = new List<Sprite>(), lis_Start = new List<Sprite>(), lis_Sound = new List<Sprite>(), lis_FeatureStatGame = new List<Sprite>();
	[SerializeField]
	private float speedScale = 5f;
	private List<Sprite> lis_BGPikachu = new List<Sprite>();
	// The scale each pressed object had before its first press, so repeated presses do not grow it.
	private Dictionary<GameObject, Vector3> dic_ScaleNormal = new Dictionary<GameObject, Vector3>();
	void Awake(){
		if (instan == null) {
			instan = this;
		}
	}

	/// <summary>
	/// Tile backgrounds: 0 normal, 1 chosen.
	/// </summary>
	public void SetBGPikachu(List<Sprite> lis_SpriteBg){
		lis_BGPikachu = lis_SpriteBg;
	}

	public void ChangSprite(List<GameObject> lis_Obj, TypeButton type, bool isScale = false, int index = 0){
		foreach (GameObject obj in lis_Obj) {
			ChangSprite (obj, type, isScale, index);
		}
	}

	/// <summary>
	/// Shows sprite index of the type's list; a tile shows it on its background, child 0.
	/// </summary>
	public void ChangSprite(GameObject obj, TypeButton type, bool isScale = false, int index = 0){
		if (obj == null) {
			return;
		}
		List<Sprite> lis_Sprite = lis_FeatureStatGame;
		SpriteRenderer spriteRenderer = obj.GetComponent<SpriteRenderer> ();
		if (type == TypeButton.bg_Pikachu) {
			lis_Sprite = lis_BGPikachu;
			spriteRenderer = obj.transform.GetChild (0).GetComponent<SpriteRenderer> ();
		} else if (type == TypeButton.bg_FeatureGamePlay) {
			lis_Sprite = lis_FeatureGamePlay;
		} else if (type == TypeButton.bg_Start) {
			lis_Sprite = lis_Start;
		} else if (type == TypeButton.sound) {
			lis_Sprite = lis_Sound;
		}
		if (spriteRenderer != null && index < lis_Sprite.Count) {
			spriteRenderer.sprite = lis_Sprite [index];
		}
		if (isScale) {
			if (!dic_ScaleNormal.ContainsKey (obj)) {
				dic_ScaleNormal [obj] = obj.transform.localScale;
			}
			Vector3 normal = dic_ScaleNormal [obj];
			UICommon.instan.ScaleObjAuto (obj, speedScale, normal * 1.2f, normal);
		}
	}
}
