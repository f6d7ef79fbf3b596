// Stand-in for the Unity engine: scenes are built in code by the host's builders, by name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>
        /// The host's builder for each scene name.
        /// </summary>
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static string active = "";

        public static Scene GetActiveScene() => new Scene { name = active };

        /// <summary>
        /// Loads at the end of the frame; an unknown name logs an error and nothing changes.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            if (!builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not in the build.");
                return;
            }
            Engine.sceneToLoad = sceneName;
        }

        internal static void Build(string name)
        {
            active = name;
            builders[name]();
        }
    }
}
