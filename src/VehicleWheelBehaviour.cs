using UnityEngine;

/// <summary>
/// Wraps a wheel collider with the readings the vehicle's movement needs.
/// </summary>
public class VehicleWheelBehaviour : MonoBehaviour
{
    [SerializeField] private WheelCollider wheelCollider;

    /// <summary>
    /// Written by the traction helper each physics step: 1 keeps the wheel's sideways grip, lower
    /// values soften it.
    /// </summary>
    public float tractionHelpedSidewaysStiffness = 1f;

    private float sidewaysStiffness;

    public WheelCollider WheelCollider { get { return wheelCollider; } }

    public float rpm { get { return wheelCollider.rpm; } }

    public float steerAngle { get { return wheelCollider.steerAngle; } }

    /// <summary>
    /// The wheel's rim speed in km/h: rpm times the circumference gives metres a minute.
    /// </summary>
    public float wheelRPMToSpeed { get { return wheelCollider.rpm * wheelCollider.radius * 2f * Mathf.PI * 60f / 1000f; } }

    private void Awake()
    {
        sidewaysStiffness = wheelCollider.sidewaysFriction.stiffness;
    }

    private void FixedUpdate()
    {
        WheelFrictionCurve sidewaysFriction = wheelCollider.sidewaysFriction;
        sidewaysFriction.stiffness = sidewaysStiffness * tractionHelpedSidewaysStiffness;
        wheelCollider.sidewaysFriction = sidewaysFriction;
    }
}
