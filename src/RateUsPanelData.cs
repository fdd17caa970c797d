/// <summary>
/// Rate-us prompt settings from the publisher data.
/// </summary>
[System.Serializable]
public class RateUsPanelData
{
	public int maxPowerUpPurchasePrompts;

	public RateUsPanelData()
	{
	}
}
