// Stand-in for Unity's input and cursor (UnityEngine.Input, Cursor, CursorLockMode). GetKeyDown
// answers from the keys the host marks down for the current frame; the cursor is two plain values.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        /// <summary>Host call: these keys (and no others) are down this frame.</summary>
        public static void SetKeysDown(params KeyCode[] keys)
        {
            down.Clear();
            foreach (KeyCode k in keys) down.Add(k);
        }

        /// <summary>Host call: no key is down.</summary>
        public static void ClearKeys() { down.Clear(); }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState = CursorLockMode.None;
        public static bool visible = true;
    }
}
