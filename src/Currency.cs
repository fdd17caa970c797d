/// <summary>
/// Pairs a currency code with an integer amount; DecreaseValue subtracts from a positive value (5
/// minus 2 gives 3) and sets zero or a negative value to 0.
/// </summary>
[System.Serializable]
public class Currency
{
	public CurrencyCode code;
	public int value;

	public Currency(CurrencyCode code, int value = 0)
	{
		this.code = code;
		this.value = value;
	}

	public void SetValue(int value)
	{
		this.value = value;
	}

	public void DecreaseValue(int amount = 1)
	{
		value = value > 0 ? value -= amount : 0;
	}

	public void IncreaseValue(int amount)
	{
		value += amount;
	}
}
