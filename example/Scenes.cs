// The example's scenes: one builder a scene, registered with the engine stand-in by name.
using UnityEngine;

public static partial class Scenes
{
    public static void RegisterAll()
    {
        EngineHost.RegisterScene("Intro", Intro);
        EngineHost.RegisterScene("MainMenu", MainMenu);
        EngineHost.RegisterScene("Shop", Shop);
        RegisterMatchScenes();
    }

    // GameScene and Tutorial (example/Scenes.Match.cs) register themselves here.
    static partial void RegisterMatchScenes();
}
