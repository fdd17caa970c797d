
/*
 * Final gameplay phase of a level, keeping all base gameplay handlers. On entry the arrows point
 * to the level base and its finish zone appears. Reaching the zone plays the level-complete
 * sequence before switching to the level-complete state.
 */
namespace LevelStates
{
    public class ReturnToBaseState : BaseLevelState
    {
        public override void Enter()
        {
            base.Enter();

            directionalArrowsController.Show(currentStageController.levelBaseController.gameObject);
            currentStageController.levelBaseController.ShowFinishZone();
        }

        public override void Play()
        {
            base.Play();
        }

        public void OnVehicleFinishZoneTriggerEnterEvent()
        {
            // The vehicle becomes invincible first; hiding the AI, idling the vehicle and
            // completing the level happen only in the ShowLevelComplete callback.
            vehiclesController.CurrentVehicleController.ToInvincibleState();

            AudioSystem.Instance.PlayAudioClip("OnTotemTrigger", AudioLayer.Gameplay);

            currentStageController.levelBaseController.ShowLevelComplete(() =>
            {
                aiVehiclesController.Hide();
                vehiclesController.CurrentVehicleController.ToIdleState();
                levelController.ToLevelCompleteState();
            });
        }

        protected override void AddListeners()
        {
            base.AddListeners();

            // Added after the base subscriptions and removed in RemoveListeners, keeping the base
            // class's one-for-one pairing.
            VehicleCollisionBehaviour.FinishZoneTriggerEnterEvent += OnVehicleFinishZoneTriggerEnterEvent;
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();

            VehicleCollisionBehaviour.FinishZoneTriggerEnterEvent -= OnVehicleFinishZoneTriggerEnterEvent;
        }
    }
}
