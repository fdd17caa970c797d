/*
 * Grants a level's chest reward the first time its chest is collected. Apply refetches the
 * inventory, replaces the player's copy and resolves with the first prize not in the old one, or
 * rejects if the fetch fails.
 */
using RSG;

public class LevelCompleteChestSystem
{
    static Promise<Item> promise;

    #region Public methods

    public static bool CanApply(LevelData previousLevelData, LevelData currentLevelData)
    {
        return currentLevelData.chest && !previousLevelData.chest;
    }

    public static Promise<Item> Apply(Player player)
    {
        promise = new Promise<Item>();
        InventoryService.GetInventory().Then(inventory => {
            var newPrizes = inventory.GetNewPrizes(player.inventory.prizes);
            player.inventory = inventory;
            promise.Resolve(newPrizes[0]);
        }).Catch(promise.Reject);
        return promise;
    }

    #endregion

    #region Private methods

    #endregion
}
