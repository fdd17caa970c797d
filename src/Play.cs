/*
 * Tracks one attempt at a level: its lives, which totems are active, and the grims and chest
 * picked up. Init must run before any collectable is added, because its call to SetLevelData is
 * what creates the grims list.
 */
using System.Collections.Generic;
using System;
using System.Linq;

[Serializable]
public class Play
{
    // Variables.
    public Stat                  lives;
    public List<TotemData>       totemsData = new List<TotemData>();
    public List<CollectableID>   grims;
    public bool                  chest;
    public GameOverType          gameOverType;

    // Auxiliar variables.
    public int InactiveTotemAmount { get { return totemsData.Where(totem => !totem.isActive).Count(); } }
    public int ActiveTotemAmount { get { return totemsData.Where(totem => totem.isActive).Count(); } }

    public void Init(List<TotemData> totemsData, LevelData levelData = null)
    {
        // Lives start at the configured initialLives, which also becomes the stat's maxValue.
        lives = new Stat(StatType.Lives, SingletonScriptableObject<Config>.Instance.rulesData.initialLives);

        // The caller's list is kept by reference, so activating a totem changes it too.
        this.totemsData = totemsData;

        SetLevelData(levelData);
    }

    public void SetTotemActive(TotemType totemType)
    {
        TotemData totemData = GetTotemDataByType(totemType);
        // The type must exist in totemsData; otherwise totemData is null and this line throws.
        totemData.isActive = true;
    }

    public TotemData GetTotemDataByType(TotemType totemType)
    {
        return totemsData.FirstOrDefault(totem => totem.type == totemType);
    }

    // Description: Sets the level data for this play.

    public void SetLevelData(LevelData levelData)
    {
        if (levelData != null)
        {
            grims = new List<CollectableID>();
            // The saved grims are copied into a new list, so pickups during this play leave the
            // LevelData's list unchanged.
            levelData.grims.ForEach(grim =>
            {
                grims.Add(grim);
            });

            chest = levelData.chest ? true : false;
        }
        else
        {
            grims = new List<CollectableID>();
            chest = false;
        }
    }

    public void SetCollectableByType(CollectableID collectableID)
    {
        switch (collectableID)
        {
            case CollectableID.Chest:
                chest = true;
                break;
            default:
                // Every ID other than Chest is treated as a grim and appended, with no check for
                // duplicates.
                grims.Add(collectableID);
                break;
        }
    }
}
