/*
 * Downloads item images listed in the theme catalogue, saves them as PNG files and reads them back
 * as Sprites. LoadSprite polls LoadSpriteIcon every 0.02 s; each tick advances a static index and
 * starts downloads of one item's icon and background images, and once the index passes the last
 * icon it stops and loads the StartGame scene. LoadSpriteInThemes downloads a chosen theme's item
 * images on demand and then re-enables or updates the calling buttons. GetSpriteByName reads files
 * back from the same folder through PathForFile.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class LoadSprites : MonoBehaviour {

	public static LoadSprites instan;
	string str = "SavedScreen";
	void Start(){
		if (instan == null) {
			instan = this;
		}
	}

	public void LoadSprite(){
		print("LoadSprite...");
		InvokeRepeating ("LoadSpriteIcon", 0.2f, 0.02f);
	}
	/// <summary>
	/// Static and starting at 3, so the first tick handles index 4 and items 0 to 3 get no icon
	/// here. It is never reset, so a second LoadSprite in the same session stops on its first tick.
	/// </summary>
	private static int themesIndex1 = 3;
	private void LoadSpriteIcon(){
		ThemseItems thems = JsonThemesItem.instan.GetThemesItem ();

		themesIndex1 += 1;
		// Ticks do not wait for earlier downloads, so several items download at the same time.
		if (themesIndex1 > thems.lis_LinkIcon.Count - 1) {
			CancelInvoke ("LoadSpriteIcon");
			Application.LoadLevel("StartGame");
		} else {
			print("load icon: " + themesIndex1);
			StartCoroutine (RealLoadImage (thems.lis_LinkIcon [themesIndex1], "icon_" + thems.lis_ID [themesIndex1] ));
			StartCoroutine(LoadSpriteBGItem(themesIndex1));
		}
	}

	public void LoadSpriteInThemes(int themesIndex, GameObject objChoseThemes = null,  GameObject objBuy = null){
		StartCoroutine (LoadSpriteInThemes1 (themesIndex,objChoseThemes,objBuy));
	}

	IEnumerator LoadSpriteBGItem(int themesIndex){
		ThemseItems themes = JsonThemesItem.instan.GetThemesItem ();
		// Links of 10 characters or fewer count as no background image.
		if(themes.lis_LinkBGItem[themesIndex] != null && themes.lis_LinkBGItem[themesIndex].Length > 10){
			yield return StartCoroutine(LoadSpriteFormLink(themes.lis_LinkBGItem[themesIndex], "bgitem_" + themes.lis_ID[themesIndex] + "_" ));
		}
		print ("Load Sprite BG Finish ");
	}

	IEnumerator LoadSpriteInThemes1(int themesIndex, GameObject objChoseThemes = null, GameObject objBuy = null){
		ThemseItems themes = JsonThemesItem.instan.GetThemesItem ();
		yield return StartCoroutine(LoadSpriteFormLink(themes.lis_Link[themesIndex], "item_"+ themes.lis_ID[themesIndex] + "_" ));
		if (objChoseThemes != null && objChoseThemes.GetComponent<BoxCollider> () != null) {
			objChoseThemes.GetComponent<BoxCollider> ().enabled = true;
		}
		if (objBuy != null) {
			objBuy.GetComponent<TMPro.TextMeshPro> ().text = "Done";
			yield return new WaitForSeconds (2);
			objBuy.SetActive (false);
		}
	}

	/// <summary>
	/// The link may hold several comma-separated urls; they download one after another and save as
	/// name0, name1 and so on, e.g. "item_7_" gives item_7_0 and item_7_1.
	/// </summary>
	IEnumerator LoadSpriteFormLink(string str_Link, string name){
		string[] arr_Url = null;

		if (str_Link.Length > 10) {
			char[] splitChars = {','};
			arr_Url = str_Link.Split (splitChars);
			for (int i = 0; i < arr_Url.Length; i++) {
				yield return StartCoroutine(RealLoadImage (arr_Url [i], name + "" + i));
			}
		}
	}

	/// <summary>
	/// Names that are not a bare file name are rejected before any download. Failed downloads are
	/// dropped without notice; a success is re-encoded as PNG whatever its source format and
	/// overwrites any file of the same name.
	/// </summary>
	IEnumerator RealLoadImage(string url, string name){
		if (!IsPlainFileName (name)) {
			yield break;
		}
		WWW imageURLWWW = new WWW(url);
		yield return imageURLWWW;
		if(imageURLWWW.isDone && imageURLWWW.error == null) {
			Texture2D texture = imageURLWWW.texture;
			byte[] bytes = texture.EncodeToPNG ();
			string path = PathForFile (name);
			print("Path: " + path);
			File.WriteAllBytes (path, bytes);
		}
	}

	public Sprite GetSpriteByName(string name){
		if (!IsPlainFileName (name)) {
			return null;
		}
		string path = PathForFile (name );
		return GetSprite (path);
	}

	/// <summary>
	/// Accepts only a single non-empty segment with no invalid file-name characters, rejecting
	/// names such as a/b, . and .., so both callers pass PathForFile one segment.
	/// </summary>
	private static bool IsPlainFileName(string name){
		return !string.IsNullOrEmpty (name)
			&& name.IndexOfAny (Path.GetInvalidFileNameChars ()) < 0
			&& name == Path.GetFileName (name)
			&& name != "." && name != "..";
	}

	/// <summary>
	/// Returns null when the file is missing or unreadable because the exception is caught;
	/// LoadImage resizes the 2x2 placeholder texture to the image's size.
	/// </summary>
	public Sprite GetSprite(string path){
		try{
			if (File.ReadAllBytes (path) != null) {
				byte[] bytes = File.ReadAllBytes (path);
				Texture2D texture = new Texture2D (2, 2);
				texture.LoadImage (bytes);
				return Sprite.Create (texture, new Rect (0f,0f, texture.width,texture.height), new Vector2 (0.5f, 0.5f));
			}
		}catch{
			return null;
		}
		return null;
	}


	/// <summary>
	/// Files go one level above the platform base folder: iOS trims five characters from
	/// persistentDataPath, cuts at the last '/' and adds Documents; Android and other platforms cut
	/// persistentDataPath or dataPath at the last '/'. For example a base of /x/y/files gives
	/// /x/y/icon_5.
	/// </summary>
	public string PathForFile(string filename)
	{
		string path;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			path = Application.persistentDataPath.Substring(0,Application.persistentDataPath.Length - 5);
			path = path.Substring(0, path.LastIndexOf('/'));
			return System.IO.Path.Combine (System.IO.Path.Combine (path, "Documents"), filename);
		}
		else if (Application.platform == RuntimePlatform.Android){
			path = Application.persistentDataPath;
			path = path.Substring(0, path.LastIndexOf('/'));
			return System.IO.Path.Combine (path, filename);
		} else {
			path = Application.dataPath;
			path = path.Substring(0, path.LastIndexOf('/'));
			return System.IO.Path.Combine (path, filename);
		}
	}

}
