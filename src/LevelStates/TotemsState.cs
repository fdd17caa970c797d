/*
 * The gameplay phase in which the player must activate every totem. Enter switches the player's
 * vehicle to its active state and shows AI vehicles around it using the stage data. Each totem
 * trigger activates its totem only once, refreshing the base display, showing a random title and
 * playing a sound, and then points the arrows at the totems still inactive. Play moves the level
 * to its return-to-base state once none are left.
 */
using DG.Tweening;
using UnityEngine;

namespace LevelStates
{
    public class TotemsState : BaseLevelState
    {
        public TotemsState() { }

        public override void Enter()
        {
            base.Enter();

            levelController.vehiclesController.CurrentVehicleController.ToActiveState();
            aiVehiclesController.Show(levelController.vehiclesController.CurrentVehicleController.transform, currentStageController.stageData);
        }

        public override void Play()
        {
            base.Play();

            // Play returns early on every tick until the count reaches zero; after the state
            // change, the base display gets the final totem data.
            if (level.play.InactiveTotemAmount > 0) return;

            // Complete Stage
            levelController.ToReturnToBaseState();
            currentStageController.levelBaseController.Show(level.play.totemsData);
        }

        public void OnTotemTriggerEnterEvent(TotemType totemType)
        {
            // Activate Totem UI
            if (!level.play.GetTotemDataByType(totemType).isActive)
            {
                level.play.SetTotemActive(totemType);
                currentStageController.levelBaseController.Show(level.play.totemsData);
                levelScreenController.ShowTitleText(contentData.GetRandomTotemTitle().title);
                SingletonMonoBehaviour<AudioSystem>.Instance.PlayAudioClip("OnTotemTrigger", AudioLayer.Gameplay, false);
            }

            // Show Arrows
            if (level.play.InactiveTotemAmount > 0)
            {
                directionalArrowsController.Show(currentStageController.InactiveTotems);
            }
        }

        protected override void AddListeners()
        {
            base.AddListeners();

            VehicleCollisionBehaviour.TotemTriggerEnterEvent += OnTotemTriggerEnterEvent;
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();

            VehicleCollisionBehaviour.TotemTriggerEnterEvent -= OnTotemTriggerEnterEvent;
        }
    }
}
