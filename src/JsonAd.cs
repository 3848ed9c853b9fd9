/*
 * Plain data holder for the ad and update configuration that JsonAds reads from the server; all
 * values are kept as strings, and AdController uses the app-level ids when the matching
 * target-level id is empty.
 */
using UnityEngine;

public class JsonAd{
	public string tId = "68680001";
	public string pId = "6868";
	public string appAdmobBanner;
	public string appAdmobInter;
	public string appAdColonyID;
	public string appColonyZoneId;

	public string tShowBanner;
	public string tShowInter;
	public string tAdmobBanner;
	public string tAdmobInter;
	public string tAdColonyID;
	public string tAdColonoZone;
	public string tBannerNetwork;
	public string tInterNetwork;
	public string tVideoNetwork;
	/// <summary>
	/// Seconds as text, parsed with float.Parse by AdController for interstitial and video pacing.
	/// </summary>
	public string timeShowInterStart;
	public string timeShowInterLoop;

	public string tVersion;
	public string tStoreStatus;
	public string tUpdateFlag;
	public string tUpdateLink;
	public string tUpdateMessage;
}
