using System;
using System.IO;
using UnityEngine;

/// <summary>A fresh game as the host starts it: its own data folder and game server stand-in.</summary>
public sealed class TestGame : IDisposable
{
    public readonly GameHost Host;
    public readonly GameServerStandIn.GameServer Server;
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    TestGame()
    {
        Host = new GameHost(Folder);
        Server = Host.StartServer();
    }

    /// <summary>Boots the Title scene and runs until the data is loaded (CheckFile).</summary>
    public static TestGame Boot()
    {
        var game = new TestGame();
        game.Host.Boot();
        game.RunUntil(() => HttpManager.Instance != null && HttpManager.Instance.CheckFile);
        return game;
    }

    /// <summary>The player quits and starts the game again on the same data.</summary>
    public void Restart()
    {
        Engine.Quit();
        Engine.Reset();
        Host.Boot();
        RunUntil(() => HttpManager.Instance != null && HttpManager.Instance.CheckFile);
    }

    public string Do(string command) { return Host.Command(command); }

    /// <summary>The named save file as the game loads it.</summary>
    public static T Saved<T>(string file) where T : class
    {
        T value = null;
        DataManager.Instance.clientData.Load(file, ref value);
        return value;
    }

    /// <summary>What the game and the stand-ins print while act runs.</summary>
    public static string Printed(Action act)
    {
        var was = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { act(); }
        finally { Console.SetOut(was); }
        return output.ToString();
    }

    /// <summary>Runs frames until the condition holds (at most the given seconds).</summary>
    public bool RunUntil(Func<bool> condition, float seconds = 10f)
    {
        for (float t = 0; t < seconds; t += Time.unscaledDeltaTime)
        {
            if (condition()) return true;
            Engine.Frame();
        }
        return condition();
    }

    public void Dispose()
    {
        Engine.Reset();
        Server.Stop();
        try { Directory.Delete(Folder, true); } catch (IOException) { }
    }
}
