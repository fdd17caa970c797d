/*
 * Awards a premium prize's currency and vehicle sub-prizes. It tracks outstanding work in a static
 * counter that each part raises and ResolvePromise lowers. The promise resolves when an inventory
 * refresh sees the count at zero. For a prize with currency and one vehicle, the count goes 1, 2,
 * 1, 2, 1, then 0 when the vehicle purchase completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RSG;

public class PremiumPrizeConsumptionSystem
{
    /// <summary>
    /// Both fields are static, so each Apply call replaces the promise and the count that any
    /// in-flight callbacks read.
    /// </summary>
    private static Promise promise;

    private static int prizesAmount;

    public static Promise Apply(Item prize, Player player, Catalog catalog) {
        promise = new Promise();
        // One count is held until every consumption has started and released below, so a prize
        // with nothing to consume still resolves, and a count left by an earlier failure is dropped.
        prizesAmount = 1;

        CatalogPrize catalogPrize = catalog.GetPrizeByID(prize.id);

        if (catalogPrize.currency != null) {
            ConsumePrizeCurrency(catalogPrize.currency, prize, player);
        }

        if (catalogPrize.itemsIds != null && catalogPrize.itemsIds.Count > 0) {
            catalogPrize.itemsIds.ForEach(id => {
                CatalogItem catalogPrizeItem = catalog.GetCatalogItemByID(id);

                // Only sub-items that are prizes of type Vehicle are consumed; other item IDs in
                // the list are skipped.
                if (catalogPrizeItem.itemClass == ItemClass.Prize && (catalogPrizeItem as CatalogPrize).prizeType == PrizeType.Vehicle) {
                    Item prizeVehicle = player.inventory.GetPrizeByID(id);

                    ConsumePrizeVehicle(prizeVehicle, player, catalog);
                }
            });
        }

        ResolvePromise(player);

        return promise;
    }

    public static void ConsumePrizeCurrency(Currency currency, Item prize, Player player) {
        prizesAmount++;

        player.IncreaseCurrency(currency);

        ResolvePromise(player);
    }

    public static void ConsumePrizeVehicle(Item prize, Player player, Catalog catalog) {
        prizesAmount++;

        List<CatalogItem> missingVehicles = catalog.vehicles.Where(vehicle => player.inventory.GetVehicleByID(vehicle.id) == null).ToList();

        // A player who owns every vehicle gets none; the prize's other parts still resolve.
        if (missingVehicles.Count == 0) {
            ResolvePromise(player);
            return;
        }

        // Random.Range with ints excludes the upper bound, so the index falls between 0 and Count
        // - 1, and each missing vehicle is equally likely.
        CatalogItem prizeVehicle = missingVehicles[UnityEngine.Random.Range(0, missingVehicles.Count)];

        UnityEngine.Debug.LogWarning("prizeVehicle " + prizeVehicle.id);

        // Grants the vehicle by buying the item whose ID is the vehicle ID plus "Prize", at zero
        // CO.
        InventoryService.PurchaseItem(prizeVehicle.id + "Prize", CurrencyCode.CO, 0).Then(item =>
        {
            ResolvePromise(player);
        }).Catch(promise.Reject);
    }

    /// <summary>
    /// Every call refreshes the local inventory. The zero check reads the counter when the refresh
    /// returns, not when the call was made.
    /// </summary>
    private static void ResolvePromise(Player player) {
        prizesAmount--;

        InventoryService.GetInventory().Then(inventory =>
        {
            player.inventory = inventory;

            // The pending check makes only the first refresh that sees zero resolve the promise.
            if (prizesAmount == 0 && promise.CurState == PromiseState.Pending) {
                promise.Resolve();
            }
        }).Catch(promise.Reject);
    }
}
