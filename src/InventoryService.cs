/*
 * Reads, consumes and buys items in the signed-in player's PlayFab inventory, returning RSG
 * promises that are settled from the PlayFab callbacks. GetInventory and PurchaseItem map PlayFab
 * item instances through ItemFromPlayFabItem. InventoryFromPlayFabInventory sorts the mapped items
 * into the Inventory's collections by item class, and PlayerService calls it directly too. PlayFab
 * errors become rejections that carry PlayFab's own error message.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using RSG;

public static class InventoryService
{
    private const string INVENTORY_ERROR_MESSAGE = "There's been and error loading the player's inventory!";
    private const string CONSUME_ITEM_ERROR_MESSAGE = "There's been and error consuming this catalog item!";
    private const string PURCHASE_ITEM_ERROR_MESSAGE = "There's been and error purchasing this catalog item!";

    public static Promise<Inventory> GetInventory()
    {
        Promise<Inventory> promise = new Promise<Inventory>();

        GetUserInventoryRequest request = new GetUserInventoryRequest();
        PlayFabClientAPI.GetUserInventory(request, (result) =>
        {
            try
            {
                Inventory inventory = InventoryFromPlayFabInventory(result.Inventory);
                promise.Resolve(inventory);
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

    /// <summary>
    /// count is the number of uses removed from the item instance; by default one use is consumed.
    /// </summary>
    public static Promise ConsumeItem(string instanceID, int count = 1)
    {
        Promise promise = new Promise();

        ConsumeItemRequest request = new ConsumeItemRequest()
        {
            ItemInstanceId = instanceID,
            ConsumeCount = count
        };

        PlayFabClientAPI.ConsumeItem(request, (result) =>
        {
            if (result != null)
            {
                promise.Resolve();
            }
            else
            {
                promise.Reject(new Exception(CONSUME_ITEM_ERROR_MESSAGE));
            }

        },
        (error) =>
        {
            promise.Reject(new Exception(error.ErrorMessage));
        });

        return promise;
    }

    public static Promise<Item> PurchaseItem(string itemID, CurrencyCode currencyCode, int price)
    {
        Promise<Item> promise = new Promise<Item>();

        PurchaseItemRequest request = new PurchaseItemRequest()
        {
            ItemId = itemID,
            Price = price,
            VirtualCurrency = currencyCode.ToString(),
            CatalogVersion = Config.Instance.catalogVersion
        };

        PlayFabClientAPI.PurchaseItem(request, (result) =>
        {
            try
            {
                // Only the first returned item is mapped. An empty Items list throws, and the
                // catch turns that into a rejection.
                Item item = ItemFromPlayFabItem(result.Items[0]);
                promise.Resolve(item);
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

    public static Inventory InventoryFromPlayFabInventory(List<ItemInstance> playFabInventory)
    {
        Inventory inventory = new Inventory();

        foreach (ItemInstance item in playFabInventory)
        {
            // Instances without an item class are skipped, since parsing an empty class string
            // would throw.
            if (!string.IsNullOrEmpty(item.ItemClass))
            {
                Item inventoryItem = ItemFromPlayFabItem(item);

                // Classes not matched here, such as CurrencyBundle, are left out of the inventory.
                switch (inventoryItem.itemClass)
                {
                    case ItemClass.Vehicle:
                        inventory.vehicles.Add(inventoryItem);
                        break;
                    case ItemClass.PowerUp:
                        // Power-ups go through SetPowerUp rather than a plain Add.
                        inventory.SetPowerUp(inventoryItem);
                        break;
                    case ItemClass.Prize:
                        inventory.prizes.Add(inventoryItem);
                        break;
                    case ItemClass.LootBox:
                        inventory.lootBoxes.Add(inventoryItem);
                        break;
                    case ItemClass.IAPItem:
                        inventory.lootBoxes.Add(inventoryItem);
                        break;
                }
            }
        }

        return inventory;
    }

    public static Item ItemFromPlayFabItem(ItemInstance playFabItem)
    {
        // Throws for an unknown class string; GetInventory and PurchaseItem catch this and reject.
        ItemClass itemClass = (ItemClass)System.Enum.Parse(typeof(ItemClass), playFabItem.ItemClass);
        // Items without a uses count count as a single unit. For example, RemainingUses null gives
        // an amount of 1, and RemainingUses 3 gives 3.
        int amount = playFabItem.RemainingUses == null ? 1 : playFabItem.RemainingUses.Value;

        return new Item(itemClass, playFabItem.ItemId, playFabItem.ItemInstanceId, playFabItem.DisplayName, amount);
    }
}
