/*
 * Catalog entry that adds one Currency amount, set by its constructor, to the base item fields.
 */
using UnityEngine;

[System.Serializable]
public class CatalogCurrencyBundle : CatalogItem
{
	public Currency currency;

	public CatalogCurrencyBundle(ItemClass itemClass, string id, string displayName, string description, Currency currency) :
		base(itemClass, id, displayName, description)
	{
		this.currency = currency;
	}
}
