/*
 * Shared base for vehicle states. Awake copies references from the VehicleController on the same
 * object. Subclasses use these with the automatic input rule and a timed return to the previous
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VehicleStates
{
    public class BaseState : State
    {
        protected VehicleController vehicleController;
        protected Rigidbody rb;
        protected Renderer chassisRend;
        protected List<Renderer> rends;

        protected VehicleMovementBehaviour vehicleMovementBehaviour;
        protected VehicleCollisionBehaviour vehicleCollisionBehaviour;

        protected BaseMonoBehaviour turbo;
        protected PowerUpInvincibleController invincible;
        protected PowerUpShieldController shield;
        protected PowerUpBombController bomb;

        /// <summary>
        /// These are copies taken at Awake, so the controller's Init must already have set rb,
        /// rends and the behaviours when this state component awakes.
        /// </summary>
        void Awake()
        {
            vehicleController = GetComponent<VehicleController>();
            rb = vehicleController.rb;
            chassisRend = vehicleController.chassisRend;
            rends = vehicleController.rends;

            vehicleMovementBehaviour = vehicleController.vehicleMovementBehaviour;
            vehicleCollisionBehaviour = vehicleController.vehicleCollisionBehaviour;

            turbo = vehicleController.turbo;
            invincible = vehicleController.invincible;
            shield = vehicleController.shield;
            bomb = vehicleController.bomb;
        }

        public override void Enter()
        {
            base.Enter();
        }

        public override void Exit()
        {
            base.Exit();
        }

        protected virtual void SetInput()
        {
            // Gas is full unless braking exceeds 0.1: brake 0.05 gives gas 1, while brake 0.5
            // gives 0. The value is written into the shared input data before being passed on.
            InputSystem.Instance.inputData.gas = InputSystem.Instance.inputData.brake > 0.1f ? 0 : 1;
            vehicleMovementBehaviour.SetInput(InputSystem.Instance.inputData);
        }

        protected virtual IEnumerator TimerRoutine(float stateTime)
        {
            float initialTime = Time.time;

            // Checked every 0.1 s, so the return can come up to about 0.1 s after stateTime runs
            // out; for stateTime 5 it happens at the first check past 5 s.
            while (initialTime + stateTime > Time.time)
            {
                yield return new WaitForSeconds(0.1f);
            }

            vehicleController.ToPreviousState();
        }
    }
}
