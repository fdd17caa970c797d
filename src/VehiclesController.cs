/*
 * Keeps one instance per vehicle ID and makes one of them current. SetVehicle disables every
 * cached vehicle, then reuses the matching one or instantiates its prefab under this object and
 * initializes it. The chosen vehicle is left disabled until a caller moves it to another state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VehiclesController : BaseMonoBehaviour
{
    private const int maximumPerLine = 5;

    [SerializeField]
    private List<GameObject> vehiclesPrefabs;
    /// <summary>
    /// Valid only after SetVehicle has run; before that the current controller is null.
    /// </summary>
    public VehicleID CurrentVehicleID { get { return currentVehicleController.id; } }
    public VehicleController CurrentVehicleController { get { return currentVehicleController; } }
    private List<VehicleController> vehicleControllers = new List<VehicleController>();
    private VehicleController currentVehicleController;

    public void SetVehicle(VehicleID vehicleID)
    {
        currentVehicleController = InstantiateVehicle(vehicleID);
    }

    public void DisableVehicles()
    {
        if (vehicleControllers.Any())
        {
            vehicleControllers.ForEach(delegate (VehicleController controller)
            {
                controller.ToDisableState();
            });
        }
    }

    VehicleController InstantiateVehicle(VehicleID vehicleID)
    {
        DisableVehicles();

        var vehicleInstance = vehicleControllers.FirstOrDefault(controller => controller.id == vehicleID);

        if (vehicleInstance == null)
        {
            // The prefab list is indexed by the ID's integer value, so an ID of 2 loads
            // vehiclesPrefabs[2].
            vehicleInstance = Instantiate(vehiclesPrefabs[(int)vehicleID], transform).GetComponent<VehicleController>();
            vehicleInstance.Init();
            vehicleControllers.Add(vehicleInstance);
        }

        return vehicleInstance;
    }
}
