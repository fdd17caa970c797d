/*
 * Named float value in which 0 means nothing has been recorded yet.
 */
using System;

[Serializable]
public class Statistic
{
	public string name;
	public float value;

	public Statistic(string name, float value = 0)
	{
		this.name = name;
		this.value = value;
	}

	public bool IsNewLowestValue(float value)
	{
		// With 0 stored this is false even though IsLowestValue is true, so a first record never
		// counts as a new lowest.
		return IsLowestValue(value) && this.value != 0;
	}

	public bool IsLowestValue(float value)
	{
		// Otherwise the value must be strictly smaller: with 12 stored, 10 gives true and 12 gives
		// false.
		return value < this.value || this.value == 0;
	}

	public void SetValue(float value)
	{
		this.value = value;
	}
}
