using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays out the board and moves its tiles. Cell (i, j) of the matrix sits at lis_PosPikachu[i * columMap + j],
/// row 0 on top, the board centred on this object.
/// </summary>
public class UIGame : MonoBehaviour {
	public static UIGame instan;
	[HideInInspector]
	public GameObject obj_ParentPikachu, obj_ParentWay, obj_ParentPikachuOff;
	[HideInInspector]
	public List<Vector3> lis_PosPikachu = new List<Vector3>();
	[HideInInspector]
	public List<int> lis_OrderLay = new List<int>();
	[HideInInspector]
	public float width, height;
	public float speedScale = 5f;
	public Vector2 v2_DisPikachu = new Vector2(0.8f, 0.95f), v2_ScaleObjPikachu = new Vector2(0.75f, 0.75f), v2_ScaleMaxPikachu = new Vector2(0.9f, 0.9f);
	private SpritePikachu spritePikachu = new SpritePikachu();
	private int rowMap, columMap;
	void Awake(){
		if (instan == null) {
			instan = this;
		}
	}

	/// <summary>
	/// Kind n shows sprite n; the backgrounds are 0 normal, 1 chosen.
	/// </summary>
	public void SetSprite(List<Sprite> lis_Sprite, List<Sprite> lis_SpriteBg){
		spritePikachu.lis_SpritePikachu = lis_Sprite;
		spritePikachu.lis_BGPikachu = lis_SpriteBg;
	}

	private GameObject NewObj(string name, GameObject parent, Vector3 localPosition){
		GameObject obj = new GameObject (name);
		obj.transform.SetParent (parent.transform, false);
		obj.transform.localPosition = localPosition;
		return obj;
	}

	/// <summary>
	/// Replaces the three containers. A cell above 0 gets a tile named by its kind, with child 0 its
	/// background; a 0 cell, the empty ring, gets an empty object in obj_ParentPikachuOff, where
	/// CreatMap takes its turn points.
	/// </summary>
	public void DisplayMapPikachu(int[,] matrix, int rowMap, int columMap){
		this.rowMap = rowMap;
		this.columMap = columMap;
		Destroy (obj_ParentPikachu);
		Destroy (obj_ParentWay);
		Destroy (obj_ParentPikachuOff);
		obj_ParentPikachu = NewObj ("ParentPikachu", gameObject, Vector3.zero);
		obj_ParentWay = NewObj ("ParentWay", gameObject, Vector3.zero);
		obj_ParentPikachuOff = NewObj ("ParentPikachuOff", gameObject, Vector3.zero);
		lis_PosPikachu.Clear ();
		lis_OrderLay.Clear ();
		for (int i = 0; i < rowMap; i++) {
			for (int j = 0; j < columMap; j++) {
				Vector3 pos = new Vector3 ((j - (columMap - 1) / 2f) * v2_DisPikachu.x, ((rowMap - 1) / 2f - i) * v2_DisPikachu.y, 0);
				lis_PosPikachu.Add (pos);
				lis_OrderLay.Add (i * columMap + j);
				if (matrix [i, j] > 0) {
					GameObject obj = NewObj ("" + matrix [i, j], obj_ParentPikachu, pos);
					obj.transform.localScale = v2_ScaleObjPikachu;
					SpriteRenderer spriteRenderer = obj.AddComponent<SpriteRenderer> ();
					if (matrix [i, j] < spritePikachu.lis_SpritePikachu.Count) {
						spriteRenderer.sprite = spritePikachu.lis_SpritePikachu [matrix [i, j]];
					}
					spriteRenderer.sortingOrder = i * columMap + j + 1;
					obj.AddComponent<BoxCollider> ();
					SpriteRenderer bg = NewObj ("BG", obj, Vector3.zero).AddComponent<SpriteRenderer> ();
					bg.sprite = spritePikachu.lis_BGPikachu.Count > 0 ? spritePikachu.lis_BGPikachu [0] : null;
					bg.sortingOrder = i * columMap + j;
				} else {
					NewObj ("Off", obj_ParentPikachuOff, pos);
				}
			}
		}
		width = columMap * v2_DisPikachu.x;
		height = rowMap * v2_DisPikachu.y;
	}

