/*
 * Merges a play's results into a copy of a level's saved data. The level is marked REWARDED only
 * with all three grims and the chest, and COMPLETED otherwise.
 */
using UnityEngine;

public class LevelCompleteSystem : MonoBehaviour
{
    const int MAX_GRIMS = 3;

    #region Public methods

    public static LevelData Apply(Play play, LevelData levelData)
    {
        LevelData appliedLevelData = new LevelData(levelData);

        // The play's list replaces the saved one only when it is longer, so a weaker replay keeps
        // the earlier grims.
        if(play.grims.Count > levelData.grims.Count) appliedLevelData.grims = play.grims;
        if(play.chest) appliedLevelData.chest = play.chest;

        appliedLevelData.status = appliedLevelData.grims.Count == MAX_GRIMS && appliedLevelData.chest ? LevelStatus.REWARDED : LevelStatus.COMPLETED;
        return appliedLevelData;
    }

    #endregion

    #region Private methods

    #endregion
}
