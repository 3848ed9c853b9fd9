// Stand-in for the AdColony plug-in's video button: loads the zone, shows the video when it is ready and
// reports the outcome to AdController.
using UnityEngine;

public class PlayVideoZoneButton : MonoBehaviour
{
    public void PerformButtonPressLogic()
    {
        AdColonyVideo video = GetComponent<AdColonyVideo>();
        video.StartLoad(AdController.instan.GetAcolonyZonId());
        if (video.isDoneVideo)
        {
            video.ShowVideoAdColony();
        }
        AdController.instan.VideoFinish(video.isDoneVideo);
    }
}
