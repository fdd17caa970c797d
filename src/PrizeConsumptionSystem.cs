/*
 * Settles a standard prize by its catalog type. A currency bundle is added to the player and
 * consumed on the server. A power-up is consumed on the server, after which the local inventory is
 * replaced by a fresh copy.
 */
using RSG;

public class PrizeConsumptionSystem
{
    /// <summary>
    /// Static, so each Apply replaces the promise that the consume callbacks settle.
    /// </summary>
    private static Promise promise;

    public static Promise Apply(Item prize, Player player, Catalog catalog) {
        promise = new Promise();

        CatalogPrize catalogPrize = catalog.GetPrizeByID(prize.id);

        // Only CurrencyBundle and PowerUp prizes are handled here.
        switch (catalogPrize.prizeType) {
            case PrizeType.CurrencyBundle:
                ConsumeCurrencyPrize(catalogPrize, prize, player);
                break;
            case PrizeType.PowerUp:
                ConsumeItemPrize(catalogPrize, prize, player);
                break;
        }

        return promise;
    }

    /// <summary>
    /// The currency is added locally before the server consumption, and the local inventory is not
    /// refreshed on this path.
    /// </summary>
    public static void ConsumeCurrencyPrize(CatalogPrize catalogPrize, Item prize, Player player) {
        player.IncreaseCurrency(catalogPrize.currency);

        InventoryService.ConsumeItem(prize.instanceID, 1).Then(promise.Resolve).Catch(promise.Reject);
    }

    public static void ConsumeItemPrize(CatalogPrize catalogPrize, Item prize, Player player) {
        InventoryService.ConsumeItem(prize.instanceID, 1).Then(() => {
            InventoryService.GetInventory().Then(inventory => {
                player.inventory = inventory;

                promise.Resolve();
            }).Catch(promise.Reject);

        }).Catch(promise.Reject);
    }
}
