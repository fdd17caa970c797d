/*
 * Holds the game's purchasable and awardable entries in six typed lists and finds them by id. Each
 * single-item lookup scans its list in order and returns the first match or null. Overloads taking
 * an enum compare against the enum's ToString() name, so catalog ids must equal those names
 * exactly. List queries build a new list, which is empty when nothing matches. GetCatalogItemByID
 * runs every single-item lookup to search all lists at once.
 */
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class Catalog
{
	public List<CatalogItem> vehicles = new List<CatalogItem>();
	public List<CatalogItem> powerUps = new List<CatalogItem>();
	public List<CatalogPrize> prizes = new List<CatalogPrize>();
	public List<CatalogIAPItem> iapItems = new List<CatalogIAPItem>();
	public List<CatalogCurrencyBundle> currencyBundles = new List<CatalogCurrencyBundle>();
	public List<CatalogItem> lootBoxes = new List<CatalogItem>();

	public Catalog()
	{
	}

	public bool IsEmpty
	{
		get
		{
			// True only when all six lists have no entries; a catalog holding just one prize is
			// not empty.
			return vehicles.Count == 0 &&
				powerUps.Count == 0 &&
				prizes.Count == 0 &&
				iapItems.Count == 0 &&
				currencyBundles.Count == 0 &&
				lootBoxes.Count == 0;
		}
	}

	public CatalogPrize GetPrizeByID(string id)
	{
		return (from prize in prizes
				where prize.id == id
				select prize).FirstOrDefault();
	}

	public CatalogPrize GetPrizeByID(PrizeID prizeID)
	{
		return (from prize in prizes
				where prize.id == prizeID.ToString()
				select prize).FirstOrDefault();
	}

	public List<CatalogPrize> GetPrizesByType(PrizeType prizeType)
	{
		// Returns a fresh list on each call, so adding to or removing from it leaves prizes
		// unchanged.
		return (from prize in prizes
			where prize.prizeType == prizeType
			select prize).ToList();
	}

	public CatalogItem GetVehicleByID(VehicleID vehicleID)
	{
		return (from vehicle in vehicles
				where vehicle.id == vehicleID.ToString()
				select vehicle).FirstOrDefault();
	}

	public CatalogItem GetVehicleByID(string id)
	{
		return (from vehicle in vehicles
				where vehicle.id == id
				select vehicle).FirstOrDefault();
	}

	public CatalogIAPItem GetIAPItemByID(string id)
	{
		return (from iapItem in iapItems
				where iapItem.id == id
				select iapItem).FirstOrDefault();
	}

	/// <summary>
	/// Only items whose bundledCurrency is set can match; the others, such as no-ads, are skipped.
	/// </summary>
	public List<CatalogIAPItem> GetIAPItemsByCurrencyCode(CurrencyCode currencyCode)
	{
		return (from iapItem in iapItems
				where iapItem.bundledCurrency != null && iapItem.bundledCurrency.code == currencyCode
				select iapItem).ToList();
	}

	public CatalogItem GetPowerUpByID(PowerUpID powerUpID)
	{
		return (from powerUp in powerUps
				where powerUp.id == powerUpID.ToString()
				select powerUp).FirstOrDefault();
	}

	public CatalogItem GetPowerUpByID(string id)
	{
		return (from powerUp in powerUps
				where powerUp.id == id
				select powerUp).FirstOrDefault();
	}

	public CatalogCurrencyBundle GetCurrencyBundleByID(CurrencyBundleID currencyBundleID)
	{
		return (from currencyBundle in currencyBundles
				where currencyBundle.id == currencyBundleID.ToString()
				select currencyBundle).FirstOrDefault();
	}

	public CatalogCurrencyBundle GetCurrencyBundleByID(string id)
	{
		return (from currencyBundle in currencyBundles
				where currencyBundle.id == id
				select currencyBundle).FirstOrDefault();
	}

	public CatalogItem GetLootBoxByID(LootBoxID lootBoxID)
	{
		return (from lootBox in lootBoxes
				where lootBox.id == lootBoxID.ToString()
				select lootBox).FirstOrDefault();
	}

	public CatalogItem GetLootBoxByID(string id)
	{
		return (from lootBox in lootBoxes
				where lootBox.id == id
				select lootBox).FirstOrDefault();
	}

	public CatalogItem GetCatalogItemByID(string id)
	{
		// Each lookup that finds the id replaces the earlier result, so an id present in several
		// lists resolves to the last of vehicles, power-ups, prizes, IAP items, currency bundles,
		// loot boxes; null means no list holds it.
		CatalogItem catalogItem = null;
		catalogItem = GetVehicleByID(id) ?? catalogItem;
		catalogItem = GetPowerUpByID(id) ?? catalogItem;
		catalogItem = GetPrizeByID(id) ?? catalogItem;
		catalogItem = GetIAPItemByID(id) ?? catalogItem;
		catalogItem = GetCurrencyBundleByID(id) ?? catalogItem;
		catalogItem = GetLootBoxByID(id) ?? catalogItem;
		return catalogItem;
	}
}
