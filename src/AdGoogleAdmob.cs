/*
 * Thin wrapper that forwards banner and interstitial load, show and hide calls to OnlineManager,
 * placing the banner at the bottom centre with the standard banner size.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdGoogleAdmob : MonoBehaviour {

	public void RequestInterstitial(string adUnitId){
		OnlineManager.IntertitisalLoad (adUnitId);
	}

	public void ShowIntertitialAdmob(){
		OnlineManager.IntertitisalShow ();
	}


	public void RequestBanner(string adUnitId){
		OnlineManager.BannerLoad (adUnitId);
	}

	public void ShowBanner(){
		OnlineManager.BannerShow (TextAnchor.LowerCenter, GADBannerSize.BANNER);
	}

	public void HidenBanner(){
		OnlineManager.BannerHide ();
	}
}
