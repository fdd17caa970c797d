using RSG;

public static class RulesDataService
{
    /// <summary>
    /// Reads the "RulesData" title data entry.
    /// </summary>
    public static Promise<RulesData> GetRulesData()
    {
        return TitleDataService.GetTitleData<RulesData>("RulesData");
    }
}
