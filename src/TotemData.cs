/// <summary>
/// Pairs a totem type with an active flag.
/// </summary>
[System.Serializable]
public class TotemData
{
	public TotemType type;
	public bool isActive;

	public TotemData()
	{
	}
}
