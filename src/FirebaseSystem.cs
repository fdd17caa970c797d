using Firebase.Analytics;

/// <summary>
/// Entry point for analytics events.
/// </summary>
public class FirebaseSystem
{
    public void Init()
    {
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
    }

    public static void LogEvent(string name)
    {
        FirebaseAnalytics.LogEvent(name);
    }

    public static void LogEvent(string name, string parameter, string value)
    {
        FirebaseAnalytics.LogEvent(name, parameter, value);
    }

    public static void LogEvent(string name, string parameter, int value)
    {
        FirebaseAnalytics.LogEvent(name, parameter, value);
    }
}
