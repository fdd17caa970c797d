/*
 * Keeps one hidden instance of each vehicle prefab under the garage and shows one at a time,
 * indexed by the VehicleID value, so the prefab list must follow the VehicleID order.
 */
using System.Collections.Generic;
using UnityEngine;

public class GarageController : BaseMonoBehaviour
{
    [SerializeField] private List<GameObject> vehiclePrefabs;

    private List<GameObject> vehicles = new List<GameObject>();
    private VehicleID currentVehicleID;

    public GameObject CurrentVehicle => vehicles[(int)currentVehicleID];

    public override void Init()
    {
        base.Init();

        vehiclePrefabs.ForEach(prefab =>
        {
            InstantiateVehicle(prefab);
        });
    }

    public void Show(VehicleID vehicleID)
    {
        if (!gameObject.activeInHierarchy)
        {
            Show();
        }

        ShowCurrentVehicle(vehicleID);
    }

    private void InstantiateVehicle(GameObject prefab)
    {
        GameObject vehicle = Instantiate(prefab, transform);

        vehicle.SetActive(false);

        vehicles.Add(vehicle);
    }

    private void ShowCurrentVehicle(VehicleID vehicleID)
    {
        // Hides the previously shown vehicle, which is the one at index zero before any switch,
        // then shows the new one.
        vehicles[(int)currentVehicleID].SetActive(false);

        currentVehicleID = vehicleID;

        vehicles[(int)currentVehicleID].SetActive(true);
    }
}
