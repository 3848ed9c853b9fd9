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

    public static void Start(string proxy = Offline, int width = 1280, int height = 720)
    {
        Environment.SetEnvironmentVariable("http_proxy", proxy);
        Screen.width = width;
        Screen.height = height;
        Engine.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "tile-tests", Guid.NewGuid().ToString());
        Application.dataPath = Path.Combine(Path.GetTempPath(), "tile-tests", Guid.NewGuid().ToString(), "Data");
        Directory.CreateDirectory(Application.dataPath);
        CopyResources(Path.Combine(AppContext.BaseDirectory, "Data", "Resources"), Path.Combine(Application.dataPath, "Resources"));
        SetStatic(typeof(LoadSprites), "themesIndex1", 3);
        SetStatic(typeof(AdController), "tTestInter", 0f);
        ButtonGame.isClickButton = true;
        Engine.sceneBuilder = Scenes.Build;
        Engine.LoadScene("Loading");
        Engine.Run(1);
    }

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
    public static int Cols { get { return UIGame.instan.lis_PosPikachu.Count / Rows; } }
    public static GameObject Board { get { return GameController.instan.parentPikachu; } }

    public static GameObject Tile(int i, int j)
    {
        return CreatMap.instan.FindObjByPos(Board, UIGame.instan.lis_PosPikachu[i * Cols + j]);
    }

    /// <summary>Takes a tile off the board the way a match does.</summary>
    public static void Remove(GameObject tile)
    {
        tile.transform.SetParent(UIGame.instan.obj_ParentPikachuOff.transform);
    }

    public static GameObject Find(string name)
    {
        foreach (GameObject o in Engine.Objects) if (o.name == name && o.activeInHierarchy) return o;
        return null;
    }

    public static T Component<T>() where T : class
    {
        foreach (GameObject o in Engine.Objects) if (o.GetComponent<T>() != null) return o.GetComponent<T>();
        return null;
    }

    public static void Click(GameObject obj)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(obj.transform.position);
        Engine.Click(p.x, p.y);
    }

    public static void Click(string name) { Click(Find(name)); }

    public static string Text(string name)
    {
        GameObject o = Find(name);
        return o.GetComponent<TextMesh>()?.text ?? o.GetComponent<TMPro.TextMeshPro>().text;
    }

    public static T Get<T>(object target, string field)
    {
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
