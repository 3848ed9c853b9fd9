// The player: does Unity's part. Loads the first scene, runs frames and takes commands from standard input:
// wait SECONDS, click NAME, click X Y, drag X1 Y1 X2 Y2, type TEXT, look, quit.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

static class Player
{
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static void Main()
    {
        Engine.sceneBuilder = Scenes.Build;
        Engine.LoadScene("Loading");
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            switch (w[0])
            {
                case "quit": return;
                case "wait": Engine.Run(F(w[1])); break;
                case "drag": Engine.Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4])); break;
                case "type": if (!Engine.Type(line.Trim().Substring(4).Trim())) Console.WriteLine("no keyboard is open"); break;
                case "look": Look(); break;
                case "click":
                    if (w.Length == 3 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)) { Engine.Click(x, F(w[2])); break; }
                    string name = line.Trim().Substring(5).Trim();
                    GameObject target = Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && o.GetComponent<BoxCollider>() != null && o.GetComponent<BoxCollider>().enabled);
                    if (target == null || Camera.main == null) { Console.WriteLine("nothing to click named " + name); break; }
                    Vector3 p = Camera.main.WorldToScreenPoint(target.transform.position);
                    Engine.Click(p.x, p.y);
                    break;
                default: Console.WriteLine("commands: wait SECONDS, click NAME, click X Y, drag X1 Y1 X2 Y2, type TEXT, look, quit"); break;
            }
        }
    }

    static void Look()
    {
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            BoxCollider box = o.GetComponent<BoxCollider>();
            string text = o.GetComponent<TextMesh>()?.text ?? o.GetComponent<TMPro.TextMeshPro>()?.text;
            if ((box == null || !box.enabled) && string.IsNullOrEmpty(text)) continue;
            Vector3 p = Camera.main != null ? Camera.main.WorldToScreenPoint(o.transform.position) : o.transform.position;
            Console.WriteLine(o.name + " at " + Math.Round(p.x) + " " + Math.Round(p.y) + (string.IsNullOrEmpty(text) ? "" : " \"" + text + "\""));
        }
    }
}
