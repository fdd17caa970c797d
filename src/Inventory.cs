/*
 * Holds a player's items in five separate lists and finds them by string ID, each lookup returning
 * the first match or null. Power-ups stack by count and are used up one at a time, while prizes
 * are removed outright when consumed.
 */
using System.Collections.Generic;
using System;
using System.Linq;

[Serializable]
public class Inventory
{
    public List<Item> vehicles = new List<Item>();
    public List<Item> powerUps = new List<Item>();
    public List<Item> prizes = new List<Item>();
    public List<Item> lootBoxes = new List<Item>();
    public List<Item> iapItems = new List<Item>();

    /// <summary>
    /// Only vehicles and power-ups count here, so an inventory holding only prizes, loot boxes or
    /// IAP items still reports as empty.
    /// </summary>
    public bool IsEmpty { get { return vehicles.Count == 0 && powerUps.Count == 0; } }

    public Item GetVehicleByID(string vehicleID)
    {
        return vehicles.FirstOrDefault(vehicle => vehicle.id == vehicleID);
    }

    public bool HasVehicle(string vehicleID)
    {
        Item vehicle = GetVehicleByID(vehicleID);

        if (vehicle == null) return false;

        return true;
    }

    public Item GetPowerUpByID(string powerUpID)
    {
        return powerUps.FirstOrDefault(powerUp => powerUp.id == powerUpID);
    }

    public bool HasPowerUp(string powerUpID)
    {
        Item powerUp = GetPowerUpByID(powerUpID);

        if (powerUp == null) return false;

        // A stored entry whose count has dropped to zero or below counts as not owned, because
        // ConsumePowerUp never removes it from the list.
        if (powerUp.amount <= 0) return false;

        return true;
    }

    public void SetPowerUp(Item powerUp)
    {
        Item storedPowerUp = GetPowerUpByID(powerUp.id);

        // A new ID stores this very object; a repeated ID adds exactly one to the stored count,
        // whatever the incoming amount is.
        if (storedPowerUp == null)
        {
            powerUps.Add(powerUp);
        }
        else
        {
            storedPowerUp.amount += 1;
        }
    }

    public void ConsumePowerUp(string powerUpID)
    {
        // The ID must already be stored, otherwise powerUp is null and the decrement throws; the
        // count is not held at zero.
        Item powerUp = GetPowerUpByID(powerUpID);
        powerUp.amount -= 1;
    }

    public Item GetPrizeByID(string id)
    {
        return prizes.FirstOrDefault(prize => prize.id == id);
    }

    public List<Item> GetNewPrizes(List<Item> oldPrizes)
    {
        // Item does not override Equals, so Contains compares references: a prize comes back only
        // if that exact object is missing from oldPrizes, even when an identical-looking copy is
        // there.
        return prizes.Where(prize => !oldPrizes.Contains(prize)).ToList();
    }

    public void ConsumePrize(string id)
    {
        Item storedPrize = prizes.FirstOrDefault(prize => prize.id == id);

        if (storedPrize != null)
        {
            prizes.Remove(storedPrize);
        }
    }

    public Item GetLootBoxByID(string lootBoxID)
    {
        return lootBoxes.FirstOrDefault(lootBox => lootBox.id == lootBoxID);
    }

    public Item GetIAPItemsByID(string iapItemID)
    {
        return iapItems.FirstOrDefault(iapItem => iapItem.id == iapItemID);
    }
}

[Serializable]
public class Item
{
    public ItemClass itemClass;
    public string id;
    public string instanceID;
    public string name;
    public int amount;

    public Item(ItemClass itemClass, string id, string instanceID, string name, int amount)
    {
        this.itemClass = itemClass;
        this.id = id;
        this.instanceID = instanceID;
        this.name = name;
        this.amount = amount;
    }

    public void DecreaseAmount(int amount = 1)
    {
        this.amount -= amount;
    }
}
