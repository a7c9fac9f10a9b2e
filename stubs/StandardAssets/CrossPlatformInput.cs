// Stand-in for Standard Assets' CrossPlatformInputManager: on a desktop it hands on to UnityEngine.Input.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>
    /// This stub always reads Unity's Input. The Standard Assets class can switch to virtual axes
    /// for mobile.
    /// </summary>
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) { return Input.GetAxis(name); }
        public static float GetAxisRaw(string name) { return Input.GetAxisRaw(name); }
        public static bool GetButton(string name) { return Input.GetButton(name); }
        public static bool GetButtonDown(string name) { return Input.GetButtonDown(name); }
        public static bool GetButtonUp(string name) { return Input.GetButtonUp(name); }
    }
}
