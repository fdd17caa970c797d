/*
 * Buys a vehicle with the player's currency. CanApply compares a balance with the price, and Apply
 * deducts the price locally before the server purchase, then resolves with the purchased item.
 */
using RSG;

public class VehiclePurchasingSystem
{
    public static bool CanApply(Currency grims, CatalogItem vehicle) {
        // Equal amounts pass: 100 grims against a price of 100 returns true.
        return grims.value >= vehicle.price.value;
    }

    public static Promise<Item> Apply(Player player, CatalogItem vehicle) {
        Promise<Item> promise = new Promise<Item>();

        // The price is deducted by adding its negative, e.g. a price of 100 adds -100.
        player.IncreaseCurrency(new Currency(vehicle.price.code, -vehicle.price.value));

        InventoryService.PurchaseItem(vehicle.id.ToString(), vehicle.price.code, vehicle.price.value)
            .Then(item => {
                promise.Resolve(item);
            }).Catch(error => promise.Reject(error));

        return promise;
    }
}
