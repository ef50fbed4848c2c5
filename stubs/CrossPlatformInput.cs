// Stand-in for Standard Assets' CrossPlatformInputManager: reads the Input stand-in.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) => Input.GetAxis(name);
    }
}
