// Stand-in for Unity's engine: the scenes that the host registers in build order, and loading them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }

        public GameObject[] GetRootGameObjects()
        {
            return Engine.objects.Where(gameObject => gameObject.transform.parent is null).ToArray();
        }
    }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static int active = -1;
        static int pending = -1;

        internal static bool isLoaded => active >= 0;

        /// <summary>
        /// Stand-in only, for the host: the next build index is a scene that build makes.
        /// </summary>
        public static void AddScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>
        /// Takes effect at the start of the next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            int index = scenes.FindIndex(scene => scene.Key == sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pending = index;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return active < 0 ? new Scene() : new Scene(scenes[active].Key, active);
        }

        /// <summary>
        /// Destroys the old scene's objects, builds the new one, then wakes its active objects.
        /// </summary>
        internal static bool LoadPending()
        {
            if (pending < 0)
            {
                return false;
            }
            active = pending;
            pending = -1;
            Engine.Unload();
            Engine.building = true;
            try
            {
                scenes[active].Value();
            }
            finally
            {
                Engine.building = false;
            }
            foreach (GameObject gameObject in GetActiveScene().GetRootGameObjects())
            {
                Engine.Awake(gameObject);
            }
            return true;
        }
    }
}
