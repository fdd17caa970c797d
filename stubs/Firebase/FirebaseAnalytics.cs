// Stand-in for Google's Firebase Analytics (Firebase.Analytics): each event is written to the log with its parameter.
using UnityEngine;

namespace Firebase.Analytics
{
    /// <summary>
    /// Firebase's LogEvent also takes long, double and parameter-array forms, which this stub
    /// lacks.
    /// </summary>
    public static class FirebaseAnalytics
    {
        private static bool collectionEnabled = true;

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            collectionEnabled = enabled;
        }

        public static void LogEvent(string name)
        {
            Log(name, "");
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Log(name, " " + parameterName + "=" + parameterValue);
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            Log(name, " " + parameterName + "=" + parameterValue);
        }

        private static void Log(string name, string parameter)
        {
            if (collectionEnabled)
            {
                Debug.Log("[Analytics] " + name + parameter);
            }
        }
    }
}
