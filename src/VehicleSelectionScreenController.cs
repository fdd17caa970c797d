/*
 * Runs the vehicle selection screen. Init sets up the four child panels and routes the screen's
 * buttons to static events; the coins, grims and market buttons all raise the market event. Show
 * stores the player's currencies for the per-frame text refresh and shows the chosen vehicle's
 * stats. It then shows the selection panel if the player owns the vehicle, or the purchase panel
 * if not. The previous and next buttons only raise events, so other code picks the vehicle and
 * calls Show again.
 */
using UnityEngine;
using UnityEngine.UI;

public class VehicleSelectionScreenController : BaseMonoBehaviour
{
    [Header("VehicleSelectionScreenController.Panels")]
    [SerializeField] private VehicleStatsPanelController vehicleStatsPanelController = null;
    [SerializeField] private VehicleSelectionPanelController vehicleSelectionPanelController = null;
    [SerializeField] private VehiclePurchasePanelController vehiclePurchasePanelController = null;
    [SerializeField] private NoCoinsPanelController noCoinsPanelController = null;

    [Header("VehicleSelectionScreenController.UI")]
    [SerializeField] private Button returnButton = null;
    [SerializeField] private Button coinsButton = null;
    [SerializeField] private Button grimsButton = null;
    [SerializeField] private Button marketButton = null;
    [SerializeField] private Button settingsButton = null;
    [SerializeField] private Button previousVehicleButton = null;
    [SerializeField] private Button nextVehicleButton = null;
    [SerializeField] private Text coinsAmountText = null;
    [SerializeField] private Text grimsAmountText = null;

    private Currency coins;
    private Currency grims;

    public delegate void MarketButtonClickEventHandler();
    public static event MarketButtonClickEventHandler MarketButtonClickEvent = delegate {};

    public delegate void SettingsButtonClickEventHandler();
    public static event SettingsButtonClickEventHandler SettingsButtonClickEvent = delegate {};

    public delegate void ReturnButtonClickEventHandler();
    public static event ReturnButtonClickEventHandler ReturnButtonClickEvent = delegate {};

    public delegate void PreviousVehicleButtonClickEventHandler();
    public static event PreviousVehicleButtonClickEventHandler PreviousVehicleButtonClickEvent = delegate {};
    
    public delegate void NextVehicleButtonClickEventHandler();
    public static event NextVehicleButtonClickEventHandler NextVehicleButtonClickEvent = delegate {};

    /// <summary>
    /// Coins and grims stay null until the first Show and are read every frame, so changes to the
    /// player's values appear without another Show. The n0 format groups thousands and drops
    /// decimals.
    /// </summary>
    private void Update()
    {
        if(coins != null) coinsAmountText.text = string.Format("{0:n0}", coins.value);
        if(grims != null) grimsAmountText.text = grims.value.ToString();
    }

    public override void Init()
    {
        base.Init();

        vehicleSelectionPanelController.Init();
        vehiclePurchasePanelController.Init();
        vehicleStatsPanelController.Init();
        noCoinsPanelController.Init();

        coinsButton.onClick.AddListener(() => { MarketButtonClickEvent();});
        grimsButton.onClick.AddListener(() => { MarketButtonClickEvent();});
        settingsButton.onClick.AddListener(() => { SettingsButtonClickEvent();});
        marketButton.onClick.AddListener(() => { MarketButtonClickEvent();});
        returnButton.onClick.AddListener(() => { ReturnButtonClickEvent();});
        previousVehicleButton.onClick.AddListener(() => { PreviousVehicleButtonClickEvent(); });
        nextVehicleButton.onClick.AddListener(() => { NextVehicleButtonClickEvent(); });
    }

    public void Show(VehicleID vehicleID, Catalog catalog, Player player)
    {
        // The base Show runs only when the screen isn't active in the hierarchy, so calls made
        // while it is already open, such as stepping between vehicles, skip it.
        if(!this.gameObject.activeInHierarchy) base.Show();

        coins = player.coins;
        grims = player.grims;

        ShowVehiclePanel(vehicleID, catalog, player);
    }

    public void ShowNoCoinsPanel()
    {
        // This uses the purchase panel's parameterless base Show, which leaves its price text and
        // stored vehicle as set by the last Show call that had arguments.
        vehiclePurchasePanelController.Show();
        noCoinsPanelController.Show();
    }

    private void ShowVehiclePanel(VehicleID vehicleID, Catalog catalog, Player player)
    {
        CatalogItem catalogItem = catalog.GetVehicleByID(vehicleID);

        vehicleStatsPanelController.Show(catalogItem);

        // Ownership is decided by looking up the vehicle's id as a string in the player's
        // inventory; a non-null result counts as owned.
        if(player.inventory.GetVehicleByID(vehicleID.ToString()) != null)
        {
            vehicleSelectionPanelController.Show();
            vehiclePurchasePanelController.Hide();
        }
        else
        {
            vehiclePurchasePanelController.Show(player.grims, catalog.GetVehicleByID(vehicleID));
            vehicleSelectionPanelController.Hide();
        }
    }
}
