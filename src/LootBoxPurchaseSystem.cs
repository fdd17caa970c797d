using RSG;

public class LootBoxPurchaseSystem
{
    /// <summary>
    /// Buys the loot box on the server at its catalog price, so its prize lands in the server
    /// inventory; player.inventory is left as it was, so the new prize can be told apart.
    /// </summary>
    public static Promise Apply(string lootBoxID, Player player) {
        Promise promise = new Promise();

        CatalogService.GetCatalogItem(lootBoxID)
            .Then(lootBox => InventoryService.PurchaseItem(lootBoxID, lootBox.price.code, lootBox.price.value)
            .Then(item => {
                player.IncreaseCurrency(new Currency(lootBox.price.code, -lootBox.price.value));
                promise.Resolve();
            }))
            .Catch(error => promise.Reject(error));

        return promise;
    }
}
