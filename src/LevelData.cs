/*
 * Stores the saved progress of one level: its world as a string, its status, the chest flag,
 * collected grims and an attempt count. It can be built from a running Level, from a bare ID, or
 * as a copy of another LevelData.
 */
using System.Collections.Generic;
using System;
using System.Linq;

[Serializable]
public class LevelData
{
    // Main local data.
    public string             worldType;
    public LevelID            id;
    public LevelStatus        status;
    public bool               chest;
    public List<CollectableID> grims = new List<CollectableID>();
    public int                attempts;

    // Constructor.
    public LevelData() { }

    public LevelData(Level level) : this(level, LevelStatus.Available, 0) { }

    public LevelData(Level level, LevelStatus status, int attemts)
    {
        worldType = level.worldType.ToString();
        id        = level.id;
        this.status   = status;
        attempts  = attemts;
    }

    /// <summary>
    /// worldType stays null here, so the WorldType property cannot parse until it is set elsewhere.
    /// </summary>
    public LevelData(LevelID levelID)
    {
        id     = levelID;
        status = LevelStatus.Available;
        chest  = false;
        attempts = 0;
    }

    public LevelData(LevelData levelData)
    {
        worldType = levelData.worldType;
        id        = levelData.id;
        status    = levelData.status;
        // The grims list is shared with the source rather than copied, so adding to one shows up
        // in both.
        grims     = levelData.grims;
        chest     = levelData.chest;
        attempts  = levelData.attempts;
    }

    // Auxilliar functions.
    public WorldType WorldType
    {
        // Parsing ignores case and throws if the stored name matches no WorldType.
        get { return (WorldType)Enum.Parse(typeof(WorldType), worldType, true); }
    }

    public void SetGrims(List<CollectableID> grims)
    {
        this.grims = grims;
    }

    public bool HasGrim(CollectableID collectableID)
    {
        CollectableID grim = GetGrimByID(collectableID);

        // When nothing matches, FirstOrDefault returns default(CollectableID), and a grim counts
        // as absent only by comparing the result with None.
        if (grim == CollectableID.None) return false;

        return true;
    }

    public CollectableID GetGrimByID(CollectableID collectableID)
    {
        return grims.FirstOrDefault(grim => grim == collectableID);
    }

    public void SetChest()
    {
        chest = true;
    }

    public void IncreaseAttemts(int amount = 1)
    {
        attempts += amount;
    }
}
