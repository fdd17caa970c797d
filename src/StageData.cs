using System;
using UnityEngine;

[Serializable]
public class StageData
{
    [Header("Variables")]
    public int vehiclesToSpawnAmount;

    [Header("Settings")]
    public int rivalsMaxAmount = 5;//The limit of round rivals to spawn.
    public int rivalsInitialAmount = 5;//The initial amount of rivals to spawn.
    public float rivalSpawningInitialWaitingTime = 3;//The time to wait to start spawning the rivals.
    public float rivalSpawningPauseTime = 1;//The time to wait to spawn a rival after a rival have been spawned.
    public float spawningDistanceRange = 25;//The distance from where the rival can eb spawn from the player.

    // Auxiliar methods.
    public bool HasVehiclesToSpawn { get { return vehiclesToSpawnAmount > 0; } }

    //Methods
    public void Init()
    {
        // Resets the spawn counter to the initial amount. Call this per stage before spawning.
        vehiclesToSpawnAmount = rivalsInitialAmount;
    }

    public void IncreaseVehiclesToSpawnAmount(int amount = 1)
    {
        vehiclesToSpawnAmount += amount;
    }

    public void DecreaseVehiclesToSpawnAmount(int amount = 1)
    {
        // There is no lower bound. HasVehiclesToSpawn treats zero and negatives as nothing left.
        vehiclesToSpawnAmount -= amount;
    }
}
