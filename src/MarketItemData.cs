/*
 * Pairs a market item type with a catalog item, both set by the constructor.
 */
using UnityEngine;

public class MarketItemData
{
    public MarketItemType type;
    public CatalogItem item;

    public MarketItemData(MarketItemType type, CatalogItem item)
    {
        this.type = type;
        this.item = item;
    }
}
