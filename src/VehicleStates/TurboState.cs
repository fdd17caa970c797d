/*
 * Turbo power-up: for the configured time the speed cap and the gas input are both multiplied by
 * the turbo ratio, then the timer returns to the previous state.
 */
using UnityEngine;

namespace VehicleStates
{
    public class TurboState : ActiveState
    {
        private float initialRealMaxSpeed;

        public override void Enter()
        {
            base.Enter();

            StartCoroutine(TimerRoutine(Config.Instance.rulesData.turboData.time));

            initialRealMaxSpeed = vehicleMovementBehaviour.realMaxSpeed;
            vehicleMovementBehaviour.realMaxSpeed = initialRealMaxSpeed * Config.Instance.rulesData.turboData.ratio;
            turbo.Show();
        }

        public override void Exit()
        {
            base.Exit();
            // Stopping the timer keeps an early exit from later calling ToPreviousState out of
            // turn.
            StopAllCoroutines();
            vehicleController.InvokePowerUpEffectEndEvent();
            vehicleMovementBehaviour.realMaxSpeed = initialRealMaxSpeed;
            turbo.Hide();
        }

        protected override void SetInput()
        {
            // A ratio of 2 gives gas 2 instead of 1 when not braking.
            InputSystem.Instance.inputData.gas = InputSystem.Instance.inputData.brake > 0.1f ? 0.0f : (1.0f * Config.Instance.rulesData.turboData.ratio);
            vehicleMovementBehaviour.SetInput(InputSystem.Instance.inputData);
        }
    }
}
