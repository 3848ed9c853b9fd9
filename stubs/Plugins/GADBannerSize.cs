// Stand-in for the Google Mobile Ads plug-in's banner size; only the size the game asks for.
namespace GoogleMobileAds.Api
{
    public class GADBannerSize
    {
        public static readonly GADBannerSize BANNER = new GADBannerSize();
    }
}
