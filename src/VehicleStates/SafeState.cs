/*
 * Respawn protection: the vehicle keeps driving with trigger-only collisions while its renderers
 * blink every 0.1 s for the configured safe mode time, after which it goes to ActiveState.
 */
using System.Collections;
using UnityEngine;

namespace VehicleStates
{
    public class SafeState : BaseState
    {
        private const float ANIMATION_TIME = 0.1f;

        public override void Enter()
        {
            base.Enter();

            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }

            rb.isKinematic = false;
            vehicleCollisionBehaviour.colliderMode = ColliderMode.OnlyTriggers;
            StartCoroutine(EnableSafeMode());
        }

        public override void Exit()
        {
            base.Exit();
            vehicleCollisionBehaviour.colliderMode = ColliderMode.All;
            StopAllCoroutines();
            // The coroutine is stopped first so it cannot flip the renderers again, then every
            // renderer is forced on so an exit mid-blink does not leave the vehicle hidden.
            rends.ForEach(delegate (Renderer rend)
            {
                rend.enabled = true;
            });
        }

        public override void Play()
        {
            SetInput();
        }

        IEnumerator EnableSafeMode()
        {
            float initialTime = Time.time;

            while (initialTime + Config.Instance.rulesData.vehicleSafeModeTime > Time.time)
            {
                // Flips using the first renderer as the reference, so rends must not be empty.
                rends.SetActive(!rends[0].enabled);
                yield return new WaitForSeconds(ANIMATION_TIME);
            }

            vehicleController.ToActiveState();
        }
    }
}
