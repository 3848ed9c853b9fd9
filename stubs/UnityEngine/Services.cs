// Stand-in for Unity's services: Resources (PNG files under <dataPath>/Resources), PlayerPrefs (a file under
// persistentDataPath, written on every Set), WWW (a real HTTP GET that honours http_proxy, https included),
// SystemInfo and the on-screen keyboard (typed into by the player).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            string dir = Path.Combine(Application.dataPath, "Resources", path);
            // Only Sprite loads read files. For any other type this stub returns an empty array,
            // unlike Unity, which loads assets of the asked type.
            if (typeof(T) != typeof(Sprite) || !Directory.Exists(dir)) return list.ToArray();
            string[] files = Directory.GetFiles(dir, "*.png");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                var texture = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(file) };
                texture.LoadImage(File.ReadAllBytes(file));
                list.Add((T)(Object)Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
            }
            return list.ToArray();
        }
    }

    public static class PlayerPrefs
    {
        static string loadedFrom;
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values()
        {
            string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            if (loadedFrom != file)
            {
                loadedFrom = file;
                values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
            }
            return values;
        }

        static void Set(string key, string value)
        {
            Values()[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values));
        }

        public static int GetInt(string key, int defaultValue = 0) { return Values().TryGetValue(key, out string v) ? int.Parse(v) : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static string GetString(string key, string defaultValue = "") { return Values().TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Set(key, value); }
    }

    /// <summary>The request is made in the constructor, so isDone is true at once.</summary>
    public class WWW
    {
        public string error;
        public byte[] bytes = new byte[0];

        public WWW(string url)
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            var handler = new HttpClientHandler();
            // With a proxy set, every request goes through it as plain http, https ones included: the
            // server stand-in does no TLS.
            if (!string.IsNullOrEmpty(proxy))
            {
                handler.Proxy = new WebProxy(proxy);
                if (url.StartsWith("https:")) url = "http:" + url.Substring(6);
            }
            else handler.UseProxy = false;
            try
            {
                using var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
                HttpResponseMessage response = client.GetAsync(url).Result;
                bytes = response.Content.ReadAsByteArrayAsync().Result;
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        public bool isDone { get { return true; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public string data { get { return text; } }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(id))).ToLowerInvariant();
            }
        }
    }

    public enum TouchScreenKeyboardType { Default, NamePhonePad }

    public class TouchScreenKeyboard
    {
        internal static TouchScreenKeyboard opened;
        public string text;
        public bool done;
        public bool active = true;

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection)
        {
            // The keyboard type and the autocorrection arguments are ignored in this stub, unlike
            // Unity, where they set up the keyboard that is shown.
            return opened = new TouchScreenKeyboard { text = text };
        }
    }
}
