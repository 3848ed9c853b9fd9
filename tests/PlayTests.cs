/*
 * Tests the play screen by starting the game offline, clicking tiles and buttons through the main
 * camera, and running the engine clock. Private game state is read by reflection: Hint is the pair
 * the game has found matchable, and Picked is the tiles clicked so far. Match waits until clicks
 * are accepted and then clicks the hinted pair. RunToTheEnd lets the timer run out. Each test
 * starts from fresh saved data, so money, items and high score begin at their initial values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The play screen, clicked as a user does.</summary>
public class PlayTests
{
    /// <summary>
    /// The pair the game found matchable; after each board change the tests expect it to hold
    /// exactly two tiles.
    /// </summary>
    static List<GameObject> Hint { get { return Game.Get<List<GameObject>>(GameController.instan, "lis_ObjPiCanEat"); } }
    static List<GameObject> Picked { get { return Game.Get<List<GameObject>>(Game.Component<ButtonGame>(), "lis_ObjClick"); } }
    /// <summary>
    /// The time bar's x scale, the remaining play time as the tests see it.
    /// </summary>
    static float Bar { get { return Game.Find("TimePlay").transform.localScale.x; } }

    static List<string> Kinds()
    {
        return Enumerable.Range(0, Game.Board.transform.childCount).Select(i => Game.Board.transform.GetChild(i).gameObject.name).ToList();
    }

    static void RunToTheEnd()
    {
        // At most 300 one-second steps until the game ends, then half a second more for the end
        // panel to come up.
        for (int k = 0; k < 300 && !GameController.instan.isEndGame; k++) Engine.Run(1);
        Engine.Run(0.5f);
    }

    /// <summary>A button of the end panel stands over the tile, so a click there is that button's.</summary>
    static bool UnderAPanelButton(GameObject tile)
    {
        // True when the topmost collider at the tile's screen point belongs to the end panel and
        // is not its background, so a click there would press a panel button.
        Physics.Raycast(Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(tile.transform.position)), out RaycastHit hit);
        return hit.collider.transform.parent.gameObject.name == "EndGame" && hit.collider.gameObject.name != "EndGameBackground";
    }

    static void Match()
    {
        while (!ButtonGame.isClickButton) Engine.Frame();
        // Copied so that the game refilling its list during the first click cannot change which
        // tile the second click takes.
        List<GameObject> pair = Hint.ToList();
        Game.Click(pair[0]);
        Game.Click(pair[1]);
    }

    /// <summary>
    /// The screen size sets the row count: 1280 × 720 gives 7 rows, 1024 × 768 gives 9 and 1080 ×
    /// 720 gives 8. The tiles then fill the cells inside the border ring.
    /// </summary>
    [Theory]
    [InlineData(1280, 720, 7)]
    [InlineData(1024, 768, 9)]
    [InlineData(1080, 720, 8)]
    public void NewBoardIsSizedByTheScreenWithEvenKindsAndAHint(int width, int height, int rows)
    {
        Game.Play(width, height);
        Assert.Equal(rows, Game.Rows);
        Assert.Equal((rows - 2) * (Game.Cols - 2), Game.Board.transform.childCount);
        Assert.All(Kinds().GroupBy(k => k), g => Assert.Equal(0, g.Count() % 2));
        Assert.Equal(2, Hint.Count);
        Assert.NotNull(CreatMap.instan.CheckCanEat(Hint[0], Hint[1], Game.Board));
    }

    [Fact]
    public void MatchingAPairRemovesItShowsThePathAndScores()
    {
        Game.Play();
        // Lets 2.5 seconds of game time pass before the first match.
        Engine.Run(2.5f);
        int score = GameController.instan.GetScoreCurrent(), tiles = Game.Board.transform.childCount;
        List<GameObject> pair = Hint.ToList();
        // A second camera whose ray misses the board must not drop the pick.
        new GameObject("Camera2").AddComponent<Camera>().transform.position = new Vector3(100, 100, -10);
        Match();
        Assert.Equal(tiles - 2, Game.Board.transform.childCount);
        Assert.All(pair, t => Assert.Equal(UIGame.instan.obj_ParentPikachuOff.transform, t.transform.parent));
        Assert.True(UIGame.instan.obj_ParentWay.transform.childCount > 0);
        Assert.Equal(score + SpecialParameters.scoreIncrease, GameController.instan.GetScoreCurrent());
        // Starting from fresh saved data, the first points scored are also the new high score.
        Assert.Equal(score + SpecialParameters.scoreIncrease, SaveGame.GetHighScore());
        // The drawn path must be cleared within half a second of the match.
        Engine.Run(0.5f);
        Assert.Equal(0, UIGame.instan.obj_ParentWay.transform.childCount);
    }

    [Fact]
    public void QuickMatchesBuildACombo()
    {
        Game.Play();
        Engine.Run(2.5f);
        Match();
        int score = GameController.instan.GetScoreCurrent();
        float bar = Bar;
        Match();
        // A second match soon after the first adds a combo bonus of 1 on top of scoreIncrease and
        // shows "+1".
        Assert.Equal(score + SpecialParameters.scoreIncrease + 1, GameController.instan.GetScoreCurrent());
        Assert.Equal("+1", Game.Text("Combo"));
        Assert.True(Bar < bar);
        // Waiting longer than timeEatCombo lets the combo lapse, so the next match scores
        // scoreIncrease only.
        Engine.Run(SpecialParameters.timeEatCombo + 0.5f);
        score = GameController.instan.GetScoreCurrent();
        Match();
        Assert.Equal(score + SpecialParameters.scoreIncrease, GameController.instan.GetScoreCurrent());
    }

    [Fact]
    public void AWrongPairKeepsBothAndTheSecondBecomesTheFirstPick()
    {
        Game.Play();
        GameObject a = Game.Tile(1, 1), b = Game.Tile(1, 2);
        a.name = "1";
        b.name = "2";
        Game.Click(a);
        // Clicking the same tile twice leaves it picked once.
        Game.Click(a);
        Assert.Equal(new[] { a }, Picked);
        // A tile of another kind replaces the pick instead of forming a pair, and neither tile
        // leaves the board.
        Game.Click(b);
        Assert.Equal(new[] { b }, Picked);
        Assert.Equal(Game.Board.transform, a.transform.parent);
        Assert.Equal(Game.Board.transform, b.transform.parent);
    }

    /// <summary>
    /// Each row names the removed cell (i, j) and the cell whose tile must slide into it. For
    /// example, typePlay 1 removes (3,3) and expects the tile from (2,3) there, while typePlay 7
    /// removes (3,4) and expects the tile from (3,5).
    /// </summary>
    [Theory]
    [InlineData(1, 3, 3, 2, 3)]
    [InlineData(2, 3, 3, 4, 3)]
    [InlineData(3, 3, 3, 3, 4)]
    [InlineData(4, 3, 3, 3, 2)]
    [InlineData(5, 4, 3, 5, 3)]
    [InlineData(6, 2, 3, 3, 3)]
    [InlineData(7, 3, 4, 3, 5)]
    [InlineData(8, 3, 2, 3, 3)]
    public void EachTypePlaySlidesTheNextTileIntoTheGap(int typePlay, int i, int j, int fromI, int fromJ)
    {
        Game.Play();
        GameObject removed = Game.Tile(i, j), next = Game.Tile(fromI, fromJ);
        var pair = new List<GameObject> { removed };
        // The mode is set first, then the tile is taken off as a match does, and only then does
        // TypePlay move the rest. A one-tile list is enough to leave one gap.
        Game.SetField(GameController.instan, "typePlay1", typePlay);
        GameController.instan.OffObjChosed(pair);
        UIGame.instan.TypePlay(pair, typePlay);
        Assert.Equal(next, Game.Tile(i, j));
        // The removed tile must sit under the off-board parent at its own position, not be moved.
        Assert.Equal(removed, CreatMap.instan.FindObjByPos(UIGame.instan.obj_ParentPikachuOff, removed.transform.localPosition));
        Assert.Equal(2, Hint.Count);
    }

    [Fact]
    public void ABoardWithNoMoveLeftIsReshuffled()
    {
        Game.Play();
        List<GameObject> tiles = Enumerable.Range(0, Game.Board.transform.childCount).Select(k => Game.Board.transform.GetChild(k).gameObject).ToList();
        // Names 1 to n give every tile its own kind, so no pair exists. The two tiles at (3,2) and
        // (3,4) then share kind n + 1, but the full board between them blocks them, as
        // CreatMapTests shows, so CheckMapCurrent must reshuffle to find a pair.
        for (int k = 0; k < tiles.Count; k++) tiles[k].name = "" + (k + 1);
        Game.Tile(3, 2).name = Game.Tile(3, 4).name = "" + (tiles.Count + 1);
        GameController.instan.CheckMapCurrent(Game.Board);
        Assert.Equal(2, Hint.Count);
        Assert.Equal(Hint[0].name, Hint[1].name);
    }

    [Fact]
    public void FindAndRefreshEachUseAnItemOrShowThePopupWithNone()
    {
        Game.Play();
        int find = SaveGame.GetNumberItemFind(), refresh = SaveGame.GetNumberItemRefesh();
        Game.Click(NameButtonInGame.FindPikachuCanEat);
        Assert.Equal(find - 1, SaveGame.GetNumberItemFind());
        Assert.Equal("" + (find - 1), Game.Text("NumberFind"));
        Sprite chosen = Game.Get<List<Sprite>>(UIButton.instan, "lis_BGPikachu")[1];
        // Using the find item marks both hinted tiles with the second background sprite, on their
        // first child.
        Assert.All(Hint, t => Assert.Equal(chosen, t.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite));

        // Records which cells inside the ring hold a tile, so the test can check that a refresh
        // moves kinds around without filling or emptying any cell.
        var before = Enumerable.Range(1, Game.Rows - 2).SelectMany(i => Enumerable.Range(1, Game.Cols - 2).Select(j => Game.Tile(i, j) != null)).ToList();
        List<string> kinds = Kinds().OrderBy(k => k).ToList();
        Game.Click(NameButtonInGame.ChangePositionMap);
        Assert.Equal(refresh - 1, SaveGame.GetNumberItemRefesh());
        Assert.Equal(before, Enumerable.Range(1, Game.Rows - 2).SelectMany(i => Enumerable.Range(1, Game.Cols - 2).Select(j => Game.Tile(i, j) != null)).ToList());
        Assert.Equal(kinds, Kinds().OrderBy(k => k).ToList());

        Engine.Run(1);
        // Adding minus the current count leaves zero find items.
        SaveGame.AddNumberItemFind(-SaveGame.GetNumberItemFind());
        Game.Click(NameButtonInGame.FindPikachuCanEat);
        Assert.Equal(0, SaveGame.GetNumberItemFind());
        Assert.True(PopupController.instan.isPopup);
        Assert.Equal(TypeText.str_EndItem, Game.Text("Popup"));
    }

    [Fact]
    public void PauseHidesTheTilesAndStopsTimeUntilResumed()
    {
        Game.Play();
        Game.Click(NameButtonInGame.PauseGame);
        Engine.Run(1);
        float bar = Bar;
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Game.Find("PauseScreen"));
        // While paused, the tiles are scaled to zero and the bar does not move over one second.
        Assert.Equal(0, Game.Tile(1, 1).transform.localScale.x);
        Engine.Run(1);
        Assert.Equal(bar, Bar);
        Game.Click(NameButtonInGame.PauseGame);
        Engine.Run(0.2f);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Game.Find("PauseScreen"));
        Assert.Equal(UIGame.instan.v2_ScaleObjPikachu.x, Game.Tile(1, 1).transform.localScale.x, 3);
    }

    [Fact]
    public void TheItemShopPausesTheBoardAndSellsItemsForMoney()
    {
        Game.Play();
        Game.Click(NameButtonInGame.ShopItem);
        Assert.Equal(0, Time.timeScale);
        // With no money, buying shows a popup, which a click on it closes.
        Game.Click(ButtonByItemsName.buttonByRefresh);
        Assert.True(PopupController.instan.isPopup);
        Game.Click("Popup");
        // The money is raised by exactly priseItemFind, and buying a refresh must spend all of it,
        // given the starting money of zero from fresh saved data.
        SaveGame.AddMoneyInGame(SpecialParameters.priseItemFind);
        int refresh = SaveGame.GetNumberItemRefesh();
        Game.Click(ButtonByItemsName.buttonByRefresh);
        Assert.Equal(0, SaveGame.GetMoneyInGame());
        Assert.Equal(refresh + 1, SaveGame.GetNumberItemRefesh());
        Assert.Equal("" + (refresh + 1), Game.Text("ItemRefresh"));
        Engine.Run(0.3f);
        Game.Click(NameButtonInGame.OffShopItem);
        Assert.Null(Game.Find("ItemShop"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("" + (refresh + 1), Game.Text("NumberRefresh"));
    }

    [Fact]
    public void ClearingTheBoardRaisesTheLevelAddsAColumnAndPays()
    {
        Game.Play();
        Engine.Run(2);
        float bar = Bar;
        int money = SaveGame.GetMoneyInGame();
        // At most 100 matches, stopping as soon as the column count moves from 7, which marks a
        // cleared board and the next level.
        for (int k = 0; k < 100 && GameController.instan.columMap == 7; k++) Match();
        Engine.Run(1);
        Assert.Equal("Level: 2", Game.Text("Level"));
        Assert.Equal(8, GameController.instan.columMap);
        Assert.True(SaveGame.GetMoneyInGame() >= money + 50);
        Assert.True(Bar < bar);
        Assert.Equal(2, Hint.Count);
    }

    [Fact]
    public void LevelOverflowOfTheTimeBarIsPaidAsScore()
    {
        Game.Play();
        int score = GameController.instan.GetScoreCurrent();
        // The bar is set half a unit below timePlayIncreastEndGame before a new map is built. The
        // test expects 50 points added to the score and the bar emptied.
        Game.Find("TimePlay").transform.localScale = new Vector3(SpecialParameters.timePlayIncreastEndGame - 0.5f, 1, 1);
        GameController.instan.CreatNewMap(7, 7, 36);
        Assert.Equal(score + 50, GameController.instan.GetScoreCurrent());
        Assert.Equal(0, Bar);
    }

    [Fact]
    public void RunningOutOfTimeEndsTheGameOncePayingAThirdOfTheScore()
    {
        Game.Play();
        Engine.Run(2.5f);
        Match();
        RunToTheEnd();
        int score = GameController.instan.GetScoreCurrent();
        Assert.True(GameController.instan.isEndGame);
        Assert.Equal("" + score, Game.Text("ScoreEndGame"));
        // The end pays a third of the score, rounded down by integer division; for example, a
        // score of 10 pays 3. Two more seconds must not pay again.
        Assert.Equal(score / 3, SaveGame.GetMoneyInGame());
        Assert.Equal("HIGH SCORE", Game.Text("GameOver"));
        Engine.Run(2);
        Assert.Equal(score / 3, SaveGame.GetMoneyInGame());
    }

    [Fact]
    public void TheEndPanelCoversTheBoardAndTheTopButtonsButItsShareShares()
    {
        // Fresh games are played until no hinted tile lies under a panel button. The clicks that
        // follow then land on the panel's background, which must swallow them.
        do
        {
            Game.Play();
            RunToTheEnd();
        } while (Hint.Any(UnderAPanelButton));
        int score = GameController.instan.GetScoreCurrent(), tiles = Game.Board.transform.childCount;
        int[] items = { SaveGame.GetNumberItemRefesh(), SaveGame.GetNumberItemFind() };
        // Clicks on the hinted tiles and on the top buttons after the end must change no tile,
        // score, item count or time scale.
        Hint.ToList().ForEach(Game.Click);
        foreach (string name in new[] { NameButtonInGame.PauseGame, NameButtonInGame.ChangePositionMap, NameButtonInGame.FindPikachuCanEat, NameButtonInGame.ShopItem })
            Game.Click(name);
        Engine.Run(0.5f);
        Assert.Equal(tiles, Game.Board.transform.childCount);
        Assert.Equal(score, GameController.instan.GetScoreCurrent());
        Assert.Equal("" + score, Game.Text("ScoreEndGame"));
        Assert.Equal(items, new[] { SaveGame.GetNumberItemRefesh(), SaveGame.GetNumberItemFind() });
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Game.Find("ItemShop"));
        Assert.Contains("OnlineManager: share", Game.Output(() => { Game.Click(NameButtonInGame.B_Share); Engine.Run(0.2f); }));
    }

    [Fact]
    public void ReplayStartsAFreshGameBackHomeLoadsTheStartScreen()
    {
        Game.Play();
        Engine.Run(1);
        GameController first = GameController.instan;
        Game.Click(NameButtonInGame.PauseGame);
        Game.Click(NameButtonInGame.Replay);
        Engine.Run(1);
        // Replay must build a new GameController rather than reuse the old one.
        Assert.NotSame(first, GameController.instan);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Bar > 0);
        Game.Click(NameButtonInGame.PauseGame);
        Game.Click(NameButtonInGame.BackHome);
        Engine.Run(0.5f);
        Assert.NotNull(Game.Find(ButtonSceneStart.b_Start));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheNameTypedOnTheEndPanelSubmitsTheScoreAndLaterGameOversSubmitByThemselves()
    {
        GameServer server = Game.Server();
        string output = Game.Output(() =>
        {
            Game.Start(Game.Proxy(server));
            Game.Click(ButtonSceneStart.b_Start);
            Engine.Run(1);
            RunToTheEnd();
        });
        Assert.Contains("OnlineManager: interstitial shown", output);
        Game.Click("InputName");
        Assert.True(Engine.Type("Ann"));
        Assert.Contains("Da Submit", Game.Output(() => Engine.Run(0.5f)));
        // http_proxy still points at the server, so this request to a named host is answered by
        // the server's ranking, which must now list the typed name.
        Assert.Contains("\"uName\":\"Ann\"", new WWW("http://game-api.example/pririvel_php/Services/Rank_top.php?limit=10").text);
        Game.Click(NameButtonInGame.Replay);
        // After a replay, the next game over submits the score without a name being typed.
        output = Game.Output(() => { Engine.Run(1); RunToTheEnd(); });
        server.Stop();
        Assert.Contains("Da Submit", output);
    }
}
