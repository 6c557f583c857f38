// Stand-in for Unity's engine: the keys that the host presses.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<string> pressed = new HashSet<string>();
        static readonly HashSet<string> down = new HashSet<string>();

        /// <summary>
        /// Stand-in only, for the host: the key is down during the next frame.
        /// </summary>
        public static void PressKey(string name)
        {
            pressed.Add(name);
        }

        public static bool GetKeyDown(string name)
        {
            return down.Contains(name);
        }

        /// <summary>
        /// "Cancel" is the escape key, as in Unity's default input settings.
        /// </summary>
        public static bool GetButtonDown(string buttonName)
        {
            return buttonName == "Cancel" && down.Contains("escape");
        }

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }
    }
}
