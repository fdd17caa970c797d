/*
 * Hides the vehicle by deactivating its GameObject; the Active, Idle and Safe states reactivate it
 * on entry.
 */
using UnityEngine;

namespace VehicleStates
{
    public class DisableState : BaseState
    {
        public override void Enter()
        {
            base.Enter();
            gameObject.SetActive(false);
        }

        public override void Exit()
        {
            base.Exit();
        }
    }
}
