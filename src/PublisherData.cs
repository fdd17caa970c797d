/*
 * Publisher settings: link strings plus data for the more-games, cross-promo and rate-us panels,
 * with the list and panel objects created up front.
 */
using System.Collections.Generic;

[System.Serializable]
public class PublisherData
{
	public string company;
	public string storeURL;
	public string facebookURL;
	public string mailUsURL;

	public List<TitleData> moreGamesPanelData = new List<TitleData>();
	public CrossPromoPanelData crossPromoPanelData = new CrossPromoPanelData();
	public RateUsPanelData rateUsPanelData = new RateUsPanelData();

	public PublisherData()
	{
	}
}

/// <summary>
/// One entry of the more-games list, naming a title with its link and image strings.
/// </summary>
[System.Serializable]
public class TitleData
{
	public string id;
	public string displayName;
	public string linkURL;
	public string imageURL;

	public TitleData()
	{
	}
}
