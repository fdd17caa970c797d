using RSG;

public static class PublisherDataService
{
    /// <summary>
    /// Reads the "PublisherData" title data entry.
    /// </summary>
    public static Promise<PublisherData> GetPublisherData()
    {
        return TitleDataService.GetTitleData<PublisherData>("PublisherData");
    }
}
