/*
 * Marks a player as ad-free. CanApply holds while noAds is false, and Apply saves the flag, then
 * resolves with the player data read back from the service.
 */
using RSG;

using UnityEngine;
using UnityEngine.Purchasing;

public class IAPNoAdsSystem
{
    public static bool CanApply(PlayerData playerData) {
        return !playerData.noAds;
    }

    public static Promise<PlayerData> Apply(PlayerData playerData) {
        Promise<PlayerData> promise = new Promise<PlayerData>();

        // Set on the passed object before the save, so it stays true locally even if the save
        // rejects.
        playerData.noAds = true;

        PlayerDataService.SetPlayerData(playerData).Then(() =>
        {
            return PlayerDataService.GetPlayerData().Then(promise.Resolve).Catch(promise.Reject);
        }).Catch(promise.Reject);

        return promise;
    }
}
