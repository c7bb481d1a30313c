// Stand-in for the Unity engine: the pad and keyboard, fed by whoever drives the frames. SetAxis holds a stick
// value, SetButton holds a button, and Press taps a button for the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> down = new HashSet<string>();
        static readonly HashSet<string> tapped = new HashSet<string>();

        static Input() { Engine.EndFrame += EndFrame; }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        public static void SetButton(string buttonName, bool pressed)
        {
            if (pressed && held.Add(buttonName)) down.Add(buttonName);
            if (!pressed) held.Remove(buttonName);
        }

        public static void Press(string buttonName)
        {
            tapped.Add(buttonName);
            down.Add(buttonName);
        }

        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : 0f; }

        public static bool GetButton(string buttonName) { return held.Contains(buttonName) || tapped.Contains(buttonName); }

        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }

        // A press lasts one frame.
        internal static void EndFrame()
        {
            down.Clear();
            tapped.Clear();
        }
    }
}
