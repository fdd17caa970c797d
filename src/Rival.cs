/// <summary>
/// Marks whether a rival is active and which vehicle it uses.
/// </summary>
[System.Serializable]
public class Rival
{
	public bool isActive;
	public VehicleID vehicleID;

	public Rival()
	{
	}
}
