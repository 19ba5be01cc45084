// Stand-in for UnityEngine.Input: the console start (or a test) feeds axes and key presses.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        E = 101
    }

    public static class Input
    {
        private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
        private static readonly HashSet<KeyCode> _pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();

        public static float GetAxis(string axisName)
        {
            return _axes.TryGetValue(axisName, out var value) ? value : 0f;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _down.Contains(key);
        }

        /// <summary>
        /// Holds an axis at a value (-1..1) until it is set again.
        /// </summary>
        public static void SetAxis(string axisName, float value)
        {
            _axes[axisName] = Mathf.Clamp(value, -1f, 1f);
        }

        /// <summary>
        /// Presses a key: GetKeyDown is true during the next frame only.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            _pressed.Add(key);
        }

        internal static void BeginFrame()
        {
            _down.UnionWith(_pressed);
            _pressed.Clear();
        }

        internal static void EndFrame()
        {
            _down.Clear();
        }

        internal static void Reset()
        {
            _axes.Clear();
            _pressed.Clear();
            _down.Clear();
        }
    }
}
