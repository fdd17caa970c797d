using RSG;

public static class ContentDataService
{
    /// <summary>
    /// Reads the "ContentData" title data entry.
    /// </summary>
    public static Promise<ContentData> GetContentData()
    {
        return TitleDataService.GetTitleData<ContentData>("ContentData");
    }
}
