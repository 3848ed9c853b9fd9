/*
 * Tracks whether an AdColony video is ready for one zone and plays it on request. StartLoad must
 * run first. It stores the zone key, resolves the zone id from it, subscribes to availability
 * changes and sets isDoneVideo from the current availability. Later change events update the same
 * flag.
 */
using UnityEngine;

public class AdColonyVideo : MonoBehaviour
{

    [HideInInspector]
    public bool isDoneVideo;

    string zoneId = string.Empty;
	string zoneKey = string.Empty;
    public void StartLoad(string zoneIdKey)
    {
        zoneKey = zoneIdKey;
        zoneId = ADCAdManager.GetZoneIdByKey(zoneIdKey);
		ADCAdManager.AddOnAdAvailabilityChangeMethod (new AdColony.AdAvailabilityChangeDelegate (OnAvailabilityChange));
        UpdateDoneVideo(AdColony.IsVideoAvailable(zoneId));
	}

    public void ShowVideoAdColony()
    {
        ADCAdManager.ShowVideoAdByZoneKey(zoneKey, true, false);
    }
    void UpdateDoneVideo(bool availability)
    {
        if (availability)
        {
            print("Load video AdColony Thanh Cong");
            isDoneVideo = true;
        }
        else
        {
            print("Load video AdColony loi");
            isDoneVideo = false;
        }
    }
    void OnAvailabilityChange(bool availability, string zone)
    {
		// Ignores changes reported for any zone other than the one resolved in StartLoad.
		if (zoneId == zone) UpdateDoneVideo (availability);
    }
}
