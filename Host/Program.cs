// The start: does the engine's part and no more. It loads the first scene by name (a scene's
// root component, as the code shows it), steps frames with Time advancing, and exits after the
// given seconds of game time. Exit code 1 when the game logged an exception.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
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
        StandIn.Run(seconds);
        StandIn.Quit();
        return StandIn.ExceptionCount == 0 ? 0 : 1;
    }
}
