/*
 * The level's pause state. On Enter it hides the input and power-up panels and the vignette, shows
 * the pause screen, hides the AI vehicles and puts the player's vehicle in its idle state; Exit
 * only hides the pause screen. Pause-screen button events go to continue, restart, settings or
 * exit handlers. Restart and exit each log an analytics event, show an interstitial unless the
 * player has no-ads, and end the level in Replay or Return mode.
 */
using DG.Tweening;

namespace LevelStates
{
    public class PauseState : BaseState
    {
        public PauseState() { }

        public override void Enter()
        {
            base.Enter();

            levelScreenController.HideInputPanel();
            levelScreenController.HidePowerUpsPanel();
            vignettePanelController.Hide();
            pauseScreenController.Show();

            aiVehiclesController.Hide();

            levelController.vehiclesController.CurrentVehicleController.ToIdleState();
        }

        public override void Exit()
        {
            base.Exit();

            pauseScreenController.Hide();
        }

        #region ButtonEvents
        public void OnContinueButtonClickEvent()
        {
            levelController.ToContinueState();
        }

        public void OnRestartButtonClickEvent()
        {
            FirebaseSystem.LogEvent("pause_restart_event");

            // Ad System
            if (!player.playerData.noAds)
            {
                // The interstitial is requested just before the level-end event is raised, and the
                // code does not wait for the ad to close.
                SingletonMonoBehaviour<AdSystem>.Instance.ShowInterstitialVideo();
            }

            levelController.InvokeLevelEndEvent(LevelEndMode.Replay);
        }

        public void OnSettingsButtonClickEvent()
        {
            settingsPanelController.Show();
        }

        public void OnExitButtonClickEvent()
        {
            FirebaseSystem.LogEvent("pause_exit_event");

            // Ad System
            if (!player.playerData.noAds)
            {
                SingletonMonoBehaviour<AdSystem>.Instance.ShowInterstitialVideo();
            }

            levelController.InvokeLevelEndEvent(LevelEndMode.Return);
        }

        #endregion

        /// <summary>
        /// These are static events reached through the type, so every AddListeners needs a matching
        /// RemoveListeners; otherwise handlers stack and one click runs a handler more than once.
        /// </summary>
        protected override void AddListeners()
        {
            base.AddListeners();

            PauseScreenController.ContinueButtonClickEvent += OnContinueButtonClickEvent;
            PauseScreenController.RestartButtonClickEvent += OnRestartButtonClickEvent;
            PauseScreenController.SettingsButtonClickEvent += OnSettingsButtonClickEvent;
            PauseScreenController.ExitButtonClickEvent += OnExitButtonClickEvent;
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();

            PauseScreenController.ContinueButtonClickEvent -= OnContinueButtonClickEvent;
            PauseScreenController.RestartButtonClickEvent -= OnRestartButtonClickEvent;
            PauseScreenController.SettingsButtonClickEvent -= OnSettingsButtonClickEvent;
            PauseScreenController.ExitButtonClickEvent -= OnExitButtonClickEvent;
        }
    }
}
