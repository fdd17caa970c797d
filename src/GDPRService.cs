/*
 * Saves and reads a player-preferences flag for privacy acceptance; any stored value other than
 * the marker string counts as not accepted.
 */
using UnityEngine;

public class GDPRService
{
    private const string GDPR = "PrivacyAccepted";
    private const string TRUE = "true";

    public GDPRService()
    {
    }

    public static bool GetPrivacyAccepted()
    {
        return PlayerPrefs.GetString(GDPR) == TRUE;
    }

    public static void SetPrivacyAccepted()
    {
        PlayerPrefs.SetString(GDPR, TRUE);
        PlayerPrefs.Save();
    }
}
