// The example: the host's part. Builds the scenes, loads Intro and turns the lines of standard input into input,
// printing the game's log as it runs, until the input ends or the game quits.
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string prefsFile = "example.prefs";
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--prefs") prefsFile = args[i + 1];
        EngineHost.PrefsFile = System.IO.Path.GetFullPath(prefsFile);

        Scenes.RegisterAll();
        EngineHost.LoadSceneNow("Intro");
        EngineHost.Step();

        string line;
        while (!EngineHost.QuitRequested && (line = System.Console.In.ReadLine()) != null)
            CommandRunner.Execute(line);
        Application.Quit();
    }
}
