using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CollisionLayer = Enums.CollisionLayer;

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
            UnityEngine.Object.DestroyImmediate(level.aiVehiclesController.transform.Find("vehiclePrefab").gameObject);
            Wiring.Set(level.aiVehiclesController, "vehiclePrefab", Rival().gameObject);
        }

        /// <summary>
        /// The player's car: main collider on the player layer, pick-up collider on the pick-up
        /// layer, dust behind the rear wheels and the power-up parts saved hidden.
        /// </summary>
        private static VehicleController Vehicle(VehicleID id)
        {
            VehicleController vehicle = Wiring.Prefab<VehicleController>(id.ToString());
            vehicle.id = id;
            Body(vehicle.gameObject, CollisionLayer.Player);
            vehicle.gameObject.AddComponent<Collider>();
            Collider pickUp = Wiring.Make<Collider>("pickUpCollider", vehicle.transform);
            pickUp.isTrigger = true;
            pickUp.gameObject.layer = (int)CollisionLayer.PickUp;

            VehicleMovementBehaviour movement = vehicle.GetComponent<VehicleMovementBehaviour>();
            foreach (Transform wheel in new[] { movement.rearLeftWheelTransform, movement.rearRightWheelTransform })
            {
                // A puff of dust switches itself off when played out, so the pool reuses it.
                ParticleSystem puff = Wiring.Prefab<ParticleSystem>("dustPSPrefab");
                ParticleSystem.MainModule main = puff.main;
                main.duration = 0.5f;
                main.stopAction = ParticleSystemStopAction.Disable;
                Wiring.Set(Wiring.Make<DustParticleController>("dust", wheel), "dustPSPrefab", puff.gameObject);
            }
            foreach (BaseMonoBehaviour part in new BaseMonoBehaviour[] { vehicle.turbo, vehicle.invincible, vehicle.shield, vehicle.bomb })
            {
                part.gameObject.SetActive(false);
            }
            vehicle.bomb.transform.Find("tribalImageMask").GetComponent<RectTransform>().sizeDelta = new Vector2(60f, 60f);
            ParticleSystem.MainModule explosion = vehicle.bomb.transform.Find("explosionPS").GetComponent<ParticleSystem>().main;
            explosion.duration = 1.5f;
            return vehicle;
        }

        /// <summary>The rival: on the enemy layer with its main collider, its own audio source, gear data as the inspector holds it.</summary>
        private static AIVehicleController Rival()
        {
            AIVehicleController rival = Wiring.Prefab<AIVehicleController>("Rival");
            Body(rival.gameObject, CollisionLayer.Enemy);
            rival.transform.Find("mainCollider").gameObject.layer = (int)CollisionLayer.Enemy;
            AudioSourceController audio = Wiring.Add<AudioSourceController>(rival.gameObject);
            Wiring.Set(audio, "audioClips", new List<AudioClip> { new AudioClip { name = "OnVehicleCollision" }, new AudioClip { name = "OnVehicleDisable" } });
            VehicleMovementBehaviour movement = rival.GetComponent<VehicleMovementBehaviour>();
            movement.AIController = true;
            movement.Init(movement.rb);
            return rival;
        }

        /// <summary>A body on its layer: the root's rigidbody drives the movement, which has four wheels.</summary>
        private static void Body(GameObject go, CollisionLayer layer)
        {
            go.layer = (int)layer;
            VehicleMovementBehaviour movement = go.GetComponent<VehicleMovementBehaviour>();
            UnityEngine.Object.DestroyImmediate(movement.rb.gameObject);
            movement.rb = go.GetComponent<Rigidbody>();
            movement.allWheelColliders = new List<VehicleWheelBehaviour>
            {
                movement.frontLeftWheelCollider, movement.frontRightWheelCollider, movement.rearLeftWheelCollider, movement.rearRightWheelCollider
            };
        }
    }
}
