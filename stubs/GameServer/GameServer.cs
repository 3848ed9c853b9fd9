// Stand-in for the game server. Listens on 127.0.0.1 and is reached as the game's HTTP proxy, so the game's
// own URLs stay as they are; it answers by path from the data files beside it, or in the folder given as its
// second argument (ads.json, items.json, blank.png), and keeps the submitted scores in memory while it runs.
// A site's root (/) answers 200, as a reachable site would, so the game's connection check passes.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

public class GameServer
{
    readonly TcpListener listener;
    readonly Dictionary<string, (string name, int score)> scores = new Dictionary<string, (string, int)>();
    readonly string dir;

    public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

    /// <summary>Starts listening; port 0 takes a free one. The data files are read from dataFolder, or from beside the program.</summary>
    public GameServer(int port, string dataFolder = null)
    {
        dir = dataFolder ?? AppContext.BaseDirectory;
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(Accept);
    }

    public void Stop() { listener.Stop(); }

    static void Main(string[] args)
    {
        var server = new GameServer(args.Length > 0 ? int.Parse(args[0]) : 0, args.Length > 1 ? args[1] : null);
        Console.WriteLine("Game server stand-in on 127.0.0.1:" + server.Port);
        Thread.Sleep(Timeout.Infinite);
    }

    async Task Accept()
    {
        while (true)
        {
            TcpClient client;
            try { client = await listener.AcceptTcpClientAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(() => Serve(client));
        }
    }

    void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            string requestLine = reader.ReadLine();
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            if (requestLine == null) return;
            string target = requestLine.Split(' ')[1];
            Uri uri = new Uri(new Uri("http://localhost"), target);
            (int status, string type, byte[] body) = Answer(uri.AbsolutePath, HttpUtility.ParseQueryString(uri.Query));
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Type: " + type +
                "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head);
            stream.Write(body);
        }
    }

    (int, string, byte[]) Answer(string path, NameValueCollection query)
    {
        if (path.EndsWith(".png")) return (200, "image/png", File.ReadAllBytes(Path.Combine(dir, "blank.png")));
        switch (path)
        {
            case "/":
                return (200, "text/plain", Encoding.ASCII.GetBytes("ok"));
            case "/pririvel_php/Services/Target_getInfo.php":
                using (JsonDocument ads = JsonDocument.Parse(File.ReadAllText(Path.Combine(dir, "ads.json"))))
                {
                    if (!ads.RootElement.TryGetProperty(query["targetId"] ?? "", out JsonElement ad)) break;
                    return Json(ad);
                }
            case "/pririvel_php/Services/Item_list.php":
                return (200, "application/json", File.ReadAllBytes(Path.Combine(dir, "items.json")));
            case "/pririvel_php/Services/Rank_top.php":
                lock (scores)
                {
                    int limit = int.TryParse(query["limit"], out int l) ? l : 10;
                    var top = scores.Values.OrderByDescending(s => s.score).Take(limit).Select(s => new { uName = s.name, uScore = s.score.ToString() });
                    return Json(new { result = "1", time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), top });
                }
            case "/game_php/Services/Rank_postion.php":
                if (query["uId"] == null || !int.TryParse(query["uScore"], out int score)) break;
                lock (scores)
                {
                    int best = scores.TryGetValue(query["uId"], out var old) ? Math.Max(old.score, score) : score;
                    scores[query["uId"]] = (query["uName"] ?? "", best);
                }
                return Json(new { result = "1" });
        }
        return (404, "text/plain", Encoding.ASCII.GetBytes("not found"));
    }

    static (int, string, byte[]) Json(object value)
    {
        return (200, "application/json", JsonSerializer.SerializeToUtf8Bytes(value));
    }
}
