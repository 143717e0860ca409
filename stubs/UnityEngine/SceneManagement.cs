// Stand-in for Unity's engine (UnityEngine.SceneManagement): SceneManager and Scene over the scenes the host
// registers with EngineHost.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings { get { return EngineHost.sceneCount; } }
        public static Scene GetActiveScene() { return EngineHost.activeScene; }

        // Deferred to the end of the current frame, as Unity does; outside a frame it loads at once.
        public static void LoadScene(string sceneName) { EngineHost.RequestLoad(EngineHost.IndexOf(sceneName)); }
        public static void LoadScene(int sceneBuildIndex) { EngineHost.RequestLoad(sceneBuildIndex); }
    }
}
