/*
 * Fills the on-screen leaderboard text slots from JsonRank's parsed data.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;

public class DisplayRank : MonoBehaviour {
	public static DisplayRank instan;
	public List<TextMeshPro> textRankName = new List<TextMeshPro>();
	public List<TextMeshPro> textRankScore = new List<TextMeshPro>();
	// Use this for initialization
	void Start () {
		if (instan == null) {
			instan = this;
		}
	}

	public void DisRank(){
		DisplayRank1 ();
	}
	/// <summary>
	/// Writes only as many rows as both the slots and the data allow, e.g. 10 slots and 7 entries
	/// fill 7 rows and leave the rest unchanged; rank must already be loaded and textRankScore
	/// needs at least as many entries as textRankName.
	/// </summary>
	private void DisplayRank1(){
		Rank rank = JsonRank.instan.GetRank ();
		int count = textRankName.Count;
		int countData = rank.lis_TopName.Count;
		int countFinal = count < countData ? count : countData;
		for (int i = 0; i < countFinal; i++) {
			textRankName[i].text = "" + rank.lis_TopName[i];
			textRankScore[i].text = "" + rank.lis_TopScore[i];
		}
	}
}
