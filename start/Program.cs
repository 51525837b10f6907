// The start: does the engine's part. It registers the scenes and prefabs, loads the first scene and runs the
// frame loop, 60 frames to a simulated second, for the seconds given as the argument (default 10).
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10;
        EngineHost.SceneLoaded += name => Console.WriteLine("Loading scene " + name);
        Scenes.Register();
        EngineHost.LoadScene(Scenes.First);
        EngineHost.RunSeconds(seconds);
        Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name);
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            Console.WriteLine(text.name + ": " + text.text);
        return EngineHost.Errors.Count == 0 ? 0 : 1;
    }
}
