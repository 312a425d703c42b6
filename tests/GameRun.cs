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

    /// <summary>What the game logs (Debug.Log, Application.OpenURL) while the commands run.</summary>
    public string Logged(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Do(commands);
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    public static GameManager Game { get { return GameManager.Instance; } }

    /// <summary>A new game from the title screen's map at the port, with the tutorials already seen.</summary>
    public static GameRun AtSea(string port = "Bari", InputOptions input = InputOptions.Arrows)
    {
        GameRun run = new GameRun().Do("click NewGameButton");
        foreach (ShowOneTime item in Enum.GetValues(typeof(ShowOneTime)))
        {
            Game.GameStatus.MarkAsSeen(item);
        }
        Game.SettingsManager.SelectedInput = input;
        return run.Do("click " + port, "wait 3");
    }

    /// <summary>Sails ahead from the start into the port's job board and takes its first job.</summary>
    public GameRun TakeFirstJob()
    {
        return Do("set Engines/MainEngine 1", "wait 30", "click PortButton", "set Engines/MainEngine 0", "wait 2");
    }
}
