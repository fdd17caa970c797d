/*
 * Holds project-wide settings in one ScriptableObject asset, derived from
 * SingletonScriptableObject<Config>. These settings are the launch mode and test data, app and
 * catalog versions, per-platform ad-network IDs and rules data. The three ad properties choose the
 * iOS or Android ID each time they are read.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Config", menuName = "ScriptableObject/Config", order = 1)]
public class Config : SingletonScriptableObject<Config>
{
    public const int TotalWorldStageAmount = 10;
    public const int TotalLevelTotemAmount = 3;
    public const int TotalLevelGrimsAmount = 3;
    public const int TotalLevelChestsAmount = 1;

    [Header("Launch")]
    public LaunchMode launchMode;

    public TestLevelData testLevelData;
    public SettingsData settingsData;

    [Header("App")]
    public string deviceID;

    public string catalogVersion;
    public string publisherDataVersion;

    [Header("AdSystem")]
    public string adSystemTestDeviceID;

    public string adSystemAndroidAppID;
    public string adSystemAndroidInsterstitialID;
    public string adSystemAndroidRewardedID;
    public string adSystemIOSAppID;
    public string adSystemIOSInsterstitialID;
    public string adSystemIOSRewardedID;

    [Header("Rules")]
    public RulesData rulesData;

    /// <summary>
    /// Only RuntimePlatform.IPhonePlayer selects the iOS value. Every other platform, the editor
    /// included, gets the Android value, and the two properties below follow the same rule.
    /// </summary>
    public string AdSystemAppID {
        get { return Application.platform == RuntimePlatform.IPhonePlayer ? adSystemIOSAppID : adSystemAndroidAppID; }
    }

    public string AdSystemInterstitialID {
        get { return Application.platform == RuntimePlatform.IPhonePlayer ? adSystemIOSInsterstitialID : adSystemAndroidInsterstitialID; }
    }

    public string AdSystemRewardedID {
        get { return Application.platform == RuntimePlatform.IPhonePlayer ? adSystemIOSRewardedID : adSystemAndroidRewardedID; }
    }
}
