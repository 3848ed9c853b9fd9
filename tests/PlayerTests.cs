/*
 * Runs the built Player program as its own dotnet process and checks what it prints for the start
 * screen, once with the proxy variable pointing at a local GameServer and once set to
 * Game.Offline. Run first copies the bundled resources into a fresh folder and points the data and
 * persistent paths there. It then pipes in the command script and returns all output printed
 * before the program exits.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>The player program, started as the README starts it, with or without the server stand-in.</summary>
public class PlayerTests
{
    static string Run(string proxy, string commands, string folder)
    {
        Game.CopyResources(Path.Combine(AppContext.BaseDirectory, "Data", "Resources"), Path.Combine(folder, "Data", "Resources"));
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        start.Environment["http_proxy"] = proxy;
        start.Environment["DATA_PATH"] = Path.Combine(folder, "Data");
        start.Environment["PERSISTENT_DATA_PATH"] = Path.Combine(folder, "Persistent");
        using Process player = Process.Start(start);
        player.StandardInput.Write(commands);
        // Closing standard input ends the command script; the output is then read to the end
        // before WaitForExit, so the process can never stall on a full output pipe.
        player.StandardInput.Close();
        string output = player.StandardOutput.ReadToEnd();
        player.WaitForExit();
        return output;
    }

    [Fact]
    public void LoadsTheThemesFromTheServerThenShowsTheStartScreen()
    {
        var server = new GameServer(0);
        string folder = Game.NewFolder();
        string output = Run("http://127.0.0.1:" + server.Port, "wait 1\nlook\n", folder);
        server.Stop();
        // Theme images fetched from the server are expected in the root of the temporary folder,
        // not under its Data subfolder.
        foreach (string name in new[] { "icon_5", "icon_6", "icon_7", "icon_8", "bgitem_5_0", "bgitem_5_1" })
            Assert.True(File.Exists(Path.Combine(folder, name)), name);
        foreach (string button in new[] { "SG", "R", "H", "Sh", "So", "G" })
            Assert.Contains("\n" + button + " at ", output);
    }

    [Fact]
    public void WithoutTheServerTheStartScreenLoadsAllTheSame()
    {
        string folder = Game.NewFolder();
        string output = Run(Game.Offline, "wait 1\nlook\n", folder);
        // With no server no theme image is written, yet the start screen buttons still print.
        Assert.False(File.Exists(Path.Combine(folder, "icon_5")));
        Assert.Contains("\nSG at ", output);
    }
}
