/*
 * Shows a catalog item's name and the vehicle thumbnail looked up by its id, calling the base Show
 * only when the panel isn't already active in the hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;

public class VehicleStatsPanelController : BaseMonoBehaviour
{
    [SerializeField] private Text nameText;
    [SerializeField] private Image thumbImage;

    public void Show(CatalogItem catalogItem)
    {
        if(!this.gameObject.activeInHierarchy) base.Show();

        nameText.text = catalogItem.displayName;
        thumbImage.sprite = ResourcesSystem.Instance.GetVehicleThumbByID(catalogItem.id);
    }
}
