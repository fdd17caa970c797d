/*
 * Draws the next premium prize from the server inventory. It takes the first new prize whose
 * catalog type is Premium, adopts the fetched inventory locally, consumes the prize there and on
 * the server, and resolves with that prize.
 */
using System.Collections.Generic;
using System.Linq;
using RSG;
using RSG.Promises;

public class PremiumLootBoxSystem
{
    public static Promise<Item> Apply(Player player, Catalog catalog) {
        Promise<Item> promise = new Promise<Item>();

        InventoryService.GetInventory().Then(inventory => {
            List<Item> possiblePrizes = inventory.GetNewPrizes(player.inventory.prizes);

            Item nextPrize = possiblePrizes.FirstOrDefault(prize => catalog.GetPrizeByID(prize.id).prizeType == PrizeType.Premium);

            player.inventory = inventory;
            player.inventory.ConsumePrize(nextPrize.id);

            // The server consumption is not awaited. Its failure is only logged, and the promise
            // still resolves.
            InventoryService.ConsumeItem(nextPrize.instanceID, 1).Catch(UnityEngine.Debug.LogException);

            promise.Resolve(nextPrize);
        }).Catch(promise.Reject);

        return promise;
    }
}
