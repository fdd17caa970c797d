/*
 * In-app purchase entry with a type, an optional bundled currency and a store price.
 */
using UnityEngine;

[System.Serializable]
public class CatalogIAPItem : CatalogItem
{
	public IAPItemType type;
	public Currency bundledCurrency;
	public Currency storePrice;

	/// <summary>
	/// Sets only id and itemClass, leaving type at its default and both bundledCurrency and
	/// storePrice null.
	/// </summary>
	public CatalogIAPItem(string id, ItemClass itemClass)
	{
		this.id = id;
		this.itemClass = itemClass;
	}

	public CatalogIAPItem(ItemClass itemClass, string id, string displayName, string description, IAPItemType type) :
		base(itemClass, id, displayName, description)
	{
		this.type = type;

		// The full constructor starts the store price at zero in RM.
		storePrice = new Currency(CurrencyCode.RM, 0);
	}
}
