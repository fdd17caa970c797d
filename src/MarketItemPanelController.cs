/*
 * Fills one market tile from a MarketItemData and wires its buy button. Every item goes through
 * ShowItem for title, thumbnail, price and button state. IAP items then take their title, currency
 * icon and price from the store price, and their button starts a store purchase instead of raising
 * BuyButtonClickEvent. Click handlers read the data stored by Show, so a reused tile acts on what
 * it showed last.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class MarketItemPanelController : BaseMonoBehaviour
{
    private const string IN_INVENTORY_TEXT = "Owned";

    public delegate void BuyButtonClickEventHandler(CatalogItem catalogItem);
    /// <summary>
    /// Starts with an empty handler, so it can be raised even when nobody has subscribed.
    /// </summary>
    public static event BuyButtonClickEventHandler BuyButtonClickEvent = catalogItem => { };

    [SerializeField]
    private Text titleText = null;
    [SerializeField]
    private Text priceText = null;
    [SerializeField]
    private Text descriptionText = null;
    [SerializeField]
    private Image thumbImage = null;
    [SerializeField]
    private Image currencyImage = null;
    [SerializeField]
    private GameObject lockedPanel = null;
    [SerializeField]
    private Button buyButton = null;

    private MarketItemData marketItemData = null;

    public void Show(MarketItemData marketItemData)
    {
        Show();

        this.marketItemData = marketItemData;

        switch (marketItemData.item.itemClass)
        {
            case ItemClass.IAPItem:

                ShowIAPItem();
                break;

            default:

                ShowItem();
                break;
        }
    }

    private void ShowIAPItem()
    {
        ShowItem();

        // The item must really be a CatalogIAPItem when its class is IAPItem, or this cast throws.
        CatalogIAPItem catalogIAPItem = (CatalogIAPItem)this.marketItemData.item;

        titleText.text = string.Format("{0:n0}", catalogIAPItem.displayName);
        currencyImage.sprite = ResourcesSystem.Instance.GetCurrencyIconByCode(catalogIAPItem.storePrice.code);
        // The store value is divided by 100 and shown with two decimals, so 199 shows as 1.99.
        priceText.text = string.Format("{0:0.00}", (catalogIAPItem.storePrice.value / 100.0f));

        // Removing both handlers first drops the BuyButtonClickEvent path that ShowItem just
        // added, and avoids stacking purchase calls on a reused tile.
        buyButton.onClick.RemoveListener(OnPurchaseButtonClick);
        buyButton.onClick.RemoveListener(InvokeBuyButtonClickEvent);
        buyButton.onClick.AddListener(OnPurchaseButtonClick);
    }

    private void ShowItem()
    {
        titleText.text = string.Format(this.marketItemData.item.displayName);
        thumbImage.sprite = ResourcesSystem.Instance.GetThumbByItemClass(this.marketItemData.item.itemClass, this.marketItemData.item.id);
        currencyImage.sprite = ResourcesSystem.Instance.GetCurrencyIconByCode(this.marketItemData.item.price.code);

        // An empty description, or no description text assigned, leaves whatever text the tile
        // held before.
        if (!String.IsNullOrEmpty(this.marketItemData.item.description) && descriptionText != null)
            descriptionText.text = this.marketItemData.item.description;

        priceText.text = string.Format("{0:n0}", this.marketItemData.item.price.value);

        if (this.marketItemData.type == MarketItemType.InInventory)
            priceText.text = IN_INVENTORY_TEXT;

        buyButton.onClick.RemoveListener(InvokeBuyButtonClickEvent);
        buyButton.onClick.AddListener(InvokeBuyButtonClickEvent);

        // Only Available items can be bought; an owned item shows "Owned" with a disabled button.
        buyButton.interactable = (this.marketItemData.type == MarketItemType.Available);
        lockedPanel.SetActive(this.marketItemData.type == MarketItemType.Locked);
    }

    private void InvokeBuyButtonClickEvent()
    {
        BuyButtonClickEvent(this.marketItemData.item);
    }

    private void OnPurchaseButtonClick()
    {
        CodelessIAPStoreListener.Instance.InitiatePurchase(marketItemData.item.id);
    }
}
