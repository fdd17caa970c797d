/*
 * Parks the vehicle: reactivates it, zeroes its linear and angular motion and makes it kinematic.
 */
using UnityEngine;

namespace VehicleStates
{
    public class IdleState : BaseState
    {
        public override void Enter()
        {
            base.Enter();

            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }

            rb.velocity = new Vector3(0.0f, 0.0f, 0.0f);
            rb.angularVelocity = new Vector3(0.0f, 0.0f, 0.0f);
            rb.isKinematic = true;
            // Cycling the active flag runs OnDisable and OnEnable on the object's components and
            // stops their running coroutines.
            gameObject.SetActive(false);
            gameObject.SetActive(true);
        }
    }
}
