/*
 * Counters for the session; IsFirstPlay holds at zero plays, and HasMadePowerUpPurchases needs
 * more purchases than the value given.
 */
using System;

[Serializable]
public class Session
{
    // Variables.
    public int totalPlays            = 0;
    public bool hasRespawned;
    public bool hasMadePurchase;
    public int powerUpPurchases      = 0;

    // Auxilliar variables.
    public bool IsFirstPlay { get { return totalPlays <= 0; } }
    public bool HasMadePowerUpPurchases(int value) { return powerUpPurchases > value; }
}
