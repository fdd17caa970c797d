/// <summary>
/// Pays a prize only when a level first reaches COMPLETED or higher. The prize's currency value is
/// added to the player's coins and sent to the currency service under its code.
/// </summary>
public class LevelCompletePrizeSystem
{
    #region Public methods

    public static bool CanApply(LevelData previousLevelData, LevelData currentLevelData)
    {
        return currentLevelData.status >= LevelStatus.COMPLETED && previousLevelData.status < LevelStatus.COMPLETED;
    }

    public static void Apply(CatalogPrize prize, Player player)
    {
        player.coins.IncreaseValue(prize.currency.value);
        CurrencyService.AddCurrency(prize.currency.code, prize.currency.value);
    }

    #endregion

    #region Private methods

    #endregion
}
