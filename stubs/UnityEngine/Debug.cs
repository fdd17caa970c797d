// Stand-in for the Unity engine (UnityEngine): Debug — the log goes to the console; gizmo lines draw nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + (message ?? "Null")); }
        public static void LogError(object message) { Console.WriteLine("Error: " + (message ?? "Null")); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
    }
}
