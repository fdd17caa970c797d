/*
 * Spends one unit of a power-up. The local inventory is updated before the service call, and the
 * returned promise follows that call's success or failure.
 */
using RSG;

public class PowerUpConsumptionSystem
{
    #region Public methods

    public static bool CanApply(Item powerUp)
    {
        return powerUp.amount > 0;
    }

    public static Promise Apply(Item powerUp, Inventory inventory)
    {
        Promise promise = new Promise();

        inventory.ConsumePowerUp(powerUp.id.ToString());
        InventoryService.ConsumeItem(powerUp.instanceID, 1).Then(promise.Resolve).Catch(promise.Reject);

        return promise;
    }

    #endregion
}
