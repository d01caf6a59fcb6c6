// Stand-in for UnityEngine.SceneManagement: there are no scene files here. Loading a scene unloads what is not kept
// with DontDestroyOnLoad and then calls StandInLoop.SceneLoader, which the host sets to build the scene's objects.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded => true;
        public bool IsValid() => true;
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        private static Scene _active = new Scene { name = "Main", buildIndex = 0 };
        /// <summary>Stand-in only: builds the objects of the scene with that name (set by the host).</summary>
        public static Action<string> SceneLoader;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => _active;
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex == 0 ? "Main" : sceneBuildIndex.ToString());
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) StandInLoop.UnloadScene();
            _active = new Scene { name = sceneName, buildIndex = _active.buildIndex };
            SceneLoader?.Invoke(sceneName);
            sceneLoaded?.Invoke(_active, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return new AsyncOperation { isDone = true };
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex);
            return new AsyncOperation { isDone = true };
        }
    }
}
