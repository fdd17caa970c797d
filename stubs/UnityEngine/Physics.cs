// Stand-in for the Unity engine (UnityEngine): physics types that hold their values; nothing is simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    [Serializable]
    public struct LayerMask
    {
        [SerializeField] private int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int value) { return new LayerMask { m_Mask = value }; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int AllLayers = -1;
        public const int DefaultRaycastLayers = -5;

        /// <summary>Enabled colliders of active objects whose position lies within the radius; colliders have no extent here.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (collider.enabled && (layerMask & (1 << collider.gameObject.layer)) != 0
                    && (collider.transform.position - position).sqrMagnitude <= radius * radius)
                    result.Add(collider);
            }
            return result.ToArray();
        }

        /// <summary>No collider has a shape to hit, so a ray hits nothing.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;

        /// <summary>A collider has no extent here, so its closest point is its position.</summary>
        public Vector3 ClosestPoint(Vector3 position) { return transform.position; }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    /// <summary>What one side of a contact is told, made by the host from the other side's collider.</summary>
    public class Collision
    {
        public Collision(Collider other)
        {
            collider = other;
            contacts = new[] { new ContactPoint { point = other.transform.position } };
        }

        public Collider collider { get; private set; }
        public ContactPoint[] contacts { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    /// <summary>Holds the body's values; forces are not applied, as there is no physics step.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7f;
        public bool isKinematic;
        public Vector3 centerOfMass;

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { }
    }

    [Serializable]
    public struct WheelFrictionCurve
    {
        public float extremumSlip;
        public float extremumValue;
        public float asymptoteSlip;
        public float asymptoteValue;
        public float stiffness;
    }

    public struct WheelHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float sidewaysSlip;
    }

    /// <summary>A wheel that holds its torques and angle; it never touches ground and never turns.</summary>
    public class WheelCollider : Collider
    {
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;
        public float radius = 0.5f;
        public float suspensionDistance = 0.3f;
        public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { extremumSlip = 0.2f, extremumValue = 1f, asymptoteSlip = 0.5f, asymptoteValue = 0.75f, stiffness = 1f };

        public float rpm { get { return 0f; } }

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = default(WheelHit);
            return false;
        }
    }
}
