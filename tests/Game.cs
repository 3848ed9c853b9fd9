using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the player does, in this process, with fresh saved data.</summary>
static class Game
{
    /// <summary>A proxy on a closed port: every request of the game fails at once.</summary>
    public const string Offline = "http://127.0.0.1:9";

    /// <summary>Starts the game; with a folder, on the saved data and downloads of an earlier run in it.</summary>
    public static void Start(string proxy = Offline, int width = 1280, int height = 720, string folder = null)
    {
        // A new folder is used per start unless one is given, so saved data from another test
        // never leaks in.
        folder = folder ?? NewFolder();
        // WWW reads http_proxy at the time of each request, so the setting holds for every request
        // made until the next start.
        Environment.SetEnvironmentVariable("http_proxy", proxy);
        Screen.width = width;
        Screen.height = height;
        Engine.Reset();
        Application.persistentDataPath = Path.Combine(folder, "Persistent");
        Application.dataPath = Path.Combine(folder, "Data");
        // Resources are copied only when the Data folder is missing. Restarting on an earlier
        // run's folder therefore keeps its sprites and anything downloaded into it.
        if (!Directory.Exists(Application.dataPath)) CopyResources(Path.Combine(AppContext.BaseDirectory, "Data", "Resources"), Path.Combine(Application.dataPath, "Resources"));
        // Static fields outlive a run in this process, so each start sets these back to fixed
        // values before the first scene loads.
        SetStatic(typeof(LoadSprites), "themesIndex1", 3);
        SetStatic(typeof(AdController), "tTestInter", 0f);
        ButtonGame.isClickButton = true;
        SetStatic(typeof(ButtonGifts), "isShareGift", false);
        SetStatic(typeof(ButtonGifts), "isDayGift", false);
        Engine.sceneBuilder = Scenes.Build;
        Engine.LoadScene("Loading");
        Engine.Run(1);
    }

    public static string NewFolder() { return Path.Combine(Path.GetTempPath(), "tile-tests", Guid.NewGuid().ToString()); }

    /// <summary>A server stand-in whose ad settings of the game's target ("target" and "app") are changed by edit.</summary>
    public static GameServer Server(Action<System.Text.Json.Nodes.JsonObject> edit = null)
    {
        string folder = NewFolder();
        Directory.CreateDirectory(folder);
        // Each server gets its own copy of the data files, so editing the ad settings changes no
        // other test's server.
        foreach (string file in new[] { "ads.json", "items.json", "blank.png" }) File.Copy(Path.Combine(AppContext.BaseDirectory, file), Path.Combine(folder, file));
        var ads = (System.Text.Json.Nodes.JsonObject)System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Path.Combine(folder, "ads.json")));
        edit?.Invoke((System.Text.Json.Nodes.JsonObject)ads["68680001"]);
        File.WriteAllText(Path.Combine(folder, "ads.json"), ads.ToJsonString());
        return new GameServer(0, folder);
    }

    public static string Proxy(GameServer server) { return "http://127.0.0.1:" + server.Port; }

    public static void Play(int width = 1280, int height = 720)
    {
        Start(Offline, width, height);
        Application.LoadLevel("PlayGame");
        Engine.Run(0.5f);
    }

    public static void CopyResources(string from, string to)
    {
        foreach (string file in Directory.GetFiles(from, "*.png", SearchOption.AllDirectories))
        {
            string target = Path.Combine(to, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
    }

    public static int Rows { get { return GameController.instan.rowMap; } }
    /// <summary>
    /// lis_PosPikachu holds one position per cell, row after row, border ring included. For
    /// example, 7 rows and 56 positions give 8 columns, and Tile(1,3) reads index 1 × 8 + 3 = 11.
    /// </summary>
    public static int Cols { get { return UIGame.instan.lis_PosPikachu.Count / Rows; } }
    public static GameObject Board { get { return GameController.instan.parentPikachu; } }

    public static GameObject Tile(int i, int j)
    {
        // Returns the board tile standing at that cell's position; a cell emptied by a match has
        // none.
        return CreatMap.instan.FindObjByPos(Board, UIGame.instan.lis_PosPikachu[i * Cols + j]);
    }

    /// <summary>Takes a tile off the board the way a match does.</summary>
    public static void Remove(GameObject tile)
    {
        // Moving the tile under the off-board parent is enough for the tests, because the board's
        // children are the tiles in play.
        tile.transform.SetParent(UIGame.instan.obj_ParentPikachuOff.transform);
    }

    public static GameObject Find(string name)
    {
        // Inactive objects are skipped, so a panel that has been hidden counts as not found.
        foreach (GameObject o in Engine.Objects) if (o.name == name && o.activeInHierarchy) return o;
        return null;
    }

    /// <summary>What the game prints while run runs.</summary>
    public static string Output(Action run)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        // The console is restored even when run throws, so a failing test leaves later output
        // uncaptured by it.
        try { run(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static T Component<T>() where T : class
    {
        foreach (GameObject o in Engine.Objects) if (o.GetComponent<T>() != null) return o.GetComponent<T>();
        return null;
    }

    public static void Click(GameObject obj)
    {
        // The click lands at the object's screen point, so whatever collider lies on top there
        // gets it; the end-panel test depends on this.
        Vector3 p = Camera.main.WorldToScreenPoint(obj.transform.position);
        Engine.Click(p.x, p.y);
    }

    public static void Click(string name) { Click(Find(name)); }

    public static string Text(string name)
    {
        GameObject o = Find(name);
        // Tries a TextMesh first, then a TextMeshPro. An object with neither, or a name not found,
        // throws NullReferenceException.
        return o.GetComponent<TextMesh>()?.text ?? o.GetComponent<TMPro.TextMeshPro>().text;
    }

    public static T Get<T>(object target, string field)
    {
        // Each base type is searched with DeclaredOnly because private fields of a base class are
        // not returned by GetField on a derived type. Static fields are found too.
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) return (T)f.GetValue(target);
        }
        throw new MissingFieldException(field);
    }

    public static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    public static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
    }
}
