/*
 * Shows a vehicle's price and raises a static buy event carrying the vehicle most recently passed
 * to Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class VehiclePurchasePanelController : BaseMonoBehaviour
{
    [SerializeField] private Text priceText;
    [SerializeField] private Button buyVehicleButton;

    private CatalogItem vehicle;

    public delegate void BuyVehicleButtonClickEventHandler(CatalogItem vehicle);
    public static event BuyVehicleButtonClickEventHandler BuyVehicleButtonClickEvent = delegate {};

    public void Show(Currency grims, CatalogItem vehicle)
    {
        base.Show();

        this.vehicle = vehicle;

        priceText.text = vehicle.price.value.ToString();

        // Removing the listener before adding it keeps exactly one listener however often Show
        // runs, so each click raises the event once.
        buyVehicleButton.onClick.RemoveListener(InvokeBuyVehicleButtonClick);
        buyVehicleButton.onClick.AddListener(InvokeBuyVehicleButtonClick);
    }

    public void InvokeBuyVehicleButtonClick()
    {
        BuyVehicleButtonClickEvent(vehicle);
    }
}
