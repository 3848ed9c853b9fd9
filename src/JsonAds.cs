/*
 * Fetches the ad configuration once at Start and passes the parsed JsonAd to
 * AdController.StartLoadAd. The request carries a fixed target id; on a network error only a log
 * line is printed, so AdController never receives a config and its show methods stay idle.
 * ReadJson copies each field from the response's "target" and "app" objects into a new JsonAd,
 * converting values to strings.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;

public class JsonAds : MonoBehaviour {
	void Start () {
		string id = "68680001";
		StartCoroutine (RealoadJsonFromHtml (id));
	}

	IEnumerator RealoadJsonFromHtml(string tID){

		string url = "http://game-api.example/pririvel_php/Services/Target_getInfo.php?targetId=" + tID;
		WWW www = new WWW (url);
	
		yield return www;
	
		if (www.error == null) {
			// AdController.instan must already be set by its Awake when the download completes.
			AdController.instan.StartLoadAd (ReadJson (www.data));
		}
	
		else {
			print ("Dien thoai hien ko ket noi mang");
		}
	}

	/// <summary>
	/// Several response keys differ from the field names, e.g. tInterStart fills timeShowInterStart
	/// and tInterOffset fills timeShowInterLoop; tId and pId overwrite the defaults set in JsonAd.
	/// </summary>
	private JsonAd ReadJson(string data){
		JsonData jsonvale = JsonMapper.ToObject (data);
		JsonAd jsonAd = new JsonAd ();
		jsonAd.tShowInter = jsonvale ["target"] ["tShowInter"].ToString ();
		jsonAd.tShowBanner = jsonvale ["target"] ["tShowBanner"].ToString ();
		jsonAd.tAdColonoZone = jsonvale ["target"]["adcolonyZoneId"].ToString ();
		jsonAd.tAdColonyID = jsonvale ["target"]["tAdcolonyId"].ToString ();
		jsonAd.tAdmobBanner = jsonvale ["target"]["tAdmobBanner"].ToString ();
		jsonAd.tAdmobInter = jsonvale ["target"]["tAdmobInter"].ToString ();
		jsonAd.tBannerNetwork = jsonvale ["target"]["tBannerNetwork"].ToString ();
		jsonAd.tInterNetwork = jsonvale ["target"]["tInterNetwork"].ToString ();
		jsonAd.tVideoNetwork = jsonvale ["target"]["tVideoNetwork"].ToString ();
		jsonAd.timeShowInterStart = jsonvale ["target"]["tInterStart"].ToString ();
		jsonAd.timeShowInterLoop = jsonvale ["target"]["tInterOffset"].ToString ();

		jsonAd.appAdColonyID = jsonvale ["app"]["adcolonyId"].ToString ();
		jsonAd.appAdmobBanner = jsonvale ["app"]["admobBanner"].ToString ();
		jsonAd.appAdmobInter = jsonvale ["app"]["admobInter"].ToString ();
		jsonAd.appColonyZoneId = jsonvale ["app"]["adcolonyZoneId"].ToString ();

		jsonAd.tVersion = jsonvale ["target"]["tVersion"].ToString ();
		jsonAd.tStoreStatus = jsonvale ["target"]["tStoreStatus"].ToString ();
		jsonAd.tUpdateFlag = jsonvale ["target"]["tUpdateFlag"].ToString ();
		jsonAd.tUpdateLink = jsonvale ["target"]["tUpdateLink"].ToString ();
		jsonAd.tUpdateMessage = jsonvale ["target"]["tUpdateMessage"].ToString ();
		jsonAd.tId = jsonvale ["target"]["tId"].ToString ();
		jsonAd.pId = jsonvale ["target"]["pId"].ToString ();

		print ("LoadDuoc JsonAds");
		return jsonAd;
	}
}
