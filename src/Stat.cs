/*
 * A typed numeric stat with a value, a maximum and a consumption rate; SetInitialValue sets the
 * value and the maximum together.
 */
using System;
using UnityEngine;

[Serializable]
public class Stat
{
    public StatType type;
    public float consumptionRate;
    public float maxValue;
    public float value;

    /// <summary>
    /// value and maxValue stay at 0 here, so HasAny is false.
    /// </summary>
    public Stat(StatType type)
    {
        this.type = type;
    }

    public Stat(StatType type, float value)
    {
        this.type = type;
        SetInitialValue(value);
    }

    public Stat(StatType type, float consumptionRate, float value)
    {
        this.type = type;
        this.consumptionRate = consumptionRate;

        SetInitialValue(value);
    }

    public bool HasAny { get { return value > 0f; } }

    public void SetInitialValue(float value)
    {
        this.maxValue = value;
        this.value = value;
    }

    /// <summary>
    /// Neither change is clamped, so value can go above maxValue or below zero.
    /// </summary>
    public void IncreaseValue(int amount = 1)
    {
        value += amount;
    }

    public void DecreaseValue(int amount = 1)
    {
        value -= amount;
    }
}
