/*
 * Keeps saved LevelData entries, replaces any entry with the same ID when one is saved, and
 * derives counts and level availability from them.
 */
using System.Collections.Generic;
using System;
using System.Linq;

[Serializable]
public class ProgressionData
{
    // Data callections.
    // Local data.
    public List<LevelData> levels = new List<LevelData>();
    /// <summary>
    /// Relies on LevelStatus order: every status at or after Passed is counted.
    /// </summary>
    public int PassedLevelsAmount { get { return levels.Where(level => level.status >= LevelStatus.Passed).Count(); } }
    public bool IsNewPlayer { get { return !levels.Any(); } }

    // Auxilliar functions.
    public LevelData GetLevelDataByLevelID(LevelID levelID)
    {
        return levels.FirstOrDefault(level => level.id == levelID);
    }

    public void SetLevelData(LevelData levelData)
    {
        LevelData storedLevelData = GetLevelDataByLevelID(levelData.id);

        if (storedLevelData != null)
        {
            // The old entry is removed and the new one appended, so an updated level moves to the
            // end of the list.
            levels.Remove(storedLevelData);
        }

        levels.Add(levelData);
    }

    // Others
    public bool IsLevelAvailable(LevelID levelID)
    {
        LevelID previousLevelID = levelID - 1;

        LevelData levelData = GetLevelDataByLevelID(previousLevelID);

        // A level is available only when the level before it has a stored entry whose status is
        // Passed or Complete.
        if (levelData == null || (levelData.status != LevelStatus.Passed && levelData.status != LevelStatus.Complete))
        {
            return false;
        }

        return true;
    }
}
