// Stand-in for the Unity engine: time, keys, the application, the log, assets and sound, only as the
// game calls them. Nothing is drawn or heard: the state is kept for the host to print.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Grows by 1/60 a frame.
        /// </summary>
        public static float time => Engine.frame / 60f;
    }

    public enum KeyCode
    {
        Z,
        R,
        T,
        UpArrow,
        DownArrow,
        LeftArrow,
        RightArrow,
        LeftShift,
    }

    public static class Input
    {
        /// <summary>
        /// The keys the host holds down.
        /// </summary>
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
    }

    public static class Application
    {
        public static string version = "";
        public static string persistentDataPath = "";
        public static bool quitRequested;

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// Registers an asset for the host; a prefab object leaves the scene.
        /// </summary>
        public static void Add(string path, Object asset)
        {
            if (asset is GameObject prefab)
            {
                foreach (GameObject go in prefab.Subtree())
                {
                    Engine.objects.Remove(go);
                }
            }
            assets[path] = asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return assets.TryGetValue(path, out Object asset) ? asset as T : null;
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Component
    {
        /// <summary>
        /// Every source played, in order, for the host to print.
        /// </summary>
        public static readonly List<AudioSource> played = new List<AudioSource>();

        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            played.Add(this);
        }
    }
}
