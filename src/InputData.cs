/// <summary>
/// Driving input values; IsInUse checks only steer and brake, so an input with only gas set reads
/// as unused.
/// </summary>
[System.Serializable]
public class InputData
{
	public float steer;
	public float brake;
	public float gas;

	public InputData()
	{
	}

	public InputData(float brake, float steer)
	{
		this.brake = brake;
		this.steer = steer;
	}

	public bool IsInUse
	{
		get
		{
			return steer != 0 || brake != 0;
		}
	}
}
