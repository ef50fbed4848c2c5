// Stand-in for ControlFreak2's CF2Input: reads the Input stand-in.
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        public static float GetAxisRaw(string axisName) => Input.GetAxisRaw(axisName);
        public static bool GetKeyDown(KeyCode key) => Input.GetKeyDown(key);
        public static bool GetButtonDown(string buttonName) => Input.GetButtonDown(buttonName);
    }
}
