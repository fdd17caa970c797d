/*
 * Shield power-up: the vehicle collides only through triggers while the shield is up. The first
 * enemy contact starts a blink of the shield graphic every 0.2 s for the safe mode time, after
 * which the state goes to ActiveState. Nothing here times the shield out before a contact.
 */
using System.Collections;
using UnityEngine;

namespace VehicleStates
{
    public class ShieldState : ActiveState
    {
        private const float ANIMATION_TIME = 0.2f;

        public override void Enter()
        {
            base.Enter();

            shield.Show(delegate
            {
                // Each further contact starts another blink routine; the first to finish changes
                // state, and Exit's StopAllCoroutines cancels the rest.
                StartCoroutine(ShieldSafeState());
            });

            vehicleCollisionBehaviour.colliderMode = ColliderMode.OnlyTriggers;
        }

        public override void Exit()
        {
            base.Exit();
            vehicleController.InvokePowerUpEffectEndEvent();
            vehicleCollisionBehaviour.colliderMode = ColliderMode.All;
            StopAllCoroutines();
            shield.Hide();
        }

        IEnumerator ShieldSafeState()
        {
            float initialTime = Time.time;

            while (initialTime + Config.Instance.rulesData.vehicleSafeModeTime > Time.time)
            {
                shield.ToggleTribal();
                yield return new WaitForSeconds(ANIMATION_TIME);
            }

            vehicleController.ToActiveState();
        }
    }
}
