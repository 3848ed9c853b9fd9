// Stand-in for the share and AdMob plug-in: keeps the loaded unit ids and prints what it is asked to do.
using UnityEngine;
using GoogleMobileAds.Api;

public static class OnlineManager
{
    static string bannerId, interstitialId;

    public static void Share(string url)
    {
        Debug.Log("OnlineManager: share " + url);
    }

    public static void BannerLoad(string adUnitId)
    {
        bannerId = adUnitId;
        Debug.Log("OnlineManager: banner loaded " + adUnitId);
    }

    public static void BannerShow(TextAnchor anchor, GADBannerSize size)
    {
        Debug.Log(bannerId == null ? "OnlineManager: no banner to show" : "OnlineManager: banner shown " + bannerId + " at " + anchor);
    }

    public static void BannerHide()
    {
        Debug.Log(bannerId == null ? "OnlineManager: no banner to hide" : "OnlineManager: banner hidden " + bannerId);
    }

    public static void IntertitisalLoad(string adUnitId)
    {
        interstitialId = adUnitId;
        Debug.Log("OnlineManager: interstitial loaded " + adUnitId);
    }

    public static void IntertitisalShow()
    {
        Debug.Log(interstitialId == null ? "OnlineManager: no interstitial to show" : "OnlineManager: interstitial shown " + interstitialId);
    }
}
