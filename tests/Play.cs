// Test helper: starts the example's scenes as the example does and runs the example's commands, returning what they print.
using System.IO;
using UnityEngine;

public static class Play
{
    // A fresh run from Intro (a returning player has played the tutorial; coins, if given, are the saved balance),
    // then the scene asked for; returns the log of the start.
    public static string Start(string scene = "Intro", bool returning = true, int coins = -1)
    {
        return Capture(() =>
        {
            EngineHost.Reset();
            Scenes.RegisterAll();
            if (returning) PlayerPrefsX.SetBool("PlayedTutorial", true);
            if (coins >= 0) PlayerPrefs.SetInt("Coins", coins);
            EngineHost.LoadSceneNow("Intro");
            EngineHost.Step();
            if (scene == "Intro") return;
            EngineHost.LoadSceneNow(scene);
            EngineHost.Step();
        });
    }

    public static string Do(params string[] commands)
    {
        return Capture(() =>
        {
            foreach (string command in commands) CommandRunner.Execute(command);
        });
    }

    static string Capture(System.Action run)
    {
        TextWriter console = System.Console.Out;
        StringWriter output = new StringWriter();
        System.Console.SetOut(output);
        try { run(); }
        finally { System.Console.SetOut(console); }
        return output.ToString();
    }

    // The text shown by the active object of that name.
    public static string TextOf(string name) { return GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text; }
}
