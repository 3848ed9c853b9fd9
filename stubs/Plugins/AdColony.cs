// Stand-in for the AdColony plug-in (AdColony and ADCAdManager): a zone key is its zone id, a video is
// available for any non-empty zone, and showing one prints a line.
using System.Collections.Generic;
using UnityEngine;

public static class AdColony
{
    public delegate void AdAvailabilityChangeDelegate(bool available, string zoneId);

    public static bool IsVideoAvailable(string zoneId)
    {
        return !string.IsNullOrEmpty(zoneId);
    }
}

public static class ADCAdManager
{
    static readonly List<AdColony.AdAvailabilityChangeDelegate> listeners = new List<AdColony.AdAvailabilityChangeDelegate>();

    public static string GetZoneIdByKey(string zoneKey)
    {
        return zoneKey;
    }

    public static void AddOnAdAvailabilityChangeMethod(AdColony.AdAvailabilityChangeDelegate method)
    {
        listeners.Add(method);
    }

    public static void ShowVideoAdByZoneKey(string zoneKey, bool showPrePopup, bool showPostPopup)
    {
        Debug.Log("AdColony: video shown in zone " + GetZoneIdByKey(zoneKey));
    }
}
