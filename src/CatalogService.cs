/*
 * Fetches the game's PlayFab catalog for the configured catalog version and turns PlayFab catalog
 * items into the game's own catalog types, wrapped in RSG promises. GetCatalog and GetCatalogItem
 * each send a GetCatalogItems request. Their success callbacks pass the raw items to
 * CatalogFromPlayFabCatalog or CatalogItemFromPlayFabCatalogItem. Those read the item class
 * string, build the matching subclass, and attach bundled currency, bundled item IDs and price
 * through the private helpers. Conversion exceptions and PlayFab errors both end in a rejected
 * promise, so callers have a single failure path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab;
using PlayFab.ClientModels;
using RSG;
using UnityEngine;

public static class CatalogService
{
    private const string CATALOG_ITEM_ERROR_MESSAGE = "There's been and error loading this game catalog item!";

    public static Promise<Catalog> GetCatalog()
    {
        Promise<Catalog> promise = new Promise<Catalog>();

        GetCatalogItemsRequest request = new GetCatalogItemsRequest()
        {
            CatalogVersion = Config.Instance.catalogVersion
        };

        // The request is asynchronous, so the promise is returned unsettled and is resolved or
        // rejected later from one of these callbacks.
        PlayFabClientAPI.GetCatalogItems(request, (result) =>
        {
            // Conversion can throw, for example when Enum.Parse gets an unknown class or tag
            // string, or when an item has no first tag. Catching here turns that into a rejection
            // instead of letting an exception escape the callback.
            try
            {
                Catalog catalog = CatalogFromPlayFabCatalog(result.Catalog);
                promise.Resolve(catalog);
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

    public static Promise<CatalogItem> GetCatalogItem(string id)
    {
        Promise<CatalogItem> promise = new Promise<CatalogItem>();

        GetCatalogItemsRequest request = new GetCatalogItemsRequest()
        {
            CatalogVersion = Config.Instance.catalogVersion
        };

        // The whole catalog is downloaded and searched on the client to find a single ID.
        PlayFabClientAPI.GetCatalogItems(request, (result) =>
        {
            // Yields null when no item ID matches, which is reported below with the fixed catalog
            // item message.
            PlayFab.ClientModels.CatalogItem playFabItem = result.Catalog.FirstOrDefault((PlayFab.ClientModels.CatalogItem item) =>
            {
                return item.ItemId == id;
            });

            try
            {
                if (playFabItem != null)
                {
                    promise.Resolve(CatalogItemFromPlayFabCatalogItem(playFabItem));
                }
                else
                {
                    promise.Reject(new Exception(CATALOG_ITEM_ERROR_MESSAGE));
                }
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

    public static Catalog CatalogFromPlayFabCatalog(List<PlayFab.ClientModels.CatalogItem> catalogItems)
    {
        Catalog catalog = new Catalog();

        catalogItems.ForEach((PlayFab.ClientModels.CatalogItem catalogItem) =>
        {
            // Items without a class are skipped, because Enum.Parse on an empty string would
            // throw.
            if (!string.IsNullOrEmpty(catalogItem.ItemClass))
            {
                CatalogItem item = CatalogItemFromPlayFabCatalogItem(catalogItem);

                // A class not listed in this switch is still converted, but it is stored in none
                // of the catalog lists.
                switch (item.itemClass)
                {
                    case ItemClass.Vehicle:
                        catalog.vehicles.Add(item);
                        break;
                    case ItemClass.PowerUp:
                        catalog.powerUps.Add(item);
                        break;
                    case ItemClass.IAPItem:
                        // These casts hold because CatalogItemFromPlayFabCatalogItem builds the
                        // matching subclass for IAPItem, CurrencyBundle and Prize.
                        catalog.iapItems.Add((CatalogIAPItem)item);
                        break;
                    case ItemClass.CurrencyBundle:
                        catalog.currencyBundles.Add((CatalogCurrencyBundle)item);
                        break;
                    case ItemClass.Prize:
                        catalog.prizes.Add((CatalogPrize)item);
                        break;
                    case ItemClass.LootBox:
                        catalog.lootBoxes.Add(item);
                        break;
                }
            }
        });

        return catalog;
    }

    public static CatalogItem CatalogItemFromPlayFabCatalogItem(PlayFab.ClientModels.CatalogItem catalogItem)
    {
        // Throws ArgumentException when the class string matches no ItemClass member; the
        // promise-returning callers catch this and reject.
        ItemClass itemClass = (ItemClass)System.Enum.Parse(typeof(ItemClass), catalogItem.ItemClass);
        CatalogItem item = new CatalogItem();

        switch (itemClass)
        {
            case ItemClass.CurrencyBundle:
                item = new CatalogCurrencyBundle(itemClass, catalogItem.ItemId, catalogItem.DisplayName, catalogItem.Description, GetBundledCurrency(catalogItem));
                break;
            case ItemClass.IAPItem:
                // The first tag must name an IAPItemType. An item with no tags throws
                // ArgumentOutOfRangeException.
                item = new CatalogIAPItem(itemClass, catalogItem.ItemId, catalogItem.DisplayName, catalogItem.Description, (IAPItemType)Enum.Parse(typeof(IAPItemType), catalogItem.Tags[0]));
                (item as CatalogIAPItem).bundledCurrency = GetBundledCurrency(catalogItem);
                break;
            case ItemClass.Prize:
                item = CatalogPrizeFromPlayFabCatalogItem(itemClass, item, catalogItem);
                break;
            case ItemClass.LootBox:
                item = new CatalogItem(itemClass, catalogItem.ItemId, catalogItem.DisplayName, catalogItem.Description);
                break;
            default:
                item = new CatalogItem(itemClass, catalogItem.ItemId, catalogItem.DisplayName, catalogItem.Description);
                break;
        }

        // Items with no virtual currency prices keep their price unset.
        if (catalogItem.VirtualCurrencyPrices != null)
        {
            item.price = GetItemPrice(catalogItem);
        }

        return item;
    }

    public static CatalogPrize CatalogPrizeFromPlayFabCatalogItem(ItemClass itemClass, CatalogItem item, PlayFab.ClientModels.CatalogItem catalogItem)
    {
        CatalogPrize prize = new CatalogPrize(itemClass, catalogItem.ItemId, catalogItem.DisplayName, catalogItem.Description);
        // As with IAP items, the first tag selects the prize type, so a prize item needs at least
        // one tag.
        PrizeType prizeType = (PrizeType)System.Enum.Parse(typeof(PrizeType), catalogItem.Tags[0]);

        prize.prizeType = prizeType;
        // Vehicle prizes get neither a currency nor item IDs, while Premium prizes get both.
        switch (prize.prizeType)
        {
            case PrizeType.CurrencyBundle:
                prize.currency = GetBundledCurrency(catalogItem);
                break;
            case PrizeType.Vehicle:
                break;
            case PrizeType.PowerUp:
                prize.itemsIds = GetBundledItemsIDs(catalogItem);
                break;
            case PrizeType.Premium:
                prize.currency = GetBundledCurrency(catalogItem);
                prize.itemsIds = GetBundledItemsIDs(catalogItem);
                break;
        }

        return prize;
    }

    /// <summary>
    /// Returns at most one currency even when the bundle holds several, and CO wins over GR. For
    /// example, a bundle with CO 100 and GR 5 yields Currency(CO, 100). Returns null when there is
    /// no bundle or when neither code is present.
    /// </summary>
    private static Currency GetBundledCurrency(PlayFab.ClientModels.CatalogItem catalogItem)
    {
        if (catalogItem.Bundle == null || catalogItem.Bundle.BundledVirtualCurrencies == null)
        {
            return null;
        }

        if (catalogItem.Bundle.BundledVirtualCurrencies.ContainsKey(CurrencyCode.CO.ToString()))
        {
            return new Currency(CurrencyCode.CO, (int)catalogItem.Bundle.BundledVirtualCurrencies[CurrencyCode.CO.ToString()]);
        }
        else if (catalogItem.Bundle.BundledVirtualCurrencies.ContainsKey(CurrencyCode.GR.ToString()))
        {
            return new Currency(CurrencyCode.GR, (int)catalogItem.Bundle.BundledVirtualCurrencies[CurrencyCode.GR.ToString()]);
        }

        return null;
    }

    /// <summary>
    /// Uses the same CO-before-GR preference as GetBundledCurrency. The only caller checks that
    /// VirtualCurrencyPrices is non-null first.
    /// </summary>
    private static Currency GetItemPrice(PlayFab.ClientModels.CatalogItem catalogItem)
    {
        if (catalogItem.VirtualCurrencyPrices.ContainsKey(CurrencyCode.CO.ToString()))
        {
            return new Currency(CurrencyCode.CO, (int)catalogItem.VirtualCurrencyPrices[CurrencyCode.CO.ToString()]);
        }
        else if (catalogItem.VirtualCurrencyPrices.ContainsKey(CurrencyCode.GR.ToString()))
        {
            return new Currency(CurrencyCode.GR, (int)catalogItem.VirtualCurrencyPrices[CurrencyCode.GR.ToString()]);
        }

        return null;
    }

    /// <summary>
    /// Copies the bundled IDs into a new list, keeping their order and any duplicates. Returns null
    /// when there is no bundle or no bundled items.
    /// </summary>
    private static List<string> GetBundledItemsIDs(PlayFab.ClientModels.CatalogItem catalogItem)
    {
        if (catalogItem.Bundle == null || catalogItem.Bundle.BundledItems == null)
        {
            return null;
        }

        List<string> bundledItemsIDs = new List<string>();

        catalogItem.Bundle.BundledItems.ForEach((string bundleItemID) =>
        {
            bundledItemsIDs.Add(bundleItemID);
        });

        return bundledItemsIDs;
    }
}
