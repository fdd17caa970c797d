/*
 * Prize entry whose constructor choice sets its kind: passing a Currency marks it CurrencyBundle,
 * and passing a list of item ids marks it PowerUp.
 */
using System.Collections.Generic;

[System.Serializable]
public class CatalogPrize : CatalogItem
{
	public PrizeType prizeType;
	public Currency currency;
	public List<string> itemsIds;

	public CatalogPrize(ItemClass itemClass, string id, string displayName, string description, Currency currency) :
		base(itemClass, id, displayName, description)
	{
		this.prizeType = PrizeType.CurrencyBundle;
		this.currency = currency;
	}

	public CatalogPrize(ItemClass itemClass, string id, string displayName, string description, List<string> itemsIds) :
		base(itemClass, id, displayName, description)
	{
		this.prizeType = PrizeType.PowerUp;
		this.itemsIds = itemsIds;
	}

	/// <summary>
	/// Leaves prizeType at the enum's default value and both currency and itemsIds null.
	/// </summary>
	public CatalogPrize(ItemClass itemClass, string id, string displayName, string description) :
		base(itemClass, id, displayName, description)
	{
	}
}
