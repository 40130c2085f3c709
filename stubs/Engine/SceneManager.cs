// Stand-in for UnityEngine.SceneManagement: scene changes go to the host's registered builders.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { EngineHost.RequestScene(sceneName); }
    }
}
