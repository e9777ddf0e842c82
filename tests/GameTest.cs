using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the example as a player does, from cleared saves.</summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter log = new StringWriter();
    readonly TextWriter stderr = Console.Error;

    static GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "horse-tests.prefs"));
    }

    protected GameTest()
    {
        Console.SetError(log);
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        Shell.Start();
    }

    public void Dispose() { Console.SetError(stderr); }

    /// <summary>What the game logged so far.</summary>
    protected string Log { get { return log.ToString(); } }

    protected static string Do(string command) { return Shell.Run(command); }

    /// <summary>From the menu into level 1, past the tutorial.</summary>
    protected static void StartLevel()
    {
        Do("click LevelList");
        Do("click Level1");
        Do("click TutorialDone");
    }

    protected static GameManager Gm { get { return GameManager.Instance; } }
    protected static PlayerController Pc { get { return PlayerController.Instance; } }
}
