/*
 * Drives the game from text commands in place of a player and the Unity editor. Start registers
 * the scenes, resets the quit flag, window and time scale, loads a scene and runs one frame.
 * Execute then takes one command line at a time. The key and click commands each act and then run
 * exactly one Engine frame; wait runs as many frames as its seconds cover, and resize and show run
 * none. Click, Show and Describe see only the objects that the depth-first ActiveObjects walk
 * yields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What the Unity host does around the scripts: opens the window, loads a scene, runs frames,
/// presses keys, clicks buttons, resizes the window and shows what a player would see.
/// </summary>
public static class Host
{
    /// <summary>
    /// The only key names the key command accepts; any other word falls through to the
    /// unknown-command message.
    /// </summary>
    static readonly string[] keys = { "right", "left", "space", "down", "escape" };

    /// <summary>
    /// Starts the game as a new player would: the window at its default size, time running, and the
    /// scene loaded, the loading scene when none is named.
    /// </summary>
    public static void Start(string scene)
    {
        // Register builds the prefabs and scenes only on its first call, so starting again does
        // not add them twice.
        Scenes.Register();
        // Cleared here so that a quit from an earlier run does not end the command loop before it
        // begins.
        Engine.hasQuit = false;
        Screen.SetResolution(1024, 768, false);
        Time.timeScale = 1f;
        if (scene == null)
        {
            // Build index 0, the first scene that Scenes.Register adds.
            SceneManager.LoadScene(0);
        }
        else
        {
            SceneManager.LoadScene(scene);
        }
        // Engine.Frame checks for a pending scene load before running any script, so this frame is
        // where the load takes effect.
        Engine.Frame();
    }

    public static void Execute(string line, TextWriter output)
    {
        // Words are split on spaces with empties dropped, so "  wait   2 " gives the words wait
        // and 2, and an empty or all-space line gives no words and prints nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        // Seconds are parsed with the invariant culture, so a decimal point is expected whatever
        // the machine's locale. A command with the wrong number of words, or an argument that does
        // not parse, falls to the unknown-command message.
        if (command == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            Wait(seconds);
        }
        else if (command == "key" && words.Length == 2 && keys.Contains(words[1]))
        {
            Input.PressKey(words[1]);
            // One frame after the press, so the game's scripts run once with it.
            Engine.Frame();
        }
        else if (command == "click" && words.Length == 2)
        {
            Click(words[1], output);
        }
        else if (command == "resize" && words.Length == 3 && int.TryParse(words[1], out int width) && int.TryParse(words[2], out int height))
        {
            // Keeps the current full-screen setting and runs no frame.
            Screen.SetResolution(width, height, Screen.fullScreen);
        }
        else if (command == "show" && words.Length == 1)
        {
            Show(output);
        }
        else if (command != "")
        {
            output.WriteLine("unknown command: " + line.Trim() + " (wait S, key right|left|space|down|escape, click TYPE.METHOD, resize W H, show)");
        }
    }

    static void Wait(float seconds)
    {
        // Frames are counted in fixed unscaled frame lengths, not game time. For example, 0.5
        // seconds gives round(0.5 / (1/60)) = 30 frames whatever Time.timeScale is, and a negative
        // or tiny wait gives none.
        int frames = (int)Math.Round(seconds / Engine.frameLength);
        // Stops early once a script quits, so no frames run after Application.Quit.
        for (int i = 0; i < frames && !Engine.hasQuit; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// Does what a button does: calls the public method on the scene's active script of that
    /// type, within a frame.
    /// </summary>
    static void Click(string target, TextWriter output)
    {
        // The last dot splits type from method, so Ns.Type.Run looks up type Ns.Type and method
        // Run. With no dot, or a dot first, no type is looked up and the nothing-to-click message
        // follows.
        int dot = target.LastIndexOf('.');
        // Types are looked up in the assembly that holds GameManager.
        Type type = dot > 0 ? typeof(GameManager).Assembly.GetType(target.Substring(0, dot)) : null;
        // Only a public instance method with no parameters matches.
        MethodInfo method = type?.GetMethod(target.Substring(dot + 1), BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
        // The first active object in parent-before-child order that carries the type wins, so with
        // two such scripts the earlier one in that order is clicked.
        Component button = method == null ? null : ActiveObjects().Select(gameObject => gameObject.GetComponent(type)).FirstOrDefault(script => script != null);
        if (button == null)
        {
            output.WriteLine("nothing to click: no active " + target + " in this scene");
            return;
        }
        try
        {
            method.Invoke(button, null);
        }
        catch (TargetInvocationException exception)
        {
            // The method's own exception is written to standard error, as Engine.Send does for
            // messages, and the click still gets its frame.
            Debug.LogException(exception.InnerException);
        }
        Engine.Frame();
    }

    /// <summary>
    /// Every active object of the scene, each parent before its children.
    /// </summary>
    public static IEnumerable<GameObject> ActiveObjects()
    {
        // Lazy: objects are walked as the caller enumerates them, root by root, each subtree
        // depth-first.
        return SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(root => ActiveObjects(root.transform));
    }

    static IEnumerable<GameObject> ActiveObjects(Transform transform)
    {
        // An inactive object hides its whole subtree, even children that are active themselves, so
        // what is yielded matches activeInHierarchy.
        if (!transform.gameObject.activeSelf)
        {
            yield break;
        }
        yield return transform.gameObject;
        for (int i = 0; i < transform.childCount; i++)
        {
            foreach (GameObject child in ActiveObjects(transform.GetChild(i)))
            {
                yield return child;
            }
        }
    }

    /// <summary>
    /// The scene, its time, the time scale and the window, then a line for each active object but
    /// the board's tiles.
    /// </summary>
    static void Show(TextWriter output)
    {
        output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}, time {1:0.00}, timeScale {2}, window {3}x{4}",
            SceneManager.GetActiveScene().name, Time.timeSinceLevelLoad, Time.timeScale, Screen.width, Screen.height));
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            // Everything under the root named Board is left out of the listing.
            if (root.name == "Board")
            {
                continue;
            }
            foreach (GameObject gameObject in ActiveObjects(root.transform))
            {
                output.WriteLine(Describe(gameObject));
            }
        }
    }

    static string Describe(GameObject gameObject)
    {
        StringBuilder line = new StringBuilder();
        // Two spaces per ancestor, so indentation shows the hierarchy; a root object gets none.
        for (Transform parent = gameObject.transform.parent; parent != null; parent = parent.parent)
        {
            line.Append("  ");
        }
        line.Append(gameObject.name);
        // Untagged is the default tag and is not printed.
        if (gameObject.tag != "Untagged")
        {
            line.Append(" [").Append(gameObject.tag).Append(']');
        }
        line.Append(' ').Append(gameObject.transform.position);
        Text text = gameObject.GetComponent<Text>();
        if (text != null)
        {
            line.Append(" text \"").Append(text.text).Append('"');
        }
        SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();
        if (sprite != null)
        {
            line.Append(" colour ").Append(sprite.color);
        }
        Animator animator = gameObject.GetComponent<Animator>();
        // Only bools currently true are listed, and an animator with none adds nothing.
        if (animator != null && animator.boolsSet.Any())
        {
            line.Append(" animator ").Append(string.Join(", ", animator.boolsSet));
        }
        ParticleSystem particles = gameObject.GetComponent<ParticleSystem>();
        if (particles != null)
        {
            line.Append(particles.isPlaying ? " particles playing " : " particles stopped ").Append(particles.main.startColor);
        }
        AudioSource sound = gameObject.GetComponent<AudioSource>();
        if (sound != null)
        {
            // isPlaying holds only until the clip's length has passed since Play in unscaled time,
            // so a 0.2-second sound reads silent after about 12 frames.
            line.Append(sound.isPlaying ? " sound playing" : " sound silent").AppendFormat(CultureInfo.InvariantCulture, ", volume {0:0.###}", sound.volume);
        }
        return line.ToString();
    }
}
