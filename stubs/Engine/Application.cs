// Stand-in for UnityEngine.Application and RuntimePlatform: the game runs as on an Android phone.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static int targetFrameRate { get; set; }

        public static void OpenURL(string url) { System.Console.Out.WriteLine("OpenURL: " + url); }

        // OnApplicationQuit runs on the scripts that declare it, then the host ends the run.
        public static void Quit()
        {
            if (EngineHost.QuitRequested) return;
            EngineHost.QuitRequested = true;
            EngineHost.Broadcast("OnApplicationQuit");
        }

        public static void LoadLevel(string name) { EngineHost.RequestScene(name); }
    }
}
