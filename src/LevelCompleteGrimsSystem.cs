/// <summary>
/// Rewards newly earned grims. When the level now holds more grims than before, the difference goes
/// both to the player's grims stat and to the currency service under GR. For example, 1 grim before
/// and 3 now adds 2.
/// </summary>
public class LevelCompleteGrimsSystem
{
    #region Public methods

    public static bool CanApply(LevelData previousLevelData, LevelData currentLevelData)
    {
        return currentLevelData.grims.Count > previousLevelData.grims.Count;
    }

    public static void Apply(LevelData previousLevelData, LevelData currentLevelData, Player player)
    {
        int grimsDifference = currentLevelData.grims.Count - previousLevelData.grims.Count;
        player.grims.IncreaseValue(grimsDifference);
        CurrencyService.AddCurrency(CurrencyCode.GR, grimsDifference);
    }

    #endregion

    #region Private methods

    #endregion
}
