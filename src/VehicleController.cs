/*
 * Acts as the front end of one vehicle's state machine. Init gathers the rigidbody, renderers and
 * behaviours, sets up movement and each power-up controller, and leaves the vehicle in
 * DisableState. Each To...State method switches to one VehicleStates class, some after teleporting
 * the vehicle. The states read the fields cached here and raise the shared power-up end event when
 * an effect finishes.
 */
using System.Linq;
using UnityEngine;

public class VehicleController : StateMachine
{
    public delegate void PowerUpEndEventHandler();
    /// <summary>
    /// Static, so one subscription hears every vehicle; the empty default delegate keeps the
    /// invocation from ever hitting null.
    /// </summary>
    public static event PowerUpEndEventHandler PowerUpEndEvent = delegate { };

    [Header("Data")]
    public VehicleID id;

    [Header("Components")]
    public Renderer chassisRend;
    [HideInInspector]
    public Rigidbody rb;
    [HideInInspector]
    public System.Collections.Generic.List<Renderer> rends;
    [HideInInspector]
    public VehicleMovementBehaviour vehicleMovementBehaviour;
    [HideInInspector]
    public VehicleCollisionBehaviour vehicleCollisionBehaviour;

    [Header("Power Ups")]
    public BaseMonoBehaviour turbo;
    public PowerUpInvincibleController invincible;
    public PowerUpShieldController shield;
    public PowerUpBombController bomb;


    public void Init()
    {
        rb = GetComponent<Rigidbody>();
        rends = GetComponentsInChildren<Renderer>().ToList();

        vehicleMovementBehaviour = GetComponent<VehicleMovementBehaviour>();
        vehicleCollisionBehaviour = GetComponent<VehicleCollisionBehaviour>();
        // The rigidbody must be fetched before this call, which receives it.
        vehicleMovementBehaviour.Init(rb);

        turbo.Init();
        invincible.Init();
        shield.Init();
        bomb.Init();

        // A newly initialized vehicle starts disabled, so its owner must move it to another state
        // to show it.
        ToDisableState();
    }

    public void ToIdleState()
    {
        ChangeState<VehicleStates.IdleState>();
    }

    /// <summary>
    /// Moves first so the vehicle is already at the point when idle stops and freezes it there.
    /// </summary>
    public void ToIdleState(Transform point)
    {
        MoveTo(point);
        ToIdleState();
    }

    public void ToIdleState(Pose pose)
    {
        MoveTo(pose);
        ToIdleState();
    }

    public void ToSafeState()
    {
        ChangeState<VehicleStates.SafeState>();
    }

    public void ToDisableState()
    {
        ChangeState<VehicleStates.DisableState>();
    }

    public void ToActiveState()
    {
        ChangeState<VehicleStates.ActiveState>();
    }

    public void ToActiveState(Transform point)
    {
        MoveTo(point);
        ToActiveState();
    }

    public void ToTurboState()
    {
        ChangeState<VehicleStates.TurboState>();
    }

    public void ToShieldState()
    {
        ChangeState<VehicleStates.ShieldState>();
    }

    public void ToBombState()
    {
        ChangeState<VehicleStates.BombState>();
    }

    public void ToInvincibleState()
    {
        ChangeState<VehicleStates.InvincibleState>();
    }

    public void InvokePowerUpEffectEndEvent()
    {
        PowerUpEndEvent();
    }

    #region AuxMethods
    private void MoveTo(Transform point)
    {
        transform.position = point.position;
        transform.rotation = point.rotation;
    }

    private void MoveTo(Pose pose)
    {
        transform.position = pose.position;
        // The pose's rotation is read as Euler angles in degrees.
        transform.rotation = Quaternion.Euler(pose.rotation);
    }
    #endregion
}
