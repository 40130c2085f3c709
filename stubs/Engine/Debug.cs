// Stand-in for UnityEngine.Debug and LogType: the log goes to standard output.
namespace UnityEngine
{
    public enum LogType
    {
        Log
    }

    public static class Debug
    {
        public static void Log(object message) { System.Console.Out.WriteLine(message); }
        public static void LogError(object message) { System.Console.Out.WriteLine(message); }
    }
}
