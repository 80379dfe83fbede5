using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh data folder, a clean engine and the game-server stand-in, as the host joins them.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")));
        Environment.SetEnvironmentVariable("UNITY_WEB_BASE", Stubs.GameServer.Start());
        Engine.Reset();
        Scenes.Register();
    }

    /// <summary>Starts the game at StartScene and runs frames until the lobby has settled.</summary>
    protected void StartGame()
    {
        Engine.LoadScene("StartScene");
        Assert.True(Engine.RunUntil(() => Engine.CurrentScene == "Lobby Main", 20f));
        Engine.Run(2f);
    }

    protected static string Run(string command)
    {
        return Commands.Run(command);
    }

    /// <summary>The live object of that name, as the host's commands find it.</summary>
    protected static GameObject Find(string name)
    {
        return Engine.LiveObjects.First(o => o.name == name);
    }

    protected static bool Logged(string text)
    {
        return Debug.History.Exists(l => l.Contains(text));
    }

    public void Dispose()
    {
        Engine.Reset();
    }
}
