/*
 * Holds tunable gameplay rules grouped under Unity Inspector headers: lives, prize ratio,
 * per-power-up passed-level counts, timers and distances. Power-up settings are looked up by the
 * power-up's name string.
 */
using System;
using UnityEngine;

[Serializable]
public class RulesData
{
    // Stats.
    [Header("Stats")]
    public float initialLives = 3;

    // Prizes.
    [Header("Prizes")]
    public float levelCompletePrizeRatio = 0.1f;

    // Power ups.
    [Header("Power Ups")]
    public RulesPowerUpData turboData = new RulesPowerUpData
    {
        powerUpID = PowerUpID.Turbo.ToString(),
        passedLevelsAmount = 1,
        time = 5f,
        ratio = 2f
    };
    /// <summary>
    /// Only turbo sets time and ratio; shield, bomb and invincibility leave both at 0.
    /// </summary>
    public RulesPowerUpData shieldData = new RulesPowerUpData
    {
        powerUpID = PowerUpID.Shield.ToString(),
        passedLevelsAmount = 2
    };
    public RulesPowerUpData bombData = new RulesPowerUpData
    {
        powerUpID = PowerUpID.Bomb.ToString(),
        passedLevelsAmount = 4
    };
    public RulesPowerUpData invincibilityData = new RulesPowerUpData
    {
        powerUpID = PowerUpID.Invincibility.ToString(),
        passedLevelsAmount = 7
    };

    // Timers.
    [Header("Timers")]
    public float vehicleSafeModeTime = 3f;
    public float timeForExtraLife = 3;
    public float timeForDoublePrize = 5;

    // Distances.
    [Header("Distances")]
    public float aiVehicleRespawningRange = 40;
    public float totemEffectRadio = 7.5f;

    public RulesPowerUpData GetRulesPowerUpDataByID(string powerupID)
    {
        // Parsing is case-sensitive and throws on a name that is no PowerUpID; each stored
        // powerUpID is an enum name, so it parses back.
        PowerUpID powerUpID = (PowerUpID)Enum.Parse(typeof(PowerUpID), powerupID, false);

        switch(powerUpID)
        {
            case PowerUpID.Turbo:
                return turboData;
            case PowerUpID.Shield:
                return shieldData;

            case PowerUpID.Bomb:
                return bombData;

            case PowerUpID.Invincibility:
                return invincibilityData;
            // Any valid PowerUpID other than the four above returns null.
            default:
                return null;
        }
    }
}
