/*
 * Tests the board builder CreatMap, on a board made by starting the game offline and loading the
 * play scene. A tile's kind is its GameObject name, so each test renames tiles to set up a
 * matching or a non-matching pair. Tiles are also moved off the board to open cells. CheckCanEat
 * returns the path of a match as local positions, or null when no path exists. CreatNewMap1 is
 * checked for an even count of every kind.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CreatMapTests
{
    /// <summary>
    /// Gives both tiles the same name, and so the same kind, so that only the path between them
    /// decides whether they match.
    /// </summary>
    static List<Vector3> Path(GameObject a, GameObject b)
    {
        a.name = b.name = "1";
        return CreatMap.instan.CheckCanEat(a, b, Game.Board);
    }

    [Fact]
    public void StraightPairJoinsThroughAnEmptyCell()
    {
        Game.Play();
        GameObject a = Game.Tile(1, 1), b = Game.Tile(1, 3);
        Game.Remove(Game.Tile(1, 2));
        List<Vector3> path = Path(a, b);
        Assert.NotNull(path);
        // Every point of a straight path along row 1 keeps that row's y, to three decimals.
        Assert.All(path, p => Assert.Equal(a.transform.localPosition.y, p.y, 3));
    }

    [Fact]
    public void LShapedPairTurnsOnceAtTheEmptyCorner()
    {
        Game.Play();
        GameObject corner = Game.Tile(2, 3);
        Game.Remove(corner);
        List<Vector3> path = Path(Game.Tile(2, 2), Game.Tile(3, 3));
        Assert.NotNull(path);
        Assert.Contains(path, p => p == corner.transform.localPosition);
    }

    [Fact]
    public void PairOnTheEdgeJoinsAroundTheOutsideThroughTheBorderRing()
    {
        Game.Play();
        GameObject a = Game.Tile(1, 1), b = Game.Tile(1, 4);
        List<Vector3> path = Path(a, b);
        Assert.NotNull(path);
        // Tiles (1,1) and (1,4) have full cells between them, so the path has to leave the board.
        // At least one point must lie more than half a unit past the tiles' row in y, which is in
        // the border ring.
        Assert.Contains(path, p => p.y > a.transform.localPosition.y + 0.5f);
    }

    [Fact]
    public void PairInsideAFullBoardIsBlocked()
    {
        Game.Play();
        // Nothing has been removed, so every neighbour of both tiles is occupied and no path can
        // start.
        Assert.Null(Path(Game.Tile(3, 2), Game.Tile(3, 4)));
    }

    [Fact]
    public void TilesOfDifferentKindsNeverMatch()
    {
        Game.Play();
        GameObject a = Game.Tile(1, 1), b = Game.Tile(1, 2);
        a.name = "1";
        b.name = "2";
        Assert.Null(CreatMap.instan.CheckCanEat(a, b, Game.Board));
    }

    [Fact]
    public void NewMapGivesEveryKindAnEvenCountAndAddsAColumnForAnOddOne()
    {
        Game.Play();
        List<string> Names(GameObject board) => Enumerable.Range(0, board.transform.childCount).Select(i => board.transform.GetChild(i).gameObject.name).ToList();
        // Of a 7 × 7 board, the border ring leaves 5 × 5 = 25 cells, an odd count, so a column is
        // added: 5 × 6 = 30 tiles. Every kind name lies from 1 to 35.
        List<string> names = Names(CreatMap.instan.CreatNewMap1(7, 7, 36));
        Assert.Equal(5 * 6, names.Count);
        Assert.All(names.GroupBy(n => n), g => Assert.Equal(0, g.Count() % 2));
        Assert.All(names, n => Assert.InRange(int.Parse(n), 1, 35));
        // Few kinds give long runs, whose overflow past the board is more than four pairs.
        for (int k = 0; k < 20; k++)
        {
            // For a 9 × 9 board, the inside is 7 × 7 = 49 cells, again odd. With only 3 kinds, the
            // even-count rule is repeated 20 times because the runs differ from build to build.
            names = Names(CreatMap.instan.CreatNewMap1(9, 9, 3));
            Assert.All(names.GroupBy(n => n), g => Assert.Equal(0, g.Count() % 2));
        }
    }
}
