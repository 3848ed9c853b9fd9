/*
 * Checks components meant for scene objects: ScreenPlacement anchoring, XScaleModifayer width
 * fitting, the sorting layer of the play-scene texts and LoadSpriteTest downloads. NewCamera
 * restarts the game, resets the engine and adds a camera at (1, 2, -10). Scaled builds an inactive
 * sprite object, sets the scaler fields and only then activates it, so the fields are already in
 * place when the object becomes active. Width measures each result through PreviewScreenUtil
 * bounds.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The components made to be placed on scene objects, in the engine stand-in.</summary>
public class SceneComponentTests
{
    static Camera NewCamera()
    {
        Game.Start();
        Engine.Reset();
        var camera = new GameObject("Camera").AddComponent<Camera>();
        camera.transform.position = new Vector3(1, 2, -10);
        return camera;
    }

    [Fact]
    public void ScreenPlacementPutsAnObjectAtEachOfTheNinePlacesKeepingItsDepth()
    {
        Camera camera = NewCamera();
        var obj = new GameObject("Placed");
        obj.transform.position = new Vector3(0, 0, 3);
        // Expected screen points on a 1280x720 screen: position k picks column k % 3 and row k /
        // 3. For example, k = 5 gives x = 1270 and y = 340, with the (10, 20) offset moved inward
        // at the edges.
        float[] xs = { 10, 640 + 10, 1280 - 10 }, ys = { 720 - 20, 360 - 20, 20 };
        foreach (ScreenPosition position in Enum.GetValues<ScreenPosition>())
        {
            int k = (int)position;
            obj.ScreenPlacement(position, new Vector2(10, 20));
            Vector3 screen = camera.WorldToScreenPoint(obj.transform.position);
            Assert.Equal(xs[k % 3], screen.x, 2);
            Assert.Equal(ys[k / 3], screen.y, 2);
            // Placement moves only x and y; the depth of 3 set above must survive every call.
            Assert.Equal(3, obj.transform.position.z, 3);
            // The Transform overload with a camera ignores the offset. Subtracting it back gives
            // the bare anchor, so k = 5 lands at (1280, 360) and k = 0 at (0, 720).
            obj.transform.ScreenPlacement(position, camera);
            screen = camera.WorldToScreenPoint(obj.transform.position);
            Assert.Equal(xs[k % 3] - (k % 3 == 2 ? -10 : 10), screen.x, 2);
            Assert.Equal(ys[k / 3] + (k / 3 == 2 ? -20 : 20), screen.y, 2);
        }
    }

    static XScaleModifayer Scaled(float width, bool scaleDownOnly, bool startOnly)
    {
        var obj = new GameObject("Scaled");
        obj.SetActive(false);
        obj.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
        XScaleModifayer scaler = obj.AddComponent<XScaleModifayer>();
        scaler.XMaxSize = width;
        scaler.scaleDownOnly = scaleDownOnly;
        scaler.calulateStartOnly = startOnly;
        obj.SetActive(true);
        return scaler;
    }

    static float Width(XScaleModifayer scaler) { return PreviewScreenUtil.getObjectBounds(scaler.gameObject).width; }

    [Fact]
    public void XScaleModifayerFitsTheWidthToAPartOfTheScreen()
    {
        Game.Play();
        Assert.Equal(1280, Width(Game.Component<XScaleModifayer>()), 1);
        NewCamera();
        // 72 is the width at scale 1, as the reset below shows. So XMaxSize 10 stretches the
        // sprite to 128, while scaleDownOnly with 50 leaves it unscaled.
        Assert.Equal(128, Width(Scaled(10, false, true)), 1);
        Assert.Equal(72, Width(Scaled(50, true, true)), 1);
        XScaleModifayer once = Scaled(10, false, true), always = Scaled(10, false, false);
        once.transform.localScale = always.transform.localScale = new Vector3(1, 1, 1);
        // After one frame only the scaler without calulateStartOnly refits to 128. The start-only
        // one keeps the reset width of 72.
        Engine.Frame();
        Assert.Equal(72, Width(once), 1);
        Assert.Equal(128, Width(always), 1);
    }

    [Fact]
    public void LayerTextMeshSetsTheSortingLayerOfThePlaySceneTexts()
    {
        Game.Play();
        Renderer renderer = Game.Find("Score").GetComponent<Renderer>();
        Assert.Equal("UI", renderer.sortingLayerName);
        Assert.Equal(10, renderer.sortingOrder);
    }

    [Fact]
    public void LoadSpriteTestDownloadsEachImageBesideTheDataFolderAndShowsIt()
    {
        GameServer server = Game.Server();
        Game.Start(Game.Proxy(server));
        var obj = new GameObject("Loader");
        obj.SetActive(false);
        LoadSpriteTest loader = obj.AddComponent<LoadSpriteTest>();
        // Both images are fetched through the GameServer proxy. They are then expected as
        // Item0.png and Item1.png one level above Application.dataPath, each 100 pixels wide.
        loader.imageURL = new[] { "http://cdn.example/a.png", "http://cdn.example/b.png" };
        loader.fileName = new[] { "a", "b" };
        loader.sR = new[] { new GameObject("A").AddComponent<SpriteRenderer>(), new GameObject("B").AddComponent<SpriteRenderer>() };
        obj.SetActive(true);
        Engine.Run(0.2f);
        // The server is stopped only after the 0.2 seconds of engine time in which both downloads
        // must finish.
        server.Stop();
        for (int i = 0; i < 2; i++)
        {
            Assert.True(File.Exists(Path.Combine(Application.dataPath, "..", "Item" + i + ".png")));
            Assert.Equal(100, loader.sR[i].sprite.texture.width);
        }
    }
}
