using System;
using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The vehicle prefabs: a display model per vehicle for the garage, the player's vehicles for the
    /// levels and the rival.
    /// </summary>
    public static class Vehicles
    {
        public static void Fill(GarageController garage, LevelController level)
        {
            VehicleID[] ids = Enum.GetValues(typeof(VehicleID)).Cast<VehicleID>().ToArray();
            Wiring.Set(garage, "vehiclePrefabs", ids.Select(id => GameObject.CreatePrefab(id.ToString())).ToList());
            Wiring.Set(level.vehiclesController, "vehiclesPrefabs", ids.Select(id => Vehicle(id).gameObject).ToList());
            Wiring.Set(level.aiVehiclesController, "vehiclePrefab", Rival().gameObject);
        }

        private static VehicleController Vehicle(VehicleID id)
        {
            VehicleController vehicle = Wiring.Prefab<VehicleController>(id.ToString());
            vehicle.id = id;
            return vehicle;
        }

        private static AIVehicleController Rival()
        {
            return Wiring.Prefab<AIVehicleController>("Rival");
        }
    }
}
