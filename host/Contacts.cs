using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CollisionLayer = Enums.CollisionLayer;

namespace Host
{
    /// <summary>
    /// Stands in for the physics engine's contacts: `touch NAME` makes the player's vehicle and the
    /// world object NAME meet, each side getting the callbacks it expects. The vehicle drives onto
    /// a still object, the rivals chasing it keeping their places behind it; a rival drives into
    /// the vehicle and their meeting is a collision. A still object meets the vehicle's pick-up
    /// collider when it is a collectable, else its main collider.
    /// </summary>
    public static class Contacts
    {
        public static void Touch(string name)
        {
            VehicleController vehicle = LevelController.Instance != null ? LevelController.Instance.vehiclesController.CurrentVehicleController : null;
            if (vehicle == null || !vehicle.gameObject.activeInHierarchy)
            {
                Console.WriteLine("No vehicle on the road");
                return;
            }
            string[] parts = name.Split('/');
            List<Collider> colliders = Touchable().ToList();
            Collider other = colliders.FirstOrDefault(c => Named(c) == parts[parts.Length - 1]
                && (parts.Length == 1 || Above(c.transform).Any(a => a.name == parts[0])));
            // Between a rival's knock-out and the next one's arrival, the next rival to come is the one that hits.
            for (float waited = 0f; other == null && name == "Rival" && waited < 3f; waited += Commands.FrameTime)
            {
                Commands.Wait(Commands.FrameTime);
                colliders = Touchable().ToList();
                other = colliders.FirstOrDefault(c => Named(c) == name);
            }
            if (other == null)
            {
                Console.WriteLine("No world object " + name + "; within reach: " + string.Join(", ", colliders.Select(Named).Distinct()));
                return;
            }
            Collider main = vehicle.GetComponent<Collider>();
            if (other.gameObject.layer == (int)CollisionLayer.Enemy)
            {
                Transform rival = other.GetComponentInParent<AIVehicleBehaviour>().transform;
                rival.position = vehicle.transform.position;
                Send(other.gameObject, "OnCollisionEnter", new Collision(main));
                vehicle.gameObject.SendMessage("OnCollisionEnter", new Collision(other));
                foreach (PowerUpShieldController shield in vehicle.GetComponentsInChildren<PowerUpShieldController>())
                {
                    shield.gameObject.SendMessage("OnTriggerEnter", other);
                }
                return;
            }
            // A dead zone lies under the whole world: the car falls into it where it is.
            Vector3 shift = other.CompareTag(TagType.DeadZone.ToString()) ? Vector3.zero : other.transform.position - vehicle.transform.position;
            vehicle.transform.position += shift;
            foreach (AIVehicleBehaviour chaser in Commands.Active<AIVehicleBehaviour>())
            {
                chaser.transform.position += shift;
            }
            Collider own = other.gameObject.layer == 8 ? vehicle.transform.Find("pickUpCollider").GetComponent<Collider>() : main;
            Send(other.gameObject, "OnTriggerEnter", own);
            vehicle.gameObject.SendMessage("OnTriggerEnter", other);
        }

        /// <summary>The enabled colliders of the active objects in the scenes, but the vehicle's own and the wheels.</summary>
        private static IEnumerable<Collider> Touchable()
        {
            return Commands.Active<Collider>().Where(c => !(c is WheelCollider) && c.GetComponentInParent<VehicleController>() == null);
        }

        /// <summary>The object a collider belongs to, as typed: its nearest capitalised object, without "(Clone)".</summary>
        private static string Named(Collider c)
        {
            Transform t = c.transform;
            while (t.parent != null && !char.IsUpper(t.name[0]))
            {
                t = t.parent;
            }
            return t.name.Replace("(Clone)", "");
        }

        private static IEnumerable<Transform> Above(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                yield return t;
            }
        }

        /// <summary>A collider's messages go to its object, or to its parent when the object holds no script (a model part).</summary>
        private static void Send(GameObject go, string message, object value)
        {
            GameObject target = go.GetComponent<MonoBehaviour>() == null && go.transform.parent != null ? go.transform.parent.gameObject : go;
            target.SendMessage(message, value);
        }
    }
}
