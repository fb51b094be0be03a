// The start: does the engine's part and no more. It loads the first scene by name (a scene's
// root component, as the code shows it), steps frames with Time advancing, and exits after the
// given seconds of game time. Exit code 1 when the game logged an exception.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using Debug = UnityEngine.Debug;
using UnityEngine.SceneManagement;

static class Program
{
    static readonly Dictionary<string, Type> SceneRoots = new Dictionary<string, Type>
    {
        { "Splash", typeof(SplashUI) },
        { "Intro", typeof(IntroUI) },
        { "Title", typeof(TitleUI) },
        { "Game", typeof(GameLayer) },
        { "TimeAttackGameLayer", typeof(TimeAttackGameLayer) },
        { "PvpGameLayer", typeof(PvpGameLayer) },
    };

    static int Main(string[] args)
    {
        string firstScene = args.Length > 0 ? args[0] : "Splash";
        float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 5f;

        StandIn.SceneLoader = name =>
        {
            Type root;
            if (SceneRoots.TryGetValue(name, out root))
                StandIn.CreateWithComponent(root, name);
            else
                Debug.LogError("No scene named " + name);
        };
        SceneManager.LoadScene(firstScene);
        // frames keep pace with the wall clock, as the engine's do: the game times buffs,
        // boxes and rewards by DateTime.Now
        const float frameTime = 1f / 30f;
        var clock = Stopwatch.StartNew();
        for (float t = 0; t < seconds && !StandIn.QuitRequested; t += frameTime)
        {
            StandIn.Step(frameTime);
            int ahead = (int)((t + frameTime) * 1000 - clock.ElapsedMilliseconds);
            if (ahead > 0)
                Thread.Sleep(ahead);
        }
        StandIn.Quit();
        return StandIn.ExceptionCount == 0 ? 0 : 1;
    }
}
