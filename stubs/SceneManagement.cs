// Stand-in for Unity's UnityEngine.SceneManagement: the build settings, the active scene and scene loading.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        // -1 for a scene that is not in the build settings.
        public int buildIndex { get; }
        // False while the scene's objects are destroyed by a scene load.
        public bool isLoaded => !Engine.Unloading;

        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }
    }

    public static class SceneManager
    {
        internal static List<string> BuildSettings = new List<string>();

        public static int sceneCountInBuildSettings => BuildSettings.Count;
        public static Scene GetActiveScene() => Engine.ActiveScene;

        internal static int IndexOf(string sceneName) => BuildSettings.IndexOf(sceneName);

        // The load takes place at the end of the frame, replacing the scene's objects.
        public static void LoadScene(int sceneBuildIndex) => LoadScene(BuildSettings[sceneBuildIndex]);
        public static void LoadScene(string sceneName) => Engine.PendingScene = sceneName;

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(BuildSettings[sceneBuildIndex]);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { progress = 0.9f };
            Engine.PendingScene = sceneName;
            Engine.PendingOperation = op;
            return op;
        }
    }
}
