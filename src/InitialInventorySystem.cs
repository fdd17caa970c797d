/*
 * Gives a new player a starting vehicle. CanApply holds for an empty inventory, and Apply buys
 * Roadkill69 for zero GR, then resolves with the refreshed inventory.
 */
using RSG;

public class InitialInventorySystem
{
    public static bool CanApply(Inventory inventory) {
        return inventory.IsEmpty;
    }

    public static Promise<Inventory> Apply(Player player) {
        Promise<Inventory> promise = new Promise<Inventory>();

        InventoryService.PurchaseItem(VehicleID.Roadkill69.ToString(), CurrencyCode.GR, 0)
            .Then(item => InventoryService.GetInventory()
            .Then(inventory => {
                promise.Resolve(inventory);
            }))
            .Catch(error => promise.Reject(error));

        return promise;
    }
}
