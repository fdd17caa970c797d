/*
 * Runs the market's three tabs: vehicles, power-ups and IAP items. Init binds the tab buttons to
 * indices 0, 1 and 2, and Show stores the catalog and player and reopens the current tab.
 * ShowPanel clears every panel and highlight, builds a MarketItemData list for the chosen tab,
 * hands it to that tab's MarketPanelController, points the scroll view at it and highlights its
 * button. The tab builders read the stored catalog and player, so Show must run before any tab
 * button is clicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MarketPanelsController : BaseMonoBehaviour
{
    public delegate void RestorePurchasesButtonClickEventHandler();
    public static event RestorePurchasesButtonClickEventHandler RestorePurchasesButtonClickEvent = () => { };

    [Header("Top Panel")]
    [SerializeField]
    private ToggleButtonController vehiclesPanelButton = null;
    [SerializeField]
    private ToggleButtonController powerUpsPanelButton = null;
    [SerializeField]
    private ToggleButtonController iapItemsPanelButton = null;

    [Header("Panels")]
    [SerializeField]
    private MarketPanelController vehiclesPanelController = null;
    [SerializeField]
    private MarketPanelController powerUpsPanelController = null;
    [SerializeField]
    private MarketPanelController iapItemsPanelController = null;

    [Header("Components")]
    [SerializeField]
    private ScrollRect scrollRect = null;
    [SerializeField]
    private Button restorePurchasesButton = null; 

    /// <summary>
    /// Kept between Show calls, so reopening the market returns to the last tab; 0 is vehicles.
    /// </summary>
    private int currentPanelIndex = 0;

    private Catalog catalog = null;
    private Player player = null;

    public override void Init()
    {
        vehiclesPanelButton.Init(() => ShowPanel(0));
        powerUpsPanelButton.Init(() => ShowPanel(1));
        iapItemsPanelButton.Init(() => ShowPanel(2));

        restorePurchasesButton.onClick.AddListener(() => { RestorePurchasesButtonClickEvent(); });
    }

    public void Show(Catalog catalog, Player player)
    {
        this.catalog = catalog;
        this.player = player;

        ShowPanel(currentPanelIndex);
    }

    /// <summary>
    /// An index other than 0, 1 or 2 leaves every panel hidden and no tab highlighted.
    /// </summary>
    public void ShowPanel(int index)
    {
        // Clears all three panels and tab highlights before the chosen one is rebuilt.
        Hide();
        currentPanelIndex = index;

        // The restore-purchases button is deactivated on each tab switch, so it stays hidden even
        // though Init wires its click.
        ShowRestorePurchasesButton();

        switch (currentPanelIndex)
        {
            case 0: ShowVehiclesPanel(); break;
            case 1: ShowPowerUpsPanel(); break;
            case 2: ShowIAPItemsPanel(); break;
        }
    }

    public override void Hide()
    {
        vehiclesPanelController.Hide();
        powerUpsPanelController.Hide();
        iapItemsPanelController.Hide();

        vehiclesPanelButton.Show(false);
        powerUpsPanelButton.Show(false);
        iapItemsPanelButton.Show(false);
    }

    private void ShowPowerUpsPanel()
    {
        List<MarketItemData> items = new List<MarketItemData>();
        catalog.powerUps.ForEach(powerUp =>
        {
            // Power-ups are priced against coins: a price of 500 with exactly 500 coins counts as
            // Available.
            MarketItemData marketItemData = new MarketItemData((powerUp.price.value <= player.coins.value ? MarketItemType.Available : MarketItemType.TooExpensive), powerUp);

            // A level requirement overrides affordability; the description is written onto a copy
            // of the catalog item, so the catalog keeps its own for when the power-up unlocks.
            if (player.playerData.progressionData.PassedLevelsAmount < Config.Instance.rulesData.GetRulesPowerUpDataByID(powerUp.id).passedLevelsAmount)
            {
                marketItemData.type = MarketItemType.Locked;
                marketItemData.item = new CatalogItem(powerUp.itemClass, powerUp.id, powerUp.displayName, "Locked Til Level " + Config.Instance.rulesData.GetRulesPowerUpDataByID(powerUp.id).passedLevelsAmount) { price = powerUp.price };
            }

            items.Add(marketItemData);
        });

        // Sorted by the PowerUpID value named by each id; an id that names no PowerUpID member
        // makes Enum.Parse throw.
        powerUpsPanelController.Show(items.OrderBy(item => (PowerUpID)Enum.Parse(typeof(PowerUpID), item.item.id)).ToList());
        scrollRect.content = powerUpsPanelController.GetComponent<RectTransform>();

        powerUpsPanelButton.Show(true);
    }

    private void ShowIAPItemsPanel()
    {
        List<MarketItemData> items = new List<MarketItemData>();

        // Currency bundles come first, smallest bundled amount first, followed by the NoAds item
        // only while the player does not yet have it.
        catalog.iapItems.Where(item => item.type == IAPItemType.CurrencyBundle).ToList().OrderBy(item => item.bundledCurrency.value).ToList().ForEach(item =>
        {
            items.Add(new MarketItemData(MarketItemType.Available, item));
        });

        catalog.iapItems.Where(item => item.type == IAPItemType.NoAds).ToList().ForEach(noAds =>
        {
            if(!player.playerData.noAds)
                items.Add(new MarketItemData(MarketItemType.Available, noAds));
        });

        iapItemsPanelController.Show(items);
        scrollRect.content = iapItemsPanelController.GetComponent<RectTransform>(); 

        iapItemsPanelButton.Show(true);
    }

    private void ShowVehiclesPanel()
    {
        List<MarketItemData> items = new List<MarketItemData>();
        // This tab also lists the catalog's currency bundles, priced against coins, ahead of the
        // vehicles.
        catalog.currencyBundles.ForEach(item =>
        {
            items.Add(new MarketItemData((item.price.value <= player.coins.value ? MarketItemType.Available : MarketItemType.TooExpensive), item));
        });

        // Vehicles are priced against grims and sorted by price. Ownership is checked last so it
        // overrides cost: an owned 300-grim vehicle shows as InInventory even with 200 grims.
        catalog.vehicles.OrderBy(vehicle => vehicle.price.value).ToList().ForEach(vehicle =>
        {
            MarketItemType marketItemType = MarketItemType.Available;

            if (vehicle.price.value > player.grims.value)
                marketItemType = MarketItemType.TooExpensive;

            if (player.inventory.HasVehicle(vehicle.id))
                marketItemType = MarketItemType.InInventory;

            MarketItemData marketItemData = new MarketItemData(marketItemType, vehicle);
            items.Add(marketItemData);
        });

        vehiclesPanelController.Show(items);
        scrollRect.content = vehiclesPanelController.GetComponent<RectTransform>();

        vehiclesPanelButton.Show(true);
    }

    private void ShowRestorePurchasesButton()
    {
        restorePurchasesButton.gameObject.SetActive(false);
    }
}
