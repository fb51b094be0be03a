using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The game keeps its state in statics (singletons, tables, PlayerPrefs): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the Game scene as the Host does, on saves kept in a folder of the tests' own.
static class TestGame
{
    [ModuleInitializer]
    internal static void UseOwnDataDir()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
    }

    // A new player: nothing saved, then the Game scene started.
    public static GameLayer NewGame()
    {
        StandIn.Reset();
        PlayerPrefs.DeleteAll();
        return Start();
    }

    // The Game scene loaded again on what is saved: its root GameLayer runs Start (tables, MRUser.LoadDatas).
    public static GameLayer Start()
    {
        StandIn.Reset();
        var layer = StandIn.CreateWithComponent(typeof(GameLayer), "Game").GetComponent<GameLayer>();
        StandIn.Step(1f / 30f);
        return layer;
    }
}
