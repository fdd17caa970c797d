/*
 * Groups the player's saved state: privacy consent, the no-ads flag, analytics, settings and
 * progression, plus string constants named as keys for these same pieces.
 */
using System;

[Serializable]
public class PlayerData
{
    public const string HAS_ACCEPTED_PRIVACY = "HasAcceptedPrivacy";
    public const string NO_ADS_KEY = "NoAds";
    public const string ANALYTICS_DATA_KEY = "AnalyticsData";
    public const string SETTINGS_DATA_KEY = "SettingsData";
    public const string PROGRESSION_DATA_KEY = "ProgressionData";

    public bool hasAcceptedPrivacy;

    public bool noAds;
    public AnalyticsData analyticsData = new AnalyticsData();
    public SettingsData settingsData = new SettingsData();
    public ProgressionData progressionData = new ProgressionData();
}
