/*
 * Shared gameplay behaviour for level states. Enter activates the player vehicle, shows the input
 * and power-up panels and starts gameplay sound; Play refreshes that sound and the directional
 * arrows; Exit stops the sound. Vehicle, panel and power-up events reach the handlers through
 * static events, which AddListeners subscribes and RemoveListeners unsubscribes one for one. The
 * handlers update level.play (collectables, lives, game-over type) and move the level or the
 * vehicle to its next state. Subclasses such as ReturnToBaseState add their own handlers on top of
 * these.
 */
using UnityEngine;
using Firebase.Analytics;

namespace LevelStates
{
    public class BaseLevelState : BaseState
    {
        public override void Enter()
        {
            // base.Enter runs first; the vehicle is then put in its active state and the normal
            // HUD is restored, with the power-up panel active and the vignette hidden.
            base.Enter();

            levelController.vehiclesController.CurrentVehicleController.ToActiveState();
            levelScreenController.ShowInputPanel();
            levelScreenController.ShowPowerUpsPanel(PanelState.Active);
            vignettePanelController.Hide();

            GameplaySFXSystem.Play();
        }

        public override void Play()
        {
            // Feeds the play data, the player vehicle's movement and the active AI vehicles to the
            // gameplay sound system.
            GameplaySFXSystem.Update(level.play, vehiclesController.CurrentVehicleController.vehicleMovementBehaviour, aiVehiclesController.ActiveVehicles);
            directionalArrowsController.UpdateArrows();
        }

        public override void Exit()
        {
            base.Exit();

            GameplaySFXSystem.Stop();
        }

        // Event Handlers

        public void OnVehicleCollectableTriggerEnterEvent(CollectableID collectableID)
        {
            // The pickup is recorded before any feedback plays; every id other than Chest takes
            // the default grim sound and title.
            level.play.SetCollectableByType(collectableID);

            switch (collectableID)
            {
                case CollectableID.Chest:
                    AudioSystem.Instance.PlayAudioClip("OnChestTrigger", AudioLayer.Gameplay);
                    levelScreenController.ShowTitleText(contentData.GetRandomChestTitle().title);
                    break;
                default:
                    AudioSystem.Instance.PlayAudioClip("OnGrimTrigger", AudioLayer.Gameplay);
                    levelScreenController.ShowTitleText(contentData.GetRandomGrimTitle().title);
                    break;
            }
        }

        public void OnVehicleEnemyCollisionEnterEvent()
        {
            // Each hit costs one life. With 2 lives, 1 is left, so the one-life title shows and
            // the vehicle goes to its safe state; with 1 life, none is left and the level ends
            // with Collision.
            level.play.lives.DecreaseValue(1);

            if (!level.play.lives.HasAny)
            {
                level.play.gameOverType = GameOverType.Collision;
                levelController.ToGameOverState();
            }
            else
            {
                if (level.play.lives.value == 1)
                {
                    levelScreenController.ShowTitleText(contentData.GetRandomOneLifeTitle().title);
                }

                levelController.vehiclesController.CurrentVehicleController.ToSafeState();
            }
        }

        public void OnDeadZoneTriggerEnterEvent()
        {
            // The game-over type is set before the state change, as in the collision handler.
            level.play.gameOverType = GameOverType.DeadZone;
            levelController.ToGameOverState();
        }

        public void OnPauseButtonClickEvent()
        {
            levelController.ToPauseState();
        }

