// Stand-in for Unity's scene events (UnityEngine.SceneManagement.Scene, LoadSceneMode,
// SceneManager.sceneLoaded). No scenes are loaded; the host raises sceneLoaded.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Host call: tells every listener that the scene <paramref name="name"/> has loaded.</summary>
        public static void RaiseSceneLoaded(string name)
        {
            Action<Scene, LoadSceneMode> handlers = sceneLoaded;
            if (handlers != null) handlers(new Scene { name = name }, LoadSceneMode.Single);
        }
    }
}
