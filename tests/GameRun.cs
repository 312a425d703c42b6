using System;
using System.IO;
using GameHost;
using UnityEngine;

/// <summary>
/// Starts the game through the host with a save folder of its own, as a player would.
/// </summary>
public sealed class GameRun
{
    public readonly string DataDir;
    public readonly StringWriter Output = new StringWriter();
    public Host Host;

    public GameRun(string dataDir = null)
    {
        DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "shipgame-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Host = new Host(Output);
        Host.Start();
    }

    /// <summary>A fresh start of the host on the same save folder.</summary>
    public GameRun Restart()
    {
        return new GameRun(DataDir);
    }

    public string Show()
    {
        return Host.Show();
    }

    public GameRun Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Execute(command);
        }
        return this;
    }

    public static GameManager Game { get { return GameManager.Instance; } }
}
