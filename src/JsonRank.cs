/*
 * Downloads the leaderboard on request, stores it as a Rank and asks DisplayRank to show it.
 * StartRank starts the download; on success readDataRank builds parallel name and score lists from
 * the "top" array and calls DisplayRank.instan.DisRank, on failure a popup is shown and the
 * previous rank is kept.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;

/// <summary>
/// Leaderboard snapshot; lis_TopName and lis_TopScore share indexes, one entry per listed player in
/// server order.
/// </summary>
public class Rank{
	public string result;
	public List<string> lis_TopName;
	public List<string> lis_TopScore;
	public string time;
}

public class JsonRank : MonoBehaviour {
	public static JsonRank instan;
	private Rank rank;

	/// <summary>
	/// Null until the first successful download.
	/// </summary>
	public Rank GetRank(){
		return rank;
	}
	void Awake(){
		if (instan == null) {
			instan = this;
		}
	}

	public void StartRank(){
		StartCoroutine (ReadDataFromUrl ());
	}

	IEnumerator ReadDataFromUrl(){
		string url = "http://game-api.example/pririvel_php/Services/Rank_top.php?pId=6868&limit=10";
		WWW www = new WWW (url);
		yield return www; 
		if (www.error == null) {
			readDataRank (www.data);
		} else {
			PopupController.instan.DisplayPobup("Ban can ket noi mang nhan duoc thong tin ve bang xep hang");
		}
	}

	private void readDataRank (string str_Json){
		JsonData data = JsonMapper.ToObject (str_Json);
		rank = new Rank ();
		rank.result = data ["result"].ToString ();
		rank.time = data ["time"].ToString ();
		rank.lis_TopName = new List<string> ();
		rank.lis_TopScore = new List<string> ();
		
		for (int i = 0; i < data["top"].Count; i++) {
			rank.lis_TopName.Add(data["top"][i]["uName"].ToString());
			rank.lis_TopScore.Add(data["top"][i]["uScore"].ToString());
		}
		DisplayRank.instan.DisRank ();
	}
}
