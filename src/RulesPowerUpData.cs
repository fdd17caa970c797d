/*
 * Rule values for one power-up, keyed by its name.
 */
using System;

[Serializable]
public class RulesPowerUpData
{
    public string powerUpID;
    public int passedLevelsAmount;
    public float time;
    public float ratio;
}
