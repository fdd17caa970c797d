/*
 * Buys a catalog item through InventoryService, then mirrors the result locally. It lowers the
 * player's coins or grims by the price and applies the item according to its class. IAP items
 * branch further by their IAP type. Most branches settle the returned promise at once, but
 * currency bundles wait for the bought item to be consumed and NoAds waits for the player data
 * save.
 */
using RSG;
using RSG.Promises;

public class MarketPurchaseSystem
{
    public static Promise Apply(CatalogItem catalogItem, Player player) {
        Promise promise = new Promise();

        InventoryService.PurchaseItem(catalogItem.id, catalogItem.price.code, catalogItem.price.value)
            .Then(item => {
                // Runs only after the server purchase succeeds, so a rejected purchase leaves the
                // local balances unchanged.
                DecreasePlayerCurrency(catalogItem, player);
                OnItemPurchased(catalogItem, item, player, promise);
            }).Catch(promise.Reject);

        return promise;
    }

    private static void OnItemPurchased(CatalogItem catalogItem, Item item, Player player, Promise promise) {
        switch (catalogItem.itemClass) {
            case ItemClass.Vehicle:
                player.inventory.vehicles.Add(item);
                promise.Resolve();
                break;
            case ItemClass.PowerUp:
                player.inventory.SetPowerUp(item);
                promise.Resolve();
                break;
            case ItemClass.IAPItem:
                OnIAPItemPurchased(catalogItem, item, player, promise);
                break;
            case ItemClass.CurrencyBundle:
                // A CurrencyBundle item must be a CatalogCurrencyBundle for this cast. Its
                // currency is added locally and the bought item is consumed once on the server.
                player.IncreaseCurrency(((CatalogCurrencyBundle)catalogItem).currency);
                InventoryService.ConsumeItem(item.instanceID, 1).Then(promise.Resolve).Catch(promise.Reject);
                break;
        }
    }

    private static void OnIAPItemPurchased(CatalogItem catalogItem, Item item, Player player, Promise promise) {
        CatalogIAPItem iAPItem = (CatalogIAPItem)catalogItem;

        switch (iAPItem.type) {
            case IAPItemType.CurrencyBundle:
                // Uses the IAP item's bundledCurrency; unlike the CurrencyBundle class above,
                // nothing is consumed on the server here.
                player.IncreaseCurrency(iAPItem.bundledCurrency);
                promise.Resolve();
                break;
            case IAPItemType.LootBox:
                UnityEngine.Debug.LogWarning("Not implemented yet!");
                break;
            case IAPItemType.NoAds:
                player.playerData.noAds = true;

                PlayerDataService.SetPlayerData(player.playerData)
                    .Then(promise.Resolve)
                    .Catch(promise.Reject);
                break;
        }
    }

    /// <summary>
    /// Only CO and GR change a local balance; for example, a price of 50 CO lowers coins by 50. Any
    /// other currency code leaves both untouched.
    /// </summary>
    private static void DecreasePlayerCurrency(CatalogItem catalogItem, Player player) {
        switch (catalogItem.price.code) {
            case CurrencyCode.CO:
                player.coins.DecreaseValue(catalogItem.price.value);
                break;
            case CurrencyCode.GR:
                player.grims.DecreaseValue(catalogItem.price.value);
                break;
        }
    }
}
