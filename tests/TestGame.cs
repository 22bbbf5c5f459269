using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine's objects and the game's statics are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Opens the example's scene and plays the player's commands, as the start does.
/// </summary>
static class TestGame
{
    [ModuleInitializer]
    internal static void Init()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid() + ".playerprefs"));
        foreach (string network in new[] { "admob", "facebook" })
        {
            GalrotorNative.Placements[network + "_banner"] = network + "-banner";
            GalrotorNative.Placements[network + "_inter"] = network + "-inter";
            GalrotorNative.Placements[network + "_rewarded"] = network + "-rewarded";
        }
        GalrotorNative.RequestType = AdsSystem.AdsRequestType.ADMOB_FACEBOOK;
    }

    /// <summary>
    /// A new game in the given mode, with nothing saved unless keepSaved.
    /// </summary>
    public static GameController Open(GameController.GameMode mode = GameController.GameMode.Arcade, int mission = 0, bool keepSaved = false)
    {
        if (!keepSaved)
        {
            PlayerPrefs.DeleteAll();
        }
        GameController.gameMode = mode;
        GameController.currentMissionIndex = mission;
        GameScene.Open(Path.Combine(AppContext.BaseDirectory, "BalanceData.json"));
        GameScene.RunFrames(1);
        return GameController.Instance;
    }

    /// <summary>
    /// Plays the commands, a line each, as typed at the start.
    /// </summary>
    public static string Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.True(Program.Play(command.Split(' ')), command);
        }
        return GameScene.Screen();
    }

    /// <summary>
    /// The engine's log (standard error) while action runs.
    /// </summary>
    public static string Log(Action action)
    {
        TextWriter error = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetError(error);
        }
        return log.ToString();
    }

    /// <summary>
    /// Ads start once a process; this lets the next GameController.Start start them again.
    /// </summary>
    public static void RestartAds()
    {
        typeof(AdsSystem.Ads).GetField("inited", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }
}
