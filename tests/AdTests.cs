using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>Ads and game settings from the server stand-in, seen through what the ad stand-ins print.</summary>
public class AdTests
{
    /// <summary>
    /// Starts the game once against a fresh server and returns all that was printed during the
    /// start. The server is stopped before returning, so later calls in a test see no server at
    /// all.
    /// </summary>
    static string Start(System.Action<JsonObject> edit = null)
    {
        GameServer server = Game.Server(edit);
        string output = Game.Output(() => Game.Start(Game.Proxy(server)));
        server.Stop();
        return output;
    }

    /// <summary>
    /// Each row sets one key of the "target" entry. A row with an empty value expects the unit from
    /// "app" instead: for example, an empty tAdmobInter gives "interstitial loaded
    /// ca-app-pub-app/inter".
    /// </summary>
    [Theory]
    [InlineData("tShowBanner", "1", "banner loaded ca-app-pub-app/banner")]
    [InlineData("tAdmobBanner", "ca-target/banner", "banner loaded ca-target/banner")]
    [InlineData("tAdmobInter", "", "interstitial loaded ca-app-pub-app/inter")]
    [InlineData("tAdcolonyId", "app-target", "AppId: app-target")]
    [InlineData("adcolonyZoneId", "", "ZoneID: vz-default")]
    public void StartRequestsTheTargetsUnitsOrTheAppsWhenTheTargetsAreEmpty(string key, string value, string line)
    {
        Assert.Contains(line, Start(ad => ad["target"][key] = value));
        // The banner loaded on the start screen must be hidden once Start is clicked and half a
        // second has run.
        Assert.Contains("banner hidden", Game.Output(() => { Game.Click(ButtonSceneStart.b_Start); Engine.Run(0.5f); }));
    }

    [Fact]
    public void OnlineTheStartScreenShowsTheBannerWithTheShopButtonAboveItOfflineNeither()
    {
        Assert.Contains("OnlineManager: banner shown ca-app-pub-app/banner", Start());
        // Online, the shop button stands at the "PosWhenOnBanner" mark. The second start below
        // uses no server, and the button must then stand at "PosWhenOffBanner".
        Assert.True(Game.Find("PosWhenOnBanner").transform.position == Game.Find("ButtonChangePos").transform.position);
        Assert.DoesNotContain("banner shown", Game.Output(() => Game.Start()));
        Assert.True(Game.Find("PosWhenOffBanner").transform.position == Game.Find("ButtonChangePos").transform.position);
    }

    [Fact]
    public void NothingIsRequestedWhenTheBannerAndInterstitialAreOffOrTheServerIsAway()
    {
        string output = Start(ad => { ad["target"]["tShowBanner"] = "0"; ad["target"]["tShowInter"] = "0"; });
        Assert.DoesNotContain("loaded", output);
        output = Game.Output(() => Game.Start());
        Assert.DoesNotContain("loaded", output);
        // Even with nothing loaded, the start screen must still come up with its Start button.
        Assert.NotNull(Game.Find(ButtonSceneStart.b_Start));
    }

    [Fact]
    public void TheInterstitialFollowsItsOwnNetworkAndTheVideoZoneIsSetWithInterstitialsOff()
    {
        // With the banner network set to "none", no banner loads, but the interstitial still loads
        // from the target's own unit.
        string output = Start(ad => ad["target"]["tBannerNetwork"] = "none");
        Assert.DoesNotContain("banner loaded", output);
        Assert.Contains("interstitial loaded ca-app-pub-target/inter", output);
        Assert.Contains("ZoneID: vz-target", Start(ad => ad["target"]["tShowInter"] = "0"));
        // Thirty seconds of game time pass before the video is asked for. The interstitial test
        // below shows that an ad asked for right after the start is refused.
        Engine.Run(30);
        Assert.Contains("AdColony: video shown in zone vz-target", Game.Output(AdController.instan.ShowVideo));
    }

    [Theory]
    [InlineData("1.0", "Wait", true)]
    [InlineData("2.0", "Wait", false)]
    [InlineData("1.0", "Live", false)]
    public void TheShopIsOffOnlyForThisVersionWaitingInTheStore(string version, string status, bool off)
    {
        Start(ad => { ad["target"]["tVersion"] = version; ad["target"]["tStoreStatus"] = status; });
        // The test expects the shop to be off only for the pair of version "1.0" and status
        // "Wait". Either a different version or a "Live" status leaves it on.
        Assert.Equal(off, AdController.instan.isOffShop);
    }

    [Fact]
    public void UpdateFlagShowsTheMessageWithAButtonThatOpensTheLink()
    {
        Start(ad => ad["target"]["tUpdateFlag"] = "1");
        Assert.Equal("A new version is out.", Game.Text("Popup"));
        Assert.Contains("OpenURL: http://store.example/tile-game", Game.Output(() => Game.Click("B_Update")));
        // Clicking B_Update both prints the link and closes the popup.
        Assert.False(PopupController.instan.isPopup);
    }

    [Fact]
    public void InterstitialShowsAfterTheStartThenOnceEachOffsetPayingTheListener()
    {
        Start();
        int paid = 0;
        AdController.instan.addMoney = money => paid += money;
        // Right after the start the interstitial is refused, and the popup shows the load-failure
        // text instead.
        Assert.DoesNotContain("interstitial shown", Game.Output(AdController.instan.ShowIntertitial));
        Assert.Equal(TypeText.str_LoadVideoFail, Game.Text("Popup"));
        Engine.Run(30);
        Assert.Contains("interstitial shown", Game.Output(AdController.instan.ShowIntertitial));
        // A second call at once is refused again; only after a further 60 seconds is one shown.
        // Each shown interstitial pays moneyGiftAd, so two of them pay 2 × moneyGiftAd.
        Assert.DoesNotContain("interstitial shown", Game.Output(AdController.instan.ShowIntertitial));
        Engine.Run(60);
        Assert.Contains("interstitial shown", Game.Output(AdController.instan.ShowIntertitial));
        Assert.Equal(2 * SpecialParameters.moneyGiftAd, paid);
    }

    [Theory]
    [InlineData("vz-default", "AdColony: video shown in zone vz-default")]
    [InlineData("", "interstitial shown")]
    public void VideoPlaysInItsZoneOrFallsBackToTheInterstitialAndPays(string zone, string line)
    {
        // The target's zone is cleared so that the app's zone is used. When that zone is empty
        // too, the video falls back to an interstitial, and either way it pays moneyGiftAd once.
        Start(ad => { ad["target"]["adcolonyZoneId"] = ""; ad["app"]["adcolonyZoneId"] = zone; });
        int paid = 0;
        AdController.instan.addMoney = money => paid += money;
        Assert.DoesNotContain("shown", Game.Output(AdController.instan.ShowVideo));
        Engine.Run(30);
        Assert.Contains(line, Game.Output(AdController.instan.ShowVideo));
        Assert.Equal(SpecialParameters.moneyGiftAd, paid);
    }
}
