/*
 * Groups one stage's totems, collectables, smashable obstacles, level base and enemy obstacles.
 * Init initializes them together and Show resets them together. TotemsData and InactiveTotems are
 * rebuilt from the totem controllers on every read.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StageController : BaseMonoBehaviour
{
    [Header("StageController")]
    public StageData stageData;
    public Transform spawnPoint;
    public List<TotemController> totemControllers;
    public List<CollectableController> grimControllers;
    public CollectableController chestController;
    public List<SmashableObstacleBehaviour> smashableObstacleBehaviours;
    public LevelBaseController levelBaseController;
    public List<BaseMonoBehaviour> dynamicEnemyObstacles;

    /// <summary>
    /// Returns a new list on each read, holding the controllers' own TotemData objects in
    /// totemControllers order, which LevelBaseController.Show pairs with its totems by index.
    /// </summary>
    public List<TotemData> TotemsData
    {
        get
        {
            List<TotemData> totemsData = new List<TotemData>();
            totemControllers.ForEach(totemController =>
            {
                totemsData.Add(totemController.totemData);
            });
            return totemsData;
        }
    }

    public List<GameObject> InactiveTotems
    {
        get
        {
            List<GameObject> totems = new List<GameObject>();
            totemControllers.ForEach(totemController =>
            {
                if (!totemController.totemData.isActive)
                {
                    totems.Add(totemController.gameObject);
                }
            });
            return totems;
        }
    }

    public override void Init()
    {
        base.Init();

        totemControllers.ForEach(totemController =>
        {
            totemController.Init();
        });

        smashableObstacleBehaviours.ForEach(obstacle =>
        {
            obstacle.Init();
        });

        levelBaseController.Init();
    }

    public void Show(LevelData levelData)
    {
        Show();

        // Totems are reset to inactive before the level base reads TotemsData below, so the base
        // starts with every totem off and its finish zone hidden.
        totemControllers.ForEach(totemController =>
        {
            totemController.Show();
        });

        ShowGrimControllers(levelData);

        chestController.Show(levelData.chest);

        smashableObstacleBehaviours.ForEach(obstacle =>
        {
            obstacle.Show();
        });

        levelBaseController.Show(TotemsData);

        ShowDynamicEnemyObstacles();
    }

    private void ShowGrimControllers(LevelData levelData)
    {
        grimControllers.ForEach(controller =>
        {
            // Each grim is shown according to whether the level data has that collectable's ID.
            controller.Show(levelData.HasGrim(controller.CollectableID));
        });
    }

    private void ShowDynamicEnemyObstacles()
    {
        // The enemy obstacle list may be unassigned or empty.
        if (dynamicEnemyObstacles != null && dynamicEnemyObstacles.Any())
        {
            dynamicEnemyObstacles.ForEach(obstacle =>
            {
                obstacle.Show();
            });
        }
    }
}