        public void OnPowerUpButtonClickEvent(PowerUpID powerUpID)
        {
            AudioSystem.Instance.PlayAudioClip("OnPowerUp", AudioLayer.Gameplay);
            // The power-up panel goes inactive and the vignette shows for the duration;
            // OnVehiclePowerUpEndEvent reverses both when the vehicle reports the power-up has
            // ended.
            levelScreenController.ShowPowerUpsPanel(PanelState.Inactive);
            ApplyPowerUpConsumptionSystem(powerUpID);
            vignettePanelController.Show();

            // An id not listed here still goes through consumption but changes no vehicle state.
            switch (powerUpID)
            {
                case PowerUpID.Turbo:
                    levelController.vehiclesController.CurrentVehicleController.ToTurboState();
                    break;
                case PowerUpID.Shield:
                    levelController.vehiclesController.CurrentVehicleController.ToShieldState();
                    break;
                case PowerUpID.Bomb:
                    levelController.vehiclesController.CurrentVehicleController.ToBombState();
                    break;
                case PowerUpID.Invincibility:
                    // Invincibility also swaps the music; the end handler restores the track named
                    // after level.worldType.
                    AudioSystem.Instance.PlayAudioClip("PowerUpInvincibility", AudioLayer.Music);
                    levelController.vehiclesController.CurrentVehicleController.ToInvincibleState();
                    break;
            }
        }

        public void OnExtraLifeButtonClickEvent()
        {
            // Logs the analytics event and pauses, then shows a rewarded video whose completion
            // callback grants the life.
            FirebaseSystem.LogEvent("level_extra_life_event");
            levelController.ToPauseState();
            AdSystem.Instance.ShowRewardedVideo(OnRewardedVideoCompleted);
        }

        public void OnRewardedVideoCompleted()
        {
            // Adds one life, then moves to the continue state.
            level.play.lives.IncreaseValue(1);
            levelController.ToContinueState();
        }

        public void OnVehiclePowerUpEndEvent()
        {
            AudioSystem.Instance.PlayAudioClip(level.worldType.ToString(), AudioLayer.Music);
            levelScreenController.ShowPowerUpsPanel(PanelState.Active);
            vignettePanelController.Hide();
        }

        // Private

        protected override void AddListeners()
        {
            base.AddListeners();

            // Each subscription here has a matching removal in RemoveListeners; keeping them
            // paired stops a state that is no longer listening from still receiving these static
            // events.
            VehicleCollisionBehaviour.CollectableTriggerEnterEvent += OnVehicleCollectableTriggerEnterEvent;
            VehicleCollisionBehaviour.EnemyCollisionEnterEvent += OnVehicleEnemyCollisionEnterEvent;
            VehicleCollisionBehaviour.DeadZoneTriggerEnterEvent += OnDeadZoneTriggerEnterEvent;
            PowerUpsPanelController.PauseButtonClickEvent += OnPauseButtonClickEvent;
            PowerUpsPanelController.PowerUpButtonClickEvent += OnPowerUpButtonClickEvent;
            LivesPanelController.ExtraLifeButtonClickEvent += OnExtraLifeButtonClickEvent;

            VehicleController.PowerUpEndEvent += OnVehiclePowerUpEndEvent;
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();

            VehicleCollisionBehaviour.CollectableTriggerEnterEvent -= OnVehicleCollectableTriggerEnterEvent;
            VehicleCollisionBehaviour.EnemyCollisionEnterEvent -= OnVehicleEnemyCollisionEnterEvent;
            VehicleCollisionBehaviour.DeadZoneTriggerEnterEvent -= OnDeadZoneTriggerEnterEvent;
            PowerUpsPanelController.PauseButtonClickEvent -= OnPauseButtonClickEvent;
            PowerUpsPanelController.PowerUpButtonClickEvent -= OnPowerUpButtonClickEvent;
            LivesPanelController.ExtraLifeButtonClickEvent -= OnExtraLifeButtonClickEvent;

            VehicleController.PowerUpEndEvent -= OnVehiclePowerUpEndEvent;
        }

        void ApplyPowerUpConsumptionSystem(PowerUpID powerUpID)
        {
            // The item is looked up by the enum's name; Apply runs only if CanApply allows it, and
            // any failure it reports is logged instead of thrown.
            Item powerUp = player.inventory.GetPowerUpByID(powerUpID.ToString());

            if (PowerUpConsumptionSystem.CanApply(powerUp))
            {
                PowerUpConsumptionSystem.Apply(powerUp, player.inventory).Catch(exception => Debug.LogException(exception));
            }
        }
    }
}
