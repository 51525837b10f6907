// What each scene holds, built as the engine would load it from the scene file: the objects, wired as the
// Inspector would.
using UnityEngine;

public static partial class Scenes
{
    public const string First = "Splash";

    public static void Register()
    {
        EngineHost.RegisterScene("Splash", () => { });
    }
}
