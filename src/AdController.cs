/*
 * Receives the ad configuration parsed by JsonAds and drives ad loading, display timing and reward
 * payouts through one persistent instance. StartLoadAd stores the JsonAd, sets isOffShop from the
 * store status when the configured version matches the running build, schedules an update check,
 * and requests banner and interstitial units from the AdGoogleAdmob component, preferring
 * target-level unit ids over app-level ones. The show methods do nothing until StartLoadAd has
 * stored a non-null config. Rewards go through the addMoney delegate, which callers such as
 * ButtonGifts assign just before triggering a share, video or interstitial.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
using System;

public class AdController : MonoBehaviour {

	[SerializeField]
	private AdGoogleAdmob googleAdmobScript;
	[SerializeField]
	private GameObject obj_Video;
	/// <summary>
	/// Set by the first Awake; other scripts reach this component through AdController.instan.
	/// </summary>
	public static AdController instan = null;

	/// <summary>
	/// Callback shape for crediting a reward amount; ButtonGifts assigns addMoney with =, replacing
	/// any earlier handler, so the payout goes to whoever assigned last.
	/// </summary>
	public delegate void AddMoneyDelegate(int num);

	public AddMoneyDelegate addMoney;
	private JsonAd json;
	[HideInInspector]
	public bool isOffShop = false;
	/// <summary>
	/// Video app and zone ids chosen in StartLoadAd; both stay empty until a config whose
	/// tVideoNetwork is adColony arrives.
	/// </summary>
	private string adColonyAppID = string.Empty;
	private string adColonyZoneID = string.Empty;
	/// <summary>
	/// Keeps the first instance; a later duplicate destroys its own GameObject.
	/// </summary>
	void Awake(){
		if (instan == null) {
			instan = this;
		} else {
			Destroy (this.gameObject);
		}
		DontDestroyOnLoad (this.gameObject);
	}

	public void StartLoadAd(JsonAd jsonAd){
		print ("Status: " + jsonAd.tStoreStatus);
		if (jsonAd.tVersion == Application.version) {
			if (jsonAd.tStoreStatus.Equals ("Wait")) {
				isOffShop = true;
			} else {
				isOffShop = false;
			}
			print ("IsOffShop: " + isOffShop);
		}

		// The update check runs after a short delay, independently of the ad requests below.
		StartCoroutine (CheckUpdate (jsonAd));
		json = jsonAd;
		print ("Load xong json: " + json);
		if (json != null) {
			// A banner is requested only when tShowBanner is "1" and the banner network is admob;
			// an empty target unit id falls back to the app-level id.
			if (jsonAd.tShowBanner == "1" && jsonAd.tBannerNetwork == TypeAdStr.admob) {
				if (jsonAd.tAdmobBanner != string.Empty) {
					googleAdmobScript.RequestBanner (jsonAd.tAdmobBanner);
				} else {
					googleAdmobScript.RequestBanner (jsonAd.appAdmobBanner);
				}
			}
			if (jsonAd.tShowInter == "1") {
				if (jsonAd.tInterNetwork == TypeAdStr.admob) {
					if (jsonAd.tAdmobInter != string.Empty) {
						googleAdmobScript.RequestInterstitial (jsonAd.tAdmobInter);
					} else {
						googleAdmobScript.RequestInterstitial (jsonAd.appAdmobInter);
					}
				}
			}
			// Video ids are only stored here; the zone id decides the pair, so a non-empty target
			// zone also takes the target app id.
			if (jsonAd.tVideoNetwork == TypeAdStr.adColony) {
				if (jsonAd.tAdColonoZone != string.Empty) {
					adColonyZoneID = jsonAd.tAdColonoZone;
					adColonyAppID = jsonAd.tAdColonyID;
				} else {
					adColonyZoneID = jsonAd.appColonyZoneId;
					adColonyAppID = jsonAd.appAdColonyID;
				
				}
				print ("AppId: " + adColonyAppID);
				print ("ZoneID: " + adColonyZoneID);
			}
		}
	}

	/// <summary>
	/// Waits 0.86 s of scaled time, then asks the popup controller to offer an update when
	/// tUpdateFlag parses to 1.
	/// </summary>
	IEnumerator CheckUpdate(JsonAd jsonAd){
		yield return new WaitForSeconds (0.86f);
		if (int.Parse (jsonAd.tUpdateFlag) == 1) {
			PopupController.instan.UpgrateGame (jsonAd.tUpdateLink, jsonAd.tUpdateMessage);
		}
	}
	/// <summary>
	/// Opens the share flow and pays the gift one second later without checking any share result;
	/// the payout goes to the current addMoney handler.
	/// </summary>
	public void Share(){
		OnlineManager.Share ("https://play.google.com/store/apps/details?id=com.LorlaTo.TwinConnect");
		StartCoroutine (AddMoneyDelay ());
	}

	IEnumerator AddMoneyDelay(){
		yield return new WaitForSeconds (1f);
		if (addMoney != null) {
			addMoney (SpecialParameters.moneyGiftAd);
		}
	}

	public string GetAcolonyAppId(){
		return adColonyAppID;
	}

	public string GetAcolonyZonId(){
		return adColonyZoneID;
	}

	#region Admob
	public void ShowBanner(){
		if (json != null && json.tBannerNetwork == TypeAdStr.admob) {
			print("Show Banner, id banner: " + json.appAdmobBanner);
			googleAdmobScript.ShowBanner ();
		}
	}

	public void HidenBanner(){
		if (json != null && json.tBannerNetwork == TypeAdStr.admob) {
			googleAdmobScript.HidenBanner ();

		}
	}


	/// <summary>
	/// Pacing shared with ShowVideo through tTestInter: the first call sets the threshold to
	/// timeShowInterStart seconds; once realtimeSinceStartup passes it the ad shows, the reward is
	/// paid and the threshold moves on by timeShowInterLoop. For example with start 30 and loop 60,
	/// a call at 20 s shows the failure popup, one at 35 s shows the ad, and the next is allowed
	/// after 90 s.
	/// </summary>
	public void ShowIntertitial(){
		if (json != null && json.tInterNetwork == TypeAdStr.admob) {
			if(tTestInter ==0){
				tTestInter += float.Parse(json.timeShowInterStart);
			}
			if (Time.realtimeSinceStartup > tTestInter) {
				googleAdmobScript.ShowIntertitialAdmob();
				if (addMoney != null) {
					addMoney (SpecialParameters.moneyGiftAd);
				}
				tTestInter += float.Parse(json.timeShowInterLoop);
			} else {
				PopupController.instan.DisplayPobup(TypeText.str_LoadVideoFail);
			}
		}
	}

	#endregion


	#region Adcolony
	/// <summary>
	/// Next realtimeSinceStartup value after which an interstitial or video may show; 0 means not
	/// yet set. Static, so both show methods share it.
	/// </summary>
	private static float tTestInter =0;

	/// <summary>
	/// Unlike ShowIntertitial, the time check runs even without a config; with a null json, or a
	/// video network other than adColony, nothing plays and the threshold does not advance.
	/// </summary>
	public void ShowVideo(){
		if (json != null && tTestInter == 0) {
			tTestInter += float.Parse (json.timeShowInterStart);
		}
		if (Time.realtimeSinceStartup > tTestInter) {
			if (json != null && json.tVideoNetwork == TypeAdStr.adColony) {
				// Playback is handed to the PlayVideoZoneButton component on obj_Video.
				obj_Video.GetComponent<PlayVideoZoneButton> ().PerformButtonPressLogic ();
				tTestInter += float.Parse (json.timeShowInterLoop);
			}
		} else {
			PopupController.instan.DisplayPobup(TypeText.str_LoadVideoFail);
		}
	}

	/// <summary>
	/// Pays the reward in both cases; when the video did not show, the interstitial is shown before
	/// paying.
	/// </summary>
	public void VideoFinish(bool isShowVD){
		print ("ShowVideo: " + isShowVD);
		if (isShowVD) {
			if (addMoney != null) {
				addMoney (SpecialParameters.moneyGiftAd);
			}
		} else {
			googleAdmobScript.ShowIntertitialAdmob ();
			if (addMoney != null) {
				addMoney (SpecialParameters.moneyGiftAd);
			}
		}

	}
	#endregion

}
