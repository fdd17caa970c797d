// Stand-in for the Unity engine (UnityEngine): Input with no keyboard attached — every key up, every axis at rest.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        RightArrow = 275,
        LeftArrow = 276
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return false; }
        public static float GetAxis(string axisName) { return 0f; }
    }
}
