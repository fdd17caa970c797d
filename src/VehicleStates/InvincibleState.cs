/*
 * Invincibility power-up: for the configured time the vehicle collides only through triggers,
 * drives with a raised speed cap and shows the invincibility model in place of the chassis. Near
 * the end the two blink in turn. The state then goes to ActiveState, and Exit restores the
 * collider mode, speed cap and visuals.
 */
using System.Collections;
using UnityEngine;

namespace VehicleStates
{
    public class InvincibleState : ActiveState
    {
        private const float ANIMATION_TIME = 0.1f;

        private float initialRealMaxSpeed;

        public override void Enter()
        {
            base.Enter();
            vehicleCollisionBehaviour.colliderMode = ColliderMode.OnlyTriggers;

            StartCoroutine(InvincibilityRoutine());

            invincible.Show();

            chassisRend.enabled = false;

            // The cap in force on entry is kept so Exit can restore it; a ratio of 1.5 turns a cap
            // of 20 into 30.
            initialRealMaxSpeed = vehicleMovementBehaviour.realMaxSpeed;
            vehicleMovementBehaviour.realMaxSpeed = initialRealMaxSpeed * Config.Instance.rulesData.invincibilityData.ratio;
        }

        public override void Exit()
        {
            base.Exit();
            vehicleController.InvokePowerUpEffectEndEvent();
            vehicleCollisionBehaviour.colliderMode = ColliderMode.All;
            vehicleMovementBehaviour.realMaxSpeed = initialRealMaxSpeed;
            invincible.Hide();
            chassisRend.enabled = true;
        }

        protected override void SetInput()
        {
            // Gas becomes the ratio rather than 1, e.g. 1.5, unless braking exceeds 0.1.
            InputSystem.Instance.inputData.gas = InputSystem.Instance.inputData.brake > 0.1f ? 0.0f : (1.0f * Config.Instance.rulesData.invincibilityData.ratio);
            vehicleMovementBehaviour.SetInput(InputSystem.Instance.inputData);
        }

        private IEnumerator InvincibilityRoutine()
        {
            float initialTime = Time.time;
            RulesPowerUpData invincibilityData = Config.Instance.rulesData.GetRulesPowerUpDataByID(PowerUpID.Invincibility.ToString());

            // With a time of 8 and a safe mode time of 2, the model stays steady for 6 s. For the
            // last 2 s the chassis and model swap visibility every 0.1 s, and since they start
            // opposite they stay opposite.
            while (initialTime + invincibilityData.time - Config.Instance.rulesData.vehicleSafeModeTime > Time.time)
            {
                yield return new WaitForSeconds(ANIMATION_TIME);
            }

            while (initialTime + invincibilityData.time > Time.time)
            {
                chassisRend.enabled = !chassisRend.enabled;
                invincible.ToggleModel();
                yield return new WaitForSeconds(ANIMATION_TIME);
            }

            rends.SetActive(true);

            vehicleController.ToActiveState();
        }
    }
}