	public void ChangColor(GameObject obj, Color color){
		obj.GetComponent<SpriteRenderer> ().color = color;
	}

	/// <summary>
	/// Shows a dot at each point of the path, removed after time seconds.
	/// </summary>
	public void DisPlayWay(List<Vector3> lis_Pos, GameObject parentWay, float time){
		foreach (Vector3 pos in lis_Pos) {
			GameObject obj = NewObj ("Way", parentWay, pos);
			obj.AddComponent<SpriteRenderer> ();
			Destroy (obj, time);
		}
	}

	/// <summary>
	/// Moves the removed pair into obj_ParentPikachuOff, then slides the other tiles of their columns
	/// (typePlay 1 down, 2 up, 5 toward the middle row, 6 away from it) or rows (3 left, 4 right,
	/// 7 toward the middle column, 8 away from it) into the gaps; 0 moves nothing.
	/// </summary>
	public void TypePlay(List<GameObject> lis_Obj, int typePlay){
		bool isColum = typePlay == 1 || typePlay == 2 || typePlay == 5 || typePlay == 6;
		List<int> lis_Line = new List<int> ();
		foreach (GameObject obj in lis_Obj) {
			obj.transform.SetParent (obj_ParentPikachuOff.transform);
			Vector3 pos = obj.transform.localPosition;
			int line = isColum ? (int)System.Math.Round (pos.x / v2_DisPikachu.x + (columMap - 1) / 2f) : (int)System.Math.Round ((rowMap - 1) / 2f - pos.y / v2_DisPikachu.y);
			if (!lis_Line.Contains (line)) {
				lis_Line.Add (line);
			}
		}
		if (typePlay >= 1 && typePlay <= 8) {
			int n = isColum ? rowMap : columMap;
			int mid = (n - 1) / 2;
			// Each segment runs from the end its tiles slide to.
			int[,] segments;
			if (typePlay == 1 || typePlay == 4) segments = new int[,] { { n - 2, 1 } };
			else if (typePlay == 2 || typePlay == 3) segments = new int[,] { { 1, n - 2 } };
			else if (typePlay == 5 || typePlay == 7) segments = new int[,] { { mid, 1 }, { mid + 1, n - 2 } };
			else segments = new int[,] { { 1, mid }, { n - 2, mid + 1 } };
			foreach (int line in lis_Line) {
				for (int s = 0; s < segments.GetLength (0); s++) {
					SlideSegment (line, isColum, segments [s, 0], segments [s, 1]);
				}
			}
		}
		GameController.instan.CheckMapCurrent (obj_ParentPikachu);
	}

	// Packs the tiles of cells from..to toward from, in order; the empty objects take the cells left over.
	private void SlideSegment(int line, bool isColum, int from, int to){
		int step = to >= from ? 1 : -1;
		List<Vector3> lis_Cell = new List<Vector3> ();
		List<GameObject> lis_Tile = new List<GameObject> ();
		List<GameObject> lis_Empty = new List<GameObject> ();
		for (int k = from; k != to + step; k += step) {
			Vector3 pos = lis_PosPikachu [isColum ? k * columMap + line : line * columMap + k];
			lis_Cell.Add (pos);
			GameObject tile = CreatMap.instan.FindObjByPos (obj_ParentPikachu, pos);
			if (tile != null) {
				lis_Tile.Add (tile);
			} else {
				GameObject empty = CreatMap.instan.FindObjByPos (obj_ParentPikachuOff, pos);
				if (empty != null) lis_Empty.Add (empty);
			}
		}
		lis_Tile.AddRange (lis_Empty);
		for (int k = 0; k < lis_Tile.Count; k++) {
			lis_Tile [k].transform.localPosition = new Vector3 (lis_Cell [k].x, lis_Cell [k].y, lis_Tile [k].transform.localPosition.z);
		}
	}
}
