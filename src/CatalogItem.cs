/*
 * Base entry shared by every catalog list; neither constructor sets price, so it stays null unless
 * assigned.
 */
using UnityEngine;

[System.Serializable]
public class CatalogItem
{
	public ItemClass itemClass;
	public string id;
	public string displayName;
	public string description;
	public Currency price;

	public CatalogItem()
	{
	}

	public CatalogItem(ItemClass itemClass, string id, string displayName, string description)
	{
		this.itemClass = itemClass;
		this.displayName = displayName;
		this.id = id;
		this.description = description;
	}
}
