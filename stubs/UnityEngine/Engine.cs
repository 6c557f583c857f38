// Stand-in for Unity's engine: the player loop that Unity runs by itself. Only the host calls it,
// once a frame; the scripts never see it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// A frame lasts a fixed 1/60 of a second of unscaled time.
        /// </summary>
        public const float frameLength = 1f / 60f;

        /// <summary>
        /// Set by Application.Quit: the host's loop ends. The host clears it when it starts the game.
        /// </summary>
        public static bool hasQuit { get; set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static bool building;
        internal static int frameCount;
        internal static float deltaTime;
        internal static double time;
        internal static double levelTime;
        internal static double unscaledTime;

        /// <summary>
        /// One frame: a pending scene load, Start where due, Update, the coroutines, LateUpdate,
        /// then the destroys that are due.
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            deltaTime = frameLength * Time.timeScale;
            time += deltaTime;
            levelTime += deltaTime;
            unscaledTime += frameLength;
            if (SceneManager.LoadPending())
            {
                levelTime = 0;
            }
            Input.NextFrame();
            // Scripts made during the frame start in the next one, so one list serves the frame.
            MonoBehaviour[] scripts = objects.SelectMany(gameObject => gameObject.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour script in scripts)
            {
                if (!script.started && Runs(script))
                {
                    script.started = true;
                    Send(script, "Start");
                }
            }
            foreach (MonoBehaviour script in scripts)
            {
                if (script.started && Runs(script))
                {
                    Send(script, "Update");
                }
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.IsDue())
                {
                    coroutine.Step();
                }
            }
            coroutines.RemoveAll(coroutine => coroutine.done);
            foreach (MonoBehaviour script in scripts)
            {
                if (script.started && Runs(script))
                {
                    Send(script, "LateUpdate");
                }
            }
            foreach (KeyValuePair<Object, double> entry in destroys.ToArray())
            {
                if (entry.Value <= time)
                {
                    destroys.Remove(entry);
                    DestroyNow(entry.Key);
                }
            }
            objects.RemoveAll(gameObject => gameObject.destroyed);
        }

        /// <summary>
        /// Runs Awake once on the scripts of an active scene object and of its active children.
        /// </summary>
        internal static void Awake(GameObject gameObject)
        {
            if (building || !gameObject.inScene || !gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in gameObject.components.ToArray())
            {
                if (component is MonoBehaviour script && !script.awoken)
                {
                    script.awoken = true;
                    Send(script, "Awake");
                }
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                Awake(child.gameObject);
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, double>(obj, time + delay));
        }

        internal static void StopCoroutines(Func<MonoBehaviour, bool> owners)
        {
            foreach (Coroutine coroutine in coroutines)
            {
                if (owners(coroutine.owner))
                {
                    coroutine.done = true;
                }
            }
        }

        /// <summary>
        /// Destroys every object of the scene that is closed; prefabs are not in it.
        /// </summary>
        internal static void Unload()
        {
            foreach (GameObject gameObject in objects)
            {
                gameObject.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            destroys.Clear();
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                StopCoroutines(script => ReferenceEquals(script, component));
                return;
            }
            GameObject gameObject = (GameObject)obj;
            StopCoroutines(script => script.transform.IsChildOf(gameObject.transform));
            gameObject.transform.Detach();
            MarkDestroyed(gameObject);
        }

        static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = true;
            foreach (Transform child in gameObject.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        static bool Runs(MonoBehaviour script)
        {
            return !script.isDestroyed && script.enabled && script.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Calls a message if the script has it; a Start that returns IEnumerator runs as a
        /// coroutine. An exception is written out, as Unity's console does, and the frame goes on.
        /// </summary>
        static void Send(MonoBehaviour script, string message)
        {
            Type type = script.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                method = type.GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
                messages[(type, message)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                if (method.Invoke(script, null) is IEnumerator routine)
                {
                    script.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException);
            }
        }
    }
}
