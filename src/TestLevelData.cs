/// <summary>
/// Selects a world type, level id and vehicle id for a test level.
/// </summary>
[System.Serializable]
public class TestLevelData
{
	public WorldType worldType;
	public LevelID id;
	public VehicleID vehicleID;

	public TestLevelData()
	{
	}
}
