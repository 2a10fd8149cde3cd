// Stand-in for the engine's scene manager: scenes are those registered with Engine.AddScene, in
// build order, and a load happens at the end of the frame.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>Stand-in only: raised after a scene is built and woken.</summary>
        public static event Action<Scene> sceneLoaded;

        public static int sceneCountInBuildSettings => Engine.scenes.Count;

        public static Scene GetActiveScene() => Engine.activeScene < 0 ? new Scene { buildIndex = -1 }
            : new Scene { buildIndex = Engine.activeScene, name = Engine.scenes[Engine.activeScene].name };

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.scenes.Count) throw new ArgumentException("No scene at build index " + sceneBuildIndex);
            Engine.pendingScene = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName) => LoadScene(Engine.scenes.FindIndex(s => s.name == sceneName));

        internal static void OnLoaded() => sceneLoaded?.Invoke(GetActiveScene());
    }
}
