/*
 * Fetches user data, inventory and virtual currency in one combined PlayFab request and builds a
 * Player from them. It reuses the mappers of PlayerDataService, InventoryService and
 * CurrencyService.
 */
using System.Collections.Generic;
using RSG;
using PlayFab;
using PlayFab.ClientModels;
using System;

public static class PlayerService
{
    public static Promise<Player> GetPlayer()
    {
        Promise<Player> promise = new Promise<Player>();

        // Only these three sections are requested, and they are the ones the callback reads.
        GetPlayerCombinedInfoRequestParams infoParams = new GetPlayerCombinedInfoRequestParams
        {
            GetUserData = true,
            GetUserInventory = true,
            GetUserVirtualCurrency = true
        };

        GetPlayerCombinedInfoRequest request = new GetPlayerCombinedInfoRequest
        {
            InfoRequestParameters = infoParams
        };

        PlayFabClientAPI.GetPlayerCombinedInfo(request, (result) =>
        {
            try
            {
                Player player = new Player();

                // User Data
                player.playerData = PlayerDataService.PlayerDataFromPlayFabPlayerData(result.InfoResultPayload.UserData);

                // User Inventory
                player.inventory = InventoryService.InventoryFromPlayFabInventory(result.InfoResultPayload.UserInventory);

                // User Virtual Currency
                List<Currency> currencies = CurrencyService.CurrenciesFromPlayFabCurrencies(result.InfoResultPayload.UserVirtualCurrency);
                // Coins and grims are taken by position in the converted list. With fewer than two
                // entries, the indexer throws ArgumentOutOfRangeException, and the catch turns
                // that into a rejection.
                player.coins = currencies[0];
                player.grims = currencies[1];

                promise.Resolve(player);
            }
            catch (Exception e)
            {
                promise.Reject(e);
            }
        },
        (error) =>
        {
            promise.Reject(new Exception(error.ErrorMessage));
        });

        return promise;
    }
}
