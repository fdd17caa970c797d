using UnityEngine;
using UnityEngine.UI;

public class VehiclePurchasePanelController : BaseMonoBehaviour
{
    [SerializeField] private Text priceText;
    [SerializeField] private Button buyVehicleButton;

    private CatalogItem vehicle;

    public delegate void BuyVehicleButtonClickEventHandler(CatalogItem vehicle);
    public static event BuyVehicleButtonClickEventHandler BuyVehicleButtonClickEvent = delegate {};

    /// <summary>
    /// Stores the vehicle so a later press reports the one shown most recently.
    /// </summary>
    public void Show(Currency grims, CatalogItem vehicle)
    {
        base.Show();

        this.vehicle = vehicle;

        priceText.text = vehicle.price.value.ToString();

        // Removing first keeps exactly one listener even though Show runs once per vehicle shown.
        buyVehicleButton.onClick.RemoveListener(InvokeBuyVehicleButtonClick);
        buyVehicleButton.onClick.AddListener(InvokeBuyVehicleButtonClick);

        // Buying needs at least the full price in grims; equal is enough, e.g. price 500 with 500
        // grims enables the button.
        buyVehicleButton.interactable = vehicle.price.value <= grims.value;
    }

    public void InvokeBuyVehicleButtonClick()
    {
        BuyVehicleButtonClickEvent(vehicle);
    }
}
