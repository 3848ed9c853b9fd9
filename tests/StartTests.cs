/*
 * Drives the start scene by clicking objects by name and running the engine for set times. It then
 * checks saved values, displayed texts and objects that appear or vanish. Tests that need themes,
 * ranks or ad settings start with a proxy to a local GameServer. Stopping that server before a
 * later step leaves the client unable to reach it. Calling Game.Start again with the same folder
 * acts as a second run that keeps the saved data.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start screen, clicked by name as a user does.</summary>
public class StartTests
{
    /// <summary>
    /// Reads the private audioSource field of the sound controller, since mute state is not exposed
    /// otherwise.
    /// </summary>
    static bool Muted { get { return Game.Get<AudioSource>(SoundController.instan, "audioSource").mute; } }
    static Sprite SoundSprite { get { return Game.Find(ButtonSceneStart.b_Sound).GetComponent<SpriteRenderer>().sprite; } }
    static float X(string name) { return Game.Find(name).transform.position.x; }

    /// <summary>Starts with the server stand-in and the given money and opens the theme shop.</summary>
    static GameServer OpenShop(int money)
    {
        GameServer server = Game.Server();
        Game.Start(Game.Proxy(server));
        // Money is added before the shop opens so that ShopMoney shows it right away. The half
        // second of engine time lets the pages load.
        SaveGame.AddMoneyInGame(money);
        Game.Click(ButtonSceneStart.b_Shop);
        Engine.Run(0.5f);
        return server;
    }

    [Fact]
    public void StartButtonLoadsThePlayScene()
    {
        Game.Start();
        Game.Click(ButtonSceneStart.b_Start);
        Engine.Run(0.5f);
        Assert.NotNull(GameController.instan);
        Assert.NotNull(Game.Find(NameButtonInGame.PauseGame));
    }

    [Fact]
    public void SoundTurnsOffWithItsSpriteUntilTheNextRunAndHelpOpensAndCloses()
    {
        string folder = Game.NewFolder();
        Game.Start(folder: folder);
        Sprite on = SoundSprite;
        Game.Click(ButtonSceneStart.b_Sound);
        Assert.True(Muted);
        // Muting swaps the button sprite. The restart below, on the same folder, must keep both
        // the mute and the spr_SoundOff sprite.
        Assert.NotEqual(on, SoundSprite);
        Game.Start(folder: folder);
        Assert.True(Muted);
        Assert.Equal(Game.Get<Sprite>(Game.Component<ButtonStartGame>(), "spr_SoundOff"), SoundSprite);
        Game.Click(ButtonSceneStart.b_Help);
        Assert.NotNull(Game.Find("Help"));
        Game.Click(ButtonSceneStart.b_OffPobup);
        Assert.Null(Game.Find("Help"));
    }

    [Fact]
    public void WhileAPopupShowsAClickOnlyClosesIt()
    {
        Game.Start();
        // While the popup is up, the first Help click only closes it; the second one opens Help.
        PopupController.instan.DisplayPobup("Hello");
        Game.Click(ButtonSceneStart.b_Help);
        Assert.Null(Game.Find("Help"));
        Assert.False(PopupController.instan.isPopup);
        Game.Click(ButtonSceneStart.b_Help);
        Assert.NotNull(Game.Find("Help"));
    }

    [Fact]
    public void RankShowsTheTopScoresOfTheServerOrAPopupWithoutIt()
    {
        GameServer server = Game.Server();
        Game.Start(Game.Proxy(server));
        // Posts three scores through the proxy; a null error means each request succeeded.
        foreach (var (name, score) in new[] { ("Ann", 40), ("Bob", 90), ("Cy", 60) })
            Assert.Null(new WWW("http://scores.example/game_php/Services/Rank_postion.php?uName=" + name + "&uScore=" + score + "&uId=" + name).error);
        Game.Click(ButtonSceneStart.b_Rank);
        Engine.Run(0.2f);
        server.Stop();
        // Names come back highest score first. The fourth slot stays empty because only three
        // scores exist.
        Assert.Equal(new[] { "Bob", "Cy", "Ann", "" }, Enumerable.Range(0, 4).Select(i => Game.Text("RankName" + i)));
        Assert.Equal(new[] { "90", "60", "40" }, Enumerable.Range(0, 3).Select(i => Game.Text("RankScore" + i)));
        // Restarting without the proxy leaves the rank request unanswered, and a popup must appear
        // instead.
        Game.Start();
        Game.Click(ButtonSceneStart.b_Rank);
        Engine.Run(0.2f);
        Assert.True(PopupController.instan.isPopup);
    }

    [Theory]
    [InlineData(0, 0, false)]
    [InlineData(0, -1, true)]
    [InlineData(1, 31, true)]
    public void DayGiftPaysOnceADayFromTheSavedDayAndMonth(int monthShift, int day, bool paid)
    {
        Game.Start();
        DateTime now = DateTime.Now;
        // With monthShift 0 the saved day is today plus the offset. With monthShift 1 it is day 31
        // of next month, where December wraps to 12 % 12 + 1 = 1. Only a date equal to today
        // leaves the gift unpaid.
        SaveGame.SetMonth(monthShift == 0 ? now.Month : now.Month % 12 + 1);
        SaveGame.SetDay(monthShift == 0 ? now.Day + day : day);
        Game.Click(ButtonSceneStart.b_Gift);
        Game.Click("B_Day");
        Assert.Equal(paid ? SpecialParameters.moneyGiftDay : 0, SaveGame.GetMoneyInGame());
        // A payout shows some other popup text than str_GirdDay.
        Assert.Equal(paid, Game.Text("Popup") != TypeText.str_GirdDay);
        Game.Click("Popup");
        // A second claim on the same run pays nothing and shows str_GirdDay.
        Game.Click("B_Day");
        Assert.Equal(paid ? SpecialParameters.moneyGiftDay : 0, SaveGame.GetMoneyInGame());
        Assert.Equal(TypeText.str_GirdDay, Game.Text("Popup"));
        Assert.Equal("($) " + SaveGame.GetMoneyInGame(), Game.Text("GiftMoney"));
    }

    [Fact]
    public void ShareAndVideoGiftsPayThroughTheAdStandIns()
    {
        GameServer server = Game.Server();
        Game.Start(Game.Proxy(server));
        Engine.Run(30);
        Game.Click(ButtonSceneStart.b_Gift);
        // Sharing must log the OnlineManager line and pay moneyGiftAd once. A second share is
        // refused with str_GirdDay.
        Assert.Contains("OnlineManager: share", Game.Output(() => { Game.Click("B_Share"); Engine.Run(1.2f); }));
        Assert.Equal(SpecialParameters.moneyGiftAd, SaveGame.GetMoneyInGame());
        Game.Click("B_Share");
        Assert.Equal(TypeText.str_GirdDay, Game.Text("Popup"));
        Game.Click("Popup");
        // The video gift pays moneyGiftAd again, so the total is twice that, and GiftMoney shows
        // it.
        Assert.Contains("AdColony: video shown in zone vz-target", Game.Output(() => { Game.Click("B_Video"); Engine.Run(0.2f); }));
        server.Stop();
        Assert.Equal(2 * SpecialParameters.moneyGiftAd, SaveGame.GetMoneyInGame());
        Assert.Equal("($) " + 2 * SpecialParameters.moneyGiftAd, Game.Text("GiftMoney"));
    }

    [Fact]
    public void ShopChoosesBuysAndDownloadsThemesForTheNextGame()
    {
        GameServer server = OpenShop(10);
        Assert.Equal("($) 10", Game.Text("ShopMoney"));
        Assert.NotNull(Game.Find("7"));
        Transform tick = Game.Find("Tick").transform;
        // The tick sits beside the chosen page: its parent's first child is named by the theme
        // number, 3 on a first run.
        Assert.Equal("3", tick.parent.GetChild(0).gameObject.name);
        Game.Click("1");
        Assert.Equal(1, SaveGame.GetThemes());
        Assert.Equal("1", tick.parent.GetChild(0).gameObject.name);
        // Theme 4 is not yet bought, so choosing it keeps theme 1.
        Game.Click("4");
        Assert.Equal(1, SaveGame.GetThemes());
        // The buy button is the second child of the page's parent.
        GameObject buy = Game.Find("4").transform.parent.GetChild(1).gameObject;
        Game.Click(buy);
        Assert.Equal(TypeText.str_NotEnoughMoney, Game.Text("Popup"));
        Game.Click("Popup");
        // 10 + 190 = 200 is exactly the price, since the balance drops to 0 after buying.
        SaveGame.AddMoneyInGame(190);
        Game.Click(buy);
        Engine.Run(0.5f);
        Assert.Equal(0, SaveGame.GetMoneyInGame());
        Assert.Equal("Done", buy.GetComponent<TMPro.TextMeshPro>().text);
        // The bought theme's file is written one level above Application.dataPath. The button
        // reads Done and hides two seconds later.
        Assert.True(File.Exists(Path.Combine(Application.dataPath, "..", "item_5_11")));
        Engine.Run(2);
        Assert.False(buy.activeSelf);
        Game.Click("4");
        Assert.Equal(4, SaveGame.GetThemes());
        Game.Click("B_CloseShop");
        Assert.Null(Game.Find("Shop"));
        Game.Click(ButtonSceneStart.b_Start);
        Engine.Run(1);
        server.Stop();
        // Once theme 4 is chosen, the next game reports 12 for typeEnemyMax.
        Assert.Equal(12, GameController.instan.typeEnemyMax);
    }

    [Fact]
    public void AThemeWhoseDownloadFailsWritesNoFileAndCannotBeChosen()
    {
        // The server stops as soon as the shop opens, so the purchase download fails. Theme 4 then
        // stays unselectable and theme 3 remains chosen.
        OpenShop(200).Stop();
        Game.Click(Game.Find("4").transform.parent.GetChild(1).gameObject);
        Engine.Run(3);
        Assert.False(File.Exists(Path.Combine(Application.dataPath, "..", "item_5_0")));
        Game.Click("4");
        Assert.Equal(3, SaveGame.GetThemes());
    }

    [Fact]
    public void ASwipeThatStartsOnAPageOrABuyButtonOnlyScrolls()
    {
        GameServer server = OpenShop(200);
        for (int i = 0; i < 2; i++)
        {
            // Two leftward drags through the middle of the screen scroll the pages. The drag below
            // then starts on a buy button.
            Engine.Drag(640, 382, 100, 382);
            Engine.Run(2);
        }
        Vector3 buy = Camera.main.WorldToScreenPoint(Game.Find("B_Buy").transform.position);
        Engine.Drag(buy.x, buy.y, buy.x - 300, buy.y);
        Engine.Run(2);
        server.Stop();
        // No swipe may choose a theme, spend money or open a popup.
        Assert.Equal(3, SaveGame.GetThemes());
        Assert.Equal("3", Game.Find("Tick").transform.parent.GetChild(0).gameObject.name);
        Assert.Equal(200, SaveGame.GetMoneyInGame());
        Assert.False(PopupController.instan.isPopup);
    }

    [Fact]
    public void ThePagesOfTheServersThemesShowTheDownloadedIcons()
    {
        OpenShop(0).Stop();
        // Pages 4 to 7 show the 100-pixel icons from the server. Restarting without the server
        // leaves page 4 with no sprite.
        foreach (string page in new[] { "4", "5", "6", "7" })
            Assert.Equal(100, Game.Find(page).GetComponent<SpriteRenderer>().sprite.rect.width);
        Game.Start();
        Game.Click(ButtonSceneStart.b_Shop);
        Engine.Run(0.5f);
        Assert.Null(Game.Find("4").GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void ShopPagesMoveOnePageAButtonSnapToTheMiddleAndStayWithinTheEnds()
    {
        Game.Start();
        Game.Click(ButtonSceneStart.b_Shop);
        Engine.Run(0.5f);
        // Page 0 starts centred within 0.11 units. B_Right at this end keeps it there.
        Assert.InRange(X("0"), -0.11f, 0.11f);
        Game.Click("B_Right");
        Engine.Run(2);
        Assert.InRange(X("0"), -0.11f, 0.11f);
        // Each B_Left moves one page: from page 0 to page 1 here, then six more clicks stop at
        // page 5, the far end.
        Game.Click("B_Left");
        Engine.Run(1.5f);
        Assert.InRange(X("1"), -0.11f, 0.11f);
        for (int i = 0; i < 6; i++)
        {
            Game.Click("B_Left");
            Engine.Run(1.5f);
        }
        Assert.InRange(X("5"), -0.11f, 0.11f);
        // A long rightward drag must snap one of pages 0 to 3 to the middle.
        Engine.Drag(300, 400, 1200, 400);
        Engine.Run(3);
        Assert.Contains(Enumerable.Range(0, 4), i => Math.Abs(X("" + i)) < 0.11f);
    }

    [Fact]
    public void StoreStatusWaitHidesTheShopAndForcesTheme2OtherwiseTheFirstLaunchSetsTheme3Once()
    {
        // A tStoreStatus of Wait from the server hides the shop button and forces theme 2.
        GameServer server = Game.Server(ad => ad["target"]["tStoreStatus"] = "Wait");
        Game.Start(Game.Proxy(server));
        server.Stop();
        Assert.Null(Game.Find(ButtonSceneStart.b_Shop));
        Assert.Equal(2, SaveGame.GetThemes());
        // A fresh folder with no server shows the shop and sets theme 3 on first launch. A later
        // run keeps a chosen theme 1, so 3 is set only once.
        string folder = Game.NewFolder();
        Game.Start(folder: folder);
        Assert.NotNull(Game.Find(ButtonSceneStart.b_Shop));
        Assert.Equal(3, SaveGame.GetThemes());
        SaveGame.SetThemes(1);
        Game.Start(folder: folder);
        Assert.Equal(1, SaveGame.GetThemes());
    }
}
