/*
 * The normal driving state that the power-up states build on. Enter undoes DisableState and
 * IdleState by reactivating the object, clearing kinematic and turning the renderers on, and Play
 * feeds automatic gas input.
 */
using UnityEngine;

namespace VehicleStates
{
    public class ActiveState : BaseState
    {
        public override void Enter()
        {
            base.Enter();

            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }

            if (rb.isKinematic)
            {
                rb.isKinematic = false;
            }

            rends.SetActive(true);
        }

        public override void Exit()
        {
            base.Exit();
        }

        public override void Play()
        {
            SetInput();
        }
    }
}
