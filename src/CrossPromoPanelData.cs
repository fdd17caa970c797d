using System.Collections.Generic;

/// <summary>
/// The titles the cross-promotion panel offers, from the publisher data.
/// </summary>
[System.Serializable]
public class CrossPromoPanelData
{
	public List<TitleData> titles = new List<TitleData>();

	public CrossPromoPanelData()
	{
	}
}
