/*
 * Bomb power-up state: driving continues as in ActiveState while the bomb plays.
 */
namespace VehicleStates
{
    public class BombState : ActiveState
    {
        public override void Enter()
        {
            base.Enter();
            // The state ends when the explosion particles stop, because that is when the bomb
            // calls ToPreviousState.
            bomb.Show(vehicleController.ToPreviousState);
        }

        public override void Exit()
        {
            base.Exit();
            bomb.Hide();
            vehicleController.InvokePowerUpEffectEndEvent();
        }
    }
}
