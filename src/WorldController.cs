/*
 * Registers itself with the level controller on Awake and initializes each stage; Show only turns
 * the sun on, while Hide turns it off and hides every stage.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldController : BaseMonoBehaviour
{
    public GameObject sunLight;
    public List<StageController> stageControllers;

    private void Awake()
    {
        SingletonStateMachine<LevelController>.Instance.RegisterWorldController(this);

        stageControllers.ForEach(stageController =>
        {
            stageController.Init();
        });
    }

    public override void Show()
    {
        sunLight.SetActive(true);
    }

    public override void Hide()
    {
        sunLight.SetActive(false);

        stageControllers.ForEach(stageController =>
        {
            stageController.Hide();
        });
    }
}
