/*
 * Identifies a level by a global LevelID and derives its world and its index within that world
 * from Config.TotalWorldStageAmount.
 */
using System;

[Serializable]
public class Level
{
	public WorldType worldType;
	public LevelID id;
    /// <summary>
    /// For example, with 10 stages per world, id 23 in world 2 gives 23 - 20 = 3.
    /// </summary>
    public int WorldLevelID { get { return (int)id - Config.TotalWorldStageAmount * (int)worldType; } }
    public VehicleID vehicleID; // vehicle to use for the level
    public LevelEndMode levelEndMode;

    // Level related data.
    public Session session = new Session();
    public Play play       = new Play();

    public void SetLevelWorld(LevelID levelID)
    {
        foreach(WorldType worldType in Enum.GetValues(typeof(WorldType)))
        {
            // Takes the first world whose upper bound is above the ID; if no world matches,
            // worldType keeps its old value.
            if((int)levelID < ((int)worldType + 1) * Config.TotalWorldStageAmount)
            {
                this.worldType = worldType;
                break;
            }
        }
    }

    public void IncreaseLevelID()
    {
        id = (LevelID)((int)id + 1);
        SetLevelWorld(id);
    }
}
