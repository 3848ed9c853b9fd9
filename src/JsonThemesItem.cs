/*
 * Loads the item theme catalogue from the server at startup and keeps it for the session in a
 * persistent singleton. On success ReadDataThemesItems fills seven parallel lists in ThemseItems,
 * one entry per item, sets the find-item price in SpecialParameters and starts LoadSprites
 * downloading images; on a network error the StartGame scene is loaded with no catalogue. Other
 * scripts read the result through GetThemesItem, which returns null until parsing has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Parallel lists: index i in each list describes the same item, in the server's order.
/// </summary>
public class ThemseItems{
	public List<string> lis_ID;
	public List<string> lis_Name;
	public List<string> lis_Type;
	public List<string> lis_LinkIcon;
	public List<string> lis_Link;
	public List<string> lis_LinkBGItem;
	public List<string> lis_Prise;
}

public class JsonThemesItem : MonoBehaviour {
	public static JsonThemesItem instan;
	private ThemseItems themseItems;
	public ThemseItems GetThemesItem(){
		return themseItems;
	}

	void Awake(){
		if (instan == null) {
			instan = this;
		} else {
			Destroy (this.gameObject);
		}
		DontDestroyOnLoad (this.gameObject);
		// Started from Awake, so the download begins before any Start method runs.
		StartThemesItems ();
	}

	private void StartThemesItems(){
		StartCoroutine (ReadDataFromUrl ());
	}

	IEnumerator ReadDataFromUrl(){
		string url = "http://game-api.example/pririvel_php/Services/Item_list.php?pId=6868&buildCode=20160914";
		WWW www = new WWW (url);
		yield return www; 
		if (www.error == null) {
			ReadDataThemesItems (www.data);
		} else {
			Application.LoadLevel("StartGame");
		}
	}

	private void ReadDataThemesItems(string str_Json){
		JsonData data = JsonMapper.ToObject (str_Json);
		themseItems = new ThemseItems ();
		themseItems.lis_ID = new List<string> ();
		themseItems.lis_Link = new List<string> ();
		themseItems.lis_LinkIcon = new List<string> ();
		themseItems.lis_Name = new List<string> ();
		themseItems.lis_Prise = new List<string> ();
		themseItems.lis_Type = new List<string> ();
		themseItems.lis_LinkBGItem = new List<string> ();
		for (int i = 0; i < data["data"].Count; i++) {
			themseItems.lis_ID.Add(data["data"][i]["itemId"].ToString());
			themseItems.lis_Name.Add(data["data"][i]["itemName"].ToString());
			themseItems.lis_Type.Add(data["data"][i]["itemType"].ToString());
			themseItems.lis_Prise.Add(data["data"][i]["itemPrice"].ToString());
			themseItems.lis_Link.Add(data["data"][i]["itemLinks"].ToString());
			themseItems.lis_LinkIcon.Add(data["data"][i]["itemIcon"].ToString());
			themseItems.lis_LinkBGItem.Add (data ["data"] [i] ["itemBgImage"].ToString ());
		}
		// priseItemFind ends up holding the price at index 1; fewer than two items makes this
		// indexing throw.
		SpecialParameters.priseItemFind = int.Parse(themseItems.lis_Prise[0]);
		SpecialParameters.priseItemFind = int.Parse(themseItems.lis_Prise[1]);
		print ("Da lay daat themes: ");
		// Sprite loading, which ends by loading StartGame, starts only once the catalogue exists.
		LoadSprites.instan.LoadSprite ();
	}

	/// <summary>
	/// Base folder by platform: on iOS the last five characters of persistentDataPath are dropped,
	/// Android uses persistentDataPath, other platforms dataPath.
	/// </summary>
	public string PathForFile()
	{
		string path;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			path = Application.persistentDataPath.Substring(0,Application.persistentDataPath.Length - 5);
		}
		else if (Application.platform == RuntimePlatform.Android){
			path = Application.persistentDataPath;
		} else {
			path = Application.dataPath;
		}
		return path;
	}
}
